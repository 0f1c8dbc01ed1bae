// Stand-in for the Unity IAP product types (UnityEngine.Purchasing): products, their definitions, purchase results.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }

        public string storeSpecificId
        {
            // Just the id here; Unity IAP may return a different, store-specific id.
            get { return id; }
        }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }

        public bool availableToPurchase
        {
            // Always true here; Unity IAP reflects whether the store offered the product.
            get { return true; }
        }

        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private List<Product> _all = new List<Product>();

        internal ProductCollection(List<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
            {
                _all.Add(new Product(definition));
            }
        }

        public Product WithID(string id)
        {
            return _all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }
}
