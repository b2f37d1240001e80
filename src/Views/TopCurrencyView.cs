using Melsatra;
using MTD.Business;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The player's coins, gems and orbs, following UserData.
    /// </summary>
    public class TopCurrencyView : BasePanelView
    {
        public Text CoinText;
        public Text GemText;
        public Text OrbText;

        /// <summary>
        /// The view is shown again and again, so the subscriptions of the last Init are dropped
        /// first.
        /// </summary>
        public void Init()
        {
            ClearDisposables();
            UserData userData = UserService.UserData;
            AddDisposable(PropertyWeakSubscription.Subscribe(userData, () => userData.UserCoin, OnCurrencyChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe(userData, () => userData.UserGem, OnCurrencyChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe(userData, () => userData.UserOrb, OnCurrencyChanged));
            OnCurrencyChanged();
        }

        private void OnCurrencyChanged()
        {
            CoinText.text = UserService.UserData.UserCoin.ShortenNumberText();
            GemText.text = UserService.UserData.UserGem.ShortenNumberText();
            OrbText.text = UserService.UserData.UserOrb.ShortenNumberText();
        }
    }
}
