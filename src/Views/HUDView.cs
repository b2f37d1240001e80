/*
 * Drives the in-game heads-up display. Init loads the user's data, two wave bonuses, two master
 * skills and any offered product bundle from UserService, subscribes a handler to each watched
 * property through PropertyWeakSubscription, then calls each handler once so the widgets match the
 * current state. Most handlers toggle GameObjects, swap atlas sprites or fade CanvasGroups with
 * DOTween. The ActionType handler also steers play by starting waves, auto-assigning towers or
 * opening the editor, and showing the finish panel. Click handlers open panels through
 * ViewManager, InitIAP registers purchase callbacks that grant goods and send tracking, and Update
 * and FixedUpdate drive the back key, the event countdown and the spinning bundle halo.
 */
using System;
using System.Collections.Generic;
using MTD.Business;
using Melsatra;
using Melsatra.AdsService;
using MTD.Controllers;
using MTD.Models;
using MTD.Services;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using StoreProduct = MTD.Business.StoreProduct;

namespace MTD.Views
{
    /// <summary>
    /// Unity component whose public fields are wired in the scene. They must be assigned before
    /// Init runs, because the handlers dereference them without null checks.
    /// </summary>
    public class HUDView : BaseUIView
    {
        /// <summary>
        /// Both services are resolved in Init and may stay null if SC cannot supply them. The
        /// purchase callbacks check each one before use.
        /// </summary>
        private TapjoyService _tapjoyService;
        private AppsFlyerService _appsFlyerService;

        /// <summary>
        /// Taken from UserService.UserData in Init. The subscriptions made in Init are attached to
        /// the instance held at that moment.
        /// </summary>
        public UserData UserData { get; set; }

        public UserBonus DamageBuff { get; set; }

        public UserBonus EarnCoinBuff { get; set; }
        
        public UserPlayerSkill MasterDamageBuff { get; set; }
        
        public UserPlayerSkill MasterEarnCoinBuff { get; set; }

        /// <summary>
        /// Bundle shown behind the bundle button. It is null when UserService offers none; then its
        /// handlers are not subscribed and OnTutorialUpdate keeps the button hidden.
        /// </summary>
        public UserStoreProductBundle UserStoreProductBundle { get; set; }

        public GameObject UIContainer;
        public CanvasGroup GachaButton;
        public GameObject GachaNotice;
        public CanvasGroup OtherUIContainer;

        public Text GemText;
        public Text OrbText;

        public Button CurrentWaveButton;
        public Image CurrentWaveBg;
        public Text CurrentWaveText;

        public CanvasGroup DamageBuffContainer;
        public Text DamageBuffText;

        public CanvasGroup EarnCoinBuffContainer;
        public Text EarnCoinBuffText;

        public GameObject AchievementNotice;

        public Text EnemyCountText;

        public CanvasGroup BundleButton;
        public Image BundleIcon;
        public GameObject BundleRotateBg;
        /// <summary>
        /// Starts true and is cleared once the player opens the bundle panel. Nothing in this class
        /// sets it back, and FixedUpdate spins the halo only while it is true.
        /// </summary>
        private bool _bundleRotateBg = true;
        public Text BundleRemainTimeText;

        public Button GameSpeedButton;
        public Text GameSpeedText;
        public GameObject GameSpeed1;
        public GameObject GameSpeed2;

        public Image AutoButton;
        public Text AutoText;

        public GameObject BtnEvent;
        public Text EventRemainTimeText;
        public GameObject EventRemainTimeBg;

        public GameObject PowerStoneContainer;
        public Text PowerStoneText;

        public GameObject DamageButton;
        public Image DamageBg;
        public Text CurrentDamageText;

        public GameObject BtnFBInvite;

        public GameObject NormalMapContainer;
        public GameObject TopLeft;
        public GameObject MasterMapContainer;
        public GameObject MasterDamageBuffContainer;
        public GameObject MasterEarnCoinBuffContainer;

        public Button SkipTutorialButton;

        public Button WaveProgressButton;

        public Text WaveProgressText;

        public Button CompleteWaveButton;

        public Button LoseWaveButton;

        private IAdsService _AdsService;
        /// <summary>
        /// Resolved from SC on first read and cached. If resolution fails the field stays null, so
        /// the lookup is tried again on the next read.
        /// </summary>
        private IAdsService AdsService
        {
            get
            {
                if (this._AdsService == null)
                {
                    SC.TryResolve<IAdsService>(out this._AdsService);
                }
                return this._AdsService;
            }
        }

