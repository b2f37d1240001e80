/*
 * Settings for one wave of one map: whether the salesman appears, and the orb reward for a first
 * clear.
 */
namespace MTD.Business
{
    public class WaveConfig
    {
        public int MapId { get; set; }
        public int Wave { get; set; }
        public bool SalesmanAppear { get; set; }
        public long FirstClearEarnOrb { get; set; }
    }
}
