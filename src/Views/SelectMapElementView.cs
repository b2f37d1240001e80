/*
 * A card for one map group, offering its normal and hard map. Init stores both UserMaps and then
 * calls Resubscribe. Resubscribe sets the clear labels, unlock state and boss caption, and the
 * owning panel calls it again to refresh an existing card. Subclasses override Resubscribe and the
 * click handlers but keep this order.
 */
using DG.Tweening;
using MTD.Business;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class SelectMapElementView : BaseElementView
    {
        protected UserMap NormalMap;
        protected UserMap HardMap;

        public Image BossEnemyIcon;
        public Text BossEnemyText;
        public Button NormalMapButton;        
        public Text NormalMapClearText;
        public GameObject NormalMapLockedContainer;
        public Button HardMapButton;        
        public Text HardMapClearText;
        public GameObject HardMapLockedContainer;

        #region Method
        /// <summary>
        /// NormalMap and HardMap must be non-null, because Resubscribe reads them without checks.
        /// </summary>
        public virtual void Init(UserMap normalMap, UserMap hardMap)
        {
            UpdateScrollRect();

            NormalMap = normalMap;
            HardMap = hardMap;

            // The boss icon is optional on the prefab and is taken from the normal map's boss.
            if(BossEnemyIcon != null)
            {
                BossEnemyIcon.sprite = ViewManager.CharacterAtlas.GetSprite("enemy_" + NormalMap.Map.BossEnemyId);
                BossEnemyIcon.SetNativeSize();
            }

            Resubscribe();
        }

        public virtual void Resubscribe()
        {
            BossEnemyText.text = UserService.GetEnemyText("Name", NormalMap.Map.BossEnemyId);            
            NormalMapClearText.gameObject.SetActive((NormalMap.CompleteCount > 0));
            HardMapClearText.gameObject.SetActive((HardMap.CompleteCount > 0));            
            // A map is playable when it has no unlock requirement (UnlockMapId 0) or when its
            // required map has been completed at least once.
            NormalMapButton.gameObject.SetActive((NormalMap.Map.UnlockMapId == 0 || UserService.GetUserMap(NormalMap.Map.UnlockMapId).CompleteCount > 0));
            HardMapButton.gameObject.SetActive((HardMap.Map.UnlockMapId == 0 || UserService.GetUserMap(HardMap.Map.UnlockMapId).CompleteCount > 0));
            // Each locked container is always the opposite of its button, so exactly one of the
            // two is visible per difficulty.
            NormalMapLockedContainer.gameObject.SetActive(!NormalMapButton.gameObject.activeSelf);
            HardMapLockedContainer.gameObject.SetActive(!HardMapButton.gameObject.activeSelf);
        }

        public virtual void OnNormalMapButtonClick()
        {
            SoundManager.PlayButtonGeneral();
        }

        public virtual void OnHardMapButtonClick()
        {      
            SoundManager.PlayButtonGeneral();      
        }

        public override void RefreshLanguage()
        {
            base.RefreshLanguage();            
        }
        #endregion
    }
}
