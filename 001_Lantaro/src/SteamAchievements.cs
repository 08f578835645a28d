using PRIBEVAN;
using Steamworks;

/// <summary>
/// The game's access to the Steam achievements: sets one by its Steam id and stores it at once,
/// or clears them all.
/// </summary>
public class SteamAchievements : UnmanagedSingleton<SteamAchievements>, ISingleton
{
    /// <summary>
    /// An achievement that is already set is left alone.
    /// </summary>
    public void setAchievement(string id)
    {
        bool achieved;
        if (SteamUserStats.GetAchievement(id, out achieved) && achieved)
        {
            return;
        }

        if (!SteamUserStats.SetAchievement(id))
        {
            Log.Error("Achievement", "Steam refused achievement " + id);
            return;
        }
        SteamUserStats.StoreStats();
        Log.Info("Achievement", "Achievement set: " + id);
    }

    public void resetAchievement()
    {
        SteamUserStats.ResetAllStats(true);
        SteamUserStats.StoreStats();
    }
}
