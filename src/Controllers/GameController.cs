/*
 * Boots the game in two phases. Awake fills the service container SC and the application details;
 * Start, which Unity calls after Awake, loads and sets up the player's data and then starts the
 * views. Pause and quit share one save, which calls UpdateSignOutTime and then commits the unit of
 * work and the database.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra;
using Melsatra.AdsService;
using Melsatra.Data;
using Melsatra.TrackEventService;
using MTD.Managers;
using MTD.Services;
using UnityEngine;

namespace MTD.Controllers
{
    /// <summary>
    /// The component Unity calls first. It creates the services, opens the database, loads the
    /// player's rows and starts the views; on pause or quit it saves.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        private const string LastVersionKey = "last_version";

        public bool EnableCheat;
        public string DefaultAdZoneKey = "DefaultZone";

        private UserService _userService;

        private void Awake()
        {
            // The MTDApplicationDetails.CurrentDetails getter casts this object back, so it must
            // be an MTDApplicationDetails for that getter to return non-null.
            ApplicationDetails.CurrentDetails = new MTDApplicationDetails
            {
                ApplicationVersion = Application.version,
                DefaultAdZoneKey = DefaultAdZoneKey,
                EnableCheat = EnableCheat,
            };

            var database = new MTDSQLiteDatabaseService();
            // The database is opened before it is registered. The unit of work gets the connection
            // by calling the lambda, not from a value captured here.
            database.Open();
            SC.Register(database);
            SC.Register<IUnitOfWork>(new UnitOfWork(() => database.Connection));

            SC.Register<IAdsService>(new AdsService());
            SC.Register<ITrackEventService>(new TrackEventService());
            SC.Register(new TapjoyService());
            SC.Register(new AppsFlyerService());
            SC.Register(new SocialService());
            SC.Register(new SoundManager());
            SC.Register(new ServerEventService());
            SC.Register(new MtdFacebookService());
            SC.Register(new IAPService());
            SC.Register(gameObject.AddComponent<EffectManager>());
            SC.Register(gameObject.AddComponent<UpdateManager>());
            SC.Register(gameObject.AddComponent<PopoverManager>());

            // Kept in a field as well as registered, because Start and Save call it directly.
            _userService = new UserService();
            SC.Register<IUserService>(_userService);
        }

        private void Start()
        {
            // The enumerator is drained within this frame, so preloading finishes before any Init
            // call below runs.
            var preload = _userService.PreloadAsync();
            while (preload.MoveNext())
            {
            }

            _userService.InitUserAchievement();
            _userService.InitUserBonus();
            _userService.InitUserMap();
            _userService.InitUserTower();
            _userService.InitUserEnemy();
            _userService.InitUserEvent();
            _userService.InitFriendInvite();
            _userService.InitUserWave();
            _userService.InitUserObstacle();
            _userService.InitUserPlayerSkill();
            _userService.InitUserTowerSlot();
            _userService.InitUserTutorial();
            _userService.InitUserStoreProductBundle();
            _userService.InitUserData();
            _userService.CheckFirstLaunch();
            _userService.InitLanguage();
            _userService.ResetMapAtStart();
            SC.Resolve<ServerEventService>().RefreshFromServer();

            var viewManager = GetComponent<ViewManager>();
            viewManager.InitLoadingScreen();
            viewManager.ShowSpawnPoolParentViews();
            // PreviousVersion must be read only once per run: it overwrites the saved version, so
            // a second call would return the current one.
            viewManager.Init(PreviousVersion());
        }

        /// <summary>
        /// The version saved on the last launch ("1.1.0" gives 1, 1, 0); on the first launch, this
        /// one. The current version is saved for the next launch.
        /// </summary>
        private static IList<int> PreviousVersion()
        {
            // On the first launch the default is the current version, so previous equals current.
            // int.Parse throws if any part is not a number, e.g. "1.2b".
            string previous = PlayerPrefs.GetString(LastVersionKey, Application.version);
            PlayerPrefs.SetString(LastVersionKey, Application.version);
            PlayerPrefs.Save();
            return previous.Split('.').Select(int.Parse).ToList();
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Save();
            }
        }

        private void OnApplicationQuit()
        {
            Save();
        }

        private void Save()
        {
            _userService.UpdateSignOutTime();
            _userService.CommitUnitOfWork();
            _userService.CommitDatabase();
        }
    }
}
