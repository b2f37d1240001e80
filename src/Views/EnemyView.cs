using System.Linq;
using MTD.Business;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// One enemy of a wave. It walks the map's path at its speed; an obstacle within Reach stops it
    /// and takes its shots until broken. Its skills fire at a tower, or at a rock, every cooldown.
    /// A killed enemy pays its drops.
    /// </summary>
    public class EnemyView : BaseUIView
    {
        public GameObject AttackPrefab;
        public GameObject SkillPrefab;
        public Image EnemyImage;
        public Image HealthBar;
        public float Reach = 50f;

        public EnemyWave EnemyWave { get; private set; }
        public Enemy Enemy { get; private set; }
        public long Health { get; private set; }
        public bool IsAtEnd { get { return _pathIndex == ViewManager.MapView.PathPoints.Length; } }

        private int _pathIndex = 1;
        private float _attackTime;
        private float[] _skillTimes;

        public void Init(EnemyWave enemyWave)
        {
            EnemyWave = enemyWave;
            Enemy = UserService.GetEnemy(enemyWave.EnemyId);
            Health = enemyWave.Health;
            _skillTimes = new float[Enemy.EnemySkillList.Count];
            EnemyImage.sprite = ViewManager.GetEnemySprite(enemyWave.EnemyId);
        }

        private void Update()
        {
            MapView mapView = ViewManager.MapView;
            for (int i = 0; i < _skillTimes.Length; i++)
            {
                EnemySkill enemySkill = Enemy.EnemySkillList[i];
                _skillTimes[i] += Time.deltaTime;
                Transform target = _skillTimes[i] >= enemySkill.Cooldown ? GetSkillTarget(enemySkill) : null;
                if (target != null)
                {
                    _skillTimes[i] = 0f;
                    Instantiate(SkillPrefab, transform.position, Quaternion.identity, mapView.transform).GetComponent<EnemySkillEffect>().Seek(target, enemySkill);
                }
            }

            ObstacleView obstacleView = mapView.ObstacleViewList.FirstOrDefault(x => !x.IsDead() && Vector3.Distance(x.transform.position, transform.position) <= Reach);
            if (obstacleView != null)
            {
                _attackTime -= Time.deltaTime;
                if (_attackTime <= 0f)
                {
                    _attackTime = 1f / Enemy.AttackSpeed;
                    Instantiate(AttackPrefab, transform.position, Quaternion.identity, mapView.transform).GetComponent<EnemyAttack>().Seek(obstacleView.transform, Enemy.Attack);
                }
            }
            else if (!IsAtEnd)
            {
                Vector3 point = mapView.PathPoints[_pathIndex];
                transform.position = Vector3.MoveTowards(transform.position, point, Enemy.Speed * Time.deltaTime);
                if (transform.position == point)
                {
                    _pathIndex++;
                }
            }
        }

        /// <summary>
        /// A targeted skill aims at a random tower standing in a slot, "DestroysVerticalRock" at the
        /// first obstacle still standing. Other skills have no target.
        /// </summary>
        private Transform GetSkillTarget(EnemySkill enemySkill)
        {
            if (UserService.IsTargetEnemySkill(enemySkill.EnemySkillType))
            {
                var towerViews = ViewManager.TowerListView.TowerViewList.Where(x => x.UserTowerSlot.UserTowerGroup != null).ToList();
                return towerViews.Count > 0 ? towerViews[Random.Range(0, towerViews.Count)].transform : null;
            }
            if (enemySkill.EnemySkillType == "DestroysVerticalRock")
            {
                return ViewManager.MapView.ObstacleViewList.FirstOrDefault(x => !x.IsDead())?.transform;
            }
            return null;
        }

        public void TakeDamage(long damage)
        {
            Health -= damage;
            HealthBar.fillAmount = (float)Health / EnemyWave.Health;
            if (Health <= 0)
            {
                Die();
            }
        }

        /// <summary>
        /// In a master challenge the evolution gems wait in the wave's loot until the wave is
        /// completed, like the coins that EnemyEarnCoin keeps there. A knome is caught for the
        /// event, with its ultra stones.
        /// </summary>
        private void Die()
        {
            UserService.EnemyEarnCoin(EnemyWave);
            UserService.EarnOrb(UserService.GetEnemyEarnOrb(EnemyWave));
            UserService.EarnGem(UserService.GetEnemyEarnGem(EnemyWave));
            if (UserService.CurrentMapType == "MasterChallenge")
            {
                UserService.UserData.TempEvoGemLootForWave += UserService.GetEnemyEarnEvoGem(EnemyWave);
            }
            else
            {
                UserService.EarnEvolutionStone(UserService.GetEnemyEarnEvoGem(EnemyWave));
            }
            UserService.EarnPowerStone(UserService.GetEnemyEarnPowerStone(EnemyWave));
            UserService.UpdateEnemyKillCount(1);
            UserService.UnlockUserEnemy(UserService.GetUserEnemy(EnemyWave.EnemyId));
            if (EnemyWave.EnemyType == "Hero")
            {
                UserService.UpdateHeroEnemyCollectCount(EnemyWave);
            }
            else if (EnemyWave.EnemyType == "Special")
            {
                UserService.UpdateSpecialEnemyCollectCount(EnemyWave);
            }
            else if (EnemyWave.EnemyType == "Knome")
            {
                UserService.UpdateUltraStoneAndCaught(ServerEventService.EventId, EnemyWave.UltraStoneDrop, 1);
            }

            ViewManager.MapView.EnemyViewList.Remove(this);
            Destroy(gameObject);
        }
    }
}
