/*
 * Drives the HUD, main menu, map select, event, pause, settings and login panels and the back key
 * through the host's commands. It checks which panels show, the texts in the "show" dump, user
 * data and Time.timeScale, which reads 0 while a menu or panel pauses the game and 1 after it
 * closes. Most tests start from Game.Played. Those about a second launch go through Relaunched,
 * which plays and quits one game and starts another on the same save folder, first writing an
 * event file or cloud save into it where the test needs one.
 */
using System;
using System.IO;
using System.Linq;
using MTD.Views;
using UnityEngine;
using Xunit;

namespace MTD.Tests
{
    /// <summary>
    /// No state is shared between tests: each one builds and disposes its own Game.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// The launch after a played one: no intro, the What's New panel first, and the wave that
        /// was running started again from tower setup.
        /// </summary>
        private static Game Relaunched(Action<string> beforeStart = null)
        {
            string dataPath;
            using (var first = Game.Played())
            {
                // Quitting as the host does closes the database before the folder is reused by the
                // second Game.
                first.Quit();
                dataPath = first.DataPath;
            }
            // beforeStart runs before the scene is built, so any files it writes are already there
            // when the game starts.
            var game = new Game(dataPath, true, beforeStart);
            // Closing edit mode after the start leaves tower setup, which puts the restarted wave
            // back to WaveActive.
            game.Do("call MainMenuView OnCloseEditButtonClick");
            return game;
        }

        private static void WriteEvent(string dir, long start, long end)
        {
            // Times are Unix seconds. TowerId 7 is the tower the event panels summon, and the
            // event test reads its group by that id.
            File.WriteAllLines(Path.Combine(dir, "event.txt"), new[] { "EventId=1", "TowerId=7", "Icon=icon_event", "StartTime=" + start, "EndTime=" + end });
        }

        private static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        [Fact]
        public void HudTextsAndNoticesFollowUserData()
        {
            using (var game = Game.Played())
            {
                var user = game.User;
                var hud = game.ViewManager.HUDView;
                // The played game starts with 50 gems and 30 orbs, so earning 25 and spending 25
                // gives the 75 and 5 asserted below.
                user.EarnGem(25);
                user.SpendOrb(25);
                // These power stones stay hidden until an Element map is selected further down.
                user.EarnPowerStone(200);
                user.AddUserBonus(user.BonusList.First(x => x.BonusType == "DamageBuff"));
                user.AddUserBonus(user.BonusList.First(x => x.BonusType == "EarnCoinBuff"));
                // Three watched videos are expected to light the achievement notice, while the
                // gacha notice stays off.
                user.UpdateAchievementAmount("WatchVideo", 3);
                game.ViewManager.ToggleTopCurrencyView(true);
                // Coins go from the starting 500 to the 600 that CoinText shows.
                user.EarnCoin(100);
                game.Run(0.5f);

                string shown = game.Do("show");
                Assert.Contains("GemText: 75", shown);
                Assert.Contains("OrbText: 5\n", shown);
                Assert.DoesNotContain("PowerStoneText", shown);
                Assert.Contains("CurrentWaveText: 1", shown);
                Assert.Contains("DamageBuffText: Damage +50%", shown);
                Assert.Contains("EarnCoinBuffText: Coins x2", shown);
                // The bundle countdown reads just under three days in a fresh game.
                Assert.Contains("BundleRemainTimeText: 2d 23h 59m", shown);
                Assert.Contains("CoinText: 600", shown);
                Assert.False(hud.GachaNotice.activeSelf);
                Assert.True(hud.AchievementNotice.activeSelf);
                Assert.True(hud.BundleButton.gameObject.activeSelf);
                Assert.True(hud.BtnFBInvite.activeSelf);

                // Power stones show once an Element map has been played.
                user.SelectMap(5);
                hud.UpdatePowerStoneContainer();
                Assert.Contains("PowerStoneText: 200", game.Do("show"));
            }
        }

