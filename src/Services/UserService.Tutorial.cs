using System.Linq;
using MTD.Business;
using MTD.Models;

namespace MTD.Services
{
    public partial class UserService
    {
        /// <summary>
        /// The tutorial is marked finished and its step tracked. The next tutorial in sequence
        /// starts if it belongs to the current wave; when none starts, the wave held for the
        /// tutorial goes on, which also writes the save.
        /// </summary>
        public void FinishTutorial(string tutorialName)
        {
            UserTutorial userTutorial = GetUserTutorial(tutorialName);
            userTutorial.ActionType = "Finished";
            UserTutorialDao.Save(userTutorial);
            TapjoyService.TrackEvent(TapjoyEvent.TutorialStep, userTutorial.Tutorial.Sequence, 0);

            Tutorial nextTutorial = TutorialList.FirstOrDefault(x => x.Sequence > userTutorial.Tutorial.Sequence);
            if (nextTutorial == null || !CheckStartTutorial(nextTutorial.TutorialName))
            {
                UpdateGameAction("WaveActive");
            }
        }
    }
}
