/*
 * Exercises the rules object that a new Game exposes through its User property, with a fresh Game
 * per test inside a using block so no state carries over between tests. Each test casts that
 * property through Rules and then drives the object with currency, wave, map, tower, gacha, text
 * and logging calls. It checks the results on UserData, UserStats and the per-user lists. Several
 * tests write UserData fields directly to reach a state in one step. The last test opens the
 * game's SQLite file next to the running Game to see what a change to WaveActive writes.
 */
using System.IO;
using System.Linq;
using Melsatra;
using Melsatra.AdsService;
using MTD.Business;
using MTD.Services;
using Xunit;

namespace MTD.Tests
{
    /// <summary>
    /// The game rules of UserService, as the start builds it, on the game's own SQLite file.
    /// </summary>
    public class UserServiceTests
    {
        /// <summary>
        /// The cast throws InvalidCastException if User is any other implementation, which fails
        /// the calling test at once.
        /// </summary>
        private static UserService Rules(Game game)
        {
            return (UserService)game.User;
        }

        private static void FinishTutorials(UserService us)
        {
            // Only the values of UserTutorialDict change; every entry is set to Finished, so the
            // tutorials count as done before the waves run.
            foreach (var userTutorial in us.UserTutorialDict.Values)
            {
                userTutorial.ActionType = "Finished";
            }
        }

