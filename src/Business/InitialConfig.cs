/*
 * A data row holding the initial coin, gem and orb amounts.
 */
namespace MTD.Business
{
    public class InitialConfig
    {
        public long InitialCoin { get; set; }
        public long InitialGem { get; set; }
        public long InitialOrb { get; set; }
    }
}
