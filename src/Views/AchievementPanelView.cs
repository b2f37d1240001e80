using System.Linq;
using MTD.Business;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Each achievement's progress toward its target, one line each, and one button that collects
    /// an achievement that has reached it. The game pauses while it shows.
    /// </summary>
    public class AchievementPanelView : BasePausePanelView
    {
        public Text ProgressText;
        public Button CollectButton;

        public void Init()
        {
            ProgressText.text = string.Join("\n", UserService.UserAchievementList.Select(x =>
                UserService.GetOtherText("AchievementName", x.AchievementId) + " " + x.Amount + "/" + x.Achievement.Amount));
            CollectButton.interactable = UserService.UserData.HasAchievementReward;
        }

        /// <summary>
        /// One achievement a tap: its reward is paid and shown as the other rewards are, its
        /// progress restarts, and the HUD's notice clears once none is left to collect.
        /// </summary>
        public void OnCollectButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            foreach (UserAchievement userAchievement in UserService.UserAchievementList.Where(UserService.CanCollectUserAchievementReward).Take(1))
            {
                UserService.CollectUserAchievementReward(userAchievement);
                ViewManager.EarnPanelView.Show(true);
                ViewManager.EarnPanelView.Init(userAchievement.Achievement.RewardCurrencyType, userAchievement.Achievement.RewardAmount, false, null);
            }
            Init();
        }
    }
}
