using SQLite;

namespace MTD.Business
{
    public class Bonus
    {
        public int BonusId { get; set; }
        public string BonusType { get; set; }
        public float BaseAmount { get; set; }
        public float Factor { get; set; }
        public float Weight { get; set; }
        public int WaveCount { get; set; }
        public bool EventOnly { get; set; }

        /// <summary>The event an event-only bonus was offered for; set in memory.</summary>
        [Ignore]
        public int EventId { get; set; }
    }
}
