using System.Collections.Generic;
using System.Linq;
using MTD.Business;
using MTD.Models;
using UnityEngine;
using System;
using System.Collections.ObjectModel;

namespace MTD.Services {
    /// <summary>
    /// This component holds the tower methods for UserService.
    /// </summary>
    public partial class UserService {
        #region Tower

        /// <summary>
        /// Gets the user tower dictionary.
        /// </summary>
        /// <value>The user tower dictionary.</value>
        [Preload]
        public ObservableDictionary<int, UserTower> UserTowerDict {
            get { 
                if (_UserTowerDict == null) {
                    // ToDictionary throws on a duplicate TowerId. Each tower's Tower must be set
                    // before its skill and upgrade info, because those lookups read
                    // Tower.GrowthType.
                    _UserTowerDict = new ObservableDictionary<int, UserTower>(UserTowerDao.GetAll().ToDictionary(x => x.TowerId));
                    foreach (var ut in _UserTowerDict.Values) {
                        ut.Tower = GetTower(ut.TowerId);
                        ut.TowerSkill = GetTowerSkill(ut);
                        UpdateTowerUpgradeInfo(ut, ut.Level);
                        UpdateTowerGachaLevelInfo(ut, ut.GachaLevel);
                        UpdateTowerMasterUpgradeInfo(ut, ut.MasterLevel);
                    }
                } 
                return _UserTowerDict; 
            }
        }

        public Dictionary<int, UserTowerGroup> UserTowerGroupDictionary {
            get {
                if (_userTowerGroupDictionary == null) {
                    // This is loaded once and cached. A duplicate TowerGroupId throws.
                    _userTowerGroupDictionary = UserTowerGroupDao.GetAll().ToDictionary(x => x.TowerGroupId);
                }
                return _userTowerGroupDictionary; 
            }
        }

        private Dictionary<int, int> TowerToGroupIdDictionary {
            get {
                if (_towerToGroupIdDictionary == null) {
                    // This starts empty and is filled only by InitUserTower, so group lookups by
                    // tower id return null until then.
                    _towerToGroupIdDictionary = new Dictionary<int, int>();
                }
                return _towerToGroupIdDictionary; 
            }
        }

        public UserTowerGroup GetUserTowerGroup(int groupId) {
            if (UserTowerGroupDictionary.ContainsKey(groupId)) {
                return UserTowerGroupDictionary[groupId];
            }
            return null;
        }

        public List<int> HasEvolutionTowerGroupIdList {
            get {
                if (_hasEvolutionTowerGroupIdList == null) {
                    // This is empty until InitUserTower replaces it with the group ids that have
                    // an evolution level above 1.
                    _hasEvolutionTowerGroupIdList = new List<int>();
                }
                return _hasEvolutionTowerGroupIdList;
            }
        }

        /// <summary>
        /// Init all towers.
        /// </summary>
        public void InitUserTower() {
            // This creates and persists a row for every tower in TowerDict that has none, then
            // builds the group links.
            var hasEvolutionTowerGroupIdSet = new HashSet<int>();
            foreach (var tower in TowerDict.Values) {
                var userTower = GetUserTower(tower.TowerId);
                if (userTower == null) {
                    userTower = new UserTower() {
                        TowerId = tower.TowerId,
                        Level = 1,
                        GachaLevel = 0,
                        PieceCount = 0,
                        IsNew = false,
                        UltraCurrency = 0,
                        ExtraLevel = 0,
                        MasterLevel = 1
                    };
                    UserTowerDao.Create(userTower);
                    UserTowerDict.Add(tower.TowerId, userTower);
                    // Tower must be assigned before GetTowerSkill and the info updates, which read
                    // it.
                    userTower.Tower = tower;
                    userTower.TowerSkill = GetTowerSkill(userTower);
                    UpdateTowerUpgradeInfo(userTower, userTower.Level);
                    UpdateTowerMasterUpgradeInfo(userTower, userTower.MasterLevel);
                    UpdateTowerGachaLevelInfo(userTower, userTower.GachaLevel);
                }

                var towerGroup = GetTowerGroup(tower.TowerGroup);
                if (towerGroup == null) {
                    towerGroup = new TowerGroup(tower.TowerGroup);
                    TowerGroupDictionary.Add(towerGroup.TowerGroupId, towerGroup);
                }
                towerGroup.AddTower(tower);

                var userTowerGroup = GetUserTowerGroup(towerGroup.TowerGroupId);
                if (userTowerGroup == null) {
                    userTowerGroup = new UserTowerGroup();
                    userTowerGroup.TowerGroupId = towerGroup.TowerGroupId;
                    userTowerGroup.EvolutionLevel = 1;
                    UserTowerGroupDao.Create(userTowerGroup);
                    UserTowerGroupDictionary.Add(userTowerGroup.TowerGroupId, userTowerGroup);
                }

                // Only the evolution-level-1 tower attaches its TowerGroup to the user group.
                // Every level still registers its user tower.
                if (tower.EvolutionLevel == 1) {
                    userTowerGroup.AddTowerGroup(towerGroup);
                }

                userTowerGroup.AddUserTower(tower.EvolutionLevel, userTower);
                // Add throws when the tower id is already present, so InitUserTower can run only
                // once while this map lives; a second call fails on the first tower.
                TowerToGroupIdDictionary.Add(tower.TowerId, tower.TowerGroup);

                if (tower.EvolutionLevel > 1 && !hasEvolutionTowerGroupIdSet.Contains(tower.TowerGroup)) {
                    hasEvolutionTowerGroupIdSet.Add(tower.TowerGroup);
                }
            }
            _hasEvolutionTowerGroupIdList = hasEvolutionTowerGroupIdSet.ToList();
        }

