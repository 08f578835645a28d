// Stand-in for UnityEngine.Application and its enums (Unity engine): paths, platform, version, Quit (ends the stand-in loop), log events.
using System;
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
        WebGLPlayer = 17
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_PersistentDataPath;
        static string s_DataPath;

        /// <summary>Writable folder for saves and PlayerPrefs. Settable by the host (Unity sets it per user);
        /// by default "PRIBEVAN/Lantaro" under the user's local application data. The folder is created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                var p = s_PersistentDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PRIBEVAN", productName);
                Directory.CreateDirectory(p);
                return p.Replace('\\', '/');
            }
            set => s_PersistentDataPath = value;
        }

        /// <summary>The project's "Assets" folder as in Unity's editor. Settable by the host; by default
        /// "Assets" under the folder that holds Lantaro.csproj.</summary>
        public static string dataPath
        {
            get => (s_DataPath ?? Path.Combine(ProjectFolders.Root, "Assets")).Replace('\\', '/');
            set => s_DataPath = value;
        }

        public static string absoluteURL => "file://" + dataPath;

        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isWebPlayer => false;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isConsolePlatform => false;

        /// <summary>Settable by the host (a test may play a phone); the desktop player by default.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        public static string version { get; set; } = "1.0.0";
        public static string productName { get; set; } = "Lantaro";

        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, LogType type)
        {
            var handlers = logMessageReceived;
            if (handlers != null) handlers(condition, Environment.StackTrace, type);
        }

        internal static void ResetState()
        {
            logMessageReceived = null;
            targetFrameRate = -1;
        }

        /// <summary>Ends the stand-in player loop: sends OnApplicationQuit and sets Engine.QuitRequested.</summary>
        public static void Quit() => Engine.RequestQuit();

        public static void Quit(int exitCode) => Engine.RequestQuit();

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    // Finds the folder of the project (the one that holds Lantaro.csproj) from the working directory, the program's
    // folder, or the folder these stand-ins were built from (for builds with their output elsewhere).
    static class ProjectFolders
    {
        static string s_Root;

        internal static string Root => s_Root ??= FindRoot();

        static string FindRoot([System.Runtime.CompilerServices.CallerFilePath] string sourceFile = "")
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, Path.GetDirectoryName(sourceFile) })
                for (var d = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "Lantaro.csproj"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }
    }
}
