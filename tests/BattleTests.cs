/*
 * Plays battle waves end to end in a headless Game built with cheats on, then checks the user data
 * and the views. Start builds the game, optionally picks a map and a starting wave, draws towers
 * and assigns them, initialises the tower list and skips the tutorials. RunUntil then advances
 * time in 0.1 s steps until a condition holds or a time budget runs out. Each test disposes its
 * Game through a using block. Some tests pass beforeStart to change data before the game starts,
 * either by deleting a wave's powerups row or by writing an event file into the directory passed
 * to the callback.
 */
using System;
using System.IO;
using System.Linq;
using MTD.Services;
using Xunit;

namespace MTD.Tests
{
    /// <summary>
    /// Waves played through the battle views: tower 1 (the first gacha draw) stands in slot 1, the
    /// tutorials are skipped (which restores the obstacles and starts the wave), then time runs.
    /// </summary>
    public class BattleTests
    {
        private static Game Start(int towerCount = 1, int mapId = 1, int wave = 1, Action<string> beforeStart = null)
        {
            var game = new Game(cheat: true, beforeStart: beforeStart);
            if (mapId != 1)
            {
                game.User.SelectMap(mapId);
            }
            // The wave is written straight into the user data before the tutorials are skipped,
            // and skipping them starts that wave.
            game.User.UserData.CurrentWave = wave;
            // Each pass draws one piece and assigns its tower group to the first slot, so
            // towerCount 0 leaves every slot empty and all towers go to the same slot.
            for (int i = 0; i < towerCount; i++)
            {
                var tower = game.User.GachaTowerPiece("Orb", 0, "Common")[0].UserTower;
                game.User.AssignTower(game.User.GetUserTowerGroupByTowerId(tower.TowerId), game.User.UserTowerSlotList[0]);
            }
            // This runs after the towers are assigned, and the freeze test reads the first tower
            // view it holds.
            game.ViewManager.TowerListView.Init();
            game.Do("call HUDView OnSkipTutorialButtonClick");
            return game;
        }

        /// <summary>
        /// The condition is checked before each step and once more after the loop. With 10 seconds
        /// this makes about 100 steps, and the final assertion fails the test if the condition
        /// never held.
        /// </summary>
        private static void RunUntil(Game game, Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds && !done(); t += 0.1f)
            {
                game.Run(0.1f);
            }
            Assert.True(done());
        }

        [Fact]
        public void NormalWaveIsPlayedToItsCompletion()
        {
            using (var game = Start())
            {
                RunUntil(game, () => game.User.UserData.CurrentWave == 2, 10f);

                // Three enemies of 20 health, one shot each, 5 coins each.
                Assert.Equal(3, game.User.UserStats.EnemyKillCount);
                // 15 is 3 enemies × 5 coins. The damage check uses >= 60 (3 × 20) so that damage
                // above the enemies' health still passes.
                Assert.Equal(game.User.InitialConfig.InitialCoin + 15, game.User.UserData.UserCoin);
                Assert.True(game.User.UserData.TotalDamage >= 60);
                Assert.True(game.User.GetUserEnemy(1).IsUnlocked);
                Assert.Equal(1, game.User.GetUserWave(1, 1).CompleteCount);
                Assert.Equal(1, game.User.GetUserMap(1).WaveRecord);
                Assert.Equal("WaveActive", game.User.UserData.ActionType);

                // WaveActive again sends the next wave.
                game.Run(0.5f);
                Assert.NotEmpty(game.ViewManager.MapView.EnemyViewList);
                Assert.Contains("CurrentWaveText: 2", game.Do("show"));
            }
        }

        [Fact]
        public void WaveIsLostWhenAnEnemyGetsThroughAndRetried()
        {
            using (var game = Start(towerCount: 0))
            {
                // With no tower and every obstacle at 0 health, nothing stops the enemies, so the
                // wave ends in WaveLose.
                game.User.UserObstacleList.ForEach(x => game.User.SetUserObstacleHealth(x, 0));
                RunUntil(game, () => game.User.UserData.ActionType == "WaveLose", 25f);
                Assert.Empty(game.ViewManager.MapView.EnemyViewList);

                // Both calls happen before time runs again, and half a second is then enough for
                // the retried wave's enemies to appear.
                game.User.Retry(1);
                game.User.UpdateGameAction("WaveActive");
                game.Run(0.5f);
                Assert.NotEmpty(game.ViewManager.MapView.EnemyViewList);
            }
        }