        /// <summary>
        /// Gets the user tower group by tower identifier.
        /// </summary>
        /// <returns>The user tower group by tower identifier.</returns>
        /// <param name="towerId">Tower identifier.</param>
        public UserTowerGroup GetUserTowerGroupByTowerId(int towerId) {
            if (TowerToGroupIdDictionary.ContainsKey(towerId)) {
                var groupId = TowerToGroupIdDictionary[towerId];
                return GetUserTowerGroup(groupId);
            }
            return null;
        }

        /// <summary>
        /// Gets the user tower.
        /// </summary>
        /// <returns>The user tower.</returns>
        /// <param name="towerId">Tower identifier.</param>
        public UserTower GetUserTower(int towerId) {
            if (UserTowerDict.ContainsKey(towerId)) {
                return UserTowerDict[towerId];
            }
            return null;
        }

        /// <summary>
        /// Gets the prev user tower group.
        /// </summary>
        /// <returns>The prev user tower group.</returns>
        /// <param name="utg">Utg.</param>
        public UserTowerGroup GetPrevUserTowerGroup(UserTowerGroup utg) {
            var sortedList = UserTowerGroupDictionary.Values.Where(x => x.IsOwned).OrderBy(x => CommonUIFunction.SortByRarity(x.Rarity)).ToList();
            // The list wraps around, so the first owned group steps back to the last one. First()
            // throws on an empty list, so at least one group must be owned.
            if (utg == sortedList.First()) {
                return sortedList.Last();
            }
            // utg must be in the owned list, because IndexOf gives -1 otherwise and index -2
            // throws.
            return sortedList[sortedList.IndexOf(utg) - 1];
        }

        /// <summary>
        /// Gets the next user tower group.
        /// </summary>
        /// <returns>The next user tower group.</returns>
        /// <param name="utg">Utg.</param>
        public UserTowerGroup GetNextUserTowerGroup(UserTowerGroup utg) {
            var sortedList = UserTowerGroupDictionary.Values.Where(x => x.IsOwned).OrderBy(x => CommonUIFunction.SortByRarity(x.Rarity)).ToList();
            // The list wraps around, so the last owned group steps forward to the first one. A utg
            // missing from the list gets IndexOf -1, which yields the first group.
            if (utg == sortedList.Last()) {
                return sortedList.First();
            }
            return sortedList[sortedList.IndexOf(utg) + 1];
        }