        [Fact]
        public void CurrenciesAreEarnedAndSpentAndANegativeAmountIsIgnored()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                foreach (var currency in new[] { "Coin", "Gem", "Orb", "PowerStone", "EvoGem", "MasterCoin" })
                {
                    // Finds the balance without a getter: the first x for which x + 1 can't be
                    // spent is the balance. For example, a balance of 50 first fails at 51, so x
                    // is 50. A balance of 100000 or more leaves no such x, and First throws.
                    long balance = Enumerable.Range(0, 100000).First(x => !us.CanSpendCurrency(currency, x + 1));
                    us.EarnCurrency(currency, 30);
                    us.SpendCurrency(currency, 10);
                    // The negative earn and spend must both leave the balance untouched, so after
                    // +30 and -10 it is exactly balance + 20, which the two asserts pin from both
                    // sides.
                    us.EarnCurrency(currency, -5);
                    us.SpendCurrency(currency, -5);
                    Assert.True(us.CanSpendCurrency(currency, balance + 20), currency);
                    Assert.False(us.CanSpendCurrency(currency, balance + 21), currency);
                }
                // An unknown currency name can't be spent, even for zero.
                Assert.False(us.CanSpendCurrency("Ruby", 0));
                Assert.False(us.CheckFirstLaunch());
            }
        }

        [Fact]
        public void AchievementProgressClampsRaisesTheRewardFlagAndRestartsWhenCollected()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                var completeWave = us.UserAchievementList.Single(x => x.Achievement.AchievementType == "CompleteWave");
                // The false flag after 3 needs the target to be above 3. After 5 more, Amount must
                // equal the target rather than 8, so any excess over the target is dropped.
                us.UpdateAchievementAmount("CompleteWave", 3);
                Assert.False(us.UserData.HasAchievementReward);
                us.UpdateAchievementAmount("CompleteWave", 5);
                Assert.Equal(completeWave.Achievement.Amount, completeWave.Amount);
                Assert.True(us.UserData.HasAchievementReward);
                Assert.True(us.CanCollectUserAchievementReward(completeWave));
                // Collecting restarts the count at 0 and lowers the reward flag.
                us.CollectUserAchievementReward(completeWave);
                Assert.Equal(0, completeWave.Amount);
                Assert.False(us.UserData.HasAchievementReward);
            }
        }

        [Fact]
        public void BonusesAreAddedCountedDownByCompletedWavesAndRemoved()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                us.AddUserBonus(us.BonusList.Single(x => x.BonusType == "DamageBuff"));
                us.AddUserBonus(us.BonusList.Single(x => x.BonusType == "EarnCoinBuff"));
                // Exact float comparisons: DamageBuff is expected to add 0.5 and EarnCoinBuff 1.
                Assert.Equal(0.5f, us.UserBonusDamage);
                Assert.Equal(1f, us.UserBonusEarnCoin);
                // Removing one bonus clears only its own value; the damage bonus stays for the
                // loop below.
                us.RemoveUserBonus(us.GetUserBonus("EarnCoinBuff"));
                Assert.Equal(0f, us.UserBonusEarnCoin);

                // The damage bonus must still be active before each of three waves and gone after
                // the third, so DamageBuff lasts exactly 3 completed waves, with RemainWave going
                // 3, 2, 1, 0.
                for (int wave = 1; wave <= 3; wave++)
                {
                    Assert.True(us.UserBonusDamage > 0);
                    // Each wave is put into WaveActive before CompleteWave, the same order the
                    // other wave tests use.
                    us.UpdateGameAction("WaveActive");
                    us.CompleteWave();
                }
                Assert.Equal(0, us.GetUserBonus("DamageBuff").RemainWave);
                Assert.Equal(0f, us.UserBonusDamage);
            }
        }

        [Fact]
        public void CompletingWavesRecordsThemAndTheLastOneFinishesTheMap()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                // Three completions finish the map, so map 3 is expected to have three waves, with
                // CurrentWave going 1, 2, 3 before each one.
                us.SelectMap(3);
                for (int wave = 1; wave <= 3; wave++)
                {
                    Assert.Equal(wave, us.UserData.CurrentWave);
                    us.UpdateGameAction("WaveActive");
                    // The record is checked while the wave is active, before it is completed, so
                    // WaveRecord ends at 3.
                    us.CheckUpdateWaveRecord();
                    us.CompleteWave();
                }
                Assert.Equal("FinishMap", us.UserData.ActionType);
                Assert.Equal(1, us.GetUserMap(3).CompleteCount);
                Assert.Equal(3, us.GetUserMap(3).WaveRecord);
                Assert.Equal(1, us.GetUserWave(3, 3).CompleteCount);
            }
        }

        [Fact]
        public void TheSalesmanHoldsHisWaveAndTheBonusmanComesOnlyWithAnAd()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                FinishTutorials(us);
                us.EnableGameSpeed();
                // The test jumps straight to wave 5; completing it is expected to bring the
                // salesman and hold the game in WaitForNpc.
                us.UserData.CurrentWave = 5;
                us.UpdateGameAction("WaveActive");
                us.CompleteWave();
                Assert.Equal("WaitForNpc", us.UserData.ActionType);
                Assert.Equal("Come", us.UserSalesman.ActionType);
                var offer = us.UserSalesman.SalesmanOffer;
                // ReceiveAmount is the cost divided by the conversion rate. For example, a cost of
                // 1200 at a rate of 100 gives 12.
                Assert.Equal(us.UserSalesman.CostAmount / offer.CoinConversionRate, us.UserSalesman.ReceiveAmount);
                // When the salesman leaves, the game goes back to WaveActive.
                us.UpdateSalesmanAction("Leave");
                Assert.Equal("WaveActive", us.UserData.ActionType);

                // Setting NextBonusmanWave to the current wave makes the next completion bring the
                // bonusman.
                us.UserData.NextBonusmanWave = us.UserData.CurrentWave;
                us.CompleteWave();
                Assert.Equal("Come", us.UserBonusman.ActionType);
                Assert.Equal("WaitForNpc", us.UserData.ActionType);
                us.UpdateBonusmanAction("Leave");

                ((AdsService)SC.Resolve<IAdsService>()).AdAvailable = false;
                // The ad service was just set to report no ad. With the bonusman then in Cooldown
                // and due at this wave, completing it must leave him in Cooldown and the game in
                // WaveActive, with no wait.
                us.UpdateBonusmanAction("Cooldown");
                us.UserData.NextBonusmanWave = us.UserData.CurrentWave;
                us.CompleteWave();
                Assert.Equal("Cooldown", us.UserBonusman.ActionType);
                Assert.Equal("WaveActive", us.UserData.ActionType);
            }
        }

        [Fact]
        public void ASalesmanOfferCostsWholeConversionsUpToItsMaximum()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                us.EnableGameSpeed();
                // Spending the whole balance and then earning 1234 gives a known coin total for
                // the cost check.
                us.SpendCoin(us.UserData.UserCoin);
                us.EarnCoin(1234);
                Assert.True(us.UpdateSalesmanAction("Come"));
                var offer = us.UserSalesman.SalesmanOffer;
                Assert.False(offer.EventOnly);
                // The cost is the coins rounded down to whole conversions, capped at MaxCoinCost.
                // For example, at a rate of 100 with a maximum of 1000, 1234 / 100 * 100 = 1200,
                // and min(1000, 1200) gives 1000.
                Assert.Equal(System.Math.Min(offer.MaxCoinCost, 1234 / offer.CoinConversionRate * offer.CoinConversionRate), us.UserSalesman.CostAmount);

                us.SpendCoin(us.UserData.UserCoin);
                // From Cooldown, with no coins, Come must return false and leave the state
                // unchanged.
                us.UserSalesman.ActionType = "Cooldown";
                Assert.False(us.UpdateSalesmanAction("Come"));
                Assert.Equal("Cooldown", us.UserSalesman.ActionType);

                us.UpdateBonusmanAction("Come");
                var first = us.UserBonusman.Bonus;
                // Two Come calls in a row must pick different bonuses, and neither may be
                // event-only.
                us.UpdateBonusmanAction("Come");
                Assert.NotEqual(first.BonusId, us.UserBonusman.Bonus.BonusId);
                Assert.False(us.UserBonusman.Bonus.EventOnly);
            }
        }

        [Fact]
        public void LosingEndsTheBonusesAndARetryOfTheSameWaveCountsUp()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                us.AddUserBonus(us.BonusList.Single(x => x.BonusType == "DamageBuff"));
                us.UserData.CurrentWave = 4;
                us.UpdateGameAction("WaveActive");
                // Losing sets WaveLose and ends the active damage bonus.
                us.LoseWave();
                Assert.Equal("WaveLose", us.UserData.ActionType);
                Assert.Equal(0f, us.UserBonusDamage);

                // Retrying the same wave twice counts RetryCount up to 2 and returns the game to
                // TowerSetup.
                us.Retry(4);
                us.Retry(4);
                Assert.Equal(2, us.UserData.RetryCount);
                Assert.Equal("TowerSetup", us.UserData.ActionType);

                us.GetUserWave(1, 2).HeroEnemyCollectCount = 3;
                // Retrying a different wave with true moves to wave 2, resets RetryCount and that
                // wave's HeroEnemyCollectCount, and grants a DamageBuff sized by RetryBonusAmount
                // that lasts RetryBonusWaveCount waves.
                us.Retry(2, true);
                Assert.Equal(2, us.UserData.CurrentWave);
                Assert.Equal(0, us.UserData.RetryCount);
                Assert.Equal(0, us.GetUserWave(1, 2).HeroEnemyCollectCount);
                Assert.Equal(us.GetGeneralConfig("RetryBonusAmount"), us.UserBonusDamage);
                Assert.Equal((int)us.GetGeneralConfig("RetryBonusWaveCount"), us.GetUserBonus("DamageBuff").RemainWave);
            }
        }

        [Fact]
        public void AMasterChallengeBanksEachWavesLootAndSumsItsResult()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                us.SelectMap(7);
                // Selecting map 7 is expected to leave every tower slot empty.
                Assert.True(us.UserTowerSlotList.All(x => x.UserTowerGroup == null));
                Assert.Equal(1, us.GetUserPlayerSkill(23).Level);
                Assert.Equal(0, us.GetUserPlayerSkill(25).Level);

                // Starting the master wave also brings the salesman, who must leave before the
                // wave is played.
                us.StartMasterWaveWithSelection();
                Assert.Equal("WaitForNpc", us.UserData.ActionType);
                Assert.Equal("Come", us.UserSalesman.ActionType);
                us.UpdateSalesmanAction("Leave");

                var enemyWave = us.GetEnemyWaveList("Normal", 7, 1).First();
                // Coin from this kill is held in TempMasterCoinForWave. Completing the wave banks
                // it into UserMasterCoin and zeroes the temporary value.
                us.EnemyEarnCoin(enemyWave);
                us.UserData.TempEvoGemLootForWave = 2;
                long stones = us.UserData.UserEvolutionStone;
                us.CompleteWave();
                Assert.Equal(enemyWave.CoinDropAmount, us.UserData.UserMasterCoin);
                Assert.Equal(0, us.UserData.TempMasterCoinForWave);
                // Stones grow by the wave reward plus the 2 looted gems. For example, 10 stones
                // with a reward of 5 end at 17.
                Assert.Equal(stones + us.GetWavePowerups(7, 1).WaveReward + 2, us.UserData.UserEvolutionStone);
                Assert.Equal(2, us.UserData.CurrentWave);
                Assert.Equal("Come", us.UserBonusman.ActionType);

                // With a wave reward of 5, the expected result string is 5_2_0.
                us.FinishMapCalcResult(false);
                Assert.Equal(us.GetWavePowerups(7, 1).WaveReward + "_2_0", us.UserData.MasterChallengeResult);
            }
        }

        [Fact]
        public void EnergyRefillTimerStartsOnlyFromFullAndEmptyEnergyIsNotUsed()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                int max = (int)us.GetGeneralConfig("MaximumEnergyCount");
                us.UseEnergy();
                // Using energy from full starts the refill timer at EnergyRefillTime.
                Assert.Equal((int)us.GetGeneralConfig("EnergyRefillTime"), us.UserData.EnergyRemainTime);
                us.UserData.EnergyRemainTime = 7;
                // With a maximum of 5, these are 7 more uses after the first, 8 in all. Energy
                // must stop at 0, and the timer must stay at 7, since energy is no longer full
                // when it is used.
                for (int i = 0; i < max + 2; i++)
                {
                    us.UseEnergy();
                }
                Assert.Equal(0, us.UserData.UserEnergy);
                Assert.Equal(7, us.UserData.EnergyRemainTime);
                // Restoring fills energy to the maximum and clears the timer.
                us.RestoreEnergy();
                Assert.Equal(max, us.UserData.UserEnergy);
                Assert.Equal(0, us.UserData.EnergyRemainTime);
            }
        }

        [Fact]
        public void SelectingAMapStartsItFromItsFirstWaveInTowerSetup()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                us.UserData.TotalDamage = 99;
                Assert.False(us.CanPowerStoneShow());
                // Selecting a map resets TotalDamage and the wave, enters TowerSetup and lets the
                // power stone show, which it did not before.
                us.SelectMap(5);
                Assert.Equal(5, us.UserData.CurrentMapId);
                Assert.Equal(1, us.UserData.CurrentWave);
                Assert.Equal(0, us.UserData.TotalDamage);
                Assert.Equal("TowerSetup", us.UserData.ActionType);
                Assert.True(us.CanPowerStoneShow());
                Assert.Equal("Element", us.CurrentMapType);
            }
        }
        [Fact]
        public void TowersUpgradeWithCurrencyThenPowerStonesUpToTheMaximumLevel()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                // Single throws unless one 10-Orb Common pull yields exactly one piece.
                var archer = us.GachaTowerPiece("Orb", 10, "Common").Single();
                Assert.True(archer.IsGachaLevelUp);
                var group = us.GetUserTowerGroupByTowerId(archer.UserTower.TowerId);
                Assert.True(group.IsOwned);
                us.EarnCoin(10000);
                us.EarnPowerStone(10000);
                // 10000 coins and 10000 power stones leave enough currency for the loop to stop
                // only when no next level exists.
                while (us.TowerHaveNextLevel(group))
                {
                    us.UpgradeTower(group.CurrentUserTower);
                }
                Assert.Equal(5, group.Level);
                Assert.Equal(us.GetPowerStoneMaxLevel(), group.TotalLevel);
                long stonesSpent = 10000 - us.UserData.UserPowerStone;
                // 450 stones over three steps means three power-stone levels past level 5. Each
                // step raises the attack by 1.1 again, so an upgrade attack of 100 gives 133.1,
                // truncated to 133.
                Assert.Equal(100 + 150 + 200, stonesSpent);
                Assert.Equal((long)(group.CurrentUserTower.CurrentTowerUpgrade.Attack * System.Math.Pow(1.1, 3)), us.GetUserTowerBaseAttack(group.CurrentUserTower));

                group.CurrentUserTower.SetInMasterMode(true);
                us.EarnMasterCoin(100);
                // In master mode, 100 master coins buy MasterLevel 2, and the active upgrade must
                // be the same object as the master upgrade.
                us.UpgradeTowerMaster(group.CurrentUserTower);
                Assert.Equal(2, group.CurrentUserTower.MasterLevel);
                Assert.Same(group.CurrentUserTower.CurrentMasterTowerUpgrade, group.CurrentUserTower.CorrectCurrentTowerUpgrade);
            }
        }

        [Fact]
        public void TowersAreAssignedSwappedRemovedAndEvolvedInTheirSlot()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                var archer = us.GetUserTowerGroupByTowerId(us.GachaTowerPiece("Orb", 10, "Common").Single().UserTower.TowerId);
                var drummer = us.GetUserTowerGroupByTowerId(us.GachaTowerPiece("Orb", 10, "Common").Single().UserTower.TowerId);
                var first = us.UserTowerSlotList[0];
                var second = us.UserTowerSlotList[1];
                us.AssignTower(archer, first);
                us.AssignTower(drummer, second);
                // Putting archer into drummer's slot swaps them, so drummer moves to the first
                // slot.
                us.AssignTower(archer, second);
                Assert.Same(drummer, first.UserTowerGroup);
                Assert.Same(archer, second.UserTowerGroup);
                // Removing a tower empties the slot and zeroes its TowerId.
                us.RemoveTower(first);
                Assert.Null(first.UserTowerGroup);
                Assert.Equal(0, first.TowerId);

                // Evolution fails without stones and succeeds with exactly
                // NextEvolutionStoneRequire. It then moves both the group and its slot to tower 2
                // and resets tower 1's GachaLevel to 0.
                Assert.False(us.EvolutionTowerGroup(archer));
                us.EarnEvolutionStone(archer.NextEvolutionStoneRequire);
                Assert.True(us.EvolutionTowerGroup(archer));
                Assert.Equal(2, archer.CurrentUserTower.TowerId);
                Assert.Equal(2, second.TowerId);
                Assert.True(archer.IsOwned);
                Assert.Equal(0, us.GetUserTower(1).GachaLevel);
            }
        }

        [Fact]
        public void BuffsSkillsAndGachaLevelsRaiseATowersAttackAndSpeed()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                var archer = us.GetUserTowerGroupByTowerId(us.GachaTowerPiece("Orb", 10, "Common").Single().UserTower.TowerId);
                var drummer = us.GetUserTowerGroupByTowerId(us.GachaTowerPiece("Orb", 10, "Common").Single().UserTower.TowerId);
                var slot = us.UserTowerSlotList[0];
                us.AssignTower(archer, slot);
                long baseAttack = us.GetUserTowerBaseAttack(archer.CurrentUserTower);
                // Alone in a slot with no buffs, the Fire attack equals the base attack.
                Assert.Equal(baseAttack, us.GetUserTowerAttack(slot, "Fire"));

                us.AddToBuffTowerList(drummer, us.UserTowerSlotList);
                // Adding the same buffer twice must still apply BuffValue once; the speed is
                // checked to 4 decimal places.
                us.AddToBuffTowerList(drummer, us.UserTowerSlotList);
                var upgrade = archer.CurrentUserTower.CorrectCurrentTowerUpgrade;
                Assert.Equal(upgrade.Speed * (1 + drummer.CurrentUserTower.BuffValue), us.GetUserTowerSpeed(slot), 4);

                us.AddUserBonus(us.BonusList.Single(x => x.BonusType == "DamageBuff"));
                var fire = us.GetUserPlayerSkill((int)PlayerSkillConst.FIRE_SKILL);
                us.UpgradeUserPlayerSkill(fire);
                Assert.Equal(1, fire.Level);
                us.AddTowerPiece(archer, 10);
                Assert.Equal(2, archer.GachaLevel);
                // Buffs add rather than multiply. For example, with a skill amount of 0.1 and a
                // gacha multiplier of 1.2, buff is 1 + 0.5 + 0.1 + 0.2 = 1.8, so a base of 100
                // gives 180 for Fire. Ice drops the Fire skill, giving 170.
                float buff = 1 + 0.5f + fire.CurrentPlayerSkillUpgrade.Amount + (archer.CurrentUserTower.CurrentTowerGachaLevel.NormalMultiplier - 1);
                Assert.Equal((long)(baseAttack * buff), us.GetUserTowerAttack(slot, "Fire"));
                Assert.Equal((long)(baseAttack * (buff - fire.CurrentPlayerSkillUpgrade.Amount)), us.GetUserTowerAttack(slot, "Ice"));

                // Of 1000 rolls, between 50 and 150 criticals are accepted, a rate of 5 to 15
                // percent.
                int criticals = Enumerable.Range(0, 1000).Count(x => us.IsCritical(slot));
                Assert.InRange(criticals, 50, 150);
            }
        }

        [Fact]
        public void GachaPiecesFollowTheSequenceThenTheRarityAndAMaxedTowerGivesOrbs()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                long orbs = us.UserData.UserOrb;
                // The first Common and the first Rare Orb pulls follow a set order, giving towers
                // 1 and 4, at 10 orbs each.
                Assert.Equal(1, us.GachaTowerPiece("Orb", 10, "Common").Single().UserTower.TowerId);
                Assert.Equal(4, us.GachaTowerPiece("Orb", 10, "Rare").Single().UserTower.TowerId);
                Assert.Equal(orbs - 20, us.UserData.UserOrb);
                // A Gem pull at price 0 still gives an Epic and adds to GemGachaEpicCount.
                var epic = us.GachaTowerPiece("Gem", 0, "Epic").Single();
                Assert.Equal("Epic", epic.UserTower.Tower.Rarity);
                Assert.Equal(1, us.UserStats.GemGachaEpicCount);

                var group = us.GetUserTowerGroupByTowerId(1);
                us.AddTowerPiece(group, 100);
                Assert.False(group.HasNextGachaLevel);
                // Once the gacha level is maxed, each extra piece turns into one Orb, so 7 pieces
                // give 7.
                var maxed = us.AddTowerPiece(group, 7);
                Assert.Equal("Orb", maxed.RewardCurrencyType);
                Assert.Equal(7, maxed.RewardCurrencyAmount);
            }
        }

        [Fact]
        public void RanksGoByTheHighestThresholdReached()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                // Each call gives the rank or reward of the highest threshold the score reaches in
                // that difficulty. A score of 0 still ranks F, and an Insane score of 90000 earns
                // no reward.
                Assert.Equal("A", us.GetRank("Normal", 9000));
                Assert.Equal(30, us.GetRankReward("Normal", 9000));
                Assert.Equal("S", us.GetRank("Hard", 40000));
                Assert.Equal("F", us.GetRank("Normal", 0));
                Assert.Equal(0, us.GetRankReward("Insane", 90000));
            }
        }

        [Fact]
        public void TextsFollowTheLanguageAndAnUntranslatedTextShowsInEnglish()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                Assert.Equal("EN", us.CurrentLanguage);
                Assert.Equal("Hard", us.GetUIText("HardText"));
                us.SetLanguage("FR");
                // An enemy name with no French text falls back to English. An unknown key and an
                // unknown language both give an empty string.
                Assert.Equal("Difficile", us.GetUIText("HardText"));
                Assert.Equal("Slime", us.GetEnemyText("Name", 1));
                Assert.Equal(string.Empty, us.GetUIText("NoSuchText"));
                us.SetLanguage("Klingon");
                Assert.Equal(string.Empty, us.GetTowerText("Name", 1));
            }
        }

        [Fact]
        public void UltraStonesGoToTheEventTowerUntilItCanBeSummonedAndInvitesFinishWhenAllAreClaimed()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                Assert.Null(us.GetCanSummonEventTower());
                // The 5 stones go to the event record and also to the event tower's UltraCurrency.
                // That is enough to make GetCanSummonEventTower return that same event.
                us.UpdateUltraStoneAndCaught(1, 5, 2);
                var userEvent = us.GetUserEvent(1);
                Assert.Equal(5, userEvent.UltraStoneEarn);
                Assert.Equal(2, userEvent.KnomesCaught);
                Assert.Equal(5, us.GetUserTowerGroupByTowerId(userEvent.Event.TowerId).UltraCurrency);
                Assert.Same(userEvent, us.GetCanSummonEventTower());

                Assert.False(us.IsFinishInvite());
                // Only once every invite key is claimed does IsFinishInvite turn true.
                foreach (int amount in us.FriendInviteDictionary.Keys)
                {
                    us.ChangeInviteToClaimState(us.GetUserFriendInvite(amount));
                }
                Assert.True(us.IsFinishInvite());
            }
        }

        [Fact]
        public void UnlockedEnemiesAreNewUntilReadAndBrowseInAWrappingOrder()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                var slime = us.GetUserEnemy(1);
                us.UnlockUserEnemy(slime);
                // Unlocking marks the enemy as both new and unlocked, and reading clears only the
                // new flag.
                Assert.True(slime.IsNew && slime.IsUnlocked);
                us.ReadUserEnemy(slime);
                Assert.False(slime.IsNew);
                us.UnlockUserEnemy(us.GetUserEnemy(2));
                us.UnlockUserEnemy(us.GetUserEnemy(3));
                // With enemies 1 to 3 unlocked, browsing wraps: before 1 comes 3, and after 3
                // comes 1.
                Assert.Same(us.GetUserEnemy(3), us.GetPrevEnemy(slime));
                Assert.Same(us.GetUserEnemy(2), us.GetNextEnemy(slime));
                Assert.Same(slime, us.GetNextEnemy(us.GetUserEnemy(3)));
            }
        }

        [Fact]
        public void BundleLogsTellWhichBundlesAreBoughtAndCheatsSilenceTracking()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                var tapjoy = SC.Resolve<TapjoyService>();
                // The Sent list keeps each logged string in order, so Last is the newest. The text
                // for 303 changes after the starter bundle is earned and game speed is enabled.
                us.LogBundle(302);
                Assert.Equal("IapPack_302 A0B0E0C0 1", tapjoy.Sent.Last());
                us.EarnUserStoreProductBundle(us.GetStoreProductBySku("mtd.bundle.starter"));
                us.EnableGameSpeed();
                us.LogBundle(303);
                Assert.Equal("IapPack_303 A1B1C0F0 1", tapjoy.Sent.Last());
                us.LogBundle(301);
                // Logging 301 adds two entries, checked as the last two.
                Assert.Equal(new[] { "IapPack_301", "IapPack_AB A1B1 1" }, tapjoy.Sent.Skip(tapjoy.Sent.Count - 2));

                us.MarkUsedCheat();
                int sent = tapjoy.Sent.Count;
                // After MarkUsedCheat nothing more is sent, yet OrbGachaCount still counts up to
                // 1.
                us.TapjoyTrackEvent(TapjoyEvent.OrbGachaCount);
                us.TapjoyTrackEvent(TapjoyEvent.LoseWave, 1, 2);
                us.LogBundle(302);
                Assert.Equal(sent, tapjoy.Sent.Count);
                Assert.Equal(1, us.UserStats.OrbGachaCount);
            }
        }

        [Fact]
        public void WhatWaveActiveCommitsIsInTheDatabaseFile()
        {
            using (var game = new Game())
            {
                var us = Rules(game);
                string path = Path.Combine(game.DataPath, MTDSQLiteDatabaseService.DatabaseName);
                long gems = us.UserData.UserGem;
                us.EarnGem(100);
                // A second connection reads the same file. Earning gems alone is not yet written,
                // but the change to WaveActive writes both the gems and the action.
                using (var reader = new SQLite.SQLiteConnection(path))
                {
                    Assert.Equal(gems, reader.Table<UserData>().First().UserGem);
                    us.UpdateGameAction("WaveActive");
                    Assert.Equal(gems + 100, reader.Table<UserData>().First().UserGem);
                    Assert.Equal("WaveActive", reader.Table<UserData>().First().ActionType);
                }
            }
        }
    }
}
