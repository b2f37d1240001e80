/*
 * A data row holding a player skill's id, icon and unlock wave.
 */
namespace MTD.Business
{
    public class PlayerSkill
    {
        public int PlayerSkillId { get; set; }
        public string Icon { get; set; }
        public int UnlockWave { get; set; }
    }
}
