// Stand-in for Unity IAP and the app store behind it (UnityEngine.Purchasing, see README): initialises with the
// configured products, each with its price; every purchase answers unpaid; only a test's own call approves one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public sealed class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public sealed class ProductMetadata
    {
        public string localizedTitle;
        public string localizedDescription;
        public decimal localizedPrice;
        public string localizedPriceString;
    }

    public sealed class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
    }

    public sealed class ProductCollection
    {
        public Product[] all;

        public Product WithID(string _id)
        {
            return all.FirstOrDefault(p => p.definition.id == _id);
        }
    }

    public sealed class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController _controller, IExtensionProvider _extensions);
        void OnInitializeFailed(InitializationFailureReason _error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _args);
        void OnPurchaseFailed(Product _product, PurchaseFailureReason _reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product _product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> _callback);
    }

    public sealed class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public sealed class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule _module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string _id, ProductType _type)
        {
            Products.Add(new ProductDefinition { id = _id, type = _type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// In this stub the listener hears OnInitialized before Initialize returns, with every
        /// configured product available; in Unity IAP the answer comes later, asynchronously, from
        /// the store.
        /// </summary>
        public static void Initialize(IStoreListener _listener, ConfigurationBuilder _builder)
        {
            AppStore.Open(_listener, _builder.Products);
        }
    }

    /// The app store: its price list (set by the player), and the one purchase approval a test may make.
    public static class AppStore
    {
        public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();
        public const decimal DEFAULT_PRICE = 0.99m;

        static IStoreListener s_listener;
        static Controller s_controller;

        sealed class Controller : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product _product)
            {
                Debug.Log("AppStore: purchase of " + _product.definition.id + " not paid");
                s_listener.OnPurchaseFailed(_product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>()
            {
                return (T)(object)this;
            }

            /// <summary>
            /// The stub calls back true at once and replays no purchase through ProcessPurchase,
            /// whereas Unity IAP's Apple restore delivers earlier purchases through
            /// ProcessPurchase.
            /// </summary>
            public void RestoreTransactions(Action<bool> _callback)
            {
                _callback(true);
            }
        }

        internal static void Open(IStoreListener _listener, List<ProductDefinition> _products)
        {
            s_listener = _listener;
            s_controller = new Controller { products = new ProductCollection { all = _products.Select(Describe).ToArray() } };
            Debug.Log("AppStore: " + string.Join(", ", s_controller.products.all.Select(p => p.definition.id + " " + p.metadata.localizedPriceString)));
            _listener.OnInitialized(s_controller, s_controller);
        }

        static Product Describe(ProductDefinition _definition)
        {
            decimal price;
            if (!Prices.TryGetValue(_definition.id, out price))
            {
                price = DEFAULT_PRICE;
            }
            ProductMetadata metadata = new ProductMetadata { localizedTitle = _definition.id, localizedDescription = _definition.id,
                localizedPrice = price, localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture) };
            return new Product { definition = _definition, metadata = metadata, availableToPurchase = true };
        }

        /// A test's own call: the store approves a purchase of that product (as if paid) and hands it to the game.
        public static PurchaseProcessingResult ApprovePurchaseForTest(string _id)
        {
            return s_listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = s_controller.products.WithID(_id) });
        }
    }
}
