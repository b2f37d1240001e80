using System;

namespace MTD.Views
{
    /// <summary>
    /// How the special event is played, shown before its first opening. Closing it leads on to the
    /// event.
    /// </summary>
    public class SpEventHowPanelView : BasePanelView
    {
        private Action _closeCallback;

        public void Init(Action cb)
        {
            _closeCallback = cb;
        }

        public override void OnCloseButtonClick()
        {
            base.OnCloseButtonClick();
            _closeCallback?.Invoke();
        }
    }
}
