// Stand-in for the iTween plug-in (global namespace), written for MiniGame from its callers:
// MonsterBehaviour's knock-back and coin-scatter moves (MoveTo with "position" or "path", "time",
// "easetype", "oncomplete") and the camera and player shakes (ShakePosition). As in the plug-in, each
// tween is an iTween component on the moved object, run by the engine's frames (Update, Time.deltaTime),
// removed when done; "oncomplete" is a method name sent to the object with SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutSine,
        linear
    }

    private enum Kind
    {
        Move,
        Shake
    }

    private Kind _kind;
    private float _time;
    private EaseType _easeType = EaseType.linear;
    private string _onComplete;
    // The world positions the move goes through, the object's own position first.
    private Vector3[] _path;
    private Vector3 _target;
    private bool _hasPath;
    private Vector3 _amount;
    private Vector3 _origin;
    private float _elapsed;
    private bool _started;
    private bool _done;

    private static readonly System.Random _random = new System.Random();

    // Pairs of key and value, keys as strings: ("time", 0.3f, "easetype", EaseType.linear, ...).
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash: the arguments must come in pairs of key and value.");
            return table;
        }
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    // Moves target (world position) to "position", or along the points of "path" starting where it is,
    // in "time" seconds (1 when not given) with "easetype" (linear when not given), then sends "oncomplete".
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = Launch(target, Kind.Move);
        if (args.Contains("path"))
        {
            tween._hasPath = true;
            tween._path = (Vector3[])args["path"];
        }
        else if (args.Contains("position"))
        {
            tween._target = (Vector3)args["position"];
        }
        else
        {
            tween._target = target.transform.position;
        }
        tween._time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        if (args.Contains("easetype"))
        {
            tween._easeType = (EaseType)args["easetype"];
        }
        if (args.Contains("oncomplete"))
        {
            tween._onComplete = (string)args["oncomplete"];
        }
    }

    // Shakes target around where it stands by up to amount on each axis, dying down over time seconds;
    // it ends where it began.
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        var tween = Launch(target, Kind.Shake);
        tween._amount = amount;
        tween._time = time;
    }

    // A new tween of a kind replaces the one of that kind still running on the object.
    private static iTween Launch(GameObject target, Kind kind)
    {
        foreach (var running in target.GetComponents<iTween>())
        {
            if (running._kind == kind && !running._done)
            {
                running._done = true;
                Destroy(running);
            }
        }
        var tween = target.AddComponent<iTween>();
        tween._kind = kind;
        return tween;
    }

    private void Update()
    {
        if (_done)
        {
            return;
        }
        if (!_started)
        {
            _started = true;
            _origin = transform.position;
            if (_hasPath)
            {
                var points = new Vector3[_path.Length + 1];
                points[0] = _origin;
                Array.Copy(_path, 0, points, 1, _path.Length);
                _path = points;
            }
        }
        _elapsed += Time.deltaTime;
        float share = _time > 0 ? Mathf.Min(_elapsed / _time, 1f) : 1f;
        if (_kind == Kind.Shake)
        {
            transform.position = share < 1f ? _origin + Jitter(1f - share) : _origin;
        }
        else
        {
            float eased = Ease(share);
            transform.position = _hasPath ? PathPoint(_path, eased) : _origin + (_target - _origin) * eased;
        }
        if (share >= 1f)
        {
            _done = true;
            Destroy(this);
            if (!string.IsNullOrEmpty(_onComplete))
            {
                gameObject.SendMessage(_onComplete, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private Vector3 Jitter(float strength)
    {
        return new Vector3(Spread(_amount.x * strength), Spread(_amount.y * strength), Spread(_amount.z * strength));
    }

    private static float Spread(float limit)
    {
        return (float)(_random.NextDouble() * 2 - 1) * limit;
    }

    private float Ease(float t)
    {
        switch (_easeType)
        {
            case EaseType.easeOutSine:
                return Mathf.Sin(t * Mathf.PI / 2f);
            default:
                return t;
        }
    }

    // A point of the smooth curve (Catmull-Rom) through all points, t from 0 (first) to 1 (last).
    private static Vector3 PathPoint(Vector3[] points, float t)
    {
        int sections = points.Length - 1;
        if (sections < 1)
        {
            return points[0];
        }
        int i = Math.Min((int)(t * sections), sections - 1);
        float u = t * sections - i;
        Vector3 b = points[i];
        Vector3 c = points[i + 1];
        Vector3 a = i > 0 ? points[i - 1] : b + (b - c);
        Vector3 d = i + 2 < points.Length ? points[i + 2] : c + (c - b);
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b);
    }
}
