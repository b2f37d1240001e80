/*
 * A map-group card that shows a different boss caption and at most one "bottom" marker, pointing
 * at the first map not yet completed.
 */
using DG.Tweening;
using MTD.Business;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class SelectInsaneMapElementView : SelectMapElementView
    {
        public GameObject NormalMapBottom;
        public GameObject HardMapBottom;

        #region Method
        public override void Resubscribe()
        {
            base.Resubscribe();

            BossEnemyText.text = UserService.GetUIText("SelectMapPanelText2");

            NormalMapBottom.gameObject.SetActive(NormalMap.CompleteCount == 0);
            // The hard marker is reached only when the normal marker is hidden; both are hidden
            // once both maps are completed.
            HardMapBottom.gameObject.SetActive(!NormalMapBottom.gameObject.activeSelf && HardMap.CompleteCount == 0);
        }
        #endregion
    }
}
