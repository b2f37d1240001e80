/*
 * Pause menu that shows an achievement notice while the user has an unclaimed achievement reward.
 * Its buttons close the menu to open the settings or achievement panel, and the server mail button
 * only plays a sound.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Melsatra;

using MTD.Business;

namespace MTD.Views
{
    public class PauseGamePanelView : BasePausePanelView
    {
        public GameObject AchievementNotice;

        public PauseGamePanelView()
        {

        }

        public void Init()
        {
            // Subscribes to changes of HasAchievementReward, then calls the handler once so the
            // notice is correct straight away.
            AddDisposable(PropertyWeakSubscription.Subscribe<UserData, bool>(UserService.UserData, () => UserService.UserData.HasAchievementReward, OnHasAchievementRewardChanged));

            OnHasAchievementRewardChanged();
        }

        public void OnHasAchievementRewardChanged()
        {
            AchievementNotice.SetActive(UserService.UserData.HasAchievementReward);
        }

        #region UI Interaction

        public void OnSettingButtonClick()
        {
            Close();

            SoundManager.PlayButtonGeneral();
            ViewManager.SettingPanelView.Show(true);
            ViewManager.SettingPanelView.Init();
        }

        public void OnServerMailButtonClick()
        {
            SoundManager.PlayButtonGeneral();
        }

        public void OnAchievementButtonClick()
        {
            Close();

            SoundManager.PlayButtonGeneral();
            ViewManager.AchievementPanelView.Show(true);
            ViewManager.AchievementPanelView.Init();
        }

        #endregion
    }
}
