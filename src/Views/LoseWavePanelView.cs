using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Shown when a wave of a normal or insane map is lost. The player either tries the same wave
    /// again (TryAgainPanelView) or warps back to an earlier one (TimeWarpPanelView).
    /// </summary>
    public class LoseWavePanelView : BasePanelView
    {
        public Text WaveText;

        public void Init()
        {
            WaveText.text = UserService.UserData.CurrentWave.ToString();
        }

        public void OnTryAgainButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.TryAgainPanelView.Show(true);
            ViewManager.TryAgainPanelView.Init();
        }

        public void OnTimeWarpButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.TimeWarpPanelView.Show(true);
            ViewManager.TimeWarpPanelView.Init();
        }

        /// <summary>
        /// Both retry panels end here. The player is back in tower setup with the obstacles
        /// restored, as a launch restores a saved "TowerSetup".
        /// </summary>
        public void Retry(int wave, bool waveBonus = false)
        {
            UserService.Retry(wave, waveBonus);
            ViewManager.TryAgainPanelView.Close();
            ViewManager.TimeWarpPanelView.Close();
            Close();
            ViewManager.MapView.RestoreAllObstacleView(false);
            ViewManager.MainMenuView.EnterTowerSetupMode();
        }
    }
}
