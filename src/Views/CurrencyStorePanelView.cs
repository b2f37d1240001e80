using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The store of one currency, opened where the player lacks it, with the amount that was
    /// needed. Its rows buy through the menu store.
    /// </summary>
    public class CurrencyStorePanelView : BasePanelView
    {
        public Text NeedAmountText;
        public Transform ProductGrid;
        public Text ProductPrefab;

        public void Init(string currencyType, long amount)
        {
            NeedAmountText.text = Converters.ShortenNumberText(amount);
            foreach (Transform row in ProductGrid)
            {
                Destroy(row.gameObject);
            }
            StorePanelView.AddProductRows(ProductGrid, ProductPrefab, UserService.StoreProductList.Where(x => x.ProductType == currencyType), OnBuyButtonClick);
        }

        public void OnBuyButtonClick(string sku)
        {
            ViewManager.StorePanelView.OnBuyButtonClick(sku);
        }
    }
}
