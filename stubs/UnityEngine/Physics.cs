// Stand-in for the Unity engine's physics as the game uses it: colliders, rigidbodies and trigger
// contacts. Each frame, every active collider of an object with a Rigidbody (on it or on a parent) is
// tested against every other active collider as an axis-aligned box (1 x 1 x 1 times the object's
// world scale, centred on its world position plus the scaled BoxCollider.center); when two
// start to overlap, OnTriggerEnter(Collider other) goes to the scripts of both colliders' objects and
// of their rigidbodies' objects. Written for this project.
using System;
using System.Collections.Generic;
using UnityStubs;

namespace UnityEngine
{
    public enum CollisionDetectionMode
    {
        Discrete = 0
    }

    public class Collider : Component
    {
        private bool m_IsTrigger;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        /// <summary>The Rigidbody on this object or the nearest parent, or null.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.m_Parent)
                {
                    Rigidbody body = t.m_GameObject.GetComponent<Rigidbody>();
                    if ((object)body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal virtual Vector3 LocalCenter
        {
            get { return Vector3.zero; }
        }

        internal override void OnAttached()
        {
            TriggerContacts.Register(this);
        }

        internal override void OnRemoved()
        {
            TriggerContacts.Unregister(this);
        }

        internal bool Live
        {
            get { return !m_Destroyed && (object)m_GameObject != null && m_GameObject.activeInHierarchy; }
        }

        /// <summary>The world box: centre and half extents.</summary>
        internal void GetBox(out Vector3 centre, out Vector3 half)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            scale = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
            half = scale * 0.5f;
            centre = t.position + Vector3.Scale(LocalCenter, t.lossyScale);
        }
    }

    public class BoxCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        internal override Vector3 LocalCenter
        {
            get { return m_Center; }
        }
    }

    /// <summary>A 2D box collider (the UI input panels carry one); it takes no part in the 3D trigger contacts.</summary>
    public sealed class BoxCollider2D : Behaviour
    {
        private bool m_IsTrigger;
        private Vector2 m_Size = Vector2.one;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }

    public sealed class Rigidbody : Component
    {
        private bool m_UseGravity = true;
        private bool m_IsKinematic;
        private float m_AngularDrag = 0.05f;
        private CollisionDetectionMode m_CollisionDetectionMode = CollisionDetectionMode.Discrete;

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public float angularDrag
        {
            get { return m_AngularDrag; }
            set { m_AngularDrag = value; }
        }

        public CollisionDetectionMode collisionDetectionMode
        {
            get { return m_CollisionDetectionMode; }
            set { m_CollisionDetectionMode = value; }
        }
    }

    /// <summary>The trigger contacts, worked out once a frame by the host.</summary>
    internal static class TriggerContacts
    {
        private static readonly List<Collider> s_Colliders = new List<Collider>();
        private static HashSet<long> s_Touching = new HashSet<long>();
        private static readonly Dictionary<Collider, int> s_Ids = new Dictionary<Collider, int>(ReferenceEqualityComparer.Instance);
        private static int s_NextId;

        internal static void Register(Collider c)
        {
            s_Colliders.Add(c);
            s_Ids[c] = ++s_NextId;
        }

        internal static void Unregister(Collider c)
        {
            s_Colliders.Remove(c);
            s_Ids.Remove(c);
        }

        private static long Key(Collider a, Collider b)
        {
            long ia = s_Ids[a];
            long ib = s_Ids[b];
            return ia < ib ? (ia << 32) | ib : (ib << 32) | ia;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 ca, ha, cb, hb;
            a.GetBox(out ca, out ha);
            b.GetBox(out cb, out hb);
            return Math.Abs(ca.x - cb.x) < ha.x + hb.x
                && Math.Abs(ca.y - cb.y) < ha.y + hb.y
                && Math.Abs(ca.z - cb.z) < ha.z + hb.z;
        }

        /// <summary>Finds the pairs that overlap now and sends OnTriggerEnter for those that did not before.</summary>
        internal static void ProcessTriggers()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in s_Colliders)
            {
                if (c.Live)
                {
                    live.Add(c);
                }
            }
            HashSet<long> touching = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            foreach (Collider a in live)
            {
                Rigidbody bodyA = a.attachedRigidbody;
                if ((object)bodyA == null)
                {
                    continue;
                }
                foreach (Collider b in live)
                {
                    if ((object)a == (object)b)
                    {
                        continue;
                    }
                    Rigidbody bodyB = b.attachedRigidbody;
                    if ((object)bodyA == (object)bodyB)
                    {
                        continue;
                    }
                    long key = Key(a, b);
                    if (touching.Contains(key) || !Overlap(a, b))
                    {
                        continue;
                    }
                    touching.Add(key);
                    if (!s_Touching.Contains(key))
                    {
                        entered.Add(new KeyValuePair<Collider, Collider>(a, b));
                    }
                }
            }
            s_Touching = touching;
            foreach (KeyValuePair<Collider, Collider> pair in entered)
            {
                SendEnter(pair.Key, pair.Value);
                SendEnter(pair.Value, pair.Key);
            }
        }

        /// <summary>OnTriggerEnter(other) on the scripts of self's object and of its rigidbody's object.</summary>
        private static void SendEnter(Collider self, Collider other)
        {
            if (self.m_Destroyed || other.m_Destroyed)
            {
                return;
            }
            List<GameObject> targets = new List<GameObject>();
            targets.Add(self.gameObject);
            Rigidbody body = self.attachedRigidbody;
            if ((object)body != null && (object)body.gameObject != (object)self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject go in targets)
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && !mb.m_Destroyed)
                    {
                        mb.Call(mb.Messages.OnTriggerEnter, other);
                    }
                }
            }
        }
    }
}
