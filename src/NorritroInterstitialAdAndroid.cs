/*
 * Android subclass that drives a Java interstitial-ad class through JNI. Load and show call static
 * Java methods with Unity's current activity. A Java listener proxy relays each native callback to
 * the base class's On* methods, which raise the static events.
 */
using UnityEngine;

/// <summary>
/// The native Android implementation of the Norritro Interstitial Ad API.
/// </summary>
public class NorritroInterstitialAdAndroid : NorritroInterstitialAd
{
	// Listener to communicate back
	protected class Listener : AndroidJavaProxy
	{
		private NorritroInterstitialAdAndroid parent;

		/// <summary>
		/// The string names the Java interface this proxy implements. Java calls the methods below
		/// by name, so their names must match that interface.
		/// </summary>
		public Listener(NorritroInterstitialAdAndroid parent) : base("com.norritro.ads.InterstitialAd$Listener")
		{
	        this.parent = parent;
	    }

		public void onInterstitialAdLoaded()
		{
			parent.OnLoaded(string.Empty);
		}

		public void onInterstitialAdLoadFailed()
		{
			parent.OnLoadFailed(string.Empty);
		}
		
		public void onInterstitialAdShown()
		{
			parent.OnShown(string.Empty);
		}
		
		public void onInterstitialAdShowFailed()
		{
			parent.OnShowFailed(string.Empty);
		}
		
		public void onInterstitialAdClosed()
		{
			parent.OnClosed(string.Empty);
		}

		public void onInterstitialAdClicked()
		{
			parent.OnClicked(string.Empty);
		}
	}

	/// <summary>
	/// Both class handles are built as field initializers when the component is created, and the
	/// overrides below check them for null before each use.
	/// </summary>
	private AndroidJavaClass javaUnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	private AndroidJavaClass javaInterstitialAdClass = new AndroidJavaClass("com.norritro.ads.InterstitialAd");

	private Listener listener;

	public NorritroInterstitialAdAndroid() {}

	private void Awake()
	{
		Debug.Log("NorritroInterstitialAd (Unity): Android instance created.");
	}

	protected override bool GetIsLoaded()
	{
		if(javaInterstitialAdClass == null || javaUnityPlayerClass == null)
			return false;
		
		return javaInterstitialAdClass.CallStatic<bool>("isLoaded");
	}

	protected override void DoLoad(string appID)
	{
		// Without the Java classes, the failure is reported at once through the normal LoadFailed
		// event instead of being thrown.
		if(javaInterstitialAdClass == null || javaUnityPlayerClass == null)
		{
			OnLoadFailed(string.Empty);
			return;
		}
		
		// The listener is created and registered only on the first load, and later loads reuse it.
		if(listener == null)
		{
			listener = new Listener(this);
			// setListener runs before the first load call so that callbacks from that load already
			// reach the proxy.
			javaInterstitialAdClass.CallStatic("setListener", listener);
		}
		
		// The current activity is looked up again on every load rather than cached.
		AndroidJavaObject activity = javaUnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		javaInterstitialAdClass.CallStatic(
		    "load",
		    activity,
		    appID);
	}

	protected override void DoShow()
	{
		if(javaInterstitialAdClass == null || javaUnityPlayerClass == null)
		{
			OnShowFailed(string.Empty);
			return;
		}
		
		AndroidJavaObject activity = javaUnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		javaInterstitialAdClass.CallStatic(
		    "show",
		    activity);
	}
}
