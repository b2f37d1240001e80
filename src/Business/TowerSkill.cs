/*
 * One tower skill, tied by TowerId, with its type, attack multiplier, amount, duration and speed.
 */
namespace MTD.Business
{
    public class TowerSkill
    {
        public int TowerId { get; set; }
        public string TowerSkillType { get; set; }
        public float AttackMultiplier { get; set; }
        public float Amount { get; set; }
        public float Duration { get; set; }
        public float Speed { get; set; }
    }
}
