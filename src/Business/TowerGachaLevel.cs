/*
 * One gacha level of a rarity: its piece count, and its normal and skill multipliers.
 */
namespace MTD.Business
{
    public class TowerGachaLevel
    {
        public string Rarity { get; set; }
        public int GachaLevel { get; set; }
        public int PieceCount { get; set; }
        public float NormalMultiplier { get; set; }
        public float SkillMultiplier { get; set; }
    }
}
