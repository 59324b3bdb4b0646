// Stand-in for Unity's GameObject: components, activation (driving OnEnable/OnDisable), SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components in attachment order and registers every object that is not an
    /// asset with the engine loop. SetActive calls the loop's activate or deactivate tree only when
    /// the object's Live state actually changes.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform tf;
        internal bool activeSelfRaw = true;
        internal bool isAsset;        // a loaded prefab: outside the scene, no lifecycle
        internal bool isPlaceholder;  // built by Resources.Load: missing children/components are handed out blank
        internal Func<GameObject> recipe;  // how Resources.Load built it, for Instantiate
        internal bool keepOnLoad;     // marked with DontDestroyOnLoad

        public GameObject(string name) : this(name, false, false, false)
        {
        }

        internal GameObject(string name, bool asset, bool placeholder, bool rect)
        {
            this.name = name;
            isAsset = asset;
            isPlaceholder = placeholder;
            tf = rect ? new RectTransform() : new Transform();
            Attach(tf);
            if (!asset)
            {
                EngineLoop.objects.Add(this);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return tf; }
        }

        public bool activeSelf
        {
            get { return activeSelfRaw; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfRaw && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>In the scene, not destroyed and active in the hierarchy: behaviours get their messages.</summary>
        internal bool Live
        {
            get { return !isAsset && !destroyed && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value)
            {
                return;
            }
            bool was = Live;
            activeSelfRaw = value;
            if (Live != was)
            {
                if (value)
                {
                    EngineLoop.ActivateTree(this);
                }
                else
                {
                    EngineLoop.DeactivateTree(this);
                }
            }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        internal void EnterScene()
        {
            if (isAsset)
            {
                isAsset = false;
                EngineLoop.objects.Add(this);
            }
            foreach (Transform child in tf.children)
            {
                child.gameObject.EnterScene();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T), false);
        }

        internal Component AddComponent(Type type, bool fill)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(rc.m_Type0, false) == null)
                {
                    AddComponent(rc.m_Type0, fill);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            List<GameObject> made = null;
            if (fill)
            {
                made = Placeholders.FillNew(c, this);
            }
            if (Live)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Activate();
                }
                if (made != null)
                {
                    foreach (GameObject g in made)
                    {
                        if (g.Live)
                        {
                            EngineLoop.ActivateTree(g);
                        }
                    }
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            // On a placeholder object, a missing concrete component type is created, filled and
            // returned. Unity's GetComponent gives null when no such component is attached.
            return (T)(object)GetComponent(typeof(T), isPlaceholder);
        }

        internal Component GetComponent(Type type, bool handOut)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            if (handOut && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                return AddComponent(type, true);
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            if (all.Length > 0)
            {
                return all[0];
            }
            // When neither an active descendant nor the object itself has one, a placeholder hands
            // out a new component, where Unity would return null.
            return (T)(object)GetComponent(typeof(T), isPlaceholder);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tf; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(typeof(T), false);
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            return (T)(object)GetComponent(typeof(T), isPlaceholder);
        }

        /// <summary>
        /// This is internal here, while Unity's GetComponents&lt;T&gt; is public.
        /// </summary>
        internal T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !g.activeInHierarchy)
            {
                return;
            }
            found.AddRange(g.GetComponents<T>());
            foreach (Transform child in g.tf.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, true);
        }

        // Calls the named method (any visibility) on every behaviour of this object; Unity skips inactive objects.
        private void SendMessage(string methodName, object value, bool withValue)
        {
            if (!Live)
            {
                return;
            }
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour))
                {
                    continue;
                }
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = FindReceiver(t, methodName, value, withValue);
                    if (m != null)
                    {
                        received = true;
                        EngineLoop.Invoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                        break;
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        private static MethodInfo FindReceiver(Type t, string name, object value, bool withValue)
        {
            MethodInfo noArg = null;
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && withValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    return m;
                }
                if (ps.Length == 0)
                {
                    noArg = m;
                }
            }
            return noArg;
        }
    }
}