        [Fact]
        public void HudButtonsOpenTheirPanelsAndCheatsPlayTheWave()
        {
            using (var game = Game.Played())
            {
                var vm = game.ViewManager;
                var user = game.User;
                // Each HUD handler is paired with the panel it must open. The handler name is the
                // assert message, so a failure names it, and each panel is closed so the next
                // button starts from the bare HUD.
                foreach (var (button, panel) in new (string, BasePanelView)[]
                {
                    ("OnAchievementButtonClick", vm.AchievementPanelView), ("OnSettingButtonClick", vm.SettingPanelView),
                    ("OnGachaButtonClick", vm.TowerGachaPanelView), ("OnBundleButtonClick", vm.StoreProductBundlePanelView),
                    ("OnBtnInviteClick", vm.FBInviteFriendPanelView), ("OnCurrentWaveButtonClick", vm.NewSelectMapPanelView),
                })
                {
                    game.Do("call HUDView " + button);
                    Assert.True(panel.IsShowing(), button);
                    panel.Close();
                }

                // Game speed is enabled first, and the speed button then sets timeScale to 2.
                user.EnableGameSpeed();
                game.Do("call HUDView OnGameSpeedButtonClick");
                Assert.Equal(2f, Time.timeScale);
                Assert.Contains("GameSpeedText: 2x", game.Do("show"));
                game.Do("call HUDView OnAutoButtonClick");
                Assert.True(user.UserData.EnableAuto);

                game.Do("call HUDView OnWaveProgressButtonClick");
                Assert.Contains("WaveProgressText: +" + user.CheatWaveIncrement + " wave", game.Do("show"));
                // Completing the wave adds CheatWaveIncrement to wave 1, the same number the
                // progress text announced.
                game.Do("call HUDView OnCompleteWaveButtonClick");
                Assert.Equal(1 + user.CheatWaveIncrement, user.UserData.CurrentWave);
                // The game is set back to WaveActive before the lose cheat, which then shows the
                // lose panel.
                user.UpdateGameAction("WaveActive");
                game.Do("call HUDView OnLoseWaveButtonClick");
                Assert.True(vm.LoseWavePanelView.IsShowing());
                // With the lose panel up, the achievement button does not open its panel.
                game.Do("call HUDView OnAchievementButtonClick");
                Assert.False(vm.AchievementPanelView.IsShowing());
            }
        }

        [Fact]
        public void InviteAndAchievementRewardsAreCollected()
        {
            using (var game = Game.Played())
            {
                var vm = game.ViewManager;
                var user = game.User;
                game.Do("call HUDView OnBtnInviteClick");
                game.Do("call FBInviteFriendPanelView OnBtnInviteClick");
                // The first claim adds 10 to the starting 50 gems and then disables the claim
                // button.
                game.Do("call FBInviteFriendPanelView OnBtnClaimClick");
                Assert.Equal(60, user.UserData.UserGem);
                Assert.False(vm.FBInviteFriendPanelView.ClaimButton.interactable);
                for (int i = 0; i < 4; i++)
                {
                    game.Do("call FBInviteFriendPanelView OnBtnInviteClick");
                }
                // Four more invites bring a claim of 80, reaching 140, after which the HUD invite
                // button is hidden.
                game.Do("call FBInviteFriendPanelView OnBtnClaimClick");
                Assert.Equal(140, user.UserData.UserGem);
                Assert.False(vm.HUDView.BtnFBInvite.activeSelf);

                user.UpdateAchievementAmount("CompleteWave", 5);
                game.Do("call HUDView OnAchievementButtonClick");
                Assert.Contains("5/5", game.Do("show"));
                // Collecting resets the counter to 0/5, opens the earn panel, adds 5 gems to make
                // 145 and clears the HUD notice.
                game.Do("call AchievementPanelView OnCollectButtonClick");
                Assert.Contains("0/5", game.Do("show"));
                Assert.True(vm.EarnPanelView.IsShowing());
                Assert.Equal(145, user.UserData.UserGem);
                Assert.False(vm.HUDView.AchievementNotice.activeSelf);
            }
        }

