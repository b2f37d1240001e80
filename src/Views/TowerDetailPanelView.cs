using System.Collections.Generic;
using MTD.Business;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// A tower's name, picture, gacha stars, attack and skill. The upgrade button shows only where
    /// the caller offers an upgrade.
    /// </summary>
    public class TowerDetailPanelView : BasePanelView
    {
        public Image TowerImage;
        public Text TowerNameText;
        public Text AttackDescriptionText;
        public Text SkillNameText;
        public Text SkillDescriptionText;
        public List<Image> ImageStarList;
        public GameObject UpgradeButton;

        private UserTowerGroup _userTowerGroup;

        public void Init(UserTowerGroup userTowerGroup, bool canUpgrade)
        {
            _userTowerGroup = userTowerGroup;
            UserTower userTower = userTowerGroup.CurrentUserTower;
            TowerImage.sprite = ViewManager.GetTowerSprite(userTower);
            TowerNameText.text = UserService.GetTowerText("Name", userTower.TowerId);
            AttackDescriptionText.text = ViewManager.GetTowerAttackDescription(userTower);
            SkillNameText.text = ViewManager.GetTowerSkillName(userTower);
            SkillDescriptionText.text = ViewManager.GetTowerSkillDescription(userTower);
            ViewManager.UpdateGachaLevelStarList(userTower.GachaLevel, ImageStarList);
            UpgradeButton.SetActive(canUpgrade);
        }

        /// <summary>The texts are written again, so the new attack shows at once.</summary>
        public void OnUpgradeButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.UpgradeTower(_userTowerGroup.CurrentUserTower);
            Init(_userTowerGroup, true);
        }
    }
}
