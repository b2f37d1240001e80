/*
 * Powerup settings for one wave of one map. Powerup and BanList are kept as plain strings.
 */
namespace MTD.Business
{
    public class WavePowerups
    {
        public int MapId { get; set; }
        public int Wave { get; set; }
        public string Powerup { get; set; }
        public int WaveReward { get; set; }
        public string BanList { get; set; }
    }
}
