/*
 * Counters and flags about the player's play, kept as one row. Only EnabledGameSpeed goes through
 * BaseEntity's Set; the others are plain auto-properties.
 */
using SQLite;

namespace MTD.Business
{
    public class UserStats : BaseEntity
    {
        private bool _enabledGameSpeed;

        /// <summary>
        /// SQLite assigns this when the row is inserted through BaseDao.Create.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public bool UsedCheat { get; set; }
        public bool EnabledGameSpeed { get => _enabledGameSpeed; set => Set(ref _enabledGameSpeed, value); }
        public int RetryCount { get; set; }
        public long OrbEarnCount { get; set; }
        public long OrbUseCount { get; set; }
        public int OrbGachaCount { get; set; }
        public int OrbGachaRareCount { get; set; }
        public int GemGachaEpicCount { get; set; }
        public long EnemyKillCount { get; set; }
        public int ShareFBCount { get; set; }
        public bool EarnFBLoginGem { get; set; }
        public bool LogIapAB { get; set; }
        public bool SellerBundleShow { get; set; }
    }
}
