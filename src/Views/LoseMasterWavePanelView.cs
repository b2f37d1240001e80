using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The end of a master challenge run: the evolution stones of MasterChallengeResult, stored as
    /// "reward_loot_bonus". The map select closes this panel once a map is picked.
    /// </summary>
    public class LoseMasterWavePanelView : BasePanelView
    {
        public Text RewardText;
        public Text LootText;
        public Text BonusText;

        public void Init()
        {
            string[] result = UserService.UserData.MasterChallengeResult.Split('_');
            RewardText.text = result[0];
            LootText.text = result[1];
            BonusText.text = result[2];
        }

        public void OnBtnSelectMapClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.NewSelectMapPanelView.Show(true);
            ViewManager.NewSelectMapPanelView.Init();
        }
    }
}
