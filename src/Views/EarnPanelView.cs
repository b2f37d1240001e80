using System;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Shows a reward and grants it, once, at Init: the callers (purchases, the salesman) leave
    /// the granting to this panel.
    /// </summary>
    public class EarnPanelView : BasePanelView
    {
        public Image RewardIcon;
        public Text RewardAmountText;

        private bool _resumeGame;
        private Action _cb;

        public void Init(string currencyType, long amount, bool resumeGame, Action cb)
        {
            UserService.EarnCurrency(currencyType, amount);
            ShowReward("icon_" + currencyType.ToLower(), amount, resumeGame, cb);
        }

        /// <summary>Event stones are kept by the tower group of the event's tower.</summary>
        public void Init(int eventId, int amount, bool resumeGame, Action cb)
        {
            UserService.UpdateUltraStoneAndCaught(eventId, amount, 0);
            var utg = UserService.GetUserTowerGroupByTowerId(UserService.GetUserEvent(eventId).Event.TowerId);
            ShowReward(utg.UltraStoneSpriteName, amount, resumeGame, cb);
        }

        private void ShowReward(string spriteName, long amount, bool resumeGame, Action cb)
        {
            RewardIcon.sprite = ViewManager.UIAtlas.GetSprite(spriteName);
            RewardAmountText.text = "x" + Converters.ShortenNumberText(amount);
            _resumeGame = resumeGame;
            _cb = cb;
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
            if (_resumeGame)
            {
                ViewManager.CheckResumeGame();
            }
            _cb?.Invoke();
        }
    }
}
