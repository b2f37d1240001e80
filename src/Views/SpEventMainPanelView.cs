using System;
using System.Collections.Generic;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The special event the server announces: the ultra stones earned and the knomes caught in it,
    /// and its tower, which can be summoned once the stones pay for the tower's next gacha level.
    /// The game pauses while it shows.
    /// </summary>
    public class SpEventMainPanelView : BasePausePanelView
    {
        public Image EventTowerImage;
        public Text UltraStoneText;
        public Text KnomesCaughtText;
        public GameObject BtnSummon;

        private UserEvent _userEvent;
        private Action _closeCallback;

        public void Init(Action cb)
        {
            Init(UserService.GetUserEvent(ServerEventService.EventId), cb);
        }

        /// <summary>
        /// cb runs when the panel closes.
        /// </summary>
        public void Init(UserEvent userEvent, Action cb)
        {
            _userEvent = userEvent;
            _closeCallback = cb;
            EventTowerImage.sprite = ViewManager.GetTowerSprite(UserService.GetUserTower(userEvent.Event.TowerId));
            Refresh();
        }

        private void Refresh()
        {
            UltraStoneText.text = _userEvent.UltraStoneEarn.ToString();
            KnomesCaughtText.text = _userEvent.KnomesCaught.ToString();
            BtnSummon.SetActive(UserService.GetCanSummonEventTower() == _userEvent);
        }

        #region UI Interaction

        /// <summary>
        /// The summoned pieces show on the tower overlay, over this panel.
        /// </summary>
        public void OnBtnSummonClick()
        {
            SoundManager.PlayButtonGeneral();
            GachaInfo gachaInfo = UserService.SummonEventTower(_userEvent);
            Refresh();
            ViewManager.EarnTowerOverlayView.Show(true);
            ViewManager.EarnTowerOverlayView.Init(new List<GachaInfo> { gachaInfo });
        }

        public override void OnCloseButtonClick()
        {
            base.OnCloseButtonClick();
            _closeCallback?.Invoke();
        }

        #endregion
    }
}
