/*
 * A map-group card that shows ranking buttons instead of the "clear" labels and updates the HUD's
 * power-stone display when a map is picked. Everything else comes from SelectMapElementView.
 */
using DG.Tweening;
using MTD.Business;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class SelectElementsMapElementView : SelectMapElementView
    {
        public GameObject BtnNormalRanking;
        public GameObject BtnHardRanking;

        #region Method
        public override void Init(UserMap normalMap, UserMap hardMap)
        {
            base.Init(normalMap, hardMap);            
        }

        /// <summary>
        /// base.Resubscribe must run first, because UpdateRankButton reads the locked containers it
        /// has just set.
        /// </summary>
        public override void Resubscribe()
        {
            base.Resubscribe();

            NormalMapClearText.gameObject.SetActive(false);
            HardMapClearText.gameObject.SetActive(false);

            UpdateRankButton();
        }

        private void UpdateRankButton()
        {
            // A ranking button is shown only when its map is unlocked and has been completed at
            // least once.
            BtnNormalRanking.gameObject.SetActive(!NormalMapLockedContainer.gameObject.activeSelf && NormalMap.CompleteCount > 0);
            BtnHardRanking.gameObject.SetActive(!HardMapLockedContainer.gameObject.activeSelf && HardMap.CompleteCount > 0);
        }

        public override void OnNormalMapButtonClick()
        {
            base.OnNormalMapButtonClick();
            ViewManager.HUDView.UpdatePowerStoneContainer();
        }

        public override void OnHardMapButtonClick()
        {
            base.OnHardMapButtonClick();
            ViewManager.HUDView.UpdatePowerStoneContainer();
        }

        /// <summary>
        /// Opens the leaderboard for the normal map of this group.
        /// </summary>
        public void OnBtnNormalRankClick()
        {
            ViewManager.LeaderboardPanelView.Show(true);
            ViewManager.LeaderboardPanelView.Init(NormalMap.Map);
        }

        public void OnBtnHardRankClick()
        {
            ViewManager.LeaderboardPanelView.Show(true);
            ViewManager.LeaderboardPanelView.Init(HardMap.Map);
        }
        #endregion
    }
}
