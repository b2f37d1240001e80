namespace MTD.Business
{
    public class Map
    {
        public int MapId { get; set; }
        public int MapGroupId { get; set; }

        /// <summary>Normal, Insane, Element or MasterChallenge.</summary>
        public string MapType { get; set; }

        /// <summary>Normal or Hard.</summary>
        public string MapLevel { get; set; }

        /// <summary>"Map": UnlockMapId is the map to complete first; "TowerCount": the number of towers to own.</summary>
        public string UnlockType { get; set; }
        public int UnlockMapId { get; set; }
        public bool NeedEnergy { get; set; }
        public int BossEnemyId { get; set; }
        public int RewardTowerId { get; set; }
    }
}
