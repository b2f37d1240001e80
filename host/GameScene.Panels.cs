using System.Collections.Generic;
using System.Linq;
using MTD.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Host
{
    public static partial class GameScene
    {
        /// <summary>
        /// The stores' product row (a text that is a button), which the skills menu and the
        /// collections use for their rows too, and the gacha stars of the tower panels.
        /// </summary>
        static partial void WirePanels(ViewManager viewManager, GameObject prefabs)
        {
            var productRow = Child<Text>(prefabs, "ProductPrefab");
            productRow.gameObject.AddComponent<Button>();
            viewManager.StorePanelView.ProductPrefab = productRow;
            viewManager.CurrencyStorePanelView.ProductPrefab = productRow;
            viewManager.PlayerSkillPanelView.SkillPrefab = productRow;
            viewManager.TowerCollectionPanelView.TowerPrefab = productRow;
            viewManager.EnemyCollectionPanelView.EnemyPrefab = productRow;

            List<Image> Stars(Component view) => Enumerable.Range(1, 3).Select(i => Child<Image>(view.gameObject, "ImageStar" + i)).ToList();
            viewManager.EarnTowerOverlayView.ImageStarList = Stars(viewManager.EarnTowerOverlayView);
            viewManager.TowerDetailPanelView.ImageStarList = Stars(viewManager.TowerDetailPanelView);
        }
    }
}
