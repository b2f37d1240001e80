using System.Collections.Generic;
using System.Linq;
using MTD.Business;
using MTD.Models;

namespace MTD.Services
{
    /// <summary>
    /// This component holds the tower config, tower slot and gacha methods for UserService.
    /// </summary>
    public partial class UserService
    {
        #region Tower Config

        private Dictionary<int, Tower> _TowerDict;

        [Preload]
        public Dictionary<int, Tower> TowerDict
        {
            get
            {
                if (_TowerDict == null)
                {
                    _TowerDict = TowerDao.GetAll().ToDictionary(x => x.TowerId);
                }
                return _TowerDict;
            }
        }

        public Tower GetTower(int towerId)
        {
            return TowerDict.TryGetValue(towerId, out Tower tower) ? tower : null;
        }

        private Dictionary<int, TowerGroup> _towerGroupDictionary;

        /// <summary>Filled by InitUserTower.</summary>
        public Dictionary<int, TowerGroup> TowerGroupDictionary
        {
            get
            {
                if (_towerGroupDictionary == null)
                {
                    _towerGroupDictionary = new Dictionary<int, TowerGroup>();
                }
                return _towerGroupDictionary;
            }
        }

        public TowerGroup GetTowerGroup(int towerGroupId)
        {
            return TowerGroupDictionary.TryGetValue(towerGroupId, out TowerGroup towerGroup) ? towerGroup : null;
        }

        private List<TowerUpgrade> _TowerUpgradeList;

        [Preload]
        public List<TowerUpgrade> TowerUpgradeList
        {
            get
            {
                if (_TowerUpgradeList == null)
                {
                    _TowerUpgradeList = TowerUpgradeDao.GetAll().ToList();
                }
                return _TowerUpgradeList;
            }
        }

        public TowerUpgrade GetTowerUpgrade(string growthType, int level)
        {
            return TowerUpgradeList.FirstOrDefault(x => x.GrowthType == growthType && x.Level == level);
        }

        private List<TowerSkill> _TowerSkillList;

        [Preload]
        public List<TowerSkill> TowerSkillList
        {
            get
            {
                if (_TowerSkillList == null)
                {
                    _TowerSkillList = TowerSkillDao.GetAll().ToList();
                }
                return _TowerSkillList;
            }
        }

        /// <summary>Null for a tower without a skill.</summary>
        public TowerSkill GetTowerSkill(UserTower userTower)
        {
            return TowerSkillList.FirstOrDefault(x => x.TowerId == userTower.TowerId);
        }

        private List<TowerGachaLevel> _TowerGachaLevelList;

        [Preload]
        public List<TowerGachaLevel> TowerGachaLevelList
        {
            get
            {
                if (_TowerGachaLevelList == null)
                {
                    _TowerGachaLevelList = TowerGachaLevelDao.GetAll().ToList();
                }
                return _TowerGachaLevelList;
            }
        }

        /// <summary>Gacha levels go by rarity; null past the last level and at level 0.</summary>
        public TowerGachaLevel GetTowerGachaLevel(UserTower userTower, int gachaLevel)
        {
            return TowerGachaLevelList.FirstOrDefault(x => x.Rarity == userTower.Tower.Rarity && x.GachaLevel == gachaLevel);
        }

        /// <summary>What the gacha level multiplies a tower's skill by; 1 before the first level.</summary>
        public float GetTowerGachaLevelMultiplier(UserTower userTower)
        {
            return userTower.CurrentTowerGachaLevel != null ? userTower.CurrentTowerGachaLevel.SkillMultiplier : 1f;
        }

        public int GetOwnedTowerCount()
        {
            return UserTowerGroupDictionary.Values.Count(x => x.IsOwned);
        }

        #endregion

        #region Tower Slot

        private List<UserTowerSlot> _UserTowerSlotList;

        /// <summary>Ordered by slot. InitUserTowerSlot puts the saved towers back in.</summary>
        public List<UserTowerSlot> UserTowerSlotList
        {
            get
            {
                if (_UserTowerSlotList == null)
                {
                    _UserTowerSlotList = UserTowerSlotDao.GetAll().OrderBy(x => x.Slot).ToList();
                }
                return _UserTowerSlotList;
            }
        }

        /// <summary>
        /// Creates the "TowerSlotCount" slots that have no row and puts each saved tower back in its
        /// slot. Runs after InitUserTower, which links towers to their groups.
        /// </summary>
        public void InitUserTowerSlot()
        {
            int slotCount = (int)GetGeneralConfig("TowerSlotCount");
            for (int slot = 1; slot <= slotCount; slot++)
            {
                if (!UserTowerSlotList.Any(x => x.Slot == slot))
                {
                    UserTowerSlot userTowerSlot = new UserTowerSlot { Slot = slot, TowerId = 0 };
                    UserTowerSlotDao.Create(userTowerSlot);
                    UserTowerSlotList.Add(userTowerSlot);
                }
            }
            foreach (UserTowerSlot userTowerSlot in UserTowerSlotList.Where(x => x.TowerId > 0))
            {
                userTowerSlot.AssignTowerGroup(GetUserTowerGroupByTowerId(userTowerSlot.TowerId));
            }
        }

