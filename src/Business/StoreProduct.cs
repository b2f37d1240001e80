namespace MTD.Business
{
    public class StoreProduct
    {
        public int StoreProductId { get; set; }
        public string Sku { get; set; }

        /// <summary>Bundle, SellerBundle, PackageBundle, GameSpeed, a currency name, or Stone.</summary>
        public string ProductType { get; set; }

        /// <summary>The currency a currency product gives, or the stones a Stone product gives.</summary>
        public long Amount { get; set; }
        public float PurchaseCost { get; set; }

        /// <summary>The event whose stones a Stone product gives.</summary>
        public int EventId { get; set; }

        /// <summary>Seconds a bundle stays on offer.</summary>
        public int Duration { get; set; }
        public long RewardGem { get; set; }
        public long RewardOrb { get; set; }
        public long RewardPowerStone { get; set; }
        public int RewardTowerId { get; set; }
        public int RewardTowerPiece { get; set; }
    }
}
