namespace MTD.Business
{
    /// <summary>
    /// The salesman between waves; kept in memory only.
    /// </summary>
    public class UserSalesman : BaseEntity
    {
        private string _actionType;

        /// <summary>Cooldown, Come, Leave or LeaveSadly.</summary>
        public string ActionType { get => _actionType; set => Set(ref _actionType, value); }

        public SalesmanOffer SalesmanOffer { get; set; }

        public long CostAmount { get; set; }

        public long ReceiveAmount { get; set; }
    }
}
