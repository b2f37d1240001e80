using System.Linq;
using Melsatra;
using MTD.Business;
using UnityEngine;

namespace MTD.Views
{
    /// <summary>
    /// Holds the bubble of the started tutorial as its only child, so that the back key can tell
    /// that a tutorial is showing. It follows the state of every tutorial.
    /// </summary>
    public class TutorialListView : BaseUIView
    {
        public TutorialBubbleView TutorialBubblePrefab;

        /// <summary>
        /// A tutorial started before the last quit shows its bubble again.
        /// </summary>
        public void Init()
        {
            Subscribe();
            foreach (UserTutorial userTutorial in UserService.UserTutorialDict.Values.Where(x => x.ActionType == "Started"))
            {
                UpdateTutorial(userTutorial);
            }
        }

        public void Subscribe()
        {
            foreach (UserTutorial userTutorial in UserService.UserTutorialDict.Values)
            {
                AddDisposable(PropertyWeakSubscription.Subscribe(userTutorial, () => userTutorial.ActionType, () => UpdateTutorial(userTutorial)));
            }
        }

        /// <summary>
        /// The shown bubble goes, and a started tutorial gets its own. The HUD and the menu then
        /// show the buttons that the tutorials allow, and time stops or runs again with them.
        /// </summary>
        public void UpdateTutorial(UserTutorial userTutorial)
        {
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }
            if (userTutorial.ActionType == "Started")
            {
                Instantiate(TutorialBubblePrefab, transform).Init(userTutorial);
            }

            ViewManager.HUDView.OnTutorialUpdate();
            ViewManager.MainMenuView.OnTutorialUpdate();
            ViewManager.CheckResumeGame();
        }
    }
}
