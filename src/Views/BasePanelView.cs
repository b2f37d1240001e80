using DG.Tweening;

namespace MTD.Views
{
    /// <summary>
    /// A panel over the game. While shown it is on ViewManager's panel stack, which the back key
    /// reads from the top.
    /// </summary>
    public class BasePanelView : BaseUIView
    {
        /// <summary>With animate, the panel pops in on unscaled time.</summary>
        public virtual void Show(bool animate)
        {
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            ViewManager.RemoveShowPanelInStack(this);
            ViewManager.AddShowPanelToStack(this);
            if (animate)
            {
                transform.localScale = UnityEngine.Vector3.one * 0.9f;
                transform.DOScale(1f, 0.15f).SetUpdate(true);
            }
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
            ViewManager.RemoveShowPanelInStack(this);
        }

        public bool IsShowing()
        {
            return gameObject.activeInHierarchy;
        }

        /// <summary>
        /// A panel destroyed without closing (the intro) leaves the stack too, so the back key does
        /// not find it on top.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            ViewManager?.RemoveShowPanelInStack(this);
        }

        public virtual void OnCloseButtonClick()
        {
            SoundManager.PlayButtonClose();
            Close();
        }
    }
}
