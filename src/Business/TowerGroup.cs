/*
 * Holds one group's towers keyed by evolution level, and SortedDictionary keeps them in ascending
 * order. AddTower replaces any tower already at that level.
 */
using System.Collections.Generic;
using System.Linq;

namespace MTD.Business
{
    /// <summary>
    /// The towers one tower evolves through, by evolution level.
    /// </summary>
    public class TowerGroup
    {
        public TowerGroup(int towerGroupId)
        {
            TowerGroupId = towerGroupId;
        }

        public int TowerGroupId { get; private set; }

        public SortedDictionary<int, Tower> TowerDict { get; } = new SortedDictionary<int, Tower>();

        /// <summary>
        /// This is the rarity of the lowest-level tower; First throws InvalidOperationException
        /// while the group is empty.
        /// </summary>
        public string Rarity
        {
            get { return TowerDict.Values.First().Rarity; }
        }

        public void AddTower(Tower tower)
        {
            TowerDict[tower.EvolutionLevel] = tower;
        }
    }
}
