/*
 * A plain data row for an achievement: its id, type and amount, and the currency type and amount
 * of its reward.
 */
namespace MTD.Business
{
    public class Achievement
    {
        public int AchievementId { get; set; }
        public string AchievementType { get; set; }
        public long Amount { get; set; }
        public string RewardCurrencyType { get; set; }
        public long RewardAmount { get; set; }
    }
}
