// Stand-in for Unity IAP (namespace UnityEngine.Purchasing), the members the game's store script uses.
// There is no billing here. UnityPurchasing.Initialize hands the listener, on the next frame, a controller holding
// the products that were configured (each available to purchase; no store answers, so a product's
// localizedPriceString is empty), or OnInitializeFailed(NoProductsAvailable) when none were added.
// IStoreController.InitiatePurchase never charges and never grants: on the next frame the listener gets
// OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable). ProcessPurchase is never called by the
// stand-in; a test that needs a paid purchase calls the listener's ProcessPurchase itself with
// new PurchaseEventArgs(product), the product taken from controller.products.WithID(id).
// IAppleExtensions.RestoreTransactions reports false (nothing can be restored) on the next frame.
// "Next frame": the callbacks run from Update of a helper object named "UnityPurchasing" that is created on first
// use and kept across scene loads (DontDestroyOnLoad), as Unity IAP keeps its own hidden object (so it is listed by
// EngineHost.Roots()). A product's storeSpecificId is its IDs entry for the platform's store (Google Play on Android,
// the App Store on iPhone/OSX), else its id.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    /// <summary>Store names used as keys of IDs.</summary>
    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public interface IPurchasingModule
    {
    }

    public interface IStoreExtension
    {
    }

    public interface IStoreConfiguration
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    /// <summary>The platform's store. Which store the game runs on decides a product's store-specific id.</summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule s_Instance;

        public static StandardPurchasingModule Instance()
        {
            if (s_Instance == null)
                s_Instance = new StandardPurchasingModule();
            return s_Instance;
        }

        internal string StoreName
        {
            get
            {
                RuntimePlatform p = Application.platform;
                if (p == RuntimePlatform.IPhonePlayer || p == RuntimePlatform.OSXPlayer)
                    return AppleAppStore.Name;
                if (p == RuntimePlatform.Android)
                    return GooglePlay.Name;
                return null;
            }
        }
    }

    /// <summary>Per-store product ids: Add(id, storeName...).</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> m_ByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                m_ByStore[store] = id;
        }

        internal string ForStore(string store)
        {
            string id;
            return m_ByStore.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return m_ByStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>Collects the products (and store settings) to initialize the store with.</summary>
    public class ConfigurationBuilder
    {
        readonly StandardPurchasingModule m_Store;
        readonly List<IStoreConfiguration> m_Configurations = new List<IStoreConfiguration>();
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        ConfigurationBuilder(IPurchasingModule first)
        {
            m_Store = first as StandardPurchasingModule ?? StandardPurchasingModule.Instance();
            m_Configurations.Add(new GooglePlayConfiguration());
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder(first);
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            foreach (IStoreConfiguration c in m_Configurations)
            {
                if (c is T)
                    return (T)c;
            }
            throw new ArgumentException("No store configuration of type " + typeof(T).Name);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string store = m_Store.StoreName;
            string storeSpecificId = storeIDs == null || store == null ? null : storeIDs.ForStore(store);
            Products.RemoveAll(d => d.id == id);
            Products.Add(new ProductDefinition(id, storeSpecificId ?? id, type));
            return this;
        }

        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            string m_PublicKey;

            public void SetPublicKey(string key)
            {
                m_PublicKey = key;
            }
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    /// <summary>What the store says about a product. No store answers here, so the price text is empty.</summary>
    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
    }

    public class ProductCollection
    {
        readonly List<Product> m_Products;

        internal ProductCollection(List<Product> products)
        {
            m_Products = products;
        }

        /// <summary>The product with this id (or store-specific id); null if none.</summary>
        public Product WithID(string id)
        {
            foreach (Product p in m_Products)
            {
                if (p.definition.id == id)
                    return p;
            }
            foreach (Product p in m_Products)
            {
                if (p.definition.storeSpecificId == id)
                    return p;
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers the listener on the next frame: OnInitialized with the configured products, or
        /// OnInitializeFailed(NoProductsAvailable) when the builder holds none.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null)
                throw new ArgumentNullException("listener");
            List<Product> products = new List<Product>();
            foreach (ProductDefinition d in builder.Products)
                products.Add(new Product(d, new ProductMetadata(""), true));
            StoreController controller = new StoreController(listener, new ProductCollection(products));
            PurchasingDispatcher.NextFrame(() =>
            {
                if (products.Count == 0)
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else
                    listener.OnInitialized(controller, controller);
            });
        }
    }

    // The controller the listener gets: its products, purchases that always fail, and the store extensions.
    class StoreController : IStoreController, IExtensionProvider
    {
        readonly IStoreListener m_Listener;
        readonly IStoreExtension[] m_Extensions = { new AppleExtensions() };

        internal StoreController(IStoreListener listener, ProductCollection products)
        {
            m_Listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            PurchasingDispatcher.NextFrame(() =>
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            foreach (IStoreExtension e in m_Extensions)
            {
                if (e is T)
                    return (T)e;
            }
            return default(T);
        }

        class AppleExtensions : IAppleExtensions
        {
            public void RestoreTransactions(Action<bool> callback)
            {
                PurchasingDispatcher.NextFrame(() => callback(false));
            }
        }
    }

    // Runs the store's answers from its Update on a later frame than the one they were asked in.
    class PurchasingDispatcher : MonoBehaviour
    {
        static PurchasingDispatcher s_Instance;
        readonly List<KeyValuePair<int, Action>> m_Pending = new List<KeyValuePair<int, Action>>();

        internal static void NextFrame(Action action)
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("UnityPurchasing");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<PurchasingDispatcher>();
            }
            s_Instance.m_Pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        void Update()
        {
            int now = Time.frameCount;
            List<Action> due = new List<Action>();
            m_Pending.RemoveAll(p =>
            {
                if (p.Key >= now)
                    return false;
                due.Add(p.Value);
                return true;
            });
            foreach (Action a in due)
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
