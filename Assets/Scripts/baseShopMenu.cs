/*
 * Abstract component declaring the callbacks a shop menu must implement for product lists,
 * purchase success, failure and cancellation, and receipt validation; it holds no state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace IxvaLia
{
    public abstract class baseShopMenu : MonoBehaviour
    {
        public abstract void ProductListReceived(List<StoreKitProduct> productList);
        public abstract void ProductPurchaseSuccessful(string productIdentifier, string receipt, int quantity);
        /// <summary>
        /// Overload taking only the product id, beside the one with receipt and quantity.
        /// </summary>
        public abstract void ProductPurchaseSuccessful(string productId);
        public abstract void ProductListRequestFailed(string error);
        public abstract void ProductPurchaseFailure(string error);
        public abstract void ProductPurchaseCancel(string error);
        public abstract void ReceiptValidationSuccessful();
        public abstract void ReceiptValidationFailure(string error);

    }

}
