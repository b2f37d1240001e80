using SQLite;

namespace MTD.Business
{
    public class UserTower
    {
        [PrimaryKey]
        public int TowerId { get; set; }

        public int Level { get; set; }

        /// <summary>0 until the tower is owned.</summary>
        public int GachaLevel { get; set; }
        public int PieceCount { get; set; }
        public bool IsNew { get; set; }
        public int UltraCurrency { get; set; }

        /// <summary>Levels bought with power stones past the last regular upgrade.</summary>
        public int ExtraLevel { get; set; }
        public int MasterLevel { get; set; }
        public bool CanSelect { get; set; }

        [Ignore]
        public Tower Tower { get; set; }

        [Ignore]
        public TowerSkill TowerSkill { get; set; }

        [Ignore]
        public TowerUpgrade CurrentTowerUpgrade { get; set; }

        [Ignore]
        public TowerUpgrade NextTowerUpgrade { get; set; }

        [Ignore]
        public TowerUpgrade CurrentMasterTowerUpgrade { get; set; }

        [Ignore]
        public TowerUpgrade NextMasterTowerUpgrade { get; set; }

        [Ignore]
        public TowerGachaLevel CurrentTowerGachaLevel { get; set; }

        [Ignore]
        public TowerGachaLevel NextTowerGachaLevel { get; set; }

        /// <summary>A buff tower's buff counts while this is set.</summary>
        [Ignore]
        public bool TowerBuffActive { get; set; } = true;

        [Ignore]
        public bool InMasterMode { get; private set; }

        public int TotalLevel
        {
            get { return Level + ExtraLevel; }
        }

        /// <summary>In a master challenge the master upgrades count instead of the regular ones.</summary>
        public TowerUpgrade CorrectCurrentTowerUpgrade
        {
            get { return InMasterMode ? CurrentMasterTowerUpgrade : CurrentTowerUpgrade; }
        }

        public TowerUpgrade CorrectNextTowerUpgrade
        {
            get { return InMasterMode ? NextMasterTowerUpgrade : NextTowerUpgrade; }
        }

        /// <summary>The speed bonus a buff tower gives its neighbours.</summary>
        public float BuffValue
        {
            get { return CorrectCurrentTowerUpgrade.Buff * (CurrentTowerGachaLevel != null ? CurrentTowerGachaLevel.SkillMultiplier : 1f); }
        }

        public void SetInMasterMode(bool inMasterMode)
        {
            InMasterMode = inMasterMode;
        }
    }
}
