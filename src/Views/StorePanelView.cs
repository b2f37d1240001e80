using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Melsatra;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// The menu's store: every product but the timed bundles, one row each. Every purchase of the
    /// game goes through OnBuyButtonClick, so IsPurchasing guards them all until the HUD's
    /// purchase actions clear it.
    /// </summary>
    public class StorePanelView : BaseTogglePanelView
    {
        public bool IsPurchasing;
        public Transform ProductGrid;
        public Text ProductPrefab;

        /// <summary>The products never change while the game runs, so the rows are made once.</summary>
        private void Awake()
        {
            AddProductRows(ProductGrid, ProductPrefab, UserService.StoreProductList.Where(x => x.ProductType != "Bundle" && x.ProductType != "SellerBundle"), OnBuyButtonClick);
        }

        /// <summary>
        /// Each row is named after its product's sku and shows its price; tapping it hands the sku
        /// to buy.
        /// </summary>
        public static void AddProductRows(Transform grid, Text prefab, IEnumerable<StoreProduct> storeProducts, System.Action<string> buy)
        {
            foreach (StoreProduct storeProduct in storeProducts)
            {
                Text row = Instantiate(prefab, grid);
                row.name = storeProduct.Sku;
                row.text = PriceText(storeProduct);
                row.GetComponent<Button>().onClick.AddListener(() => buy(storeProduct.Sku));
            }
        }

        public static string PriceText(StoreProduct storeProduct)
        {
            return "$" + storeProduct.PurchaseCost.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>A tap while a purchase is still waiting for the store is ignored.</summary>
        public void OnBuyButtonClick(string sku)
        {
            if (IsPurchasing)
            {
                return;
            }
            SoundManager.PlayButtonGeneral();
            IsPurchasing = true;
            SC.Resolve<IAPService>().BuyProduct(sku);
        }
    }
}
