// Stand-in for Unity's Application, Time, Debug, Screen, SystemInfo, AsyncOperation and their enums.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        Android = 11,
        LinuxEditor = 16,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2,
    }

    public static class Application
    {
        private static bool Android
        {
            // The platform comes only from the UNITY_PLATFORM variable, not, as in Unity, from the
            // machine the code runs on.
            get { return Environment.GetEnvironmentVariable("UNITY_PLATFORM") == "Android"; }
        }

        public static bool isEditor
        {
            get { return !Android; }
        }

        public static RuntimePlatform platform
        {
            get { return Android ? RuntimePlatform.Android : RuntimePlatform.LinuxEditor; }
        }

        public static NetworkReachability internetReachability
        {
            // Always reports a local network, whatever the real connection, whereas Unity reports
            // the device's actual state.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>UNITY_PERSISTENT_DATA_PATH if set, else ~/.local/share/game-save (created).</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-save");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            // Only prints the address, whereas Unity opens it in the system browser.
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>Done on a later frame, never the one it starts on; then the objects of the scene before it that are not
        /// marked with DontDestroyOnLoad are destroyed and the scene name is recorded in EngineLoop.LoadedScenes.</summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation();
            op.sceneName = levelName;
            op.startFrame = Time.frameCount;
            EngineLoop.loading.Add(op);
            return op;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal int startFrame;

        public bool isDone { get; private set; }

        public float progress
        {
            // Jumps from 0 straight to 1, whereas Unity also reports values in between while a
            // load runs.
            get { return isDone ? 1f : 0f; }
        }

        internal void Finish()
        {
            foreach (GameObject g in EngineLoop.objects.ToArray())
            {
                if (g.tf.parent == null && !g.keepOnLoad)
                {
                    EngineLoop.DestroyNow(g);
                }
            }
            isDone = true;
            EngineLoop.LoadedScenes.Add(sceneName);
        }
    }

    public static class Time
    {
        private static readonly Stopwatch real = Stopwatch.StartNew();
        private static float scale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        internal static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * scale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            scale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        internal static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        internal static void LogException(Exception exception)
        {
            EngineLoop.Exceptions.Add(exception);
            Console.WriteLine("Exception: " + exception);
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 1280 by 720 here, whereas Unity gives the real screen or window size.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceName
        {
            get { return Environment.MachineName; }
        }
    }
}
