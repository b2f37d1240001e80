/*
 * Starts the game as the host would, on fresh and on existing data. The first launch builds
 * game.db in the game's DataPath. Relaunch plays a first game, quits it and hands its DataPath to
 * a new Game, which resumes from that save. beforeStart runs before the second game starts, which
 * lets a test set PlayerPrefs such as last_version, and Level writes a skill level through the DAO
 * so a later launch reads it.
 */
using System;
using System.IO;
using System.Linq;
using Melsatra;
using MTD.Managers;
using UnityEngine;
using Xunit;

namespace MTD.Tests
{
    /// <summary>
    /// The game as the host starts it: the first launch, the later launches on the same save, and
    /// the back key on the bare game.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// A first launch whose tutorial is skipped, changed by play, then quit; the next launch
        /// goes on from its save.
        /// </summary>
        private static Game Relaunch(Action<Game> play, Action<string> beforeStart = null)
        {
            // The path is kept outside the using block because the first game is disposed before
            // the second one is built on it.
            string dataPath;
            using (var first = Game.Played())
            {
                play(first);
                first.Quit();
                dataPath = first.DataPath;
            }
            return new Game(dataPath, beforeStart: beforeStart);
        }

        private static void Level(Game game, int playerSkillId, int level)
        {
            var skill = game.User.GetUserPlayerSkill(playerSkillId);
            skill.Level = level;
            MTD.Models.UserPlayerSkillDao.Save(skill);
        }

        [Fact]
        public void FirstLaunchCreatesTheSaveAndPlaysTheIntro()
        {
            using (var game = new Game())
            {
                var vm = game.ViewManager;
                Assert.True(File.Exists(Path.Combine(game.DataPath, "game.db")));
                Assert.Equal(game.User.InitialConfig.InitialGem, game.User.UserData.UserGem);
                Assert.Equal(game.User.InitialConfig.InitialCoin, game.User.UserData.UserCoin);
                Assert.False(vm.LoadingScreenView.IsShowing());
                Assert.True(vm.IntroPanelView.IsShowing());
                Assert.Equal("background_music_cutscene", SC.Resolve<SoundManager>().CurrentMusic);
                // The HUD shows the initial 50 gems.
                Assert.Contains("GemText: 50", game.Do("show"));
            }
        }

        [Fact]
        public void ALaterLaunchShowsWhatsNewAndRefundsSkillsOfAnOldVersionOnce()
        {
            long coins = 0, gems = 0;
            Game relaunched = null;
            // The whole relaunch runs inside Game.Logged, so the returned log covers both
            // launches.
            string log = Game.Logged(() => relaunched = Relaunch(first =>
            {
                Level(first, 7, 2);
                Level(first, 5, 1);
                coins = first.User.UserData.UserCoin;
                gems = first.User.UserData.UserGem;
            }, dir => PlayerPrefs.SetString("last_version", "1.1.0")));
            string dataPath;
            using (var game = relaunched)
            {
                var vm = game.ViewManager;
                Assert.True(vm.IntroPanelView == null);
                Assert.NotNull(vm.MapView.PlayerView);
                Assert.Equal("background_music", SC.Resolve<SoundManager>().CurrentMusic);
                Assert.True(vm.WhatsNewPanelView.IsShowing());
                Assert.Contains("save facebook in start game success", log);
                Assert.True(vm.AlertPanelView.IsShowing());
                Assert.Contains("300", game.Do("show"));
                // Skill 7 at level 2 is refunded: its level goes back to 0, and 300 coins and 10
                // gems are paid.
                Assert.Equal(coins + 300, game.User.UserData.UserCoin);
                Assert.Equal(gems + 10, game.User.UserData.UserGem);
                Assert.Equal(0, game.User.GetUserPlayerSkill(7).Level);
                // Skill 7 is raised and saved again so the next launch shows whether a second
                // refund happens.
                Level(game, 7, 2);
                game.Quit();
                dataPath = game.DataPath;
            }
            // The same version again: no refund.
            using (var game = new Game(dataPath))
            {
                // Launched without setting last_version, the game sees the same version: no alert,
                // and skill 7 keeps level 2.
                Assert.False(game.ViewManager.AlertPanelView.IsShowing());
                Assert.Equal(2, game.User.GetUserPlayerSkill(7).Level);
            }
        }

        [Fact]
        public void TheSavedActionIsTakenUpAgainOnLaunch()
        {
            // Each relaunch resumes the saved action: a lost wave brings its panel back, a
            // selected map resumes in tower setup with obstacles at full health, and a master map
            // waiting to start moves on to the NPC and shows the selection.
            using (var game = Relaunch(first => first.User.LoseWave()))
            {
                Assert.True(game.ViewManager.LoseWavePanelView.IsShowing());
            }

            using (var game = Relaunch(first => first.User.SelectMap(5)))
            {
                Assert.Equal("TowerSetup", game.ViewManager.MainMenuView.CurrentMenuType);
                Assert.True(game.User.UserObstacleList.All(x => x.Health == x.Obstacle.Health));
            }

            using (var game = Relaunch(first =>
            {
                first.User.SelectMap(7);
                first.User.UpdateGameAction("WaitForStart");
            }))
            {
                Assert.Equal("WaitForNpc", game.User.UserData.ActionType);
                Assert.True(game.ViewManager.SelectBuffOrTowerView.IsShowing());
            }
        }

        [Fact]
        public void TheBackKeyOpensAndClosesTheQuitPrompt()
        {
            using (var game = Relaunch(first => { }))
            {
                var vm = game.ViewManager;
                // The what's-new panel and edit mode are closed first, so no popup stands between
                // the back key and the quit prompt.
                game.Do("call WhatsNewPanelView OnCloseButtonClick");
                game.Do("call MainMenuView OnCloseEditButtonClick");
                Assert.False(vm.HavePanelPopup());
                game.Do("key Escape");
                Assert.True(vm.QuitGamePanelView.IsShowing());
                game.Do("key Escape");
                Assert.False(vm.QuitGamePanelView.IsShowing());
            }
        }
    }
}
