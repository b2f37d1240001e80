/*
 * A data row holding a rate of one rate type for one map.
 */
namespace MTD.Business
{
    public class UltraEnemyRate
    {
        public int RateType { get; set; }
        public int MapId { get; set; }
        public float Rate { get; set; }
    }
}
