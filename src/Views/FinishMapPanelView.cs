using System.Collections.Generic;
using MTD.Services;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Shown when the last wave of a normal or insane map is cleared, with the map's reward tower
    /// revealed over it the first time. Continue leads to the map select, which closes this panel
    /// once a map is picked.
    /// </summary>
    public class FinishMapPanelView : BasePanelView
    {
        public Text WaveText;

        public void Init()
        {
            WaveText.text = UserService.UserData.CurrentWave.ToString();

            GachaInfo rewardTower = UserService.EarnMapRewardTower();
            if (rewardTower != null)
            {
                ViewManager.EarnTowerOverlayView.Show(true);
                ViewManager.EarnTowerOverlayView.Init(new List<GachaInfo> { rewardTower });
            }
        }

        public void OnContinueButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.NewSelectMapPanelView.Show(true);
            ViewManager.NewSelectMapPanelView.Init();
        }
    }
}
