// Stand-in for Unity IAP (UnityEngine.Purchasing, .Extension, .Security): a billing service that answers unpaid.
// Initialize reports the configured products to OnInitialized; InitiatePurchase is always declined, so no
// purchase reaches ProcessPurchase unless a test's own call sends one; the validator refuses every receipt.
// GooglePlayTangle/AppleTangle hold the project's hidden store keys, which are not here: Data() is empty.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}

	public interface IStoreExtension
	{
	}

	public interface IStoreConfiguration
	{
	}

	public abstract class AbstractPurchasingModule : IPurchasingModule
	{
	}
}

namespace UnityEngine.Purchasing
{
	public enum AndroidStore { NotSpecified, GooglePlay }
	public enum FakeStoreUIMode { Default }
	public enum ProductType { Consumable, NonConsumable }
	public enum InitializationFailureReason { NoProductsAvailable }
	public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined, DuplicateTransaction }
	public enum PurchaseProcessingResult { Complete }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}

		public ProductDefinition(string id, ProductType type) : this(id, id, type)
		{
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public string receipt { get; private set; }
		public bool availableToPurchase { get; private set; }

		public Product(ProductDefinition definition, string receipt = null, bool availableToPurchase = true)
		{
			this.definition = definition;
			this.receipt = receipt;
			this.availableToPurchase = availableToPurchase;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		public ProductCollection(Product[] products)
		{
			all = products;
		}

		public Product WithID(string id)
		{
			foreach (Product p in all)
				if (p.definition.id == id || p.definition.storeSpecificId == id)
					return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public class StandardPurchasingModule : AbstractPurchasingModule
	{
		static StandardPurchasingModule instance;

		public FakeStoreUIMode useFakeStoreUIMode { get; set; }
		public AndroidStore androidStore { get { return AndroidStore.GooglePlay; } }

		public static StandardPurchasingModule Instance()
		{
			if (instance == null)
				instance = new StandardPurchasingModule();
			return instance;
		}
	}

	// The Google Play settings a builder carries; the key given is kept.
	public class GooglePlayConfiguration : IGooglePlayConfiguration
	{
		public string publicKey { get; private set; }

		public void SetPublicKey(string key)
		{
			publicKey = key;
		}
	}

	public class ConfigurationBuilder
	{
		public List<ProductDefinition> products { get; private set; }
		public IPurchasingModule[] modules { get; private set; }
		public GooglePlayConfiguration googlePlay { get; private set; }

		ConfigurationBuilder(IPurchasingModule[] modules)
		{
			this.modules = modules;
			products = new List<ProductDefinition>();
			googlePlay = new GooglePlayConfiguration();
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			List<IPurchasingModule> all = new List<IPurchasingModule> { first };
			all.AddRange(rest);
			return new ConfigurationBuilder(all.ToArray());
		}

		// A product ID added twice keeps its first definition.
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (!products.Exists(p => p.id == id))
				products.Add(new ProductDefinition(id, type));
			return this;
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			if (googlePlay is T)
				return (T)(object)googlePlay;
			throw new ArgumentException("No configuration of type " + typeof(T).Name);
		}
	}

	// The store, unpaid: it lists the products and declines every purchase; a restore finds nothing.
	public class UnpaidStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		public UnpaidStore(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
		{
			this.listener = listener;
			List<Product> list = new List<Product>();
			foreach (ProductDefinition d in definitions)
				list.Add(new Product(d));
			products = new ProductCollection(list.ToArray());
		}

		public void InitiatePurchase(string productId)
		{
			Product product = products.WithID(productId);
			if (product == null)
				listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable), null, false), PurchaseFailureReason.ProductUnavailable);
			else
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			if (this is T)
				return (T)(object)this;
			return default(T);
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			// The restore succeeds and there is nothing to restore, so no ProcessPurchase follows.
			callback(true);
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			UnpaidStore store = new UnpaidStore(listener, builder.products);
			listener.OnInitialized(store, store);
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message)
		{
		}
	}

	public class CrossPlatformValidator
	{
		readonly byte[] googlePublicKey;
		readonly byte[] appleRootCert;
		readonly string appBundleId;

		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
			this.googlePublicKey = googlePublicKey;
			this.appleRootCert = appleRootCert;
			this.appBundleId = appBundleId;
		}

		// Refuses every receipt: an unpaid store issues none, and without the store keys none can be checked.
		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			if (string.IsNullOrEmpty(unityIAPReceipt))
				throw new IAPSecurityException("Empty receipt");
			if (googlePublicKey == null || googlePublicKey.Length == 0 || appleRootCert == null || appleRootCert.Length == 0)
				throw new IAPSecurityException("No store keys to check the receipt for " + appBundleId);
			throw new IAPSecurityException("Receipt not issued by the store for " + appBundleId);
		}
	}

	// The obfuscated store keys are the project's secret and are not here: no data, nothing to decode.
	public static class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	public static class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}
}
