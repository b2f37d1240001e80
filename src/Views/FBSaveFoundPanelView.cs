using System;
using MTD.Services;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Tells the player which wave the save found in the Facebook cloud has reached. The game
    /// pauses while it shows.
    /// </summary>
    public class FBSaveFoundPanelView : BasePausePanelView
    {
        public Text SaveInfoText;

        private Action _okCallback;

        public void Init(FBSaveDataInfo data, Action cb)
        {
            _okCallback = cb;
            SaveInfoText.text = string.Format(UserService.GetUIText("FBSaveFoundText"), data.CurrentWave);
        }

        public void OnBtnOKClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
            _okCallback();
        }
    }
}
