/*
 * Each test starts a played game with cheats on, grants resources or unlocks through the user
 * service, and drives main-menu panels with "call" commands. Results are read from the "show" text
 * dump, from the user's live objects and, in one case, from the rows saved to the database.
 */
using System.Linq;
using MTD.Models;
using Xunit;

namespace MTD.Tests
{
    /// <summary>The main menu's skills, tower collection and enemy collection, played by their taps.</summary>
    public class CollectionTests
    {
        [Fact]
        public void SkillsMenuUpgradesASkillUntilTheCoinsRunOut()
        {
            using (var game = Game.Played())
            {
                game.Do("call MainMenuView OnPlayerSkillButtonClick");
                string shown = game.Do("show");
                // The played game starts with 500 coins, so buying one 200-coin level leaves the
                // 300 that CoinText shows below.
                Assert.Contains("2: Fire Mastery, Lv. 0: 200 coins", shown);
                // A skill locked by wave shows its unlock wave in place of a price while the game
                // is still on wave 1.
                Assert.Contains("8: Elemental Mastery, Lv. 0: unlocks at wave 5", shown);
                Assert.DoesNotContain("Fire Count", shown);

                // The second level costs 400 of the 300 coins left, so the rule refuses it.
                game.Do("call PlayerSkillPanelView OnUpgradeButtonClick 2");
                game.Do("call PlayerSkillPanelView OnUpgradeButtonClick 2");
                shown = game.Do("show");
                Assert.Contains("2: Fire Mastery, Lv. 1: 400 coins", shown);
                Assert.Contains("CoinText: 300", shown);
            }
        }

        [Fact]
        public void TowerCollectionOpensATowerToUpgradeStepAndEvolve()
        {
            using (var game = Game.Played())
            {
                // The group object is kept so that its Level and MasterLevel can be read live
                // after the clicks.
                var utg = game.User.GetUserTowerGroup(1);
                // Pieces, master coins and evolution stones are granted first, so the upgrade,
                // master upgrade and evolve buttons have something to spend.
                game.User.AddTowerPiece(utg, 5);
                game.User.AddTowerPiece(game.User.GetUserTowerGroup(4), 5);
                game.User.EarnMasterCoin(40);
                game.User.EarnEvolutionStone(10);
                game.Do("call MainMenuView OnTowerCollectionButtonClick");
                // The New! mark is on the row before the tower is opened; after the detail view it
                // is gone, as the row that ends right after 1★ shows.
                Assert.Contains("1: Archer, 1★ New!", game.Do("show"));

                game.Do("call TowerCollectionPanelView OnTowerButtonClick 1");
                game.Do("call TowerDetailPanelView OnUpgradeButtonClick");
                // The saves made when the game goes to the background hold the bought master level.
                game.Do("call GameController OnApplicationPause true");
                game.Do("call TowerDetailPanelView OnMasterUpgradeButtonClick");
                Assert.Equal(2, utg.Level);
                Assert.Equal(2, utg.CurrentUserTower.MasterLevel);
                game.Do("call GameController OnApplicationPause true");
                // The second pause saves again, and the database row for tower 1 then holds master
                // level 2.
                Assert.Equal(2, UserTowerDao.GetAll().First(x => x.TowerId == 1).MasterLevel);
                game.Do("call TowerDetailPanelView OnNextButtonClick");
                string shown = game.Do("show");
                Assert.Contains("1: Archer, 1★\n", shown);
                Assert.Contains("TowerNameText: Drummer", shown);
                game.Do("call TowerDetailPanelView OnPrevButtonClick");
                game.Do("call TowerDetailPanelView OnEvolveButtonClick");
                shown = game.Do("show");
                // Evolving renames the same row, id 1, and opens the evolve overlay, which the
                // confirm closes.
                Assert.Contains("1: Ranger, 1★\n", shown);
                Assert.Contains("[EvolveTowerOverlayView]\n  TowerNameText: Ranger", shown);
                game.Do("call EvolveTowerOverlayView OnConfirmButtonClick");
                Assert.DoesNotContain("EvolveTowerOverlayView", game.Do("show"));
            }
        }

        [Fact]
        public void EnemyCollectionShowsTheMetEnemiesAndStepsThroughThem()
        {
            using (var game = Game.Played())
            {
                game.User.UnlockUserEnemy(game.User.GetUserEnemy(1));
                game.User.UnlockUserEnemy(game.User.GetUserEnemy(2));
                game.Do("call MainMenuView OnEnemyCollectionButtonClick");
                Assert.Contains("2: Bat New!", game.Do("show"));

                game.Do("call EnemyCollectionPanelView OnEnemyButtonClick 1");
                game.Do("call EnemyDetailPanelView OnNextButtonClick");
                string shown = game.Do("show");
                Assert.Contains("EnemyDescriptionText: Fast, but weak.", shown);
                // Both met enemies are listed in id order, and neither row keeps its New! mark
                // once the detail view has been opened.
                Assert.Contains("1: Slime\n  2: Bat\n", shown);
            }
        }
    }
}
