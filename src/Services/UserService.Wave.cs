/*
 * This part of UserService runs the wave side of play. It chooses the retry cost, indexes enemy
 * wave data by enemy type, rolls drops for each killed enemy and keeps per-wave progress records.
 * CompleteWave is the central step: under a lock it counts the clear, decides whether a salesman
 * or bonusman NPC appears, pays rewards, then advances the wave or finishes the map, saves
 * UserData and starts the next wave unless an NPC or a tutorial holds it. SelectMap resets run
 * state for a new map. Master challenge maps bank coins and evolution gems per wave and total them
 * into a result string.
 */
using System.Linq;
using MTD.Business;
using MTD.Models;
using MTD.Managers;
using System.Collections.Generic;
using System;
using UnityEngine;
using Melsatra;
using Melsatra.AdsService;
using Melsatra.TrackEventService;

namespace MTD.Services
{
    public partial class UserService : IUserService
    {

        #region Retry

        /// <summary>
        /// Uses the entry whose count matches UserData.RetryCount. A free entry (GemCost 0) is kept
        /// only while an ad is available. Otherwise the first paid entry is used, and RetryCount is
        /// moved to it and saved, so later calls land on it directly. If no count matches, the last
        /// entry is returned.
        /// </summary>
        public RetryConfig GetCurrentRetryConfig()
        {
            RetryConfig retryConfig = RetryConfigList.FirstOrDefault(x => x.RetryCount == UserData.RetryCount);

            if (retryConfig != null)
            {
                if (retryConfig.GemCost == 0)
                {
                    if (AdsService == null || !AdsService.HasAds(MTDApplicationDetails.CurrentDetails.DefaultAdZoneKey))
                    {
                        retryConfig = RetryConfigList.First(x => x.GemCost > 0);
                        UserData.RetryCount = retryConfig.RetryCount;
                        UserDataDao.Save(UserData);
                    }
                }

                return retryConfig;
            }

            return RetryConfigList.Last();
        }

        #endregion

        #region UserWave

        /// <summary>
        /// On first access, groups every EnemyWave from the DAO by EnemyType; the dictionary is
        /// built once and reused after that.
        /// </summary>
        [Preload]
        private Dictionary<string, List<EnemyWave>> EnemyWaveDictionary
        {
            get
            {
                if (_enemyWaveDictionary == null)
                {
                    _enemyWaveDictionary = new Dictionary<string, List<EnemyWave>>();

                    IEnumerable<EnemyWave> enemyWaveList = EnemyWaveDao.GetAll();

                    foreach (EnemyWave enemyWave in enemyWaveList)
                    {
                        if (!_enemyWaveDictionary.ContainsKey(enemyWave.EnemyType))
                        {
                            _enemyWaveDictionary[enemyWave.EnemyType] = new List<EnemyWave>();
                        }

                        _enemyWaveDictionary[enemyWave.EnemyType].Add(enemyWave);
                    }
                }

                return _enemyWaveDictionary;
            }
        }

        /// <summary>
        /// Returns the cached list itself, so changes to it alter the index. Returns null for an
        /// unknown type.
        /// </summary>
        public List<EnemyWave> GetEnemyWaveList(string enemyType)
        {
            if (EnemyWaveDictionary.ContainsKey(enemyType))
            {
                return EnemyWaveDictionary[enemyType];
            }

            return null;
        }

        /// <summary>
        /// Returns null only when the type is unknown; a known type with no match on that map and
        /// wave gives an empty list.
        /// </summary>
        public List<EnemyWave> GetEnemyWaveList(string enemyType, int mapId, int wave)
        {
            List<EnemyWave> enemyWaveList = GetEnemyWaveList(enemyType);

            if (enemyWaveList != null)
            {
                return enemyWaveList.Where(x => x.MapId == mapId && x.Wave == wave).ToList();
            }

            return null;
        }

