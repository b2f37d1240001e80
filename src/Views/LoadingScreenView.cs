using DG.Tweening;
using UnityEngine;

namespace MTD.Views
{
    /// <summary>
    /// Covers the screen from the start until the views are built. While it shows, the back key
    /// does nothing.
    /// </summary>
    public class LoadingScreenView : BaseUIView
    {
        public CanvasGroup Container;

        public void Init()
        {
            Container.alpha = 1;
        }

        public bool IsShowing()
        {
            return gameObject.activeInHierarchy;
        }

        /// <summary>
        /// It counts as showing until the fade has ended and the view is deactivated.
        /// </summary>
        public void PlayCloseAnimation()
        {
            Container.DOFade(0, 0.5f).SetUpdate(true).OnComplete(() => gameObject.SetActive(false));
        }
    }
}
