using UnityEngine;

namespace MTD.Views
{
    /// <summary>
    /// The menu bar under the HUD and the mode the screen is in: "HUD" (or "HUDMaster" on a master
    /// challenge map), "Menu" while one of the four menu panels is open, "Edit" while towers are
    /// assigned by hand, and "TowerSetup" while the towers are set up before a wave. The game runs
    /// only in the HUD modes.
    /// </summary>
    public class MainMenuView : BaseUIView
    {
        public GameObject MenuButtonContainer;
        public GameObject BtnCloseEdit;

        public string CurrentMenuType { get; private set; } = "HUD";

        private string HUDMenuType
        {
            get { return UserService.CurrentMapType == "MasterChallenge" ? "HUDMaster" : "HUD"; }
        }

        /// <summary>
        /// A game saved in the middle of a wave comes back waiting to start ("WaitForStart"). After
        /// the tutorial, a normal map then waits in tower setup, from where the player starts the
        /// wave again; a master challenge map starts through its wave selection instead.
        /// </summary>
        public void Init()
        {
            bool waitForStart = UserService.UserData.ActionType == "WaitForStart" && HUDMenuType == "HUD" && UserService.IsTutorialFinished("Wave3LikeBubble");
            SetMenuType(waitForStart ? "TowerSetup" : HUDMenuType);
        }

        /// <summary>
        /// The game stays paused while the player sets the towers up for the wave that the map
        /// select or the retry has prepared. OnCloseEditButtonClick starts it.
        /// </summary>
        public void EnterTowerSetupMode()
        {
            SetMenuType("TowerSetup");
        }

        /// <summary>
        /// The menu buttons stay hidden until the "Wave3LikeBubble" tutorial is finished, as the
        /// HUD's do, and in edit and tower setup, where only the button that leaves them shows.
        /// </summary>
        public void OnTutorialUpdate()
        {
            bool editing = CurrentMenuType == "Edit" || CurrentMenuType == "TowerSetup";
            BtnCloseEdit.SetActive(editing);
            MenuButtonContainer.SetActive(!editing && UserService.IsTutorialFinished("Wave3LikeBubble"));
        }

        /// <summary>
        /// Every mode change pauses or resumes the game and shows or hides the HUD to match.
        /// </summary>
        private void SetMenuType(string menuType)
        {
            CurrentMenuType = menuType;
            OnTutorialUpdate();
            ViewManager.CheckResumeGame();
            ViewManager.HUDView.UpdateUIContainer();
        }

        /// <summary>
        /// ToggleShow closes the menu panel open before, so switching menus stays in menu mode.
        /// </summary>
        private void OpenMenu(BaseTogglePanelView panel)
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.ToggleShow(panel);
            SetMenuType("Menu");
        }

        #region UI Interaction

        public void OnPlayerSkillButtonClick()
        {
            OpenMenu(ViewManager.PlayerSkillPanelView);
        }

        public void OnTowerCollectionButtonClick()
        {
            OpenMenu(ViewManager.TowerCollectionPanelView);
        }

        public void OnStoreButtonClick()
        {
            OpenMenu(ViewManager.StorePanelView);
        }

        public void OnEnemyCollectionButtonClick()
        {
            OpenMenu(ViewManager.EnemyCollectionPanelView);
        }

        public void OnCloseMenuButtonClick()
        {
            SoundManager.PlayButtonClose();
            ViewManager.ToggleClose(null);
            SetMenuType(HUDMenuType);
        }

        /// <summary>
        /// An open menu panel closes first, since a purchase in the store can lead here.
        /// </summary>
        public void OnOpenEditButtonClick()
        {
            ViewManager.ToggleClose(null);
            SetMenuType("Edit");
        }

        /// <summary>
        /// Leaving tower setup, or the edit mode opened from it (a tower from the gacha), starts the
        /// wave. The HUD mode is set first, because starting the wave can put an Element map
        /// straight back into edit mode.
        /// </summary>
        public void OnCloseEditButtonClick()
        {
            bool towerSetup = CurrentMenuType == "TowerSetup" || UserService.UserData.ActionType == "TowerSetup";
            SoundManager.PlayButtonGeneral();
            SetMenuType(HUDMenuType);
            if (towerSetup)
            {
                UserService.UpdateGameAction("WaveActive");
            }
        }

        #endregion
    }
}
