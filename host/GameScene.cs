using System.Linq;
using MTD.Controllers;
using MTD.Managers;
using MTD.Views;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Host
{
    /// <summary>
    /// The scene Unity would load: a root with the start component and ViewManager on the UI canvas
    /// (the views are wired under it), the cameras, the prefabs that the map panels instantiate, and
    /// the panels inactive until shown.
    /// </summary>
    public static partial class GameScene
    {
        public static GameObject Build(bool enableCheat)
        {
            var mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
            mainCamera.AddComponent<Camera>();
            var uiCamera = new GameObject("UI Camera") { tag = "UICamera" };
            uiCamera.AddComponent<Camera>();

            // Prefabs live under an inactive root, so they never run themselves.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            var root = new GameObject("Game");
            root.SetActive(false);
            root.AddComponent<Canvas>();
            root.AddComponent<GraphicRaycaster>();
            var viewManager = root.AddComponent<ViewManager>();
            root.AddComponent<GameController>().EnableCheat = enableCheat;

            // First-commit panels that ViewManager does not hold.
            var selectMapPanel = Child<SelectMapPanelView>(root, "SelectMapPanelView");
            Child<PauseGamePanelView>(root, "PauseGamePanelView");

            var newSelectMap = viewManager.NewSelectMapPanelView;
            newSelectMap.NewSelectMapElementGrid = VerticalGrid(newSelectMap.NewSelectMapElementGrid);
            newSelectMap.NewSelectMapClassicPrefab = Child<NewSelectMapClassicElementView>(prefabs, "NewSelectMapClassicPrefab").gameObject;
            newSelectMap.NewSelectMapAdvPrefab = Child<NewSelectMapAdvElementView>(prefabs, "NewSelectMapAdvPrefab").gameObject;

            selectMapPanel.SelectMapElementGrid = VerticalGrid(selectMapPanel.SelectMapElementGrid);
            selectMapPanel.SelectMapElementPrefab = Child<SelectMapElementView>(prefabs, "SelectMapElementPrefab").gameObject;
            selectMapPanel.SelectInsaneMapElementPrefab = Child<SelectInsaneMapElementView>(prefabs, "SelectInsaneMapElementPrefab").gameObject;
            selectMapPanel.SelectElementMapElementPrefab = Child<SelectElementsMapElementView>(prefabs, "SelectElementMapElementPrefab").gameObject;

            foreach (var card in new[] { viewManager.SelectBuffOrTowerView.LeftElementView, viewManager.SelectBuffOrTowerView.RightElementView })
            {
                card.ImageStar = Enumerable.Range(1, 3).Select(i => Child<Image>(card.gameObject, "ImageStar" + i)).ToArray();
            }

            // The HUD's labels sit in the buttons and containers they belong to, so hiding one
            // hides its label.
            var hud = viewManager.HUDView;
            Nest(hud.CurrentWaveButton, hud.CurrentWaveBg, hud.CurrentWaveText);
            Nest(hud.DamageBuffContainer, hud.DamageBuffText);
            Nest(hud.EarnCoinBuffContainer, hud.EarnCoinBuffText);
            Nest(hud.BundleButton, hud.BundleIcon, hud.BundleRotateBg.transform, hud.BundleRemainTimeText);
            Nest(hud.GameSpeedButton, hud.GameSpeedText, hud.GameSpeed1.transform, hud.GameSpeed2.transform);
            Nest(hud.AutoButton, hud.AutoText);
            Nest(hud.EventRemainTimeBg.transform, hud.EventRemainTimeText);
            Nest(hud.BtnEvent.transform, hud.EventRemainTimeBg.transform);
            Nest(hud.PowerStoneContainer.transform, hud.PowerStoneText);
            Nest(hud.DamageButton.transform, hud.DamageBg, hud.CurrentDamageText);
            Nest(hud.WaveProgressButton, hud.WaveProgressText);
            Nest(hud.GachaButton, hud.GachaNotice.transform);

            // Components that the views look up on their wired objects.
            viewManager.HUDView.CurrentWaveButton.gameObject.AddComponent<ButtonScale>();
            viewManager.HUDView.GameSpeedButton.gameObject.AddComponent<ShakeObject>().enabled = false;
            viewManager.HUDView.BtnEvent.AddComponent<Image>();
            viewManager.SalesmanPanelView.BuyCurrencyText.gameObject.AddComponent<Outline>();

            WireBattle(viewManager, prefabs);
            WirePanels(viewManager, prefabs);
            WireTutorial(viewManager, prefabs);

            // Every view under the root waits, inactive, until something shows it.
            foreach (Transform child in root.transform)
            {
                if (child.GetComponent<BaseUIView>() != null)
                {
                    child.gameObject.SetActive(false);
                }
            }

            root.SetActive(true);
            return root;
        }

        // What each part of the game adds to the scene: its prefabs, and the components its views
        // look up on their wired objects.
        static partial void WireBattle(ViewManager viewManager, GameObject prefabs);
        static partial void WirePanels(ViewManager viewManager, GameObject prefabs);
        static partial void WireTutorial(ViewManager viewManager, GameObject prefabs);

        /// <summary>A list grid is a vertical layout, which the wiring cannot tell from its field type.</summary>
        private static LayoutGroup VerticalGrid(LayoutGroup wired)
        {
            var parent = wired.transform.parent.gameObject;
            string name = wired.name;
            Object.DestroyImmediate(wired.gameObject);
            return Child<VerticalLayoutGroup>(parent, name);
        }

        private static void Nest(Component parent, params Component[] children)
        {
            foreach (var child in children)
            {
                child.transform.SetParent(parent.transform, false);
            }
        }

        internal static T Child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }
    }
}
