// Stand-ins for the analytics and leaderboard SDKs the game wraps (Tapjoy, AppsFlyer, the platform
// leaderboard): nothing is sent; each call is logged, and Tapjoy's are kept in Sent.
using System.Collections.Generic;
using UnityEngine;

namespace MTD.Services
{
    public class TapjoyService
    {
        public List<string> Sent { get; } = new List<string>();

        private void Record(string line)
        {
            Sent.Add(line);
            Debug.Log("tapjoy: " + line);
        }

        public void TrackEvent(string eventName) { Record(eventName); }

        public void TrackEvent(string eventName, int value, int value2) { Record(eventName + " " + value + " " + value2); }

        public void TrackEventDetail(string category, string eventName, string detail, int value) { Record(eventName + " " + detail + " " + value); }

        public void TrackIAP(string sku, double amount, string transactionId, string campaignId) { Record("iap " + sku + " " + amount); }
    }

    public class AppsFlyerService
    {
        public class TrackIapEventParams
        {
            public UnityEngine.Purchasing.Product Product;
            public string Currency;
            public string Quantity;
            public string Revenue;
            public string Sku;
        }

        public void ValidateIap(TrackIapEventParams param)
        {
            Debug.Log("appsflyer iap: " + param.Sku + " " + param.Revenue + " " + param.Currency);
        }
    }

    public class SocialService
    {
        /// <summary>Signed in to the leaderboard service as one local player, as the Facebook stand-in is.</summary>
        public bool Inited { get; } = true;

        public void ReportLeaderBoardScore(string leaderboardId, long score)
        {
            Debug.Log("leaderboard " + leaderboardId + ": " + score);
        }
    }
}
