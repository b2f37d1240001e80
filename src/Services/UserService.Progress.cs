/*
 * Caches the player's progress rows and the shipped config tables, each read from its DAO the
 * first time its property is used and kept for the life of the service, and applies the rules for
 * player skills, tutorials, store bundles, map rewards and wave config. On load, user rows are
 * linked to their config rows (skill, tutorial, store product), and later lookups are linear scans
 * or dictionary reads over these caches. Init methods create a row for every config entry that has
 * none, writing it through the DAO and into the same cache, so the cache and the table keep the
 * same rows. Changes are saved one row at a time, except skill levels during a master challenge.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MTD.Business;
using MTD.Models;

namespace MTD.Services
{
    public partial class UserService : IUserService
    {
        #region Fields

        object _currencyLock = new object();
        object _statsLock = new object();

        UserData _UserData;
        UserStats _UserStats;
        Dictionary<string, GeneralConfig> _GeneralConfigDict;
        InitialConfig _InitialConfig;
        Dictionary<int, Enemy> _EnemyDict;
        ObservableDictionary<int, UserEnemy> _UserEnemyDict;
        List<UserEnemy> _unlockedEnemyList;
        List<EnemySkill> _EnemySkillList;
        Dictionary<int, Event> _eventDictionary;
        Dictionary<int, UserEvent> _userEventDictionary;
        Dictionary<int, Dictionary<int, UltraEnemyRate>> _rateTypeToMapIdDictionary;
        Dictionary<int, FriendInvite> _friendInviteDictionary;
        Dictionary<int, UserFriendInvite> _userFriendInviteDictionary;
        bool _finishInvite;
        List<TowerText> _TowerTextList;
        TowerText _towerText;
        List<EnemyText> _EnemyTextList;
        EnemyText _enemyText;
        Dictionary<string, UIText> _UITextDict;
        List<OtherText> _OtherTextList;
        OtherText _otherText;
        List<ScheduleNotification> _ScheduleNotificationList;
        ScheduleNotification _scheduleNotification;
        List<Map> _MapList;
        Dictionary<int, MapGroup> _mapGroupDictionary;
        List<int> _allMapGroupId;
        List<UserMap> _UserMapList;
        List<Obstacle> _ObstacleList;
        List<UserObstacle> _UserObstacleList;
        Dictionary<string, List<RankConfig>> _rankConfigDictionary;
        List<Bonus> _BonusList;
        int _lastBonusId;
        UserBonusman _UserBonusman;
        List<SalesmanOffer> _SalesmanOfferList;
        UserSalesman _UserSalesman;
        List<PlayerSkill> _PlayerSkillList;
        Dictionary<string, List<EnemyWave>> _enemyWaveDictionary;
        List<UserWave> _UserWaveList;
        ObservableDictionary<int, UserTower> _UserTowerDict;
        Dictionary<int, UserTowerGroup> _userTowerGroupDictionary;
        Dictionary<int, int> _towerToGroupIdDictionary;
        List<int> _hasEvolutionTowerGroupIdList;
        List<TowerGachaSequence> _TowerGachaSequenceList;

        #endregion

        #region Player Skill

        private List<UserPlayerSkill> _UserPlayerSkillList;

        /// <summary>
        /// Each row gets its skill and the upgrades of its level; skills are idle at start.
        /// </summary>
        [Preload]
        public List<UserPlayerSkill> UserPlayerSkillList
        {
            get
            {
                // Null is the only not-loaded marker, so an empty table gives an empty list that
                // is not read again.
                if (_UserPlayerSkillList == null)
                {
                    _UserPlayerSkillList = UserPlayerSkillDao.GetAll().ToList();
                    foreach (UserPlayerSkill userPlayerSkill in _UserPlayerSkillList)
                    {
                        // ActionType is reset to "Idle" whatever was stored, so no skill starts
                        // active after loading.
                        userPlayerSkill.PlayerSkill = GetPlayerSkill(userPlayerSkill.PlayerSkillId);
                        userPlayerSkill.ActionType = "Idle";
                        // addLevel 0 keeps the stored level and only looks up the current and next
                        // upgrade rows for it.
                        UpdatePlayerSkillInfo(userPlayerSkill, 0);
                    }
                }
                return _UserPlayerSkillList;
            }
        }

        private List<PlayerSkillUpgrade> _PlayerSkillUpgradeList;

        [Preload]
        public List<PlayerSkillUpgrade> PlayerSkillUpgradeList
        {
            get
            {
                if (_PlayerSkillUpgradeList == null)
                {
                    _PlayerSkillUpgradeList = PlayerSkillUpgradeDao.GetAll().ToList();
                }
                return _PlayerSkillUpgradeList;
            }
        }

        public PlayerSkill GetPlayerSkill(int playerSkillId)
        {
            return PlayerSkillList.FirstOrDefault(x => x.PlayerSkillId == playerSkillId);
        }

        public UserPlayerSkill GetUserPlayerSkill(int playerSkillId)
        {
            return UserPlayerSkillList.FirstOrDefault(x => x.PlayerSkillId == playerSkillId);
        }

        public PlayerSkillUpgrade GetPlayerSkillUpgrade(int playerSkillId, int level)
        {
            // Null when no upgrade row has that skill and level; a null next upgrade is what the
            // upgrade and random-pick methods read as the top level.
            return PlayerSkillUpgradeList.FirstOrDefault(x => x.PlayerSkillId == playerSkillId && x.Level == level);
        }

        /// <summary>
        /// A skill without a row gets one at level 0; a skill with no unlock wave starts unlocked.
        /// </summary>
        public void InitUserPlayerSkill()
        {
            foreach (PlayerSkill playerSkill in PlayerSkillList)
            {
                // Going through GetUserPlayerSkill loads the cached list before any row is
                // created, so new rows are not read from the table a second time.
                if (GetUserPlayerSkill(playerSkill.PlayerSkillId) == null)
                {
                    UserPlayerSkill userPlayerSkill = new UserPlayerSkill
                    {
                        PlayerSkillId = playerSkill.PlayerSkillId,
                        Level = 0,
                        IsUnlocked = playerSkill.UnlockWave == 0,
                        ActionType = "Idle",
                        PlayerSkill = playerSkill,
                    };
                    // The row is created in the table and added to the cache, then its level-0
                    // upgrades are looked up.
                    UserPlayerSkillDao.Create(userPlayerSkill);
                    UserPlayerSkillList.Add(userPlayerSkill);
                    UpdatePlayerSkillInfo(userPlayerSkill, 0);
                }
            }
        }

        /// <summary>
        /// Raises the level by addLevel (0 only refreshes) and looks up the upgrades of the new
        /// level and the next one.
        /// </summary>
        public void UpdatePlayerSkillInfo(UserPlayerSkill userPlayerSkill, int addLevel)
        {
            // Example: Level 2 with addLevel 1 becomes 3, Current is the row for level 3 and Next
            // the row for level 4, or null if none exists.
            userPlayerSkill.Level += addLevel;
            userPlayerSkill.CurrentPlayerSkillUpgrade = GetPlayerSkillUpgrade(userPlayerSkill.PlayerSkillId, userPlayerSkill.Level);
            userPlayerSkill.NextPlayerSkillUpgrade = GetPlayerSkillUpgrade(userPlayerSkill.PlayerSkillId, userPlayerSkill.Level + 1);
        }

        /// <summary>
        /// A wave-gated skill unlocks for good once the current wave reaches its unlock wave.
        /// </summary>
        public void UpdatePlayerSkillLocked(UserPlayerSkill userPlayerSkill)
        {
            // Unlocking is one way: the flag is only ever set here. Example: UnlockWave 10 unlocks
            // once CurrentWave is 10 or more; below that nothing is saved.
            if (!userPlayerSkill.IsUnlocked && UserData.CurrentWave >= userPlayerSkill.PlayerSkill.UnlockWave)
            {
                userPlayerSkill.IsUnlocked = true;
                UserPlayerSkillDao.Save(userPlayerSkill);
            }
        }

        /// <summary>
        /// Raises the skill one level, paying the next upgrade's cost when spend is set. In a master
        /// challenge the row is saved when the wave completes.
        /// </summary>
        public void UpgradeUserPlayerSkill(UserPlayerSkill userPlayerSkill, bool spend = true)
        {
            // Holding the lock over the check, the spend and the level change keeps two upgrades
            // running at once from both passing the currency check.
            lock (_playerSkillLock)
            {
                // The cost comes from the next upgrade row, so paying for level 4 uses the level-4
                // row.
                PlayerSkillUpgrade next = userPlayerSkill.NextPlayerSkillUpgrade;
                if (next == null)
                {
                    return;
                }
                if (spend)
                {
                    // When the player cannot pay, the method returns with nothing spent and the
                    // level unchanged.
                    if (!CanSpendCurrency(next.UpgradeCurrencyType, next.UpgradeCurrencyAmount))
                    {
                        return;
                    }
                    SpendCurrency(next.UpgradeCurrencyType, next.UpgradeCurrencyAmount);
                }
                UpdatePlayerSkillInfo(userPlayerSkill, 1);
                // In a master challenge the new level stays in memory only; on any other map type
                // it is saved at once.
                if (CurrentMapType != "MasterChallenge")
                {
                    UserPlayerSkillDao.Save(userPlayerSkill);
                }
            }
        }

        /// <summary>
        /// Up to count different master challenge skills that can still level up, in random order.
        /// </summary>
        public List<UserPlayerSkill> GetRandomMasterUserPlayerSkill(int count)
        {
            // Skill ids are compared against the enum values of FireCount and SinTime as an
            // inclusive range.
            return UserPlayerSkillList
                .Where(x => x.PlayerSkillId >= (int)PlayerSkillType.FireCount && x.PlayerSkillId <= (int)PlayerSkillType.SinTime && x.NextPlayerSkillUpgrade != null)
                .OrderBy(x => UnityEngine.Random.value)
                .Take(count)
                .ToList();
        }

        /// <summary>
        /// Every obstacle goes back to its full health.
        /// </summary>
        public void RestoreObstacle()
        {
            foreach (UserObstacle userObstacle in UserObstacleList)
            {
                // Full health is the Health of the obstacle's config row, set through
                // SetUserObstacleHealth.
                SetUserObstacleHealth(userObstacle, userObstacle.Obstacle.Health);
            }
        }

        #endregion

        #region Tutorial

        private List<Tutorial> _TutorialList;

        /// <summary>The tutorials in the order they are played.</summary>
        [Preload]
        public List<Tutorial> TutorialList
        {
            get
            {
                if (_TutorialList == null)
                {
                    _TutorialList = TutorialDao.GetAll().OrderBy(x => x.Sequence).ToList();
                }
                return _TutorialList;
            }
        }

        private Dictionary<string, UserTutorial> _UserTutorialDict;

        [Preload]
        public Dictionary<string, UserTutorial> UserTutorialDict
        {
            get
            {
                if (_UserTutorialDict == null)
                {
                    // Keyed by tutorial name, so two rows with the same name make ToDictionary
                    // throw.
                    _UserTutorialDict = UserTutorialDao.GetAll().ToDictionary(x => x.TutorialName);
                    foreach (UserTutorial userTutorial in _UserTutorialDict.Values)
                    {
                        // Tutorial stays null when no config row has the same name.
                        userTutorial.Tutorial = TutorialList.FirstOrDefault(x => x.TutorialName == userTutorial.TutorialName);
                    }
                }
                return _UserTutorialDict;
            }
        }

        public void InitUserTutorial()
        {
            foreach (Tutorial tutorial in TutorialList)
            {
                // Only tutorials with no row get one, so a started or finished tutorial keeps its
                // state.
                if (GetUserTutorial(tutorial.TutorialName) == null)
                {
                    UserTutorial userTutorial = new UserTutorial
                    {
                        TutorialName = tutorial.TutorialName,
                        ActionType = "None",
                        Tutorial = tutorial,
                    };
                    UserTutorialDao.Create(userTutorial);
                    // The indexer adds the new row to the cache that GetUserTutorial reads.
                    UserTutorialDict[tutorial.TutorialName] = userTutorial;
                }
            }
        }

        public UserTutorial GetUserTutorial(string tutorialName)
        {
            // Null when the name has no row.
            return UserTutorialDict.TryGetValue(tutorialName, out UserTutorial userTutorial) ? userTutorial : null;
        }

        public bool IsTutorialStarted(string tutorialName)
        {
            UserTutorial userTutorial = GetUserTutorial(tutorialName);
            return userTutorial != null && userTutorial.ActionType == "Started";
        }

        public bool IsTutorialFinished(string tutorialName)
        {
            UserTutorial userTutorial = GetUserTutorial(tutorialName);
            return userTutorial != null && userTutorial.ActionType == "Finished";
        }

        /// <summary>
        /// Starts the tutorial when it has not been played, the current wave is its wave and every
        /// tutorial before it is finished. Returns whether it started.
        /// </summary>
        public bool CheckStartTutorial(string tutorialName)
        {
            // The lock makes the check and the move to "Started" one step, so two callers cannot
            // both start the same tutorial.
            lock (_tutorialLock)
            {
                UserTutorial userTutorial = GetUserTutorial(tutorialName);
                // Example: a tutorial with Wave 3 and ActionType "None" passes only while
                // CurrentWave is 3.
                if (userTutorial == null || userTutorial.ActionType != "None" || userTutorial.Tutorial.Wave != UserData.CurrentWave)
                {
                    return false;
                }
                // Example: with Sequences 1, 2 and 3, starting 3 needs both 1 and 2 "Finished";
                // "Started" is not enough.
                if (TutorialList.Any(x => x.Sequence < userTutorial.Tutorial.Sequence && !IsTutorialFinished(x.TutorialName)))
                {
                    return false;
                }
                userTutorial.ActionType = "Started";
                // Saved at once, so after a restart the tutorial is not offered again.
                UserTutorialDao.Save(userTutorial);
                return true;
            }
        }

        #endregion

        #region Store Product

        private List<StoreProduct> _StoreProductList;

        [Preload]
        public List<StoreProduct> StoreProductList
        {
            get
            {
                if (_StoreProductList == null)
                {
                    _StoreProductList = StoreProductDao.GetAll().ToList();
                }
                return _StoreProductList;
            }
        }

        public StoreProduct GetStoreProductBySku(string sku)
        {
            return StoreProductList.FirstOrDefault(x => x.Sku == sku);
        }

        private Dictionary<int, UserStoreProductBundle> _UserStoreProductBundleDict;

        [Preload]
        public Dictionary<int, UserStoreProductBundle> UserStoreProductBundleDict
        {
            get
            {
                if (_UserStoreProductBundleDict == null)
                {
                    // Keyed by StoreProductId; a product id can have only one row, and a duplicate
                    // makes ToDictionary throw.
                    _UserStoreProductBundleDict = UserStoreProductBundleDao.GetAll().ToDictionary(x => x.StoreProductId);
                    foreach (UserStoreProductBundle bundle in _UserStoreProductBundleDict.Values)
                    {
                        // The link stays null when the product no longer exists, which
                        // GetAvailableUserStoreProductBundle filters out.
                        bundle.StoreProduct = StoreProductList.FirstOrDefault(x => x.StoreProductId == bundle.StoreProductId);
                    }
                }
                return _UserStoreProductBundleDict;
            }
        }

        public UserStoreProductBundle GetUserStoreProductBundle(int storeProductId)
        {
            return UserStoreProductBundleDict.TryGetValue(storeProductId, out UserStoreProductBundle bundle) ? bundle : null;
        }

        /// <summary>
        /// Every bundle product gets a row, on offer for its duration.
        /// </summary>
        public void InitUserStoreProductBundle()
        {
            // Any product type ending in "Bundle" gets a row, though only type exactly "Bundle" is
            // offered by GetAvailableUserStoreProductBundle.
            foreach (StoreProduct storeProduct in StoreProductList.Where(x => x.ProductType.EndsWith("Bundle")))
            {
                // Existing rows keep their RemainTime and Purchased state; new ones start with
                // RemainTime equal to the product's Duration.
                if (GetUserStoreProductBundle(storeProduct.StoreProductId) == null)
                {
                    UserStoreProductBundle bundle = new UserStoreProductBundle
                    {
                        StoreProductId = storeProduct.StoreProductId,
                        Purchased = false,
                        RemainTime = storeProduct.Duration,
                        StoreProduct = storeProduct,
                    };
                    UserStoreProductBundleDao.Create(bundle);
                    UserStoreProductBundleDict[bundle.StoreProductId] = bundle;
                }
            }
        }

        /// <summary>
        /// The starter bundle the HUD offers: the first bundle still on offer and not bought.
        /// </summary>
        public UserStoreProductBundle GetAvailableUserStoreProductBundle()
        {
            // Example: bundles 101 and 102 both on offer and not bought gives 101; if 101 has
            // RemainTime 0, 102 is chosen.
            return UserStoreProductBundleDict.Values
                .Where(x => x.StoreProduct != null && x.StoreProduct.ProductType == "Bundle" && !x.Purchased && x.RemainTime > 0)
                .OrderBy(x => x.StoreProductId)
                .FirstOrDefault();
        }

        /// <summary>
        /// Saves from before bundle logging only know the permanent bundle 301.
        /// </summary>
        public UserStoreProductBundle GetAvailableUserStoreProductBundleOld()
        {
            UserStoreProductBundle bundle = GetUserStoreProductBundle(301);
            return bundle != null && !bundle.Purchased ? bundle : null;
        }

        /// <summary>
        /// The salesman offers his bundle instead of a trade once, while game speed is not bought.
        /// </summary>
        public bool IsShowSellerBundle()
        {
            // The cheat flag shows the bundle even when game speed is enabled or it was already
            // shown.
            return CheatForceSalemanBundle || (!UserStats.EnabledGameSpeed && !UserStats.SellerBundleShow);
        }

        public void EarnUserStoreProductBundle(StoreProduct storeProduct)
        {
            // Rewards are given before the purchase mark, and MarkBundlePurchased does nothing for
            // a product with no bundle row.
            EarnStoreProductReward(storeProduct);
            MarkBundlePurchased(storeProduct);
        }

        /// <summary>The seller bundle also unlocks game speed.</summary>
        public void EarnUserStoreProductSellerBundle(StoreProduct storeProduct)
        {
            EarnStoreProductReward(storeProduct);
            EnableGameSpeed();
            MarkBundlePurchased(storeProduct);
        }

        /// <summary>A package can be bought again, so only its contents are given.</summary>
        public void EarnStoreProductPackageBundle(StoreProduct storeProduct)
        {
            EarnStoreProductReward(storeProduct);
        }

        private void MarkBundlePurchased(StoreProduct storeProduct)
        {
            // Products without a row are skipped, so no row is created here.
            UserStoreProductBundle bundle = GetUserStoreProductBundle(storeProduct.StoreProductId);
            if (bundle != null)
            {
                bundle.Purchased = true;
                UserStoreProductBundleDao.Save(bundle);
            }
        }

        private void EarnStoreProductReward(StoreProduct storeProduct)
        {
            // Each currency is earned even when its reward amount is zero; tower pieces only when
            // a reward tower is set.
            EarnGem(storeProduct.RewardGem);
            EarnOrb(storeProduct.RewardOrb);
            EarnPowerStone(storeProduct.RewardPowerStone);
            if (storeProduct.RewardTowerId > 0)
            {
                AddTowerPiece(GetUserTowerGroupByTowerId(storeProduct.RewardTowerId), storeProduct.RewardTowerPiece);
            }
        }

        #endregion

        #region Map Reward

        /// <summary>
        /// The first time a map with a reward tower is finished, the tower gets the pieces of its
        /// next gacha level; the map is then rewarded. Null when there is nothing to give.
        /// </summary>
        public GachaInfo EarnMapRewardTower()
        {
            // The reward is checked for the map the player is currently on.
            UserMap userMap = GetUserMap(UserData.CurrentMapId);
            if (userMap.Map.RewardTowerId == 0 || userMap.Rewarded)
            {
                return null;
            }
            // The map is marked and saved before the pieces are added, so a second call returns
            // null.
            userMap.Rewarded = true;
            UserMapDao.Save(userMap);
            UserTowerGroup userTowerGroup = GetUserTowerGroupByTowerId(userMap.Map.RewardTowerId);
            // The piece count is the tower group's NextPieceCount, the same amount
            // SummonEventTower gives.
            return AddTowerPiece(userTowerGroup, userTowerGroup.NextPieceCount);
        }

        #endregion

        #region Wave Config

        private List<WaveConfig> _WaveConfigList;

        [Preload]
        public List<WaveConfig> WaveConfigList
        {
            get
            {
                if (_WaveConfigList == null)
                {
                    _WaveConfigList = WaveConfigDao.GetAll().ToList();
                }
                return _WaveConfigList;
            }
        }

        public WaveConfig GetWaveConfig(int wave, int mapId)
        {
            // First row with both the wave and the map, or null if none matches.
            return WaveConfigList.FirstOrDefault(x => x.Wave == wave && x.MapId == mapId);
        }

        private List<RetryConfig> _RetryConfigList;

        /// <summary>Ordered by retry count, so the last entry is the highest.</summary>
        [Preload]
        public List<RetryConfig> RetryConfigList
        {
            get
            {
                if (_RetryConfigList == null)
                {
                    _RetryConfigList = RetryConfigDao.GetAll().OrderBy(x => x.RetryCount).ToList();
                }
                return _RetryConfigList;
            }
        }

        private List<WavePowerups> _WavePowerupsList;

        [Preload]
        public List<WavePowerups> WavePowerupsList
        {
            get
            {
                if (_WavePowerupsList == null)
                {
                    _WavePowerupsList = WavePowerupsDao.GetAll().ToList();
                }
                return _WavePowerupsList;
            }
        }

        public WavePowerups GetWavePowerups(int mapId, int wave)
        {
            // Null when no powerups row exists for that map and wave.
            return WavePowerupsList.FirstOrDefault(x => x.MapId == mapId && x.Wave == wave);
        }

        #endregion
    }
}
