// Stand-in for Unity's Component, Behaviour, MonoBehaviour, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.tf; }
        }

        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set
            {
                if (go != null)
                {
                    go.name = value;
                }
            }
        }

        internal virtual void ResetForCopy()
        {
            go = null;
            destroyed = false;
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            go.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour mb && go != null && go.Live && mb.awoken)
                {
                    if (value)
                    {
                        mb.Activate();
                    }
                    else
                    {
                        mb.Deactivate();
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnabled;  // OnEnable called and no OnDisable since
        internal bool started;

        internal override void ResetForCopy()
        {
            base.ResetForCopy();
            awoken = false;
            onEnabled = false;
            started = false;
        }

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                EngineLoop.SendLifecycle(this, "Awake");
            }
            if (enabled && !onEnabled && !destroyed && go.Live)
            {
                onEnabled = true;
                EngineLoop.SendLifecycle(this, "OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (onEnabled)
            {
                onEnabled = false;
                EngineLoop.SendLifecycle(this, "OnDisable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineLoop.StopCoroutines(c => c == routine);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(c => c.owner == this);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        internal Vector3 localEulerAngles { get; set; }

        public Vector3 eulerAngles
        {
            // Adds the parent's angles axis by axis, whereas Unity composes the rotations as
            // quaternions.
            get { return parentTf == null ? localEulerAngles : parentTf.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentTf == null ? value : value - parentTf.eulerAngles; }
        }

        // World position ignores rotation and scale: enough for the UI offsets the game computes.
        public Vector3 position
        {
            get { return parentTf == null ? localPosition : parentTf.position + localPosition; }
            set { localPosition = parentTf == null ? value : value - parentTf.position; }
        }

        public Transform parent
        {
            get { return parentTf; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            // Only adds the world position, whereas Unity also applies the transform's rotation
            // and scale to the point.
            return position + point;
        }

        /// <summary>On a placeholder, children the prefab would have held are handed out blank.</summary>
        public Transform GetChild(int index)
        {
            while (index >= children.Count && go.isPlaceholder)
            {
                GameObject child = new GameObject("Child" + children.Count, go.isAsset, true, true);
                child.tf.SetParentRaw(this);
            }
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        public int GetSiblingIndex()
        {
            // Root objects always give 0 here, and SetSiblingIndex leaves them in place, whereas
            // Unity also orders the scene's root objects.
            return parentTf == null ? 0 : parentTf.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTf == null)
            {
                return;
            }
            parentTf.children.Remove(this);
            parentTf.children.Insert(Math.Max(0, Math.Min(index, parentTf.children.Count)), this);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            // Only the world position is kept when worldPositionStays is true, whereas Unity also
            // keeps the world rotation and scale.
            Vector3 world = position;
            bool was = go.Live;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = world;
            }
            if (go.Live != was)
            {
                if (was)
                {
                    EngineLoop.DeactivateTree(go);
                }
                else
                {
                    EngineLoop.ActivateTree(go);
                }
            }
        }

        internal void SetParentRaw(Transform p)
        {
            if (parentTf != null)
            {
                parentTf.children.Remove(this);
            }
            parentTf = p;
            if (p != null)
            {
                p.children.Add(this);
            }
        }

        internal void CopyValues(Transform src)
        {
            localPosition = src.localPosition;
            localScale = src.localScale;
            localEulerAngles = src.localEulerAngles;
            if (src is RectTransform rs && this is RectTransform rt)
            {
                rt.sizeDelta = rs.sizeDelta;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            // Same as localPosition here, ignoring the anchors and pivot that Unity measures it
            // from.
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