        /// <summary>The slot that holds the tower, found by the tower id the slot keeps.</summary>
        public UserTowerSlot GetUserTowerSlot(UserTower userTower)
        {
            return UserTowerSlotList.FirstOrDefault(x => x.TowerId == userTower.TowerId);
        }

        /// <summary>
        /// Fills every empty slot with the owned towers that sit in none, rarest and highest level
        /// first.
        /// </summary>
        public void AutoAssignAllTowerSlot()
        {
            var freeGroups = new Queue<UserTowerGroup>(UserTowerGroupDictionary.Values
                .Where(x => x.IsOwned && GetUserTowerSlot(x.CurrentUserTower) == null)
                .OrderByDescending(x => MTD.CommonUIFunction.SortByRarity(x.Rarity))
                .ThenByDescending(x => x.TotalLevel));
            foreach (UserTowerSlot userTowerSlot in UserTowerSlotList.Where(x => x.UserTowerGroup == null))
            {
                if (freeGroups.Count == 0)
                {
                    break;
                }
                AssignTower(freeGroups.Dequeue(), userTowerSlot);
            }
        }

        /// <summary>
        /// Up to count owned towers, in random order, that sit in no slot, can still be chosen and
        /// whose group is not in banList (group ids separated by commas).
        /// </summary>
        public List<UserTowerGroup> GetRandomUserTowerGroup(int count, string banList)
        {
            var banned = (banList ?? string.Empty).Split(',').Where(x => x.Trim().Length > 0).Select(x => int.Parse(x.Trim())).ToList();
            return UserTowerGroupDictionary.Values
                .Where(x => x.IsOwned && x.CurrentUserTower.CanSelect && !banned.Contains(x.TowerGroupId) && GetUserTowerSlot(x.CurrentUserTower) == null)
                .OrderBy(x => UnityEngine.Random.value)
                .Take(count)
                .ToList();
        }

        #endregion

        #region Gacha

        /// <summary>
        /// Spends the price and draws one tower of the rarity. The first draws follow the gacha
        /// sequence; after it a tower of the rarity is picked at random and gets "GachaPieceCount"
        /// pieces.
        /// </summary>
        public List<GachaInfo> GachaTowerPiece(string currencyType, long amount, string rarity)
        {
            lock (_towerLock)
            {
                SpendCurrency(currencyType, amount);

                int sequence = UserStats.OrbGachaCount + UserStats.OrbGachaRareCount + UserStats.GemGachaEpicCount + 1;
                string countEvent = currencyType == "Gem" ? TapjoyEvent.GemGachaEpicCount
                    : rarity == "Rare" ? TapjoyEvent.OrbGachaRareCount : TapjoyEvent.OrbGachaCount;
                TapjoyTrackEvent(countEvent);

                UserTowerGroup userTowerGroup;
                int pieceCount;
                TowerGachaSequence towerGachaSequence = GetTowerGachaSequence(sequence);
                if (towerGachaSequence != null)
                {
                    userTowerGroup = GetUserTowerGroupByTowerId(towerGachaSequence.TowerId);
                    pieceCount = towerGachaSequence.PieceCount;
                }
                else
                {
                    var pool = UserTowerGroupDictionary.Values.Where(x => x.TowerGroup != null && x.TowerGroup.Rarity == rarity).ToList();
                    userTowerGroup = pool[UnityEngine.Random.Range(0, pool.Count)];
                    pieceCount = (int)GetGeneralConfig("GachaPieceCount");
                }

                return new List<GachaInfo> { AddTowerPiece(userTowerGroup, pieceCount) };
            }
        }

        /// <summary>
        /// Pieces raise the gacha level each time they reach the next level's count; the first
        /// level makes the tower owned and new. A tower at its last level gives orbs instead.
        /// </summary>
        public GachaInfo AddTowerPiece(UserTowerGroup userTowerGroup, int pieceCount)
        {
            UserTower userTower = userTowerGroup.CurrentUserTower;
            GachaInfo gachaInfo = new GachaInfo { UserTower = userTower, PieceCount = pieceCount };

            if (!userTowerGroup.HasNextGachaLevel)
            {
                gachaInfo.RewardCurrencyType = "Orb";
                gachaInfo.RewardCurrencyAmount = pieceCount;
                EarnOrb(pieceCount);
                return gachaInfo;
            }

            userTower.PieceCount += pieceCount;
            while (userTower.NextTowerGachaLevel != null && userTower.PieceCount >= userTower.NextTowerGachaLevel.PieceCount)
            {
                userTower.PieceCount -= userTower.NextTowerGachaLevel.PieceCount;
                userTower.GachaLevel += 1;
                if (userTower.GachaLevel == 1)
                {
                    userTower.IsNew = true;
                }
                UpdateTowerGachaLevelInfo(userTower, userTower.GachaLevel);
                gachaInfo.IsGachaLevelUp = true;
            }
            UserTowerDao.Save(userTower);
            return gachaInfo;
        }

        #endregion
    }
}
