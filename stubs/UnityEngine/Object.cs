// Stand-in for Unity's UnityEngine.Object: names, "fake null" once destroyed, Instantiate, Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !(exists == null);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
            {
                return CopyTree(go);
            }
            if (original is Component c)
            {
                GameObject copy = CopyTree(c.gameObject);
                return FindSame(c.gameObject, copy, c);
            }
            Object o = (Object)CloneMethod.Invoke(original, null);
            o.destroyed = false;
            return o;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static void Destroy(Object obj)
        {
            EngineLoop.ScheduleDestroy(obj);
        }

        /// <summary>No scenes are unloaded by the stand-in; kept as a marker only.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (!go.Live)
                {
                    continue;
                }
                if (go is T g)
                {
                    found.Add(g);
                }
                foreach (Component c in go.components)
                {
                    if (c is T t)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }

        internal static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

        // A placeholder prefab is rebuilt from its recipe; anything else is copied member by member.
        private static GameObject CopyTree(GameObject original)
        {
            GameObject copy;
            if (original.recipe != null)
            {
                copy = original.recipe();
            }
            else
            {
                Dictionary<object, object> map = new Dictionary<object, object>();
                copy = CloneTree(original, map);
                foreach (object o in map.Values)
                {
                    if (o is Component c && !(c is Transform))
                    {
                        Remap(c, map);
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.EnterScene();
            if (copy.Live)
            {
                EngineLoop.ActivateTree(copy);
            }
            return copy;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name, true, src.isPlaceholder, src.transform is RectTransform);
            g.activeSelfRaw = src.activeSelf;
            g.transform.CopyValues(src.transform);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = (Component)CloneMethod.Invoke(c, null);
                cc.ResetForCopy();
                g.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParentRaw(g.transform);
            }
            return g;
        }

        // References inside the copied hierarchy point at the copies (fields the game declares).
        private static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v == null)
                    {
                        continue;
                    }
                    if (map.TryGetValue(v, out object nv))
                    {
                        f.SetValue(c, nv);
                    }
                    else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                    {
                        Array na = (Array)arr.Clone();
                        for (int i = 0; i < na.Length; i++)
                        {
                            object e = na.GetValue(i);
                            if (e != null && map.TryGetValue(e, out object ne))
                            {
                                na.SetValue(ne, i);
                            }
                        }
                        f.SetValue(c, na);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                    {
                        IList nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list)
                        {
                            nl.Add(e != null && map.TryGetValue(e, out object ne) ? ne : e);
                        }
                        f.SetValue(c, nl);
                    }
                }
            }
        }

        // The component of the copy that sits where c sits in the original.
        private static Component FindSame(GameObject root, GameObject copy, Component c)
        {
            List<int> path = new List<int>();
            for (Transform t = c.transform; t != root.transform; t = t.parent)
            {
                path.Insert(0, t.GetSiblingIndex());
            }
            Transform target = copy.transform;
            foreach (int i in path)
            {
                target = target.GetChild(i);
            }
            int index = c.gameObject.components.FindAll(x => x.GetType() == c.GetType()).IndexOf(c);
            List<Component> same = target.gameObject.components.FindAll(x => x.GetType() == c.GetType());
            return index >= 0 && index < same.Count ? same[index] : target.gameObject.GetComponent(c.GetType());
        }
    }
}
