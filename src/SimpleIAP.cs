using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Static front for one platform component, created on first use of Instance. The product catalogue
/// lives in a static dictionary keyed by product ID and is shared by every caller.
/// </summary>
public abstract class SimpleIAP : MonoBehaviour
{
	protected static Dictionary<string, IAPProduct> _products = new Dictionary<string, IAPProduct>();
	protected abstract void DoLoadProducts();
	protected abstract void DoPurchaseProduct(string productID);
	protected abstract void DoRestorePurchases();

	private static SimpleIAP _instance;
	private static string _androidBase64publicKey;
	private static bool _isProductsLoaded = false;
	private static bool _isInitialized = false;

	public static event Action<IAPProduct[]> productsLoaded;
	public static event Action loadProductsFailed;

	public static event Action<IAPProduct> productPurchased;
	public static event Action<IAPProduct> purchaseProductFailed;
	
	public static event Action purchasesRestored;
	public static event Action restorePurchasesFailed;

	/// <summary>
	/// Gets a value indicating whether the products are loaded.
	/// </summary>
	/// <value><c>true</c> if is products loaded; otherwise, <c>false</c>.</value>
	public static bool IsProductsLoaded
	{
		get { return _isProductsLoaded; }
	}

	/// <summary>
	/// Gets a value indicating whether this instance is initialized.
	/// </summary>
	/// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
	public static bool IsInitialized
	{
		get { return _isInitialized; }
	}

	/// <summary>
	/// Returns the singleton instance.
	/// </summary>
	public static SimpleIAP Instance
	{
		get
		{
			CreatePlatformSpecificInstanceIfNeeded();
			return _instance;
		}
	}

	protected SimpleIAP() {}

	/// <summary>
	/// Call this before any other methods.
	/// </summary>
	/// <param name="androidBase64publicKey">Android base64public key.</param>
	/// <param name="products">Products.</param>
	public static void Initialize(string androidBase64publicKey, params IAPProduct[] products)
	{
		// Only the first call counts. Later calls keep the first product list and key.
		if(_isInitialized)
			return;

		// Add all products
		_products.Clear();
		foreach(IAPProduct product in products)
		{
			// Two products with the same ID make Add throw, so IDs must be unique.
			_products.Add(product.ID, product);
		}

		_isInitialized = true;

		// The key is read only when the instance is first created. Initialize must therefore run
		// before anything touches Instance.
		_androidBase64publicKey = androidBase64publicKey;
	}
	
	/// <summary>
	/// Loads the products.
	/// </summary>
	public static void LoadProducts()
	{
		Instance.DoLoadProducts();
	}
	
	/// <summary>
	/// Purchases the product.
	/// </summary>
	/// <param name="product">Product.</param>
	public static void PurchaseProduct(IAPProduct product)
	{
		if(product == null)
		{
			// A null product is reported as the ID "null". GetProduct then finds nothing unless a
			// product uses that ID, so failure handlers receive null.
			Instance.OnPurchaseProductFailed("null");
			return;
		}

		PurchaseProduct(product.ID);
	}

	/// <summary>
	/// Purchases the product.
	/// </summary>
	/// <param name="productID">Product ID.</param>
	public static void PurchaseProduct(string productID)
	{
		Instance.DoPurchaseProduct(productID);
	}

	/// <summary>
	/// Restores previously purchased products.
	/// </summary>
	public static void RestorePurchases()
	{
		Instance.DoRestorePurchases();
	}

	/// <summary>
	/// Gets the product with the given ID.
	/// </summary>
	/// <returns>The product, or null if it is unknown.</returns>
	public static IAPProduct GetProduct(string productID)
	{
		// A null productID throws from ContainsKey rather than returning null.
		if(_products.ContainsKey(productID))
		{
			return _products[productID];
		}

		return null;
	}

	/// <summary>
	/// Gets all loaded products.
	/// </summary>
	/// <returns>All loaded products.</returns>
	public static IAPProduct[] GetProducts()
	{
		// The order follows dictionary enumeration, not the order given to Initialize.
		IAPProduct[] products = new IAPProduct[_products.Values.Count];

		int count = 0;
		foreach(IAPProduct product in _products.Values)
		{
			products[count] = product;
			count++;
		}

		return products;
	}

