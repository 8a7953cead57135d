// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, Screen, Cursor,
// QualitySettings. Time advances by the host's frame step; Debug writes to standard output.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Time.BeginFrame is called by the host once per frame: with a timeScale of 0.5 and a step of
    /// 0.02, deltaTime is 0.01 and time grows by 0.01, while the unscaled clocks grow by 0.02. This
    /// includes realtimeSinceStartup, so it never reads the wall clock as Unity's does.
    /// </summary>
    public static class Time
    {
        static float scale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount => Engine.FrameCount;

        public static float timeScale
        {
            get => scale;
            set => scale = Math.Max(0f, value);
        }

        internal static void BeginFrame(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            scale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Where Debug output goes; the host may redirect it.</summary>
        public static TextWriter Output = Console.Out;

        /// <summary>
        /// Unity raises this event on Application and passes a stack trace as well; here Debug
        /// raises it with the prefixed text only.
        /// </summary>
        public static event Action<string, LogType> logMessageReceived;

        static void Write(string text, LogType type)
        {
            Output.WriteLine(text);
            logMessageReceived?.Invoke(text, type);
        }

        public static void Log(object message) => Write(message?.ToString() ?? "Null", LogType.Log);
        public static void LogWarning(object message) => Write("Warning: " + message, LogType.Warning);
        public static void LogError(object message) => Write("Error: " + message, LogType.Error);
        public static void LogException(Exception exception) => Write("Exception: " + exception, LogType.Exception);
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>The folder the host gives (default: a folder under the user's local data).</summary>
        public static string persistentDataPath
        {
            get => dataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
            set => dataPath = value;
        }

        /// <summary>The project's fixed version.</summary>
        public static string version => "1.0.0";
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set once Quit has been called; the host stops then.</summary>
        public static bool QuitRequested { get; private set; }

        public static void Quit()
        {
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);

        internal static void Reset() => QuitRequested = false;
    }

    [Serializable]
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        static readonly Resolution[] list =
        {
            new Resolution { width = 640, height = 480, refreshRate = 60 },
            new Resolution { width = 800, height = 600, refreshRate = 60 },
            new Resolution { width = 1024, height = 576, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1280, height = 800, refreshRate = 60 },
            new Resolution { width = 1366, height = 768, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        public static Resolution[] resolutions => (Resolution[])list.Clone();
        /// <summary>In a window it is the desktop's (the largest), as the engine reports it.</summary>
        public static Resolution currentResolution => fullScreen ? new Resolution { width = width, height = height, refreshRate = 60 } : list[list.Length - 1];
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
