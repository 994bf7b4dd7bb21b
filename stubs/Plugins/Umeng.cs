// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): an analytics service, not
// rebuilt. Every call is accepted, sends nothing and is kept in Analytics.Received.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        /// <summary>
        /// Every call received, in order, as its name and arguments separated by spaces (for tests).
        /// </summary>
        public static readonly List<string> Received = new List<string>();

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Received.Add("StartWithAppKeyAndChannelId " + appKey + " " + channelId);
        }

        public static void SetLogEnabled(bool value)
        {
            Received.Add("SetLogEnabled " + value);
        }

        /// <summary>
        /// The callers only print it.
        /// </summary>
        public static string GetDeviceInfo()
        {
            Received.Add("GetDeviceInfo");
            return "{}";
        }
    }

    public class GA
    {
        /// <summary>
        /// Callers cast an int to it; no member is named.
        /// </summary>
        public enum BonusSource
        {
        }

        public static void ProfileSignIn(string userId)
        {
            Analytics.Received.Add("ProfileSignIn " + userId);
        }

        public static void ProfileSignOff()
        {
            Analytics.Received.Add("ProfileSignOff");
        }

        public static void SetUserLevel(int level)
        {
            Analytics.Received.Add("SetUserLevel " + level);
        }

        public static void StartLevel(string level)
        {
            Analytics.Received.Add("StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Analytics.Received.Add("FinishLevel " + level);
        }

        public static void Bonus(string item, int amount, double price, BonusSource source)
        {
            Analytics.Received.Add("Bonus " + item + " " + amount + " " + price + " " + (int)source);
        }
    }
}
