// Stand-in for Unity's UnityEngine.Object: names, "fake null" once destroyed, Instantiate, Destroy, Find.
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

        /// <summary>A placeholder prefab is rebuilt from its recipe; any other object (a placeholder that a prefab's
        /// field holds) is copied with its children and components.</summary>
        public static Object Instantiate(Object original)
        {
            Component c = original as Component;
            GameObject source = c != null ? c.gameObject : (GameObject)original;
            GameObject copy = source.recipe != null ? source.recipe() : CopyTree(source);
            copy.name = source.name + "(Clone)";
            copy.EnterScene();
            if (copy.Live)
            {
                EngineLoop.ActivateTree(copy);
            }
            return c != null ? copy.GetComponent(c.GetType(), false) : copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static void Destroy(Object obj)
        {
            EngineLoop.ScheduleDestroy(obj);
        }

        /// <summary>Keeps the object's GameObject (with its children) when a scene load unloads the scene before it.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Component c = target as Component;
            (c != null ? c.gameObject : (GameObject)target).keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (!go.Live)
                {
                    continue;
                }
                if (go is T g)
                {
                    return g;
                }
                foreach (Component c in go.components)
                {
                    if (c is T t)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        private static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

        // Components are copied member by member; references between them are not redirected to the copies
        // (the objects the game copies this way, blank placeholders, hold none).
        private static GameObject CopyTree(GameObject src)
        {
            GameObject g = new GameObject(src.name, true, src.isPlaceholder, src.transform is RectTransform);
            g.activeSelfRaw = src.activeSelf;
            g.transform.CopyValues(src.transform);
            foreach (Component c in src.components)
            {
                if (!(c is Transform))
                {
                    // MemberwiseClone copies every field, private unserialized ones included, and
                    // leaves any list or array shared with the original. Unity's Instantiate
                    // copies only serialized fields and gives the copy its own lists.
                    Component cc = (Component)CloneMethod.Invoke(c, null);
                    cc.ResetForCopy();
                    g.Attach(cc);
                }
            }
            foreach (Transform child in src.transform.children)
            {
                CopyTree(child.gameObject).transform.SetParentRaw(g.transform);
            }
            return g;
        }
    }
}
