/*
 * Plays a new player's game from a fresh save through the tutorial. Tests let time pass with Run,
 * click bubbles and buttons and press keys through Do, and read each tutorial's state from
 * UserTutorialDict and the shown bubbles from TutorialListView's children. Besides the tutorial
 * order, they check the time scale while each bubble shows, how the back key treats the quit
 * prompt during the intro, and what the skip button finishes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace MTD.Tests
{
    public class TutorialTests
    {
        [Fact]
        public void NewPlayerFollowsTheBubblesToTheNormalGame()
        {
            using (var game = new Game())
            {
                var hud = game.ViewManager.HUDView;
                // Four seconds pass before the first check, enough for the intro to reach
                // WaitForStart.
                game.Run(4f);
                Assert.True(hud.GachaButton.interactable);
                Assert.Equal("WaitForStart", game.User.UserData.ActionType);

                // Each shown tutorial with the time scale while it shows.
                var shown = new List<string>();
                // Wave 1 runs from launch; waves 2 and 3 start when the previous one is completed.
                for (int wave = 1; wave <= 3; wave++)
                {
                    if (wave > 1)
                    {
                        game.Do("call HUDView OnCompleteWaveButtonClick");
                    }
                    // Each bubble is a child of the tutorial list; bubbles are clicked until none
                    // are left.
                    while (game.ViewManager.TutorialListView.transform.childCount > 0)
                    {
                        // Exactly one tutorial is Started at a time, recorded here with the
                        // current time scale.
                        shown.Add(game.User.UserTutorialDict.Values.Single(x => x.ActionType == "Started").TutorialName + " " + Time.timeScale);
                        game.Do("call TutorialBubbleView OnBubbleClick");
                    }
                    Assert.Equal("WaveActive", game.User.UserData.ActionType);
                    Assert.Equal(wave, game.User.UserData.CurrentWave);
                }
                // The order the bubbles come in; a 0 marks the two wave 2 bubbles that stop the
                // game while they show.
                Assert.Equal(new[]
                {
                    "Wave1OrbButton 1", "Wave1LikeBubble 1", "Wave2Bubble 1", "Wave2ExclamationBubble 0",
                    "Wave2SkillCast 0", "Wave3Bubble 1", "Wave3OrbButton 1", "Wave3LikeBubble 1",
                }, shown);

                // A second after the last bubble the intro is gone and the HUD is fully shown and
                // usable.
                game.Run(1f);
                Assert.True(game.ViewManager.IntroPanelView == null);
                Assert.False(game.ViewManager.HavePanelPopup());
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal(1f, hud.GachaButton.alpha);
                Assert.True(hud.GachaButton.interactable);
                Assert.Equal(1f, hud.OtherUIContainer.alpha);
                Assert.True(hud.BundleButton.gameObject.activeSelf);
                Assert.True(hud.BtnFBInvite.activeSelf);
                Assert.False(hud.BtnEvent.activeSelf);
                Assert.False(hud.SkipTutorialButton.gameObject.activeSelf);
                // The upgrade-skill tutorial has not started yet; it comes at wave 11, as the skip
                // test shows.
                Assert.False(game.User.IsTutorialStarted("UpgradeSkillCoinBubble"));
            }
        }

        [Fact]
        public void BackKeyDuringTheTutorialOnlyTogglesTheQuitPrompt()
        {
            using (var game = new Game())
            {
                // Stands for the loading screen's close animation, which swallows the back key.
                game.ViewManager.LoadingScreenView.gameObject.SetActive(false);
                var quit = game.ViewManager.QuitGamePanelView;

                // The intro holds while the prompt is up.
                game.Do("key Escape");
                Assert.True(quit.IsShowing());
                // Five seconds with the prompt up do not start the first tutorial, where four
                // seconds without it do.
                game.Run(5f);
                Assert.False(game.User.IsTutorialStarted("Wave1OrbButton"));
                game.Do("key Escape");
                Assert.False(quit.IsShowing());
                game.Run(4f);
                Assert.True(game.User.IsTutorialStarted("Wave1OrbButton"));

                game.Do("key Escape");
                Assert.True(quit.IsShowing());
                game.Do("key Escape");
                Assert.False(quit.IsShowing());
                // Past the first bubble the back key still only toggles the prompt: the intro and
                // its one bubble stay.
                Assert.True(game.ViewManager.IntroPanelView.IsShowing());
                Assert.True(game.User.IsTutorialStarted("Wave1OrbButton"));
                Assert.Equal(1, game.ViewManager.TutorialListView.transform.childCount);
            }
        }

        [Fact]
        public void SkipButtonFinishesAllButTheUpgradeSkillTutorialAndStartsTheWave()
        {
            using (var game = new Game(cheat: true))
            {
                game.ViewManager.LoadingScreenView.gameObject.SetActive(false);
                game.Run(4f);
                game.Do("call HUDView OnSkipTutorialButtonClick");
                // Every tutorial is Finished except UpgradeSkillCoinBubble, which stays None.
                Assert.All(game.User.UserTutorialDict.Values,
                    x => Assert.Equal(x.TutorialName == "UpgradeSkillCoinBubble" ? "None" : "Finished", x.ActionType));
                Assert.Equal("WaveActive", game.User.UserData.ActionType);
                Assert.True(game.ViewManager.IntroPanelView == null);
                Assert.Equal(0, game.ViewManager.TutorialListView.transform.childCount);
                Assert.False(game.ViewManager.HUDView.SkipTutorialButton.gameObject.activeSelf);

                // Wave 11 still brings the upgrade-skill tutorial; with the intro gone, back only
                // toggles the quit prompt over its bubble. Without an ad no bonus character comes.
                ((Melsatra.AdsService.AdsService)Melsatra.SC.Resolve<Melsatra.AdsService.IAdsService>()).AdAvailable = false;
                // Two wave-progress clicks and one completion bring the game to wave 11, which
                // starts the upgrade-skill tutorial.
                game.Do("call HUDView OnWaveProgressButtonClick");
                game.Do("call HUDView OnWaveProgressButtonClick");
                game.Do("call HUDView OnCompleteWaveButtonClick");
                Assert.Equal(11, game.User.UserData.CurrentWave);
                Assert.True(game.User.IsTutorialStarted("UpgradeSkillCoinBubble"));
                var quit = game.ViewManager.QuitGamePanelView;
                game.Do("key Escape");
                Assert.True(quit.IsShowing());
                game.Do("key Escape");
                Assert.False(quit.IsShowing());
                Assert.False(game.ViewManager.HavePanelPopup());
                // Clicking its bubble finishes it and leaves the list empty.
                game.Do("call TutorialBubbleView OnBubbleClick");
                Assert.True(game.User.IsTutorialFinished("UpgradeSkillCoinBubble"));
                Assert.Equal(0, game.ViewManager.TutorialListView.transform.childCount);
            }
        }
    }
}
