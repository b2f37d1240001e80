using Melsatra;
using Melsatra.AdsService;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Retries the lost wave at the price of the current retry config: an ad when it costs no
    /// gems, otherwise the gems.
    /// </summary>
    public class TryAgainPanelView : BasePanelView
    {
        public GameObject AdIcon;
        public Text GemCostText;

        private RetryConfig _retryConfig;

        public void Init()
        {
            _retryConfig = UserService.GetCurrentRetryConfig();
            AdIcon.SetActive(_retryConfig.GemCost == 0);
            GemCostText.gameObject.SetActive(_retryConfig.GemCost > 0);
            GemCostText.text = _retryConfig.GemCost.ToString();
            if (_retryConfig.GemCost == 0)
            {
                UserService.TapjoyTrackEvent(TapjoyEvent.VideoRetryShow);
            }
        }

        /// <summary>
        /// The ad retry is the free one: it gives the retry bonus and starts the free retry
        /// cooldown. Too few gems open the gem store instead.
        /// </summary>
        public void OnRetryButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            int wave = UserService.UserData.CurrentWave;
            if (_retryConfig.GemCost == 0)
            {
                UserService.TapjoyTrackEvent(TapjoyEvent.VideoRetryPlay);
                SoundManager.Pause();
                SC.Resolve<IAdsService>().PlayAd(MTDApplicationDetails.CurrentDetails.DefaultAdZoneKey, played =>
                {
                    SoundManager.Resume();
                    if (played)
                    {
                        UserService.RefreshFreeRetryCooldown();
                        ViewManager.LoseWavePanelView.Retry(wave, true);
                    }
                });
            }
            else if (UserService.CanSpendGem(_retryConfig.GemCost))
            {
                UserService.SpendGem(_retryConfig.GemCost);
                ViewManager.LoseWavePanelView.Retry(wave);
            }
            else
            {
                ViewManager.CurrencyStorePanelView.Show(true);
                ViewManager.CurrencyStorePanelView.Init("Gem", _retryConfig.GemCost);
            }
        }
    }
}
