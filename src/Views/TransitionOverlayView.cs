using System;
using DG.Tweening;
using UnityEngine;

namespace MTD.Views
{
    /// <summary>
    /// A black overlay that hides a change of map.
    /// </summary>
    public class TransitionOverlayView : BaseUIView
    {
        public CanvasGroup BlackOverlay;

        public void Init()
        {
            BlackOverlay.gameObject.SetActive(false);
        }

        /// <summary>
        /// The overlay fades in, cb runs while the screen is black, and the overlay fades out. It
        /// runs on unscaled time, because the map select leaves the game paused.
        /// </summary>
        public void ShowBlackOutOverlay(Action cb)
        {
            BlackOverlay.gameObject.SetActive(true);
            BlackOverlay.alpha = 0;
            DOTween.Sequence()
                .Append(BlackOverlay.DOFade(1, 0.3f))
                .AppendCallback(() => cb?.Invoke())
                .Append(BlackOverlay.DOFade(0, 0.3f))
                .AppendCallback(() => BlackOverlay.gameObject.SetActive(false))
                .SetUpdate(true);
        }
    }
}
