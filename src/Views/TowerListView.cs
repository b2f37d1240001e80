using System.Collections.Generic;
using System.Linq;
using MTD.Business;
using UnityEngine;

namespace MTD.Views
{
    /// <summary>
    /// The tower slots of the map, one tower view each. In the edit menu a tap on a slot places
    /// or takes away a tower.
    /// </summary>
    public class TowerListView : BaseUIView
    {
        public GameObject TowerPrefab;
        /// <summary>Where each slot stands, slot 1 first.</summary>
        public Vector3[] SlotPositions;
        public List<TowerView> TowerViewList = new List<TowerView>();

        /// <summary>
        /// The tower views are made once; later calls show the slots' towers again.
        /// </summary>
        public void Init()
        {
            if (TowerViewList.Count == 0)
            {
                foreach (UserTowerSlot userTowerSlot in UserService.UserTowerSlotList)
                {
                    TowerView towerView = Instantiate(TowerPrefab, SlotPositions[userTowerSlot.Slot - 1], Quaternion.identity, transform).GetComponent<TowerView>();
                    towerView.UserTowerSlot = userTowerSlot;
                    TowerViewList.Add(towerView);
                }
            }

            RefreshTowerBuff();
            TowerViewList.ForEach(x => x.Refresh());
        }

        /// <summary>
        /// A tower with an adjacent buff skill buffs the slots on either side of its own.
        /// </summary>
        public void RefreshTowerBuff()
        {
            List<UserTowerSlot> userTowerSlotList = UserService.UserTowerSlotList;
            userTowerSlotList.ForEach(x => x.BuffTowerList.Clear());
            foreach (UserTowerSlot userTowerSlot in userTowerSlotList.Where(x => x.UserTowerGroup != null))
            {
                string skillType = userTowerSlot.UserTowerGroup.CurrentUserTower.TowerSkill?.TowerSkillType;
                if (skillType == "AdjacentAttackBuff" || skillType == "AdjacentSpeedBuff")
                {
                    UserService.AddToBuffTowerList(userTowerSlot.UserTowerGroup, userTowerSlotList.Where(x => Mathf.Abs(x.Slot - userTowerSlot.Slot) == 1).ToList());
                }
            }
        }

        /// <summary>
        /// Only in the edit menu. The master challenge tower just picked goes into the tapped slot;
        /// otherwise an empty slot takes the rarest owned tower that stands in no slot, and a
        /// filled slot is emptied.
        /// </summary>
        public void OnTowerSlotClick(int slot)
        {
            if (ViewManager.MainMenuView.CurrentMenuType != "Edit")
            {
                return;
            }

            UserTowerSlot userTowerSlot = UserService.UserTowerSlotList.First(x => x.Slot == slot);
            if (UserService.SelectedMasterChallengeUserTower != null)
            {
                UserService.AssignTower(UserService.SelectedMasterChallengeUserTower, userTowerSlot);
                UserService.SetSelectedMasterChallengeUserTower(null);
            }
            else if (userTowerSlot.UserTowerGroup == null)
            {
                UserTowerGroup userTowerGroup = UserService.TowerGroupDictionary.Keys.Select(UserService.GetUserTowerGroup)
                    .Where(x => x != null && x.IsOwned && UserService.GetUserTowerSlot(x.CurrentUserTower) == null)
                    .OrderByDescending(x => CommonUIFunction.SortByRarity(x.Rarity)).FirstOrDefault();
                if (userTowerGroup != null)
                {
                    UserService.AssignTower(userTowerGroup, userTowerSlot);
                }
            }
            else
            {
                UserService.RemoveTower(userTowerSlot);
            }

            Init();
        }
    }
}
