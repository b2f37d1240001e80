/*
 * Keeps the player's achievement progress and damage/coin buffs in cached lists loaded lazily from
 * their DAOs, and saves each change back through the same DAOs. It resolves collaborating services
 * and the database connection through SC on first use, and wraps transaction commits. It also
 * fills every property marked [Preload] through reflection in a coroutine that reports progress.
 * After an app update it can reset certain player skills and refund what their upgrades cost.
 */
using System.Collections.Generic;
using System.Reflection;
using Melsatra;
using Melsatra.Data;
using SQLite4Unity3d;
using UnityEngine;
using System.Linq;
using System.Collections;
using MTD.Models;
using MTD.Controllers;
using System;
using Facebook.Unity;
using MTD.Managers;
using Melsatra.AdsService;
using Melsatra.TrackEventService;
using MTD.Business;
using UnityEngine.UI;

namespace MTD.Services
{
	public partial class UserService : IUserService
	{
		#region AchievementList

		/// <summary>
		/// Stays null until the first read of AchievementList; after that the same list instance is
		/// returned.
		/// </summary>
		private List<Achievement> _AchievementList;

		[Preload]
		public List<Achievement> AchievementList
		{
			// The lazy load takes no lock, so the first read from two threads at once could run
			// the DAO query twice.
			get
			{
				if (_AchievementList == null)
				{
					_AchievementList = AchievementDao.GetAll().ToList();
				}
				return _AchievementList;
			}
		}

		public Achievement GetAchievement(int achievementId)
		{
			// Returns null when no achievement definition has that id.
			return AchievementList.FirstOrDefault(x => x.AchievementId == achievementId);
		}

		#endregion

		#region UserAchievementList

		object _achievementLock = new object();

		private List<UserAchievement> _UserAchievementList;

		[Preload]
		public List<UserAchievement> UserAchievementList
		{
			get
			{
				// On first load, each progress row is linked to its Achievement definition; a row
				// whose id has no definition keeps a null Achievement and is skipped by the
				// progress and reward-flag queries.
				if (_UserAchievementList == null)
				{
					_UserAchievementList = UserAchievementDao.GetAll().ToList();
					foreach (UserAchievement userAchievement in _UserAchievementList)
					{
						userAchievement.Achievement = GetAchievement(userAchievement.AchievementId);
					}
				}
				return _UserAchievementList;
			}
		}

		/// <summary>
		/// Makes sure every achievement definition has exactly one progress row: a missing row is
		/// created with Amount 0, persisted, added to the cached list and linked to its definition.
		/// </summary>
		public void InitUserAchievement()
		{
			foreach (Achievement achievement in AchievementList)
			{
				if (!UserAchievementList.Any(x => x.AchievementId == achievement.AchievementId))
				{
					UserAchievement userAchievement = new UserAchievement()
					{
						AchievementId = achievement.AchievementId,
						Amount = 0,
					};
					UserAchievementDao.Create(userAchievement);
					UserAchievementList.Add(userAchievement);
					userAchievement.Achievement = GetAchievement(userAchievement.AchievementId);
				}
			}
		}

