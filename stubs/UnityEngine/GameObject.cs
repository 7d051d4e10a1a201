// Stand-in for the Unity engine's GameObject: a named, tagged node of the scene with its components,
// active state, lookups by name/tag and SendMessage. Written for this project.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityStubs;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;

        // A root that is part of the scene (listed in the host's roots).
        internal bool m_InScene;

        // The root of a prefab loaded by Resources: a template, never in the scene.
        internal bool m_IsAsset;

        internal bool m_DontDestroyOnLoad;

        private string m_Tag = "Untagged";

        public GameObject(string name) : this(name, false, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false, true)
        {
            if (components == null)
            {
                return;
            }
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        /// <summary>Builds a node; inScene makes it a root of the scene, else it is free (prefab or copy being built).</summary>
        internal GameObject(string name, bool rectTransform, bool inScene)
        {
            this.name = name;
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inScene)
            {
                m_InScene = true;
                EngineState.Roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any name is stored here, null as Untagged; Unity throws when the tag is not defined
            // in the project's tag list.
            set { m_Tag = value ?? "Untagged"; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed)
                {
                    return false;
                }
                Transform parent = m_Transform.m_Parent;
                return (object)parent != null ? parent.m_GameObject.activeInHierarchy : m_InScene;
            }
        }

        /// <summary>Active by its own flag and its parents' flags, in the scene or not (prefab trees).</summary>
        internal bool ActiveInTree
        {
            get
            {
                for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool IsAsset
        {
            get { return m_Transform.root.m_GameObject.m_IsAsset; }
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores this call in this stub; Unity throws
            // MissingReferenceException when a destroyed GameObject is used.
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            m_ActiveSelf = value;
            EngineState.RefreshActivation(this);
        }

        // ------------------------------------------------------------------ components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // A destroyed object gets null back here with no error, where Unity throws
            // MissingReferenceException.
            if (m_Destroyed || componentType == null)
            {
                return null;
            }
            if (componentType == typeof(RectTransform))
            {
                return ToRectTransform();
            }
            if (componentType == typeof(Transform))
            {
                Debug.LogError("Can't add component 'Transform' to " + name + " because it already has one.");
                return null;
            }
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + componentType.Name + "' is not a component type that can be added.");
                return null;
            }
            Component c = CreateComponentInstance(componentType);
            AttachComponent(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                mb.RefreshState();
            }
            return c;
        }

        internal static Component CreateComponentInstance(Type t)
        {
            return (Component)Activator.CreateInstance(t, true);
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            c.OnAttached();
        }

        /// <summary>Turns the plain transform into a RectTransform, keeping place, children and values.</summary>
        internal RectTransform ToRectTransform()
        {
            RectTransform existing = m_Transform as RectTransform;
            if ((object)existing != null)
            {
                return existing;
            }
            Transform old = m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if ((object)old.m_Parent != null)
            {
                int index = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[index] = rt;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            old.m_Children.Clear();
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        /// <summary>This object first, then its children depth first; inactive children only if asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T self = GetComponent<T>();
            if (self != null)
            {
                return self;
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                GameObject go = child.m_GameObject;
                if (!includeInactive && !go.ActiveInTree)
                {
                    continue;
                }
                T found = go.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (!includeInactive && !child.m_GameObject.ActiveInTree)
                {
                    continue;
                }
                CollectInChildren(child.m_GameObject, includeInactive, list);
            }
        }

        /// <summary>Removes one component now, with OnDisable/OnDestroy for a script.</summary>
        internal void RemoveComponentNow(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                mb.Shutdown();
            }
            m_Components.Remove(c);
            c.m_Destroyed = true;
            c.OnRemoved();
        }

        /// <summary>Destroys this object and its children now: OnDisable, then OnDestroy, then gone.</summary>
        internal void DestroyTree()
        {
            if (m_Destroyed)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            CollectTree(this, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null)
                    {
                        mb.CallDisable();
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null)
                    {
                        mb.Shutdown();
                    }
                }
            }
            Transform parent = m_Transform.m_Parent;
            if ((object)parent != null)
            {
                parent.m_Children.Remove(m_Transform);
                m_Transform.m_Parent = null;
            }
            if (m_InScene)
            {
                EngineState.Roots.Remove(this);
                m_InScene = false;
            }
            foreach (GameObject go in tree)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed)
                    {
                        c.m_Destroyed = true;
                        c.OnRemoved();
                    }
                }
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                CollectTree(child.m_GameObject, list);
            }
        }

        // ------------------------------------------------------------------ find

        /// <summary>
        /// An active GameObject by name, or by path: "a/b" may start at any object, "/a/b" at a root.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            bool fromRoot = name.StartsWith("/", StringComparison.Ordinal);
            string[] parts = name.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return null;
            }
            foreach (GameObject root in EngineState.Roots.ToArray())
            {
                GameObject found = FindFrom(root, parts, fromRoot);
                if ((object)found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindFrom(GameObject go, string[] parts, bool onlyHere)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (go.name == parts[0])
            {
                GameObject found = MatchActivePath(go, parts, 1);
                if ((object)found != null)
                {
                    return found;
                }
            }
            if (onlyHere)
            {
                return null;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                GameObject found = FindFrom(child.m_GameObject, parts, false);
                if ((object)found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject MatchActivePath(GameObject go, string[] parts, int index)
        {
            if (index == parts.Length)
            {
                return go;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                GameObject c = child.m_GameObject;
                if (c.m_ActiveSelf && c.name == parts[index])
                {
                    GameObject found = MatchActivePath(c, parts, index + 1);
                    if ((object)found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>The first active GameObject with the tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An unknown tag simply finds nothing here, while Unity throws UnityException for a
            // tag that is not defined.
            foreach (GameObject root in EngineState.Roots.ToArray())
            {
                GameObject found = FindTagged(root, tag);
                if ((object)found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindTagged(GameObject go, string tag)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (go.m_Tag == tag)
            {
                return go;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                GameObject found = FindTagged(child.m_GameObject, tag);
                if ((object)found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // ------------------------------------------------------------------ messages

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>
        /// Calls the method of that name (no parameter, or one that takes the value) on every script of
        /// this object, private methods included. Inactive objects receive nothing.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // Skipping inactive objects matches Unity, but a destroyed object is ignored silently
            // here where Unity throws MissingReferenceException.
            if (m_Destroyed || !activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.m_Destroyed)
                {
                    continue;
                }
                MethodInfo method;
                object[] args;
                if (!FindReceiver(mb.GetType(), methodName, value, out method, out args))
                {
                    continue;
                }
                received = true;
                MonoBehaviour.InvokeSafely(mb, method, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        private static bool FindReceiver(Type type, string methodName, object value, out MethodInfo method, out object[] args)
        {
            MethodInfo noArg = null;
            MethodInfo oneArg = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName || m.ContainsGenericParameters)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && noArg == null)
                    {
                        noArg = m;
                    }
                    else if (ps.Length == 1 && oneArg == null)
                    {
                        Type pt = ps[0].ParameterType;
                        if (value == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(value))
                        {
                            oneArg = m;
                        }
                    }
                }
            }
            if (oneArg != null && (value != null || noArg == null))
            {
                method = oneArg;
                args = new object[] { value };
                return true;
            }
            if (noArg != null)
            {
                method = noArg;
                args = null;
                return true;
            }
            method = null;
            args = null;
            return false;
        }
    }
}
