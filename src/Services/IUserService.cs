using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MTD.Business;

namespace MTD.Services
{
    /// <summary>
    /// The player's data and the game rules, as the views and the start use them.
    /// </summary>
    public partial interface IUserService
    {
        MTD.Business.UserStats UserStats { get; }
        void MarkUsedCheat();
        void EnableGameSpeed();
        void UpdateEnemyKillCount(int count);
        void EnableSellerBundleShow();
        void UpdateFBLogin();
        bool CanShowFBLoginInWhatsnew();
        void TapjoyTrackEvent(string tapjoyEvent, int value = 1, int value2 = 0, string type = "");
        void LogBundle(int storeProductId);
        MTD.Business.UserData UserData { get; }
        bool CheckFirstLaunch();
        bool CanShareFBPost();
        void UpdateFBShare(int count);
        void InitUserData();
        void UpdateSignOutTime();
        bool CanSpendCurrency(string currencyType, long amount);
        void SpendCurrency (string currencyType, long amount);
        void EarnCurrency (string currencyType, long amount);
        bool CanSpendCoin(long amount);
        void SpendCoin(long amount);
        void EarnCoin(long amount);
        bool CanSpendGem(long amount);
        void SpendGem(long amount);
        void EarnGem(long amount);
        bool CanSpendOrb(long amount);
        void SpendOrb(long amount);
        void EarnOrb(long amount);
        bool CanSpendPowerStone(long amount);
        void SpendPowerStone(long amount);
        void EarnPowerStone(long amount);
        bool CanSpendEvolutionStone(long amount);
        void SpendEvolutionStone(long amount);
        void EarnEvolutionStone(long amount);
        bool CanSpendMasterCoin(long amount);
        void SpendMasterCoin(long amount);
        void EarnMasterCoin(long amount);
        void LoseWave();
        void Retry(int retryWave, bool waveBonus = false);
        void RefreshFreeRetryCooldown();
        void RestoreEnergy();
        void UseEnergy();
        void IncrementInviteCount();
        void UpdateGameAction(string actionType);
        float GetGeneralConfig(string key);
        int GetPowerStoneMaxLevel();
        long GetPowerStoneInitCost();
        long GetPowerStoneIncrementCost();
        float GetPowerStoneMultiplier();
        int GetRemoveTowerCount(bool firstWave);
        float GetSlotDamageRatio(string key);
        MTD.Business.InitialConfig InitialConfig { get; }
        bool ResetMapAtStart();
        System.Collections.Generic.Dictionary<int, MTD.Business.Enemy> EnemyDict { get; }
        MTD.Business.Enemy GetEnemy(int enemyId);
        System.Collections.ObjectModel.ObservableDictionary<int, MTD.Business.UserEnemy> UserEnemyDict { get; }
        MTD.Business.UserEnemy GetUserEnemy(int enemyId);
        void InitUserEnemy();
        MTD.Business.UserEnemy GetPrevEnemy(MTD.Business.UserEnemy userEnemy);
        MTD.Business.UserEnemy GetNextEnemy(MTD.Business.UserEnemy userEnemy);
        void UnlockUserEnemy(MTD.Business.UserEnemy userEnemy);
        void ReadUserEnemy(MTD.Business.UserEnemy userEnemy);
        System.Collections.Generic.List<MTD.Business.EnemySkill> EnemySkillList { get; }
        System.Collections.Generic.IEnumerable<MTD.Business.EnemySkill> GetEnemySkill(int enemyId);
        bool IsTargetEnemySkill(string enemySkillType);
        System.Collections.Generic.Dictionary<int, MTD.Business.Event> EventDictionary { get; }
        System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, MTD.Business.UltraEnemyRate>> RateTypeToMapIdDictionary { get; }
        UltraEnemyRate GetUltraEnemyRate(int rateType, int mapId = 0);
        Dictionary<int, UserEvent> UserEventDictionary { get; }
        UserEvent GetUserEvent(int eventId);
        void InitUserEvent();
        UserEvent GetCanSummonEventTower();
        void UpdateUltraStoneAndCaught(int eventId, int stone, int caught);
        void UpdateUltraStoneAndCaught(UserEvent ue, int stone, int caught);
        Dictionary<int, FriendInvite> FriendInviteDictionary { get; }
        Dictionary<int, UserFriendInvite> UserFriendInviteDictionary { get; }
        UserFriendInvite GetUserFriendInvite(int inviteAmount);
        bool IsFinishInvite();
        void InitFriendInvite();
        void ChangeInviteToClaimState(UserFriendInvite ufi);
        string CurrentLanguage { get; set; }
        void InitLanguage();
        void SetLanguage(string language);
        List<TowerText> TowerTextList { get; }
        string GetTowerText(string towerTextType, int towerId);
        List<EnemyText> EnemyTextList { get; }
        string GetEnemyText(string enemyTextType, int enemyId = 0);
        Dictionary<string, UIText> UITextDict { get; }
        string GetUIText(string uiTextName);
        List<OtherText> OtherTextList { get; }
        string GetOtherText(string otherTextType, int referenceId);
        List<ScheduleNotification> ScheduleNotificationList { get; }
        string GetRandomScheduleNotification();
        List<Map> MapList { get; }
        Map GetMap(int mapId);
        List<Map> GetUnlockedMapList();
        MapGroup GetMapGroup(int groupId);
        List<int> AllMapGroupId { get; }
        List<UserMap> UserMapList { get; }
        UserMap GetUserMap(int mapId);
        void InitUserMap();
        void CheckUpdateWaveRecord();
        bool CanPowerStoneShow();
        string CurrentMapType { get; }
        List<Obstacle> ObstacleList { get; }
        Obstacle GetObstacle(int slot);
        List<UserObstacle> UserObstacleList { get; }
        UserObstacle GetUserObstacle(int slot);
        void InitUserObstacle();
        void SetUserObstacleHealth(UserObstacle userObstacle, int health);
        void RemoveUserObstacle(UserObstacle userObstacle);
        string GetRank(string mapLevel, long damage);
        long GetRankReward(string mapLevel, long damage);
        List<Bonus> BonusList { get; }
        UserBonusman UserBonusman { get; }
        bool UpdateBonusmanAction(string actionType, bool noAds = false, bool leaveAndWaveActive = true);
        void RejectUserBonusman();
        void WatchAdsUserBonusman();
        List<SalesmanOffer> SalesmanOfferList { get; }
        UserSalesman UserSalesman { get; }
        bool UpdateSalesmanAction(string actionType);
        List<PlayerSkill> PlayerSkillList { get; }
        RetryConfig GetCurrentRetryConfig();
        List<EnemyWave> GetEnemyWaveList(string enemyType);
        List<EnemyWave> GetEnemyWaveList(string enemyType, int mapId, int wave);
        EnemyWave GetEnemyWave(string enemyType, int mapId, int wave, int enemyId);
        List<EnemyWave> GetSummonEnemyWaveList(EnemyWave summonerEnemyWave);
        void UpdateHeroEnemyCollectCount(EnemyWave enemyWave);
        void UpdateSpecialEnemyCollectCount(EnemyWave enemyWave);
        void EnemyEarnCoin(EnemyWave enemyWave);
        int GetEnemyEarnOrb(EnemyWave enemyWave);
        int GetEnemyEarnGem(EnemyWave enemyWave);
        int GetEnemyEarnEvoGem(EnemyWave enemyWave);
        int GetEnemyEarnPowerStone(EnemyWave enemyWave);
        List<UserWave> UserWaveList { get; }
        UserWave GetUserWave(int mapId, int wave);
        void InitUserWave();
        void CompleteWave();
        void StartMasterWaveWithSelection();
        void CompleteWaveHandleReward();
        void FinishMapCalcResult(bool win);
        long GetClearWaveEarnOrb();
        void SelectMap(int mapId);
        void SubmitLeaderboardScore();
        void SetSelectedMasterChallengeUserTower(UserTowerGroup utg);
        bool CheatForceBonusman { get; }
        void ToggleForceBonusmanNextWave();
        bool CheatForceSalesman { get; }
        void ToggleForceSalesmanNextWave();
        void ToggleForceSalesmanBundleNextWave();
        void ToggleForceKnomesNextWave();
        void ToggleCheatWaveIncrement();
        void ToggleCheatBuyIAP();
        List<UserPlayerSkill> UserPlayerSkillList { get; }
        List<PlayerSkillUpgrade> PlayerSkillUpgradeList { get; }
        PlayerSkill GetPlayerSkill(int playerSkillId);
        UserPlayerSkill GetUserPlayerSkill(int playerSkillId);
        PlayerSkillUpgrade GetPlayerSkillUpgrade(int playerSkillId, int level);
        void InitUserPlayerSkill();
        void UpdatePlayerSkillInfo(UserPlayerSkill userPlayerSkill, int addLevel);
        void UpdatePlayerSkillLocked(UserPlayerSkill userPlayerSkill);
        void UpgradeUserPlayerSkill(UserPlayerSkill userPlayerSkill, bool spend = true);
        List<UserPlayerSkill> GetRandomMasterUserPlayerSkill(int count);
        void RestoreObstacle();
        List<Tutorial> TutorialList { get; }
        Dictionary<string, UserTutorial> UserTutorialDict { get; }
        void InitUserTutorial();
        UserTutorial GetUserTutorial(string tutorialName);
        bool IsTutorialStarted(string tutorialName);
        bool IsTutorialFinished(string tutorialName);
        bool CheckStartTutorial(string tutorialName);
        List<StoreProduct> StoreProductList { get; }
        StoreProduct GetStoreProductBySku(string sku);
        Dictionary<int, UserStoreProductBundle> UserStoreProductBundleDict { get; }
        UserStoreProductBundle GetUserStoreProductBundle(int storeProductId);
        void InitUserStoreProductBundle();
        UserStoreProductBundle GetAvailableUserStoreProductBundle();
        UserStoreProductBundle GetAvailableUserStoreProductBundleOld();
        bool IsShowSellerBundle();
        void EarnUserStoreProductBundle(StoreProduct storeProduct);
        void EarnUserStoreProductSellerBundle(StoreProduct storeProduct);
        void EarnStoreProductPackageBundle(StoreProduct storeProduct);
        List<WaveConfig> WaveConfigList { get; }
        WaveConfig GetWaveConfig(int wave, int mapId);
        List<RetryConfig> RetryConfigList { get; }
        List<WavePowerups> WavePowerupsList { get; }
        WavePowerups GetWavePowerups(int mapId, int wave);
        Dictionary<int, Tower> TowerDict { get; }
        Tower GetTower(int towerId);
        Dictionary<int, TowerGroup> TowerGroupDictionary { get; }
        TowerGroup GetTowerGroup(int towerGroupId);
        List<TowerUpgrade> TowerUpgradeList { get; }
        TowerUpgrade GetTowerUpgrade(string growthType, int level);
        List<TowerSkill> TowerSkillList { get; }
        TowerSkill GetTowerSkill(UserTower userTower);
        List<TowerGachaLevel> TowerGachaLevelList { get; }
        TowerGachaLevel GetTowerGachaLevel(UserTower userTower, int gachaLevel);
        float GetTowerGachaLevelMultiplier(UserTower userTower);
        int GetOwnedTowerCount();
        List<UserTowerSlot> UserTowerSlotList { get; }
        void InitUserTowerSlot();
        UserTowerSlot GetUserTowerSlot(UserTower userTower);
        void AutoAssignAllTowerSlot();
        List<UserTowerGroup> GetRandomUserTowerGroup(int count, string banList);
        List<GachaInfo> GachaTowerPiece(string currencyType, long amount, string rarity);
        GachaInfo AddTowerPiece(UserTowerGroup userTowerGroup, int pieceCount);
        UserTowerGroup GetUserTowerGroup(int groupId);
        void InitUserTower();
        UserTowerGroup GetUserTowerGroupByTowerId(int towerId);
        UserTower GetUserTower(int towerId);
        UserTowerGroup GetPrevUserTowerGroup(UserTowerGroup utg);
        UserTowerGroup GetNextUserTowerGroup(UserTowerGroup utg);
        void UpgradeTower(UserTower userTower);
        void UpgradeTowerMaster(UserTower userTower);
        long GetUpgradePowerStoneCost(UserTower ut);
        bool TowerHaveNextLevel(UserTowerGroup utg);
        bool TowerMasterHaveNextLevel(UserTowerGroup utg);
        void UpdateTowerUpgradeInfo(UserTower userTower, int level);
        void UpdateTowerMasterUpgradeInfo(UserTower userTower, int level);
        void UpdateTowerGachaLevelInfo(UserTower userTower, int gachaLevel);
        void ReadTower(UserTowerGroup utg);
        bool CanAssignUserTower();
        void AssignTower(UserTowerGroup userTowerGroup, UserTowerSlot userTowerSlot);
        bool CanUpgradeAssignedTower();
        void RemoveTower(UserTowerSlot userTowerSlot);
        void RemoveAllTower();
        bool CanEvolve(UserTowerGroup utg);
        bool EvolutionTowerGroup(UserTowerGroup utg);
        long GetUserTowerBaseAttack(UserTower ut);
        long GetUserTowerAttack(UserTowerSlot userTowerSlot, string element);
        float GetTowerBuffSpeedBuff(UserTowerSlot userTowerSlot);
        float GetUserTowerSpeed(UserTowerSlot userTowerSlot);
        float GetUserTowerSkillSpeed(UserTowerSlot userTowerSlot);
        bool IsCritical(UserTowerSlot userTowerSlot);
        void AddToBuffTowerList(UserTowerGroup buffTower, List<UserTowerSlot> userTowerSlotList);
        void RemoveFromBuffTowerList(UserTowerGroup buffTower);
        TowerGachaSequence GetTowerGachaSequence(int sequence);
        List<Achievement> AchievementList { get; }
        Achievement GetAchievement(int achievementId);
        List<UserAchievement> UserAchievementList { get; }
        void InitUserAchievement();
        void UpdateAchievementAmount(string achievementType, long amount = 1);
        bool CanCollectUserAchievementReward(UserAchievement userAchievement);
        void CollectUserAchievementReward(UserAchievement userAchievement);
        void UpdateHasAchievementReward();
        List<UserBonus> UserBonusList { get; }
        UserBonus GetUserBonus(string bonusType);
        void InitUserBonus();
        void AddUserBonus(Bonus bonus);
        void RemoveUserBonus(UserBonus userBonus);
        float GetUserBonusAmount(string bonusType);
        void ResetConnection();
        void CommitUnitOfWork();
        void CommitDatabase();
        IEnumerator PreloadAsync();
        void AppUpdateHandle(IList<int> previousVersion, ref long refundCoin, ref long refundGem);
        UserTowerGroup SelectedMasterChallengeUserTower { get; }
        bool CheatForceSalemanBundle { get; }
        bool CheatForceKnomes { get; }
        int CheatWaveIncrement { get; }
        bool CheatBuyIAP { get; }
        float UserBonusDamage { get; set; }
        float UserBonusEarnCoin { get; set; }
    }
}