        /// <summary>
        /// Upgrade user tower.
        /// </summary>
        /// <param name="userTower">User tower.</param>
        public void UpgradeTower(UserTower userTower) {
            // Regular upgrades come first. Power stones are used only once NextTowerUpgrade is
            // null, and only until TotalLevel reaches the power-stone max level.
            var currencyType = string.Empty;
            var cost = 0L;

            var isConsumePowerStone = false;
            if (userTower.NextTowerUpgrade != null) {
                currencyType = userTower.NextTowerUpgrade.UpgradeCurrencyType;
                cost = userTower.NextTowerUpgrade.UpgradeCurrencyAmount;
            } else {
                if (!userTower.Tower.IgnorePowerStone && userTower.TotalLevel < GetPowerStoneMaxLevel()) {
                    currencyType = "PowerStone";
                    cost = GetUpgradePowerStoneCost(userTower);
                    isConsumePowerStone = true;
                }                
            }

            // A cost of 0 means no upgrade is available (the currency type is still empty), so
            // nothing is spent or saved.
            if (cost == 0L || !CanSpendCurrency(currencyType, cost)) {
                return;
            }

            SpendCurrency(currencyType, cost);
            if (!isConsumePowerStone) {                
                // The upgrade info must be refreshed first, because Level is read back from the
                // CurrentTowerUpgrade looked up for level + 1.
                UpdateTowerUpgradeInfo(userTower, userTower.Level + 1);
                userTower.Level = userTower.CurrentTowerUpgrade.Level;
            } else {
                // ExtraLevel drives both the next power-stone cost and the compounded attack
                // factor.
                userTower.ExtraLevel += 1;
            }

            UserTowerDao.Save(userTower);
        }

        /// <summary>
        /// Upgrades the tower master.
        /// </summary>
        /// <param name="userTower">User tower.</param>
        public void UpgradeTowerMaster(UserTower userTower) {
            var currencyType = "MasterCoin";
            // NextMasterTowerUpgrade is dereferenced without a check, so callers must confirm
            // TowerMasterHaveNextLevel first.
            var cost = userTower.NextMasterTowerUpgrade.MasterCoinAmount;

            if (cost == 0L || !CanSpendCurrency(currencyType, cost)) {
                return;
            }

            SpendCurrency(currencyType, cost);
            UpdateTowerMasterUpgradeInfo(userTower, userTower.MasterLevel + 1);
            userTower.MasterLevel += 1;
            UserTowerDao.Save(userTower);
        }

        /// <summary>
        /// Gets the upgrade power stone cost.
        /// </summary>
        /// <returns>The upgrade power stone cost.</returns>
        /// <param name="ut">User Tower.</param>
        public long GetUpgradePowerStoneCost(UserTower ut) {
            var powerStoneCost = 0L;
            if (ut != null && !ut.Tower.IgnorePowerStone && ut.NextTowerUpgrade == null)
            {
                // The cost grows linearly with extra levels bought. For example, an init cost of
                // 100, an increment of 50 and ExtraLevel 3 give 250. The cost is 0 while a regular
                // upgrade remains, for towers that ignore power stones, and for a null tower.
                powerStoneCost = GetPowerStoneInitCost() + ut.ExtraLevel * GetPowerStoneIncrementCost();
            }
            return powerStoneCost;
        }

        /// <summary>
        /// Have upgrade option.
        /// </summary>
        /// <returns><c>true</c> if the tower can be upgraded; otherwise, <c>false</c>.</returns>
        /// <param name="utg">User Tower Group.</param>
        public bool TowerHaveNextLevel(UserTowerGroup utg) {
            if (utg == null) {
                return false;
            }

            // A tower can level up either through a regular upgrade or, past the last one, through
            // power stones below the max level.
            return utg.CurrentUserTower.NextTowerUpgrade != null || 
                (!utg.IgnorePowerStone && utg.TotalLevel < GetPowerStoneMaxLevel());
        }

        /// <summary>
        /// Have master upgrade option.
        /// </summary>
        /// <returns><c>true</c> if the tower can be master upgraded; otherwise, <c>false</c>.</returns>
        /// <param name="utg">User Tower Group.</param>
        public bool TowerMasterHaveNextLevel(UserTowerGroup utg) {
            if (utg == null) {
                return false;
            }

            return utg.CurrentUserTower.NextMasterTowerUpgrade != null;
        }

        /// <summary>
        /// Updates the tower upgrade info.
        /// </summary>
        /// <param name="userTower">User tower.</param>
        /// <param name="level">Level.</param>
        public void UpdateTowerUpgradeInfo(UserTower userTower, int level) {
            // A null Next marks the last regular level, which switches UpgradeTower and
            // TowerHaveNextLevel to the power-stone path.
            userTower.CurrentTowerUpgrade = GetTowerUpgrade(userTower.Tower.GrowthType, level);
            userTower.NextTowerUpgrade = GetTowerUpgrade(userTower.Tower.GrowthType, level + 1);
        }

