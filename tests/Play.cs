using System;
using System.IO;
using LantaroHost;
using PRIBEVAN;
using Xunit;

/// <summary>
/// What the job tests share: a new persistent data folder, and a new game started from the main menu as a
/// user does it (the child's button, then "new game") through the host's own set-up.
/// </summary>
static class Play
{
    internal static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "lantaro-test-" + Guid.NewGuid().ToString("N"));
    }

    internal static Host NewGame(string child = "Klaus", string folder = null)
    {
        var host = Host.Boot(folder ?? NewFolder());
        host.Line("click " + child + "Button");
        host.Line("click NewGameButton");
        Assert.True(host.RunUntil(() => ServiceManager.Instance.FinishedPulse, 30f), "the first day was not set up");
        return host;
    }
}
