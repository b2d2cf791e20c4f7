// Stand-in for Unity IAP (UnityEngine.Purchasing): the store. Initialize answers at once with the
// products added, in that order unless a test asked for the reverse (none with a receipt), each with
// its title, description and price from the store's listings in Products.xml beside it; a purchase is
// declined unless a test approved it first; restoring answers false.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		static bool approveNext, reverseOrder;

		/// <summary>Test-facing: the next InitiatePurchase goes through to ProcessPurchase (false withdraws it).
		/// Nothing in the game or the host calls this.</summary>
		public static void ApproveNextPurchaseForTest(bool approve = true)
		{
			approveNext = approve;
		}

		/// <summary>Test-facing: the store lists its products in the reverse of the order added, as a store
		/// need not keep that order. Nothing in the game or the host calls this.</summary>
		public static void ListInReverseOrderForTest()
		{
			reverseOrder = true;
		}

		/// <summary>The store's listings (Products.xml, copied beside the program): metadata by store product id.</summary>
		static Dictionary<string, ProductMetadata> Listings()
		{
			Dictionary<string, ProductMetadata> listings = new Dictionary<string, ProductMetadata>();
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(AppContext.BaseDirectory, "Purchasing", "Products.xml"));
			foreach (XmlElement e in doc.SelectNodes("products/product"))
				listings[e.GetAttribute("id")] = new ProductMetadata(e.GetAttribute("priceString"), e.GetAttribute("title"),
					e.GetAttribute("description"), decimal.Parse(e.GetAttribute("price"), CultureInfo.InvariantCulture));
			return listings;
		}

		/// <summary>Gives each product its listing; one the store does not list stays blank and unavailable.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Dictionary<string, ProductMetadata> listings = Listings();
			int listed = 0;
			foreach (Product p in builder.products)
			{
				ProductMetadata m;
				p.availableToPurchase = listings.TryGetValue(p.definition.storeSpecificId, out m);
				if (!p.availableToPurchase) continue;
				p.metadata = m;
				listed++;
				Debug.Log("UnityPurchasing: " + p.definition.storeSpecificId + " '" + m.localizedTitle + "' " + m.localizedPriceString + ": " + m.localizedDescription);
			}
			if (listed == 0)
			{
				Debug.Log("UnityPurchasing: no products available");
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			Debug.Log("UnityPurchasing: initialized with " + builder.products.Count + " products");
			Product[] all = builder.products.ToArray();
			if (reverseOrder) Array.Reverse(all);
			listener.OnInitialized(new StoreController(listener, all), new ExtensionProvider());
		}

		class StoreController : IStoreController
		{
			readonly IStoreListener listener;

			public ProductCollection products { get; private set; }

			public StoreController(IStoreListener listener, Product[] all)
			{
				this.listener = listener;
				products = new ProductCollection(all);
			}

			public void InitiatePurchase(Product product)
			{
				if (!approveNext)
				{
					Debug.Log("UnityPurchasing: purchase of '" + product.definition.id + "' declined: PaymentDeclined");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				approveNext = false;
				Debug.Log("UnityPurchasing: purchase of '" + product.definition.id + "' approved");
				if (product.definition.type != ProductType.Consumable) product.hasReceipt = true;
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}

		class ExtensionProvider : IExtensionProvider, IAppleExtensions
		{
			public T GetExtension<T>() where T : IStoreExtension
			{
				return this is T ? (T)(object)this : default(T);
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				Debug.Log("UnityPurchasing: restore transactions: nothing to restore");
				if (callback != null) callback(false);
			}
		}
	}
}
