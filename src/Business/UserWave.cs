/*
 * The player's record for one wave of one map. Rows get an auto-incremented Id rather than a key
 * made of MapId and Wave.
 */
using SQLite;

namespace MTD.Business
{
    public class UserWave
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int MapId { get; set; }
        public int Wave { get; set; }
        public int CompleteCount { get; set; }
        public int HeroEnemyCollectCount { get; set; }
        public int SpecialEnemyCollectCount { get; set; }
    }
}
