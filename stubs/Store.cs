// Stand-in for the app store's billing (the store behind Unity IAP): no payment can be made here,
// so every purchase fails with a reason. Only a test may let purchases through (PaidPurchases).
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        private static int _transactionCount;

        /// <summary>How many of the next purchases are paid; 0 unless a test sets it.</summary>
        public static int PaidPurchases { get; set; }

        /// <summary>onPurchased gets the bought product; onFailed the product id and the reason.</summary>
        public static void Purchase(string productId, Action<Product> onPurchased, Action<string, string> onFailed)
        {
            if (PaidPurchases > 0)
            {
                PaidPurchases--;
                onPurchased(new Product(productId, "transaction-" + ++_transactionCount, "receipt"));
            }
            else
            {
                onFailed(productId, "PaymentDeclined");
            }
        }
    }
}
