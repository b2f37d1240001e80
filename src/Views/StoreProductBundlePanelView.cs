using Melsatra;
using MTD.Business;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The starter bundle the HUD offers: its contents, price and remaining time. A paid purchase
    /// closes it from the HUD's purchase action.
    /// </summary>
    public class StoreProductBundlePanelView : BasePanelView
    {
        public Text RewardGemText;
        public Text RewardOrbText;
        public Text RewardPowerStoneText;
        public Text RewardTowerPieceText;
        public Text PriceText;
        public Text RemainTimeText;

        private UserStoreProductBundle _userStoreProductBundle;

        public void Init(UserStoreProductBundle userStoreProductBundle)
        {
            _userStoreProductBundle = userStoreProductBundle;
            StoreProduct storeProduct = userStoreProductBundle.StoreProduct;
            ShowReward(RewardGemText, storeProduct.RewardGem);
            ShowReward(RewardOrbText, storeProduct.RewardOrb);
            ShowReward(RewardPowerStoneText, storeProduct.RewardPowerStone);
            ShowReward(RewardTowerPieceText, storeProduct.RewardTowerPiece);
            PriceText.text = StorePanelView.PriceText(storeProduct);

            // Each opening follows the bundle shown now, and only that one.
            ClearDisposables();
            AddDisposable(PropertyWeakSubscription.Subscribe(userStoreProductBundle, () => userStoreProductBundle.RemainTime, OnRemainTimeChanged));
            OnRemainTimeChanged();
        }

        /// <summary>A part the bundle does not hold is hidden.</summary>
        private static void ShowReward(Text rewardText, long amount)
        {
            rewardText.gameObject.SetActive(amount > 0);
            rewardText.text = "x" + Converters.ShortenNumberText(amount);
        }

        private void OnRemainTimeChanged()
        {
            RemainTimeText.text = Converters.UnitTimerText(_userStoreProductBundle.RemainTime, true);
        }

        public void OnBuyButtonClick()
        {
            ViewManager.StorePanelView.OnBuyButtonClick(_userStoreProductBundle.StoreProduct.Sku);
        }
    }
}
