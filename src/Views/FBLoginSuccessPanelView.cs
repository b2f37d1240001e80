/*
 * Confirms a Facebook login. OK closes the panel and then runs the callback passed to Init.
 */
using System;

namespace MTD.Views
{
    public class FBLoginSuccessPanelView : BasePanelView
    {
        private Action _okCallback;

        public void Init(Action cb)
        {
            _okCallback = cb;
        }

        public void OnBtnOKClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
            // Init must run first, since a null callback throws here.
            _okCallback();
        }
    }
}