        /// <summary>
        /// AssignStarterBundle runs before anything else because OnTutorialUpdate, called near the
        /// end, tests UserStoreProductBundle. The handler calls after the subscriptions push the
        /// current values into every widget at startup.
        /// </summary>
        public void Init()
        {
            SC.TryResolve<TapjoyService>(out _tapjoyService);
            SC.TryResolve<AppsFlyerService>(out _appsFlyerService);
            
            UserData = UserService.UserData;

            AssignStarterBundle();

            // Bonuses are looked up by key and the master skills by skill id. The handlers below
            // dereference all four results, so each lookup has to return an object.
            DamageBuff = UserService.GetUserBonus("DamageBuff");
            EarnCoinBuff = UserService.GetUserBonus("EarnCoinBuff");
            MasterDamageBuff = UserService.GetUserPlayerSkill((int)PlayerSkillConst.MASTER_DAMAGE_BONUS);
            MasterEarnCoinBuff = UserService.GetUserPlayerSkill((int)PlayerSkillType.CoinWave);

            AddDisposable(PropertyWeakSubscription.Subscribe<UserData, long>(UserData, () => UserData.UserGem,
                OnUserGemChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserData, long>(UserData, () => UserData.UserOrb,
                OnUserOrbChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserData, long>(UserData, () => UserData.UserPowerStone,
                OnUserPowerStoneChanged));

            AddDisposable(PropertyWeakSubscription.Subscribe<UserData, int>(UserData, () => UserData.CurrentMapId,
                OnCurrentMapIdChanged));

            AddDisposable(PropertyWeakSubscription.Subscribe<UserData, string>(UserData, () => UserData.ActionType,
                OnActionTypeChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserData, bool>(UserData, () => UserData.HasAchievementReward,
                OnHasAchievementRewardChanged));

            AddDisposable(PropertyWeakSubscription.Subscribe<UserBonus, int>(DamageBuff, () => DamageBuff.RemainWave, OnDamageBuffChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserBonus, int>(EarnCoinBuff, () => EarnCoinBuff.RemainWave, OnEarnCoinBuffChanged));
            
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayerSkill, int>(MasterDamageBuff, () => MasterDamageBuff.Level, OnUpdateMasterDamageBuff));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayerSkill, int>(MasterEarnCoinBuff, () => MasterEarnCoinBuff.Level, OnUpdateMasterCoinDropBuff));

            // Here the type arguments are inferred. The game speed button reacts when
            // EnabledGameSpeed flips, for example after the GameSpeed product is bought in
            // InitIAP.
            AddDisposable(PropertyWeakSubscription.Subscribe(UserService.UserStats, () => UserService.UserStats.EnabledGameSpeed,
                RefreshGameSpeedButton));
            AddDisposable(PropertyWeakSubscription.Subscribe(ServerEventService, () => ServerEventService.EventOn,
                OnEventOnChanged));

            AddDisposable(PropertyWeakSubscription.Subscribe<UserData, long>(UserData, () => UserData.TotalDamage,
                OnTotalDamageChanged));

            RefreshGameSpeedButton();
            RefreshAutoButton();

            OnUserGemChanged();
            OnUserOrbChanged();
            OnUserPowerStoneChanged();

            OnCurrentMapIdChanged();
            OnActionTypeChanged();
            OnHasAchievementRewardChanged();

            OnDamageBuffChanged();
            OnEarnCoinBuffChanged();

            OnEventOnChanged();
            
            OnUpdateMasterCoinDropBuff();
            OnUpdateMasterDamageBuff();

            UpdateCurrentWaveText();
            UpdatePowerStoneContainer();

            InitIAP();

            Debug.Log("unique identifier: " + SystemInfo.deviceUniqueIdentifier);

            OnTutorialUpdate();
            RefreshLanguage();
        }

        /// <summary>
        /// The container shows only while the skill has at least one level; level 0 hides it.
        /// </summary>
        public void OnUpdateMasterDamageBuff()
        {
            MasterDamageBuffContainer.SetActive(MasterDamageBuff.Level > 0);
        }
        
        public void OnUpdateMasterCoinDropBuff()
        {
            MasterEarnCoinBuffContainer.SetActive(MasterEarnCoinBuff.Level > 0);
        }
        
        public void UpdatePowerStoneContainer()
        {
            PowerStoneContainer.gameObject.SetActive(UserService.CanPowerStoneShow());
        }

        /// <summary>
        /// Common.CanLogIapBundle chooses between the two bundle lookups. When a bundle exists, its
        /// icon is loaded by id, e.g. StoreProductId 3 loads sprite icon_starter_pack_3, and the
        /// purchase and timer handlers are subscribed.
        /// </summary>
        public void AssignStarterBundle()
        {
            if (Common.CanLogIapBundle())
            {
                UserStoreProductBundle = UserService.GetAvailableUserStoreProductBundle();
            }
            else
            {
                UserStoreProductBundle = UserService.GetAvailableUserStoreProductBundleOld();
            }
            
            if (UserStoreProductBundle != null)
            {
                BundleIcon.sprite = ViewManager.UIAtlas.GetSprite($"icon_starter_pack_{UserStoreProductBundle.StoreProductId}");
                BundleIcon.SetNativeSize();

                AddDisposable(PropertyWeakSubscription.Subscribe(UserStoreProductBundle, () => UserStoreProductBundle.Purchased,
                    OnStoreProductBundlePurchasedChanged));
                AddDisposable(PropertyWeakSubscription.Subscribe(UserStoreProductBundle, () => UserStoreProductBundle.RemainTime,
                    OnStoreProductBundleRemainTimeChanged));

                // Seeds the countdown text immediately, which also hides the button if the bundle
                // has already run out.
                OnStoreProductBundleRemainTimeChanged();
            }
        }

        /// <summary>
        /// Reacts only to Purchased becoming true. Showing the button is left to OnTutorialUpdate.
        /// </summary>
        public void OnStoreProductBundlePurchasedChanged()
        {
            if (UserStoreProductBundle.Purchased)
            {
                BundleButton.gameObject.SetActive(false);
                BundleRotateBg.gameObject.SetActive(false);
            }
        }

        public void OnStoreProductBundleRemainTimeChanged()
        {
            // Converters.UnitTimerText formats the remaining time. Once it reaches zero or below,
            // both the button and its halo are hidden.
            BundleRemainTimeText.text = Converters.UnitTimerText(UserStoreProductBundle.RemainTime, true);
            if (UserStoreProductBundle.RemainTime <= 0)
            {
                BundleButton.gameObject.SetActive(false);
                BundleRotateBg.gameObject.SetActive(false);
            }
        }

        public void OnTotalDamageChanged()
        {
            CurrentDamageText.text = Converters.ShortDamageNumber(UserData.TotalDamage);
        }

        public void OnUserGemChanged()
        {
            GemText.text = UserData.UserGem.ShortenNumberText();
        }

        public void OnUserOrbChanged()
        {
            OrbText.text = UserData.UserOrb.ShortenNumberText();
            // The notice appears when the player can afford one gacha draw. The cost is read from
            // the GachaOrb general config and cast to int before the check.
            GachaNotice.SetActive(UserService.CanSpendCurrency("Orb", (int) UserService.GetGeneralConfig("GachaOrb")));
        }

        public void OnUserPowerStoneChanged()
        {
            PowerStoneText.text = UserData.UserPowerStone.ShortenNumberText();
        }

        /// <summary>
        /// Depends on map 1, not on the new current map. The wave button and its ButtonScale press
        /// effect stay disabled until map 1 has been completed at least once.
        /// </summary>
        public void OnCurrentMapIdChanged()
        {
            UserMap firstUserMap = UserService.GetUserMap(1);
            CurrentWaveButton.enabled = firstUserMap.CompleteCount > 0;
            CurrentWaveButton.GetComponent<ButtonScale>().enabled = firstUserMap.CompleteCount > 0;
        }

        /// <summary>
        /// Central reaction to game state changes. Action types not listed here leave the HUD
        /// unchanged.
        /// </summary>
        public void OnActionTypeChanged()
        {
            switch (UserData.ActionType)
            {
                case "WaveActive":
                    UpdateCurrentWaveText();

                    // Auto/Edit
                    Map map = UserService.GetMap(UserData.CurrentMapId);
                    // From wave 2 onward on Element maps, one of two things happens before the
                    // wave starts. With auto mode on, every tower slot is filled and tower buffs
                    // are refreshed; otherwise the edit menu opens so the player can place towers.
                    if (map != null && map.MapType == "Element" && UserData.CurrentWave > 1)
                    {
                        if (UserData.EnableAuto)
                        {
                            UserService.AutoAssignAllTowerSlot();
                            ViewManager.TowerListView.RefreshTowerBuff();
                        }
                        else
                        {
                            ViewManager.MainMenuView.OnOpenEditButtonClick();
                        }
                    }

                    DamageButton.SetActive(map != null && map.MapType == "Element");
                    OnTotalDamageChanged();
                    RefreshAutoButton();

                    // Master challenge maps swap the normal and top-left widgets for the master
                    // container.
                    NormalMapContainer.SetActive(map.MapType != "MasterChallenge");
                    MasterMapContainer.SetActive(map.MapType == "MasterChallenge");
                    TopLeft.SetActive(map.MapType != "MasterChallenge");

                    // The wave is started only after the HUD has been laid out for the map type,
                    // and CheckResumeGame is called last.
                    ViewManager.MapView.StartWave();

                    ViewManager.CheckResumeGame();
                    break;
                case "FinishMap":
                    ViewManager.ShowFinishMapPanel();

                    // The save result is only logged; the finish panel has already been requested,
                    // whatever the outcome.
                    FacebookService.SaveData(success =>
                    {
                        Debug.Log("save facebook in finish map success:" + success);
                    });
                    break;
                case "WaitForNpc":
                    UpdateCurrentWaveText();

                    // Reads UserService.CurrentMapType rather than the map lookup used in the
                    // WaveActive case.
                    NormalMapContainer.SetActive(UserService.CurrentMapType != "MasterChallenge");
                    TopLeft.SetActive(UserService.CurrentMapType != "MasterChallenge");
                    MasterMapContainer.SetActive(UserService.CurrentMapType == "MasterChallenge");
                    break;
            }
        }

        public void UpdateCurrentWaveText()
        {
            // The banner sprite follows MapLevel and is shared by the wave and damage backgrounds.
            // Levels other than Normal and Hard keep whatever sprite was there before.
            switch (UserService.GetMap(UserData.CurrentMapId).MapLevel)
            {
                case "Normal":
                    Sprite waveSprite = ViewManager.UIAtlas.GetSprite("banner_wave");

                    CurrentWaveBg.sprite = waveSprite;
                    DamageBg.sprite = waveSprite;

                    break;
                case "Hard":
                    Sprite waveSpriteHard = ViewManager.UIAtlas.GetSprite("banner_wave_hard");

                    CurrentWaveBg.sprite = waveSpriteHard;
                    DamageBg.sprite = waveSpriteHard;

                    break;
            }

            // The wave number is written as plain digits, so wave 12 shows "12".
            CurrentWaveText.text = Convert.ToString(UserData.CurrentWave);
        }

        public void OnHasAchievementRewardChanged()
        {
            AchievementNotice.SetActive(UserData.HasAchievementReward);
        }

        /// <summary>
        /// Fades in only when the container was inactive, so later wave ticks just rewrite the
        /// text. SetUpdate(true) runs the 0.2 s tween on unscaled time, so pause or speed-up does
        /// not affect it.
        /// </summary>
        public void OnDamageBuffChanged()
        {
            if (DamageBuff.RemainWave > 0)
            {
                if (!DamageBuffContainer.gameObject.activeSelf)
                {
                    DamageBuffContainer.gameObject.SetActive(true);
                    DamageBuffContainer.alpha = 0;
                    DamageBuffContainer.DOFade(1, 0.2f).SetUpdate(true);
                }

                // Amount is a fraction shown as a percentage, so 0.5 becomes "50" in the
                // DamageBonusText format.
                DamageBuffText.text = string.Format(UserService.GetUIText("DamageBonusText"),
                    (DamageBuff.Amount*100).ToString());
            }
            else
            {
                // The fade-out starts only when alpha is exactly 1. If a fade-in is still running,
                // the container therefore stays visible.
                if (DamageBuffContainer.alpha == 1)
                {
                    DamageBuffContainer.DOFade(0, 0.2f).SetUpdate(true).OnComplete(() =>
                    {
                        DamageBuffContainer.gameObject.SetActive(false);
                    });
                }
            }
        }

        /// <summary>
        /// Uses the same fade rules as the damage buff.
        /// </summary>
        public void OnEarnCoinBuffChanged()
        {
            if (EarnCoinBuff.RemainWave > 0)
            {
                if (!EarnCoinBuffContainer.gameObject.activeSelf)
                {
                    EarnCoinBuffContainer.gameObject.SetActive(true);
                    EarnCoinBuffContainer.alpha = 0;
                    EarnCoinBuffContainer.DOFade(1, 0.2f).SetUpdate(true);
                }

                // Amount is shown as a multiplier by adding 1, so an Amount of 1 reads as 2.
                EarnCoinBuffText.text = string.Format(UserService.GetUIText("CoinBonusText"),
                    EarnCoinBuff.Amount + 1);
            }
            else
            {
                if (EarnCoinBuffContainer.alpha == 1)
                {
                    EarnCoinBuffContainer.DOFade(0, 0.2f).SetUpdate(true).OnComplete(() =>
                    {
                        EarnCoinBuffContainer.gameObject.SetActive(false);
                    });
                }
            }
        }

        /// <summary>
        /// The shake is enabled only on the transition from hidden to enabled, which draws
        /// attention to a newly unlocked button. OnGameSpeedButtonClick turns it off again.
        /// </summary>
        public void RefreshGameSpeedButton()
        {
            if (!GameSpeedButton.gameObject.activeSelf && UserService.UserStats.EnabledGameSpeed)
            {
                GameSpeedButton.GetComponent<ShakeObject>().enabled = true;
            }

            GameSpeedButton.gameObject.SetActive(UserService.UserStats.EnabledGameSpeed);
            // At most one speed icon is active, and only for speeds 1 and 2. The label shows the
            // raw value followed by "x", e.g. "2x".
            GameSpeed1.gameObject.SetActive(ViewManager.GameSpeed == 1f);
            GameSpeed2.gameObject.SetActive(ViewManager.GameSpeed == 2f);

            GameSpeedText.text = ViewManager.GameSpeed + "x";
        }

        /// <summary>
        /// Auto is offered only on Element maps the player has completed at least once. The sprite
        /// and text colour are updated from EnableAuto even while the button is hidden.
        /// </summary>
        public void RefreshAutoButton()
        {
            UserMap userMap = UserService.GetUserMap(UserData.CurrentMapId);
            AutoButton.gameObject.SetActive(userMap != null &&
                                            userMap.Map.MapType == "Element" &&
                                            userMap.CompleteCount > 0);

            if (UserData.EnableAuto)
            {
                AutoButton.sprite = ViewManager.UIAtlas.GetSprite("icon_auto_on");
                AutoText.color = GameColor.AutoOn;
            }
            else
            {
                AutoButton.sprite = ViewManager.UIAtlas.GetSprite("icon_auto_off");
                AutoText.color = GameColor.AutoOff;
            }
        }

        /// <summary>
        /// Id of the event the event button refers to, with 0 meaning none. It is kept after an
        /// event ends so the button can still open the end panel.
        /// </summary>
        private int _lastOnEvent = 0;
        /// <summary>
        /// Last countdown value written by Update. The text is rewritten only when the value
        /// changes.
        /// </summary>
        private long _lastEventRemainTime = 0;

        /// <summary>
        /// While an event is on, its id is remembered. When it turns off, the id is dropped to 0
        /// unless GetCanSummonEventTower still returns an event with the same id.
        /// </summary>
        public void OnEventOnChanged()
        {
            if (ServerEventService.EventOn)
            {
                _lastOnEvent = ServerEventService.EventId;
            }
            else
            {
                // 照着之前的逻辑 _lastOnEvent只有大于0的时候才会显示最后一个event
                if (_lastOnEvent > 0)
                {
                    UserEvent summonableEvent = UserService.GetCanSummonEventTower();
                    
                    if (summonableEvent == null || summonableEvent.EventId != _lastOnEvent)
                    {
                        _lastOnEvent = 0;
                    }
                }
            }

            // The button also waits for the Wave3LikeBubble tutorial to finish.
            BtnEvent.gameObject.SetActive(_lastOnEvent > 0 && UserService.IsTutorialFinished("Wave3LikeBubble"));

            if (BtnEvent.gameObject.activeSelf)
            {
                // Hides the countdown until the event starts; Update shows it again once
                // IsEventWaitingStart turns false.
                if (ServerEventService.IsEventWaitingStart())
                {
                    EventRemainTimeBg.SetActive(false);
                }

                // 显示正在进行的活动/上次结束活动按鈕做区分
                Image btnEventImage = BtnEvent.GetComponent<Image>();
                btnEventImage.sprite = ViewManager.UIAtlas.GetSprite(ServerEventService.EventIcon);
            }
        }

        /// <summary>
        /// During an event, the first click opens the how-to panel and the main panel opens from
        /// its callback. The PlayerPrefs key marks that first click, so later clicks open the main
        /// panel directly.
        /// </summary>
        public void OnBtnEventClick()
        {
            if (ServerEventService.EventOn)
            {
                // check if first, if show how to play
                if (PlayerPrefs.HasKey("first_event_how"))
                {
                    ViewManager.SpEventMainPanelView.Show(true);
                    ViewManager.SpEventMainPanelView.Init(null);
                }
                else
                {
                    PlayerPrefs.SetInt("first_event_how", 1);
                    
                    ViewManager.SpEventHowPanelView.Show(true);
                    ViewManager.SpEventHowPanelView.Init(() =>
                    {
                        ViewManager.SpEventMainPanelView.Show(true);
                        ViewManager.SpEventMainPanelView.Init(null);
                    });
                }
            }
            else
            {
                // After an event, the end panel opens for the remembered event. Its callback
                // reruns OnEventOnChanged, which can hide the button.
                if (_lastOnEvent > 0)
                {
                    ViewManager.SpEventEndPanelView.Show(true);
                    ViewManager.SpEventEndPanelView.Init(UserService.GetUserEvent(_lastOnEvent), () =>
                    {
                        OnEventOnChanged();
                    });
                }
            }
        }

        public void UpdateUIContainer()
        {
            // The HUD is hidden in edit, tower setup and none modes and shown in every other mode.
            if (ViewManager.IsEditMode || ViewManager.IsTowerSetupMode || ViewManager.IsNoneMode)
            {
                UIContainer.SetActive(false);
            }
            else
            {
                UIContainer.SetActive(true);
            }
        }

        public void OnCurrentWaveButtonClick()
        {
            ViewManager.NewSelectMapPanelView.Init(true);
            ViewManager.NewSelectMapPanelView.Show(true);
        }

        public void OnAchievementButtonClick()
        {
            // Ignored after a lost wave, as are the settings and gacha buttons.
            if (UserService.UserData.ActionType == "WaveLose")
            {
                return;
            }
            SoundManager.PlayButtonGeneral();
            ViewManager.AchievementPanelView.Show(true);
            ViewManager.AchievementPanelView.Init();
        }

        public void OnSettingButtonClick()
        {
            if (UserService.UserData.ActionType == "WaveLose")
            {
                return;
            }
            SoundManager.PlayButtonGeneral();
            ViewManager.SettingPanelView.Show(true);
            ViewManager.SettingPanelView.Init();
        }

        public void OnGachaButtonClick()
        {
            if (UserService.UserData.ActionType == "WaveLose")
            {
                return;
            }
            SoundManager.PlayOpenTowerGachaPanel();
            ViewManager.TowerGachaPanelView.Show(true);
            ViewManager.TowerGachaPanelView.Init(true);
        }

        /// <summary>
        /// Opening the panel also stops the halo for the rest of this component's life through
        /// _bundleRotateBg.
        /// </summary>
        public void OnBundleButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.StoreProductBundlePanelView.Show(true);
            ViewManager.StoreProductBundlePanelView.Init(UserStoreProductBundle);

            BundleRotateBg.gameObject.SetActive(false);
            _bundleRotateBg = false;
        }

        public void OnGameSpeedButtonClick()
        {
            GameSpeedButton.GetComponent<ShakeObject>().enabled = false;
            
            // Toggles between 1x and 2x; any speed other than 1 goes back to 1.
            if (ViewManager.GameSpeed == 1f)
            {
                ViewManager.GameSpeed = 2f;
            }
            else
            {
                ViewManager.GameSpeed = 1f;
            }
            ViewManager.CheckResumeGame();

            RefreshGameSpeedButton();
        }

        public void OnAutoButtonClick()
        {
            UserData.EnableAuto = !UserData.EnableAuto;
            RefreshAutoButton();
        }

        public void OnBtnInviteClick()
        {
            ViewManager.FBInviteFriendPanelView.Show(true);
            ViewManager.FBInviteFriendPanelView.Init();
        }

        /// <summary>
        /// Turns the halo 0.5 degrees per physics step. Its speed therefore follows the fixed
        /// timestep, e.g. 25 degrees per second at Unity's default 0.02 s step.
        /// </summary>
        public void FixedUpdate()
        {
            if (_bundleRotateBg && BundleButton.gameObject.activeSelf)
            {
                BundleRotateBg.transform.localEulerAngles = new Vector3(0,0, BundleRotateBg.transform.localEulerAngles.z - 0.5f);   
            }
        }

        /// <summary>
        /// Runs only when SC can resolve an IAPService. It registers three callbacks: success by
        /// SKU grants goods and resets store state, detailed success sends revenue tracking, and
        /// failure alerts the player.
        /// </summary>
        public void InitIAP()
        {
            IAPService iapService = null;
            SC.TryResolve<IAPService>(out iapService);
            if (iapService != null)
            {
                iapService.AddPurchaseSuccessAction((productId, transactionId, receipt) =>
                {
                    // Purchases made before Wave3LikeBubble finishes are neither granted nor
                    // tracked by this callback.
                    if (UserService == null || !UserService.IsTutorialFinished("Wave3LikeBubble"))
                    {
                        return;
                    }

                    StoreProduct storeProduct = UserService.GetStoreProductBySku(productId);
                    
                    // fb
                    if (!MTDApplicationDetails.CurrentDetails.EnableCheat)
                    {
                        // Only when cheats are off does it report SKU and cost to Facebook, plus
                        // an iapbuy_success event keyed by StoreProductId.
                        Dictionary<string, object> parameters = new Dictionary<string, object>();
                        parameters["sku"] = storeProduct.Sku;
                        parameters["price"] = storeProduct.PurchaseCost;

                        FacebookService.LogPurchase(storeProduct.PurchaseCost, parameters);
                        TrackEventService.TrackEvent("iapbuy_success", storeProduct.StoreProductId.ToString());
                    }

                    // Starter bundle: closes its panel and grants the contents. When the alert's
                    // callback runs, tower editing opens if a tower can be assigned.
                    if (storeProduct.ProductType == "Bundle")
                    {
                        ViewManager.StoreProductBundlePanelView.Close();

                        // Each product branch resets IsPurchasing so the store panel can start
                        // another purchase.
                        ViewManager.StorePanelView.IsPurchasing = false;

                        UserService.EarnUserStoreProductBundle(storeProduct);

                        //Show purchased success alert.
                        ViewManager.AlertPanelView.Show(true);
                        ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"), true, () =>
                        {
                            if (UserService.CanAssignUserTower())
                            {
                                ViewManager.MainMenuView.OnOpenEditButtonClick();
                            }
                        });
                    }
                    else if (storeProduct.ProductType == "SellerBundle")
                    {
                        ViewManager.StorePanelView.IsPurchasing = false;

                        // Seller bundle contents are granted only while game speed is not yet
                        // enabled, and the salesman is sent away from the alert callback.
                        // Otherwise only the alert is shown. The alert's second argument is true
                        // unless the settings panel is open.
                        if (!UserService.UserStats.EnabledGameSpeed)
                        {
                            UserService.EarnUserStoreProductSellerBundle(storeProduct);

                            //Show purchased success alert.
                            ViewManager.AlertPanelView.Show(true);
                            ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"),
                                !ViewManager.SettingPanelView.isActiveAndEnabled, () =>
                                {
                                    SoundManager.PlayButtonGeneral();
                                    UserService.UpdateSalesmanAction("Leave");
                                });
                        }
                        else
                        {
                            //Show purchased success alert.
                            ViewManager.AlertPanelView.Show(true);
                            ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"),
                                !ViewManager.SettingPanelView.isActiveAndEnabled, () => { SoundManager.PlayButtonGeneral(); });
                        }
                    }
                    else if (storeProduct.ProductType == "PackageBundle")
                    {
                        UserService.EarnStoreProductPackageBundle(storeProduct);

                        //Show purchased success alert.
                        ViewManager.AlertPanelView.Show(true);
                        ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"), false, null);
                        ViewManager.StorePanelView.IsPurchasing = false;
                        ViewManager.CurrencyStorePanelView.Close();
                    }
                    else 
                    {
                        // Currency products open the earn panel with a long amount. Stone passes
                        // its EventId and an int amount, which selects another Init overload.
                        // Other types show no panel here.
                        switch (storeProduct.ProductType)
                        {
                            case "GameSpeed":
                                UserService.EnableGameSpeed();

                                ViewManager.AlertPanelView.Show(true);
                                ViewManager.AlertPanelView.Init(UserService.GetUIText("BundlePurchaseSuccessText"), false, null);
                                break;
                            case "Coin":
                            case "Gem":
                            case "Orb":
                            case "PowerStone":
                            case "EvoGem":
                                ViewManager.EarnPanelView.Show(true);
                                ViewManager.EarnPanelView.Init(storeProduct.ProductType, (long)storeProduct.Amount, false, (Action)null);
                                break;
                            case "Stone":
                                ViewManager.EarnPanelView.Show(true);
                                ViewManager.EarnPanelView.Init(storeProduct.EventId, (int)storeProduct.Amount, false, (Action)null);
                                break;
                        }
                        ViewManager.StorePanelView.IsPurchasing = false;

                        ViewManager.CurrencyStorePanelView.Close();

                    }
                    // Tracking runs for every product that passed the tutorial check, whatever its
                    // type.
                    if (_tapjoyService != null)
                    {
                        _tapjoyService.TrackIAP(storeProduct.Sku, storeProduct.Amount, transactionId, null);
                    }
                });

