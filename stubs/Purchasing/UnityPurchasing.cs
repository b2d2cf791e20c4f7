// Stand-in for Unity IAP (UnityEngine.Purchasing): the store. Initialize answers at once with the
// products added (none with a receipt); a purchase is declined unless a test approved it first;
// restoring answers false.
using System;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		static bool approveNext;

		/// <summary>Test-facing: the next InitiatePurchase goes through to ProcessPurchase (false withdraws it).
		/// Nothing in the game or the host calls this.</summary>
		public static void ApproveNextPurchaseForTest(bool approve = true)
		{
			approveNext = approve;
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				Debug.Log("UnityPurchasing: no products available");
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			Debug.Log("UnityPurchasing: initialized with " + builder.products.Count + " products");
			listener.OnInitialized(new StoreController(listener, builder.products.ToArray()), new ExtensionProvider());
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
