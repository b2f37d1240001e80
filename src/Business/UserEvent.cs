/*
 * The player's record for one event, keyed by EventId. The Event object is not stored.
 */
using SQLite;

namespace MTD.Business
{
    public class UserEvent
    {
        [PrimaryKey]
        public int EventId { get; set; }

        public int KnomesCaught { get; set; }

        public long LastStartTime { get; set; }

        public int UltraStoneEarn { get; set; }

        [Ignore]
        public Event Event { get; set; }
    }
}
