using System.Linq;
using MTD.Business;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Every tower group, owned or not, in the order that the tower detail steps through: its
    /// name, its gacha stars and the new mark of a tower not looked at yet.
    /// </summary>
    public class TowerCollectionPanelView : BaseTogglePanelView
    {
        public Transform TowerGrid;
        public Text TowerPrefab;

        private void OnEnable()
        {
            UpdateRows();
        }

        /// <summary>The tower detail writes them again for each tower it shows.</summary>
        public void UpdateRows()
        {
            ShowRows(TowerGrid, TowerPrefab, UserService.TowerGroupDictionary.Keys.Select(UserService.GetUserTowerGroup).OrderBy(x => CommonUIFunction.SortByRarity(x.Rarity)), x => x.TowerGroupId, RowText, OnTowerButtonClick);
        }

        private string RowText(UserTowerGroup userTowerGroup)
        {
            return string.Format(UserService.GetUIText("TowerRowText"), UserService.GetTowerText("Name", userTowerGroup.TowerId), userTowerGroup.GachaLevel) + NewMark(userTowerGroup.IsNew);
        }

        /// <summary>An owned tower opens in the detail, with its upgrades.</summary>
        public void OnTowerButtonClick(int towerGroupId)
        {
            UserTowerGroup userTowerGroup = UserService.GetUserTowerGroup(towerGroupId);
            if (!userTowerGroup.IsOwned)
            {
                return;
            }
            SoundManager.PlayButtonGeneral();
            ViewManager.TowerDetailPanelView.Show(true);
            ViewManager.TowerDetailPanelView.Init(userTowerGroup, true);
        }
    }
}
