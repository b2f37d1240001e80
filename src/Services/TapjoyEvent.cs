/*
 * Names for tracking events. Most constants end in an underscore, so that a value such as a wave
 * number or a count can be appended. The rest are complete names on their own.
 */
using UnityEngine;

namespace MTD.Services
{
    public class TapjoyEvent
    {
        /// <summary>
        /// Builds the per-pack name; for example, store id 3 gives IapPack_3.
        /// </summary>
        public static string GetIapBundleEventName(int storeId)
        {
            return string.Format("IapPack_{0}", storeId);
        }

        public const string TutorialStep = "TutorialStep_";
        public const string HighestWaveCompleted = "HighestWaveCompleted_";
        public const string LoseWave = "LoseWave_";
        public const string RetryWave = "RetryWave_";
        public const string OrbGachaCount = "OrbGachaCount_";
        public const string OrbGachaRareCount = "OrbGachaRareCount_";
        public const string GemGachaEpicCount = "GemGachaEpicCount_";
        public const string VideoBonusShow = "VideoBonusShow_";
        public const string VideoBonusPlay = "VideoBonusPlay_";
        public const string VideoRetryShow = "VideoRetryShow_";
        public const string VideoRetryPlay = "VideoRetryPlay_";
        public const string IapPackStart = "IapPack_Start";
        public const string IapPackAB = "IapPack_AB";
        public const string FacebookLoginSuccess = "FacebookLogin_Success";
        public const string FacebookLoginFail = "FacebookLogin_Fail";
    }
}
