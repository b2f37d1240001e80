/*
 * The player's state for one store bundle, keyed by StoreProductId. UpdateManager lowers
 * RemainTime by one each second, but only while the bundle is unpurchased and RemainTime is above
 * 0.
 */
using SQLite;

namespace MTD.Business
{
    public class UserStoreProductBundle : BaseEntity
    {
        private bool _purchased;
        private int _remainTime;

        [PrimaryKey]
        public int StoreProductId { get; set; }

        public bool Purchased { get => _purchased; set => Set(ref _purchased, value); }

        /// <summary>Seconds the bundle stays on offer.</summary>
        public int RemainTime { get => _remainTime; set => Set(ref _remainTime, value); }

        [Ignore]
        public StoreProduct StoreProduct { get; set; }
    }
}
