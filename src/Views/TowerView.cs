using System.Collections.Generic;
using System.Linq;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The tower of one slot. It hits the first enemy in its range every 1 / speed seconds, unless
    /// stunned or frozen; a critical hit does double damage. Enemy skills slow or stop it for
    /// their duration.
    /// </summary>
    public class TowerView : BaseUIView
    {
        public Image TowerImage;

        public UserTowerSlot UserTowerSlot { get; set; }
        public List<Debuff> DebuffList { get; } = new List<Debuff>();

        private float _attackTime;

        public void Refresh()
        {
            TowerImage.gameObject.SetActive(UserTowerSlot.UserTowerGroup != null);
            if (UserTowerSlot.UserTowerGroup != null)
            {
                TowerImage.sprite = ViewManager.GetTowerSprite(UserTowerSlot.UserTowerGroup);
            }
        }

        /// <summary>
        /// The freeze and stun skills stop the tower; the slow skills lower its speed by Amount
        /// (0.3 is 30 % slower).
        /// </summary>
        public void TakeEnemySkill(EnemySkill enemySkill)
        {
            string skillType = enemySkill.EnemySkillType;
            DebuffList.Add(new Debuff
            {
                DebuffType = skillType.Contains("Freeze") ? DebuffType.Freeze : skillType.Contains("Stun") ? DebuffType.Stun : DebuffType.Speed,
                Amount = enemySkill.Amount,
                Duration = enemySkill.Duration
            });
        }

        private void Update()
        {
            DebuffList.ForEach(x => x.Duration -= Time.deltaTime);
            DebuffList.RemoveAll(x => x.Duration <= 0f);
            _attackTime -= Time.deltaTime;

            UserTowerGroup userTowerGroup = UserTowerSlot.UserTowerGroup;
            if (userTowerGroup == null || !userTowerGroup.CurrentUserTower.Tower.CanAttack() || _attackTime > 0f
                || DebuffList.Exists(x => x.DebuffType == DebuffType.Stun || x.DebuffType == DebuffType.Freeze))
            {
                return;
            }

            Tower tower = userTowerGroup.CurrentUserTower.Tower;
            EnemyView enemyView = ViewManager.MapView.EnemyViewList.FirstOrDefault(x => Vector3.Distance(x.transform.position, transform.position) <= tower.Range);
            if (enemyView == null)
            {
                return;
            }

            long damage = UserService.GetUserTowerAttack(UserTowerSlot, tower.Element);
            if (UserService.IsCritical(UserTowerSlot))
            {
                damage *= 2;
            }
            UserService.UserData.TotalDamage += damage;
            enemyView.TakeDamage(damage);

            float speed = DebuffList.Where(x => x.DebuffType == DebuffType.Speed).Aggregate(UserService.GetUserTowerSpeed(UserTowerSlot), (s, x) => s * (1f - x.Amount));
            _attackTime = 1f / speed;
        }
    }
}
