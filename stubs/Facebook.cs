// Stand-in for the Facebook SDK (Facebook.Unity), not rebuilt. Login always succeeds as one fixed
// local user and is remembered in PlayerPrefs, as the SDK keeps its token; invites report success;
// the player's cloud save is the file fb_save.txt in the save folder, none unless a run or a test
// writes it; scores, app events and purchases are only logged.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public const string UserId = "local-user";

        private static string CloudSavePath
        {
            get { return Path.Combine(Application.persistentDataPath, "fb_save.txt"); }
        }

        public static bool IsLoggedIn
        {
            get { return PlayerPrefs.GetInt("fb_logged_in") == 1; }
        }

        public static void LogIn(Action<bool> callback)
        {
            PlayerPrefs.SetInt("fb_logged_in", 1);
            PlayerPrefs.Save();
            Debug.Log("fb login: " + UserId);
            callback(true);
        }

        /// <summary>The logged-in player's cloud save, or null when there is none.</summary>
        public static string LoadCloudSave()
        {
            return IsLoggedIn && File.Exists(CloudSavePath) ? File.ReadAllText(CloudSavePath) : null;
        }

        public static void SaveCloud(string data, Action<bool> callback)
        {
            File.WriteAllText(CloudSavePath, data);
            callback(true);
        }

        public static void AppRequest(Action<bool> callback)
        {
            Debug.Log("fb invite sent");
            callback(true);
        }

        public static void PostScore(int leaderboard, long score, Action<bool> callback)
        {
            Debug.Log("fb score " + leaderboard + ": " + score);
            callback(true);
        }

        public static void LogPurchase(float price, string currency, Dictionary<string, object> parameters)
        {
            Debug.Log("fb purchase: " + price + " " + currency);
        }
    }
}
