// Stand-in for the TalkingData game analytics plug-in (global namespace): each call prints one line
// and sends nothing.
using System;
using System.Collections.Generic;
using System.Linq;

public static class TalkingDataGA
{
    internal static void Print(string call)
    {
        Console.WriteLine("[TalkingData] " + call);
    }

    public static void OnStart(string appId, string channelId) { Print("OnStart " + appId + " " + channelId); }

    public static void OnEvent(string eventId, Dictionary<string, object> parameters)
    {
        Print("OnEvent " + eventId + " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value)));
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Print("SetAccount " + accountId);
        // The returned account has none of the real TDGAAccount setters, such as SetLevel or
        // SetAccountName.
        return new TDGAAccount();
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { TalkingDataGA.Print("Mission.OnBegin " + missionId); }
    public static void OnCompleted(string missionId) { TalkingDataGA.Print("Mission.OnCompleted " + missionId); }
    public static void OnFailed(string missionId, string cause) { TalkingDataGA.Print("Mission.OnFailed " + missionId + " " + cause); }
}

public static class TDGAItem
{
    public static void OnUse(string item, int number) { TalkingDataGA.Print("Item.OnUse " + item + " " + number); }
    public static void OnPurchase(string item, int number, double price) { TalkingDataGA.Print("Item.OnPurchase " + item + " " + number + " " + price); }
}
