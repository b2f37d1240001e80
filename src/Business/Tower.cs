namespace MTD.Business
{
    public class Tower
    {
        public int TowerId { get; set; }
        public int TowerGroup { get; set; }
        public int EvolutionLevel { get; set; }

        /// <summary>Evolution stones needed to evolve into this tower.</summary>
        public long EvolutionStoneRequire { get; set; }

        /// <summary>Attack, Buff or AttBuff.</summary>
        public string TowerType { get; set; }
        public string Rarity { get; set; }
        public string Element { get; set; }
        public string GrowthType { get; set; }

        /// <summary>Skill or SkillDuration: what the gacha level multiplier raises.</summary>
        public string GachaLevelBonusType { get; set; }
        public bool IgnorePowerStone { get; set; }
        public float Range { get; set; }

        public bool CanAttack()
        {
            return TowerType != "Buff";
        }
    }
}
