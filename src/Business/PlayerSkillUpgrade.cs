/*
 * One level of a player skill: its upgrade currency and cost, and its amount, duration and
 * cooldown at that level.
 */
namespace MTD.Business
{
    public class PlayerSkillUpgrade
    {
        public int PlayerSkillId { get; set; }
        public int Level { get; set; }
        public string UpgradeCurrencyType { get; set; }
        public long UpgradeCurrencyAmount { get; set; }
        public float Amount { get; set; }
        public float Duration { get; set; }
        public float CooldownTime { get; set; }
    }
}