        [Fact]
        public void EventPanelsFollowTheServerEvent()
        {
            // The event began 10 s ago and ends 5400 s from now, an hour and a half, which the
            // remaining-time text shows as 1h.
            using (var game = Relaunched(dir => WriteEvent(dir, Now - 10, Now + 5400)))
            {
                var vm = game.ViewManager;
                Assert.True(vm.HUDView.BtnEvent.activeSelf);
                Assert.Contains("EventRemainTimeText: 1h", game.Do("show"));

                // Closing What's New opens the how-to on the first event, and closing that the event.
                game.Do("call WhatsNewPanelView OnCloseButtonClick");
                Assert.True(vm.SpEventHowPanelView.IsShowing());
                game.Do("call SpEventHowPanelView OnCloseButtonClick");
                Assert.True(vm.SpEventMainPanelView.IsShowing());
                // The event panel pauses the game while it is open, and its summon button stays
                // hidden without enough currency.
                Assert.Equal(0f, Time.timeScale);
                Assert.False(vm.SpEventMainPanelView.BtnSummon.activeSelf);
                game.Do("call SpEventMainPanelView OnCloseButtonClick");
                Assert.Equal(1f, Time.timeScale);

                var group = game.User.GetUserTowerGroupByTowerId(7);
                // Setting the currency to exactly the next piece count allows one summon. The
                // summon uses all of it, raises GachaLevel to 1 and hides the button again.
                group.UltraCurrency = group.NextPieceCount;
                game.Do("call HUDView OnBtnEventClick");
                game.Do("call SpEventMainPanelView OnBtnSummonClick");
                Assert.Equal(1, group.GachaLevel);
                Assert.Equal(0, group.UltraCurrency);
                Assert.True(vm.EarnTowerOverlayView.IsShowing());
                Assert.False(vm.SpEventMainPanelView.BtnSummon.activeSelf);
            }

            // Once the event is over, its tower that can still be summoned brings the end panel.
            using (var game = Relaunched())
            {
                // Without an event file this launch has no running event, and 100 currency keeps
                // the tower summonable, so the end panel appears with its summon button.
                game.User.GetUserTowerGroupByTowerId(7).UltraCurrency = 100;
                game.Do("call WhatsNewPanelView OnCloseButtonClick");
                var end = game.ViewManager.SpEventEndPanelView;
                Assert.True(end.IsShowing());
                Assert.True(end.BtnSummon.activeSelf);
                game.Do("key Escape");
                Assert.False(end.IsShowing());
            }
        }

        [Fact]
        public void MapSelectLocksSpendsEnergyAndStartsTowerSetup()
        {
            using (var game = Game.Played())
            {
                var vm = game.ViewManager;
                var user = game.User;
                var panel = vm.NewSelectMapPanelView;
                game.Do("call HUDView OnCurrentWaveButtonClick");
                Assert.Equal(0f, Time.timeScale);
                var entries = panel.GetComponentsInChildren<NewSelectMapElementView>(true);
                // Map select pauses the game and lists four map entries. On the classic tab the
                // second map's normal button is hidden until the first map has been completed.
                Assert.Equal(4, entries.Length);
                Assert.True(panel.ClassicContainer.activeSelf);
                Assert.False(entries[1].NormalMapButton.gameObject.activeSelf);
                // On the Adv tab the first entry is hidden, the fourth map is locked and no energy
                // tag shows.
                game.Do("call NewSelectMapPanelView OnBtnAdvClick");
                Assert.True(panel.AdvContainer.activeSelf && !entries[0].gameObject.activeSelf);
                Assert.False(entries[3].NormalMapButton.gameObject.activeSelf);
                Assert.False(panel.ImageEnergyBgActiveTag.activeSelf);
                panel.Close();

                // One completion of map 1 unlocks the second entry and shows the energy tag at
                // 5/5.
                user.GetUserMap(1).CompleteCount = 1;
                game.Do("call HUDView OnCurrentWaveButtonClick");
                Assert.True(entries[1].NormalMapButton.gameObject.activeSelf);
                Assert.True(panel.ImageEnergyBgActiveTag.activeSelf);
                Assert.Contains("TextEnergyActiveTag: 5/5", game.Do("show"));

                // Selecting map 5 spends one energy, 5 to 4, and moves both menu type and action
                // type to TowerSetup, with the panel, the HUD UI and the menu buttons hidden.
                panel.SelectMap(5);
                Assert.Equal(4, user.UserData.UserEnergy);
                Assert.Equal("TowerSetup", vm.MainMenuView.CurrentMenuType);
                Assert.Equal("TowerSetup", user.UserData.ActionType);
                Assert.False(panel.IsShowing() || vm.HUDView.UIContainer.activeSelf || vm.MainMenuView.MenuButtonContainer.activeSelf);
                // The black-out runs on unscaled time while tower setup pauses the game.
                Assert.True(vm.TransitionOverlayView.BlackOverlay.gameObject.activeSelf);
                game.Run(1f);
                Assert.False(vm.TransitionOverlayView.BlackOverlay.gameObject.activeSelf);
                // Closing edit ends tower setup: the action becomes WaveActive and the game runs
                // at normal speed again.
                game.Do("call MainMenuView OnCloseEditButtonClick");
                Assert.Equal("WaveActive", user.UserData.ActionType);
                Assert.Equal(1f, Time.timeScale);

                // With no energy the out-of-energy panel opens. Its refill costs 20 of the 50
                // gems, leaving 30, and restores 5 energy.
                user.UserData.UserEnergy = 0;
                panel.SelectMap(6);
                Assert.True(vm.OutOfEnergyPanelView.IsShowing());
                game.Do("call OutOfEnergyPanelView OnBtnRefillClick");
                Assert.Equal(30, user.UserData.UserGem);
                Assert.Equal(5, user.UserData.UserEnergy);
                user.UserData.UserEnergy = 0;
                user.SpendGem(30);
                panel.SelectMap(6);
                // With energy and gems both at 0, refill opens the currency store with its price
                // list instead.
                game.Do("call OutOfEnergyPanelView OnBtnRefillClick");
                Assert.True(vm.CurrencyStorePanelView.IsShowing());
                Assert.Contains("mtd.gem.100: $0.99", game.Do("show"));

                // The older panel, kept in the scene: rows, locks and selection without energy.
                var old = vm.GetComponentInChildren<SelectMapPanelView>(true);
                old.Show(true);
                old.Init();
                Assert.Equal(4, old.List.Count);
                // The first row's hard button is open, while the second row shows its normal
                // button with its hard mode locked.
                Assert.True(old.List[0].HardMapButton.gameObject.activeSelf);
                Assert.True(old.List[1].NormalMapButton.gameObject.activeSelf && old.List[1].HardMapLockedContainer.activeSelf);
                // Energy is still 0 from above, yet the older panel selects map 2, setting
                // CurrentMapId and entering tower setup.
                old.SelectMap(2);
                Assert.Equal(2, user.UserData.CurrentMapId);
                Assert.Equal("TowerSetup", vm.MainMenuView.CurrentMenuType);
            }
        }

