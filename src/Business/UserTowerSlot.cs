using System.Collections.Generic;
using SQLite;

namespace MTD.Business
{
    /// <summary>
    /// A place on the map that holds one tower group, and the buff towers that reach it.
    /// </summary>
    public class UserTowerSlot
    {
        [PrimaryKey]
        public int Slot { get; set; }

        /// <summary>0 while the slot is empty.</summary>
        public int TowerId { get; set; }

        [Ignore]
        public UserTowerGroup UserTowerGroup { get; private set; }

        [Ignore]
        public List<UserTowerGroup> BuffTowerList { get; } = new List<UserTowerGroup>();

        public void AssignTowerGroup(UserTowerGroup userTowerGroup)
        {
            UserTowerGroup = userTowerGroup;
            UpdateTowerId();
        }

        public void UpdateTowerId()
        {
            TowerId = UserTowerGroup != null ? UserTowerGroup.CurrentUserTower.TowerId : 0;
        }
    }
}
