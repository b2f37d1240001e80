/*
 * Shows the travelling salesman's single offer with a 30-second countdown, and closes once the
 * salesman leaves. Init reads the current offer from UserService and fills the reward, texts and
 * price button. Init also routes ActionType changes to OnActionTypeChanged. Buying, rejecting or
 * the timer running out each set a leave action on UserService. The close itself runs through
 * HandleClose, which only acts while the dialog is still playing "Explain", so a second close
 * request is ignored.
 */
using System;
using DG.Tweening;
using MTD.Business;
using MTD.Views;
using Melsatra;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class SalesmanPanelView : BasePanelView
    {
        public Image CountdownBar;
        public GameObject CurrencyContainer;
        public Image CurrencyIcon;
        public Text CurrencyAmountText;
        public GameObject BuffContainer;
        public Image BuffIcon;
        public Text BuffAmountText;
        public Text DescriptionText;
        public DialogAnimator DialogAnimator;
        public Text DialogText;
        public Image BuyCurrencyBackground;
        public Image BuyCurrencyIcon;
        public Text BuyCurrencyText;
        public Image RotateBg;
        /// <summary>
        /// Seconds left before the salesman leaves on his own; Update counts it down from
        /// _totalTime.
        /// </summary>
        private float _remainTime;
        private float _totalTime;

        #region Getter Setter
        public UserSalesman UserSalesman { get; set; }
        #endregion

        #region Method
        /// <summary>
        /// Must run before the panel is used, because Update and the button handlers read
        /// UserSalesman and the timer fields that it sets.
        /// </summary>
        public void Init()
        {
            UserSalesman = UserService.UserSalesman;

            // Only "Gem", "Orb" and "Stone" are handled here; any other offer type leaves both
            // containers and the reward icon and text as they were.
            switch(UserSalesman.SalesmanOffer.OfferType)
            {
                case "Gem":
                case "Orb":
                    CurrencyContainer.SetActive(true);
                    BuffContainer.SetActive(false);
                    CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_" + UserSalesman.SalesmanOffer.OfferType.ToLower());
                    CurrencyAmountText.text = "x" + Converters.ShortenNumberText(UserSalesman.ReceiveAmount);
                    break;
                case "Stone":
                    CurrencyContainer.SetActive(true);
                    BuffContainer.SetActive(false);

                    // A Stone reward's icon comes from the tower group of the event's tower; if no
                    // group is found, the icon and amount text keep their previous values.
                    var ue = UserService.GetUserEvent(UserSalesman.SalesmanOffer.EventId);
                    var utg = UserService.GetUserTowerGroupByTowerId(ue.Event.TowerId);
                    if(utg != null)
                    {
                        CurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite(utg.UltraStoneSpriteName);
                        CurrencyAmountText.text = "x" + Converters.ShortenNumberText(UserSalesman.ReceiveAmount);
                    }                    
                    break;
            }

            DescriptionText.text = UserService.GetOtherText("SalesmanOfferDescription", UserSalesman.SalesmanOffer.SalesmanOfferId);
            DialogText.text = UserService.GetOtherText("SalesmanOfferDialog", UserSalesman.SalesmanOffer.SalesmanOfferId);

            // Affordability is checked once here, so the blue or grey button look does not change
            // if the coin balance changes while the panel is open.
            bool canBuy = UserService.CanSpendCurrency("Coin", UserSalesman.CostAmount);
            BuyCurrencyBackground.sprite = canBuy? ViewManager.UIAtlas.GetSprite("button_blue") : ViewManager.UIAtlas.GetSprite("button_grey");
            BuyCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_coin");
            BuyCurrencyIcon.SetNativeSize();
            BuyCurrencyText.text = Converters.ShortenNumberText(UserSalesman.CostAmount);
            var outline = BuyCurrencyText.GetComponent<Outline>();
            outline.effectColor = (canBuy? GameColor.BlueOutline : GameColor.GreyOutline);

            // Both fields start at 30 so the bar starts full; for example, 12 seconds left gives a
            // fill of 12 / 30 = 0.4.
            _remainTime = _totalTime = 30f;
            UpdateCountdownBar();

            // The subscription is added as a disposable, so the ClearDisposables call in
            // HandleClose stops it.
            AddDisposable(PropertyWeakSubscription.Subscribe(UserSalesman, () => UserSalesman.ActionType, () => OnActionTypeChanged()));

            RefreshLanguage();
        }

        public void OnActionTypeChanged()
        {
            // Both leave actions close the panel, whether the offer was bought ("Leave") or
            // refused or timed out ("LeaveSadly").
            if(UserSalesman.ActionType == "Leave" ||
                UserSalesman.ActionType == "LeaveSadly")
            {
                HandleClose();
            }
        }

        public void HandleClose()
        {
            // ExplainEnd replaces "Explain" below, so once a close has started, later calls from
            // the buttons or the subscription return here.
            if(DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            SoundManager.PlayButtonClose();

            ClearDisposables();

            DialogAnimator.StopAnimation();
            DialogAnimator.PlayAnimation("ExplainEnd");
            DialogAnimator.AppendAnimation("None", true);

            // The scale tween to 1 over 0.15 s works as a short delay so ExplainEnd can start
            // before Close. SetUpdate(true) runs it on unscaled time, so it also finishes while
            // the game is paused.
            DialogAnimator.transform.DOScale(1f, 0.15f).SetUpdate(true).OnComplete(() =>
            {
                Close();
            });            
        }

        public void OnBuyButtonClick()
        {
            if(DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            // If the player cannot afford the offer, the click does nothing, with no sound and no
            // close.
            if(UserService.CanSpendCurrency("Coin", UserSalesman.CostAmount))
            {
                UserService.SpendCurrency("Coin", UserSalesman.CostAmount);
                // Setting "Leave" may also reach HandleClose through the subscription; whichever
                // call comes first runs the close, and the other stops at the Explain guard.
                UserService.UpdateSalesmanAction("Leave");

                SoundManager.PlayButtonGeneral();

                HandleClose();

                switch(UserSalesman.SalesmanOffer.OfferType)
                {
                    case "Gem":
                    case "Orb":
                        ViewManager.EarnPanelView.Show(true);
                        ViewManager.EarnPanelView.Init(UserSalesman.SalesmanOffer.OfferType, UserSalesman.ReceiveAmount, true, null);
                        break;
                    case "Stone":
                        ViewManager.EarnPanelView.Show(true);
                        // For a Stone, the earn panel gets the event id and the amount cast to int
                        // rather than the offer type.
                        ViewManager.EarnPanelView.Init(UserSalesman.SalesmanOffer.EventId, (int)UserSalesman.ReceiveAmount, true, null);
                        break;
                }
            }
        }

        public void OnRejectButtonClick()
        {
            if(DialogAnimator.CurrentAnimation != "Explain")
            {
                return;
            }

            SoundManager.PlayButtonGeneral();
            
            UserService.UpdateSalesmanAction("LeaveSadly");
        }

        public void Update()
        {
            if(RotateBg.gameObject.activeSelf)
            {
                // Turns the background 0.6 degrees clockwise each frame while it is active.
                RotateBg.transform.localEulerAngles = new Vector3(0, 0, RotateBg.transform.localEulerAngles.z - 0.6f);                
            }

            // Once _remainTime drops to zero or below, this block stops running, so "LeaveSadly"
            // is sent only once.
            if(_remainTime > 0f)
            {
                _remainTime -= Time.deltaTime;
                if(_remainTime <= 0f)
                {
                    UserService.UpdateSalesmanAction("LeaveSadly");
                }
                else
                {
                    UpdateCountdownBar();
                }
            }
        }

        public void UpdateCountdownBar()
        {
            CountdownBar.fillAmount = _remainTime / _totalTime;
        }

        #endregion
    }
}
