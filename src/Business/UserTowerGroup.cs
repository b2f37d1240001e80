using System.Collections.Generic;
using MTD.Models;
using SQLite;

namespace MTD.Business
{
    /// <summary>
    /// The player's tower of one group: the user tower of its current evolution level stands for
    /// the group.
    /// </summary>
    public class UserTowerGroup
    {
        private readonly Dictionary<int, UserTower> _userTowerDict = new Dictionary<int, UserTower>();

        [PrimaryKey]
        public int TowerGroupId { get; set; }

        public int EvolutionLevel { get; set; }

        /// <summary>Ultra stones of the group, spent to summon its event tower.</summary>
        public int UltraCurrency { get; set; }

        [Ignore]
        public TowerGroup TowerGroup { get; private set; }

        public UserTower CurrentUserTower
        {
            get { return _userTowerDict[EvolutionLevel]; }
        }

        public int TowerId { get { return CurrentUserTower.TowerId; } }
        public int Level { get { return CurrentUserTower.Level; } }
        public int TotalLevel { get { return CurrentUserTower.TotalLevel; } }
        public int GachaLevel { get { return CurrentUserTower.GachaLevel; } }
        public string Rarity { get { return CurrentUserTower.Tower.Rarity; } }
        public bool IgnorePowerStone { get { return CurrentUserTower.Tower.IgnorePowerStone; } }
        public bool IsOwned { get { return GachaLevel > 0; } }
        public bool HasNextGachaLevel { get { return CurrentUserTower.NextTowerGachaLevel != null; } }

        [Ignore]
        public bool IsNew
        {
            get { return CurrentUserTower.IsNew; }
            set { CurrentUserTower.IsNew = value; }
        }

        /// <summary>Pieces needed for the next gacha level; 0 at the last one.</summary>
        public int NextPieceCount
        {
            get { return HasNextGachaLevel ? CurrentUserTower.NextTowerGachaLevel.PieceCount : 0; }
        }

        public bool HaveEvolution
        {
            get { return _userTowerDict.ContainsKey(EvolutionLevel + 1); }
        }

        public long NextEvolutionStoneRequire
        {
            get { return HaveEvolution ? _userTowerDict[EvolutionLevel + 1].Tower.EvolutionStoneRequire : 0; }
        }

        public string UltraStoneSpriteName
        {
            get { return "icon_ultra_stone_" + TowerGroupId; }
        }

        public void AddTowerGroup(TowerGroup towerGroup)
        {
            TowerGroup = towerGroup;
        }

        public void AddUserTower(int evolutionLevel, UserTower userTower)
        {
            _userTowerDict[evolutionLevel] = userTower;
        }

        /// <summary>
        /// Moves to the next evolution level. The new tower takes over the levels and pieces of
        /// the old one, which is left unowned.
        /// </summary>
        public void Evolution()
        {
            UserTower oldUserTower = CurrentUserTower;
            EvolutionLevel += 1;
            UserTower userTower = CurrentUserTower;
            userTower.Level = oldUserTower.Level;
            userTower.ExtraLevel = oldUserTower.ExtraLevel;
            userTower.GachaLevel = oldUserTower.GachaLevel;
            userTower.PieceCount = oldUserTower.PieceCount;
            userTower.MasterLevel = oldUserTower.MasterLevel;
            userTower.SetInMasterMode(oldUserTower.InMasterMode);
            oldUserTower.GachaLevel = 0;
            oldUserTower.PieceCount = 0;

            UserTowerDao.Save(oldUserTower);
            UserTowerDao.Save(userTower);
            UserTowerGroupDao.Save(this);
        }
    }
}
