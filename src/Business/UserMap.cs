/*
 * The player's record on one map, keyed by MapId: best wave, completions, and reward and played
 * flags. Map is not stored.
 */
using SQLite;

namespace MTD.Business
{
    public class UserMap
    {
        [PrimaryKey]
        public int MapId { get; set; }

        public int WaveRecord { get; set; }

        public int CompleteCount { get; set; }

        public bool Rewarded { get; set; }

        public bool Played { get; set; }

        [Ignore]
        public Map Map { get; set; }
    }
}
