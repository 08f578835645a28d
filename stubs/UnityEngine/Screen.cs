// Stand-in for UnityEngine.Screen / Resolution / SystemInfo (Unity engine display and device data).
using System;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }

        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1920, height = 1080 }
        };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class SystemInfo
    {
        static string s_Id;

        /// <summary>A stable id for this machine and user.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id != null) return s_Id;
                ulong h = 14695981039346656037UL;
                foreach (var ch in Environment.MachineName + "/" + Environment.UserName) h = (h ^ ch) * 1099511628211UL;
                return s_Id = h.ToString("x16");
            }
        }
    }
}