                // Receives the Unity Purchasing Product and looks up the store product by
                // definition.id. When found, it sends validation with currency fixed to USD,
                // quantity 1 and the configured cost as revenue.
                iapService.AddPurchaseSuccessDetailAction((product)=>
                {
                    if (UserService == null || !UserService.IsTutorialFinished("Wave3LikeBubble"))
                    {
                        return;
                    }
                    
                    StoreProduct storeProduct = UserService.GetStoreProductBySku(product.definition.id);
                    if (_appsFlyerService != null && storeProduct != null)
                    {
                        AppsFlyerService.TrackIapEventParams param = new AppsFlyerService.TrackIapEventParams()
                        {
                            Product = product, Currency = "USD", Quantity = "1", Revenue = storeProduct.PurchaseCost.ToString(),
                            Sku = storeProduct.Sku
                        };
                        _appsFlyerService.ValidateIap(param);
                    }

                    // ga
                    if (TrackEventService != null && storeProduct != null)
                    {
                        TrackEventService.OnProcessPurchase(product, storeProduct.PurchaseCost);
                    }
                    
                });

                // Every failure shows an alert and clears IsPurchasing. The iapbuy_fail event is
                // sent only when a product id is supplied.
                iapService.AddPurchaseFailAction((productId, reason) =>
                {
                    Debug.Log("purchase fail reason: " + reason);
                    ViewManager.AlertPanelView.Show(true);
                    ViewManager.AlertPanelView.Init(UserService.GetUIText("PurchaseFailText"), false, null);

                    if (!string.IsNullOrEmpty(productId))
                    {
                        StoreProduct storeProduct = UserService.GetStoreProductBySku(productId);
                        TrackEventService.TrackEvent("iapbuy_fail", storeProduct.StoreProductId.ToString());
                    }
                    ViewManager.StorePanelView.IsPurchasing = false;
                });
            }
        }

        /// <summary>
        /// Reveals HUD parts as tutorials progress: gacha from its orb-button steps, the other
        /// widgets after Wave1LikeBubble, and the bundle after Wave3LikeBubble. Hidden parts drop
        /// to alpha 0 at once, while shown parts fade in over 0.2 s.
        /// </summary>
        public void OnTutorialUpdate()
        {
            // 显示/隐藏抽卡
            if (UserService.IsTutorialStarted("Wave1OrbButton") || UserService.IsTutorialStarted("Wave3OrbButton") || UserService.IsTutorialFinished("Wave3LikeBubble"))
            {
                GachaButton.DOFade(1, 0.2f).SetUpdate(true);
                GachaButton.interactable = true;
            }
            else
            {
                GachaButton.alpha = 0;
                GachaButton.interactable = false;
            }

            if (UserService.IsTutorialFinished("Wave1LikeBubble"))
            {
                OtherUIContainer.DOFade(1, 0.2f).SetUpdate(true);
            }
            else
            {
                OtherUIContainer.alpha = 0;
            }

            // The bundle button needs a live, unbought bundle as well as the finished
            // Wave3LikeBubble tutorial.
            if (UserStoreProductBundle != null && UserStoreProductBundle.RemainTime > 0 && !UserStoreProductBundle.Purchased && UserService.IsTutorialFinished("Wave3LikeBubble"))
            {
                BundleButton.alpha = 0;
                BundleButton.gameObject.SetActive(true);
                BundleButton.DOFade(1, 0.2f).SetUpdate(true);
                //finish tutorial之后刷新一下活动信息
                ServerEventService.RefreshFromServer();
            }
            else
            {
                BundleButton.gameObject.SetActive(false);
            }

            UpdateFBInviteButton();
            
            // 显示/隐藏跳过教程按钮
            SkipTutorialButton.gameObject.SetActive(!UserService.IsTutorialFinished("Wave3LikeBubble") && MTDApplicationDetails.CurrentDetails.EnableCheat);
        }

        public void UpdateFBInviteButton()
        {
            // The invite button shows after the tutorial and stays until UserService reports the
            // invite as finished.
            if (UserService.IsTutorialFinished("Wave3LikeBubble") && !UserService.IsFinishInvite())
            {
                    BtnFBInvite.SetActive(true);
            }
            else
            {
                BtnFBInvite.SetActive(false);
            }
        }

        /// <summary>
        /// Cheat control that toggles the wave increment in UserService and shows the resulting
        /// step as "+N wave".
        /// </summary>
        public void OnWaveProgressButtonClick()
        {
            UserService.ToggleCheatWaveIncrement();
            WaveProgressText.text = "+" + UserService.CheatWaveIncrement + " wave";
        }

        public void OnForceKnomesButtonClick()
        {
            UserService.ToggleForceKnomesNextWave();
        }

        /// <summary>
        /// Clears enemies before CompleteWave and then rebuilds the standby view. Outside
        /// WaveActive it only logs a warning.
        /// </summary>
        public void OnCompleteWaveButtonClick()
        {
            if (UserData.ActionType == "WaveActive")
            {
                ViewManager.MapView.ClearEnemyWave(true);
                UserService.CompleteWave();
                ViewManager.MapView.InitUpdateStandbyEnemyView();
            }
            else
            {
                Debug.LogWarning("complete wave only after wave started");
            }
        }

        /// <summary>
        /// Unlike completion, LoseWave runs before the enemies are cleared, and the lose panel is
        /// shown last.
        /// </summary>
        public void OnLoseWaveButtonClick()
        {
            if (UserData.ActionType == "WaveActive")
            {
                UserService.LoseWave();
                ViewManager.MapView.ClearEnemyWave(true);
                ViewManager.ShowLoseWavePanel();
            }
            else
            {
                Debug.LogWarning("lose wave only after wave started");
            }
        }

        /// <summary>
        /// Forces the game into the post-tutorial state: marks tutorials Finished, rebuilds the map
        /// actors the tutorial would have produced, then re-subscribes the tutorial list at
        /// Wave3LikeBubble.
        /// </summary>
        public void OnSkipTutorialButtonClick()
        {
            // 清除教程
            ViewManager.TutorialListView.ClearDisposables();
            foreach (var userTutorial in UserService.UserTutorialDict.Values)
            {
                // Tutorials whose name contains UpgradeSkill keep their current state; every other
                // one is saved as Finished.
                if (userTutorial.TutorialName.Contains("UpgradeSkill"))
                {
                    continue;
                }
                userTutorial.ActionType = "Finished";
                UserTutorialDao.Save(userTutorial);
            }

            // 销毁intropanelview
            if (ViewManager.IntroPanelView != null)
            {
                Destroy(ViewManager.IntroPanelView.gameObject);
            }
            
            // 生成角色
            if (ViewManager.MapView.PlayerView == null)
            {
                ViewManager.MapView.SpawnPlayer();
            }
            
            // 生成宝箱
            ViewManager.MapView.PlayTreasureChestAnimation("Idle");
            
            // 恢复障碍
            foreach (var obstacleView in ViewManager.MapView.ObstacleViewList)
            {
                // Only obstacles with zero health are restored.
                if (obstacleView.UserObstacle.Health == 0)
                {
                    obstacleView.TriggerRestoreObstacle(true);
                }
            }
            
            // 设置战斗状态
            UserService.UpdateGameAction("WaveActive");
            // 刷新界面显示
            ViewManager.HUDView.OnTutorialUpdate();
            ViewManager.MainMenuView.OnTutorialUpdate();
            
            ViewManager.TutorialListView.UpdateTutorial(UserService.GetUserTutorial("Wave3LikeBubble"));
            ViewManager.TutorialListView.Subscribe();
            // 播放背景音乐
            SoundManager.PlayMusic("background_music");
        }

        /// <summary>
        /// Rewrites the buff texts in the new language only for active buffs. Inactive buffs keep
        /// their old text while hidden and get new text from their change handlers when they become
        /// active.
        /// </summary>
        public override void RefreshLanguage()
        {
            if (DamageBuff.RemainWave > 0)
            {
                DamageBuffText.text = string.Format(UserService.GetUIText("DamageBonusText"),
                    (DamageBuff.Amount * 100).ToString());
            }

            if (EarnCoinBuff.RemainWave > 0)
            {
                EarnCoinBuffText.text = string.Format(UserService.GetUIText("CoinBonusText"),
                    EarnCoinBuff.Amount + 1);
            }
            
            base.RefreshLanguage();
        }

        private void Update()
        {
            // Escape is also the Android back key in Unity. Input is ignored until Init has set
            // UserData.
            if (Input.GetKeyUp(KeyCode.Escape) && UserData != null)
            {
                ViewManager.BackButtonClick();
            }

            // The countdown runs only while the event button is shown and the event has started.
            // Its background is re-enabled here after OnEventOnChanged hid it.
            if (BtnEvent.gameObject.activeSelf && ServerEventService != null && !ServerEventService.IsEventWaitingStart())
            {
                if (!EventRemainTimeBg.gameObject.activeSelf)
                {
                    EventRemainTimeBg.gameObject.SetActive(true);
                }

                // show time
                long eventRemainTime = ServerEventService.GetEventRemainTime();
                if (_lastEventRemainTime != eventRemainTime)
                {
                    _lastEventRemainTime = eventRemainTime;
                    // The remaining time is cast to int before formatting.
                    EventRemainTimeText.text = Converters.UnitTimerText((int) _lastEventRemainTime, true);
                }
            }
        }
    }
}
