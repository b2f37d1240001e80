/*
 * Central controller for the game's UI. It holds inspector references to the world and UI views,
 * runs startup in a fixed order, routes the device back button, and builds tower and skill text
 * and sprites. Init stores the previous app version and schedules LoadOthers. LoadOthers
 * initializes the map, tower list, HUD and tutorial views, branches on whether the intro tutorial
 * is finished, and then restores the state recorded in the user's saved ActionType. ToggleShow and
 * ToggleClose share one current-toggle-panel slot. A separate list of shown panels, filled through
 * AddShowPanelToStack, lets BackButtonClick act on the most recently added panel. Services are
 * resolved lazily and cached in fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using MTD.Services;
using MTD.Models;
using MTD.Views;
using MTD.Business;
using Melsatra;
using Melsatra.TrackEventService;

namespace MTD.Managers {
    /// <summary>
    /// Scene component whose public view fields are wired in the inspector. Many methods
    /// dereference them without null checks, so each referenced view must be assigned.
    /// </summary>
    public class ViewManager : MonoBehaviour {
        #region Service
        /// <summary>
        /// Resolved through SC.Resolve the first time UserService is read, then reused for every
        /// later access.
        /// </summary>
        private IUserService _UserService;
        public IUserService UserService {
            get {
                if( _UserService == null ) {
                    _UserService = SC.Resolve<IUserService>();
                }

                return _UserService;
            }
        }

        /// <summary>
        /// Uses TryResolve, so this can stay null when nothing is registered. The lookup then runs
        /// again on every access until it succeeds.
        /// </summary>
        private ServerEventService _serverEventService;
        private ServerEventService ServerEventService {
            get {
                if( _serverEventService == null ) {
                    SC.TryResolve<ServerEventService>( out _serverEventService );
                }
                return _serverEventService;
            }
        }

        /// <summary>
        /// Same lazy TryResolve pattern as the event service. LoadOthers and ShowFinishMapPanel
        /// call into it without a null check.
        /// </summary>
        private MtdFacebookService _facebookService;
        private MtdFacebookService FacebookService {
            get {
                if( _facebookService == null ) {
                    SC.TryResolve<MtdFacebookService>( out _facebookService );
                }

                return _facebookService;
            }
        }
        #endregion Service

        #region Inspector Variables

        /// <summary>
        /// UIAtlas supplies the gacha star icons. CharacterAtlas supplies the tower and enemy
        /// sprites, looked up by names built from ids.
        /// </summary>
        [Header( "Atlas" )]
        public Atlas UIAtlas;
        public Atlas IconAtlas;
        public Atlas CharacterAtlas;

        [Header( "World Views" )]
        public MapView MapView;
        public TowerListView TowerListView;

        [Header( "UI Views" )]
        public HUDView HUDView;
        public TopCurrencyView TopCurrencyView;
        public TowerInfoView TowerInfoView;
        public PlayerSkillPanelView PlayerSkillPanelView;
        public TowerCollectionPanelView TowerCollectionPanelView;
        public TowerGachaPanelView TowerGachaPanelView;
        public EnemyCollectionPanelView EnemyCollectionPanelView;
        public StorePanelView StorePanelView;
        public StoreProductBundlePanelView StoreProductBundlePanelView;
        public MainMenuView MainMenuView;
        public SelectTowerPanelView SelectTowerPanelView;
        public TowerDetailPanelView TowerDetailPanelView;
        public EnemyDetailPanelView EnemyDetailPanelView;
        public LoseWavePanelView LoseWavePanelView;
        public FinishMapPanelView FinishMapPanelView;
        public LoseElementWavePanelView LoseElementWavePanelView;
        public FinishElementMapPanelView FinishElementMapPanelView;
        public NewSelectMapPanelView NewSelectMapPanelView;
        public TimeWarpPanelView TimeWarpPanelView;
        public TryAgainPanelView TryAgainPanelView;
        public SalesmanPanelView SalesmanPanelView;
        public SalesmanBundlePanelView SalesmanBundlePanelView;
        public BonusmanPanelView BonusmanPanelView;
        public ServerMailPanelView ServerMailPanelView;
        public SettingPanelView SettingPanelView;
        public MoreGamePanelView MoreGamePanelView;
        public AchievementPanelView AchievementPanelView;
        public CurrencyStorePanelView CurrencyStorePanelView;
        public EarnPanelView EarnPanelView;
        public EarnTowerOverlayView EarnTowerOverlayView;
        public LoadingTextView LoadingTextView;
        public LoadingScreenView LoadingScreenView;
        public AlertPanelView AlertPanelView;
        public NoAdsPanelView NoAdsPanelView;
        public TransitionOverlayView TransitionOverlayView;
        public IntroPanelView IntroPanelView;
        public WhatsNewPanelView WhatsNewPanelView;
        public CloudActionPanelView CloudActionPanelView;
        public QuitGamePanelView QuitGamePanelView;
        public RateUsPanelView RateUsPanelView;
        public ThankForRatingPanelView ThankForRatingPanelView;
        public FBSharePanelView   FBSharePanelView;
        public SpEventHowPanelView SpEventHowPanelView;
        public SpEventMainPanelView SpEventMainPanelView;
        public SpEventEndPanelView SpEventEndPanelView;
        public FBLoginPanelView FBLoginPanelView;
        public FBLoginSuccessPanelView FBLoginSuccessPanelView;
        public FBRestoreSavePanelView FBRestoreSavePanelView;
        public FBSaveFoundPanelView FBSaveFoundPanelView;
        public ServerLoadingPanelView ServerLoadingPanelView;
        public YesNoAlertPanelView YesNoAlertPanelView;
        public ChooseSkillPanelView ChooseSkillPanelView;
        public SkillDamagePanelView SkillDamagePanelView;
        public ElementEffectPanelView ElementEffectPanelView;
        public LeaderboardPanelView LeaderboardPanelView;
        public FBInviteFriendPanelView FBInviteFriendPanelView;
        public SelectBuffOrTowerView SelectBuffOrTowerView;
        public MasterBonusmanPanelView MasterBonusmanPanelView;
        public LoseMasterWavePanelView LoseMasterWavePanelView;
        public FinishMasterMapPanelView FinishMasterMapPanelView;
        public OutOfEnergyPanelView OutOfEnergyPanelView;
        public EvolveTowerOverlayView EvolveTowerOverlayView;

        [Header( "Tutorial" )]
        public TutorialListView TutorialListView;

        /// <summary>
        /// Canvas searched by CloseAllPanel and whose GraphicRaycaster EnableGraphicRaycaster
        /// switches on and off.
        /// </summary>
        [Header( "Canvas" )]
        public Canvas CanvasUI;

        /// <summary>
        /// SafeRegion's anchors are rewritten by UpdateToSafeRegion. The two notch block images are
        /// hidden in Init.
        /// </summary>
        [Header( "Safe Region" )]
        public RectTransform SafeRegion;
        public GameObject ImageIphoneXTopBlock;
        public GameObject ImageIphoneXBottomBlock;

        /// <summary>
        /// Time scale that CheckResumeGame restores when nothing requires the game to stay paused.
        /// </summary>
        [Header( "Other Att" )]
        public float GameSpeed = 1f;

        #endregion Inspector Variables

        #region Region Variables
        /// <summary>
        /// The single panel opened through ToggleShow. It is null when none is open and cleared by
        /// ToggleClose and CloseAllPanel.
        /// </summary>
        private BaseTogglePanelView _currentTogglePanel;
        /// <summary>
        /// Version list kept from Init and passed to UserService.AppUpdateHandle in LoadOthers to
        /// compute refunds.
        /// </summary>
        private IList<int> _previousVersion;
        /// <summary>
        /// Starts as an all-zero rect, so the first UpdateToSafeRegion call with a real safe area
        /// always applies anchors.
        /// </summary>
        private Rect _lastSafeArea= new Rect( 0, 0, 0, 0 );
        #endregion Region Variables        

        /// <summary>
        /// Cache of raw tower sprites loaded from Resources, keyed "tower_" plus the tower id. It
        /// is emptied by RemoveAllTowerRawSprite.
        /// </summary>
        public Dictionary<string, Sprite> TowerSpriteDict = new Dictionary<string, Sprite>();

        #region Methods

        #region Get View

        public BaseTogglePanelView GetCurrentTogglePanel() {
            return _currentTogglePanel;
        }

        #endregion Get View
        /// <summary>
        /// Activates the loading screen object before calling Init on it. LoadOthers later plays
        /// its close animation.
        /// </summary>
        public void InitLoadingScreen() {
            LoadingScreenView.gameObject.SetActive( true );
            LoadingScreenView.Init();
        }
        /// <summary>
        /// Activates the parent objects of the HUD, menu, overlay, tutorial, map and tower list
        /// views.
        /// </summary>
        public void ShowSpawnPoolParentViews() {
            HUDView.gameObject.SetActive( true );
            MainMenuView.gameObject.SetActive( true );
            TransitionOverlayView.gameObject.SetActive( true );
            TutorialListView.gameObject.SetActive( true );
            MapView.gameObject.SetActive( true );
            TowerListView.gameObject.SetActive( true );
        }
        /// <summary>
        /// Copies Screen.safeArea into a new Rect, still in pixels.
        /// </summary>
        Rect GetSafeArea() {
            float x = Screen.safeArea.x;
            float y = Screen.safeArea.y;
            float width = Screen.safeArea.width;
            float height = Screen.safeArea.height;

            return new Rect( x, y, width, height );
        }

        /// <summary>
        /// Converts the pixel safe area into normalized anchors. Example: on a 2436 px tall screen
        /// with safe y 102 and height 2202, anchorMin.y = 102/2436 ≈ 0.042 and anchorMax.y =
        /// 2304/2436 ≈ 0.946. Anchors are written only when the area differs from the last applied
        /// one, so repeated calls are cheap.
        /// </summary>
        public void UpdateToSafeRegion() {
            var safeArea = GetSafeArea();
            if( _lastSafeArea != safeArea ) {
                var anchorMin = safeArea.position;
                var anchorMax = safeArea.position + safeArea.size;
                anchorMin.x /= Screen.width;
                anchorMin.y /= Screen.height;
                anchorMax.x /= Screen.width;
                anchorMax.y /= Screen.height;
                SafeRegion.anchorMin = anchorMin;
                SafeRegion.anchorMax = anchorMax;
                _lastSafeArea = safeArea;
            }
        }
        /// <summary>
        /// LoadAllTowerSprites runs before the delayed load. LoadOthers is started by name through
        /// Invoke, so renaming that method breaks startup. Invoke uses scaled time, so the
        /// one-second delay does not elapse while Time.timeScale is 0.
        /// </summary>
        public void Init( IList<int> previousVersion ) {
            _previousVersion = previousVersion;

            LoadAllTowerSprites();

            ImageIphoneXTopBlock.SetActive( false );
            ImageIphoneXBottomBlock.SetActive( false );
            Invoke( "LoadOthers", 1f );
        }

        /// <summary>
        /// Initializes the always-present HUD pieces, then hides the top currency bar until
        /// something requests it.
        /// </summary>
        public void InitHUD() {
            HUDView.Init();
            TopCurrencyView.Init();
            MainMenuView.Init();
            TransitionOverlayView.Init();
            ToggleTopCurrencyView( false );
        }

        /// <summary>
        /// Deferred startup. It initializes the world views, HUD and tutorials, and closes the
        /// loading screen. It then either starts the intro or destroys it and continues with login,
        /// news and refund checks. Both branches end by refreshing language and resuming the saved
        /// ActionType.
        /// </summary>
        public void LoadOthers() {
            MapView.Init();
            TowerListView.Init();
            InitHUD();

            TutorialListView.Init();
            LoadingScreenView.PlayCloseAnimation();

            // While the intro tutorial step is unfinished, the intro panel and cutscene music play
            // instead of the normal start sequence.
            if( !UserService.IsTutorialFinished( "Wave3LikeBubble" ) ) {
                IntroPanelView.Init();
                IntroPanelView.Show( true );
                HUDView.SoundManager.PlayMusic( "background_music_cutscene" );
            }
            else {
                // Destroying the intro and then calling UnloadUnusedAssets frees its assets. Later
                // checks compare IntroPanelView with null, which Unity reports as true for a
                // destroyed object.
                Destroy( IntroPanelView.gameObject );
                Resources.UnloadUnusedAssets();

                MapView.SpawnPlayer();
                HUDView.SoundManager.PlayMusic( "background_music" );

                // With a logged-in account that has a found save, login runs through the shortcut.
                // Its callback sets the action to WaveActive unless the saved action is WaveLose,
                // FinishMap or TowerSetup, which are restored afterwards.
                if (FacebookService.IsLoggedIn && FacebookService.IsFoundSave ) {
                    FBLoginShotCut( () => {
                        if( UserService.UserData.ActionType != "WaveLose" &&
                            UserService.UserData.ActionType != "FinishMap" &&
                            UserService.UserData.ActionType != "TowerSetup" ) {
                            UserService.UpdateGameAction( "WaveActive" );
                        }
                    } );
                } else {
                    // Without both conditions, the current data is saved, only logging the result,
                    // and the what's-new panel is shown. Its close callback then checks the
                    // summonable event tower.
                    FacebookService.SaveData( ( bool success ) => {
                        Debug.Log( "save facebook in start game success:" + success );
                    } );
                    WhatsNewPanelView.Show( true );
                    WhatsNewPanelView.Init( () => {
                        var currentEventTower = UserService.GetCanSummonEventTower();
                        if( currentEventTower != null ) {
                            // If an event tower is summonable but no event is running, or the
                            // running event is for another tower, the end-of-event panel is shown.
                            // Tower popovers stay hidden until that panel's callback turns them
                            // back on.
                            if( !ServerEventService.EventOn || ServerEventService.TowerId != currentEventTower.Event.TowerId ) {
                                Melsatra.SC.Resolve<PopoverManager>().TurnOnTowerPopoverParent( false );
                                SpEventEndPanelView.Show( true );
                                SpEventEndPanelView.Init( currentEventTower, ()=> {
                                    Melsatra.SC.Resolve<PopoverManager>().TurnOnTowerPopoverParent( true );
                                } );
                            }
                        } else if( ServerEventService.EventOn && !PlayerPrefs.HasKey("first_event_how") ) {
                            HUDView.OnBtnEventClick();
                        }
                    } );
                }

                // AppUpdateHandle fills both refund totals through ref. The alert appears when
                // either is positive, with power stones as format argument 0 and blood stones as
                // argument 1.
                long rewardPowerStone = 0;
                long rewardBloodStone = 0;
                UserService.AppUpdateHandle( _previousVersion, ref rewardPowerStone, ref rewardBloodStone );

                if( rewardPowerStone > 0 || rewardBloodStone > 0 ) {
                    AlertPanelView.Init( string.Format( UserService.GetUIText( "PlayerSkillRefundCurrencyText" ), rewardPowerStone, rewardBloodStone ), isClickButtonOutSideToClose: false );
                    AlertPanelView.Show( true );
                }
            }
            // Runs for both the intro and normal branches. The saved ActionType then decides
            // whether to reopen the lose panel, re-enter tower setup mode, or start the master
            // wave.
            RefreshLanguage();
            if( UserService.UserData.ActionType == "WaveLose" ) {
                ShowLoseWavePanel();
            }
            else if( UserService.UserData.ActionType == "TowerSetup" ) {
                MapView.RestoreAllObstacleView( false );
                MainMenuView.EnterTowerSetupMode();
            }
            else if( UserService.UserData.ActionType == "WaitForStart" ) {
                UserService.StartMasterWaveWithSelection();
            }
        }
        /// <summary>
        /// Picks the lose panel by the current map's MapType: Element, MasterChallenge, or the
        /// default panel for any other type. Nothing is shown when the map id does not resolve.
        /// </summary>
        public void ShowLoseWavePanel() {
            var map = UserService.GetMap( UserService.UserData.CurrentMapId );
            if( map != null ) {
                if( map.MapType == "Element" ) {
                    LoseElementWavePanelView.Show( true );
                    LoseElementWavePanelView.Init();
                } else if( map.MapType == "MasterChallenge" ) {
                    LoseMasterWavePanelView.Show( true );
                    LoseMasterWavePanelView.Init();
                } else {
                    LoseWavePanelView.Show( true );
                    LoseWavePanelView.Init();
                }
            }
        }

        /// <summary>
        /// Shows the finish panel matching the map type. Element maps also submit leaderboard
        /// scores and pay rank rewards before their panel opens.
        /// </summary>
        public void ShowFinishMapPanel() {
            var map = UserService.GetMap( UserService.UserData.CurrentMapId );
            if( map != null ) {
                if( map.MapType == "Element" ) {
                    // A score is submitted only when TotalDamage beats the stored maximum for the
                    // map's level. Levels other than Hard and Normal never submit.
                    if( ( map.MapLevel == "Hard" && UserService.UserData.ElementHardMaxDamage < UserService.UserData.TotalDamage ) ||
                        ( map.MapLevel == "Normal" && UserService.UserData.ElementNormalMaxDamage < UserService.UserData.TotalDamage ) ) {

                        // Leaderboard mode is 2 for Hard and 1 otherwise. Because of the condition
                        // above, 1 here always means Normal.
                        int leaderboardMode = map.MapLevel == "Hard" ? 2 : 1;
                        // The stored maximum is raised and saved only inside the success callback.
                        // A failed submission leaves the old maximum, so the next finish above it
                        // tries again.
                        FacebookService.SubmitScore( leaderboardMode, UserService.UserData.TotalDamage, ( bool success ) => {
                            if( success ) {
                                if( map.MapLevel == "Hard" ) {
                                    UserService.UserData.ElementHardMaxDamage = UserService.UserData.TotalDamage;
                                }
                                else {
                                    UserService.UserData.ElementNormalMaxDamage = UserService.UserData.TotalDamage;
                                }
                                UserDataDao.Save( UserService.UserData );
                            }
                        } );
                    }

                    // The rank reward depends on level and TotalDamage and is paid whether or not
                    // a score was submitted. Zero or negative rewards are skipped.
                    var powerStoneReward = UserService.GetRankReward( map.MapLevel, UserService.UserData.TotalDamage );
                    if( powerStoneReward > 0 ) {
                        UserService.EarnPowerStone( powerStoneReward );
                    }

                    FinishElementMapPanelView.Init();
                    FinishElementMapPanelView.Show( true );
                } else if( map.MapType == "MasterChallenge" ) {
                    FinishMasterMapPanelView.Show( true );
                    FinishMasterMapPanelView.Init();
                } else {
                    FinishMapPanelView.Init();
                    FinishMapPanelView.Show( true );
                }
            }
        }
        /// <summary>
        /// Returns false and does nothing when the target is already the current toggle panel.
        /// Otherwise the previous panel is closed before the target is shown and recorded. Example:
        /// with A open, ToggleShow(B) closes A, shows B and returns true, and a second
        /// ToggleShow(B) returns false.
        /// </summary>
        public bool ToggleShow( BaseTogglePanelView targetPanel ) {
            if( _currentTogglePanel == targetPanel ) return false;
            if( _currentTogglePanel != null ) {
                _currentTogglePanel.Close();
            }

            targetPanel.Show( true );
            _currentTogglePanel = targetPanel;

            return true;
        }

        /// <summary>
        /// A null target closes whatever toggle panel is current. A non-null target is closed only
        /// if it is the current one; any other panel is left untouched.
        /// </summary>
        public void ToggleClose( BaseTogglePanelView targetPanel ) {
            if( targetPanel == null && _currentTogglePanel != null ) {
                _currentTogglePanel.Close();
                _currentTogglePanel = null;
            }

            if( _currentTogglePanel == targetPanel && targetPanel != null ) {
                _currentTogglePanel.Close();
                _currentTogglePanel = null;
            }
        }

        /// <summary>
        /// Showing calls Init after Show so the bar refreshes its values each time it appears.
        /// </summary>
        public void ToggleTopCurrencyView( bool show ) {
            if( show ) {
                TopCurrencyView.Show( true );
                TopCurrencyView.Init();
            }
            else {
                TopCurrencyView.Close();
            }
        }

        /// <summary>
        /// Clears the toggle slot, then closes each BasePanelView found under the canvas.
        /// GetComponentsInChildren skips inactive objects by default, so only active panels are
        /// reached.
        /// </summary>
        public void CloseAllPanel() {
            // Popup
            if( _currentTogglePanel != null ) {
                _currentTogglePanel.Close();
                _currentTogglePanel = null;
            }

            foreach( var item in CanvasUI.GetComponentsInChildren<BasePanelView>() ) {
                item.Close();
            }
        }

        public void CloseTowerInfoPanel() {
            if( TowerInfoView.IsShowing() ) {
                TowerInfoView.Close();
            }
        }

        /// <summary>
        /// These mode checks compare MainMenuView.CurrentMenuType with fixed strings, so they
        /// reflect only what the menu view reports.
        /// </summary>
        public bool IsEditMode {
            get {
                return MainMenuView.CurrentMenuType == "Edit";
            }
        }

        public bool IsTowerSetupMode {
            get {
                return MainMenuView.CurrentMenuType == "TowerSetup";
            }
        }

        public bool IsNoneMode {
            get {
                return MainMenuView.CurrentMenuType == "None";
            }
        }

        public bool IsMenuMode {
            get {
                return MainMenuView.CurrentMenuType == "Menu";
            }
        }

        /// <summary>
        /// Freezes game time. Music drops from exactly 1 to 0.5, except while the intro is visible.
        /// CheckResumeGame restores only the exact 0.5 value, so volumes set to anything else are
        /// left as they are.
        /// </summary>
        public void PauseGame() {
            Time.timeScale = 0;
            if( HUDView.SoundManager.MusicVolume == 1f ) {
                if( IntroPanelView == null || !IntroPanelView.gameObject.activeSelf ) {
                    HUDView.SoundManager.MusicVolume = 0.5f;
                }
            }
        }

        public void CheckResumeGame() {
            // Time stays at 0 while the menu type is neither HUD nor HUDMaster, while any listed
            // panel is active, or from the start of the Wave2ExclamationBubble tutorial until
            // Wave2SkillCast finishes. In every other case it becomes GameSpeed.
            Time.timeScale =
                ( MainMenuView.CurrentMenuType != "HUD" && MainMenuView.CurrentMenuType != "HUDMaster" ) ||
                ServerMailPanelView.isActiveAndEnabled ||
                SpEventMainPanelView.isActiveAndEnabled ||
                SpEventEndPanelView.isActiveAndEnabled ||
                FBLoginPanelView.isActiveAndEnabled ||
                FBSaveFoundPanelView.isActiveAndEnabled ||
                NewSelectMapPanelView.isActiveAndEnabled ||
                FBInviteFriendPanelView.isActiveAndEnabled ||
                UserService.IsTutorialStarted( "Wave2ExclamationBubble" ) ||
                ( UserService.IsTutorialFinished( "Wave2ExclamationBubble" ) && !UserService.IsTutorialFinished( "Wave2SkillCast" ) )
                ? 0 : GameSpeed;
            // Music returns to full volume only when time actually resumed and the volume is still
            // the value PauseGame set.
            if( Time.timeScale > 0 ) {
                if( HUDView.SoundManager.MusicVolume == 0.5f ) {
                    HUDView.SoundManager.MusicVolume = 1f;
                }
            }
        }

        /// <summary>
        /// Star color goes by tiers: levels 4–6 are silver, 7–9 gold, and anything else bronze. The
        /// visible count is level mod 3, with 0 meaning three. Example: level 5 gives silver with
        /// stars 0 and 1 shown; level 6 gives all three. starList needs at least three entries, and
        /// star 0's active state is never changed here.
        /// </summary>
        public void UpdateGachaLevelStarList(int gachaLevel, List<Image> starList ) {
            string spriteName = "icon_skill_bronze";
            if( ( gachaLevel >= 4 && gachaLevel <= 6 ) ) {
                spriteName = "icon_skill_silver";
            } else if( ( gachaLevel >= 7 && gachaLevel <= 9 ) ) {
                spriteName = "icon_skill_gold";
            }

            var image = starList[ 0 ];
            var sprite = UIAtlas.GetSprite( spriteName );
            starList[ 2 ].sprite = sprite;
            starList[ 1 ].sprite = sprite;
            image.sprite = sprite;
            starList[ 1 ].gameObject.SetActive( gachaLevel % 3 != 1 );
            starList[ 2 ].gameObject.SetActive( gachaLevel % 3 == 0 );
        }

        #region Get Attack Description
        /// <summary>
        /// Fills the localized template from the current upgrade when the skill has one, otherwise
        /// from the next upgrade, giving a preview for an unlearned skill. [AMOUNT] goes through
        /// FloatText, [AMOUNT_PERCENTAGE] is Amount × 100 via ToString, and [DURATION] and
        /// [COOLDOWN] come from the same upgrade.
        /// </summary>
        public string GetPlayerSkillDescription( UserPlayerSkill userPlayerSkill ) {
            string description =
                userPlayerSkill.CurrentPlayerSkillUpgrade != null
                ? UserService.GetOtherText( "PlayerSkillDescription", userPlayerSkill.PlayerSkillId ).Replace( "[AMOUNT]", "<color=#00ACB6>" + Converters.FloatText( userPlayerSkill.CurrentPlayerSkillUpgrade.Amount ) + "</color>" )
                : UserService.GetOtherText( "PlayerSkillDescription", userPlayerSkill.PlayerSkillId ).Replace( "[AMOUNT]", "<color=#00ACB6>" + Converters.FloatText( userPlayerSkill.NextPlayerSkillUpgrade.Amount ) + "</color>" );

            description =
                userPlayerSkill.CurrentPlayerSkillUpgrade != null
                ? description.Replace( "[AMOUNT_PERCENTAGE]", "<color=#00ACB6>" + ( userPlayerSkill.CurrentPlayerSkillUpgrade.Amount * 100 ).ToString() + "</color>" )
                : description.Replace( "[AMOUNT_PERCENTAGE]", "<color=#00ACB6>" + ( userPlayerSkill.NextPlayerSkillUpgrade.Amount * 100 ).ToString() + "</color>" );

            description =
                userPlayerSkill.CurrentPlayerSkillUpgrade != null
                ? description.Replace( "[DURATION]", "<color=#00ACB6>" + userPlayerSkill.CurrentPlayerSkillUpgrade.Duration.ToString() + "</color>" )
                : description.Replace( "[DURATION]", "<color=#00ACB6>" + userPlayerSkill.NextPlayerSkillUpgrade.Duration.ToString() + "</color>" );

            description =
                userPlayerSkill.CurrentPlayerSkillUpgrade != null
                ? description.Replace( "[COOLDOWN]", "<color=#00ACB6>" + userPlayerSkill.CurrentPlayerSkillUpgrade.CooldownTime.ToString() + "</color>" )
                : description.Replace( "[COOLDOWN]", "<color=#00ACB6>" + userPlayerSkill.NextPlayerSkillUpgrade.CooldownTime.ToString() + "</color>" );

            // Moves a trailing unit inside the color tag, turning "5</color>s" into "5s</color>"
            // so the unit is colored with the number.
            description = description.Replace( "</color>s", "s</color>" );
            description = description.Replace( "</color>%", "%</color>" );

            return description;
        }
        /// <summary>
        /// [ATTACK] gets the base attack. [TIME] is seconds per attack, 1 / Speed, so speed 2 reads
        /// 0.5.
        /// </summary>
        public string GetTowerAttackDescription( UserTower userTower ) {
            string description = UserService.GetTowerText( "TowerAttackDescription", userTower.TowerId );

            description = description.Replace( "[ATTACK]", "<color=#1ED1D8>" + UserService.GetUserTowerBaseAttack( userTower ) + "</color>" );

            // For towers that cannot attack, or whose speed is not positive, [TIME] stays
            // unreplaced in the text. The zero-speed case also logs a warning.
            if( userTower.Tower.CanAttack() ) {
                if( userTower.CorrectCurrentTowerUpgrade.Speed > 0 ) {
                    description = description.Replace( "[TIME]", "<color=#1ED1D8>" + Converters.FloatText( 1f / userTower.CorrectCurrentTowerUpgrade.Speed ) + "</color>" );
                }
                else {
                    Debug.LogWarning( "user tower " + userTower.TowerId + " has zero tower attack speed" );
                }
            }

            description = description.Replace( "</color>s", "s</color>" );
            description = description.Replace( "</color>%", "%</color>" );

            return description;
        }
        /// <summary>
        /// Inserts the tower's localized skill name into the SkillTitleText format string.
        /// </summary>
        public string GetTowerSkillName( UserTower userTower ) {
            return string.Format( UserService.GetUIText( "SkillTitleText" ), UserService.GetTowerText( "TowerSkillName", userTower.TowerId ) );
        }
        /// <summary>
        /// Returns an empty string for towers without a skill. Otherwise it fills [AMOUNT] and
        /// [ATTACK_MULTIPLIER] as percentages, [SKILL_PERCENTAGE], [DURATION] and [TIME] from the
        /// tower's skill data.
        /// </summary>
        public string GetTowerSkillDescription( UserTower userTower ) {
            if( userTower.TowerSkill == null ) {
                return string.Empty;
            }

            string description = UserService.GetTowerText( "TowerSkillDescription", userTower.TowerId );

            description = description.Replace( "[AMOUNT]", "<color=#1ED1D8>" + Converters.FloatText( userTower.TowerSkill.Amount * 100 ) + "</color>" );
            description = description.Replace( "[ATTACK_MULTIPLIER]", "<color=#1ED1D8>" + Converters.FloatText( userTower.TowerSkill.AttackMultiplier * 100 ) + "</color>" );
            // [SKILL_PERCENTAGE] defaults to multiplier × base attack × 100, so a multiplier of
            // 0.5 with base attack 40 gives 2000. Buff and AttBuff towers use the current
            // upgrade's Buff value instead.
            var skillAmount = userTower.TowerSkill.AttackMultiplier * UserService.GetUserTowerBaseAttack( userTower ) * 100;
            if( userTower.Tower.TowerType == "AttBuff" || userTower.Tower.TowerType == "Buff" ) {
                skillAmount = userTower.CorrectCurrentTowerUpgrade.Buff;
            }

            // Only the stat named by GachaLevelBonusType is scaled by the gacha level multiplier:
            // skill amount for Skill, duration for SkillDuration.
            if( userTower.Tower.GachaLevelBonusType == "Skill" ) {
                skillAmount *= UserService.GetTowerGachaLevelMultiplier( userTower );
            }
            description = description.Replace( "[SKILL_PERCENTAGE]", "<color=#1ED1D8>" + Converters.FloatText( skillAmount ) + "</color>" );

            var skillDuration = userTower.TowerSkill.Duration;
            if( userTower.Tower.GachaLevelBonusType == "SkillDuration" ) {
                skillDuration *= UserService.GetTowerGachaLevelMultiplier( userTower );
            }
            description = description.Replace( "[DURATION]", "<color=#1ED1D8>" + Converters.FloatText( skillDuration ) + "</color>" );

            // [TIME] is 1 / skill Speed. A non-positive speed leaves the placeholder and logs a
            // warning.
            if( userTower.TowerSkill.Speed > 0 ) {
                description = description.Replace( "[TIME]", "<color=#1ED1D8>" + Converters.FloatText( 1f / userTower.TowerSkill.Speed ) + "</color>" );
            }
            else {
                Debug.LogWarning( "user tower " + userTower.TowerId + " has zero tower skill speed" );
            }

            description = description.Replace( "</color>s", "s</color>" );
            description = description.Replace( "</color>%", "%</color>" );

            return description;
        }

        #endregion Get Attack Description

        public void LoadAllTowerSprites() {
        }
        /// <summary>
        /// Atlas lookup by "tower_" plus the tower id. The group overloads below resolve through
        /// CurrentUserTower.
        /// </summary>
        public Sprite GetTowerSprite( UserTower userTower ) {
            return CharacterAtlas.GetSprite( "tower_" + userTower.Tower.TowerId.ToString() );
        }

        public Sprite GetTowerSprite( UserTowerGroup utg ) {
            return GetTowerSprite( utg.CurrentUserTower );
        }

        public Sprite GetTowerRawSprite( UserTowerGroup utg ) {
            return GetTowerRawSprite( utg.CurrentUserTower );
        }
        /// <summary>
        /// Checks the cache first, then loads from Textures/Tower under the same key. Only found
        /// sprites are cached, so a missing one is looked up again on every call and returns null.
        /// </summary>
        public Sprite GetTowerRawSprite( UserTower userTower ) {
            var key = "tower_" + userTower.Tower.TowerId.ToString();

            if( TowerSpriteDict.ContainsKey( key ) ) {
                return TowerSpriteDict[ key ];
            }


            var sprite = Resources.Load<Sprite>( "Textures/Tower/" + key );
            if( sprite != null ) {
                TowerSpriteDict[ key ] = sprite;
                return sprite;
            }

            return null;
        }

        /// <summary>
        /// Unloads every cached sprite asset and empties the cache. Later GetTowerRawSprite calls
        /// load the sprites again from Resources.
        /// </summary>
        public void RemoveAllTowerRawSprite() {
            foreach( var iter in TowerSpriteDict ) {
                Resources.UnloadAsset( iter.Value );
            }
            TowerSpriteDict.Clear();
        }

        public Sprite GetEnemySprite( UserEnemy userEnemy ) {
            return GetEnemySprite( userEnemy.EnemyId );
        }

        /// <summary>
        /// Atlas lookup by "enemy_" plus the enemy id.
        /// </summary>
        public Sprite GetEnemySprite( int enemyId ) {
            return CharacterAtlas.GetSprite( "enemy_" + enemyId.ToString() );
        }

        /// <summary>
        /// Resolved with TryResolve like the other optional services. GachaTowerPiece calls
        /// TrackEvent on it without a null check.
        /// </summary>
        private ITrackEventService _trackEventService;
        protected ITrackEventService TrackEventService {
            get {
                if( _trackEventService == null ) {
                    SC.TryResolve( out _trackEventService );
                }
                return _trackEventService;
            }
        }

        /// <summary>
        /// Returns false without summoning when the currency check fails. Otherwise it summons,
        /// tracks one event per result with the tower id, and shows the earn overlay. A gachaType
        /// outside the three cases skips every check, leaves the list empty and still returns true.
        /// </summary>
        public bool GachaTowerPiece( string gachaType, bool spend = true ) {
            var gachaInfoList = new List<GachaInfo>();
            // The config value is cast to int, so any fraction is dropped before costs are
            // computed.
            var gachaOrb = (int) UserService.GetGeneralConfig( "GachaOrb" );
            string eventName = null;
            switch( gachaType ) {
            case "OrbGacha":
                if( !UserService.CanSpendCurrency( "Orb", gachaOrb ) ) {
                    return false;
                }

                eventName = "summon_orb_common";
                gachaInfoList = UserService.GachaTowerPiece( "Orb", gachaOrb, "Common" );
                break;
            case "OrbGachaRare":
                // A rare orb summon costs three times the common cost; with GachaOrb 10 it needs
                // and spends 30 orbs.
                if( !UserService.CanSpendCurrency( "Orb", gachaOrb*3 ) ) {
                    return false;
                }

                eventName = "summon_orb_rare";
                gachaInfoList = UserService.GachaTowerPiece( "Orb", gachaOrb*3, "Rare" );
                break;
            case "GemGachaEpic":
                if( !UserService.CanSpendCurrency( "Gem", (int) UserService.GetGeneralConfig( "GachaGem" ) ) ) {
                    return false;
                }

                eventName = "summon_gem";
                gachaInfoList = UserService.GachaTowerPiece( "Gem", (int) UserService.GetGeneralConfig( "GachaGem" ), "Epic" );

                break;
            }

            foreach( var item in gachaInfoList ) {
                TrackEventService.TrackEvent( eventName, item.UserTower.TowerId.ToString() );
            }

            EarnTowerOverlayView.Show( true );
            EarnTowerOverlayView.Init( gachaInfoList );
            return true;
        }

        /// <summary>
        /// Opens the gacha panel behind the overlay and plays the overlay with its extra flag set
        /// to true. cb is handed on to the overlay.
        /// </summary>
        public void ShowGachaAnimation(List<GachaInfo> gachaInfoList, System.Action cb = null ) {
            TowerGachaPanelView.Show( true );
            TowerGachaPanelView.Init( false );

            EarnTowerOverlayView.Show( true );
            EarnTowerOverlayView.Init( gachaInfoList, true, cb );
        }

        /// <summary>
        /// Each Open...Link method passes a fixed address to Application.OpenURL.
        /// </summary>
        public void OpenFacebookLink() {
            Application.OpenURL( "https://www.facebook.com/examplegamepage" );
        }
        public void OpenTTBLink() {
            Application.OpenURL( "http://m.onelink.me/00000001" );
        }
        public void OpenEVLLink() {
            Application.OpenURL( "http://m.onelink.me/00000002" );
        }
        public void OpenREDLink() {
            Application.OpenURL( "http://m.onelink.me/00000003" );
        }
        public void OpenMCGLink() {
            Application.OpenURL( "https://go.onelink.me/0000/00000004" );
        }
        /// <summary>
        /// Shows the server loading panel and initializes it after Show, or closes it.
        /// </summary>
        public void ShowLoadingText( bool show ) {
            if( show ) {
                ServerLoadingPanelView.Show( true );
                ServerLoadingPanelView.Init();
            }
            else {
                ServerLoadingPanelView.Close();
            }
        }

        /// <summary>
        /// Switches the canvas GraphicRaycaster, which turns pointer input on or off for the whole
        /// UI canvas at once.
        /// </summary>
        public void EnableGraphicRaycaster( bool enable ) {
            CanvasUI.GetComponent<GraphicRaycaster>().enabled = enable;
        }

        /// <summary>
        /// Pushes the current language to the HUD, main menu, settings and transition overlay.
        /// </summary>
        public void RefreshLanguage() {
            HUDView.RefreshLanguage();
            MainMenuView.RefreshLanguage();
            SettingPanelView.RefreshLanguage();
            TransitionOverlayView.RefreshLanguage();
        }

        /// <summary>
        /// Opens the login panel with the success panel skipped and immediately triggers its
        /// connect button, so login starts without a tap.
        /// </summary>
        public void FBLoginShotCut(System.Action cb = null) {
            this.ShowFBLogin(true, cb);
            FBLoginPanelView.OnBtnConnectNowClick();
        }

        /// <summary>
        /// Login flow. Tracking events fire only when the success panel is not skipped. A failed
        /// login calls cb at once. On success, the save-found panel follows when save data exists,
        /// directly when skipping or after the success panel otherwise. cb runs on the path that
        /// ends the flow.
        /// </summary>
        public void ShowFBLogin(bool skipSuccessPanel = false, System.Action cb = null) {
            FBLoginPanelView.Show( true );
            FBLoginPanelView.Init( ( bool logined, FBSaveDataInfo data ) => {
                if( skipSuccessPanel == false ) {
                    if( logined ) {
                        UserService.TapjoyTrackEvent( TapjoyEvent.FacebookLoginSuccess, 1, 0, "fbLoginPanel" );
                    } else {
                        UserService.TapjoyTrackEvent( TapjoyEvent.FacebookLoginFail, 1, 0, "fbLoginPanel" );
                    }
                }
                if( logined == false ) {
                    cb?.Invoke();
                    return;
                }

                if( skipSuccessPanel ) {
                    if( data == null ) {
                        cb?.Invoke();
                        return;
                    }
                    FBSaveFoundPanelView.Show( true );
                    FBSaveFoundPanelView.Init( data, () => {
                        cb?.Invoke();
                        return;
                    } );
                    return;
                }

                FBLoginSuccessPanelView.Show( true );
                FBLoginSuccessPanelView.Init( () => {
                    if( data == null ) {
                        cb?.Invoke();
                        return;
                    }

                    FBSaveFoundPanelView.Show( true );
                    FBSaveFoundPanelView.Init( data, () => {
                        cb?.Invoke();
                        return;
                    } );
                } );

            } );
        }

        /// <summary>
        /// Created on first access. Panels are appended in display order, so the last entry is
        /// treated as the topmost.
        /// </summary>
        private List<BasePanelView> _stackDisplayPanel;
        private List<BasePanelView> StackDisplayPanel {
            get {
                if( _stackDisplayPanel == null ) {
                    _stackDisplayPanel = new List<BasePanelView>();
                }
                return _stackDisplayPanel;
            }
        }
        public void AddShowPanelToStack( BasePanelView bpv ) {
            StackDisplayPanel.Add( bpv );
        }
        /// <summary>
        /// List.Remove drops only the first matching entry. A panel added twice stays listed once.
        /// </summary>
        public void RemoveShowPanelInStack( BasePanelView bpv ) {
            StackDisplayPanel.Remove( bpv );
        }
        public bool HavePanelPopup() {
            return StackDisplayPanel.Count > 0;
        }

        /// <summary>
        /// Back-button handler checked in priority order: loading screen, intro, active tutorial,
        /// what's-new panel, top of the panel stack, edit mode, and finally the quit dialog. Only
        /// the first matching branch runs.
        /// </summary>
        public void BackButtonClick() {
            if( LoadingScreenView != null && LoadingScreenView.IsShowing() ) {
                return;
            }
            else if( IntroPanelView != null && IntroPanelView.IsShowing() ) {
                // During the intro, back toggles between showing the quit dialog with the intro
                // paused and closing it with the intro resumed.
                if( QuitGamePanelView != null && QuitGamePanelView.IsShowing() ) {
                    QuitGamePanelView.OnCloseButtonClick();
                    IntroPanelView.OnPause( false );
                }
                else {
                    //show on pause
                    IntroPanelView.OnPause( true );
                    QuitGamePanelView.Init();
                    QuitGamePanelView.Show( true );
                }
                return;
            } else if( TutorialListView.transform.childCount > 0 ) {
                if( StackDisplayPanel.Count > 0 && StackDisplayPanel[ StackDisplayPanel.Count - 1 ] == QuitGamePanelView ) {
                    StackDisplayPanel[ StackDisplayPanel.Count - 1 ].OnCloseButtonClick();
                } else {
                    QuitGamePanelView.Init();
                    QuitGamePanelView.Show( false );
                }
                return;
            }
            else if( WhatsNewPanelView != null && WhatsNewPanelView.IsShowing() ) {
                WhatsNewPanelView.OnCloseButtonClick();
            }
            else if( StackDisplayPanel.Count > 0 ) {
                // The top panel gets its own back action. For several panels that is the reject,
                // no or continue choice rather than a plain close.
                var stackIdx = StackDisplayPanel.Count - 1;

                if( StackDisplayPanel[ stackIdx ] == LoseWavePanelView ) {
                    LoseWavePanelView.OnTimeWarpButtonClick();
                }
                else if( StackDisplayPanel[ stackIdx ] == LoseElementWavePanelView ) {
                    LoseElementWavePanelView.OnBtnSelectMapClick();
                } else if( StackDisplayPanel[ stackIdx ] == LoseMasterWavePanelView ) {
                    LoseMasterWavePanelView.OnBtnSelectMapClick();
                }
                else if( StackDisplayPanel[ stackIdx ] == TowerInfoView ) {
                    TowerInfoView.OnCloseButtonClick();
                }
                else if( StackDisplayPanel[ stackIdx ] == SalesmanPanelView ) {
                    SalesmanPanelView.OnRejectButtonClick();
                }
                else if( StackDisplayPanel[ stackIdx ] == BonusmanPanelView ) {
                    BonusmanPanelView.OnRejectButtonClick();
                }
                else if( StackDisplayPanel[ stackIdx ] == TowerGachaPanelView ) {
                    TowerGachaPanelView.OnCloseButtonClick();
                }
                else if( StackDisplayPanel[ stackIdx ] == FinishMapPanelView ) {
                    FinishMapPanelView.OnContinueButtonClick();
                }
                else if( StackDisplayPanel[ stackIdx ] == FinishElementMapPanelView ) {
                    FinishElementMapPanelView.OnBtnSelectMapClick();
                }
                else if( StackDisplayPanel[ stackIdx ] == FinishMasterMapPanelView ) {
                    FinishMasterMapPanelView.OnBtnSelectMapClick();
                }
                else if( StackDisplayPanel[ stackIdx ] == ServerLoadingPanelView ||
                    StackDisplayPanel[ stackIdx ] == FBSaveFoundPanelView ||
                    StackDisplayPanel[ stackIdx ] == SkillDamagePanelView ||
                    StackDisplayPanel[ stackIdx ] == ChooseSkillPanelView ||
                    StackDisplayPanel[ stackIdx ] == ElementEffectPanelView||
                    StackDisplayPanel[ stackIdx ] == SelectBuffOrTowerView ||
                    StackDisplayPanel[ stackIdx ] == MasterBonusmanPanelView
                    ) {
                    QuitGamePanelView.Init();
                    QuitGamePanelView.Show( true );
                } else if( StackDisplayPanel[ stackIdx ] == YesNoAlertPanelView ) {
                    YesNoAlertPanelView.OnBtnNoClick();
                } else if( StackDisplayPanel[ stackIdx ] == FBLoginSuccessPanelView ) {
                    FBLoginSuccessPanelView.OnBtnOKClick();
                } else if( StackDisplayPanel[ stackIdx ] == FBRestoreSavePanelView ) {
                    FBRestoreSavePanelView.OnBtnNoClick();
                } else if (StackDisplayPanel[ stackIdx ] == SalesmanBundlePanelView ) {
                    SalesmanBundlePanelView.OnRejectButtonClick();
                }
                else if( StackDisplayPanel[ stackIdx ] == EarnTowerOverlayView ) {
                    // After the intro tutorial, back skips the animation when the skip button is
                    // active, otherwise it confirms. During the tutorial it confirms only when the
                    // confirm button is active and visible enough; otherwise the quit dialog
                    // opens.
                    if( UserService.IsTutorialFinished( "Wave3LikeBubble" ) ) {
                        if( EarnTowerOverlayView.SkipButton.isActiveAndEnabled ) {
                            EarnTowerOverlayView.OnSkipAnimation();
                        } else {
                            EarnTowerOverlayView.OnConfirmButtonClick();
                        }
                    } else if( !EarnTowerOverlayView.ConfirmButton.gameObject.activeSelf ||
                        EarnTowerOverlayView.ConfirmButton.alpha < ConstantConfig.ALPHA_ZERO_POINT_EIGHT ) {
                        QuitGamePanelView.Init();
                        QuitGamePanelView.Show( true );
                    } else {
                        EarnTowerOverlayView.OnConfirmButtonClick();
                    }
                }
                else if( IsMenuMode ) {
                    if( StackDisplayPanel[ stackIdx ] != EnemyCollectionPanelView && 
                        StackDisplayPanel[ stackIdx ] != PlayerSkillPanelView && 
                        StackDisplayPanel[ stackIdx ] != StorePanelView && 
                        StackDisplayPanel[ stackIdx ] != TowerCollectionPanelView) {
                        StackDisplayPanel[ stackIdx ].OnCloseButtonClick();
                    } else {
                        MainMenuView.OnCloseMenuButtonClick();
                    }
                }
                else if( StackDisplayPanel[ stackIdx ] == EarnPanelView ) {
                    EarnPanelView.OnConfirmButtonClick();
                }
                else if( StackDisplayPanel[ stackIdx ] == SpEventEndPanelView ) {
                    // With the okay button missing or inactive, back does nothing for this panel.
                    if( SpEventEndPanelView.BtnOkay != null && SpEventEndPanelView.BtnOkay.gameObject.activeSelf ) {
                        SpEventEndPanelView.OnBtnOkayClick();
                    }
                }
                else {
                    StackDisplayPanel[ stackIdx ].OnCloseButtonClick();
                }
            } else if( IsEditMode ) {
                if( UserService.CurrentMapType == "MasterChallenge" ) {
                    QuitGamePanelView.Init();
                    QuitGamePanelView.Show( true );
                } else {
                    MainMenuView.OnCloseEditButtonClick();
                }
            }
            else {
                QuitGamePanelView.Init();
                QuitGamePanelView.Show( true );
            }
        }
        #endregion Methods
    }
}
