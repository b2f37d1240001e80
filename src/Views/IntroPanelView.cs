using System.Linq;
using UnityEngine;

namespace MTD.Views
{
    /// <summary>
    /// The intro of a new player. It plays for IntroTime seconds of unscaled time, held while the
    /// quit prompt is up, and then starts the first tutorial, so that the first wave can go. A game
    /// saved in the middle of a wave, with no tutorial to show, goes on with that wave instead. The
    /// object stays until "Wave3LikeBubble" is finished.
    /// </summary>
    public class IntroPanelView : BasePanelView
    {
        public float IntroTime = 3f;

        private float _remainTime;
        private bool _pause;

        public void Init()
        {
            _remainTime = IntroTime;
        }

        public void OnPause(bool pause)
        {
            _pause = pause;
        }

        private void Update()
        {
            if (!_pause && _remainTime > 0 && (_remainTime -= Time.unscaledDeltaTime) <= 0
                && !UserService.CheckStartTutorial("Wave1OrbButton") && UserService.UserData.ActionType == "WaitForStart"
                && !UserService.UserTutorialDict.Values.Any(x => x.ActionType == "Started"))
            {
                UserService.UpdateGameAction("WaveActive");
            }
        }
    }
}