	/// <summary>
	/// Gets the serialized products data.
	/// </summary>
	/// <returns>The serialized products data.</returns>
	protected static string GetSerializedProductsData()
	{
		// Fields are joined by "<;>" and products by "<;next>". For example, two products give
		// "a<;>Ta<;>Da<;>Pa<;>0<;next>b<;>Tb<;>Db<;>Pb<;>1". An empty catalogue gives an empty
		// string.
		string serializedProductsData = string.Empty;

		IAPProduct[] products = GetProducts();

		for(int i=0; i<products.Length; i++)
		{
			if(i != 0)
			{
				serializedProductsData += "<;next>";
			}
			
			IAPProduct product = products[i];	

			serializedProductsData += product.ID + "<;>";
			serializedProductsData += product.Title + "<;>";
			serializedProductsData += product.Description + "<;>";
			serializedProductsData += product.Price + "<;>";
			// Type needs to be int.
			serializedProductsData += (int)product.Type == 0 ? "0" : "1";
		}

		return serializedProductsData;
	}

	/// <summary>
	/// Creates an instance of the platform specific daughter class if needed.
	/// </summary>
	private static void CreatePlatformSpecificInstanceIfNeeded()
	{
		if(_instance != null)
			return;

		// Create the gameobject
		var gameObject = new GameObject("SimpleIAP");
		// Keeps the component alive across scene loads, so the static reference stays valid.
		DontDestroyOnLoad(gameObject);
		
		// Add the platform specific daughter class
#if UNITY_ANDROID && !UNITY_EDITOR
		_instance = gameObject.AddComponent<SimpleIAPAndroid>();
		((SimpleIAPAndroid)_instance).initialize(_androidBase64publicKey);
#else
		_instance = gameObject.AddComponent<SimpleIAPDummy>();
#endif
	}

	/// <summary>
	/// When the products have loaded.
	/// </summary>
	/// <param name="serializedProductsData">The serialized products data.</param>
	protected virtual void OnProductsLoaded(string serializedProductsData)
	{
		// The serialized products data is delimited with <;next>
	    // Entries for which CreateFromSerializedString returns null are skipped, including the
	    // single empty entry an empty string splits into.
	    string[] productsData = serializedProductsData.Split(new string[]{"<;next>"}, StringSplitOptions.None);
		
		foreach(string serializedProductData in productsData)
		{
			IAPProduct loadedProduct = IAPProduct.CreateFromSerializedString(serializedProductData);

			if(loadedProduct == null)
				continue;

			// Handle platform specific products
			IAPProduct storedProduct = GetProduct(loadedProduct.ID);
			// A known product keeps its object and its Type; only text fields and price are
			// overwritten. Unknown IDs are added.
			if(storedProduct != null)
			{
				storedProduct.ID = loadedProduct.ID;
				storedProduct.Title = loadedProduct.Title;
				storedProduct.Description = loadedProduct.Description;
				storedProduct.Price = loadedProduct.Price;
			}
			
			// Handle generic products
			else
			{
				_products.Add(loadedProduct.ID, loadedProduct);
			}
		}

		// Set even when no entry parsed.
		_isProductsLoaded = true;

		if(productsLoaded != null) productsLoaded(GetProducts());
	}

	/// <summary>
	/// When the app failed to load the products.
	/// </summary>
	/// <param name="message">A message.</param>
	protected virtual void OnLoadProductsFailed(string message)
	{
		if(loadProductsFailed != null) loadProductsFailed();
	}
	
	/// <summary>
	/// When a product has been purchased.
	/// </summary>
	/// <param name="productID">The product ID.</param>
	protected virtual void OnProductPurchased(string productID)
    {
		// Handlers receive null when the ID is not in the catalogue.
		if(productPurchased != null) productPurchased(GetProduct(productID));
    }
    
	/// <summary>
	/// When the app failed to purchase a product.
	/// </summary>
	/// <param name="productID">The product ID.</param>
    protected virtual void OnPurchaseProductFailed(string productID)
    {
		if(purchaseProductFailed != null) purchaseProductFailed(GetProduct(productID));
    }
    
	/// <summary>
	/// When the app has restored the users purchases.
	/// </summary>
	/// <param name="message">A message.</param>
	protected virtual void OnPurchasesRestored(string message)
	{
		if(purchasesRestored != null) purchasesRestored();
	}
	
	/// <summary>
	/// When the app failed to detect any purchases to restore.
	/// </summary>
	/// <param name="message">A message.</param>
	protected virtual void OnRestorePurchasesFailed(string message)
	{
		if(restorePurchasesFailed != null) restorePurchasesFailed();
	}
}
