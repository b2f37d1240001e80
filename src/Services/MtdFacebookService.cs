using System;
using System.Collections.Generic;
using Facebook.Unity;
using Melsatra;

namespace MTD.Services
{
    /// <summary>
    /// A save of the game found in the player's Facebook cloud save.
    /// </summary>
    public class FBSaveDataInfo
    {
        public int CurrentWave;
    }

    /// <summary>
    /// The game's use of Facebook: login, the cloud save of the logged-in player (the wave reached),
    /// scores, invites and purchase events. Without login, saves and scores report failure.
    /// </summary>
    public class MtdFacebookService
    {
        public bool IsLoggedIn
        {
            get { return FB.IsLoggedIn; }
        }

        public bool IsFoundSave
        {
            get { return FB.LoadCloudSave() != null; }
        }

        /// <summary>
        /// cb gets the login result and the save found in the cloud, or null.
        /// </summary>
        public void Login(Action<bool, FBSaveDataInfo> cb)
        {
            FB.LogIn(success => cb(success, success && IsFoundSave ? new FBSaveDataInfo { CurrentWave = int.Parse(FB.LoadCloudSave()) } : null));
        }

        public void SaveData(Action<bool> cb)
        {
            if (!IsLoggedIn)
            {
                cb(false);
                return;
            }
            FB.SaveCloud(SC.Resolve<IUserService>().UserData.CurrentWave.ToString(), cb);
        }

        public void SubmitScore(int leaderboardMode, long score, Action<bool> cb)
        {
            if (!IsLoggedIn)
            {
                cb(false);
                return;
            }
            FB.PostScore(leaderboardMode, score, cb);
        }

        public void Invite(Action<bool> cb)
        {
            FB.AppRequest(cb);
        }

        public void LogPurchase(float price, Dictionary<string, object> parameters)
        {
            FB.LogPurchase(price, "USD", parameters);
        }
    }
}
