using UnityEngine;

namespace MTD
{
    public static class Common
    {
        private const string LogIapBundleKey = "log_iap_bundle";

        /// <summary>
        /// Bundle logging is switched on at a player's first launch, so saves made before it use the
        /// old starter bundle rules.
        /// </summary>
        public static bool CanLogIapBundle()
        {
            return PlayerPrefs.GetInt(LogIapBundleKey) == 1;
        }

        public static void EnableLogIapBundle()
        {
            PlayerPrefs.SetInt(LogIapBundleKey, 1);
        }
    }
}