        /// <summary>
        /// Updates the tower master upgrade info.
        /// </summary>
        /// <param name="userTower">User tower.</param>
        /// <param name="level">Level.</param>
        public void UpdateTowerMasterUpgradeInfo(UserTower userTower, int level) {
            // Master levels are read from the same growth-type upgrade table as regular levels,
            // using MasterLevel instead of Level.
            userTower.CurrentMasterTowerUpgrade = GetTowerUpgrade(userTower.Tower.GrowthType, level);
            userTower.NextMasterTowerUpgrade = GetTowerUpgrade(userTower.Tower.GrowthType, level + 1);
        }

        /// <summary>
        /// Updates the tower gacha level info.
        /// </summary>
        /// <param name="userTower">User tower.</param>
        /// <param name="gachaLevel">Gacha level.</param>
        public void UpdateTowerGachaLevelInfo(UserTower userTower, int gachaLevel) {
            userTower.CurrentTowerGachaLevel = GetTowerGachaLevel(userTower, gachaLevel);
            userTower.NextTowerGachaLevel = GetTowerGachaLevel(userTower, gachaLevel + 1);
        }                        

        public void ReadTower(UserTowerGroup utg) {
            // The tower is saved only when the flag actually changes.
            if (utg.IsNew) {
                utg.IsNew = false;
                UserTowerDao.Save(utg.CurrentUserTower);
            }
        }

        /// <summary>
        /// Determines whether this instance can assign user tower.
        /// </summary>
        /// <returns><c>true</c> if this instance can assign user tower; otherwise, <c>false</c>.</returns>
        public bool CanAssignUserTower() {
            // This requires both an empty slot and an owned tower (GachaLevel > 0) that sits in no
            // slot.
            return UserTowerSlotList.Any(x => x.UserTowerGroup == null) && 
                UserTowerDict.Values
                    .Any(x => x.GachaLevel > 0 && GetUserTowerSlot(x) == null);
        }       

