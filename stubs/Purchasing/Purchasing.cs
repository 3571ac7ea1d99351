// Stands in for Unity IAP (UnityEngine.Purchasing) as the game calls it. There is no store here: the billing
// stand-in answers every purchase unpaid (OnPurchaseFailed, UserCancelled). Only a test's own call,
// StandardPurchasingModule.ApprovePurchasesForTest = true, makes it approve: the product then gets a
// GooglePlay-style JSON receipt that CrossPlatformValidator parses, and the listener's ProcessPurchase runs.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        UserCancelled
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum FakeStoreUIMode
    {
        StandardUser
    }

    /// <summary>
    /// 商店模块（没有真正的商店）
    /// </summary>
    public class StandardPurchasingModule
    {
        private static StandardPurchasingModule _instance;

        /// <summary>
        /// 仅供测试：为 true 时购买被批准（带收据调用 ProcessPurchase）；默认 false，购买一律失败（未付款）
        /// </summary>
        public static bool ApprovePurchasesForTest { get; set; }

        public FakeStoreUIMode useFakeStoreUIMode { get; set; }

        public static StandardPurchasingModule Instance()
        {
            if (_instance == null)
            {
                _instance = new StandardPurchasingModule();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 商品定义
    /// </summary>
    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    /// <summary>
    /// 商品的本地化信息（没有商店：价格文本为空）
    /// </summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedDescription { get; private set; }
        public decimal localizedPrice { get; private set; }

        public ProductMetadata(string priceString, string description, decimal price)
        {
            localizedPriceString = priceString;
            localizedDescription = description;
            localizedPrice = price;
        }
    }

    /// <summary>
    /// 商品
    /// </summary>
    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            this.metadata = new ProductMetadata(string.Empty, string.Empty, 0m);
            this.availableToPurchase = true;
        }
    }

    /// <summary>
    /// 商品集合
    /// </summary>
    public class ProductCollection
    {
        private readonly Product[] _mProducts;

        internal ProductCollection(Product[] products)
        {
            _mProducts = products;
        }

        public Product[] all
        {
            get { return _mProducts; }
        }

        /// <summary>
        /// 按商品 ID 查找，没有则为 null
        /// </summary>
        public Product WithID(string id)
        {
            for (int i = 0; i < _mProducts.Length; i++)
            {
                if (_mProducts[i].definition.id == id)
                {
                    return _mProducts[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 商品配置
    /// </summary>
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> _mProducts = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            for (int i = 0; i < _mProducts.Count; i++)
            {
                if (_mProducts[i].id == id)
                {
                    return this;
                }
            }
            _mProducts.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        Dictionary<string, string> GetIntroductoryPriceDictionary();
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        Dictionary<string, string> GetProductJSONDictionary();
    }

    /// <summary>
    /// 初始化入口：同步回调 listener.OnInitialized，每个 ID 一个可购买的商品
    /// </summary>
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Product[] products = new Product[builder._mProducts.Count];
            for (int i = 0; i < products.Length; i++)
            {
                products[i] = new Product(builder._mProducts[i]);
            }
            StandStore store = new StandStore(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// 替身商店：默认未付款；测试打开 ApprovePurchasesForTest 后批准购买
    /// </summary>
    internal class StandStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
    {
        private static int _mOrderCount;
        private static readonly System.Text.Json.JsonSerializerOptions ReceiptJson =
            new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private readonly IStoreListener _mListener;
        private readonly ProductCollection _mProducts;

        internal StandStore(IStoreListener listener, ProductCollection products)
        {
            _mListener = listener;
            _mProducts = products;
        }

        public ProductCollection products
        {
            get { return _mProducts; }
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
            {
                _mListener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!StandardPurchasingModule.ApprovePurchasesForTest)
            {
                Console.WriteLine("IAP: purchase of " + product.definition.id + " not paid");
                _mListener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }
            _mOrderCount++;
            product.transactionID = "GPA.0000-0000-0000-" + _mOrderCount.ToString("D5", CultureInfo.InvariantCulture);
            product.receipt = MakeReceipt(product);
            Console.WriteLine("IAP: purchase of " + product.definition.id + " approved (test)");
            _mListener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>
        /// Unity 统一收据格式：{"Store":"GooglePlay","Payload":"{\"json\":..}"}
        /// </summary>
        private static string MakeReceipt(Product product)
        {
            System.Text.Json.Nodes.JsonObject developerPayload = new System.Text.Json.Nodes.JsonObject
            {
                ["developerPayload"] = string.Empty,
                ["is_free_trial"] = false,
                ["has_introductory_price_trial"] = false,
                ["is_updated"] = false
            };
            System.Text.Json.Nodes.JsonObject purchase = new System.Text.Json.Nodes.JsonObject
            {
                ["orderId"] = product.transactionID,
                ["packageName"] = Application.identifier,
                ["productId"] = product.definition.id,
                ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["developerPayload"] = developerPayload.ToJsonString(ReceiptJson),
                ["autoRenewing"] = product.definition.type == ProductType.Subscription
            };
            System.Text.Json.Nodes.JsonObject payload = new System.Text.Json.Nodes.JsonObject
            {
                ["json"] = purchase.ToJsonString(ReceiptJson)
            };
            System.Text.Json.Nodes.JsonObject receipt = new System.Text.Json.Nodes.JsonObject
            {
                ["Store"] = "GooglePlay",
                ["Payload"] = payload.ToJsonString(ReceiptJson)
            };
            return receipt.ToJsonString(ReceiptJson);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
        }

        public Dictionary<string, string> GetIntroductoryPriceDictionary()
        {
            return new Dictionary<string, string>();
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public Dictionary<string, string> GetProductJSONDictionary()
        {
            return new Dictionary<string, string>();
        }
    }
}
