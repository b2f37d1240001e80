/*
 * Select-map card for the Element and MasterChallenge map groups. On top of the base lock
 * handling, it swaps in a themed banner and description colour and shows ranking buttons for
 * Element maps already completed. It also writes type-specific localized texts, refreshes the HUD
 * power stone display after a map button click, and opens the leaderboard for the normal or hard
 * map.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Melsatra;

using MTD.Business;

namespace MTD.Views
{
    public class NewSelectMapAdvElementView : NewSelectMapElementView
    {
        // Normal ranking
        public GameObject BtnNormalRanking;
        
        // Hard ranking
        public GameObject BtnHardRanking;

        public Text LockNormalText;
        public Text LockHardText;
   
        /// <summary>
        /// Adds nothing to the base initialisation, which ends by calling the overridden
        /// Resubscribe.
        /// </summary>
        public override void Init(MapGroup mg, Action<int> cb)
        {
            base.Init(mg, cb);
        }

        public override void Resubscribe()
        {
            // The base call recomputes the locked containers that UpdateRankButton reads, and it
            // already calls RefreshLanguage, so the texts are set before the banner below.
            base.Resubscribe();

            UpdateRankButton();


            // Change some display by type
            if (MapGroup.MapType == "Element")
            {
                MainIcon.sprite = ViewManager.IconAtlas.GetSprite("challenge_banner_evil");
                TextDesc.color = new Color32(255,55,246,255);
            }
            else if (MapGroup.MapType == "MasterChallenge")
            {
                MainIcon.sprite = ViewManager.IconAtlas.GetSprite("challenge_banner_master");
                TextDesc.color = new Color32(92, 255, 42, 255);
            }
        }

        public override void RefreshLanguage()
        {
            base.RefreshLanguage();

            // Change some display by type
            if (MapGroup.MapType == "Element")
            {
                LockNormalText.text = UserService.GetUIText("NormalText");
                LockHardText.text = UserService.GetUIText("HardText");
                TextTitle.text = UserService.GetUIText("SelectMapPanelText6");
                TextDesc.text = UserService.GetUIText("SelectMapEvilDesc");
            }
            else if (MapGroup.MapType == "MasterChallenge")
            {
                int owned = UserService.GetOwnedTowerCount();
                string content = UserService.GetUIText("OwnedMonsterText");
                // The [AMOUNT] placeholder and the progress both use UnlockMapId, the same number
                // the base class compares with the owned tower count; with 12 towers owned and 20
                // required, the text ends in " (12/20)".
                LockNormalText.text = content.Replace("[AMOUNT]", NormalMap.Map.UnlockMapId.ToString()) + string.Format(" ({0}/{1})", owned, NormalMap.Map.UnlockMapId);
                LockHardText.text = content.Replace("[AMOUNT]", HardMap.Map.UnlockMapId.ToString() ) + string.Format(" ({0}/{1})", owned, HardMap.Map.UnlockMapId);
                // Overwrites the hard lock text built above, so only the normal lock shows the
                // tower progress.
                LockHardText.text = UserService.GetUIText("ComingSoonText");

                TextTitle.text = UserService.GetUIText("SelectMapMasterTitleText");
                TextDesc.text = UserService.GetUIText("SelectMapMasterDesc");
            }

        }


        // --------------------------------------------
        // UI Method
        // --------------------------------------------
        private void UpdateRankButton()
        {
            if (MapGroup.MapType == "Element")
            {
                BtnNormalRanking.gameObject.SetActive(!NormalMapLockedContainer.gameObject.activeSelf && NormalMap.CompleteCount > 0);
                BtnHardRanking.gameObject.SetActive(!HardMapLockedContainer.gameObject.activeSelf && HardMap.CompleteCount > 0);
            }
            else
            {
                BtnNormalRanking.gameObject.SetActive(false);
                BtnHardRanking.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs the base map-selection callback first, then refreshes the power stone display on
        /// the HUD.
        /// </summary>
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
        /// Opens the leaderboard panel and loads it with this card's normal map; the hard version
        /// below does the same with the hard map.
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

    }
}
