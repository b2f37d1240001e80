using MTD.Managers;
using MTD.Views;
using UnityEngine;

namespace MTD.Host
{
    public static partial class GameScene
    {
        /// <summary>
        /// The map: the path runs straight down from (0, 400) to (0, -400), 20 s for the first
        /// enemy; the three obstacles stand on it at y 100, -100 and -250; the six tower slots
        /// stand in pairs beside it at y 300, 150 and 0. The enemy, tower, obstacle and player
        /// prefabs, and the enemy shots with their impact effects (a skill shot needs a renderer).
        /// </summary>
        static partial void WireBattle(ViewManager viewManager, GameObject prefabs)
        {
            var map = viewManager.MapView;
            map.PathPoints = new[] { new Vector3(0, 400), new Vector3(0, -400) };
            map.ObstaclePositions = new[] { new Vector3(0, 100), new Vector3(0, -100), new Vector3(0, -250) };
            map.PlayerPosition = new Vector3(0, -450);

            var enemy = Child<EnemyView>(prefabs, "EnemyPrefab");
            enemy.AttackPrefab = Child<EnemyAttack>(prefabs, "AttackPrefab").gameObject;
            var skill = Child<EnemySkillEffect>(prefabs, "SkillPrefab");
            skill.gameObject.AddComponent<SpriteRenderer>();
            enemy.SkillPrefab = skill.gameObject;
            map.EnemyPrefab = enemy.gameObject;
            map.ObstaclePrefab = Child<ObstacleView>(prefabs, "ObstaclePrefab").gameObject;
            map.PlayerPrefab = Child<PlayerView>(prefabs, "PlayerPrefab").gameObject;

            var towerList = viewManager.TowerListView;
            towerList.TowerPrefab = Child<TowerView>(prefabs, "TowerPrefab").gameObject;
            towerList.SlotPositions = new[]
            {
                new Vector3(-100, 300), new Vector3(100, 300), new Vector3(-100, 150),
                new Vector3(100, 150), new Vector3(-100, 0), new Vector3(100, 0)
            };
        }
    }
}
