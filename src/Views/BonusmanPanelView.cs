/*
 * Init fills the icon and amount from UserService.UserBonusman and logs the show. The watch button
 * plays an ad, and EarnBonus pays out only when the ad's callback reports it played. EarnBonus
 * then counts the view and sends the bonusman off before closing.
 */
using Melsatra;
using Melsatra.AdsService;
using MTD.Business;
using MTD.Services;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The bonus character between waves: one ad for the bonus he brings. Watching and rejecting
    /// both send him away, which starts the next wave.
    /// </summary>
    public class BonusmanPanelView : BasePanelView
    {
        public Image BonusIcon;
        public Text BonusAmountText;

        public void Init()
        {
            UserBonusman userBonusman = UserService.UserBonusman;
            // Sprite names come from the bonus type in lower case, so "Coin" looks up "icon_coin".
            BonusIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_" + userBonusman.Bonus.BonusType.ToLower());
            // Buffs read as the HUD shows them: 0.5 is "Damage +50%", 1 is "Coins x2".
            switch (userBonusman.Bonus.BonusType)
            {
                case "DamageBuff":
                    BonusAmountText.text = string.Format(UserService.GetUIText("DamageBonusText"), (userBonusman.Amount * 100).ToString());
                    break;
                case "EarnCoinBuff":
                    BonusAmountText.text = string.Format(UserService.GetUIText("CoinBonusText"), userBonusman.Amount + 1);
                    break;
                default:
                    // Every other bonus type shows its amount truncated to a whole number and
                    // shortened: 25000 reads "x25K".
                    BonusAmountText.text = "x" + Converters.ShortenNumberText((long)userBonusman.Amount);
                    break;
            }
            UserService.TapjoyTrackEvent(TapjoyEvent.VideoBonusShow, 1, 0, userBonusman.Bonus.BonusType);
        }

        /// <summary>
        /// Without an ad the player only gets the no-ads notice and the offer stays.
        /// </summary>
        public void OnWatchButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            IAdsService adsService;
            SC.TryResolve(out adsService);
            // A missing ads service is treated the same as an ad zone with no ad.
            if (adsService == null || !adsService.HasAds(MTDApplicationDetails.CurrentDetails.DefaultAdZoneKey))
            {
                ViewManager.NoAdsPanelView.Show(true);
                ViewManager.NoAdsPanelView.Init();
                return;
            }
            // Sound stays paused while the ad plays and resumes in the callback, whether or not
            // the ad finished.
            SoundManager.Pause();
            adsService.PlayAd(MTDApplicationDetails.CurrentDetails.DefaultAdZoneKey, played =>
            {
                SoundManager.Resume();
                // A skipped or failed ad gives nothing and leaves the panel open for another try
                // or a rejection.
                if (played)
                {
                    EarnBonus();
                }
            });
        }

        private void EarnBonus()
        {
            Bonus bonus = UserService.UserBonusman.Bonus;
            // The float amount is truncated toward zero, so 2.7 coins pay 2.
            long amount = (long)UserService.UserBonusman.Amount;
            switch (bonus.BonusType)
            {
                case "Coin":
                case "Orb":
                case "Gem":
                    UserService.EarnCurrency(bonus.BonusType, amount);
                    break;
                case "DamageBuff":
                case "EarnCoinBuff":
                    // Buffs are stored as a bonus rather than paid, so the amount is not passed
                    // here.
                    UserService.AddUserBonus(bonus);
                    break;
                case "Stone":
                    UserService.UpdateUltraStoneAndCaught(bonus.EventId, (int)amount, 0);
                    break;
            }
            UserService.WatchAdsUserBonusman();
            UserService.UpdateAchievementAmount("WatchVideo");
            UserService.TapjoyTrackEvent(TapjoyEvent.VideoBonusPlay, 1, 0, bonus.BonusType);
            // Watching sends "Leave", where rejecting sends "LeaveSadly".
            UserService.UpdateBonusmanAction("Leave");
            Close();
        }

        public void OnRejectButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.UpdateBonusmanAction("LeaveSadly");
            Close();
        }
    }
}
