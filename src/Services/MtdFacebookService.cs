using System;
using System.Collections.Generic;

namespace MTD.Services
{
    public class FBSaveDataInfo
    {
    }

    public class MtdFacebookService
    {
        public bool IsLoggedIn { get; private set; }
        public bool IsFoundSave { get; private set; }
        public void SaveData(Action<bool> cb) { }
        public void SubmitScore(int leaderboardMode, long score, Action<bool> cb) { }
        public void LogPurchase(float price, Dictionary<string, object> parameters) { }
    }
}
