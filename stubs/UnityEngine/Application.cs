// Stand-in for Unity's Application, Time, Debug, Screen, SystemInfo, AsyncOperation and their enums.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        private static bool Android
        {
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
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>UNITY_PERSISTENT_DATA_PATH if set, else ~/.local/share/aoteman (created).</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "aoteman");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string loadedLevelName { get; internal set; } = "";

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>Done on a later frame, never the one it starts on; then the scene name is recorded.</summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation();
            op.sceneName = levelName;
            op.startFrame = Time.frameCount;
            EngineLoop.loading.Add(op);
            return op;
        }

        public static void Quit()
        {
            EngineLoop.Quit();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal int startFrame;

        public bool isDone { get; private set; }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        internal void Finish()
        {
            isDone = true;
            if (sceneName != null)
            {
                EngineLoop.LoadedScenes.Add(sceneName);
                Application.loadedLevelName = sceneName;
            }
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
        public static int frameCount { get; private set; }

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

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.Exceptions.Add(exception);
            Console.WriteLine("Exception: " + exception);
        }
    }

    public static class Screen
    {
        public static int width
        {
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
