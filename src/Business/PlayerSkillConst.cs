namespace MTD.Business
{
    /// <summary>
    /// Player skill ids that change a tower's attack.
    /// </summary>
    public enum PlayerSkillConst
    {
        FIRE_SKILL = 2,
        ICE_SKILL = 4,
        LIGHTNING_SKILL = 6,
        ELEMENTAL_MASTERY = 8,
        MANY_BULLETS_HANDLE_GUN_SKILL = 10,
        TOWER_ATTACK_STATIC_SKILL = 12,
        MASTER_DAMAGE_BONUS = 27,
    }
}
