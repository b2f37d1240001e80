/*
 * One row of the player's progress, currencies and timers, loaded and written through UserDataDao.
 * Every property except Id stores into its backing field through BaseEntity's Set, including
 * UpdateManager's once-a-second timer ticks. A change reaches the database only in two steps:
 * UserDataDao.Save marks the row, and UserService.CommitUnitOfWork writes it. GameController runs
 * that commit on pause and on quit.
 */
using SQLite;

namespace MTD.Business
{
    /// <summary>
    /// The player's progress and currencies, one row. Every change is raised, so the HUD follows it.
    /// </summary>
    public class UserData : BaseEntity
    {
        /// <summary>
        /// Backing fields for the properties below. The getters read them directly, and the setters
        /// write them only through Set.
        /// </summary>
        private int _currentMapId;
        private long _userCoin;
        private long _userGem;
        private long _userOrb;
        private long _userPowerStone;
        private long _userEvolutionStone;
        private long _userMasterCoin;
        private int _currentWave;
        private bool _inited;
        private float _gameTime;
        private string _actionType;
        private int _retryCount;
        private int _freeRetryRemainTime;
        private int _energyRemainTime;
        private int _userEnergy;
        private System.DateTime _launchTime;
        private System.DateTime _signOutTime;
        private string _launchVersion;
        private bool _hasAchievementReward;
        private System.DateTime _lastFBShare;
        private int _inviteRewardCount;
        private int _nextBonusmanWave;
        private long _tempMasterCoinForWave;
        private int _tempEvoGemLootForWave;
        private int _evoGemLoot;
        private string _masterChallengeResult;
        private long _totalDamage;
        private long _elementNormalMaxDamage;
        private long _elementHardMaxDamage;
        private bool _enableAuto;

        /// <summary>
        /// SQLite fills this in when BaseDao.Create inserts the row. It is a plain auto-property,
        /// so it does not pass through Set.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int CurrentMapId { get => _currentMapId; set => Set(ref _currentMapId, value); }
        public long UserCoin { get => _userCoin; set => Set(ref _userCoin, value); }
        public long UserGem { get => _userGem; set => Set(ref _userGem, value); }
        public long UserOrb { get => _userOrb; set => Set(ref _userOrb, value); }
        public long UserPowerStone { get => _userPowerStone; set => Set(ref _userPowerStone, value); }
        public long UserEvolutionStone { get => _userEvolutionStone; set => Set(ref _userEvolutionStone, value); }
        public long UserMasterCoin { get => _userMasterCoin; set => Set(ref _userMasterCoin, value); }
        public int CurrentWave { get => _currentWave; set => Set(ref _currentWave, value); }
        public bool Inited { get => _inited; set => Set(ref _inited, value); }
        public float GameTime { get => _gameTime; set => Set(ref _gameTime, value); }
        public string ActionType { get => _actionType; set => Set(ref _actionType, value); }
        public int RetryCount { get => _retryCount; set => Set(ref _retryCount, value); }
        /// <summary>
        /// Seconds of free-retry cooldown. UpdateManager lowers it by one each second while it is
        /// above 0, so that code never takes it below 0.
        /// </summary>
        public int FreeRetryRemainTime { get => _freeRetryRemainTime; set => Set(ref _freeRetryRemainTime, value); }
        /// <summary>
        /// Seconds until one energy refills; UpdateManager lowers it by one each second while it is
        /// above 0. Example: at 1, with energy 3 and MaximumEnergyCount 5, the next tick gives 0
        /// and energy 4. Since 4 is below 5, the timer restarts at EnergyRefillTime. When energy
        /// reaches 5 instead, the timer stays at 0.
        /// </summary>
        public int EnergyRemainTime { get => _energyRemainTime; set => Set(ref _energyRemainTime, value); }
        /// <summary>
        /// UpdateManager raises this by one each time the refill timer runs out.
        /// </summary>
        public int UserEnergy { get => _userEnergy; set => Set(ref _userEnergy, value); }
        public System.DateTime LaunchTime { get => _launchTime; set => Set(ref _launchTime, value); }
        public System.DateTime SignOutTime { get => _signOutTime; set => Set(ref _signOutTime, value); }
        public string LaunchVersion { get => _launchVersion; set => Set(ref _launchVersion, value); }
        public bool HasAchievementReward { get => _hasAchievementReward; set => Set(ref _hasAchievementReward, value); }
        public System.DateTime LastFBShare { get => _lastFBShare; set => Set(ref _lastFBShare, value); }
        public int InviteRewardCount { get => _inviteRewardCount; set => Set(ref _inviteRewardCount, value); }
        public int NextBonusmanWave { get => _nextBonusmanWave; set => Set(ref _nextBonusmanWave, value); }
        public long TempMasterCoinForWave { get => _tempMasterCoinForWave; set => Set(ref _tempMasterCoinForWave, value); }
        public int TempEvoGemLootForWave { get => _tempEvoGemLootForWave; set => Set(ref _tempEvoGemLootForWave, value); }
        public int EvoGemLoot { get => _evoGemLoot; set => Set(ref _evoGemLoot, value); }
        public string MasterChallengeResult { get => _masterChallengeResult; set => Set(ref _masterChallengeResult, value); }
        public long TotalDamage { get => _totalDamage; set => Set(ref _totalDamage, value); }
        public long ElementNormalMaxDamage { get => _elementNormalMaxDamage; set => Set(ref _elementNormalMaxDamage, value); }
        public long ElementHardMaxDamage { get => _elementHardMaxDamage; set => Set(ref _elementHardMaxDamage, value); }
        public bool EnableAuto { get => _enableAuto; set => Set(ref _enableAuto, value); }
    }
}
