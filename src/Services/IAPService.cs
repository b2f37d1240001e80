using System;
using UnityEngine.Purchasing;

namespace MTD.Services
{
    /// <summary>
    /// Purchases through the app store. What a paid or a failed purchase does is registered by
    /// the HUD.
    /// </summary>
    public class IAPService
    {
        private Action<string, string, string> _purchaseSuccessAction;
        private Action<Product> _purchaseSuccessDetailAction;
        private Action<string, string> _purchaseFailAction;

        public void AddPurchaseSuccessAction(Action<string, string, string> action)
        {
            _purchaseSuccessAction += action;
        }

        public void AddPurchaseSuccessDetailAction(Action<Product> action)
        {
            _purchaseSuccessDetailAction += action;
        }

        public void AddPurchaseFailAction(Action<string, string> action)
        {
            _purchaseFailAction += action;
        }

        /// <summary>
        /// A paid purchase goes to the success actions (product id, transaction id, receipt), then
        /// to the detail actions; a failed one to the fail actions with the store's reason.
        /// </summary>
        public void BuyProduct(string sku)
        {
            Store.Purchase(sku, product =>
            {
                _purchaseSuccessAction?.Invoke(product.definition.id, product.transactionID, product.receipt);
                _purchaseSuccessDetailAction?.Invoke(product);
            }, (productId, reason) => _purchaseFailAction?.Invoke(productId, reason));
        }
    }
}
