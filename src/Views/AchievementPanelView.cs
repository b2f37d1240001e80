using System.Linq;
using MTD.Business;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Each achievement's progress toward its target, one line each, and one button that collects
    /// every achievement that has reached it. The game pauses while it shows.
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
        /// Collecting restarts the achievement's progress and clears the HUD's notice once none is
        /// left to collect.
        /// </summary>
        public void OnCollectButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            foreach (UserAchievement userAchievement in UserService.UserAchievementList.Where(UserService.CanCollectUserAchievementReward))
            {
                UserService.CollectUserAchievementReward(userAchievement);
            }
            Init();
        }
    }
}
