using System;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// A message with one confirm button. cb runs once the alert is closed.
    /// </summary>
    public class AlertPanelView : BasePanelView
    {
        public Text MessageText;

        private bool _isClickButtonOutSideToClose;
        private Action _cb;

        public void Init(string message, bool isClickButtonOutSideToClose = true, Action cb = null)
        {
            MessageText.text = message;
            _isClickButtonOutSideToClose = isClickButtonOutSideToClose;
            _cb = cb;
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
            _cb?.Invoke();
        }

        /// <summary>
        /// A tap outside the alert, and the back key, close it like confirm, but only where Init
        /// allows it.
        /// </summary>
        public override void OnCloseButtonClick()
        {
            if (_isClickButtonOutSideToClose)
            {
                OnConfirmButtonClick();
            }
        }
    }
}
