using SQLite;

namespace MTD.Business
{
    public class UserPlayerSkill : BaseEntity
    {
        private int _level;

        [PrimaryKey]
        public int PlayerSkillId { get; set; }

        public int Level { get => _level; set => Set(ref _level, value); }

        public bool IsUnlocked { get; set; }

        /// <summary>Idle while the skill is not being cast.</summary>
        [Ignore]
        public string ActionType { get; set; }

        [Ignore]
        public PlayerSkill PlayerSkill { get; set; }

        /// <summary>The upgrade of the current level; null at level 0.</summary>
        [Ignore]
        public PlayerSkillUpgrade CurrentPlayerSkillUpgrade { get; set; }

        /// <summary>The upgrade of the next level; null at the last level.</summary>
        [Ignore]
        public PlayerSkillUpgrade NextPlayerSkillUpgrade { get; set; }
    }
}
