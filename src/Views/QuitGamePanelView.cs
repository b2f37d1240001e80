using UnityEngine;

namespace MTD.Views
{
    /// <summary>
    /// The prompt that the back key opens when it has nothing else to close. The game pauses while
    /// it shows.
    /// </summary>
    public class QuitGamePanelView : BasePausePanelView
    {
        public void Init()
        {
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Application.Quit();
        }
    }
}
