using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Shown when the last wave of a normal or insane map is cleared. Continue leads to the map
    /// select, which closes this panel once a map is picked.
    /// </summary>
    public class FinishMapPanelView : BasePanelView
    {
        public Text WaveText;

        public void Init()
        {
            WaveText.text = UserService.UserData.CurrentWave.ToString();
        }

        public void OnContinueButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.NewSelectMapPanelView.Show(true);
            ViewManager.NewSelectMapPanelView.Init();
        }
    }
}
