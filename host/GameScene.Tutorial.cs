using MTD.Managers;
using MTD.Views;
using UnityEngine;

namespace MTD.Host
{
    public static partial class GameScene
    {
        /// <summary>The bubble that TutorialListView shows for a started tutorial.</summary>
        static partial void WireTutorial(ViewManager viewManager, GameObject prefabs)
        {
            viewManager.TutorialListView.TutorialBubblePrefab = Child<TutorialBubbleView>(prefabs, "TutorialBubblePrefab");
        }
    }
}
