/*
 * Panel of four buttons, each playing the general button sound and then asking ViewManager to open
 * one external link; Init only refreshes the localized text.
 */
using UnityEngine;

namespace MTD.Views
{
    public class MoreGamePanelView : BasePanelView
    {
        public void Init()
        {
            RefreshLanguage();
        }

        public void OnTTBButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.OpenTTBLink();
        }

        public void OnEVLButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.OpenEVLLink();
        }

        public void OnREDButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.OpenREDLink();
        }

        public void OnMCGButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.OpenMCGLink();
        }
    }
}
