/*
 * A data row per mode and ranking, with its minimum score and power-stone reward.
 */
namespace MTD.Business
{
    public class RankConfig
    {
        public string Mode { get; set; }
        public string Ranking { get; set; }
        public long ScoreMin { get; set; }
        public long RewardPowerStone { get; set; }
    }
}
