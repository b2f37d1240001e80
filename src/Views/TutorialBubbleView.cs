using MTD.Business;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The bubble of one started tutorial, with its text from UIText (the tutorial name followed
    /// by "Text"). One tap finishes the tutorial.
    /// </summary>
    public class TutorialBubbleView : BaseUIView
    {
        public Text BubbleText;

        private UserTutorial _userTutorial;

        public void Init(UserTutorial userTutorial)
        {
            _userTutorial = userTutorial;
            BubbleText.text = UserService.GetUIText(userTutorial.TutorialName + "Text");
        }

        /// <summary>
        /// After "Wave3LikeBubble" the intro is gone and the player takes its place, as the skip
        /// button does it.
        /// </summary>
        public void OnBubbleClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.FinishTutorial(_userTutorial.TutorialName);

            if (_userTutorial.TutorialName == "Wave3LikeBubble")
            {
                Destroy(ViewManager.IntroPanelView.gameObject);
                if (ViewManager.MapView.PlayerView == null)
                {
                    ViewManager.MapView.SpawnPlayer();
                }
                SoundManager.PlayMusic("background_music");
            }
        }
    }
}
