/*
 * Health of the obstacle in one map slot, keyed by Slot. Changes to Health pass through
 * BaseEntity's Set.
 */
using SQLite;

namespace MTD.Business
{
    public class UserObstacle : BaseEntity
    {
        private int _health;

        [PrimaryKey]
        public int Slot { get; set; }

        /// <summary>0 means broken.</summary>
        public int Health { get => _health; set => Set(ref _health, value); }

        [Ignore]
        public Obstacle Obstacle { get; set; }
    }
}
