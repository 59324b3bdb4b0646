// Stand-in for Unity's player loop: fixed-step frames (Start, Update, coroutines, end of frame, destroys),
// driven by the start program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame advances time by this fixed 1/30 second, whereas in Unity frame length
        /// follows real elapsed time, so here Time.deltaTime is always this step times timeScale.
        /// </summary>
        private const float FrameTime = 1f / 30;
        public static readonly List<string> LoadedScenes = new List<string>();
        /// <summary>Exceptions thrown by game code inside messages and coroutines (Unity logs and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        private static bool inEndOfFrame;

        public static bool IsQuitting { get; private set; }

        public static void Quit()
        {
            IsQuitting = true;
        }

        public static void Step()
        {
            Time.Advance(FrameTime);
            foreach (AsyncOperation op in loading.ToArray())
            {
                if (op.startFrame < Time.frameCount)
                {
                    loading.Remove(op);
                    // Finishing a load only destroys the old scene's root objects and records the
                    // name; no objects of the new scene are created, whereas Unity loads the
                    // scene's contents.
                    op.Finish();
                }
            }
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
            {
                if (g.Live)
                {
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour mb && mb.onEnabled)
                        {
                            live.Add(mb);
                        }
                    }
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started && mb.onEnabled && mb.go.Live)
                {
                    mb.started = true;
                    SendLifecycle(mb, "Start");
                }
            }
            // Only Start and Update are sent each frame; this loop never calls FixedUpdate,
            // LateUpdate or OnGUI, which Unity does call, so game code in those methods never runs
            // here.
            foreach (MonoBehaviour mb in live)
            {
                if (mb.started && mb.onEnabled && !mb.destroyed && mb.go.Live)
                {
                    SendLifecycle(mb, "Update");
                }
            }
            foreach (Coroutine co in running.ToArray())
            {
                if (!co.done && co.endOfFrame < 0 && co.Ready())
                {
                    Advance(co);
                }
            }
            inEndOfFrame = true;
            foreach (Coroutine co in running.ToArray())
            {
                if (!co.done && co.endOfFrame >= 0 && co.endOfFrame <= Time.frameCount)
                {
                    co.endOfFrame = -1;
                    Advance(co);
                }
            }
            inEndOfFrame = false;
            foreach (Object o in toDestroy.ToArray())
            {
                DestroyNow(o);
            }
            toDestroy.Clear();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Step();
            }
        }

        public static void RunSeconds(float simulatedSeconds)
        {
            RunFrames((int)Math.Ceiling(simulatedSeconds / FrameTime - 1e-4));
        }

        /// <summary>Steps at the real pace until Quit or maxSeconds of real time.</summary>
        public static void RunRealTime(float maxSeconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            long frames = 0;
            while (!IsQuitting && watch.Elapsed.TotalSeconds < maxSeconds)
            {
                Step();
                frames++;
                double ahead = frames * FrameTime - watch.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
        }

        /// <summary>Destroys every object and clears time, scenes, quitting and the asset cache; reloads PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.tf.parent == null)
                {
                    DestroyNow(g);
                }
            }
            objects.Clear();
            running.Clear();
            loading.Clear();
            toDestroy.Clear();
            Time.Reset();
            LoadedScenes.Clear();
            IsQuitting = false;
            Exceptions.Clear();
            Resources.cache.Clear();
            EventSystems.EventSystem.current = null;
            PlayerPrefs.Reload();
        }

        // ---- lifecycle ----

        internal static void ActivateTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && g.Live)
                {
                    mb.Activate();
                }
                else if (c is Animator animator)
                {
                    animator.Restart();
                }
            }
            foreach (Transform child in g.tf.children.ToArray())
            {
                if (child.gameObject.Live)
                {
                    ActivateTree(child.gameObject);
                }
            }
        }

        internal static void DeactivateTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Deactivate();
                    StopCoroutines(co => co.owner == mb);
                }
            }
            foreach (Transform child in g.tf.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    DeactivateTree(child.gameObject);
                }
            }
        }

        internal static void ScheduleDestroy(Object o)
        {
            if ((object)o != null && !toDestroy.Contains(o))
            {
                toDestroy.Add(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed)
            {
                return;
            }
            if (o is GameObject g)
            {
                if (g.Live)
                {
                    DeactivateTree(g);
                }
                DestroyTree(g);
                g.tf.SetParentRaw(null);
            }
            else if (o is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                DestroyComponent(c);
            }
            foreach (Transform child in g.tf.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            g.destroyed = true;
            objects.Remove(g);
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.Deactivate();
                StopCoroutines(co => co.owner == mb);
                if (mb.awoken && !mb.go.isAsset)
                {
                    SendLifecycle(mb, "OnDestroy");
                }
            }
            c.destroyed = true;
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            if (!messages.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = found;
            }
            return found;
        }

        internal static void SendLifecycle(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMessage(mb.GetType(), message);
            if (m != null)
            {
                object r = Invoke(mb, m, null);
                if (r is IEnumerator e && mb.go.Live)
                {
                    StartCoroutine(mb, e);
                }
            }
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (which(co))
                {
                    co.done = true;
                    running.Remove(co);
                }
            }
        }

        // Runs the coroutine to its next yield and records what it waits for.
        private static void Advance(Coroutine co)
        {
            while (true)
            {
                if (co.owner.destroyed || !co.owner.go.Live)
                {
                    Finish(co);
                    return;
                }
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more || co.done)
                {
                    Finish(co);
                    return;
                }
                object y = co.routine.Current;
                if (y is IEnumerator nested)
                {
                    y = StartCoroutine(co.owner, nested);
                }
                if (y is Coroutine inner && inner.done)
                {
                    continue;
                }
                co.Wait(y, inEndOfFrame);
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            if (co.done && !running.Contains(co))
            {
                return;
            }
            co.done = true;
            running.Remove(co);
            foreach (Coroutine waiter in running.ToArray())
            {
                if (!waiter.done && waiter.waitingFor == co)
                {
                    Advance(waiter);
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal object waitingFor;
        internal int resumeFrame;
        internal float resumeTime;
        internal int endOfFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Wait(object y, bool inEndOfFrame)
        {
            waitingFor = y;
            resumeFrame = Time.frameCount + 1;
            resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
            if (y is WaitForEndOfFrame)
            {
                endOfFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
            }
        }

        internal bool Ready()
        {
            if (Time.frameCount < resumeFrame)
            {
                return false;
            }
            switch (waitingFor)
            {
                case WaitForSeconds _:
                    return Time.time >= resumeTime - 1e-5f;
                case Coroutine c:
                    return c.done;
                case WWW www:
                    return www.isDone;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }
    }
}
