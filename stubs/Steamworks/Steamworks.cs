// Stand-in for Steamworks.NET (Steamworks.SteamUserStats): there is no Steam client here, so the achievements are kept in memory.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly HashSet<string> s_Achievements = new HashSet<string>();

        static SteamUserStats()
        {
            Engine.Resetting += () => s_Achievements.Clear();
        }

        public static bool SetAchievement(string pchName)
        {
            if (string.IsNullOrEmpty(pchName)) return false;
            if (s_Achievements.Add(pchName)) Debug.Log("Steam: achievement " + pchName + " unlocked");
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = pchName != null && s_Achievements.Contains(pchName);
            return !string.IsNullOrEmpty(pchName);
        }

        /// <summary>
        /// Sends nothing and always returns true, whereas Steam uploads the changed stats and
        /// achievements to its servers.
        /// </summary>
        public static bool StoreStats()
        {
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (bAchievementsToo) s_Achievements.Clear();
            return true;
        }
    }
}
