using System;
using MTD.Services;

namespace MTD.Views
{
    /// <summary>
    /// Asks the player to connect to Facebook. The game pauses while it shows.
    /// </summary>
    public class FBLoginPanelView : BasePausePanelView
    {
        private Action<bool, FBSaveDataInfo> _loginCallback;

        public void Init(Action<bool, FBSaveDataInfo> cb)
        {
            _loginCallback = cb;
        }

        /// <summary>
        /// The panel closes before the callback, which opens the panels that follow the login.
        /// </summary>
        public void OnBtnConnectNowClick()
        {
            SoundManager.PlayButtonGeneral();
            FacebookService.Login((logined, data) =>
            {
                Close();
                _loginCallback(logined, data);
            });
        }
    }
}
