/*
 * Loads the player's saved records and the game's config tables from their DAOs on first property
 * access, caches them in backing fields, and exposes methods that change those records and save
 * them. UserStats and UserData each keep one stored row: the first access reads the first row
 * found, or creates and stores a default one. Currency calls are routed by a currency-type string
 * to per-currency checks and to spend/earn methods that share one lock. Tapjoy tracking is skipped
 * for most events once UsedCheat is set. UpdateGameAction sets the game-flow state and commits the
 * unit of work and the database for the WaveActive and WaveLose states. Config lookups return 0
 * for a missing key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MTD.Business;
using MTD.Models;
using UnityEngine;
using Melsatra;

namespace MTD.Services
{
	public partial class UserService : IUserService
	{	
		/// <summary>
		/// Reads the first stored UserStats row on first access. If there is none, it creates a row
		/// with every counter at zero and every flag false and stores it, so later calls all share
		/// one cached instance.
		/// </summary>
		[Preload]
		public UserStats UserStats
		{
			get
			{
				if (_UserStats == null)
				{
					// All rows are read and only the first is kept; any extra rows are ignored.
					_UserStats = UserStatsDao.GetAll().ToList().FirstOrDefault();
					
					if (_UserStats == null)
					{					
						_UserStats = new UserStats
						{
							UsedCheat = false,
							RetryCount = 0,
							OrbEarnCount = 0,
							OrbUseCount = 0,
							OrbGachaCount = 0,
							OrbGachaRareCount = 0,
							GemGachaEpicCount = 0,
							EnemyKillCount = 0,
							ShareFBCount = 0,
							EarnFBLoginGem = false,
							LogIapAB = false,
							SellerBundleShow = false,
						};
					
						UserStatsDao.Create(_UserStats);
					}
				}
			
				return _UserStats;
			}
		}
		
		/// <summary>
		/// The flag only ever goes from false to true, and it is saved only on that change. Once it
		/// is set, TapjoyTrackEvent and LogBundle stop sending most events.
		/// </summary>
		public void MarkUsedCheat()
		{
			if (!UserStats.UsedCheat)
			{
				UserStats.UsedCheat = true;
				UserStatsDao.Save(UserStats);
			}
		}
		
		/// <summary>
		/// One-way flag, saved only on change. It also supplies the B digit in LogBundle detail
		/// strings and decides whether product 304 is logged.
		/// </summary>
		public void EnableGameSpeed()
		{
			if (!UserStats.EnabledGameSpeed)
			{
				UserStats.EnabledGameSpeed = true;
				UserStatsDao.Save(UserStats);
			}
		}
		
		/// <summary>
		/// The count is added without a range check, so a negative count lowers the total.
		/// UserStats is saved on every call.
		/// </summary>
		public void UpdateEnemyKillCount(int count)
		{
			UserStats.EnemyKillCount += count;
			UserStatsDao.Save(UserStats);
		}
		
		/// <summary>
		/// SellerBundleShow is one of the two conditions that let LogBundle send its one-time
		/// IapPack_AB event.
		/// </summary>
		public void EnableSellerBundleShow()
		{
			if (!UserStats.SellerBundleShow)
			{
				UserStats.SellerBundleShow = true;
				UserStatsDao.Save(UserStats);
			}
		}
		
		/// <summary>
		/// After the first call EarnFBLoginGem stays true, so CanShowFBLoginInWhatsnew returns
		/// false from then on.
		/// </summary>
		public void UpdateFBLogin()
		{
			if (!UserStats.EarnFBLoginGem)
			{
				UserStats.EarnFBLoginGem = true;
				UserStatsDao.Save(UserStats);
			}
		}
		
		public bool CanShowFBLoginInWhatsnew()
		{
			return !UserStats.EarnFBLoginGem;
		}
		
		/// <summary>
		/// Dispatches by event name under _statsLock. Wave, video and login events go to Tapjoy
		/// only while UsedCheat is false. The three gacha events never go to Tapjoy; they only add
		/// value to their counters. An unknown name changes nothing, but UserStats is still saved.
		/// </summary>
		public void TapjoyTrackEvent(string tapjoyEvent, int value = 1, int value2 = 0, string type = "")
		{
			lock (_statsLock)
			{
				switch (tapjoyEvent)
				{
				case TapjoyEvent.HighestWaveCompleted:
					if (!UserStats.UsedCheat)
					{
						// value and value2 are sent as two numeric fields; LoseWave and Retry pass
						// the map id and the wave number.
						TapjoyService.TrackEvent(TapjoyEvent.HighestWaveCompleted, value, value2);
					}
					break;
				case TapjoyEvent.LoseWave:
					if (!UserStats.UsedCheat)
					{
						TapjoyService.TrackEvent(TapjoyEvent.LoseWave, value, value2);
					}
					break;
				case TapjoyEvent.RetryWave:
					if (!UserStats.UsedCheat)
					{
						TapjoyService.TrackEvent(TapjoyEvent.RetryWave, value, value2);
					}
					break;
				// The gacha counters are updated whether or not cheats were used.
				case TapjoyEvent.OrbGachaCount:
					UserStats.OrbGachaCount += value;
					break;
				case TapjoyEvent.OrbGachaRareCount:
					UserStats.OrbGachaRareCount += value;
					break;
				case TapjoyEvent.GemGachaEpicCount:
					UserStats.GemGachaEpicCount += value;
					break;
				case TapjoyEvent.VideoRetryPlay:
				case TapjoyEvent.VideoRetryShow:
					if (!UserStats.UsedCheat)
					{
						TapjoyService.TrackEvent(tapjoyEvent, value, value2);
					}
					break;
				case TapjoyEvent.VideoBonusPlay:
				case TapjoyEvent.VideoBonusShow:
					if (!UserStats.UsedCheat)
					{
						// type is appended straight after the event name with no separator, and
						// value and value2 are not sent.
						string eventName = string.Format("{0}{1}", tapjoyEvent, type);
						TapjoyService.TrackEvent(eventName);
					}
					break;
				case TapjoyEvent.FacebookLoginSuccess:
				case TapjoyEvent.FacebookLoginFail:
					if (!UserStats.UsedCheat)
					{
						// Login results send type as the detail with a count of 1; value and
						// value2 are ignored.
						TapjoyService.TrackEventDetail(null, tapjoyEvent, type, 1);
					}
					break;
				}
				// The save sits outside the switch, so it runs for every event, including ones
				// that changed nothing.
				UserStatsDao.Save(UserStats);
			}
		}
		
		/// <summary>
		/// Sends bundle-purchase events for a store product id, with a detail string of letter and
		/// digit pairs. It returns early when Common.CanLogIapBundle is false (CheckFirstLaunch
		/// turns it on) or when cheats were used. In each detail string, bundle 301's Purchased
		/// state is the A digit and EnabledGameSpeed is the B digit.
		/// </summary>
		public void LogBundle(int storeProductId)
		{
			if (!Common.CanLogIapBundle() || UserStats.UsedCheat)
			{
				return;
			}
			
			string eventName = TapjoyEvent.GetIapBundleEventName(storeProductId);
			UserStoreProductBundle permanentUserStoreProductBundle = GetUserStoreProductBundle(301);
			
			// For 301 and 304 the plain event fires only when bundle 301 has been bought (for id
			// 301) or game speed is enabled (for id 304).
			if (storeProductId == 301 || storeProductId == 304)
			{
				if ((storeProductId == 301 && permanentUserStoreProductBundle.Purchased) || (storeProductId == 304 && UserStats.EnabledGameSpeed))
				{
					TapjoyService.TrackEvent(eventName);
				}
				
				// One-time AB report. LogIapAB is set and saved before the event is sent, so it is
				// never sent twice. It needs bundle 301 bought or its RemainTime at zero or below,
				// and either the seller bundle shown or game speed enabled. Example: 301 bought
				// and speed off gives "A1B0".
				if (!UserStats.LogIapAB && permanentUserStoreProductBundle != null)
				{
					if (permanentUserStoreProductBundle.Purchased || permanentUserStoreProductBundle.RemainTime <= 0)
					{
						if (UserStats.SellerBundleShow || UserStats.EnabledGameSpeed)
						{
							UserStats.LogIapAB = true;
							UserStatsDao.Save(UserStats);
							string detail = string.Format("A{0}B{1}", permanentUserStoreProductBundle.Purchased ? 1 : 0, UserStats.EnabledGameSpeed ? 1 : 0);
							TapjoyService.TrackEventDetail(null, "IapPack_AB", detail, 1);
						}
					}
				}
			}
			else
			{
				// Shared base string; for example, 301 not bought and speed on gives "A0B1".
				// Letters for the other bundles are then appended: C for 302, D for 305, E for
				// 306, F for 303. Any other id builds this string but sends nothing.
				string detail = string.Format("A{0}B{1}", permanentUserStoreProductBundle.Purchased ? 1 : 0, UserStats.EnabledGameSpeed ? 1 : 0);
				UserStoreProductBundle userStoreProductBundle = GetUserStoreProductBundle(storeProductId);
				
				if (storeProductId == 305)
				{
					// Example: "A0B1" with 305 bought becomes "A0B1D1".
					detail = string.Format("{0}D{1}", detail, userStoreProductBundle.Purchased ? 1 : 0);
					TapjoyService.TrackEventDetail(null, eventName, detail, 1);
				}
				else if (storeProductId == 306)
				{
					detail = string.Format("{0}E{1}", detail, userStoreProductBundle.Purchased ? 1 : 0);
					TapjoyService.TrackEventDetail(null, eventName, detail, 1);
				}
				else if (storeProductId == 302)
				{
					// Bundle 302 appends its C digit after a prefix that depends on state. With
					// 301 bought, only C is added. Otherwise, with speed on, the D digit for 305
					// comes first; with speed off, the E digit for 306 comes first. Example: 301
					// not bought, speed off, 306 bought, 302 not bought gives "A0B0E1C0".
					if (permanentUserStoreProductBundle.Purchased)
					{
						detail = string.Format("{0}C{1}", detail, userStoreProductBundle.Purchased ? 1 : 0);
					}
					else if (UserStats.EnabledGameSpeed)
					{
						UserStoreProductBundle storeBundle305 = GetUserStoreProductBundle(305);
						detail = string.Format("{0}D{1}C{2}", detail, storeBundle305.Purchased ? 1 : 0, userStoreProductBundle.Purchased ? 1 : 0);
					}
					else
					{
						UserStoreProductBundle storeBundle306 = GetUserStoreProductBundle(306);
						detail = string.Format("{0}E{1}C{2}", detail, storeBundle306.Purchased ? 1 : 0, userStoreProductBundle.Purchased ? 1 : 0);
					}
					
					TapjoyService.TrackEventDetail(null, eventName, detail, 1);
				}
				else if (storeProductId == 303)
				{
					UserStoreProductBundle storeBundle302 = GetUserStoreProductBundle(302);
					// detail303 pairs the 302 state (C) with the 303 state (F), and it goes after
					// the same D or E choice used for 302. Example: 301 bought, speed on, 302 and
					// 303 bought gives "A1B1C1F1".
					string detail303 = string.Format("C{0}F{1}", storeBundle302.Purchased ? 1 : 0, userStoreProductBundle.Purchased ? 1 : 0);
					
					if (permanentUserStoreProductBundle.Purchased)
					{
						detail = string.Format("{0}{1}", detail, detail303);
					}
					else if (UserStats.EnabledGameSpeed)
					{
						UserStoreProductBundle storeBundle305 = GetUserStoreProductBundle(305);
						detail = string.Format("{0}D{1}{2}", detail, storeBundle305.Purchased ? 1 : 0, detail303);
					}
					else
					{
						UserStoreProductBundle storeBundle306 = GetUserStoreProductBundle(306);
						detail = string.Format("{0}E{1}{2}", detail, storeBundle306.Purchased ? 1 : 0, detail303);
					}
					
					TapjoyService.TrackEventDetail(null, eventName, detail, 1);
				}
			}
		}
	}
	
	public partial class UserService : IUserService
	{		
        /// <summary>
        /// Reads the first stored UserData row, or creates one at map 1, wave 1, with starting
        /// currencies from InitialConfig and energy at the MaximumEnergyCount config value. Inited
        /// starts false, which is what makes CheckFirstLaunch run its setup. A stored row left in
        /// WaveActive or WaitForNpc is moved back to WaitForStart.
        /// </summary>
        [Preload]
        public UserData UserData
        {
            get
            {
                if (_UserData == null)
                {
                    _UserData = UserDataDao.GetAll().ToList().FirstOrDefault();
                    
                    if (_UserData == null)
                    {                      
                        _UserData = new UserData 
                        {
                            CurrentMapId = 1,
                            UserCoin = InitialConfig.InitialCoin,
                            UserGem = InitialConfig.InitialGem,
                            UserOrb = InitialConfig.InitialOrb,
                            CurrentWave = 1,
                            Inited = false,
                            GameTime = 0f,
                            ActionType = "WaitForStart",
                            RetryCount = 0,
                            FreeRetryRemainTime = 0,
                            EnergyRemainTime = 0,
                            UserEnergy = (int)GetGeneralConfig("MaximumEnergyCount"),
                        };
                        
                        UserDataDao.Create(_UserData);
                    }
                    else if (_UserData.ActionType == "WaveActive" || _UserData.ActionType == "WaitForNpc")
                    {
                        // This change is only made in memory; it is written at the next
                        // UserDataDao.Save of UserData.
                        _UserData.ActionType = "WaitForStart";
                    }
                }
                
                return _UserData;
            }
        }
        
         /// <summary>
         /// Returns true only on the call that sets Inited. That call records the launch and
         /// sign-out times and the app version, sets music, sound and notification prefs to 1.0,
         /// enables bundle logging for LogBundle, and sends IapPackStart. Later calls return false
         /// and do nothing.
         /// </summary>
         public bool CheckFirstLaunch()
        {
            if (!UserData.Inited)
            {
                UserData.LaunchTime = DateTime.Now;
                UserData.SignOutTime = DateTime.Now;
                UserData.LaunchVersion = ApplicationDetails.CurrentDetails.ApplicationVersion;
                UserData.Inited = true;
                UserDataDao.Save(UserData);
                PlayerPrefs.SetFloat("music_volume", 1.0f);
                PlayerPrefs.SetFloat("sound_volume", 1.0f);
                PlayerPrefs.SetFloat("notification_enabled", 1.0f);
				
				Common.EnableLogIapBundle();
				
				TapjoyService.TrackEvent(TapjoyEvent.IapPackStart);
                
                // Writes the three preferences set above to storage.
                PlayerPrefs.Save();
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Sharing is allowed if the user has never shared, if the day of the month differs from
        /// the last share's, or if at least one whole day has passed. The last check covers dates
        /// with the same day number in different months, such as the 5th of one month and the 5th
        /// of the next.
        /// </summary>
        public bool CanShareFBPost()
        {
            if (UserStats.ShareFBCount == 0)
            {
                return true;
            }
            else if (DateTime.Now.Day != UserData.LastFBShare.Day)
            {
                return true;
            }
            else if ((DateTime.Now - UserData.LastFBShare).Days >= 1)
            {
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// Both records are saved because CanShareFBPost reads the count from UserStats and the
        /// timestamp from UserData.
        /// </summary>
        public void UpdateFBShare(int count)
        {
            UserStats.ShareFBCount += count;
            UserStatsDao.Save(UserStats);
            UserData.LastFBShare = DateTime.Now;
            UserDataDao.Save(UserData);
        }
       
        /// <summary>
        /// The flag is true when any achievement entry that has a definition has reached that
        /// definition's Amount; entries without a definition are skipped. UserData is not saved
        /// here.
        /// </summary>
        public void InitUserData()
        {
            UserData.HasAchievementReward = UserAchievementList.Any(x => x.Achievement!=null && x.Amount >= x.Achievement.Amount);
        }
        
        public void UpdateSignOutTime()
        {
            UserData.SignOutTime = DateTime.Now;
            UserData.GameTime = GameTime.CurrentGameTime;
            UserDataDao.Save(UserData); 
        }
		
		/// <summary>
		/// Unknown currency types return false here, and SpendCurrency and EarnCurrency ignore
		/// them. The keys must match exactly, for example "EvoGem" for evolution stones.
		/// </summary>
		public bool CanSpendCurrency(string currencyType, long amount)
		{
			switch (currencyType)
			{
				case "Coin":
					return CanSpendCoin(amount);
				case "Gem":
					return CanSpendGem(amount);
				case "Orb":
					return CanSpendOrb(amount);
				case "PowerStone":
					return CanSpendPowerStone(amount);
				case "EvoGem":
					return CanSpendEvolutionStone(amount);
				case "MasterCoin":
					return CanSpendMasterCoin(amount);
			}
			return false;
		}
		
		/// <summary>
		/// Spending subtracts without checking the balance, so the balance check belongs to
		/// CanSpendCurrency before this call.
		/// </summary>
		public void SpendCurrency (string currencyType, long amount)
		{
			switch (currencyType)
			{
                case "Coin":
                    SpendCoin(amount);
                    break;
                case "Gem":
                    SpendGem(amount);
                    break;
                case "Orb":
                    SpendOrb(amount);
                    break;
				case "PowerStone":
					SpendPowerStone(amount);
					break;
				case "EvoGem":
					SpendEvolutionStone(amount);
					break;
				case "MasterCoin":
					SpendMasterCoin(amount);
					break;
			}
		}
		
		public void EarnCurrency (string currencyType, long amount)
		{
			switch (currencyType)
			{
				case "Coin":
					EarnCoin(amount);
					break;
				case "Gem":
					EarnGem(amount);
					break;
				case "Orb":
					EarnOrb(amount);
					break;
				case "PowerStone":
					EarnPowerStone(amount);
					break;
				case "EvoGem":
					EarnEvolutionStone(amount);
					break;
				case "MasterCoin":
					EarnMasterCoin(amount);
					break;
			}
		}
		
		/// <summary>
		/// Only the balance is compared, so a zero or negative amount always passes.
		/// </summary>
		public bool CanSpendCoin(long amount)
		{
			return UserData.UserCoin >= amount;
		}
		
		/// <summary>
		/// All currencies share _currencyLock. A negative amount is logged and ignored in both
		/// spend and earn, so earning can never lower a balance. UserData is saved after each
		/// change.
		/// </summary>
		public void SpendCoin(long amount)
		{
			lock (_currencyLock)
			{
				if (amount < 0)
				{
					Debug.LogWarning("spend coin negative amount: "+amount);
					return;
				}
				
				UserData.UserCoin -= amount;
				UserDataDao.Save(UserData);
			}
		}
		
		public void EarnCoin(long amount)
		{
			lock (_currencyLock)
			{
				if (amount < 0)
				{
					Debug.LogWarning("earn coin negative amount: "+amount);
					return;
				}
				
				UserData.UserCoin += amount;		
				UserDataDao.Save(UserData);
			}
		}
		
		/// <summary>
		/// Same comparison as coins, applied to the gem balance.
		/// </summary>
		public bool CanSpendGem(long amount)
		{
			return UserData.UserGem >= amount;
		}
		
		public void SpendGem(long amount)
		{
			lock (_currencyLock)
			{
				if (amount < 0)
				{
					Debug.LogWarning("spend gem negative amount: "+amount);
					return;
				}
				
				UserData.UserGem -= amount;
				UserDataDao.Save(UserData);
			}
		}
		
		public void EarnGem(long amount)
		{
			lock (_currencyLock)
			{
				if (amount < 0)
				{
					Debug.LogWarning("earn gem negative amount: "+amount);
					return;
				}
				
				UserData.UserGem += amount;
				UserDataDao.Save(UserData);
			}
		}
        
        /// <summary>
        /// Orb spend and earn below follow the coin pattern: same lock, negative amounts rejected,
        /// saved each time.
        /// </summary>
        public bool CanSpendOrb(long amount)
        {
            return UserData.UserOrb >= amount;
        }
        
        public void SpendOrb(long amount)
        {
			lock (_currencyLock)
			{
				if (amount < 0)
				{
					Debug.LogWarning("spend orb negative amount: "+amount);
					return;
				}
				
				UserData.UserOrb -= amount;
				UserDataDao.Save(UserData);
			}
        }
        
        public void EarnOrb(long amount)
        {
			lock (_currencyLock)
			{
				if (amount < 0)
				{
					Debug.LogWarning("earn orb negative amount: "+amount);
					return;
				}
				
				UserData.UserOrb += amount;
				UserDataDao.Save(UserData);
			}
        }
        
        /// <summary>
        /// Power stones follow the coin pattern.
        /// </summary>
        public bool CanSpendPowerStone(long amount)
        {
            return UserData.UserPowerStone >= amount;
        }
        
        public void SpendPowerStone(long amount)
        {
			lock (_currencyLock)
			{
				if (amount < 0)
				{
					Debug.LogWarning("spend power stone negative amount: "+amount);
					return;
				}
				
				UserData.UserPowerStone -= amount;
				UserDataDao.Save(UserData);
			}
        }
        
        public void EarnPowerStone(long amount)
        {
			lock (_currencyLock)
			{
				if (amount < 0)
				{
					Debug.LogWarning("earn power stone negative amount: "+amount);
					return;
				}
				
				UserData.UserPowerStone += amount;
				UserDataDao.Save(UserData);
			}
        }
		
		/// <summary>
		/// Evolution stones follow the coin pattern; CanSpendCurrency reaches this through the
		/// "EvoGem" key.
		/// </summary>
		public bool CanSpendEvolutionStone(long amount)
		{
			return UserData.UserEvolutionStone >= amount;
		}
		
		public void SpendEvolutionStone(long amount)
		{
			lock (_currencyLock)
			{
				if (amount < 0)
				{
					Debug.LogWarning("spend evolution stone negative amount: "+amount);
					return;
				}
				
				UserData.UserEvolutionStone -= amount;
				UserDataDao.Save(UserData);
			}
		}
		
		public void EarnEvolutionStone(long amount)
		{
			lock (_currencyLock)
			{
				if (amount < 0)
				{
					Debug.LogWarning("earn evolution stone negative amount: "+amount);
					return;
				}
				
				UserData.UserEvolutionStone += amount;
				UserDataDao.Save(UserData);
			}
		}
		
		/// <summary>
		/// The check counts TempMasterCoinForWave, but SpendMasterCoin subtracts only from
		/// UserMasterCoin. With 30 stored and 20 temporary, a spend of 40 passes, and
		/// UserMasterCoin drops to -10.
		/// </summary>
		public bool CanSpendMasterCoin(long amount)
		{
			return UserData.UserMasterCoin + UserData.TempMasterCoinForWave >= amount;
		}
		
		/// <summary>
		/// Master coin changes are not saved here; they stay in memory until another method saves
		/// UserData.
		/// </summary>
		public void SpendMasterCoin(long amount)
		{
			lock (_currencyLock)
			{
				if (amount < 0)
				{
					Debug.LogWarning("spend master coin negative amount: "+amount);
					return;
				}
				
				UserData.UserMasterCoin -= amount;
			}
		}
		
		public void EarnMasterCoin(long amount)
		{
			lock (_currencyLock)
			{
				if (amount < 0)
				{
					Debug.LogWarning("earn master coin negative amount: "+amount);
					return;
				}
				
				UserData.UserMasterCoin += amount;
			}
		}
		
		/// <summary>
		/// Order matters here. The map result is finished as a loss first, then WaveLose is set,
		/// which commits the database. Next all user bonuses are removed, and finally the loss is
		/// tracked with the map id and wave.
		/// </summary>
		public void LoseWave()
		{
			FinishMapCalcResult(false);
			UpdateGameAction("WaveLose");

			foreach (var userBonus in UserBonusList)
			{
				RemoveUserBonus(userBonus);
			}
			
			TapjoyTrackEvent(TapjoyEvent.LoseWave, UserData.CurrentMapId, UserData.CurrentWave, string.Empty);
		}
		
		/// <summary>
		/// The retry is tracked first, so the event carries the wave before any change. Every
		/// player skill is set back to Idle. With waveBonus, only an existing DamageBuff bonus is
		/// refreshed from config; none is created if it is missing. The method ends in TowerSetup
		/// and saves.
		/// </summary>
		public void Retry(int retryWave, bool waveBonus = false)
		{
			TapjoyTrackEvent(TapjoyEvent.RetryWave, UserData.CurrentMapId, UserData.CurrentWave, string.Empty);
			
			foreach (var userPlayerSkill in UserPlayerSkillList)
			{
				userPlayerSkill.ActionType = "Idle";
			}
			
			// Example: at wave 7, retrying wave 7 raises RetryCount by one. Retrying wave 5 moves
			// to wave 5, resets RetryCount to 0, and clears the hero and special enemy counts for
			// every wave of the current map.
			if (UserData.CurrentWave == retryWave)
			{
				UserData.RetryCount++;
			}
			else
			{
				UserData.CurrentWave = retryWave;
				UserData.RetryCount = 0;

				foreach (var userWave in UserWaveList.Where(x => x.MapId == UserData.CurrentMapId))
				{
					userWave.HeroEnemyCollectCount = 0;
					userWave.SpecialEnemyCollectCount = 0;
					UserWaveDao.Save(userWave);
				}
			}
			
			if (waveBonus)
			{
				var retryBonus = UserBonusList.FirstOrDefault(x => x.BonusType == "DamageBuff");
				
				if (retryBonus != null)
				{
					retryBonus.Amount = GetGeneralConfig("RetryBonusAmount");
					retryBonus.RemainWave = (int)GetGeneralConfig("RetryBonusWaveCount");
					// The cached damage bonus is recomputed after the amount changes so the two
					// stay in step.
					UserBonusDamage = GetUserBonusAmount("DamageBuff");
					UserBonusDao.Save(retryBonus);
				}
			}

			UpdateGameAction("TowerSetup");
			UserDataDao.Save(UserData);
		}
		
		public void RefreshFreeRetryCooldown()
		{
			UserData.FreeRetryRemainTime = (int)GetGeneralConfig("FreeRetryCooldown");
			UserDataDao.Save(UserData);
		}
		
		/// <summary>
		/// Energy is refilled to the configured maximum and the refill timer is cleared.
		/// </summary>
		public void RestoreEnergy()
		{
			UserData.UserEnergy = (int)GetGeneralConfig("MaximumEnergyCount");
			UserData.EnergyRemainTime = 0;
			UserDataDao.Save(UserData);
		}
		
		/// <summary>
		/// Does nothing when energy is already zero. The refill timer starts only when spending
		/// from full. With a maximum of 5, going from 5 to 4 sets EnergyRemainTime to
		/// EnergyRefillTime; going from 4 to 3 leaves the running timer alone.
		/// </summary>
		public void UseEnergy()
		{
			if (UserData.UserEnergy == 0)
			{
				return;
			}
			
			if (UserData.UserEnergy == (int)GetGeneralConfig("MaximumEnergyCount"))
			{
				UserData.EnergyRemainTime = (int)GetGeneralConfig("EnergyRefillTime");
			}
			
			UserData.UserEnergy--;
			UserDataDao.Save(UserData);
		}
		
		public void IncrementInviteCount()
		{
			UserData.InviteRewardCount++;
			UserDataDao.Save(UserData);
		}
		
		/// <summary>
		/// The lock covers only setting the state and saving it. WaveActive and WaveLose also
		/// commit the unit of work and the database, so those two states are written through at
		/// once.
		/// </summary>
		public void UpdateGameAction(string actionType)
		{
			lock (_gameActionLock)
			{
				UserData.ActionType = actionType;
				UserDataDao.Save(UserData);
			}
			
			if (actionType == "WaveActive"
					|| actionType == "WaveLose")
			{
				CommitUnitOfWork();
				CommitDatabase();
			}
		}
	}
	
	public partial class UserService : IUserService
	{
		/* general config start */
		
		[Preload]
		protected Dictionary<string, GeneralConfig> GeneralConfigDict
		{
			// Built once from every config row. ToDictionary throws if two rows share a Key.
			get
			{
				if (_GeneralConfigDict == null)
				{				
					_GeneralConfigDict = GeneralConfigDao.GetAll().ToDictionary(x => x.Key);
				}
				return _GeneralConfigDict;
			}
		}
		
		/// <summary>
		/// A missing key is logged and returns 0. Callers that cast the result get 0 too; for
		/// example, a missing MaximumEnergyCount gives a new user zero energy.
		/// </summary>
		public float GetGeneralConfig(string key)
		{
			if (GeneralConfigDict.ContainsKey(key))
			{
				return GeneralConfigDict[key].Value;
			}
			
			Debug.Log("general config "+key+" not found!");
			return 0;
		}
		
		public int GetPowerStoneMaxLevel()
		{
			return (int)GetGeneralConfig("PowerStoneMaxLevel");
		}
		
		public long GetPowerStoneInitCost()
		{
			return (long)GetGeneralConfig("PowerStoneInitialCost");
		}
		
		public long GetPowerStoneIncrementCost()
		{
			return (long)GetGeneralConfig("PowerStoneIncrementalCost");
		}
		
		public float GetPowerStoneMultiplier()
		{
			return GetGeneralConfig("PowerStoneMultiplier");
		}
		
		public int GetRemoveTowerCount(bool firstWave)
		{
			if (firstWave)
			{
				// The integer Random.Range excludes its upper bound, so +1 makes the configured
				// maximum possible: min 2 and max 4 give 2, 3 or 4. Later waves use the Adv pair
				// instead.
				return UnityEngine.Random.Range((int)GetGeneralConfig("RemoveTowerMin"), (int)GetGeneralConfig("RemoveTowerMax")+1);
			}
			else
			{
				return UnityEngine.Random.Range((int)GetGeneralConfig("RemoveTowerAdvMin"), (int)GetGeneralConfig("RemoveTowerAdvMax")+1);
			}
		}
		
		public float GetSlotDamageRatio(string key)
		{
			return GetGeneralConfig(key);
		}
		
		[Preload]
		public InitialConfig InitialConfig
		{					
			get
			{
                if (_InitialConfig == null)
                {
                    // First() throws on an empty table, unlike the FirstOrDefault used for the
                    // user rows.
                    _InitialConfig = InitialConfigDao.GetAll().ToList().First();
                }
                return _InitialConfig;
            }
		}
		
		/* general config end */
		
		public bool ResetMapAtStart()
		{
			// An Element map still waiting to start is selected again and the method returns true.
			// Because loading UserData turns mid-wave states into WaitForStart, an interrupted
			// Element wave also lands here. A MasterChallenge map puts every user tower into
			// master mode and returns false.
			var currentMap = GetMap(UserData.CurrentMapId);

			if (currentMap.MapType == "Element" && UserData.ActionType == "WaitForStart")
			{
				SelectMap(UserData.CurrentMapId);
				return true;
			}
			else if (currentMap.MapType == "MasterChallenge")
			{
				foreach (var userTower in UserTowerDict.Values)
				{
					userTower.SetInMasterMode(true);
				}
			}
			return false;
		}
	}
	
	public partial class UserService : IUserService
	{
		/// <summary>
		/// Built once, keyed by EnemyId (duplicate ids throw). Each enemy receives its skills from
		/// EnemySkillList; GetEnemySkill scans the whole list once per enemy.
		/// </summary>
		[Preload]
		public Dictionary<int, Enemy> EnemyDict
		{
			get
			{
				if (_EnemyDict == null)
				{
					_EnemyDict = EnemyDao.GetAll().ToDictionary(x => x.EnemyId);
					
					foreach (var enemy in _EnemyDict.Values)
					{
						var enemySkills = GetEnemySkill(enemy.EnemyId);
						foreach(var enemySkill in enemySkills){
							enemy.AddEnemySkill(enemySkill);
						}
					}					
				}
				return _EnemyDict;
			}
		}
		
		/// <summary>
		/// Returns null for an id that has no enemy definition.
		/// </summary>
		public Enemy GetEnemy(int enemyId)
		{
			if (EnemyDict.ContainsKey(enemyId))
			{
				return EnemyDict[enemyId];
			}
			
			return null;
		}
	}
	
	public partial class UserService : IUserService
	{
		/// <summary>
		/// Stored rows are wrapped in an observable dictionary keyed by EnemyId, and each row is
		/// linked to its Enemy. A row whose id is not in EnemyDict gets a null Enemy.
		/// </summary>
		[Preload]
		public ObservableDictionary<int, UserEnemy> UserEnemyDict
		{
			get
			{
				if (_UserEnemyDict == null)
				{
					_UserEnemyDict = new ObservableDictionary<int, UserEnemy>(UserEnemyDao.GetAll().ToDictionary(x => x.EnemyId));
					
					foreach (var userEnemy in _UserEnemyDict.Values)
					{
						userEnemy.Enemy = GetEnemy(userEnemy.EnemyId);
					}
				}
				return _UserEnemyDict;
			}
		}
		
		public UserEnemy GetUserEnemy(int enemyId)
		{
			if (UserEnemyDict.ContainsKey(enemyId))
			{
				return UserEnemyDict[enemyId];
			}
			
			return null;
		}
		
		/// <summary>
		/// Each enemy that has no user row gets one, locked and not new. The row is stored and also
		/// added to the observable dictionary, so the in-memory view matches storage.
		/// </summary>
		public void InitUserEnemy()
		{
			foreach (var enemy in EnemyDict.Values)
			{
				var userEnemy = GetUserEnemy(enemy.EnemyId);
				
				if (userEnemy == null)
				{
					userEnemy = new UserEnemy
					{
						EnemyId = enemy.EnemyId,
						IsUnlocked = false,
						IsNew = false,
					};
					
					UserEnemyDao.Create(userEnemy);
					UserEnemyDict.Add(enemy.EnemyId, userEnemy);
					userEnemy.Enemy = enemy;
				}
			}
		}
		
		/// <summary>
		/// The list of unlocked, non-Static enemies sorted by Order is rebuilt on every call, and
		/// stepping back wraps around. With [A, B, C], the previous of A is C and the previous of B
		/// is A. First() throws when nothing is unlocked.
		/// </summary>
		public UserEnemy GetPrevEnemy(UserEnemy userEnemy)
		{
			_unlockedEnemyList = UserEnemyDict.Values.Where(x => x.IsUnlocked && x.Enemy.EnemyType != "Static").OrderBy(x => x.Enemy.Order).ToList();
	
			if (userEnemy == _unlockedEnemyList.First())
			{
				return _unlockedEnemyList.Last();
			}
			
			return _unlockedEnemyList[_unlockedEnemyList.IndexOf(userEnemy) - 1];
		}
		
		/// <summary>
		/// Mirrors GetPrevEnemy: with [A, B, C], the next of C is A and the next of A is B.
		/// </summary>
		public UserEnemy GetNextEnemy(UserEnemy userEnemy)
		{
			_unlockedEnemyList = UserEnemyDict.Values.Where(x => x.IsUnlocked && x.Enemy.EnemyType != "Static").OrderBy(x => x.Enemy.Order).ToList();
	
			if (userEnemy == _unlockedEnemyList.Last())
			{
				return _unlockedEnemyList.First();
			}
			
			return _unlockedEnemyList[_unlockedEnemyList.IndexOf(userEnemy) + 1];
		}
		
		/// <summary>
		/// A newly unlocked enemy is marked new until ReadUserEnemy clears the flag. Both methods
		/// save only when a flag actually changes.
		/// </summary>
		public void UnlockUserEnemy(UserEnemy userEnemy)
		{
			if (!userEnemy.IsUnlocked)
			{
				userEnemy.IsNew = true;
				userEnemy.IsUnlocked = true;
				UserEnemyDao.Save(userEnemy);
			}
		}
		
		public void ReadUserEnemy(UserEnemy userEnemy)
		{
			if (userEnemy.IsNew)
			{
				userEnemy.IsNew = false;
				UserEnemyDao.Save(userEnemy);
			}
		}
		
		[Preload]
		public List<EnemySkill> EnemySkillList
		{
			get
			{
				if (_EnemySkillList == null)
				{
					_EnemySkillList = EnemySkillDao.GetAll().ToList();
				}
				return _EnemySkillList;
			}
		}
		
		/// <summary>
		/// The filter is deferred and runs over the cached list each time the result is enumerated.
		/// </summary>
		public IEnumerable<EnemySkill> GetEnemySkill(int enemyId)
		{
			return EnemySkillList.Where(x => x.EnemyId == enemyId);
		}
		
		/// <summary>
		/// True only for the six listed freeze, stun and slow skill types.
		/// </summary>
		public bool IsTargetEnemySkill(string enemySkillType)
		{
			return enemySkillType == "FreezeTower" || enemySkillType == "AOEFreezeTower"
				|| enemySkillType == "StunTower" || enemySkillType == "AOEStunTower"
				|| enemySkillType == "SlowTower" || enemySkillType == "SlowAllTower";
		}
	}

	public partial class UserService : IUserService
	{
		[Preload]
		public Dictionary<int, Event> EventDictionary
		{
			get
			{
				if (_eventDictionary == null)
				{
					// Keyed by EventId, so duplicate ids throw; GetEvent returns null for unknown
					// ids.
					_eventDictionary = EventDao.GetAll().ToDictionary(x => x.EventId);
				}
				
				return _eventDictionary;
			}
		}
		
		private Event GetEvent(int eventId)
		{
			if (EventDictionary.ContainsKey(eventId))
			{
				return EventDictionary[eventId];
			}
			
			return null;
		}
	}
    
    public partial class UserService : IUserService
    {
        /// <summary>
        /// Groups UltraEnemyRate rows by RateType, then by MapId. A later row with the same pair
        /// replaces the earlier one. Example: rows (type 1, map 3) and (type 1, map 5) give outer
        /// key 1 with inner keys 3 and 5.
        /// </summary>
        [Preload]
        public Dictionary<int, Dictionary<int, UltraEnemyRate>> RateTypeToMapIdDictionary
        {
            get
            {
                if (_rateTypeToMapIdDictionary == null)
                {
                    _rateTypeToMapIdDictionary = new Dictionary<int, Dictionary<int, UltraEnemyRate>>();
                    var ultraEnemyRates = UltraEnemyRateDao.GetAll();
                    
                    foreach (var ultraEnemyRate in ultraEnemyRates)
                    {
                        if (!_rateTypeToMapIdDictionary.ContainsKey(ultraEnemyRate.RateType))
                        {
                            _rateTypeToMapIdDictionary[ultraEnemyRate.RateType] = new Dictionary<int, UltraEnemyRate>();
                        }

                        _rateTypeToMapIdDictionary[ultraEnemyRate.RateType][ultraEnemyRate.MapId] = ultraEnemyRate;
                    }
                }
                
                return _rateTypeToMapIdDictionary;
            }
        }
    }
}
