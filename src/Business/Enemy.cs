/*
 * An enemy's stats as a data row, plus a skill list that the SQLite mapping ignores, so it is
 * filled in memory only.
 */
using System.Collections.Generic;
using SQLite;

namespace MTD.Business
{
    public class Enemy
    {
        /// <summary>
        /// Created empty, so an enemy with no skills has an empty list rather than null.
        /// </summary>
        private List<EnemySkill> _enemySkillList = new List<EnemySkill>();

        public int EnemyId { get; set; }
        public string EnemyType { get; set; }
        public int Order { get; set; }
        public float Speed { get; set; }
        public int Attack { get; set; }
        public float AttackSpeed { get; set; }

        [Ignore]
        public List<EnemySkill> EnemySkillList { get { return _enemySkillList; } }

        /// <summary>
        /// Adds with no check, so the same skill added twice is listed twice.
        /// </summary>
        public void AddEnemySkill(EnemySkill enemySkill)
        {
            _enemySkillList.Add(enemySkill);
        }
    }
}
