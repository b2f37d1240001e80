/*
 * One enemy skill, tied to an enemy by EnemyId, with its amount, duration and cooldown.
 */
namespace MTD.Business
{
    public class EnemySkill
    {
        public int EnemyId { get; set; }
        public string EnemySkillType { get; set; }
        public float Amount { get; set; }
        public float Duration { get; set; }
        public float Cooldown { get; set; }
    }
}
