/*
 * Panel opened when no ad can be played; Init does nothing, and confirming plays the button sound
 * and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Melsatra;

using MTD.Business;

namespace MTD.Views
{
    public class NoAdsPanelView : BasePanelView
    {
        public NoAdsPanelView()
        {

        }

        public void Init()
        {
            
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
        }
    }
}