        [Fact]
        public void EnemyShotsBreakAnObstacle()
        {
            using (var game = Start(towerCount: 0))
            {
                var obstacles = game.ViewManager.MapView.ObstacleViewList;
                Assert.Equal(100, obstacles[0].UserObstacle.Health);

                // The enemies stop in front of the first obstacle after 6 s and shoot it down.
                RunUntil(game, () => obstacles[0].IsDead(), 20f);
                // The second obstacle still has its full 150 health, and the wave goes on after
                // the first one falls.
                Assert.Equal(150, obstacles[1].UserObstacle.Health);
                Assert.Equal("WaveActive", game.User.UserData.ActionType);
            }
        }

        [Fact]
        public void EnemySkillFreezesATowerForItsDuration()
        {
            // Wave 5 brings enemy 4, whose skill freezes a tower for 3 s.
            using (var game = Start(wave: 5))
            {
                var tower = game.ViewManager.TowerListView.TowerViewList[0];
                RunUntil(game, () => tower.DebuffList.Any(x => x.DebuffType == DebuffType.Freeze), 20f);
                long damage = game.User.UserData.TotalDamage;
                // 2.8 s stays inside the 3 s freeze, so no damage is dealt. The next 0.4 s brings
                // the total to 3.2 s, past the end of the freeze.
                game.Run(2.8f);
                Assert.Equal(damage, game.User.UserData.TotalDamage);

                game.Run(0.4f);
                Assert.Empty(tower.DebuffList);
                game.Run(1f);
                Assert.True(game.User.UserData.TotalDamage > damage);
            }
        }

        [Fact]
        public void MasterChallengeWaveBanksItsCoinsAtTheEnd()
        {
            using (var game = Start(mapId: 7))
            {
                RunUntil(game, () => game.User.UserData.TempMasterCoinForWave > 0, 5f);
                Assert.Equal(0, game.User.UserData.UserMasterCoin);

                // Four enemies of 3 coins and a hero of 10, banked when the wave completes; the
                // bonusman then comes before wave 2.
                RunUntil(game, () => game.User.UserData.CurrentWave == 2, 20f);
                // 22 = 4 enemies × 3 coins + 10 for the hero.
                Assert.Equal(22, game.User.UserData.UserMasterCoin);
                Assert.Equal(0, game.User.UserData.TempMasterCoinForWave);
                Assert.Equal(1, game.User.GetUserWave(7, 1).HeroEnemyCollectCount);
                Assert.True(game.ViewManager.MasterBonusmanPanelView.IsShowing());
            }

            // A wave that has no powerups entry banks its coins as well.
            using (var game = Start(mapId: 7, beforeStart: dir => WithoutWavePowerups(7, 1)))
            {
                // This game gets 25 s instead of 20 and must bank the same 22 coins.
                RunUntil(game, () => game.User.UserData.CurrentWave == 2, 25f);
                Assert.Equal(22, game.User.UserData.UserMasterCoin);
            }
        }

        private static void WithoutWavePowerups(int mapId, int wave)
        {
            var database = new MTDSQLiteDatabaseService();
            database.Open();
            database.Connection.Execute("DELETE FROM WavePowerups WHERE MapId = ? AND Wave = ?", mapId, wave);
            database.Close();
        }

        [Fact]
        public void ForcedKnomeComesOnlyWhileAnEventRunsAndIsCaught()
        {
            // The cheat forces the knome into the next wave, wave 2; without an event none comes.
            using (var game = Start())
            {
                game.Do("call HUDView OnForceKnomesButtonClick");
                RunUntil(game, () => game.User.UserData.CurrentWave == 3, 40f);
                // Without event.txt no event runs, so after two waves the event's catch count is
                // still 0.
                Assert.Equal(0, game.User.GetUserEvent(1).KnomesCaught);
            }

            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The window opened 60 s ago and closes an hour from now, so the game starts inside
            // it.
            string eventText = "EventId=1\nTowerId=7\nStartTime=" + (now - 60) + "\nEndTime=" + (now + 3600);
            using (var game = Start(beforeStart: path => File.WriteAllText(Path.Combine(path, "event.txt"), eventText)))
            {
                game.Do("call HUDView OnForceKnomesButtonClick");
                RunUntil(game, () => game.User.GetUserEvent(1).KnomesCaught == 1, 40f);
                Assert.Equal(3, game.User.GetUserEvent(1).UltraStoneEarn);
                Assert.False(game.User.CheatForceKnomes);

                // The event panel opens after its how-to on first use.
                game.Do("call HUDView OnBtnEventClick");
                game.Do("call SpEventHowPanelView OnCloseButtonClick");
                Assert.Contains("KnomesCaughtText: 1", game.Do("show"));
            }
        }
    }
}
