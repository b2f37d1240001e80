namespace MTD.Business
{
    public class Achievement
    {
        public int AchievementId { get; set; }
        public string AchievementType { get; set; }
        public long Amount { get; set; }
    }
}