        /// <summary>
        /// Returns null if the type is unknown or if no entry on that map and wave has that
        /// EnemyId.
        /// </summary>
        public EnemyWave GetEnemyWave(string enemyType, int mapId, int wave, int enemyId)
        {
            List<EnemyWave> enemyWaveList = GetEnemyWaveList(enemyType, mapId, wave);

            if (enemyWaveList != null)
            {
                return enemyWaveList.FirstOrDefault(x => x.EnemyId == enemyId);
            }

            return null;
        }

        /// <summary>
        /// Scans every enemy type for entries on the summoner's map and wave whose SummonerId
        /// equals the summoner's EnemyId. The result is empty rather than null when nothing
        /// matches.
        /// </summary>
        public List<EnemyWave> GetSummonEnemyWaveList(EnemyWave summonerEnemyWave)
        {
            List<EnemyWave> summonEnemyWaveList = new List<EnemyWave>();

            foreach (List<EnemyWave> enemyWaveList in EnemyWaveDictionary.Values)
            {
                foreach (EnemyWave enemyWave in enemyWaveList.Where(x => x.MapId == summonerEnemyWave.MapId && x.Wave == summonerEnemyWave.Wave
                                                                && x.SummonerId == summonerEnemyWave.EnemyId))
                {
                    summonEnemyWaveList.Add(enemyWave);
                }
            }

            return summonEnemyWaveList;
        }

        /// <summary>
        /// Adds one to the current wave record and saves it. That record must already exist, as
        /// created by InitUserWave.
        /// </summary>
        public void UpdateHeroEnemyCollectCount(EnemyWave enemyWave)
        {
            UserWave userWave = GetUserWave(UserData.CurrentMapId, UserData.CurrentWave);
            userWave.HeroEnemyCollectCount += 1;
            UserWaveDao.Save(userWave);
        }

        /// <summary>
        /// Same as the hero count, for special enemies.
        /// </summary>
        public void UpdateSpecialEnemyCollectCount(EnemyWave enemyWave)
        {
            UserWave userWave = GetUserWave(UserData.CurrentMapId, UserData.CurrentWave);
            userWave.SpecialEnemyCollectCount += 1;
            UserWaveDao.Save(userWave);
        }

        /// <summary>
        /// On master challenge maps, the drop plus the CoinWave skill amount goes into a per-wave
        /// pool, which CompleteWaveHandleReward later moves. Elsewhere, coins are paid at once.
        /// Example: drop 10, UserBonusEarnCoin 0.5 and CoinSleep owned give (int)(10*1.5*2) = 30.
        /// </summary>
        public void EnemyEarnCoin(EnemyWave enemyWave)
        {
            int coinSleepMultiplier = 1;

            if (CurrentMapType == "MasterChallenge")
            {
                int skillCoinBonus = 0;
                UserPlayerSkill userPlayerSkill = GetUserPlayerSkill((int) PlayerSkillType.CoinWave);
                if (userPlayerSkill != null && userPlayerSkill.Level > 0)
                {
                    skillCoinBonus += (int)userPlayerSkill.CurrentPlayerSkillUpgrade.Amount;
                }

                UserData.TempMasterCoinForWave += enemyWave.CoinDropAmount + skillCoinBonus;
            }
            else
            {
                float earnCoinBonus = 1.0f + UserBonusEarnCoin;

                UserPlayerSkill userPlayerSkill = GetUserPlayerSkill((int)PlayerSkillType.CoinSleep);
                if (userPlayerSkill != null && userPlayerSkill.Level > 0)
                {
                    coinSleepMultiplier = 2;
                }

                EarnCoin((int)((enemyWave.CoinDropAmount) * earnCoinBonus * coinSleepMultiplier));
            }

            
        }

        /// <summary>
        /// Random.value lies in [0, 1], so a chance of 0.25 pays on about a quarter of kills and a
        /// chance of 1 always pays.
        /// </summary>
        public int GetEnemyEarnOrb(EnemyWave enemyWave)
        {
            float dropRoll = UnityEngine.Random.value;

            if(dropRoll <= enemyWave.OrbDropChance)
            {
                return enemyWave.OrbDropAmount;
            }

            return 0;
        }

