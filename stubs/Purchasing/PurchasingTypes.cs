// Stand-in for Unity IAP (UnityEngine.Purchasing): the types and members Purchaser.cs uses.
// The store itself (initialisation and purchases) is in UnityPurchasing.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Products are made by ConfigurationBuilder.AddProduct, each with a definition and blank
	/// metadata, and are found by their game id through ProductCollection.WithID; the enums and
	/// interfaces only give shapes.
	/// </summary>
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum FakeStoreUIMode { Default }

	public enum InitializationFailureReason { NoProductsAvailable }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum PurchaseProcessingResult { Complete }

	public interface IPurchasingModule { }

	public abstract class AbstractPurchasingModule : IPurchasingModule { }

	public class StandardPurchasingModule : AbstractPurchasingModule
	{
		public FakeStoreUIMode useFakeStoreUIMode { get; set; }

		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public interface IStoreConfiguration { }

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IMicrosoftConfiguration : IStoreConfiguration
	{
		bool useMockBillingSystem { set; }
	}

	/// <summary>Store-specific ids of one product: (id, store names...).</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) ids.Add(new KeyValuePair<string, string>(store, id));
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		class StoreConfiguration : IGooglePlayConfiguration, IMicrosoftConfiguration
		{
			/// <summary>
			/// Both settings are dropped in this stub, while Unity IAP keeps the Google Play public
			/// key and turns on Microsoft mock billing.
			/// </summary>
			public void SetPublicKey(string key) { }
			public bool useMockBillingSystem { set { } }
		}

		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// The modules are ignored here, unlike Unity IAP, which builds its stores from them.
			return new ConfigurationBuilder();
		}

		/// <summary>Adds a product; the Android build sells it under its "GooglePlay" id when one is given.</summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = id;
			// The GooglePlay id wins on every platform, unlike Unity IAP, which takes the id of
			// the store it runs on.
			if (storeIDs != null)
				foreach (KeyValuePair<string, string> kv in storeIDs)
					if (kv.Key == "GooglePlay") storeId = kv.Value;
			products.Add(new Product(new ProductDefinition(id, storeId, type)));
			return this;
		}

		/// <summary>A configuration that accepts every setting and does nothing with it.</summary>
		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(object)new StoreConfiguration();
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		internal ProductType type;

		internal ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }
		public decimal localizedPrice { get; private set; }

		internal ProductMetadata(string priceString, string title, string description, decimal price)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
			localizedPrice = price;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		/// <summary>The store's listing, set when the store initializes; blank for a product the store does not list.</summary>
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public bool hasReceipt { get; internal set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata("", "", "", 0m);
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		internal ProductCollection(Product[] all) { this.all = all; }

		public Product WithID(string id)
		{
			foreach (Product p in all)
				if (p.definition.id == id) return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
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
}
