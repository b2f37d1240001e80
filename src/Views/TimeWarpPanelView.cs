using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Goes back to the wave before the lost one, at no cost.
    /// </summary>
    public class TimeWarpPanelView : BasePanelView
    {
        public Text WaveText;

        private int _wave;

        public void Init()
        {
            _wave = Mathf.Max(1, UserService.UserData.CurrentWave - 1);
            WaveText.text = _wave.ToString();
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.LoseWavePanelView.Retry(_wave);
        }
    }
}