		/// <summary>
		/// Adds progress to every achievement of the given type, capped at the target. Example:
		/// target 10, current 8, amount 5 gives 13, which is clamped to 10, saved, and then the
		/// reward flag and tracking event fire.
		/// </summary>
		public void UpdateAchievementAmount(string achievementType, long amount = 1)
		{
			lock (_achievementLock)
			{
				foreach (UserAchievement userAchievement in UserAchievementList.Where(x => x.Achievement != null))
				{
					if (userAchievement.Achievement.AchievementType == achievementType)
					{
						// Rows already at or above their target are left alone and not saved
						// again.
						if (userAchievement.Amount < userAchievement.Achievement.Amount)
						{
							userAchievement.Amount += amount;
							if (userAchievement.Amount > userAchievement.Achievement.Amount)
							{
								userAchievement.Amount = userAchievement.Achievement.Amount;
							}
							UserAchievementDao.Save(userAchievement);
							// Because of the clamp and the skip above, this equality is reached
							// once per fill, so the tracking event is not repeated for extra
							// progress.
							if (userAchievement.Amount == userAchievement.Achievement.Amount)
							{
								UpdateHasAchievementReward();
								// TrackEventService comes from TryResolve and may be null when no
								// tracker is registered.
								if (TrackEventService != null)
								{
									TrackEventService.TrackEvent("achievement", userAchievement.AchievementId.ToString());
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the linked Achievement, so the row must have been linked to a definition.
		/// </summary>
		public bool CanCollectUserAchievementReward(UserAchievement userAchievement)
		{
			return userAchievement.Amount >= userAchievement.Achievement.Amount;
		}

		/// <summary>
		/// Collecting sets progress back to 0 so the achievement can be earned again. It does not
		/// check CanCollectUserAchievementReward first.
		/// </summary>
		public void CollectUserAchievementReward(UserAchievement userAchievement)
		{
			lock (_achievementLock)
			{
				userAchievement.Amount = 0;
				UserAchievementDao.Save(userAchievement);
				UpdateHasAchievementReward();
			}
		}

		public void UpdateHasAchievementReward()
		{
			// True while any linked achievement has reached its target; recomputed after each
			// completion and each collect.
			UserData.HasAchievementReward = UserAchievementList.Any(x => x.Achievement != null && x.Amount >= x.Achievement.Amount);
		}

		#endregion

		#region Bonus

		/// <summary>
		/// Cached total of all DamageBuff rows, kept in step by InitUserBonus, AddUserBonus and
		/// RemoveUserBonus.
		/// </summary>
		public float UserBonusDamage { get; set; }

		public float UserBonusEarnCoin { get; set; }

		object _bonusLock = new object();

		private List<UserBonus> _UserBonusList;

		[Preload]
		public List<UserBonus> UserBonusList
		{
			get
			{
				if (_UserBonusList == null)
				{
					_UserBonusList = UserBonusDao.GetAll().ToList();
				}
				return _UserBonusList;
			}
		}

		public UserBonus GetUserBonus(string bonusType)
		{
			return UserBonusList.FirstOrDefault(x => x.BonusType == bonusType);
		}

		/// <summary>
		/// Makes sure the DamageBuff and EarnCoinBuff rows exist, creating each with zero amount
		/// and waves, then seeds the cached totals from those rows.
		/// </summary>
		public void InitUserBonus()
		{
			UserBonus userBonus = GetUserBonus("DamageBuff");
			if (userBonus == null)
			{
				userBonus = new UserBonus()
				{
					BonusType = "DamageBuff",
					Amount = 0,
					RemainWave = 0
				};
				UserBonusDao.Create(userBonus);
				UserBonusList.Add(userBonus);
			}
			UserBonusDamage = userBonus.Amount;

			userBonus = GetUserBonus("EarnCoinBuff");
			if (userBonus == null)
			{
				userBonus = new UserBonus()
				{
					BonusType = "EarnCoinBuff",
					Amount = 0,
					RemainWave = 0
				};
				UserBonusDao.Create(userBonus);
				UserBonusList.Add(userBonus);
			}
			UserBonusEarnCoin = userBonus.Amount;
		}

		/// <summary>
		/// Only bonus types that already have a row are applied, so InitUserBonus must run first.
		/// The amount and wave count replace the old values rather than adding to them; for
		/// example, a DamageBuff of 0.5 with 3 waves sets Amount 0.5 and RemainWave 3, whatever was
		/// there before.
		/// </summary>
		public void AddUserBonus(Bonus bonus)
		{
			lock (_bonusLock)
			{
				UserBonus userBonus = UserBonusList.FirstOrDefault(x => x.BonusType == bonus.BonusType);
				if (userBonus != null)
				{
					userBonus.Amount = bonus.BaseAmount;
					userBonus.RemainWave = bonus.WaveCount;
					// The cached total is recomputed after the row changes, so it reflects the new
					// amount.
					switch (bonus.BonusType)
					{
						case "DamageBuff":
							UserBonusDamage = GetUserBonusAmount("DamageBuff");
							break;
						case "EarnCoinBuff":
							UserBonusEarnCoin = GetUserBonusAmount("EarnCoinBuff");
							break;
					}
					UserBonusDao.Save(userBonus);
				}
			}
		}

		/// <summary>
		/// Clears the buff in place instead of deleting the row, so the row stays available for
		/// later AddUserBonus calls.
		/// </summary>
		public void RemoveUserBonus(UserBonus userBonus)
		{
			lock (_bonusLock)
			{
				userBonus.RemainWave = 0;
				userBonus.Amount = 0;
				UserBonusDao.Save(userBonus);
				switch (userBonus.BonusType)
				{
					case "DamageBuff":
						UserBonusDamage = GetUserBonusAmount("DamageBuff");
						break;
					case "EarnCoinBuff":
						UserBonusEarnCoin = GetUserBonusAmount("EarnCoinBuff");
						break;
				}
			}
		}

		/// <summary>
		/// Sums every row of that type and gives 0 when there is none.
		/// </summary>
		public float GetUserBonusAmount(string bonusType)
		{
			return UserBonusList.Where(x => x.BonusType == bonusType).Sum(x => x.Amount);
		}

		#endregion

		#region Service

		/// <summary>
		/// Service accessors resolve once and cache. The ones using Resolve expect the service to
		/// be registered; the TryResolve ones may stay null and retry on each later access.
		/// </summary>
		protected TapjoyService TapjoyService
		{
			get
			{
				if (_TapjoyService == null)
				{
					_TapjoyService = SC.Resolve<TapjoyService>();
				}
				return _TapjoyService;
			}
		}

		TapjoyService _TapjoyService;

		private ITrackEventService TrackEventService
		{
			get
			{
				if (_trackEventService == null)
				{
					SC.TryResolve<ITrackEventService>(out _trackEventService);
				}
				return _trackEventService;
			}
		}
		ITrackEventService _trackEventService;


		protected IAdsService AdsService
		{
			get
			{
				if (_AdsService == null)
				{
					_AdsService = SC.Resolve<IAdsService>();
				}
				return _AdsService;
			}
		}

		IAdsService _AdsService;

		protected SocialService SocialService
		{
			get
			{
				if (_SocialService == null)
				{
					_SocialService = SC.Resolve<SocialService>();
				}
				return _SocialService;
			}
		}

		SocialService _SocialService;

		protected SoundManager SoundManager
		{
			get
			{
				if (_SoundManager == null)
				{
					_SoundManager = SC.Resolve<SoundManager>();
				}
				return _SoundManager;
			}
		}

		SoundManager _SoundManager;

		protected ServerEventService ServerEventService
		{
			get
			{
				if (_serverEventService == null)
				{
					SC.TryResolve<ServerEventService>(out _serverEventService);
				}
				return _serverEventService;
			}
		}

		ServerEventService _serverEventService;

		#endregion

		#region DB

		protected IUnitOfWork UnitOfWork
		{
			get
			{
				if (_UnitOfWork == null)
				{
					_UnitOfWork = SC.Resolve<IUnitOfWork>();
				}
				return _UnitOfWork;
			}
		}

		IUnitOfWork _UnitOfWork;

		protected SQLiteConnection Connection
		{
			get
			{
				if (_Connection == null)
				{
					_Connection = SC.Resolve<MTDSQLiteDatabaseService>().Connection;
				}
				return _Connection;
			}
		}

		SQLiteConnection _Connection;

		object _dbLock = new object();

		/// <summary>
		/// Clears the cached connection so the next access fetches it again from the database
		/// service.
		/// </summary>
		public void ResetConnection()
		{
			_Connection = null;
		}

		/// <summary>
		/// Opens a transaction if none is active, so the unit of work commits inside one.
		/// </summary>
		public void CommitUnitOfWork()
		{
			lock (_dbLock)
			{
				if (Connection != null && !Connection.IsInTransaction)
				{
					Connection.BeginTransaction();
				}
				UnitOfWork.Commit();
			}
		}

		/// <summary>
		/// Ensures a transaction is open and commits it. Any exception is logged and the connection
		/// rolled back; the exception is not rethrown.
		/// </summary>
		public void CommitDatabase()
		{
			lock (_dbLock)
			{
				try
				{
					if (Connection != null)
					{
						if (!Connection.IsInTransaction)
						{
							Connection.BeginTransaction();
						}
						Connection.Commit();
					}
				}
				catch (Exception e)
				{
					Debug.LogError($"DB exception: {e.Message}");
					Connection.Rollback();
				}
			}
		}

		#endregion


		#region Preload

		/// <summary>
		/// Collects instance properties of any visibility that carry PreloadAttribute, sorted by
		/// name, so the load order is alphabetical. For example, AchievementList loads before
		/// UserAchievementList and UserBonusList.
		/// </summary>
		protected List<PropertyInfo> PreloadPropertyList
		{
			get
			{
				if (_PreloadPropertyList == null)
				{
					_PreloadPropertyList = GetType()
						.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
						.OrderBy(x => x.Name)
						.Where(x => x.GetCustomAttributes(true).Any(attribute => attribute is PreloadAttribute))
						.ToList();
				}
				return _PreloadPropertyList;
			}
		}

		List<PropertyInfo> _PreloadPropertyList;

		/// <summary>
		/// Each step runs one [Preload] getter to fill its cache, then yields the fraction done
		/// before that step. With three properties it yields 0, 0.333, 0.667 and finally 1.0.
		/// </summary>
		public IEnumerator PreloadAsync()
		{
			int i = 0;
			int total = PreloadPropertyList.Count;
			while (i < total)
			{
				PropertyInfo property = PreloadPropertyList[i];
				var getMethod = property.GetGetMethod(true);
				getMethod.Invoke(this, null);
				yield return (float)i / (float)total;
				i++;
			}
			yield return 1.0f;
		}

		#endregion

		#region CheatMode

		object _gameActionLock = new object();

		/// <summary>
		/// Defaults to 1.
		/// </summary>
		private int _CheatWaveIncrement = 1;

		#endregion

		#region Language

		/// <summary>
		/// Defaults to "EN".
		/// </summary>
		private string _CurrentLanguage = "EN";

		#endregion

		#region NPC

		object _npcLock = new object();

		#endregion

		#region PlayerSkill

		object _playerSkillLock = new object();

		#endregion

		#region Towers, User Towers & Tower Slots

		object _towerLock = new object();

		#endregion

		#region Tutorial

		object _tutorialLock = new object();

		#endregion

		#region GameProgress

		object gameProgressLock = new object();

		#endregion

		#region Waves

		object _waveLock = new object();


		#endregion

		#region Master challenge

		UserTowerGroup _selectedMasterChallengeUserTower;

		#endregion

		#region Cheat mode

		private bool _CheatForceBonusman = false;

		private bool _CheatForceSalesman = false;

		private bool _CheatForceSalemanBundle = false;

		private bool _CheatForceKnomes = false;

		private bool _CheatBuyIAP = false;

		#endregion

		#region Methods

		/// <summary>
		/// For a qualifying previous version, resets player skills 7, 5 and 13 to level 0 and
		/// refunds what their upgrades cost. Both refund values are set to 0 first, and the totals
		/// are paid out through EarnCoin and EarnGem.
		/// </summary>
		public void AppUpdateHandle(IList<int> previousVersion, ref long refundCoin, ref long refundGem)
		{
			// Only a version of three parts with major 1 and minor up to 1 qualifies. For example,
			// 1.1.5 does and 1.2.0 does not.
			if (previousVersion.Count == 3 && previousVersion[0] == 1 && previousVersion[1] <= 1)
			{
				refundCoin = 0;
				refundGem = 0;

				UserPlayerSkill userPlayerSkill = GetUserPlayerSkill(7);
				if (userPlayerSkill.Level > 0)
				{
					// Adds up the cost of every upgrade level from 1 to the current level.
					// Example: level 2 with Coin costs 100 and 200 refunds 300 coins. Currency
					// types other than Coin and Gem are not refunded.
					for (int i = 1; i <= userPlayerSkill.Level; i++)
					{
						PlayerSkillUpgrade playerSkillUpgrade = GetPlayerSkillUpgrade(userPlayerSkill.PlayerSkillId, i);
						if (playerSkillUpgrade != null && playerSkillUpgrade.UpgradeCurrencyAmount > 0)
						{
							switch (playerSkillUpgrade.UpgradeCurrencyType)
							{
								case "Coin":
									refundCoin += playerSkillUpgrade.UpgradeCurrencyAmount;
									break;

								case "Gem":
									refundGem += playerSkillUpgrade.UpgradeCurrencyAmount;
									break;
							}
						}
					}
					// The level is reset and saved only for skills that had levels; skills at
					// level 0 are not touched.
					userPlayerSkill.Level = 0;
					UserPlayerSkillDao.Save(userPlayerSkill);
				}

				userPlayerSkill = GetUserPlayerSkill(5);
				if (userPlayerSkill.Level > 0)
				{
					for (int i = 1; i <= userPlayerSkill.Level; i++)
					{
						PlayerSkillUpgrade playerSkillUpgrade = GetPlayerSkillUpgrade(userPlayerSkill.PlayerSkillId, i);
						if (playerSkillUpgrade != null && playerSkillUpgrade.UpgradeCurrencyAmount > 0)
						{
							switch (playerSkillUpgrade.UpgradeCurrencyType)
							{
								case "Coin":
									refundCoin += playerSkillUpgrade.UpgradeCurrencyAmount;
									break;

								case "Gem":
									refundGem += playerSkillUpgrade.UpgradeCurrencyAmount;
									break;
							}
						}
					}
					userPlayerSkill.Level = 0;
					UserPlayerSkillDao.Save(userPlayerSkill);
				}

				userPlayerSkill = GetUserPlayerSkill(13);
				if (userPlayerSkill.Level > 0)
				{
					for (int i = 1; i <= userPlayerSkill.Level; i++)
					{
						PlayerSkillUpgrade playerSkillUpgrade = GetPlayerSkillUpgrade(userPlayerSkill.PlayerSkillId, i);
						if (playerSkillUpgrade != null && playerSkillUpgrade.UpgradeCurrencyAmount > 0)
						{
							switch (playerSkillUpgrade.UpgradeCurrencyType)
							{
								case "Coin":
									refundCoin += playerSkillUpgrade.UpgradeCurrencyAmount;
									break;

								case "Gem":
									refundGem += playerSkillUpgrade.UpgradeCurrencyAmount;
									break;
							}
						}
					}
					userPlayerSkill.Level = 0;
					UserPlayerSkillDao.Save(userPlayerSkill);
				}

				// Runs even when both totals are 0.
				EarnCoin(refundCoin);
				EarnGem(refundGem);
			}
		}
		#endregion
	}
}