        [Fact]
        public void MenuAndEditModesPauseTheGame()
        {
            using (var game = Game.Played())
            {
                var vm = game.ViewManager;
                game.Do("call MainMenuView OnPlayerSkillButtonClick");
                game.Do("call MainMenuView OnStoreButtonClick");
                // The store replaces the skill panel rather than stacking on it, and menu mode
                // pauses the game until it closes.
                Assert.True(vm.StorePanelView.IsShowing() && !vm.PlayerSkillPanelView.IsShowing());
                Assert.Equal("Menu", vm.MainMenuView.CurrentMenuType);
                Assert.Equal(0f, Time.timeScale);
                game.Do("call MainMenuView OnCloseMenuButtonClick");
                Assert.False(vm.StorePanelView.IsShowing());
                Assert.Equal(1f, Time.timeScale);

                // Edit mode hides the HUD UI and pauses the game; closing it returns the menu type
                // to HUD and the speed to 1.
                game.Do("call MainMenuView OnOpenEditButtonClick");
                Assert.True(vm.IsEditMode && !vm.HUDView.UIContainer.activeSelf);
                Assert.Equal(0f, Time.timeScale);
                game.Do("call MainMenuView OnCloseEditButtonClick");
                Assert.Equal("HUD", vm.MainMenuView.CurrentMenuType);
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void PausePanelLeadsToSettingsAndAchievements()
        {
            using (var game = Game.Played())
            {
                var vm = game.ViewManager;
                var music = vm.HUDView.SoundManager;
                var pause = vm.GetComponentInChildren<PauseGamePanelView>(true);
                pause.Show(true);
                // Showing and initialising the pause panel pauses the game and halves the music
                // volume to 0.5.
                pause.Init();
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(0.5f, music.MusicVolume);
                game.Do("call PauseGamePanelView OnSettingButtonClick");
                Assert.True(vm.SettingPanelView.IsShowing() && !pause.IsShowing());
                Assert.Equal(0f, Time.timeScale);
                game.Do("call SettingPanelView OnMusicToggleChanged false");
                // Turning music off saves 0 under music_volume. The default of 1 in this read
                // makes a missing key fail the assert.
                Assert.Equal(0f, PlayerPrefs.GetFloat("music_volume", 1f));
                game.Do("call SettingPanelView OnMusicToggleChanged true");
                // The language button serves as a sound probe: with sound off nothing is logged
                // with "sound:", and with sound on the button sound is logged.
                string language = "call SettingPanelView OnLanguageButtonClick EN";
                game.Do("call SettingPanelView OnSoundToggleChanged false");
                Assert.DoesNotContain("sound:", Game.Logged(() => game.Do(language)));
                game.Do("call SettingPanelView OnSoundToggleChanged true");
                Assert.Contains("sound: button_general", Game.Logged(() => game.Do(language)));
                // Escape closes settings and resumes at speed 1, with music back at 1 because it
                // was switched on again.
                game.Do("key Escape");
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal(1f, music.MusicVolume);

                pause.Show(true);
                game.Do("call PauseGamePanelView OnAchievementButtonClick");
                Assert.True(vm.AchievementPanelView.IsShowing() && !pause.IsShowing());
                Assert.Equal(0f, Time.timeScale);
                game.Do("call AchievementPanelView OnCloseButtonClick");
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void BackKeyAnswersEveryPanel()
        {
            using (var first = new Game())
            {
                var vm = first.ViewManager;
                // While the loading screen is up, Escape does not open the quit prompt. After its
                // close animation and a second of frames it does, over the intro, and a second
                // Escape closes the prompt.
                vm.InitLoadingScreen();
                first.Do("key Escape");
                Assert.False(vm.QuitGamePanelView.IsShowing());
                vm.LoadingScreenView.PlayCloseAnimation();
                first.Run(1f);
                first.Do("key Escape");
                Assert.True(vm.QuitGamePanelView.IsShowing() && vm.IntroPanelView.IsShowing());
                first.Do("key Escape");
                Assert.False(vm.QuitGamePanelView.IsShowing());
            }

            using (var game = Relaunched())
            {
                var vm = game.ViewManager;
                var quit = vm.QuitGamePanelView;
                // On the relaunch, Escape closes What's New without asking to quit.
                game.Do("key Escape");
                Assert.False(vm.WhatsNewPanelView.IsShowing() || quit.IsShowing());

                // Panels that need an answer ask to quit; the others go to their own handler, and
                // the menus' panels close.
                vm.FBLoginSuccessPanelView.Init(() => { });
                // Each panel is shown alone and Escape is pressed. The quit prompt must show
                // exactly when quits is true, and with closes the panel must be gone. Every active
                // panel is then closed, so the next panel starts with none open.
                Action<bool, bool, BasePanelView[]> walk = (quits, closes, panels) =>
                {
                    foreach (var panel in panels)
                    {
                        panel.Show(false);
                        game.Do("key Escape");
                        Assert.True(quits == quit.IsShowing() && !(closes && panel.IsShowing()), panel.name);
                        foreach (var open in vm.GetComponentsInChildren<BasePanelView>())
                        {
                            open.Close();
                        }
                    }
                };
                walk(true, false, new BasePanelView[]
                {
                    vm.ServerLoadingPanelView, vm.FBSaveFoundPanelView, vm.SkillDamagePanelView, vm.ChooseSkillPanelView,
                    vm.ElementEffectPanelView, vm.SelectBuffOrTowerView, vm.MasterBonusmanPanelView,
                });
                // The earn overlay is initialised with a rolled Orb piece before its turn in the
                // walk.
                vm.EarnTowerOverlayView.Init(game.User.GachaTowerPiece("Orb", 0, "Common"));
                walk(false, false, new BasePanelView[]
                {
                    vm.LoseWavePanelView, vm.LoseElementWavePanelView, vm.LoseMasterWavePanelView, vm.TowerInfoView,
                    vm.SalesmanPanelView, vm.BonusmanPanelView, vm.TowerGachaPanelView, vm.FinishMapPanelView,
                    vm.FinishElementMapPanelView, vm.FinishMasterMapPanelView, vm.YesNoAlertPanelView,
                    vm.SalesmanBundlePanelView, vm.EarnTowerOverlayView, vm.EarnPanelView,
                });
                walk(false, true, new BasePanelView[]
                {
                    vm.FBLoginSuccessPanelView, vm.FBRestoreSavePanelView, vm.SpEventEndPanelView, vm.SettingPanelView,
                    vm.AchievementPanelView, vm.FBInviteFriendPanelView, vm.FBLoginPanelView, vm.SpEventHowPanelView,
                });

                game.Do("call MainMenuView OnTowerCollectionButtonClick");
                vm.AlertPanelView.Init("Alert");
                vm.AlertPanelView.Show(false);
                // With an alert over the tower collection, the first Escape closes only the alert
                // and keeps menu mode; the second closes the collection and leaves menu mode.
                game.Do("key Escape");
                Assert.True(!vm.AlertPanelView.IsShowing() && vm.IsMenuMode);
                game.Do("key Escape");
                Assert.False(vm.TowerCollectionPanelView.IsShowing() || vm.IsMenuMode);

                // In edit mode Escape leaves edit on the starting map. On map 7 it stays in edit
                // and asks to quit, and closing edit there gives the HUDMaster menu type.
                game.Do("call MainMenuView OnOpenEditButtonClick");
                game.Do("key Escape");
                Assert.False(vm.IsEditMode || quit.IsShowing());
                game.User.UserData.CurrentMapId = 7;
                game.Do("call MainMenuView OnOpenEditButtonClick");
                game.Do("key Escape");
                Assert.True(vm.IsEditMode && quit.IsShowing());
                quit.Close();
                game.Do("call MainMenuView OnCloseEditButtonClick");
                Assert.Equal("HUDMaster", vm.MainMenuView.CurrentMenuType);

                // A child under the tutorial list makes Escape ask to quit while the finish panel
                // stays up, and the next Escape closes the prompt.
                new GameObject("Bubble").transform.SetParent(vm.TutorialListView.transform);
                vm.FinishMapPanelView.Show(false);
                game.Do("key Escape");
                Assert.True(quit.IsShowing() && vm.FinishMapPanelView.IsShowing());
                game.Do("key Escape");
                Assert.False(quit.IsShowing());
                game.Do("key Escape");
                // Confirming quit stops the application, so Dispose skips its own Quit through its
                // isPlaying check.
                game.Do("call QuitGamePanelView OnConfirmButtonClick");
                Assert.False(Application.isPlaying);
            }
        }

        [Fact]
        public void FacebookLoginFindsTheCloudSave()
        {
            string dataPath;
            using (var game = Game.Played())
            {
                var vm = game.ViewManager;
                // The login panel pauses the game. Connecting shows the success panel and resumes,
                // and with no cloud save file the OK button brings no save-found panel.
                game.Do("call ViewManager ShowFBLogin");
                Assert.Equal(0f, Time.timeScale);
                game.Do("call FBLoginPanelView OnBtnConnectNowClick");
                Assert.True(vm.FBLoginSuccessPanelView.IsShowing());
                Assert.Equal(1f, Time.timeScale);
                game.Do("call FBLoginSuccessPanelView OnBtnOKClick");
                Assert.False(vm.FBSaveFoundPanelView.IsShowing());
                // The game is quit before disposal so the same save folder can be started again
                // below.
                game.Quit();
                dataPath = game.DataPath;
            }

            // Logged in with a save in the cloud, the start logs in again and shows the save.
            using (var game = new Game(dataPath, true, dir => File.WriteAllText(Path.Combine(dir, "fb_save.txt"), "12")))
            {
                var vm = game.ViewManager;
                // The save-found panel takes the place of What's New at the start, and its OK
                // leaves the game in WaveActive.
                Assert.True(vm.FBSaveFoundPanelView.IsShowing() && !vm.WhatsNewPanelView.IsShowing());
                game.Do("call FBSaveFoundPanelView OnBtnOKClick");
                Assert.Equal("WaveActive", game.User.UserData.ActionType);
            }
        }

        [Fact]
        public void LinksOpenAndLanguageSwitchShows()
        {
            using (var game = Game.Played())
            {
                var vm = game.ViewManager;
                vm.MoreGamePanelView.Show(true);
                vm.MoreGamePanelView.Init();
                game.Do("call MoreGamePanelView OnMCGButtonClick");
                // The opened link is read back from Application.LastOpenedURL.
                Assert.Equal("https://go.onelink.me/0000/00000004", Application.LastOpenedURL);

                game.User.AddUserBonus(game.User.BonusList.First(x => x.BonusType == "DamageBuff"));
                game.Do("call HUDView OnSettingButtonClick");
                // Switching to FR retranslates both the buff text and the map select title shown
                // next.
                game.Do("call SettingPanelView OnLanguageButtonClick FR");
                Assert.Contains("DamageBuffText: Dégâts +50%", game.Do("show"));
                game.Do("call HUDView OnCurrentWaveButtonClick");
                Assert.Contains("TextTitle: Démentiel", game.Do("show"));
            }
        }
    }
}
