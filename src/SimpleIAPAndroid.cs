/*
 * Forwards product loading, purchases and restores to a Java SimpleIAP class through Unity's
 * Android bridge. Each forwarded call goes through CallStaticJavaMethod. On the first call, it
 * runs the Java initialize with the current activity and the key stored by initialize, and it
 * looks up the class lazily. So initialize must be called before the first request, or the empty
 * default key is passed.
 */
using UnityEngine;

public class SimpleIAPAndroid : SimpleIAP
{
	private AndroidJavaClass javaSimpleIAPClass = null;
	private bool initialized = false;
	private string base64publicKey = string.Empty;
	
	public SimpleIAPAndroid()
	{
	}
	
	private void Awake() {
		Debug.Log("SimpleIAP Unity: Android object created.");
	}

	public void initialize(string base64publicKey) {
		this.base64publicKey = base64publicKey;
	}

	protected override void DoLoadProducts() {
		IAPProduct[] products = SimpleIAP.GetProducts();
		
		AndroidJavaObject arrayListObject = new AndroidJavaObject("java.util.ArrayList");	
		System.IntPtr addMethodID = AndroidJNIHelper.GetMethodID(arrayListObject.GetRawClass(), "add", "(Ljava/lang/Object;)Z");
		for(int i=0; i<products.Length; ++i) {
			IAPProduct product = products[i];
			
			// Only Consumable maps to true; NonConsumable and Unknown both reach Java as false.
			AndroidJavaObject javaProduct = new AndroidJavaObject("com.norritro.simpleiap.IAPProduct", product.ID, product.Type == IAPProductType.Consumable);
			object[] jniArgs = new object[1];
			jniArgs[0] = javaProduct;
			AndroidJNI.CallBooleanMethod(arrayListObject.GetRawObject(), addMethodID, AndroidJNIHelper.CreateJNIArgArray(jniArgs));
		}
		
		CallStaticJavaMethod("loadProducts", arrayListObject);
	}
	
	protected override void DoPurchaseProduct(string productID) {
		CallStaticJavaMethod("purchaseProduct", productID);
	}
	
	protected override void DoRestorePurchases() {
		CallStaticJavaMethod("restorePurchases");
	}
	
	private void CreateJavaClassIfNeeded() {
		if(javaSimpleIAPClass == null) {	
			Debug.Log("SimpleIAP: Unity: Creating SimpleIAP java class.");
			javaSimpleIAPClass = new AndroidJavaClass("com.norritro.simpleiap.SimpleIAP");
		}	
	}	
	
	private void CallStaticJavaMethod(string methodName, params object[] args) {
		InitializeJavaObjectIfNeeded();
		CreateJavaClassIfNeeded();
		if(javaSimpleIAPClass != null) {
			javaSimpleIAPClass.CallStatic(methodName, args);
		}
	}
	
	private void InitializeJavaObjectIfNeeded() {
		if(initialized == true) {
			return;
		}

		CreateJavaClassIfNeeded();

		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// initialized is set only after this call returns, so a call that throws is tried again on
		// the next request.
		javaSimpleIAPClass.CallStatic("initialize", activity, base64publicKey);

		initialized = true;
	}

	/// <summary>
	/// Releases the cached Java class handle when the object is destroyed.
	/// </summary>
	private void OnDestroy() {
		if(javaSimpleIAPClass != null) {	
			javaSimpleIAPClass.Dispose();
		}	
	}
}
