/*
 * Declares what the views and start-up code use for the player's saved data and the game's config
 * and rules: currencies, waves and retries, enemies and events, texts, maps and obstacles,
 * bonusman and salesman, player skills, tutorials, store bundles, towers and achievements.
 * UserService implements it as a partial class that loads most rows lazily into caches and saves
 * changed rows through its DAOs, so callers reach data and rules here rather than through the
 * DAOs.
 */
using System.Collections.Generic;
using MTD.Business;

namespace MTD.Services
{
    /// <summary>
    /// The player's data and the game rules, as the views and the start use them.
    /// </summary>
    public interface IUserService
    {
        UserStats UserStats { get; }
        void EnableGameSpeed();
        void UpdateEnemyKillCount(int count);
        void EnableSellerBundleShow();
        void TapjoyTrackEvent(string tapjoyEvent, int value = 1, int value2 = 0, string type = "");
        UserData UserData { get; }
        bool CanSpendCurrency(string currencyType, long amount);
        void SpendCurrency(string currencyType, long amount);
        void EarnCurrency(string currencyType, long amount);
        void EarnCoin(long amount);
        bool CanSpendGem(long amount);
        void SpendGem(long amount);
        void EarnGem(long amount);
        void EarnOrb(long amount);
        void EarnPowerStone(long amount);
        void EarnEvolutionStone(long amount);
        void EarnMasterCoin(long amount);
        void LoseWave();
        void Retry(int retryWave, bool waveBonus = false);
        void RefreshFreeRetryCooldown();
        void RestoreEnergy();
        void UseEnergy();
        void IncrementInviteCount();
        void UpdateGameAction(string actionType);
        float GetGeneralConfig(string key);
        InitialConfig InitialConfig { get; }
        Enemy GetEnemy(int enemyId);
        UserEnemy GetUserEnemy(int enemyId);
        void UnlockUserEnemy(UserEnemy userEnemy);
        System.Collections.ObjectModel.ObservableDictionary<int, UserEnemy> UserEnemyDict { get; }
        UserEnemy GetPrevEnemy(UserEnemy userEnemy);
        UserEnemy GetNextEnemy(UserEnemy userEnemy);
        void ReadUserEnemy(UserEnemy userEnemy);
        bool IsTargetEnemySkill(string enemySkillType);
        UltraEnemyRate GetUltraEnemyRate(int rateType, int mapId = 0);
        UserEvent GetUserEvent(int eventId);
        UserEvent GetCanSummonEventTower();
        void UpdateUltraStoneAndCaught(int eventId, int stone, int caught);
        void UpdateUltraStoneAndCaught(UserEvent ue, int stone, int caught);
        Dictionary<int, FriendInvite> FriendInviteDictionary { get; }
        UserFriendInvite GetUserFriendInvite(int inviteAmount);
        bool IsFinishInvite();
        void ChangeInviteToClaimState(UserFriendInvite ufi);
        void SetLanguage(string language);
        string GetTowerText(string towerTextType, int towerId);
        string GetEnemyText(string enemyTextType, int enemyId = 0);
        string GetUIText(string uiTextName);
        string GetOtherText(string otherTextType, int referenceId);
        Map GetMap(int mapId);
        MapGroup GetMapGroup(int groupId);
        List<int> AllMapGroupId { get; }
        UserMap GetUserMap(int mapId);
        void CheckUpdateWaveRecord();
        bool CanPowerStoneShow();
        string CurrentMapType { get; }
        List<UserObstacle> UserObstacleList { get; }
        void SetUserObstacleHealth(UserObstacle userObstacle, int health);
        void RemoveUserObstacle(UserObstacle userObstacle);
        string GetRank(string mapLevel, long damage);
        long GetRankReward(string mapLevel, long damage);
        List<Bonus> BonusList { get; }
        UserBonusman UserBonusman { get; }
        bool UpdateBonusmanAction(string actionType, bool noAds = false, bool leaveAndWaveActive = true);
        void WatchAdsUserBonusman();
        UserSalesman UserSalesman { get; }
        bool UpdateSalesmanAction(string actionType);
        RetryConfig GetCurrentRetryConfig();
        List<EnemyWave> GetEnemyWaveList(string enemyType);
        List<EnemyWave> GetEnemyWaveList(string enemyType, int mapId, int wave);
        List<EnemyWave> GetSummonEnemyWaveList(EnemyWave summonerEnemyWave);
        void UpdateHeroEnemyCollectCount(EnemyWave enemyWave);
        void UpdateSpecialEnemyCollectCount(EnemyWave enemyWave);
        void EnemyEarnCoin(EnemyWave enemyWave);
        int GetEnemyEarnOrb(EnemyWave enemyWave);
        int GetEnemyEarnGem(EnemyWave enemyWave);
        int GetEnemyEarnEvoGem(EnemyWave enemyWave);
        int GetEnemyEarnPowerStone(EnemyWave enemyWave);
        UserWave GetUserWave(int mapId, int wave);
        void CompleteWave();
        void StartMasterWaveWithSelection();
        long GetClearWaveEarnOrb();
        void SelectMap(int mapId);
        void SetSelectedMasterChallengeUserTower(UserTowerGroup utg);
        void ToggleCheatWaveIncrement();
        void ToggleForceKnomesNextWave();
        /// <summary>
        /// Each entry carries its PlayerSkill and its current and next upgrade rows; the next
        /// upgrade is null once no row exists for the following level, which marks the top level.
        /// </summary>
        List<UserPlayerSkill> UserPlayerSkillList { get; }
        UserPlayerSkill GetUserPlayerSkill(int playerSkillId);
        /// <summary>
        /// With spend false the level rises without paying. Nothing changes when there is no next
        /// upgrade or the currency is short, and no result is returned, so a caller that needs to
        /// know compares Level before and after.
        /// </summary>
        void UpgradeUserPlayerSkill(UserPlayerSkill userPlayerSkill, bool spend = true);
        /// <summary>
        /// Entries are distinct and come from the skill ids between FireCount and SinTime inclusive
        /// that can still level up; fewer than count come back when fewer qualify, and zero gives
        /// an empty list.
        /// </summary>
        List<UserPlayerSkill> GetRandomMasterUserPlayerSkill(int count);
        /// <summary>
        /// Each obstacle's health is set back to the Health of its Obstacle config row.
        /// </summary>
        void RestoreObstacle();
        Dictionary<string, UserTutorial> UserTutorialDict { get; }
        UserTutorial GetUserTutorial(string tutorialName);
        /// <summary>
        /// Tutorial state is the string ActionType, which moves from "None" to "Started" in
        /// CheckStartTutorial; a name with no row counts as neither started nor finished.
        /// </summary>
        bool IsTutorialStarted(string tutorialName);
        bool IsTutorialFinished(string tutorialName);
        /// <summary>
        /// False, with nothing changed, when the tutorial is unknown, already past "None", not tied
        /// to the current wave, or when any tutorial with a lower Sequence is unfinished.
        /// </summary>
        bool CheckStartTutorial(string tutorialName);
        List<StoreProduct> StoreProductList { get; }
        /// <summary>
        /// Null when no product has that sku.
        /// </summary>
        StoreProduct GetStoreProductBySku(string sku);
        UserStoreProductBundle GetUserStoreProductBundle(int storeProductId);
        /// <summary>
        /// The lowest-id product of type exactly "Bundle" that is not bought and has RemainTime
        /// above zero, or null.
        /// </summary>
        UserStoreProductBundle GetAvailableUserStoreProductBundle();
        /// <summary>
        /// Looks only at bundle 301 and ignores its remaining time; null once it is bought or when
        /// it has no row.
        /// </summary>
        UserStoreProductBundle GetAvailableUserStoreProductBundleOld();
        bool IsShowSellerBundle();
        /// <summary>
        /// Gives the product's gem, orb and power stone rewards and any tower pieces, then marks
        /// the bundle bought if it has a row.
        /// </summary>
        void EarnUserStoreProductBundle(StoreProduct storeProduct);
        /// <summary>
        /// Same as the plain bundle, and enables game speed between the reward and the purchase
        /// mark.
        /// </summary>
        void EarnUserStoreProductSellerBundle(StoreProduct storeProduct);
        /// <summary>
        /// Gives the rewards without marking anything bought.
        /// </summary>
        void EarnStoreProductPackageBundle(StoreProduct storeProduct);
        /// <summary>
        /// Null when no row matches both map and wave.
        /// </summary>
        WavePowerups GetWavePowerups(int mapId, int wave);
        Dictionary<int, TowerGroup> TowerGroupDictionary { get; }
        float GetTowerGachaLevelMultiplier(UserTower userTower);
        int GetOwnedTowerCount();
        List<UserTowerSlot> UserTowerSlotList { get; }
        UserTowerSlot GetUserTowerSlot(UserTower userTower);
        void AutoAssignAllTowerSlot();
        List<UserTowerGroup> GetRandomUserTowerGroup(int count, string banList);
        List<GachaInfo> GachaTowerPiece(string currencyType, long amount, string rarity);
        GachaInfo AddTowerPiece(UserTowerGroup userTowerGroup, int pieceCount);
        UserTowerGroup GetUserTowerGroup(int groupId);
        UserTowerGroup GetUserTowerGroupByTowerId(int towerId);
        UserTower GetUserTower(int towerId);
        void UpgradeTower(UserTower userTower);
        UserTowerGroup GetPrevUserTowerGroup(UserTowerGroup utg);
        UserTowerGroup GetNextUserTowerGroup(UserTowerGroup utg);
        void UpgradeTowerMaster(UserTower userTower);
        bool TowerMasterHaveNextLevel(UserTowerGroup utg);
        void ReadTower(UserTowerGroup utg);
        bool EvolutionTowerGroup(UserTowerGroup utg);
        bool CanAssignUserTower();
        void AssignTower(UserTowerGroup userTowerGroup, UserTowerSlot userTowerSlot);
        void RemoveTower(UserTowerSlot userTowerSlot);
        long GetUserTowerBaseAttack(UserTower ut);
        long GetUserTowerAttack(UserTowerSlot userTowerSlot, string element);
        float GetUserTowerSpeed(UserTowerSlot userTowerSlot);
        bool IsCritical(UserTowerSlot userTowerSlot);
        void AddToBuffTowerList(UserTowerGroup buffTower, List<UserTowerSlot> userTowerSlotList);
        List<UserAchievement> UserAchievementList { get; }
        void UpdateAchievementAmount(string achievementType, long amount = 1);
        bool CanCollectUserAchievementReward(UserAchievement userAchievement);
        void CollectUserAchievementReward(UserAchievement userAchievement);
        UserBonus GetUserBonus(string bonusType);
        void AddUserBonus(Bonus bonus);
        /// <summary>
        /// The two refund totals are passed by reference, so the implementation can change the
        /// caller's values.
        /// </summary>
        void AppUpdateHandle(IList<int> previousVersion, ref long refundCoin, ref long refundGem);
        UserTowerGroup SelectedMasterChallengeUserTower { get; }
        int CheatWaveIncrement { get; }
        bool CheatForceKnomes { get; }
        Dictionary<int, UserStoreProductBundle> UserStoreProductBundleDict { get; }
        void SpendOrb(long amount);
        void FinishTutorial(string tutorialName);
        /// <summary>
        /// Takes the event tower's group, subtracts NextPieceCount from its UltraCurrency, saves
        /// the group, and adds that many pieces; it does not check the balance itself.
        /// </summary>
        GachaInfo SummonEventTower(UserEvent userEvent);
        /// <summary>
        /// Null when the current map has no reward tower or was already rewarded; otherwise the map
        /// is marked rewarded first and then the tower gets its next level's piece count.
        /// </summary>
        GachaInfo EarnMapRewardTower();
    }
}
