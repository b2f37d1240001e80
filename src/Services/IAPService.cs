using System;
using UnityEngine.Purchasing;

namespace MTD.Services
{
    public class IAPService
    {
        public void AddPurchaseSuccessAction(Action<string, string, string> action) { }
        public void AddPurchaseSuccessDetailAction(Action<Product> action) { }
        public void AddPurchaseFailAction(Action<string, string> action) { }
    }
}
