// Stand-in for the TalkingData Game Analytics SDK (TalkingDataGA, TDGAAccount): no analytics service here, so the calls are only logged.
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        Debug.Log("TalkingData: session start (app " + appId + ", channel " + channelId + ")");
    }

    public static void OnEnd()
    {
        Debug.Log("TalkingData: session end");
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("TalkingData: account " + accountId);
        return new TDGAAccount();
    }
}
