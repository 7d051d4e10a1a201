// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy (parent, children,
// sibling order, lookups by "a/b" path) and local/world position, rotation and scale composed through
// the parents. Written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStubs;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Transform also has eulerAngles, forward, Translate, Rotate, TransformPoint and a
    /// one-argument SetParent, among others. None of them exist here, so code calling them does not
    /// compile against this class.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        // ------------------------------------------------------------------ hierarchy

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        /// <summary>
        /// Moves this transform under parent (null: a root of the scene), as the last child. With
        /// worldPositionStays the world position, rotation and scale are kept, else the local ones.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == (object)m_Parent)
            {
                return;
            }
            for (Transform t = parent; (object)t != null; t = t.m_Parent)
            {
                if ((object)t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of one of its children.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            GameObject go = m_GameObject;
            if ((object)m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            else if (go.m_InScene)
            {
                EngineState.Roots.Remove(go);
                go.m_InScene = false;
            }
            m_Parent = parent;
            if ((object)parent != null)
            {
                parent.m_Children.Add(this);
            }
            else
            {
                go.m_InScene = true;
                EngineState.Roots.Add(go);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                if ((object)parent == null)
                {
                    m_LocalScale = worldScale;
                }
                else
                {
                    Vector3 ps = parent.lossyScale;
                    m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
                }
            }
            EngineState.RefreshActivation(go);
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_Children[index];
        }

        /// <summary>A child by name, or a descendant by "a/b" path; inactive children are included.</summary>
        public Transform Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            string[] parts = name.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            return FindPath(this, parts, 0);
        }

        /// <summary>The older name of Find.</summary>
        public Transform FindChild(string name)
        {
            return Find(name);
        }

        private static Transform FindPath(Transform t, string[] parts, int index)
        {
            if (index == parts.Length)
            {
                return t;
            }
            foreach (Transform child in t.m_Children)
            {
                if (child.m_GameObject.name == parts[index])
                {
                    Transform found = FindPath(child, parts, index + 1);
                    if ((object)found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>Makes every child a root of the scene, keeping its world position.</summary>
        public void DetachChildren()
        {
            foreach (Transform child in m_Children.ToArray())
            {
                child.SetParent(null, true);
            }
        }

        private List<Transform> SiblingList()
        {
            if ((object)m_Parent != null)
            {
                return m_Parent.m_Children;
            }
            return null;
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = SiblingList();
            if (list != null)
            {
                list.Remove(this);
                list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
            }
            else if (m_GameObject.m_InScene)
            {
                List<GameObject> roots = EngineState.Roots;
                roots.Remove(m_GameObject);
                roots.Insert(Math.Max(0, Math.Min(index, roots.Count)), m_GameObject);
            }
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            // This enumerates a copy of the child list taken at the call, so children moved or
            // added during a foreach do not change the loop. Unity's enumerator reads the live
            // children by index on each step.
            return m_Children.ToArray().GetEnumerator();
        }

        // ------------------------------------------------------------------ space

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value.Normalized(); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.LocalToWorld.MultiplyPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.WorldToLocalPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = ((object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value).Normalized(); }
        }

        /// <summary>The world scale: the local scales multiplied through the parents.</summary>
        public Vector3 lossyScale
        {
            // Unlike Unity, which derives lossyScale from the world rotation and scale, so that a
            // rotated parent with uneven scale mixes the axes, this multiplies the local scales
            // axis by axis and ignores every rotation.
            get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        /// <summary>Turns the transform so that its forward axis points at worldPosition.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 forward = worldPosition - position;
            if (forward.sqrMagnitude < 1e-12f)
            {
                return;
            }
            rotation = Quaternion.LookRotation(forward, worldUp);
        }

        internal Affine LocalMatrix
        {
            get { return Affine.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale); }
        }

        internal Affine LocalToWorld
        {
            get { return (object)m_Parent == null ? LocalMatrix : m_Parent.LocalToWorld * LocalMatrix; }
        }

        private Vector3 WorldToLocalPoint(Vector3 world)
        {
            Affine inverse;
            if (LocalToWorld.TryInverse(out inverse))
            {
                return inverse.MultiplyPoint(world);
            }
            // A zero scale somewhere above: undo the position and rotation only.
            Vector3 offset = world - position;
            return Quaternion.Inverse(rotation) * offset;
        }
    }

    /// <summary>The transform of a UI element: a Transform with a size.</summary>
    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Only sizeDelta exists here, starting at 100 by 100 and read back unchanged. Unity's
        /// RectTransform also has anchors, pivot, anchoredPosition and rect, none of which are
        /// modelled here, so no size follows a parent.
        /// </summary>
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }
    }

    /// <summary>A 3x4 affine matrix (linear part and translation) for composing transforms.</summary>
    internal struct Affine
    {
        public float m00, m01, m02, m10, m11, m12, m20, m21, m22;
        public float tx, ty, tz;

        public static Affine TRS(Vector3 t, Quaternion r, Vector3 s)
        {
            Affine m = RotationMatrix(r);
            m.m00 *= s.x; m.m10 *= s.x; m.m20 *= s.x;
            m.m01 *= s.y; m.m11 *= s.y; m.m21 *= s.y;
            m.m02 *= s.z; m.m12 *= s.z; m.m22 *= s.z;
            m.tx = t.x; m.ty = t.y; m.tz = t.z;
            return m;
        }

        public static Affine RotationMatrix(Quaternion q)
        {
            float x = q.x, y = q.y, z = q.z, w = q.w;
            Affine m = new Affine();
            m.m00 = 1f - 2f * (y * y + z * z);
            m.m01 = 2f * (x * y - w * z);
            m.m02 = 2f * (x * z + w * y);
            m.m10 = 2f * (x * y + w * z);
            m.m11 = 1f - 2f * (x * x + z * z);
            m.m12 = 2f * (y * z - w * x);
            m.m20 = 2f * (x * z - w * y);
            m.m21 = 2f * (y * z + w * x);
            m.m22 = 1f - 2f * (x * x + y * y);
            return m;
        }

        public static Affine operator *(Affine a, Affine b)
        {
            Affine m = new Affine();
            m.m00 = a.m00 * b.m00 + a.m01 * b.m10 + a.m02 * b.m20;
            m.m01 = a.m00 * b.m01 + a.m01 * b.m11 + a.m02 * b.m21;
            m.m02 = a.m00 * b.m02 + a.m01 * b.m12 + a.m02 * b.m22;
            m.m10 = a.m10 * b.m00 + a.m11 * b.m10 + a.m12 * b.m20;
            m.m11 = a.m10 * b.m01 + a.m11 * b.m11 + a.m12 * b.m21;
            m.m12 = a.m10 * b.m02 + a.m11 * b.m12 + a.m12 * b.m22;
            m.m20 = a.m20 * b.m00 + a.m21 * b.m10 + a.m22 * b.m20;
            m.m21 = a.m20 * b.m01 + a.m21 * b.m11 + a.m22 * b.m21;
            m.m22 = a.m20 * b.m02 + a.m21 * b.m12 + a.m22 * b.m22;
            m.tx = a.m00 * b.tx + a.m01 * b.ty + a.m02 * b.tz + a.tx;
            m.ty = a.m10 * b.tx + a.m11 * b.ty + a.m12 * b.tz + a.ty;
            m.tz = a.m20 * b.tx + a.m21 * b.ty + a.m22 * b.tz + a.tz;
            return m;
        }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            return new Vector3(
                m00 * p.x + m01 * p.y + m02 * p.z + tx,
                m10 * p.x + m11 * p.y + m12 * p.z + ty,
                m20 * p.x + m21 * p.y + m22 * p.z + tz);
        }

        public bool TryInverse(out Affine inv)
        {
            inv = new Affine();
            float c00 = m11 * m22 - m12 * m21;
            float c01 = m12 * m20 - m10 * m22;
            float c02 = m10 * m21 - m11 * m20;
            float det = m00 * c00 + m01 * c01 + m02 * c02;
            if (Math.Abs(det) < 1e-12f)
            {
                return false;
            }
            float d = 1f / det;
            inv.m00 = c00 * d;
            inv.m01 = (m02 * m21 - m01 * m22) * d;
            inv.m02 = (m01 * m12 - m02 * m11) * d;
            inv.m10 = c01 * d;
            inv.m11 = (m00 * m22 - m02 * m20) * d;
            inv.m12 = (m02 * m10 - m00 * m12) * d;
            inv.m20 = c02 * d;
            inv.m21 = (m01 * m20 - m00 * m21) * d;
            inv.m22 = (m00 * m11 - m01 * m10) * d;
            inv.tx = -(inv.m00 * tx + inv.m01 * ty + inv.m02 * tz);
            inv.ty = -(inv.m10 * tx + inv.m11 * ty + inv.m12 * tz);
            inv.tz = -(inv.m20 * tx + inv.m21 * ty + inv.m22 * tz);
            return true;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
