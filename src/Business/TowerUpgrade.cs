/*
 * One level of a growth type's upgrades: its cost in the upgrade currency and in master coin, and
 * its attack, speed, critical chance and buff.
 */
namespace MTD.Business
{
    public class TowerUpgrade
    {
        public string GrowthType { get; set; }
        public int Level { get; set; }
        public string UpgradeCurrencyType { get; set; }
        public long UpgradeCurrencyAmount { get; set; }
        public long MasterCoinAmount { get; set; }
        public long Attack { get; set; }
        public float Speed { get; set; }
        public float CriticalChance { get; set; }
        public float Buff { get; set; }
    }
}
