using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The enemies met so far, in the order that the enemy detail steps through: each name with
    /// the new mark of an enemy not looked at yet.
    /// </summary>
    public class EnemyCollectionPanelView : BaseTogglePanelView
    {
        public Transform EnemyGrid;
        public Text EnemyPrefab;

        /// <summary>The waves unlock enemies between two visits, so the rows are made on each.</summary>
        private void OnEnable()
        {
            UpdateRows();
        }

        /// <summary>The enemy detail writes them again for each enemy it shows.</summary>
        public void UpdateRows()
        {
            ShowRows(EnemyGrid, EnemyPrefab, UserService.UserEnemyDict.Values.Where(x => x.IsUnlocked && x.Enemy.EnemyType != "Static").OrderBy(x => x.Enemy.Order), x => x.EnemyId, x => UserService.GetEnemyText("Name", x.EnemyId) + NewMark(x.IsNew), OnEnemyButtonClick);
        }

        public void OnEnemyButtonClick(int enemyId)
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.EnemyDetailPanelView.Show(true);
            ViewManager.EnemyDetailPanelView.Init(UserService.GetUserEnemy(enemyId));
        }
    }
}
