// Stand-in for the Unity engine's rendering and animation components that the game drives: Renderer,
// SpriteRenderer, Animator and ParticleSystem. Nothing is drawn; the renderers keep what the game sets,
// and the Animator times its default state's clip to send the clip's events.
// Written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Draws its object with a material.</summary>
    public class Renderer : Component
    {
        private Material m_Material;

        /// <summary>The object's own material (a blank one is made the first time it is asked for).</summary>
        public Material material
        {
            get
            {
                if ((object)m_Material == null)
                {
                    m_Material = new Material();
                    m_Material.name = name + " (Instance)";
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    /// <summary>Shows a sprite in the world.</summary>
    public sealed class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    /// <summary>
    /// Plays the animations of a controller; keeps its speed and controller. While its
    /// object is active and it is enabled, the controller's default state plays its clip: the state's
    /// time runs at speed each frame, and each event of the clip is sent to the object (SendMessage)
    /// once the time reaches it; becoming active again plays the state from its start.
    /// </summary>
    public class Animator : Behaviour
    {
        private static readonly List<Animator> s_Animators = new List<Animator>();

        private float m_Speed = 1f;
        private RuntimeAnimatorController m_Controller;
        private bool m_Playing;
        private float m_StateTime;
        private int m_NextEvent;

        static Animator()
        {
            UnityStubs.Host.Tick += AdvanceAll;
        }

        internal override void OnAttached()
        {
            s_Animators.Add(this);
        }

        internal override void OnRemoved()
        {
            s_Animators.Remove(this);
        }

        private static void AdvanceAll()
        {
            foreach (Animator animator in s_Animators.ToArray())
            {
                animator.Advance();
            }
        }

        /// <summary>One frame of the default state's clip.</summary>
        private void Advance()
        {
            if (m_Destroyed || !isActiveAndEnabled || (object)m_Controller == null)
            {
                m_Playing = false;
                return;
            }
            if (!m_Playing)
            {
                m_Playing = true;
                m_StateTime = 0f;
                m_NextEvent = 0;
            }
            m_StateTime += Time.deltaTime * m_Speed;
            List<KeyValuePair<float, string>> events = m_Controller.m_Events;
            while (m_NextEvent < events.Count && events[m_NextEvent].Key <= m_StateTime + 1e-4f && isActiveAndEnabled)
            {
                string function = events[m_NextEvent].Value;
                m_NextEvent++;
                gameObject.SendMessage(function);
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        // The parameters steer the controller's transitions; only the default state plays here, so
        // setting them changes nothing.
        public void SetBool(string name, bool value)
        {
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetInteger(string name, int value)
        {
        }

        public void SetTrigger(string name)
        {
        }
    }

    /// <summary>A particle effect; its particles are drawn only, so playing, pausing, stopping and clearing change nothing here.</summary>
    public sealed class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Pause()
        {
        }

        public void Stop()
        {
        }

        public void Clear()
        {
        }
    }
}
