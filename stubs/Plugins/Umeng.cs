// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): an analytics service, not
// rebuilt. Every call is accepted and does nothing.
namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
        }

        public static void SetLogEnabled(bool value)
        {
        }

        /// <summary>
        /// The callers only print it.
        /// </summary>
        public static string GetDeviceInfo()
        {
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
        }

        public static void ProfileSignOff()
        {
        }

        public static void SetUserLevel(int level)
        {
        }

        public static void StartLevel(string level)
        {
        }

        public static void FinishLevel(string level)
        {
        }

        public static void Bonus(string item, int amount, double price, BonusSource source)
        {
        }
    }
}