        /// <summary>
        /// Assign Tower to Tower Slot
        /// </summary>
        /// <param name="userTowerGroup">User tower group.</param>
        /// <param name="userTowerSlot">User tower slot.</param>
        public void AssignTower(UserTowerGroup userTowerGroup, UserTowerSlot userTowerSlot) {
            lock (_towerLock) {
                // If the group already sits in another slot, the two slots swap. The other slot
                // receives whatever this slot held, possibly null.
                var otherUserTowerSlot = GetUserTowerSlot(userTowerGroup.CurrentUserTower);

                if (otherUserTowerSlot != null) {
                    RemoveFromBuffTowerList(otherUserTowerSlot.UserTowerGroup);
                    otherUserTowerSlot.AssignTowerGroup(userTowerSlot.UserTowerGroup);

                    // No need to save for Master Challenge
                    if (CurrentMapType != "MasterChallenge") {
                        UserTowerSlotDao.Save(otherUserTowerSlot);
                    }
                } else {
                    // Only the group being displaced from this slot is dropped from the buff lists
                    // on this path.
                    RemoveFromBuffTowerList(userTowerSlot.UserTowerGroup);
                }

                userTowerSlot.AssignTowerGroup(userTowerGroup);

                // No need to save for Master Challenge
                if (CurrentMapType != "MasterChallenge") {
                    UserTowerSlotDao.Save(userTowerSlot);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can upgrade assigned tower.
        /// </summary>
        /// <returns><c>true</c> if this instance can upgrade assigned tower; otherwise, <c>false</c>.</returns>
        public bool CanUpgradeAssignedTower() {
            // Empty slots are skipped, because TowerHaveNextLevel returns false for a null group.
            foreach (var uts in UserTowerSlotList) {
                if (TowerHaveNextLevel(uts.UserTowerGroup)) {
                    var powerStoneCost = GetUpgradePowerStoneCost(uts.UserTowerGroup.CurrentUserTower);
                    if ((uts.UserTowerGroup.CurrentUserTower.CorrectNextTowerUpgrade != null &&
                    CanSpendCurrency(uts.UserTowerGroup.CurrentUserTower.CorrectNextTowerUpgrade.UpgradeCurrencyType, 
                            uts.UserTowerGroup.CurrentUserTower.CorrectNextTowerUpgrade.UpgradeCurrencyAmount)) ||
                            (uts.UserTowerGroup.CurrentUserTower.CorrectNextTowerUpgrade == null && CanSpendCurrency("PowerStone", powerStoneCost))) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Remove Tower from Tower Slot
        /// </summary>
        /// <param name="userTowerSlot">User tower slot.</param>
        public void RemoveTower(UserTowerSlot userTowerSlot) {
            // The buff references are removed while the slot still holds the group. After
            // AssignTowerGroup(null) the reference is gone.
            RemoveFromBuffTowerList(userTowerSlot.UserTowerGroup);
            userTowerSlot.AssignTowerGroup(null);
            UserTowerSlotDao.Save(userTowerSlot);
        }

        /// <summary>
        /// Remove Tower from all Tower Slot
        /// </summary>
        public void RemoveAllTower() {
            foreach (var uts in UserTowerSlotList) {
                if (uts.UserTowerGroup != null) {
                    RemoveTower(uts);
                }
                // Every slot's buff list is emptied, including entries from groups that are not in
                // any slot.
                uts.BuffTowerList.Clear();
            }
        }

        /// <summary>
        /// Determines whether this instance can evolve the specified tower.
        /// </summary>
        /// <returns><c>true</c> if this instance can evolve the specified tower; otherwise, <c>false</c>.</returns>
        /// <param name="utg">User tower group.</param>
        public bool CanEvolve(UserTowerGroup utg) {
            if (utg == null || !utg.IsOwned) {
                return false;
            }

            // Evolution stones are checked before HaveEvolution, and both must pass.
            if (!CanSpendEvolutionStone(utg.NextEvolutionStoneRequire)) {
                return false;
            }

            return utg.HaveEvolution;
        }

        /// <summary>
        /// Evolutions the tower.
        /// </summary>
        /// <returns><c>true</c>, if tower was evolutioned, <c>false</c> otherwise.</returns>
        /// <param name="utg">User tower group.</param>
        public bool EvolutionTowerGroup(UserTowerGroup utg) {
            if (!CanEvolve(utg)) {
                return false;
            }

            // The old tower is captured before Evolution changes CurrentUserTower, because the
            // slot still refers to the old tower until UpdateTowerId runs.
            var oldUserTower = utg.CurrentUserTower;
            SpendEvolutionStone(utg.NextEvolutionStoneRequire);
            utg.Evolution();
            // The new current tower's upgrade and gacha info are rebuilt from the group's Level
            // and GachaLevel.
            UpdateTowerUpgradeInfo(utg.CurrentUserTower, utg.Level);
            UpdateTowerGachaLevelInfo(utg.CurrentUserTower, utg.GachaLevel);

            var uts = GetUserTowerSlot(oldUserTower);
            if (uts != null) {
                uts.UpdateTowerId();
            }
            return true;
        }

        /// <summary>
        /// Gets the user tower base attack.
        /// </summary>
        /// <returns>The user tower base attack.</returns>
        /// <param name="ut">User tower.</param>
        public long GetUserTowerBaseAttack(UserTower ut) {
            var powerStoneMultiplier = 1.0;
            if (ut.ExtraLevel > 0) {
                // The power-stone factor compounds per extra level. A factor of 1.1 at ExtraLevel
                // 3 gives 1.331, so attack 1000 becomes 1331 after truncation.
                powerStoneMultiplier = Math.Pow(GetPowerStoneMultiplier(), ut.ExtraLevel);
            }
            return (long)(ut.CorrectCurrentTowerUpgrade.Attack * powerStoneMultiplier);
        }

        /// <summary>
        /// Get user tower attack.
        /// </summary>
        /// <param name="userTowerSlot">User tower slot.</param>
        /// <param name="element">User tower element.</param>
        /// <returns>User tower damage.</returns>
        public long GetUserTowerAttack(UserTowerSlot userTowerSlot, string element) {
            // Every bonus below is added to a single factor that starts at 1, so bonuses stack
            // additively rather than compounding. For example, adjacent 0.2, elemental 0.1, user
            // bonus 0.05 and gacha NormalMultiplier 1.15 give 1.5, and a base attack of 1000
            // becomes 1500.
            var totalBuff = 1f;

            // Check for bonus buffs from other towers
            foreach (var bt in userTowerSlot.BuffTowerList) {
                if (bt != null && bt.CurrentUserTower.TowerBuffActive && bt.CurrentUserTower.TowerSkill.TowerSkillType == "AdjacentAttackBuff") {
                    // An adjacent attack bonus is the buffing tower's skill AttackMultiplier times
                    // its upgrade Buff times its own gacha multiplier. It counts only while that
                    // tower's buff is active.
                    totalBuff += bt.CurrentUserTower.TowerSkill.AttackMultiplier * bt.CurrentUserTower.CorrectCurrentTowerUpgrade.Buff * GetTowerGachaLevelMultiplier(bt.CurrentUserTower);
                }
            }

            // Elemental mastery skill
            var attackSkill = GetUserPlayerSkill((int)PlayerSkillConst.ELEMENTAL_MASTERY);
            if (attackSkill != null && attackSkill.IsUnlocked && attackSkill.Level > 0) {
                totalBuff += attackSkill.CurrentPlayerSkillUpgrade.Amount;
            }

            // Gatling skill
            var gatlingSkill = GetUserPlayerSkill((int)PlayerSkillConst.MANY_BULLETS_HANDLE_GUN_SKILL);
            if (gatlingSkill != null && gatlingSkill.IsUnlocked && gatlingSkill.Level > 0) {
                totalBuff += gatlingSkill.CurrentPlayerSkillUpgrade.Amount;
            }

            // Fire element skill
            if (element == "Fire") {
                var fireSkill = GetUserPlayerSkill((int)PlayerSkillConst.FIRE_SKILL);
                if (fireSkill != null && fireSkill.IsUnlocked && fireSkill.Level > 0) {
                    totalBuff += fireSkill.CurrentPlayerSkillUpgrade.Amount;
                }
            }

            // Ice element skill
            if (element == "Ice") {
                var iceSkill = GetUserPlayerSkill((int)PlayerSkillConst.ICE_SKILL);
                if (iceSkill != null && iceSkill.IsUnlocked && iceSkill.Level > 0) {
                    totalBuff += iceSkill.CurrentPlayerSkillUpgrade.Amount;
                }
            }

            // Lightning element skill
            if (element == "Lightning") {
                var lightningSkill = GetUserPlayerSkill((int)PlayerSkillConst.LIGHTNING_SKILL);
                if (lightningSkill != null && lightningSkill.IsUnlocked && lightningSkill.Level > 0) {
                    totalBuff += lightningSkill.CurrentPlayerSkillUpgrade.Amount;
                }
            }
            // User bonus damage
            totalBuff += UserBonusDamage;

            // Tower gacha level buff
            totalBuff += (userTowerSlot.UserTowerGroup.CurrentUserTower.CurrentTowerGachaLevel.NormalMultiplier - 1);

            // Master Challenge only
            if (CurrentMapType == "MasterChallenge") {
                var masterDamage = GetUserPlayerSkill((int)PlayerSkillConst.MASTER_DAMAGE_BONUS);
                if (masterDamage != null && masterDamage.IsUnlocked && masterDamage.Level > 0) {
                    totalBuff += masterDamage.CurrentPlayerSkillUpgrade.Amount;
                }
            }

            // This skill takes effect on Level > 0 alone and doubles the whole buffed attack, so
            // 1500 becomes 3000. The cast to long truncates the fraction.
            var towerAttackStaticSkill = GetUserPlayerSkill((int)PlayerSkillConst.TOWER_ATTACK_STATIC_SKILL);
            if (towerAttackStaticSkill != null && towerAttackStaticSkill.Level > 0) {
                return (long)(GetUserTowerBaseAttack(userTowerSlot.UserTowerGroup.CurrentUserTower) * totalBuff * 2f);
            }

            return (long)(GetUserTowerBaseAttack(userTowerSlot.UserTowerGroup.CurrentUserTower) * totalBuff);
        }

        /// <summary>
        /// Gets the tower buff speed buff.
        /// </summary>
        /// <returns>The tower buff speed buff.</returns>
        /// <param name="userTowerSlot">User tower slot.</param>
        public float GetTowerBuffSpeedBuff(UserTowerSlot userTowerSlot) {
            // Unlike the speed getters, this sum starts at 0, so it returns only the adjacent
            // bonus, and no buffs yields 0.
            var totalBuff = 0f;

            // Check for bonus buffs from other towers
            foreach (var bt in userTowerSlot.BuffTowerList) {
                if (bt != null && bt.CurrentUserTower.TowerBuffActive && bt.CurrentUserTower.TowerSkill.TowerSkillType == "AdjacentSpeedBuff") {
                    totalBuff += bt.CurrentUserTower.BuffValue;
                }
            }

            return totalBuff;
        }

        /// <summary>
        /// Get tower attack speed.
        /// </summary>
        /// <param name="userTowerSlot">User tower slot.</param>
        /// <returns>Tower speed.</returns>
        public float GetUserTowerSpeed(UserTowerSlot userTowerSlot) {
            // The speed is the base upgrade speed times 1 plus the adjacent speed bonuses. For
            // example, speed 2.0 with buffs of 0.1 and 0.15 gives 2.5.
            var totalBuff = 1f;

            // Check for bonus buffs from other towers
            foreach (var bt in userTowerSlot.BuffTowerList) {
                if (bt != null && bt.CurrentUserTower.TowerBuffActive && bt.CurrentUserTower.TowerSkill.TowerSkillType == "AdjacentSpeedBuff") {
                    totalBuff += bt.CurrentUserTower.BuffValue;
                }
            }

            return userTowerSlot.UserTowerGroup.CurrentUserTower.CorrectCurrentTowerUpgrade.Speed * totalBuff;
        }

        /// <summary>
        /// Get tower attack speed for skill.
        /// </summary>
        /// <param name="userTowerSlot">User tower slot.</param>
        /// <returns>Tower speed.</returns>
        public float GetUserTowerSkillSpeed(UserTowerSlot userTowerSlot) {
            var totalBuff = 1f;

            // Check for bonus buffs from other towers
            foreach (var bt in userTowerSlot.BuffTowerList) {
                if (bt != null && bt.CurrentUserTower.TowerBuffActive && bt.CurrentUserTower.TowerSkill.TowerSkillType == "AdjacentSpeedBuff") {
                    totalBuff += bt.CurrentUserTower.BuffValue;
                }
            }

            // The skill speed comes from the tower skill rather than from the upgrade, with the
            // same adjacent bonus.
            return userTowerSlot.UserTowerGroup.CurrentUserTower.TowerSkill.Speed * totalBuff;
        }

        /// <summary>
        /// Determines whether this instance is critical tower attack.
        /// </summary>
        /// <returns><c>true</c> if this instance is critical tower attack; otherwise, <c>false</c>.</returns>
        /// <param name="userTowerSlot">User tower slot.</param>
        public bool IsCritical(UserTowerSlot userTowerSlot) {
            // Random.value lies in 0 to 1 inclusive, so a CriticalChance of 0.25 crits on about
            // one roll in four, and a chance of 1 always crits.
            var criticalRollResult = UnityEngine.Random.value;
            return criticalRollResult <= userTowerSlot.UserTowerGroup.CurrentUserTower.CorrectCurrentTowerUpgrade.CriticalChance;
        }

        /// <summary>
        /// Add to buff tower list.
        /// </summary>
        /// <param name="buffTower">Buff tower.</param>
        /// <param name="userTowerSlotList">Current map's user tower slot list.</param>
        public void AddToBuffTowerList(UserTowerGroup buffTower, List<UserTowerSlot> userTowerSlotList) {
            // Each slot holds a buff group at most once, so repeated calls do not stack the same
            // buff.
            foreach (var uts in userTowerSlotList) {
                if (!uts.BuffTowerList.Contains(buffTower)) {
                    uts.BuffTowerList.Add(buffTower);
                }
            }
        }

        /// <summary>
        /// Remove from buff tower list.
        /// </summary>
        /// <param name="buffTower">Buff tower.</param>
        public void RemoveFromBuffTowerList(UserTowerGroup buffTower) {
            // This walks UserTowerSlotList, not a caller-supplied list as in AddToBuffTowerList.
            foreach (var uts in UserTowerSlotList) {
                if (uts.BuffTowerList.Contains(buffTower)) {
                    uts.BuffTowerList.Remove(buffTower);
                }
            }
        }

        /// <summary>
        /// Gets the tower gacha sequence list.
        /// </summary>
        /// <value>The tower gacha sequence list.</value>
        [Preload]
        public List<TowerGachaSequence> TowerGachaSequenceList {
            get {
                if (_TowerGachaSequenceList == null) {
                    _TowerGachaSequenceList = TowerGachaSequenceDao.GetAll().ToList();
                }
                return _TowerGachaSequenceList; 
            }
        }

        public TowerGachaSequence GetTowerGachaSequence(int sequence) {
            // This returns null when no entry has that sequence.
            return TowerGachaSequenceList.FirstOrDefault(x => x.Sequence == sequence);
        }
        #endregion
    }
}