        /// <summary>
        /// A successful roll gives one gem, or two when skill 17 has a level above zero.
        /// </summary>
        public int GetEnemyEarnGem(EnemyWave enemyWave)
        {
            float dropRoll = UnityEngine.Random.value;

            if (dropRoll <= enemyWave.GemDropChance)
            {
                int amount = 1;

                UserPlayerSkill userPlayerSkill = GetUserPlayerSkill(17);
                if (userPlayerSkill != null && userPlayerSkill.Level > 0)
                {
                    amount = 2;
                }

                return amount;
            }

            return 0;
        }

        public int GetEnemyEarnEvoGem(EnemyWave enemyWave)
        {
            float dropRoll = UnityEngine.Random.value;

            if (dropRoll <= enemyWave.EvoGemDropChance)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Power stones drop only on Element maps. Elsewhere, or when the map is not found, the
        /// result is 0.
        /// </summary>
        public int GetEnemyEarnPowerStone(EnemyWave enemyWave)
        {
            int amount = 0;

            if (enemyWave.PowerStoneDrop > 0)
            {
                Map map = GetMap(enemyWave.MapId);

                if (map != null && map.MapType == "Element")
                {
                    amount = enemyWave.PowerStoneDrop;
                }
            }

            return amount;
        }

        #endregion

        #region UserWave

        /// <summary>
        /// Loads the saved wave records once. InitUserWave appends new records both here and in the
        /// DAO, keeping the two in step.
        /// </summary>
        [Preload]
        public List<UserWave> UserWaveList
        {
            get
            {
                if (_UserWaveList == null)
                {
                    _UserWaveList = new List<UserWave>(UserWaveDao.GetAll().ToList());
                }

                return _UserWaveList;
            }
        }

        /// <summary>
        /// Returns null when no record exists. CompleteWave and GetClearWaveEarnOrb use the result
        /// without checking, so InitUserWave must have run first.
        /// </summary>
        public UserWave GetUserWave(int mapId, int wave)
        {
            return UserWaveList.FirstOrDefault(x => x.MapId == mapId && x.Wave == wave);
        }

        /// <summary>
        /// Creates a zeroed record for each configured map and wave that lacks one. Existing
        /// records stay as they are, so calling this again only adds new entries.
        /// </summary>
        public void InitUserWave()
        {
            foreach (WaveConfig waveConfig in WaveConfigList)
            {
				UserWave userWave = GetUserWave(waveConfig.MapId, waveConfig.Wave);

                if (userWave == null)
                {
                    userWave = new UserWave()
                    {
                        Wave = waveConfig.Wave,
                        MapId = waveConfig.MapId,
                        CompleteCount = 0,
                        HeroEnemyCollectCount = 0,
                        SpecialEnemyCollectCount = 0
                    };

                    UserWaveDao.Create(userWave);

                    UserWaveList.Add(userWave);
                }
            }
        }

        public void CompleteWave()
        {
            // The lock keeps completions from interleaving their reads and saves of UserData and
            // the wave record.
            lock (_waveLock)
            {
                UserWave currentUserWave = GetUserWave(UserData.CurrentMapId, UserData.CurrentWave);
                currentUserWave.CompleteCount++;
                UserWaveDao.Save(currentUserWave);

                // Only the first clear of a wave sends these events and the leaderboard score; map
                // 2 wave 7 gives the name funnel_b_02_07.
                if (currentUserWave.CompleteCount == 1)
                {
                    TapjoyTrackEvent(TapjoyEvent.HighestWaveCompleted,
                                UserData.CurrentMapId,
                                currentUserWave.Wave,
                                string.Empty);
                    string eventName = string.Format("funnel_b_{0:00}_{1:00}", UserData.CurrentMapId, UserData.CurrentWave);
                    TrackEventService.TrackEvent(eventName);

                    SubmitLeaderboardScore();
                }

                // set bonusman to next wave
                switch(CurrentMapType)
                {
                    // On Element and master challenge maps the bonusman wave is 0. Waves here
                    // start at 1, so the bonusman check below cannot match it.
                    case "Element":
                        UserData.NextBonusmanWave = 0;
                        break;
                    case "MasterChallenge":
                        UserData.NextBonusmanWave = 0;
                        break;
                    default:
                        // After waves 1, 6, 11 and so on, the bonusman wave becomes this wave plus
                        // 0 to 3, since the integer Random.Range excludes its upper bound. After
                        // wave 6, for example, it lands on 6 to 9. Until the Wave3LikeBubble
                        // tutorial is finished, it is 0 instead.
                        if (UserData.CurrentWave % 5 == 1)
                        {
                            if (!IsTutorialFinished("Wave3LikeBubble"))
                            {
                                UserData.NextBonusmanWave = 0;
                            }
                            else
                            {
                                UserData.NextBonusmanWave = UserData.CurrentWave + UnityEngine.Random.Range(0, 4);
                            }
                        }

                        break;
                }

                

                // salesman
                WaveConfig waveConfig = GetWaveConfig(UserData.CurrentWave, UserData.CurrentMapId);
                // Set when an NPC comes; when true, the next wave is not
                // auto-started below.
                bool isNpcComing = false;
                bool isSalesmanComing = false;
                // When the force-bonusman toggle is off, a salesman wave enters WaitForNpc.
                // isSalesmanComing is set even if UpdateSalesmanAction reports no NPC, which still
                // blocks the bonusman below.
                if(waveConfig.SalesmanAppear || CheatForceSalesman)
                {
                    if(!CheatForceBonusman)
                    {
                        this.UpdateGameAction("WaitForNpc");
                        isNpcComing = this.UpdateSalesmanAction("Come");
                        isSalesmanComing = true;
                    }
                    
                }

                // bonus man
                if (!isSalesmanComing && (UserData.NextBonusmanWave == UserData.CurrentWave && AdsService != null && AdsService.HasAds(MTDApplicationDetails.CurrentDetails.DefaultAdZoneKey) ||
                    CheatForceBonusman))
                {
                    // The bonusman comes on the chosen bonusman wave when an ad is ready and no
                    // salesman was sent. Because && binds tighter than ||, the force-bonusman
                    // toggle alone is enough.
                    this.UpdateGameAction("WaitForNpc");
                    isNpcComing = this.UpdateBonusmanAction("Come", false, true);
                }

                // Rewards are paid before the wave number advances, so the just-finished wave's
                // powerups are read.
                CompleteWaveHandleReward();

                // next wave
                if (UserData.CurrentWave + CheatWaveIncrement > WaveConfigList.Where(x => x.MapId == UserData.CurrentMapId).Max(x => x.Wave))
                {
                    // Past the highest configured wave, the map is counted as completed and the
                    // action becomes FinishMap, while CurrentWave stays unchanged. With a step of
                    // 5 at wave 28 of 30, 33 > 30 ends the map.
                    UserMap userMap = GetUserMap(UserData.CurrentMapId);
                    userMap.CompleteCount += 1;
                    UserMapDao.Save(userMap);

                    FinishMapCalcResult(true);

                    UpdateGameAction("FinishMap");
                }
                else
                {
                    UserData.CurrentWave += CheatWaveIncrement;
                }

                // The retry count goes back to 0 after each cleared wave.
                UserData.RetryCount = 0;

                UserDataDao.Save(UserData);

				// The next wave starts only when the map did not finish. Master challenge maps go
				// through powerup selection. Other maps enter WaveActive unless an NPC is coming
				// or CheckStartTutorial returns true for a bubble; wave 11 also gives way to
				// UpgradeSkillCoinBubble.
				if (UserData.ActionType != "FinishMap")
				{
                    switch(CurrentMapType)
                    {
                        case "MasterChallenge":
                            StartMasterWaveWithSelection();
                            break;
                        default:
                            if (isNpcComing == false 
                                && !CheckStartTutorial("Wave2Bubble") && !CheckStartTutorial("Wave3Bubble"))
                            {
                                if(UserData.CurrentWave == 11)
                                {
                                    if (!CheckStartTutorial("UpgradeSkillCoinBubble"))
                                        UpdateGameAction("WaveActive");
                                }
                                else
                                    UpdateGameAction("WaveActive");
                            }
                            break;
                    }
				}

                // Re-evaluates the locks of wave-unlocked skills, since the wave number may have
                // changed.
                foreach(UserPlayerSkill userPlayerSkill in UserPlayerSkillList.Where(x => x.PlayerSkill.UnlockWave > 0))
                {
                    UpdatePlayerSkillLocked(userPlayerSkill);
                }

                //update user bonus remain wave
                foreach(UserBonus userBonus in UserBonusList)
                {
                    // Each timed bonus loses one wave and is removed when it reaches 0. Bonuses
                    // already at 0 or below are skipped.
                    if(userBonus.RemainWave > 0)
                    {
                        userBonus.RemainWave -= 1;
                        if(userBonus.RemainWave == 0)
                        {
                            RemoveUserBonus(userBonus);
                        }
                    }
                }

                UpdateAchievementAmount("CompleteWave", 1);
            }
        } 

        /// <summary>
        /// Starts a master wave based on its powerup entry. None starts the wave. VideoBonus sends
        /// the bonusman if an ad is ready and starts the wave otherwise. Any other value sends the
        /// salesman. With no entry, nothing starts.
        /// </summary>
        public void StartMasterWaveWithSelection()
        {
            WavePowerups wavePowerups = GetWavePowerups(UserData.CurrentMapId, UserData.CurrentWave);
            if (wavePowerups != null)
            {

                if (wavePowerups.Powerup == "None")
                {
                    UpdateGameAction("WaveActive");
                    //choose nothing, deal with normal
                }
                else if (wavePowerups.Powerup == "VideoBonus")
                {
                    if (AdsService != null && AdsService.HasAds(MTDApplicationDetails.CurrentDetails.DefaultAdZoneKey))
                    {
                        this.UpdateGameAction("WaitForNpc");
                        this.UpdateBonusmanAction("Come", false, true);
                    }
                    else
                    {
                        UpdateGameAction("WaveActive");
                    }
                }
                else
                {
                    //buy powerup with orbs
                    this.UpdateGameAction("WaitForNpc");
                    this.UpdateSalesmanAction("Come");
                }
            }
        }

        /// <summary>
        /// Master challenge only. Stones earned are the wave reward plus this wave's loot: reward 3
        /// and loot 2 give 5, while only the 2 joins EvoGemLoot. Master coins move from the pool
        /// the same way. Skills, towers in occupied slots and obstacles are then saved.
        /// </summary>
        public void CompleteWaveHandleReward()
        {
            if (CurrentMapType == "MasterChallenge")
            {
                int evoGemStoneReward = 0;
                WavePowerups wavePowerups = GetWavePowerups(UserData.CurrentMapId, UserData.CurrentWave);
                if (wavePowerups != null)
                {
                    evoGemStoneReward += wavePowerups.WaveReward;
                }
                evoGemStoneReward += UserData.TempEvoGemLootForWave;

                UserData.EvoGemLoot += UserData.TempEvoGemLootForWave;
                UserData.TempEvoGemLootForWave = 0;
                
                EarnEvolutionStone(evoGemStoneReward);

                UserData.UserMasterCoin += UserData.TempMasterCoinForWave;
                UserData.TempMasterCoinForWave = 0;

                UserDataDao.Save(UserData);

                for (int i = (int)PlayerSkillType.FireCount; i <= (int)PlayerSkillType.SinTime; i++)
                {
                    UserPlayerSkill userPlayerSkill = GetUserPlayerSkill(i);
                    if(userPlayerSkill != null)
                    {
                        UserPlayerSkillDao.Save(userPlayerSkill);
                    }
                }

                foreach (UserTowerSlot userTowerSlot in UserTowerSlotList)
                {
                    if (userTowerSlot.TowerId > 0 && userTowerSlot.UserTowerGroup != null)
                    {
                        UserTowerDao.Save(userTowerSlot.UserTowerGroup.CurrentUserTower);
                        UserTowerSlotDao.Save(userTowerSlot);
                    }
                }

                foreach(UserObstacle userObstacle in UserObstacleList)
                {
                    UserObstacleDao.Save(userObstacle);
                }


            }

            
        }

        /// <summary>
        /// The current wave's reward counts only on a win. Example: a win on wave 4 with rewards 1,
        /// 1, 1 and 2 sums to 5. Adding loot 3 gives 8, and a WaveEvoGem amount of 0.5 pays 4, so
        /// the stored result is 5_3_4.
        /// </summary>
        public void FinishMapCalcResult(bool win)
        {
            if (CurrentMapType == "MasterChallenge")
            {
                int waveReward = 0;
                int maxWave = win ? UserData.CurrentWave : UserData.CurrentWave - 1;

                for (int currentWave = 1; currentWave <= maxWave; currentWave++)
                {
                    WavePowerups wavePowerups = GetWavePowerups(UserData.CurrentMapId, currentWave);
                    if (wavePowerups != null)
                    {
                        waveReward += wavePowerups.WaveReward;
                    }
                }

                int evoGemLoot = UserData.EvoGemLoot;
                int winnerReward = 0;
                UserPlayerSkill winnerPlayerSkill = GetUserPlayerSkill((int)PlayerSkillType.WaveEvoGem);
                if (winnerPlayerSkill != null && winnerPlayerSkill.Level > 0)
                {
                    winnerReward = (int)((waveReward + evoGemLoot) * winnerPlayerSkill.CurrentPlayerSkillUpgrade.Amount);
                }

                EarnEvolutionStone(winnerReward);

                UserData.MasterChallengeResult = string.Format("{0}_{1}_{2}", waveReward, evoGemLoot, winnerReward);
            }
        }

        /// <summary>
        /// Returns the first-clear orbs only while CompleteCount is 0, so it must be called before
        /// CompleteWave counts the clear.
        /// </summary>
        public long GetClearWaveEarnOrb()
        {
            UserWave userWave = GetUserWave(UserData.CurrentMapId, UserData.CurrentWave);
            if ( userWave.CompleteCount == 0)
            {
                return GetWaveConfig(UserData.CurrentWave, UserData.CurrentMapId).FirstClearEarnOrb;
            }

            return 0;
        }

        /// <summary>
        /// The loop clears collect counts on the previous map, because it runs before CurrentMapId
        /// changes. Run fields then restart at wave 1, and every tower is reset to master level 1,
        /// with master mode on only for master challenge maps.
        /// </summary>
        public void SelectMap(int mapId)
        {
            foreach (UserWave userWave in UserWaveList.Where(x => x.MapId == UserData.CurrentMapId))
            {
                userWave.HeroEnemyCollectCount = 0;
                userWave.SpecialEnemyCollectCount = 0;
                UserWaveDao.Save(userWave);
            }

            UserData.TotalDamage = 0;
            UserData.RetryCount = 0;
            UserData.CurrentMapId = mapId;
            UserData.CurrentWave = 1;

            UserData.UserMasterCoin = 0;
            UserData.TempEvoGemLootForWave = 0;
            UserData.EvoGemLoot = 0;
            UserData.MasterChallengeResult = string.Empty;
            UserData.TempMasterCoinForWave = 0;


            UserMap userMap = GetUserMap(mapId);

            if (userMap != null && !userMap.Played)
            {
                userMap.Played = true;
                UserMapDao.Save(userMap);
            }

            foreach (UserTower userTower in UserTowerDict.Values)
            {
                userTower.CanSelect = true;
                userTower.MasterLevel = 1;
                UpdateTowerMasterUpgradeInfo(userTower, userTower.MasterLevel);
                userTower.SetInMasterMode(userMap.Map.MapType == "MasterChallenge");
                UserTowerDao.Save(userTower);
            }

            if (userMap.Map.MapType == "MasterChallenge")
            {
                RemoveAllTower();

                // Each skill from FireCount to SinTime is set to level 1. If that level still has
                // an upgrade cost, it drops back to 0, so only skills whose first level is free
                // start owned.
                for (int i = (int)PlayerSkillType.FireCount; i <= (int)PlayerSkillType.SinTime; i++)
                {
                    UserPlayerSkill userPlayerSkill = GetUserPlayerSkill(i);
                    userPlayerSkill.Level = 1;
                    UpdatePlayerSkillInfo(userPlayerSkill, 0);
                    if (userPlayerSkill.CurrentPlayerSkillUpgrade.UpgradeCurrencyAmount != 0)
                    {
                        userPlayerSkill.Level = 0;
                        UpdatePlayerSkillInfo(userPlayerSkill, 0);
                    }
                    UserPlayerSkillDao.Save(userPlayerSkill);
                }
            }

            UpdateGameAction("TowerSetup");
            UserDataDao.Save(UserData);
        }

        /// <summary>
        /// Reports the enemy kill count only when the social service is initialised and the stats
        /// record no cheat use.
        /// </summary>
        public void SubmitLeaderboardScore()
        {
            if (SocialService.Inited && UserStats.UsedCheat == false)
            {
                SocialService.ReportLeaderBoardScore("LEADERBOARD_ID_PLACEHOLDER", UserStats.EnemyKillCount);
            }
        }

        #endregion

        public void SetSelectedMasterChallengeUserTower(UserTowerGroup utg)
        {
            _selectedMasterChallengeUserTower = utg;
        }

        public UserTowerGroup SelectedMasterChallengeUserTower { get { return _selectedMasterChallengeUserTower; } }

        #region Cheats

        public bool CheatForceBonusman
        {
            get { return _CheatForceBonusman; }
        }
        /// <summary>
        /// Turning force-bonusman on turns force-salesman off. Turning it off leaves force-salesman
        /// as it is.
        /// </summary>
        public void ToggleForceBonusmanNextWave()
        {
            if(!_CheatForceBonusman)
            {
                _CheatForceBonusman = true;
                _CheatForceSalesman = false;
            }
            else
            {
                _CheatForceBonusman = false;
            }
        }

        public bool CheatForceSalesman
        {
            get { return _CheatForceSalesman; }
        }
        public void ToggleForceSalesmanNextWave()
        {
            if (!_CheatForceSalesman)
            {
                _CheatForceSalesman = true;
                _CheatForceBonusman = false;
            }
            else
            {
                _CheatForceSalesman = false;
            }
        }

        public bool CheatForceSalemanBundle { get { return _CheatForceSalemanBundle; } }
        /// <summary>
        /// The salesman flag always follows the bundle flag, so turning the bundle off also clears
        /// a salesman flag that was set separately.
        /// </summary>
        public void ToggleForceSalesmanBundleNextWave()
        {
            if (!_CheatForceSalemanBundle)
            {
                _CheatForceSalemanBundle = true;
                _CheatForceBonusman = false;
            }
            else
            {
                _CheatForceSalemanBundle = false;
            }
            _CheatForceSalesman = _CheatForceSalemanBundle;
        }

        public bool CheatForceKnomes { get { return _CheatForceKnomes; } }
        public void ToggleForceKnomesNextWave()
        {
            _CheatForceKnomes = !_CheatForceKnomes;
        }

        public int CheatWaveIncrement { get { return _CheatWaveIncrement; } }
        /// <summary>
        /// Cycles the wave step through 1, 5, 10, 20 and back to 1; any other value resets it to 1.
        /// </summary>
        public void ToggleCheatWaveIncrement()
        {
            if(_CheatWaveIncrement == 1)
            {
                _CheatWaveIncrement = 5;
            }
            else if(_CheatWaveIncrement == 5)
            {
                _CheatWaveIncrement = 10;
            }
            else if(_CheatWaveIncrement == 10)
            {
                _CheatWaveIncrement = 20;
            }
            else
            {
                _CheatWaveIncrement = 1;
            }
        }

        public bool CheatBuyIAP { get { return _CheatBuyIAP; } }
        public void ToggleCheatBuyIAP()
        {
            _CheatBuyIAP = !_CheatBuyIAP;
        }

		#endregion 
    }
}
