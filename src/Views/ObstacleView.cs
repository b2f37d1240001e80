using DG.Tweening;
using Melsatra;
using MTD.Business;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// An obstacle on the enemies' path. It follows its UserObstacle's Health, so every change of
    /// it shows, whoever makes it: the rock is gone at 0 and the bar shows what is left.
    /// </summary>
    public class ObstacleView : BaseUIView
    {
        public Image ObstacleImage;
        public Image HealthBar;

        public UserObstacle UserObstacle { get; set; }

        public void Init(UserObstacle userObstacle)
        {
            UserObstacle = userObstacle;
            AddDisposable(PropertyWeakSubscription.Subscribe(UserObstacle, () => UserObstacle.Health, OnHealthChanged));
            OnHealthChanged();
        }

        public bool IsDead()
        {
            return UserObstacle.Health == 0;
        }

        public void TakeDamage(int damage)
        {
            int health = Mathf.Max(0, UserObstacle.Health - damage);
            UserService.SetUserObstacleHealth(UserObstacle, health);
            if (health == 0)
            {
                UserService.RemoveUserObstacle(UserObstacle);
            }
        }

        /// <summary>
        /// Back to full health; with animate the rock grows back in.
        /// </summary>
        public void TriggerRestoreObstacle(bool animate)
        {
            UserService.SetUserObstacleHealth(UserObstacle, UserObstacle.Obstacle.Health);
            if (animate)
            {
                transform.localScale = Vector3.zero;
                transform.DOScale(1f, 0.3f);
            }
        }

        private void OnHealthChanged()
        {
            ObstacleImage.gameObject.SetActive(!IsDead());
            HealthBar.fillAmount = (float)UserObstacle.Health / UserObstacle.Obstacle.Health;
        }
    }
}
