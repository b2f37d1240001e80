using Melsatra;
using MTD.Business;
using MTD.Models;
using MTD.Services;
using UnityEngine;

namespace MTD.Managers
{
    /// <summary>
    /// Counts the player's timers down once a second of unscaled time, so they run on while the
    /// game is paused: the energy refill, the free retry cooldown and the offer time of every
    /// bundle not bought. The HUD and the map select follow them through their subscriptions.
    /// </summary>
    public class UpdateManager : MonoBehaviour
    {
        private float _secondTime;

        private void Update()
        {
            _secondTime += Time.unscaledDeltaTime;
            if (_secondTime < 1f)
            {
                return;
            }
            _secondTime -= 1f;

            IUserService userService = SC.Resolve<IUserService>();
            UserData userData = userService.UserData;
            if (userData.EnergyRemainTime > 0 || userData.FreeRetryRemainTime > 0)
            {
                // One energy comes back when the refill timer ends. As in UseEnergy, the timer
                // runs only while energy is below the maximum.
                if (userData.EnergyRemainTime > 0 && --userData.EnergyRemainTime == 0)
                {
                    userData.UserEnergy++;
                    if (userData.UserEnergy < (int)userService.GetGeneralConfig("MaximumEnergyCount"))
                    {
                        userData.EnergyRemainTime = (int)userService.GetGeneralConfig("EnergyRefillTime");
                    }
                }
                if (userData.FreeRetryRemainTime > 0)
                {
                    userData.FreeRetryRemainTime--;
                }
                UserDataDao.Save(userData);
            }

            foreach (UserStoreProductBundle bundle in userService.UserStoreProductBundleDict.Values)
            {
                if (!bundle.Purchased && bundle.RemainTime > 0)
                {
                    bundle.RemainTime--;
                    UserStoreProductBundleDao.Save(bundle);
                }
            }
        }
    }
}
