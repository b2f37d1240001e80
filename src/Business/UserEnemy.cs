/*
 * The player's unlock and new flags for one enemy, keyed by EnemyId. Enemy is not stored.
 */
using SQLite;

namespace MTD.Business
{
    public class UserEnemy
    {
        [PrimaryKey]
        public int EnemyId { get; set; }

        public bool IsUnlocked { get; set; }

        public bool IsNew { get; set; }

        [Ignore]
        public Enemy Enemy { get; set; }
    }
}
