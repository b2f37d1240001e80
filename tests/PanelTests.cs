/*
 * Checks the game's panels on a played save, each test built on Game.Played(cheat: false) inside a
 * using block. Tests act through game.Do with text commands ("call <View> <Method>", "show",
 * "key") or by calling game.User and game.ViewManager directly. They then assert on user data, on
 * which panels are showing and on the text dump that "show" returns. game.Run lets seconds of play
 * pass, which is what drives timed reveals, NPC timeouts and countdowns. The helpers Come,
 * MasterWave and Play put the user into the action, map and wave a panel expects, and some tests
 * switch AdAvailable off on the resolved ads service to take the no-ad path.
 */
using System.Linq;
using Melsatra;
using Melsatra.AdsService;
using MTD.Views;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace MTD.Tests
{
    public class PanelTests
    {
        /// <summary>An NPC comes between waves, as CompleteWave calls him; the battle's MapView shows his panel.</summary>
        private static void Come(Game game, System.Action come, BasePanelView panel)
        {
            // WaitForNpc is set before come runs, so the NPC arrives in the same state
            // CompleteWave leaves the game in; the caller then only has to check that its panel
            // opened.
            game.User.UpdateGameAction("WaitForNpc");
            come();
            Assert.True(panel.IsShowing());
        }

        /// <summary>A master challenge wave starts with its selection, an NPC.</summary>
        private static System.Action MasterWave(Game game, int wave)
        {
            // The wave start is returned unrun so that Come can set WaitForNpc first. In the tests
            // below, wave 1 brings the tower choice, wave 2 the master bonusman and wave 3 the
            // power-up choice.
            return () =>
            {
                game.User.UserData.CurrentWave = wave;
                game.User.StartMasterWaveWithSelection();
            };
        }

        /// <summary>
        /// Sets up a running wave: map first, then wave, then WaveActive, so the HUD's lose and
        /// complete buttons act on a wave in play. The tests use map 3 as the insane map, 5 and 6
        /// as element maps and 7 as the master challenge.
        /// </summary>
        private static void Play(Game game, int mapId, int wave)
        {
            game.User.SelectMap(mapId);
            game.User.UserData.CurrentWave = wave;
            game.User.UpdateGameAction("WaveActive");
        }

        [Fact]
        public void LoseAndFinishPanelsFollowTheMapType()
        {
            using (var game = Game.Played(cheat: false))
            {
                var vm = game.ViewManager;
                var data = game.User.UserData;
                // The first retry is paid with an ad, gives the retry bonus and starts the free
                // retry cooldown; the next one costs 10 gems.
                game.Do("call HUDView OnLoseWaveButtonClick");
                // The lose panel shows the wave that was lost, wave 1 of the played save.
                Assert.Contains("WaveText: 1", game.Do("show"));
                game.Do("call LoseWavePanelView OnTryAgainButtonClick");
                game.Do("call TryAgainPanelView OnRetryButtonClick");
                Assert.False(vm.LoseWavePanelView.IsShowing() || vm.TryAgainPanelView.IsShowing());
                Assert.Equal("TowerSetup", data.ActionType);
                // 300 is the free-retry cooldown in seconds; the timer test below counts it down
                // by 2 over 2 seconds.
                Assert.Equal(300, data.FreeRetryRemainTime);
                // The retry bonus is a DamageBuff lasting 3 waves.
                Assert.Equal(3, game.User.GetUserBonus("DamageBuff").RemainWave);
                // The retry left the game in TowerSetup, so the wave is made active again before
                // the second loss.
                game.User.UpdateGameAction("WaveActive");
                game.Do("call HUDView OnLoseWaveButtonClick");
                game.Do("call LoseWavePanelView OnTryAgainButtonClick");
                game.Do("call TryAgainPanelView OnRetryButtonClick");
                // With the cooldown running, the second retry is not free: a balance of 40 gems
                // reflects the 10-gem charge.
                Assert.Equal(40, data.UserGem);

                // The time warp goes one wave back.
                Play(game, 1, 3);
                game.Do("call HUDView OnLoseWaveButtonClick");
                game.Do("call LoseWavePanelView OnTimeWarpButtonClick");
                // From wave 3 the time warp panel offers wave 2, one back, and confirming moves
                // there in TowerSetup.
                Assert.Contains("WaveText: 2", game.Do("show"));
                game.Do("call TimeWarpPanelView OnConfirmButtonClick");
                Assert.Equal(2, data.CurrentWave);
                Assert.Equal("TowerSetup", data.ActionType);

                Play(game, 2, 3);
                // Completing wave 3 of map 2 finishes the map, so the finish panel shows instead
                // of a next wave.
                game.Do("call HUDView OnCompleteWaveButtonClick");
                Assert.Contains("[FinishMapPanelView]", game.Do("show"));
                game.Do("call FinishMapPanelView OnContinueButtonClick");
                Assert.True(vm.NewSelectMapPanelView.IsShowing());
                // Picking a map on the select panel also closes the finish panel behind it.
                vm.NewSelectMapPanelView.SelectMap(1);
                Assert.False(vm.FinishMapPanelView.IsShowing());

                // An insane map gives its reward tower the first time it is finished only.
                for (int finish = 1; finish <= 2; finish++)
                {
                    Play(game, 3, 3);
                    game.Do("call HUDView OnCompleteWaveButtonClick");
                    // Only the first pass shows the earn-tower overlay; on the second, tower 3 is
                    // already owned and stays owned.
                    Assert.Equal(finish == 1, vm.EarnTowerOverlayView.IsShowing());
                    Assert.True(game.User.GetUserTowerGroupByTowerId(3).IsOwned);
                    // Both are closed by hand so the next pass starts with no panel up.
                    vm.EarnTowerOverlayView.Close();
                    vm.FinishMapPanelView.Close();
                }

                // Element map: 9000 damage on Normal is rank A, worth 30 power stones.
                Play(game, 5, 3);
                // TotalDamage is set before completing, since the rank and the power-stone reward
                // come from it.
                data.TotalDamage = 9000;
                game.Do("call HUDView OnCompleteWaveButtonClick");
                Assert.Equal(30, data.UserPowerStone);
                string shown = game.Do("show");
                Assert.Contains("[FinishElementMapPanelView]", shown);
                Assert.Contains("RankText: A", shown);
                Assert.Contains("RewardText: 30", shown);
                vm.FinishElementMapPanelView.Close();

                // A loss on element map 6 at wave 2 with 500 damage is ranked C on the element
                // lose panel.
                Play(game, 6, 2);
                data.TotalDamage = 500;
                game.Do("call HUDView OnLoseWaveButtonClick");
                Assert.Contains("RankText: C", game.Do("show"));
                vm.LoseElementWavePanelView.Close();

                // Master challenge: a loss at wave 3 counts the rewards of waves 1 and 2.
                Play(game, 7, 3);
                game.Do("call HUDView OnLoseWaveButtonClick");
                Assert.Contains("RewardText: 3", game.Do("show"));
                vm.LoseMasterWavePanelView.Close();
                // Finishing wave 3 counts wave 3 too, so the master finish panel shows 6 where the
                // loss at the same wave showed 3.
                Play(game, 7, 3);
                game.Do("call HUDView OnCompleteWaveButtonClick");
                shown = game.Do("show");
                Assert.Contains("[FinishMasterMapPanelView]", shown);
                Assert.Contains("RewardText: 6", shown);
            }
        }

        [Fact]
        public void GachaPullsRevealTheTowersOrOpenTheStore()
        {
            using (var game = Game.Played(cheat: false))
            {
                var vm = game.ViewManager;
                game.Do("call HUDView OnGachaButtonClick");
                // Opening the gacha panel stops the game clock.
                Assert.Equal(0f, Time.timeScale);
                game.Do("call TowerGachaPanelView OnOrbGachaButtonClick");
                // The orb pull leaves 20 orbs and gives tower 1, Archer, at gacha level 1.
                Assert.Equal(20, game.User.UserData.UserOrb);
                Assert.Equal(1, game.User.GetUserTower(1).GachaLevel);
                Assert.Contains("TowerNameText: Archer", game.Do("show"));
                // While the reveal animation runs the skip button is up; skipping hides it and
                // puts up the confirm button, which closes the overlay.
                Assert.True(vm.EarnTowerOverlayView.SkipButton.isActiveAndEnabled);
                game.Do("call EarnTowerOverlayView OnSkipAnimation");
                Assert.False(vm.EarnTowerOverlayView.SkipButton.isActiveAndEnabled);
                Assert.True(vm.EarnTowerOverlayView.ConfirmButton.gameObject.activeSelf);
                game.Do("call EarnTowerOverlayView OnConfirmButtonClick");
                Assert.False(vm.EarnTowerOverlayView.IsShowing());

                // 20 orbs do not pay the rare pull (30): the orb store opens with what was needed.
                game.Do("call TowerGachaPanelView OnOrbGachaRareButtonClick");
                string shown = game.Do("show");
                Assert.Contains("NeedAmountText: 30", shown);
                Assert.Contains("mtd.orb.100: $0.99", shown);
                vm.CurrencyStorePanelView.Close();

                // The gem pull reveals by itself in a second; confirming closes the overlay, and
                // a new tower that fits a free slot goes to the tower edit mode.
                game.Do("call TowerGachaPanelView OnGemGachaEpicButtonClick");
                // The epic gem pull spends every gem the save holds.
                Assert.Equal(0, game.User.UserData.UserGem);
                // 1.5 seconds is past the one-second reveal, so the confirm button has faded fully
                // in.
                game.Run(1.5f);
                Assert.Equal(1f, vm.EarnTowerOverlayView.ConfirmButton.alpha);
                game.Do("call EarnTowerOverlayView OnConfirmButtonClick");
                game.Do("call TowerGachaPanelView OnCloseButtonClick");
                Assert.False(vm.TowerGachaPanelView.IsShowing());
                Assert.True(vm.IsEditMode);
            }
        }

        [Fact]
        public void SalesmanSellsRejectsAndTimesOut()
        {
            using (var game = Game.Played(cheat: false))
            {
                var vm = game.ViewManager;
                var salesman = game.User.UserSalesman;
                // 10000 coins are added so the buy below can pay whatever CostAmount he asks.
                game.User.EarnCoin(10000);
                // His first visit offers the seller bundle, once.
                System.Action come = () => game.User.UpdateSalesmanAction("Come");
                Come(game, come, vm.SalesmanBundlePanelView);
                Assert.Contains("PriceText: $2.99", game.Do("show"));
                game.Do("call SalesmanBundlePanelView OnRejectButtonClick");
                // Rejecting the bundle sends him into Cooldown and closes it; his next visit
                // brings the normal panel.
                Assert.Equal("Cooldown", salesman.ActionType);
                Assert.False(vm.SalesmanBundlePanelView.IsShowing());

                Come(game, come, vm.SalesmanPanelView);
                long coin = game.User.UserData.UserCoin;
                // Gems and orbs are summed so the check below holds whichever of the two he pays
                // in.
                long gemAndOrb = game.User.UserData.UserGem + game.User.UserData.UserOrb;
                game.Do("call SalesmanPanelView OnBuyButtonClick");
                Assert.Equal(coin - salesman.CostAmount, game.User.UserData.UserCoin);
                Assert.Equal(gemAndOrb + salesman.ReceiveAmount, game.User.UserData.UserGem + game.User.UserData.UserOrb);
                game.Do("call EarnPanelView OnConfirmButtonClick");
                // The earn panel is confirmed and half a second passes before both panels are
                // checked closed.
                game.Run(0.5f);
                Assert.False(vm.SalesmanPanelView.IsShowing() || vm.EarnPanelView.IsShowing());

                Come(game, come, vm.SalesmanPanelView);
                game.Do("call SalesmanPanelView OnRejectButtonClick");
                game.Run(0.5f);
                Assert.Equal("Cooldown", salesman.ActionType);
                Assert.False(vm.SalesmanPanelView.IsShowing());

                Come(game, come, vm.SalesmanPanelView);
                // Left alone he is still there after 29 seconds and gone by 30.5, so his stay ends
                // between the two.
                game.Run(29f);
                Assert.Equal("Come", salesman.ActionType);
                game.Run(1.5f);
                Assert.Equal("Cooldown", salesman.ActionType);
                Assert.False(vm.SalesmanPanelView.IsShowing());
            }
        }

        [Fact]
        public void BonusmanGivesHisBonusForAnAd()
        {
            using (var game = Game.Played(cheat: false))
            {
                var vm = game.ViewManager;
                var bonusman = game.User.UserBonusman;
                // Shows the bonusman, then overrides his bonus with the named type at its base
                // amount; Init redraws the panel so the shown text matches the override.
                void ComeWith(string bonusType)
                {
                    Come(game, () => game.User.UpdateBonusmanAction("Come"), vm.BonusmanPanelView);
                    bonusman.Bonus = game.User.BonusList.First(x => x.BonusType == bonusType);
                    bonusman.Amount = bonusman.Bonus.BaseAmount;
                    vm.BonusmanPanelView.Init();
                }

                ComeWith("Gem");
                Assert.Contains("BonusAmountText: x3", game.Do("show"));
                game.Do("call BonusmanPanelView OnWatchButtonClick");
                // The Gem bonus shown as x3 is paid at once after the ad; the panel closes and he
                // goes into Cooldown.
                Assert.Equal(53, game.User.UserData.UserGem);
                Assert.True(bonusman.AdsWatched);
                Assert.Equal("Cooldown", bonusman.ActionType);
                Assert.False(vm.BonusmanPanelView.IsShowing());

                ComeWith("EarnCoinBuff");
                Assert.Contains("BonusAmountText: Coins x2", game.Do("show"));
                game.Do("call BonusmanPanelView OnWatchButtonClick");
                // A buff bonus is paid as a buff lasting 3 waves, not as currency.
                Assert.Equal(3, game.User.GetUserBonus("EarnCoinBuff").RemainWave);

                // Without an ad only the notice shows; rejecting sends him away sadly.
                ((AdsService)SC.Resolve<IAdsService>()).AdAvailable = false;
                ComeWith("Orb");
                game.Do("call BonusmanPanelView OnWatchButtonClick");
                Assert.True(vm.NoAdsPanelView.IsShowing());
                game.Do("call NoAdsPanelView OnConfirmButtonClick");
                game.Do("call BonusmanPanelView OnRejectButtonClick");
                Assert.Equal("Cooldown", bonusman.ActionType);
                // The orb balance is the one expected with the Orb bonus unpaid.
                Assert.Equal(30, game.User.UserData.UserOrb);
            }
        }

        [Fact]
        public void MasterBonusmanUpgradesASkillForAnAd()
        {
            using (var game = Game.Played(cheat: false))
            {
                var vm = game.ViewManager;
                // Sums the levels of player skills with id 23 and up, so an upgrade of any one of
                // them raises the total by one.
                int Levels() => game.User.UserPlayerSkillList.Where(x => x.PlayerSkillId >= 23).Sum(x => x.Level);
                var view = vm.MasterBonusmanPanelView;
                game.User.SelectMap(7);
                int levels = Levels();
                Come(game, MasterWave(game, 2), view);
                game.Do("call MasterBonusmanPanelView OnBtnWatchVideoClick");
                // A second of play passes before the upgrade and the return to WaveActive are
                // checked.
                game.Run(1f);
                Assert.Equal(levels + 1, Levels());
                Assert.False(view.IsShowing());
                Assert.Equal("WaveActive", game.User.UserData.ActionType);

                // The ad is gone by the time the player taps.
                Come(game, MasterWave(game, 2), view);
                ((AdsService)SC.Resolve<IAdsService>()).AdAvailable = false;
                game.Do("call MasterBonusmanPanelView OnBtnWatchVideoClick");
                Assert.True(vm.NoAdsPanelView.IsShowing());
                // No ad means no upgrade: the total stays where the first upgrade left it.
                Assert.Equal(levels + 1, Levels());
            }
        }

        [Fact]
        public void SelectBuffOrTowerPicksATowerOrAPowerUp()
        {
            using (var game = Game.Played(cheat: false))
            {
                var vm = game.ViewManager;
                var view = vm.SelectBuffOrTowerView;
                game.User.AddTowerPiece(game.User.GetUserTowerGroupByTowerId(1), 5);
                game.User.AddTowerPiece(game.User.GetUserTowerGroupByTowerId(3), 5);
                game.User.SelectMap(7);
                Come(game, MasterWave(game, 1), view);
                Assert.Contains("TextTitle: Choose your monster", game.Do("show"));
                // The card's info opens the tower's details, without an upgrade.
                game.Do("call SelectBuffOrTowerElementView OnBtnInfoClick");
                // Opened from the card, the detail panel hides its upgrade button.
                Assert.False(vm.TowerDetailPanelView.UpgradeButton.activeSelf);
                vm.TowerDetailPanelView.Close();
                game.Do("call SelectBuffOrTowerElementView OnBtnChooseClick");
                game.Run(0.5f);
                Assert.False(view.IsShowing());
                // Choosing a card sets the master challenge's selected tower.
                Assert.NotNull(game.User.SelectedMasterChallengeUserTower);

                // 100 master coins pay for the wave 3 power-up; the balance is below 100 once it
                // is confirmed.
                game.User.EarnMasterCoin(100);
                Come(game, MasterWave(game, 3), view);
                Assert.Contains("TextTitle: Choose your power-up", game.Do("show"));
                game.Do("call SelectBuffOrTowerElementView OnBtnConfirmClick");
                game.Run(0.5f);
                Assert.False(view.IsShowing());
                Assert.True(game.User.UserData.UserMasterCoin < 100);
                // Confirming the power-up also leaves the salesman in Cooldown.
                Assert.Equal("Cooldown", game.User.UserSalesman.ActionType);
            }
        }

        [Fact]
        public void UnpaidPurchasesShowTheFailureAlert()
        {
            using (var game = Game.Played(cheat: false))
            {
                var vm = game.ViewManager;
                vm.ToggleShow(vm.StorePanelView);
                Assert.Contains("mtd.speed: $1.99", game.Do("show"));
                // No paid purchase is set up here, unlike the next test, so buying mtd.speed ends
                // in the failure alert.
                game.Do("call StorePanelView OnBuyButtonClick mtd.speed");
                Assert.Contains("MessageText: Purchase failed.", game.Do("show"));
                // The store leaves its purchasing state after the failure.
                Assert.False(vm.StorePanelView.IsPurchasing);
                // A tap outside does not close it; only its own button does.
                game.Do("call AlertPanelView OnCloseButtonClick");
                Assert.True(vm.AlertPanelView.IsShowing());
                game.Do("call AlertPanelView OnConfirmButtonClick");
                // The failed product grants nothing: game speed stays off.
                Assert.False(game.User.UserStats.EnabledGameSpeed);
            }
        }

        [Fact]
        public void PaidPurchasesGrantCurrencyAndBundle()
        {
            using (var game = Game.Played(cheat: false))
            {
                var vm = game.ViewManager;
                // 2 matches the two purchases below: bundle 301 and the 550-gem pack.
                Store.PaidPurchases = 2;
                game.Do("call HUDView OnBundleButtonClick");
                // The bundle's countdown is shown in days, hours and minutes, just under three
                // days here.
                Assert.Contains("RemainTimeText: 2d 23h 59m", game.Do("show"));
                game.Do("call StoreProductBundlePanelView OnBuyButtonClick");
                Assert.True(game.User.GetUserStoreProductBundle(301).Purchased);
                // Bundle 301 brings the gems to 150 and tower 3 to gacha level 1, then closes with
                // a success alert.
                Assert.Equal(150, game.User.UserData.UserGem);
                Assert.Equal(1, game.User.GetUserTower(3).GachaLevel);
                Assert.False(vm.StoreProductBundlePanelView.IsShowing());
                Assert.Contains("MessageText: Purchase complete!", game.Do("show"));
                game.Do("call AlertPanelView OnCloseButtonClick");

                vm.CurrencyStorePanelView.Show(true);
                vm.CurrencyStorePanelView.Init("Gem", 20);
                game.Do("call CurrencyStorePanelView OnBuyButtonClick mtd.gem.550");
                // 550 gems on top of the bundle's 150 gives 700.
                Assert.Equal(700, game.User.UserData.UserGem);
                Assert.Contains("RewardAmountText: x550", game.Do("show"));
                game.Do("call EarnPanelView OnConfirmButtonClick");
                Assert.False(vm.EarnPanelView.IsShowing() || vm.CurrencyStorePanelView.IsShowing());
                // Confirming the earn panel closes both panels without paying the 550 again.
                Assert.Equal(700, game.User.UserData.UserGem);
            }
        }

        [Fact]
        public void TowerDetailShowsDescriptionsStarsAndUpgrades()
        {
            using (var game = Game.Played(cheat: false))
            {
                var vm = game.ViewManager;
                // Skill descriptions put their numbers in color tags: skill 5 deals 50 damage
                // every 20s.
                Assert.Equal("A meteor deals <color=#00ACB6>50</color> damage every <color=#00ACB6>20s</color>.",
                    vm.GetPlayerSkillDescription(game.User.GetUserPlayerSkill(5)));
                var utg = game.User.GetUserTowerGroupByTowerId(3);
                game.User.AddTowerPiece(utg, 15);
                vm.TowerDetailPanelView.Show(true);
                vm.TowerDetailPanelView.Init(utg, true);
                string shown = game.Do("show");
                Assert.Contains("AttackDescriptionText: Deals <color=#1ED1D8>20</color> damage every <color=#1ED1D8>1s</color>.", shown);
                Assert.Contains("SkillNameText: Skill: Frost Mage Skill", shown);
                Assert.Contains("SkillDescriptionText: Skill deals <color=#1ED1D8>3000%</color> for <color=#1ED1D8>2.4s</color> every <color=#1ED1D8>5s</color>.", shown);
                // Tower and enemy sprites are found by id under the names tower_<id> and
                // enemy_<id>.
                Assert.Equal("tower_3", vm.TowerDetailPanelView.TowerImage.sprite.name);
                Assert.Equal("enemy_5", vm.GetEnemySprite(5).name);
                var stars = vm.TowerDetailPanelView.ImageStarList;
                // Two of the three stars show for the tower's gacha level; level 6 lights all
                // three, and the third then takes the silver skill icon.
                Assert.Equal(new[] { true, true, false }, stars.Select(x => x.gameObject.activeSelf));
                vm.UpdateGachaLevelStarList(6, stars);
                Assert.Equal(new[] { true, true, true }, stars.Select(x => x.gameObject.activeSelf));
                Assert.Same(vm.UIAtlas.GetSprite("icon_skill_silver"), stars[2].sprite);

                game.Do("call TowerDetailPanelView OnUpgradeButtonClick");
                // The upgrade raises the group to level 2 and leaves 300 coins.
                Assert.Equal(2, utg.Level);
                Assert.Equal(300, game.User.UserData.UserCoin);
            }
        }

        [Fact]
        public void UpdateManagerCountsTheTimersDownWhilePaused()
        {
            using (var game = Game.Played(cheat: false))
            {
                var data = game.User.UserData;
                // The game is paused, yet the timers below still count down as play time runs.
                game.ViewManager.PauseGame();
                game.User.UseEnergy();
                game.User.UseEnergy();
                // Two energy are used, and the refill timer is cut to 2 seconds so one refill
                // falls inside the run.
                data.EnergyRemainTime = 2;
                game.User.RefreshFreeRetryCooldown();
                int bundleTime = game.User.GetUserStoreProductBundle(301).RemainTime;
                game.Run(2.1f);
                // After 2.1 seconds one energy is back and the refill timer restarts at 600, while
                // the free-retry cooldown (300 to 298) and the bundle's time each lose 2 whole
                // seconds.
                Assert.Equal(4, data.UserEnergy);
                Assert.Equal(600, data.EnergyRemainTime);
                Assert.Equal(298, data.FreeRetryRemainTime);
                Assert.Equal(bundleTime - 2, game.User.GetUserStoreProductBundle(301).RemainTime);

                // With 1 second left, the second refill brings energy to 5, and the timer then
                // stays at 0 instead of restarting.
                data.EnergyRemainTime = 1;
                game.Run(1f);
                Assert.Equal(5, data.UserEnergy);
                Assert.Equal(0, data.EnergyRemainTime);
            }
        }
    }
}
