// Stand-in for the app store (UnityEngine.Purchasing): Initialize hands the listener a store
// holding the builder's products. A purchase answers unpaid unless a test's own call has set
// paid; nothing in the game or the start sets it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args);
		void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T> ();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions (Action<bool> callback);
	}

	public interface IGooglePlayConfiguration
	{
		void SetPublicKey (string key);
	}

	public class ProductDefinition
	{
		public string id;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product> ();
		public Product WithID (string id) => all.FirstOrDefault (p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance () => new StandardPurchasingModule ();
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal readonly ProductCollection products = new ProductCollection ();

		public static ConfigurationBuilder Instance (StandardPurchasingModule module) => new ConfigurationBuilder ();
		public T Configure<T> () => (T)(object)this;
		public void SetPublicKey (string key) { }

		public ConfigurationBuilder AddProduct (string id, ProductType type)
		{
			// The product type is ignored, unlike Unity IAP, which records each product's type.
			products.all.Add (new Product { definition = new ProductDefinition { id = id } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		internal static bool paid;

		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { listener = listener, products = builder.products };
			// The listener is called at once and always succeeds, unlike Unity IAP, which
			// initializes asynchronously and can fail.
			listener.OnInitialized (store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal IStoreListener listener;
			public ProductCollection products { get; internal set; }
			public T GetExtension<T> () => (T)(object)this;
			/// <summary>
			/// Reports success without asking a store, unlike Unity IAP, which passes on the App
			/// Store's restore result.
			/// </summary>
			public void RestoreTransactions (Action<bool> callback) => callback (true);

			public void InitiatePurchase (Product product)
			{
				if (paid) {
					listener.ProcessPurchase (new PurchaseEventArgs { purchasedProduct = product });
				} else {
					Console.WriteLine ("store: " + product.definition.id + " not paid");
					listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
				}
			}
		}
	}
}
