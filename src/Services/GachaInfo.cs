/*
 * Carries the result of one gacha pull: the tower, a piece count, a currency reward and a level-up
 * flag.
 */
using MTD.Business;

namespace MTD.Services
{
    public class GachaInfo
    {
        public GachaInfo()
        {
        }

        public UserTower UserTower { get; set; }

        public int PieceCount { get; set; }

        public string RewardCurrencyType { get; set; }

        public long RewardCurrencyAmount { get; set; }

        public bool IsGachaLevelUp { get; set; }
    }
}
