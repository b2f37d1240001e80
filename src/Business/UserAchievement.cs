/*
 * Saved progress per achievement, keyed by AchievementId; the linked Achievement row is not
 * stored.
 */
using SQLite;

namespace MTD.Business
{
    public class UserAchievement
    {
        [PrimaryKey]
        public int AchievementId { get; set; }

        public long Amount { get; set; }

        [Ignore]
        public Achievement Achievement { get; set; }
    }
}
