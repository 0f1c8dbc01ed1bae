// Stand-in for the Unity IAP store (UnityEngine.Purchasing): every purchase fails as unpaid unless a test sets
// StoreController.TestPaysNextPurchase; then the next one is paid and ProcessPurchase gets a receipt.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    public class StoreController : IStoreController, IExtensionProvider
    {
        /// <summary>Set only by tests: the next purchase is paid, then the switch turns off.</summary>
        public static bool TestPaysNextPurchase;

        private static int _transactions;
        private IStoreListener _listener;

        internal StoreController(IStoreListener listener, List<ProductDefinition> definitions)
        {
            _listener = listener;
            products = new ProductCollection(definitions);
        }

        public ProductCollection products { get; private set; }

        /// <summary>
        /// The result comes on a later frame, as a store's would, when the listener is a behaviour.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            bool paid = TestPaysNextPurchase;
            TestPaysNextPurchase = false;
            Action result = () =>
            {
                if (paid)
                {
                    string transaction = "TEST." + (++_transactions);
                    product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + transaction + "\",\"Payload\":\"{\\\"productId\\\":\\\""
                        + product.definition.id + "\\\",\\\"orderId\\\":\\\"" + transaction + "\\\"}\"}";
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            };
            MonoBehaviour behaviour = _listener as MonoBehaviour;
            if (behaviour != null) { behaviour.StartCoroutine(Later(result)); }
            else { result(); }
        }

        private static IEnumerator Later(Action action)
        {
            yield return null;
            action();
        }
    }
}
