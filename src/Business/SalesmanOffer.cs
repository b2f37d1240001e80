using SQLite;

namespace MTD.Business
{
    public class SalesmanOffer
    {
        public int SalesmanOfferId { get; set; }

        /// <summary>Gem, Orb or Stone.</summary>
        public string OfferType { get; set; }
        public float Weight { get; set; }
        public bool EventOnly { get; set; }
        public long MinCoinCost { get; set; }
        public long MaxCoinCost { get; set; }
        public long CoinConversionRate { get; set; }

        /// <summary>The event an event-only offer was made for; set in memory.</summary>
        [Ignore]
        public int EventId { get; set; }
    }
}
