using System.Linq;
using MTD.Business;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The player skills of the normal game, one row each with its level and what comes next: the
    /// wave that unlocks it, the cost of its next level, or the last level. The master challenge's
    /// own skills stay with the master bonusman.
    /// </summary>
    public class PlayerSkillPanelView : BaseTogglePanelView
    {
        public Transform SkillGrid;
        public Text SkillPrefab;

        /// <summary>Waves unlock skills between two visits, so the rows are written on each.</summary>
        private void OnEnable()
        {
            UpdateRows();
        }

        private void UpdateRows()
        {
            ShowRows(SkillGrid, SkillPrefab, UserService.UserPlayerSkillList.Where(x => x.PlayerSkillId < (int)PlayerSkillType.FireCount), x => x.PlayerSkillId, RowText, OnUpgradeButtonClick);
        }

        private string RowText(UserPlayerSkill userPlayerSkill)
        {
            PlayerSkillUpgrade next = userPlayerSkill.NextPlayerSkillUpgrade;
            string state = !userPlayerSkill.IsUnlocked ? string.Format(UserService.GetUIText("SkillLockedText"), userPlayerSkill.PlayerSkill.UnlockWave)
                : next == null ? UserService.GetUIText("MaxLevelText")
                : string.Format(UserService.GetUIText(next.UpgradeCurrencyType + "CostText"), next.UpgradeCurrencyAmount.ShortenNumberText());
            return string.Format(UserService.GetUIText("PlayerSkillRowText"), UserService.GetOtherText("PlayerSkillName", userPlayerSkill.PlayerSkillId), userPlayerSkill.Level, state);
        }

        /// <summary>
        /// A locked skill stays as it is; UpgradeUserPlayerSkill refuses a level that the player
        /// cannot pay or that does not exist.
        /// </summary>
        public void OnUpgradeButtonClick(int playerSkillId)
        {
            SoundManager.PlayButtonGeneral();
            UserPlayerSkill userPlayerSkill = UserService.GetUserPlayerSkill(playerSkillId);
            if (userPlayerSkill.IsUnlocked)
            {
                UserService.UpgradeUserPlayerSkill(userPlayerSkill);
                UpdateRows();
            }
        }
    }
}
