// Stand-in for the Unity player on the phone, written for this project: it builds the start-up scene
// as Unity would load it from the scene file, runs the frames, and turns the commands of the console
// (or a test) into what the phone's screen, keys and native side would do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using MiniGame;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStubs;

namespace MiniGamePlayer
{
    public class GamePlayer
    {
        private const string CloneSuffix = "(Clone)";

        private readonly TextWriter _output;

        /// <summary>Between `pause` and `resume` the app is in the background.</summary>
        private bool _background;

        public GameObject Canvas { get; private set; }

        public GamePlayer(TextWriter output)
        {
            _output = output;
        }

        /// <summary>
        /// The start-up scene: a Canvas, an EventSystem and the GameMain object with its serialized
        /// canvas and eventSystem fields set before Awake (reflection stands in for the scene file).
        /// </summary>
        public void Start()
        {
            Canvas = new GameObject("Canvas");
            Canvas.AddComponent(typeof(RectTransform));
            // An overlay canvas: UI world positions are screen pixels, its centre the screen's.
            Canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();

            var main = new GameObject("GameMain");
            main.SetActive(false);
            var script = main.AddComponent<GameMain>();
            SetField(script, "canvas", Canvas);
            SetField(script, "eventSystem", eventSystem);
            main.SetActive(true);

            Host.Frame();
        }

        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .SetValue(target, value);
        }

        /// <summary>Runs one command; false once the program should end.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return !Host.QuitRequested;
            }
            string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    // In the background the phone runs no frames.
                    if (!_background)
                    {
                        Host.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                    }
                    break;
                case "click":
                    Click(argument);
                    break;
                case "swipe":
                    Swipe(argument);
                    break;
                case "tap":
                    Swipe(null);
                    break;
                case "key":
                    Host.KeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), argument, true));
                    Host.Frame();
                    break;
                case "screen":
                    PrintScreen();
                    break;
                case "message":
                    Message(argument);
                    break;
                case "pause":
                    Host.ApplicationPause(true);
                    _background = true;
                    break;
                case "resume":
                    _background = false;
                    Host.ApplicationPause(false);
                    Host.Frame();
                    break;
                default:
                    _output.WriteLine("unknown command: " + words[0]);
                    break;
            }
            return !Host.QuitRequested;
        }

        private void Click(string path)
        {
            GameObject target = FindUnderCanvas(path);
            if (target == null)
            {
                return;
            }
            Touch.Click(target);
            Host.Frame();
        }

        /// <summary>
        /// A touch on the full-screen fight input panel, moving 100 px (or not at all). The input panels
        /// carry a screen-sized BoxCollider2D; the one drawn last (the guide's over the fight's) takes it.
        /// </summary>
        private void Swipe(string direction)
        {
            GameObject panel = null;
            foreach (var collider in Canvas.GetComponentsInChildren<BoxCollider2D>())
            {
                panel = collider.gameObject;
            }
            if (panel == null)
            {
                _output.WriteLine("nothing shown at FightWindow");
                return;
            }
            Vector2 move = Vector2.zero;
            switch (direction)
            {
                case null: break;
                case "left": move = new Vector2(-100f, 0f); break;
                case "right": move = new Vector2(100f, 0f); break;
                case "up": move = new Vector2(0f, 100f); break;
                case "down": move = new Vector2(0f, -100f); break;
                default:
                    _output.WriteLine("swipe left|right|up|down");
                    return;
            }
            Touch.Swipe(panel, Touch.ScreenPosition(panel), move, 3);
            Host.Frame();
        }

        private void Message(string argument)
        {
            string[] parts = argument.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
            {
                _output.WriteLine("message <object> <method> [arg]");
                return;
            }
            // A payment's answer comes from the carrier billing stand-in only, never from a command.
            if (parts[1] == "PayComplete" || parts[1] == "PayFailed")
            {
                _output.WriteLine("the carrier answers payments itself");
                return;
            }
            GameObject receiver = GameObject.Find(parts[0]);
            if (receiver == null)
            {
                _output.WriteLine("no object " + parts[0]);
                return;
            }
            if (parts.Length > 2)
            {
                receiver.SendMessage(parts[1], parts[2]);
            }
            else
            {
                receiver.SendMessage(parts[1]);
            }
            Host.Frame();
        }

        /// <summary>
        /// The active object under the Canvas whose path is the given one or ends with it; a copy's
        /// "(Clone)" is not part of its name here.
        /// </summary>
        public GameObject FindUnderCanvas(string path)
        {
            string[] wanted = path.Trim('/').Split('/');
            var found = new List<GameObject>();
            Collect(Canvas.transform, new List<string>(), wanted, found);
            if (found.Count == 1)
            {
                return found[0];
            }
            _output.WriteLine(found.Count == 0 ? "nothing shown at " + path : "more than one object at " + path);
            return null;
        }

        private static void Collect(Transform parent, List<string> names, string[] wanted, List<GameObject> found)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (!child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                names.Add(ShownName(child));
                if (EndsWith(names, wanted))
                {
                    found.Add(child.gameObject);
                }
                Collect(child, names, wanted, found);
                names.RemoveAt(names.Count - 1);
            }
        }

        private static bool EndsWith(List<string> names, string[] wanted)
        {
            if (names.Count < wanted.Length)
            {
                return false;
            }
            for (int i = 0; i < wanted.Length; i++)
            {
                if (names[names.Count - wanted.Length + i] != wanted[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static string ShownName(Transform t)
        {
            string name = t.gameObject.name;
            return name.EndsWith(CloneSuffix, StringComparison.Ordinal) ? name.Substring(0, name.Length - CloneSuffix.Length) : name;
        }

        /// <summary>What the player sees: every active object under the Canvas, indented.</summary>
        public void PrintScreen()
        {
            var text = new StringBuilder();
            text.AppendLine("=== screen ===");
            Print(Canvas.transform, 0, text);
            text.AppendLine("=== end ===");
            _output.Write(text.ToString());
            _output.Flush();
        }

        private static void Print(Transform parent, int depth, StringBuilder text)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (!child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                text.Append(' ', depth * 2).Append(ShownName(child));
                var label = child.GetComponent<Text>();
                if (label != null)
                {
                    text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
                }
                var image = child.GetComponent<Image>();
                if (image != null && image.overrideSprite != null)
                {
                    text.Append(" [").Append(image.overrideSprite.name).Append(']');
                }
                var toggle = child.GetComponent<Toggle>();
                if (toggle != null)
                {
                    text.Append(toggle.isOn ? " [on]" : " [off]");
                }
                var slider = child.GetComponent<Slider>();
                if (slider != null)
                {
                    text.Append(" [").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
                }
                text.AppendLine();
                Print(child, depth + 1, text);
            }
        }
    }
}
