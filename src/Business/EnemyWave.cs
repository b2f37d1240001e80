namespace MTD.Business
{
    /// <summary>
    /// Enemies of one kind in one wave of a map, with what each of them drops.
    /// </summary>
    public class EnemyWave
    {
        public int MapId { get; set; }
        public int Wave { get; set; }
        public int EnemyId { get; set; }

        /// <summary>Normal, Hero, Special or Summon.</summary>
        public string EnemyType { get; set; }
        public int Count { get; set; }
        public long Health { get; set; }

        /// <summary>The EnemyId of the enemy that summons these; 0 for none.</summary>
        public int SummonerId { get; set; }
        public int CoinDropAmount { get; set; }
        public float OrbDropChance { get; set; }
        public int OrbDropAmount { get; set; }
        public float GemDropChance { get; set; }
        public float EvoGemDropChance { get; set; }
        public int PowerStoneDrop { get; set; }

        /// <summary>Ultra stones of the running event that the enemy brings when caught.</summary>
        public int UltraStoneDrop { get; set; }
    }
}
