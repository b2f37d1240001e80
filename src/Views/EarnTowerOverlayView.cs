using System;
using System.Collections.Generic;
using DG.Tweening;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Reveals the drawn towers one at a time: the tower grows in while the skip button shows,
    /// then the confirm button fades in. Confirming the last one closes the overlay.
    /// </summary>
    public class EarnTowerOverlayView : BasePanelView
    {
        public Button SkipButton;
        public CanvasGroup ConfirmButton;
        public Image TowerImage;
        public Text TowerNameText;
        public Text PieceCountText;
        public List<Image> ImageStarList;

        private List<GachaInfo> _gachaInfoList;
        private int _index;
        private Action _cb;
        private Tweener _revealTweener;

        public void Init(List<GachaInfo> gachaInfoList)
        {
            Init(gachaInfoList, false, null);
        }

        /// <summary>
        /// With showGachaPanel the caller has opened the gacha panel beneath, which stays once the
        /// overlay closes; the overlay itself works the same either way.
        /// </summary>
        public void Init(List<GachaInfo> gachaInfoList, bool showGachaPanel, Action cb)
        {
            _gachaInfoList = gachaInfoList;
            _index = 0;
            _cb = cb;
            Reveal();
        }

        /// <summary>The reveal runs on unscaled time, since the gacha panel pauses the game.</summary>
        private void Reveal()
        {
            GachaInfo gachaInfo = _gachaInfoList[_index];
            TowerImage.sprite = ViewManager.GetTowerSprite(gachaInfo.UserTower);
            TowerNameText.text = UserService.GetTowerText("Name", gachaInfo.UserTower.TowerId);
            PieceCountText.text = "x" + gachaInfo.PieceCount;
            ViewManager.UpdateGachaLevelStarList(gachaInfo.UserTower.GachaLevel, ImageStarList);

            SkipButton.gameObject.SetActive(true);
            ConfirmButton.gameObject.SetActive(false);
            TowerImage.transform.localScale = Vector3.zero;
            _revealTweener = TowerImage.transform.DOScale(1f, 1f).SetUpdate(true).OnComplete(EndReveal);
        }

        private void EndReveal()
        {
            SkipButton.gameObject.SetActive(false);
            ConfirmButton.gameObject.SetActive(true);
            ConfirmButton.alpha = 0;
            ConfirmButton.DOFade(1, 0.2f).SetUpdate(true);
        }

        public void OnSkipAnimation()
        {
            _revealTweener.Kill(true);
        }

        /// <summary>
        /// After the last tower, a tower that fits a free slot sends the player to the tower edit
        /// mode, as the bundle purchase alert does.
        /// </summary>
        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            if (++_index < _gachaInfoList.Count)
            {
                Reveal();
                return;
            }
            Close();
            _cb?.Invoke();
            if (UserService.CanAssignUserTower())
            {
                ViewManager.MainMenuView.OnOpenEditButtonClick();
            }
        }
    }
}
