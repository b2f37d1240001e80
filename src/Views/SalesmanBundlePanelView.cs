using System.Linq;
using Melsatra;
using MTD.Business;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The salesman's one-time offer of the seller bundle, bought through the store. Like the
    /// salesman panel, it closes when he leaves: on reject, or from the purchase alert.
    /// </summary>
    public class SalesmanBundlePanelView : BasePanelView
    {
        public Text RewardGemText;
        public Text PriceText;

        private StoreProduct _storeProduct;

        public void Init()
        {
            _storeProduct = UserService.StoreProductList.First(x => x.ProductType == "SellerBundle");
            RewardGemText.text = "x" + Converters.ShortenNumberText(_storeProduct.RewardGem);
            PriceText.text = StorePanelView.PriceText(_storeProduct);
            UserService.EnableSellerBundleShow();

            AddDisposable(PropertyWeakSubscription.Subscribe(UserService.UserSalesman, () => UserService.UserSalesman.ActionType, () =>
            {
                if (UserService.UserSalesman.ActionType != "Come")
                {
                    ClearDisposables();
                    Close();
                }
            }));
        }

        public void OnBuyButtonClick()
        {
            ViewManager.StorePanelView.OnBuyButtonClick(_storeProduct.Sku);
        }

        public void OnRejectButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            UserService.UpdateSalesmanAction("LeaveSadly");
        }
    }
}
