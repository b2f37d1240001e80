using System.Collections.Generic;
using MTD.Business;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// A tower's name, picture, gacha stars, attack and skill. The upgrade buttons and the steps to
    /// the other owned towers show only where the caller offers an upgrade (the tower collection);
    /// the master upgrade shows while there is a next master level. A tower shown here is new no
    /// more, and its collection row shows what it has become.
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
        public GameObject MasterUpgradeButton;
        public GameObject EvolveButton;
        public GameObject NextButton;
        public GameObject PrevButton;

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
            MasterUpgradeButton.SetActive(canUpgrade && UserService.TowerMasterHaveNextLevel(userTowerGroup));
            EvolveButton.SetActive(canUpgrade);
            NextButton.SetActive(canUpgrade);
            PrevButton.SetActive(canUpgrade);
            UserService.ReadTower(userTowerGroup);
            ViewManager.TowerCollectionPanelView.UpdateRows();
        }

        /// <summary>The texts are written again, so the new attack shows at once.</summary>
        public void OnUpgradeButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.UpgradeTower(_userTowerGroup.CurrentUserTower);
            Init(_userTowerGroup, true);
        }

        public void OnMasterUpgradeButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.UpgradeTowerMaster(_userTowerGroup.CurrentUserTower);
            Init(_userTowerGroup, true);
        }

        /// <summary>
        /// EvolutionTowerGroup refuses without the evolution stones or a next evolution; the evolved
        /// tower shows here and in the overlay.
        /// </summary>
        public void OnEvolveButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            if (UserService.EvolutionTowerGroup(_userTowerGroup))
            {
                Init(_userTowerGroup, true);
                ViewManager.EvolveTowerOverlayView.Show(true);
                ViewManager.EvolveTowerOverlayView.Init(_userTowerGroup);
            }
        }

        public void OnNextButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Init(UserService.GetNextUserTowerGroup(_userTowerGroup), true);
        }

        public void OnPrevButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Init(UserService.GetPrevUserTowerGroup(_userTowerGroup), true);
        }
    }
}
