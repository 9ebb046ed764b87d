// Stand-in for the Umeng analytics plug-in (namespace Umeng): each call prints one line and sends
// nothing. GetDeviceInfo answers null, as on a device that gives no info.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Umeng
{
    public class Analytics
    {
        protected static void Print(string call)
        {
            Console.WriteLine("[Umeng] " + call);
        }

        public static string GetDeviceInfo()
        {
            return null;
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Print("Start " + appKey + " " + channelId);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Print("Event " + eventId + " " + string.Join(",", attributes.Select(a => a.Key + "=" + a.Value)));
        }
    }

    public class GA : Analytics
    {
        public enum BonusSource { 通关奖励, 每日挑战 }

        public static void ProfileSignIn(string userId) { Print("ProfileSignIn " + userId); }
        public static void StartLevel(string level) { Print("StartLevel " + level); }
        public static void FinishLevel(string level) { Print("FinishLevel " + level); }
        public static void FailLevel(string level) { Print("FailLevel " + level); }
        public static void Use(string item, int amount, double price) { Print("Use " + item + " " + amount + " " + price); }
        public static void Buy(string item, int amount, double price) { Print("Buy " + item + " " + amount + " " + price); }
        public static void Bonus(string item, int amount, double price, BonusSource source)
        {
            Print("Bonus " + item + " " + amount + " " + price + " " + source);
        }
    }
}
