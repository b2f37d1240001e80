using System;

namespace MTD.Views
{
    /// <summary>
    /// Shown at the start of each game once the tutorial is over. What follows it (the event
    /// panels) waits for it to close.
    /// </summary>
    public class WhatsNewPanelView : BasePanelView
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
