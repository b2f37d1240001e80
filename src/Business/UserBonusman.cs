namespace MTD.Business
{
    /// <summary>
    /// The bonus character between waves; kept in memory only.
    /// </summary>
    public class UserBonusman : BaseEntity
    {
        private string _actionType;

        /// <summary>Cooldown, Come, Leave or LeaveSadly.</summary>
        public string ActionType { get => _actionType; set => Set(ref _actionType, value); }

        public Bonus Bonus { get; set; }

        public float Amount { get; set; }

        public bool AdsWatched { get; set; }
    }
}
