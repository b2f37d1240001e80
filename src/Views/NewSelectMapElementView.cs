/*
 * Base card for one map group in the map selection panel. Init loads the group's normal and hard
 * user maps and stores the selection callback. Resubscribe then decides which map buttons are
 * unlocked, mirrors that on the locked overlays and refreshes the text. Subclasses extend
 * Resubscribe and RefreshLanguage and read the fields set here.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Melsatra;

using MTD.Business;

namespace MTD.Views
{
    public class NewSelectMapElementView : BaseElementView
    {
        protected UserMap NormalMap;
        protected UserMap HardMap;
        protected MapGroup MapGroup;

        public Image MainIcon;
        public Text TextTitle;
        public Text TextDesc;

        public Button NormalMapButton;
        public GameObject NormalMapLockedContainer;

        public Button HardMapButton;
        public GameObject HardMapLockedContainer;

        private Action<int> _selectMapCB;

        public virtual void Init(MapGroup mg, Action<int> selectMapCB)
        {

            UpdateScrollRect();
            
            // These fields are set before Resubscribe runs, because the subclass overrides of
            // Resubscribe read them.
            NormalMap = UserService.GetUserMap(mg.NormalMapId);
            HardMap = UserService.GetUserMap(mg.HardMapId);

            MapGroup = mg;

            _selectMapCB = selectMapCB;

            Resubscribe();
        }

        public virtual void Resubscribe()
        {
            // update lock base one NormalMap
            if(NormalMap.Map.UnlockType == "Map")
            {
                // With UnlockType "Map", an UnlockMapId of 0 means no prerequisite; otherwise that
                // map must have been completed once. A type other than "Map" or "TowerCount"
                // leaves the normal button's active state unchanged.
                NormalMapButton.gameObject.SetActive(NormalMap.Map.UnlockMapId == 0 || UserService.GetUserMap(NormalMap.Map.UnlockMapId).CompleteCount > 0);
            }
            else if (NormalMap.Map.UnlockType == "TowerCount")
            {
                NormalMapButton.gameObject.SetActive(UserService.GetOwnedTowerCount() >= NormalMap.Map.UnlockMapId);
            }

            // update lock base one HardMap
            if (HardMap.Map.UnlockType == "Map")
            {
                HardMapButton.gameObject.SetActive(HardMap.Map.UnlockMapId == 0 || UserService.GetUserMap(HardMap.Map.UnlockMapId).CompleteCount > 0);
            }
            else
            {
                // Any hard unlock type other than "Map" is treated as a tower count: owning at
                // least UnlockMapId towers unlocks the map.
                HardMapButton.gameObject.SetActive(UserService.GetOwnedTowerCount() >= HardMap.Map.UnlockMapId);
            }

            // update lock UI
            NormalMapLockedContainer.gameObject.SetActive(!NormalMapButton.gameObject.activeSelf);
            HardMapLockedContainer.gameObject.SetActive(!HardMapButton.gameObject.activeSelf);

            RefreshLanguage();
        }

        /// <summary>
        /// True only when neither difficulty is unlocked; the panel uses this to decide whether to
        /// show the energy display.
        /// </summary>
        public bool IsAllLocked()
        {
            return NormalMapLockedContainer.activeSelf && HardMapLockedContainer.activeSelf;
        }

        #region UI Interaction

        public virtual void OnNormalMapButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            // The callback receives the map id; without a callback, the click only plays the
            // sound.
            if(_selectMapCB != null)
            {
                _selectMapCB(NormalMap.MapId);
            }
        }

        public virtual void OnHardMapButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            if (_selectMapCB != null)
            {
                _selectMapCB(HardMap.MapId);
            }
        }

        #endregion
    }
}
