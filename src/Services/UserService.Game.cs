/*
 * Game-side state for a user service: lazily loaded caches of static tables (maps, obstacles,
 * texts, ranks, bonuses, offers, skills) alongside per-user records that are persisted through
 * their DAOs. Each Init method creates any user record missing for a static row, writes it with
 * the DAO and adds it to the matching cache, so lookups afterwards can expect one user record per
 * static entry. Text lookups pick a column by CurrentLanguage, which InitLanguage sets from
 * PlayerPrefs or the system language. The bonusman and salesman keep an in-memory action state,
 * pick offers by weighted random choice and hand control back to the wave through
 * UpdateGameAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MTD.Business;
using MTD.Models;

namespace MTD.Services
{
  public partial class UserService : IUserService
  {
    #region Game

    #region Ultra Enemy
    /// <summary>
    /// A mapId of 0 means "use the current map". The result is read from a two-level dictionary
    /// keyed by rate type, then map id, and is null when either key is absent.
    /// </summary>
    public UltraEnemyRate GetUltraEnemyRate(int rateType, int mapId = 0)
    {
      if (mapId == 0)
      {
        mapId = UserData.CurrentMapId;
      }
      if (RateTypeToMapIdDictionary.ContainsKey(rateType) && RateTypeToMapIdDictionary[rateType].ContainsKey(mapId))
      {
        return RateTypeToMapIdDictionary[rateType][mapId];
      }
      return null;
    }
    #endregion

    #region User Event
    /// <summary>
    /// Loaded on first access. Each user event gets its static Event attached, so callers can read
    /// item.Event without a second lookup.
    /// </summary>
    [Preload]
    public Dictionary<int, UserEvent> UserEventDictionary
    {
      get
      {
        if (_userEventDictionary == null)
        {
          _userEventDictionary = new Dictionary<int, UserEvent>();
          var list = UserEventDao.GetAll();
          foreach (var item in list)
          {
            _userEventDictionary[item.EventId] = item;
            // Indexing by EventId means that if two stored rows share an EventId, the later one
            // replaces the earlier one.
            _userEventDictionary[item.EventId].Event = GetEvent(item.EventId);
          }
        }
        return _userEventDictionary;
      }
    }

    public UserEvent GetUserEvent(int eventId)
    {
      if (UserEventDictionary.ContainsKey(eventId))
      {
        return UserEventDictionary[eventId];
      }
      return null;
    }

    /// <summary>
    /// Creates a zeroed, persisted UserEvent for every static event that has no user record yet.
    /// Existing records are left untouched.
    /// </summary>
    public void InitUserEvent()
    {
      foreach (var eventPair in EventDictionary)
      {
        var userEvent = GetUserEvent(eventPair.Key);
        if (userEvent == null)
        {
          var currentEvent = eventPair.Value;
          userEvent = new UserEvent();
          userEvent.EventId = currentEvent.EventId;
          userEvent.KnomesCaught = 0;
          userEvent.LastStartTime = 0;
          userEvent.UltraStoneEarn = 0;
          userEvent.Event = currentEvent;
          UserEventDao.Create(userEvent);
          UserEventDictionary[userEvent.EventId] = userEvent;
        }
      }
    }

    /// <summary>
    /// Returns the first event, in dictionary order, whose tower group has a further gacha level
    /// and has enough ultra currency to pay its NextPieceCount. For example, currency 30 with
    /// NextPieceCount 25 qualifies. Returns null when no event qualifies.
    /// </summary>
    public UserEvent GetCanSummonEventTower()
    {
      foreach (var item in UserEventDictionary)
      {
        int towerId = item.Value.Event.TowerId;
        var ug = GetUserTowerGroupByTowerId(towerId);
        if (ug != null && ug.HasNextGachaLevel && ug.UltraCurrency >= ug.NextPieceCount)
        {
          return item.Value;
        }
      }
      return null;
    }

    public void UpdateUltraStoneAndCaught(int eventId, int stone, int caught)
    {
      var ue = GetUserEvent(eventId);
      UpdateUltraStoneAndCaught(ue, stone, caught);
    }

    /// <summary>
    /// Stones are credited twice: once to the event's running total and once to the tower group's
    /// UltraCurrency, which GetCanSummonEventTower checks. Zero or negative stone and caught values
    /// are ignored. A null event does nothing.
    /// </summary>
    public void UpdateUltraStoneAndCaught(UserEvent ue, int stone, int caught)
    {
      if (ue != null)
      {
        if (stone > 0)
        {
          ue.UltraStoneEarn += stone;
          var ug = GetUserTowerGroupByTowerId(ue.Event.TowerId);
          if (ug != null)
          {
            ug.UltraCurrency += stone;
            UserTowerGroupDao.Save(ug);
          }
        }
        if (caught > 0)
        {
          ue.KnomesCaught += caught;
        }
        // The event record is saved even when both amounts were ignored.
        UserEventDao.Save(ue);
      }
    }
    #endregion

    #region Friend Invite
    //
    // Invite
    //
    [Preload]
    public Dictionary<int, FriendInvite> FriendInviteDictionary
    {
      // Keyed by InviteAmount. ToDictionary throws if two rows share an amount.
      get
      {
        if (_friendInviteDictionary == null)
        {
          _friendInviteDictionary = FriendInviteDao.GetAll().ToDictionary(x => x.InviteAmount);
        }
        return _friendInviteDictionary;
      }
    }

    [Preload]
    public Dictionary<int, UserFriendInvite> UserFriendInviteDictionary
    {
      get
      {
        if (_userFriendInviteDictionary == null)
        {
          _userFriendInviteDictionary = UserFriendInviteDao.GetAll().ToDictionary(x => x.InviteAmount);
        }
        return _userFriendInviteDictionary;
      }
    }

    public UserFriendInvite GetUserFriendInvite(int inviteAmount)
    {
      return UserFriendInviteDictionary.ContainsKey(inviteAmount) ? UserFriendInviteDictionary[inviteAmount] : null;
    }

    public bool IsFinishInvite()
    {
      return _finishInvite;
    }

    /// <summary>
    /// Ensures every invite tier has a persisted user record at state 0 and links it to its static
    /// tier. It then recomputes _finishInvite, which stays true only if every tier is at state 2;
    /// with no tiers it is true.
    /// </summary>
    public void InitFriendInvite()
    {
      _finishInvite = true;
      foreach (var invitePair in FriendInviteDictionary)
      {
        var userFriendInvite = GetUserFriendInvite(invitePair.Key);
        if (userFriendInvite == null)
        {
          userFriendInvite = new UserFriendInvite();
          userFriendInvite.InviteAmount = invitePair.Key;
          userFriendInvite.State = 0;
          UserFriendInviteDao.Create(userFriendInvite);
          UserFriendInviteDictionary[invitePair.Key] = userFriendInvite;
        }
        userFriendInvite.FriendInvite = invitePair.Value;
        if (userFriendInvite.State != 2)
        {
          _finishInvite = false;
        }
      }
    }

    /// <summary>
    /// Marks one tier as claimed (state 2), then rescans all tiers to recompute _finishInvite. The
    /// rescan expects InitFriendInvite to have created a user record for every tier.
    /// </summary>
    public void ChangeInviteToClaimState(UserFriendInvite ufi)
    {
      if (ufi != null)
      {
        ufi.State = 2;
        UserFriendInviteDao.Save(ufi);
      }
      _finishInvite = true;
      foreach (var invitePair in FriendInviteDictionary)
      {
        var userFriendInvite = GetUserFriendInvite(invitePair.Key);
        if (userFriendInvite.State != 2)
        {
          _finishInvite = false;
        }
      }
    }
    #endregion

    #endregion

    #region Language
    public string CurrentLanguage
    {
      get
      {
        return _CurrentLanguage;
      }

      // Assigning the same code again is a no-op. No other side effect is tied to the change.
      set
      {
        if (_CurrentLanguage == value) { return; }
        _CurrentLanguage = value;
      }
    }

    /// <summary>
    /// A language saved in PlayerPrefs takes priority. Otherwise the system language is mapped to
    /// one of the codes the text getters switch on, with "EN" as the fallback. SetLanguage writes
    /// the chosen code back, so later launches take the saved branch.
    /// </summary>
    public void InitLanguage()
    {
      // if it not exists, set language to its system language
      if (!PlayerPrefs.HasKey("language"))
      {
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
          SetLanguage("zhTW");
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
          SetLanguage("zhCN");
        }
        else if (Application.systemLanguage == SystemLanguage.French)
        {
          SetLanguage("FR");
        }
        else if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
          SetLanguage("PTBR");
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
          SetLanguage("JP");
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
          SetLanguage("KR");
        }
        else if (Application.systemLanguage == SystemLanguage.Thai)
        {
          SetLanguage("Thai");
        }
        else if (Application.systemLanguage == SystemLanguage.German)
        {
          SetLanguage("German");
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
          SetLanguage("Spanish");
        }
        else
        {
          SetLanguage("EN");
        }
      }
      else
      {
        // get the last language user set
        string language = PlayerPrefs.GetString("language");
        SetLanguage(language);
      }
    }

    /// <summary>
    /// The code is persisted immediately with PlayerPrefs.Save, not only when the application
    /// quits.
    /// </summary>
    public void SetLanguage(string language)
    {
      CurrentLanguage = language;
      PlayerPrefs.SetString("language", CurrentLanguage);
      PlayerPrefs.Save();
    }

    //
    // Tower Text
    //

    [Preload]
    public List<TowerText> TowerTextList
    {
      get
      {
        if (_TowerTextList == null)
        {
          _TowerTextList = TowerTextDao.GetAll().ToList();
        }
        return _TowerTextList;
      }
    }

    /// <summary>
    /// Returns the first row matching both type and tower id, in the column for CurrentLanguage. It
    /// returns an empty string when no row matches or the code is not one of the ten handled. The
    /// match is stored in _towerText and overwritten on each call.
    /// </summary>
    public string GetTowerText(string towerTextType, int towerId)
    {
      _towerText = TowerTextList.Where(x => x.TowerTextType == towerTextType && x.TowerId == towerId).FirstOrDefault();
      if (_towerText != null)
      {
        switch (CurrentLanguage)
        {
          case "EN": return _towerText.TextEN;
          case "zhTW": return _towerText.TextZHTW;
          case "zhCN": return _towerText.TextZHCN;
          case "FR": return _towerText.TextFR;
          case "PTBR": return _towerText.TextPTBR;
          case "JP": return _towerText.TextJP;
          case "KR": return _towerText.TextKR;
          case "Thai": return _towerText.TextThai;
          case "German": return _towerText.TextGerman;
          case "Spanish": return _towerText.TextSpanish;
        }
      }
      return string.Empty;
    }

    //
    // Enemy Text
    //

    [Preload]
    public List<EnemyText> EnemyTextList
    {
      get
      {
        if (_EnemyTextList == null)
        {
          _EnemyTextList = EnemyTextDao.GetAll().ToList();
        }
        return _EnemyTextList;
      }
    }

    /// <summary>
    /// Works like GetTowerText. An enemyId of 0 selects rows stored with EnemyId 0.
    /// </summary>
    public string GetEnemyText(string enemyTextType, int enemyId = 0)
    {
      _enemyText = EnemyTextList.Where(x => x.EnemyTextType == enemyTextType && x.EnemyId == enemyId).FirstOrDefault();
      if (_enemyText != null)
      {
        switch (CurrentLanguage)
        {
          case "EN": return _enemyText.TextEN;
          case "zhTW": return _enemyText.TextZHTW;
          case "zhCN": return _enemyText.TextZHCN;
          case "FR": return _enemyText.TextFR;
          case "PTBR": return _enemyText.TextPTBR;
          case "JP": return _enemyText.TextJP;
          case "KR": return _enemyText.TextKR;
          case "Thai": return _enemyText.TextThai;
          case "German": return _enemyText.TextGerman;
          case "Spanish": return _enemyText.TextSpanish;
        }
      }
      return string.Empty;
    }

    //
    // UIText
    //

    [Preload]
    public Dictionary<string, UIText> UITextDict
    {
      get
      {
        if (_UITextDict == null)
        {
          // Keyed by UITextName, so names must be unique or ToDictionary throws.
          _UITextDict = UITextDao.GetAll().ToDictionary(x => x.UITextName);
        }
        return _UITextDict;
      }
    }

    /// <summary>
    /// Membership is checked on the backing field rather than the property, then the text is read
    /// through the property in the column for CurrentLanguage. Unknown names or language codes give
    /// an empty string.
    /// </summary>
    public string GetUIText(string uiTextName)
    {
      if (_UITextDict.ContainsKey(uiTextName))
      {
        switch (CurrentLanguage)
        {
          case "EN": return UITextDict[uiTextName].TextEN;
          case "zhTW": return UITextDict[uiTextName].TextZHTW;
          case "zhCN": return UITextDict[uiTextName].TextZHCN;
          case "FR": return UITextDict[uiTextName].TextFR;
          case "PTBR": return UITextDict[uiTextName].TextPTBR;
          case "JP": return UITextDict[uiTextName].TextJP;
          case "KR": return UITextDict[uiTextName].TextKR;
          case "Thai": return UITextDict[uiTextName].TextThai;
          case "German": return UITextDict[uiTextName].TextGerman;
          case "Spanish": return UITextDict[uiTextName].TextSpanish;
        }
      }
      return string.Empty;
    }

    //
    // OtherText
    //

    [Preload]
    public List<OtherText> OtherTextList
    {
      get
      {
        if (_OtherTextList == null)
        {
          _OtherTextList = OtherTextDao.GetAll().ToList();
        }
        return _OtherTextList;
      }
    }

    /// <summary>
    /// Same lookup as GetTowerText, matching OtherTextType and ReferenceId.
    /// </summary>
    public string GetOtherText(string otherTextType, int referenceId)
    {
      _otherText = OtherTextList.Where(x => x.OtherTextType == otherTextType && x.ReferenceId == referenceId).FirstOrDefault();
      if (_otherText != null)
      {
        switch (CurrentLanguage)
        {
          case "EN": return _otherText.TextEN;
          case "zhTW": return _otherText.TextZHTW;
          case "zhCN": return _otherText.TextZHCN;
          case "FR": return _otherText.TextFR;
          case "PTBR": return _otherText.TextPTBR;
          case "JP": return _otherText.TextJP;
          case "KR": return _otherText.TextKR;
          case "Thai": return _otherText.TextThai;
          case "German": return _otherText.TextGerman;
          case "Spanish": return _otherText.TextSpanish;
        }
      }
      return string.Empty;
    }
    #endregion

    #region Schedule Notification
    [Preload]
    public List<ScheduleNotification> ScheduleNotificationList
    {
      get
      {
        if (_ScheduleNotificationList == null)
        {
          _ScheduleNotificationList = ScheduleNotificationDao.GetAll().ToList();
        }
        return _ScheduleNotificationList;
      }
    }

    /// <summary>
    /// Ordering by a fresh random value per element shuffles the list, and the first element is
    /// taken. Only EN, zhTW and zhCN are handled, so any other current language, or an empty list,
    /// returns an empty string.
    /// </summary>
    public string GetRandomScheduleNotification()
    {
      _scheduleNotification = ScheduleNotificationList.OrderBy(x => (UnityEngine.Random.value)).FirstOrDefault();
      if (_scheduleNotification != null)
      {
        switch (CurrentLanguage)
        {
          case "EN": return _scheduleNotification.TextEN;
          case "zhTW": return _scheduleNotification.TextZHTW;
          case "zhCN": return _scheduleNotification.TextZHCN;
        }
      }
      return string.Empty;
    }
    #endregion

    #region Map
    [Preload]
    public List<Map> MapList
    {
      get
      {
        if (_MapList == null)
        {
          _MapList = MapDao.GetAll().ToList();
        }
        return _MapList;
      }
    }

    public Map GetMap(int mapId)
    {
      // Linear scan that returns null for an unknown id.
      return MapList.Where(x => x.MapId == mapId).FirstOrDefault();
    }

    /// <summary>
    /// A map counts as unlocked when it has no prerequisite (UnlockMapId 0) or when its
    /// prerequisite map has been completed at least once.
    /// </summary>
    public List<Map> GetUnlockedMapList()
    {
      return MapList.Where(x => x.UnlockMapId == 0 || GetUserMap(x.UnlockMapId).CompleteCount > 0).ToList();
    }

    /// <summary>
    /// Starts empty. Groups are only added by InitUserMap, so GetMapGroup returns null until that
    /// has run.
    /// </summary>
    Dictionary<int, MapGroup> MapGroupDictionary
    {
      get
      {
        if (_mapGroupDictionary == null)
        {
          _mapGroupDictionary = new Dictionary<int, MapGroup>();
        }
        return _mapGroupDictionary;
      }
    }

    public MapGroup GetMapGroup(int groupId)
    {
      if (MapGroupDictionary.ContainsKey(groupId))
      {
        return MapGroupDictionary[groupId];
      }
      return null;
    }

    /// <summary>
    /// Filled once from the group keys in ascending order, and only when groups exist and the list
    /// is still empty. Groups added after that first fill are not added to the cached list.
    /// </summary>
    public List<int> AllMapGroupId
    {
      get
      {
        if (_allMapGroupId == null)
        {
          _allMapGroupId = new List<int>();
        }

        if(MapGroupDictionary.Count > 0 && _allMapGroupId.Count == 0){
          _allMapGroupId = MapGroupDictionary.Keys.ToList();
          _allMapGroupId.Sort();
        }

        return _allMapGroupId;
      }
    }
    #endregion

    #region User Map
    /// <summary>
    /// On first load, each user map is linked to its static Map through GetMap. This is null if the
    /// map id no longer exists.
    /// </summary>
    [Preload]
    public List<UserMap> UserMapList
    {
      get
      {
        if (_UserMapList == null)
        {
          _UserMapList = UserMapDao.GetAll().ToList();
          foreach (var uMap in _UserMapList)
          {
            uMap.Map = GetMap(uMap.MapId);
          }
        }
        return _UserMapList;
      }
    }

    public UserMap GetUserMap(int mapId)
    {
      return UserMapList.Where(x => x.MapId == mapId).FirstOrDefault();
    }

    /// <summary>
    /// For each static map, creates a missing user map (no waves, never completed, not rewarded)
    /// and persists it. Also builds the map groups: the first map of a group creates it with that
    /// map's type, and every map registers its id at its level.
    /// </summary>
    public void InitUserMap()
    {
      foreach (var map in MapList)
      {
        var userMap = GetUserMap(map.MapId);
        if (userMap == null)
        {
          userMap = new UserMap
          {
            MapId = map.MapId,
            WaveRecord = 0,
            CompleteCount = 0,
            Rewarded = false
          };
          UserMapDao.Create(userMap);
          userMap.Map = map;
          UserMapList.Add(userMap);
        }
        var group = GetMapGroup(map.MapGroupId);
        if (group == null)
        {
          group = new MapGroup(map.MapGroupId, map.MapType);
          MapGroupDictionary[group.MapGroupId] = group;
        }
        group.AssignMapId(map.MapId, map.MapLevel);
      }
    }

    /// <summary>
    /// Keeps WaveRecord as a high-water mark. For example, a record of 12 and a current wave of 15
    /// saves 15, while a current wave of 10 leaves 12 unchanged.
    /// </summary>
    public void CheckUpdateWaveRecord()
    {
      var userMap = GetUserMap(UserData.CurrentMapId);
      if (UserData.CurrentWave > userMap.WaveRecord)
      {
        userMap.WaveRecord = UserData.CurrentWave;
        UserMapDao.Save(userMap);
      }
    }
    #endregion

    #region Power Stone
    /// <summary>
    /// Shown only after the normal map of the first "Element" group has been played. It is false
    /// when no such group or user map exists, which includes the case before InitUserMap has built
    /// the groups.
    /// </summary>
    public bool CanPowerStoneShow()
    {
      MapGroup elementMapGroup = MapGroupDictionary.Values.Where(x => x.MapType == "Element").FirstOrDefault();
      if (elementMapGroup != null)
      {
        UserMap userMap = GetUserMap(elementMapGroup.NormalMapId);
        if (userMap != null)
        {
          return userMap.Played;
        }
      }
      return false;
    }
    #endregion

    #region Current Map
    /// <summary>
    /// Falls back to "Normal" when the current map id has no static map. Obstacle persistence and
    /// NPC arrivals check this value for "MasterChallenge".
    /// </summary>
    public string CurrentMapType
    {
      get
      {
        var currentMap = GetMap(UserData.CurrentMapId);
        if (currentMap != null)
        {
          return currentMap.MapType;
        }
        // default value
        return "Normal";
      }
    }
    #endregion

    #region Obstacle
    [Preload]
    public List<Obstacle> ObstacleList
    {
      get
      {
        if (_ObstacleList == null)
        {
          _ObstacleList = ObstacleDao.GetAll().ToList();
        }
        return _ObstacleList;
      }
    }

    /// <summary>
    /// Obstacles are identified by slot, and null is returned for an unused slot.
    /// </summary>
    public Obstacle GetObstacle(int slot)
    {
      return ObstacleList.Where(x => x.Slot == slot).FirstOrDefault();
    }
    #endregion

    #region User Obstacle
    [Preload]
    public List<UserObstacle> UserObstacleList
    {
      get
      {
        if (_UserObstacleList == null)
        {
          _UserObstacleList = UserObstacleDao.GetAll().ToList();
          foreach (var userObstacle in _UserObstacleList)
          {
            userObstacle.Obstacle = GetObstacle(userObstacle.Slot);
          }
        }
        return _UserObstacleList;
      }
    }

    public UserObstacle GetUserObstacle(int slot)
    {
      return UserObstacleList.Where(x => x.Slot == slot).FirstOrDefault();
    }

    /// <summary>
    /// Creates a persisted user obstacle with health 0 for each slot that lacks one. Health 0 is
    /// the same value RemoveUserObstacle writes.
    /// </summary>
    public void InitUserObstacle()
    {
      foreach (var obstacle in ObstacleList)
      {
        var userObstacle = GetUserObstacle(obstacle.Slot);
        if (userObstacle == null)
        {
          userObstacle = new UserObstacle
          {
            Slot = obstacle.Slot,
            Health = 0
          };
          UserObstacleDao.Create(userObstacle);
          UserObstacleList.Add(userObstacle);
          userObstacle.Obstacle = obstacle;
        }
      }
    }

    /// <summary>
    /// In MasterChallenge maps the new health stays in memory only and is not saved.
    /// </summary>
    public void SetUserObstacleHealth(UserObstacle userObstacle, int health)
    {
      userObstacle.Health = health;
      if (CurrentMapType != "MasterChallenge")
      {
        UserObstacleDao.Save(userObstacle);
      }
    }

    /// <summary>
    /// Removal is expressed as health 0. Like SetUserObstacleHealth, it is not saved during
    /// MasterChallenge.
    /// </summary>
    public void RemoveUserObstacle(UserObstacle userObstacle)
    {
      userObstacle.Health = 0;
      if (CurrentMapType != "MasterChallenge")
      {
        UserObstacleDao.Save(userObstacle);
      }
    }
    #endregion

    #region Rank Config
    /// <summary>
    /// Holds only the "Normal" and "Hard" modes. Each list is sorted by ScoreMin from highest to
    /// lowest, which GetRankConfigByLevelAndDamage depends on.
    /// </summary>
    Dictionary<string, List<RankConfig>> RankConfigDictionary
    {
      get
      {
        if (_rankConfigDictionary == null)
        {
          _rankConfigDictionary = new Dictionary<string, List<RankConfig>>();
          var rankConfigList = RankConfigDao.GetAll();
          _rankConfigDictionary["Normal"] = rankConfigList.Where(x => x.Mode == "Normal").OrderByDescending(x => x.ScoreMin).ToList();
          _rankConfigDictionary["Hard"] = rankConfigList.Where(x => x.Mode == "Hard").OrderByDescending(x => x.ScoreMin).ToList();
        }
        return _rankConfigDictionary;
      }
    }

    /// <summary>
    /// Falls back to rank "F" when no threshold is met or the mode is unknown.
    /// </summary>
    public string GetRank(string mapLevel, long damage)
    {
      RankConfig rankConfig = GetRankConfigByLevelAndDamage(mapLevel, damage);
      if (rankConfig != null)
      {
        return rankConfig.Ranking;
      }
      return "F";
    }

    /// <summary>
    /// Returns 0 power stones in the same cases where GetRank returns "F".
    /// </summary>
    public long GetRankReward(string mapLevel, long damage)
    {
      RankConfig rankConfig = GetRankConfigByLevelAndDamage(mapLevel, damage);
      if (rankConfig != null)
      {
        return rankConfig.RewardPowerStone;
      }
      return 0;
    }

    /// <summary>
    /// Returns the first config whose ScoreMin does not exceed the damage, which is the highest
    /// tier reached because of the descending sort. For example, with thresholds 1000, 500 and 0
    /// and damage 700, the 500 tier is returned.
    /// </summary>
    RankConfig GetRankConfigByLevelAndDamage(string mapLevel, long damage)
    {
      if (RankConfigDictionary.ContainsKey(mapLevel))
      {
        var rankConfigList = RankConfigDictionary[mapLevel];
        foreach (var rankConfig in rankConfigList)
        {
          if (rankConfig.ScoreMin <= damage)
          {
            return rankConfig;
          }
        }
      }
      return null;
    }
    #endregion

    #region NPC
    #region Bonus
    [Preload]
    public List<Bonus> BonusList
    {
      get
      {
        if (_BonusList == null)
        {
          _BonusList = BonusDao.GetAll().ToList();
        }
        return _BonusList;
      }
    }
    #endregion

    #region Bonusman
    /// <summary>
    /// Created in memory on first access in the "Cooldown" state. It is never loaded from or saved
    /// to a DAO here.
    /// </summary>
    [Preload]
    public UserBonusman UserBonusman
    {
      get
      {
        if (_UserBonusman == null)
        {
          _UserBonusman = new UserBonusman
          {
            ActionType = "Cooldown"
          };
        }

        return _UserBonusman;
      }
    }

    /// <summary>
    /// Applies side effects for the requested action, then always records it as ActionType and
    /// returns true. "Cooldown" clears the bonus and amount. The leave actions resume the wave
    /// unless leaveAndWaveActive is false. "Come" picks a bonus, except during MasterChallenge.
    /// </summary>
    public bool UpdateBonusmanAction(string actionType, bool noAds = false, bool leaveAndWaveActive = true)
    {
      switch (actionType)
      {
        case "Cooldown":
          UserBonusman.Bonus = null;
          UserBonusman.Amount = 0;
          break;
        case "Leave":
        case "LeaveSadly":
          if (leaveAndWaveActive)
          {
            UpdateGameAction("WaveActive");
          }
          break;
        case "Come":
          if (CurrentMapType != "MasterChallenge")
          {
            // Excludes the bonus picked last time, so the same bonus never comes twice in a row.
            // Event-only bonuses are allowed only while the server event is on and not waiting to
            // start.
            var bonusList = BonusList.Where(x => x.BonusId != _lastBonusId && (!x.EventOnly || (ServerEventService.EventOn && !ServerEventService.IsEventWaitingStart()))).ToList();
            float sumWeight = bonusList.Sum(x => x.Weight);
            float rand = UnityEngine.Random.value;
            // Weighted pick. For example, with weights 3, 5 and 2 (sum 10) and rand 0.5, rWeight
            // is 5. The first bonus fails (5 > 3) and leaves 2, so the second bonus is chosen.
            float rWeight = rand * sumWeight;
            foreach (var bonus in bonusList)
            {
              // Choosing the last entry unconditionally covers float rounding that could leave
              // rWeight above every remaining weight.
              if (rWeight <= bonus.Weight || bonus == bonusList.Last())
              {
                UserBonusman.Bonus = bonus;
                UserBonusman.AdsWatched = false;
                if(bonus.EventOnly)
                {
                  bonus.EventId = ServerEventService.EventId;
                }
                break;
              }
              rWeight -= bonus.Weight;
            }
            switch (UserBonusman.Bonus.BonusType)
            {
              case "Coin":
                // Coin rewards scale with the wave. For example, a base of 100, a factor of 0.1
                // and wave 20 give 100 × (1 + 2) = 300. The cast to long truncates any fraction.
                UserBonusman.Amount = (long)(UserBonusman.Bonus.BaseAmount * (1 + UserBonusman.Bonus.Factor * UserData.CurrentWave));
                break;
              //
              // Bonusman Offer
              //
              case "Orb":
              case "Gem":
              case "DamageBuff":
              case "EarnCoinBuff":
              case "Stone":
                UserBonusman.Amount = UserBonusman.Bonus.BaseAmount;
                break;
            }
            // Remembered so the next "Come" excludes this bonus.
            _lastBonusId = UserBonusman.Bonus.BonusId;
          }
          break;
      }
      UserBonusman.ActionType = actionType;
      return true;
    }

    /// <summary>
    /// Both NPC mutators take _npcLock so that a reject and an ad-watched flag do not interleave on
    /// the shared UserBonusman.
    /// </summary>
    public void RejectUserBonusman()
    {
      lock (_npcLock)
      {
        UpdateBonusmanAction("Cooldown");
      }
    }

    public void WatchAdsUserBonusman()
    {
      lock (_npcLock)
      {
        UserBonusman.AdsWatched = true;
      }
    }
    #endregion

    #region Salesman
    [Preload]
    public List<SalesmanOffer> SalesmanOfferList
    {
      get
      {
        if (_SalesmanOfferList == null)
        {
          _SalesmanOfferList = SalesmanOfferDao.GetAll().ToList();
        }
        return _SalesmanOfferList;
      }
    }

    /// <summary>
    /// Like UserBonusman, this exists only in memory and starts in "Cooldown".
    /// </summary>
    [Preload]
    public UserSalesman UserSalesman
    {
      get
      {
        if (_UserSalesman == null)
        {
          _UserSalesman = new UserSalesman
          {
            ActionType = "Cooldown"
          };
        }

        return _UserSalesman;
      }
    }

    /// <summary>
    /// "Come" clears the previous offer and, outside MasterChallenge and when no seller bundle is
    /// showing, draws a weighted offer. It returns false without changing ActionType when no offer
    /// is drawn or the user has less than the offer's minimum coin cost. Every other path records
    /// the action and returns true.
    /// </summary>
    public bool UpdateSalesmanAction(string actionType)
    {
      switch (actionType)
      {
        case "Come":
          UserSalesman.SalesmanOffer = null;
          if(CurrentMapType != "MasterChallenge" && !IsShowSellerBundle())
          {
            var salesmanOfferList = SalesmanOfferList.Where(x => (!x.EventOnly || (ServerEventService.EventOn && !ServerEventService.IsEventWaitingStart())));
            float sumWeight = salesmanOfferList.Sum(x => x.Weight);
            float rand = UnityEngine.Random.value;
            float rWeight = rand * sumWeight;
            foreach (var salesmanOffer in salesmanOfferList)
            {
              if (rWeight <= salesmanOffer.Weight)
              {
                UserSalesman.SalesmanOffer = salesmanOffer;
                if(salesmanOffer.EventOnly)
                {
                  salesmanOffer.EventId = ServerEventService.EventId;
                }
                break;
              }
              rWeight -= salesmanOffer.Weight;
            }
            if (UserSalesman.SalesmanOffer == null || UserData.UserCoin < UserSalesman.SalesmanOffer.MinCoinCost)
            {
              return false;
            }
            // The cost is capped at MaxCoinCost. Below the cap, the coins are divided by the
            // conversion rate and multiplied back; with integer values this rounds down to a
            // multiple of the rate. For example, 1050 coins, a rate of 100 and a cap of 2000 give
            // a cost of 1000 and a ReceiveAmount of 10.
            UserSalesman.CostAmount = UserData.UserCoin > UserSalesman.SalesmanOffer.MaxCoinCost ? UserSalesman.SalesmanOffer.MaxCoinCost : UserData.UserCoin / UserSalesman.SalesmanOffer.CoinConversionRate * UserSalesman.SalesmanOffer.CoinConversionRate;
            UserSalesman.ReceiveAmount = UserSalesman.CostAmount / UserSalesman.SalesmanOffer.CoinConversionRate;
          }
          break;
        case "Leave":
        case "LeaveSadly":
          // after leave or ads, game state change to wave state
          UpdateGameAction("WaveActive");
          break;
      }
      UserSalesman.ActionType = actionType;
      return true;
    }
    #endregion
    #endregion
  
    #region Player Skill
    /// <summary>
    /// Loaded once from its DAO and then served from the cache.
    /// </summary>
    [Preload]
    public List<PlayerSkill> PlayerSkillList
    {
      get
      {
        if (_PlayerSkillList == null)
        {
          _PlayerSkillList = PlayerSkillDao.GetAll().ToList();
        }
        return _PlayerSkillList;
      }
    }
    #endregion
  
  }
}
