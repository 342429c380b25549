// Stand-in for Unity IAP 1.x (UnityEngine.Purchasing): a store that lists the products and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }

	public enum AndroidStore { GooglePlay }

	public enum PurchaseProcessingResult { Complete }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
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
	}

	public interface IStoreConfiguration
	{
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static StandardPurchasingModule instance;

		public AndroidStore androidStore { get; private set; }

		public static StandardPurchasingModule Instance()
		{
			if (instance == null)
				instance = new StandardPurchasingModule { androidStore = AndroidStore.GooglePlay };
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

		/// <summary>
		/// The modules are ignored here, while Unity IAP uses them to choose the stores; each call
		/// gives a new, empty builder.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>
		/// Every T gets the one Google Play configuration, so a T it does not implement throws
		/// InvalidCastException, unlike Unity IAP, which holds a configuration per store.
		/// </summary>
		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(IStoreConfiguration)googlePlay;
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}

		class GooglePlayConfiguration : IGooglePlayConfiguration
		{
			public string publicKey;

			public void SetPublicKey(string key)
			{
				publicKey = key;
			}
		}
	}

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

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
		public string localizedTitle { get; internal set; }
		public string localizedDescription { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
		public decimal localizedPrice { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		public Product[] all { get; internal set; }

		public Product WithID(string id)
		{
			return Array.Find(all, p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>Whether the store takes payment. Only tests set it; unpaid, every purchase fails.</summary>
		public static bool answerPaid = false;

		/// <summary>Seconds the purchase dialog stays up before the store answers.</summary>
		public const float answerDelay = 1f;

		/// <summary>Lists the builder's products, in AddProduct order, and reports them to the listener on the next frame, as the store answers.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Product[] all = new Product[builder.products.Count];
			for (int i = 0; i < all.Length; i++)
			{
				ProductDefinition definition = builder.products[i];
				// The prices are made up from the AddProduct order: product i, counted from 0,
				// costs i + 0.99 USD, so the second product shows "$1.99". Unity IAP reads the
				// prices from the store.
				decimal price = i + 0.99m;
				all[i] = new Product
				{
					definition = definition,
					availableToPurchase = true,
					metadata = new ProductMetadata
					{
						localizedTitle = definition.id,
						localizedDescription = "Product " + (i + 1) + ": " + definition.id,
						isoCurrencyCode = "USD",
						localizedPrice = price,
						localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture),
					},
				};
			}
			StoreController controller = new StoreController(listener, new ProductCollection { all = all });
			new GameObject("IAPUtil").AddComponent<StoreCallback>().callback = () => listener.OnInitialized(controller, controller);
		}

		class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			int transactions;
			Action<Product> deferredListener;

			public ProductCollection products { get; private set; }

			public StoreController(IStoreListener listener, ProductCollection products)
			{
				this.listener = listener;
				this.products = products;
			}

			/// <summary>Opens the store's purchase dialog; its answer comes answerDelay seconds later: unpaid, the
			/// purchase fails; paid, the listener gets the product with a receipt.</summary>
			public void InitiatePurchase(Product product)
			{
				StoreCallback answer = new GameObject("IAPPurchase").AddComponent<StoreCallback>();
				answer.delay = answerDelay;
				answer.callback = () =>
				{
					if (!answerPaid)
					{
						listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
						return;
					}
					transactions++;
					product.transactionID = "transaction-" + transactions;
					product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.id + "\"}";
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				};
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return (T)(IStoreExtension)this;
			}

			/// <summary>
			/// The callback is only stored and never called, whereas Unity IAP calls it when Apple
			/// defers a purchase.
			/// </summary>
			public void RegisterPurchaseDeferredListener(Action<Product> callback)
			{
				deferredListener = callback;
			}
		}

		/// <summary>Runs the store's answer once, on its first frame past the delay, then removes itself.</summary>
		class StoreCallback : MonoBehaviour
		{
			public Action callback;
			public float delay;

			void Update()
			{
				delay -= Time.deltaTime;
				if (delay > 0f)
					return;
				Destroy(gameObject);
				callback();
			}
		}
	}
}
