// Stand-in for Steamworks.NET (Steamworks: SteamAPI, SteamUserStats) and its SteamManager: there is no Steam client here, so SteamAPI.Init answers false; stats and achievements are kept in memory.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamAPI
    {
        /// <summary>False: no Steam client runs here.</summary>
        public static bool Init()
        {
            return false;
        }

        public static void RunCallbacks()
        {
        }

        public static void Shutdown()
        {
        }
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> s_Achievements = new HashSet<string>();

        static SteamUserStats()
        {
            Engine.Resetting += () => s_Achievements.Clear();
        }

        public static bool RequestCurrentStats()
        {
            return true;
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

        public static bool ClearAchievement(string pchName)
        {
            return pchName != null && s_Achievements.Remove(pchName);
        }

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

/// <summary>Stand-in for Steamworks.NET's SteamManager component: Initialized is false (SteamAPI.Init fails here).</summary>
public class SteamManager : MonoBehaviour
{
    static bool s_Initialized;

    public static bool Initialized
    {
        get { return s_Initialized; }
    }

    void Awake()
    {
        s_Initialized = Steamworks.SteamAPI.Init();
    }
}
