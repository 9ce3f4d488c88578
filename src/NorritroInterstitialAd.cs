using UnityEngine;
using System;

public abstract class NorritroInterstitialAd : MonoBehaviour
{
	public static event Action Loaded;
	public static event Action LoadFailed;
	public static event Action Shown;
	public static event Action ShowFailed;
	public static event Action Closed;
	public static event Action Clicked;

	private static NorritroInterstitialAd _instance;
	/// <summary>
	/// Private, so callers only use the static API.
	/// </summary>
	private static NorritroInterstitialAd Instance
	{
		get
		{
			CreateInstanceIfNeeded();
			return _instance;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is loaded.
	/// </summary>
	/// <value><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</value>
	public static bool IsLoaded
	{
		get { return Instance.GetIsLoaded(); }
	}

	protected abstract bool GetIsLoaded();

	protected NorritroInterstitialAd() {}

	public static void Load(string appID)
	{
		Instance.DoLoad(appID);
	}

	public static void Show()
	{
		Instance.DoShow();
	}

	/// <summary>
	/// Load and show as soon as possible.
	/// </summary>
	public static void LoadAndShow(string appID)
	{
		// Declared first as null so the lambdas can refer to themselves when unsubscribing.
		Action loadedHandler = null;
		Action loadFailedHandler = null;

		loadedHandler = () =>
		{
			// Removes both handlers before showing, so it shows only once.
			Loaded -= loadedHandler;
			LoadFailed -= loadFailedHandler;
			Show();
		};

		// A failed load removes both handlers too, so this call can't show the ad on a later load.
		loadFailedHandler = () =>
		{
			Loaded -= loadedHandler;
			LoadFailed -= loadFailedHandler;
		};

		Loaded += loadedHandler;
		LoadFailed += loadFailedHandler;

		Load(appID);
	}

	protected abstract void DoLoad(string appID);
	protected abstract void DoShow();

	/// <summary>
	/// Creates an instance of the platform specific daughter class if needed.
	/// </summary>
	private static void CreateInstanceIfNeeded()
	{
		if(_instance != null)
			return;

		// Create the gameobject
		var gameObject = new GameObject("NorritroInterstitialAd");
		DontDestroyOnLoad(gameObject);
		
		// Add the platform specific daughter class
#if UNITY_ANDROID && !UNITY_EDITOR
		_instance = gameObject.AddComponent<NorritroInterstitialAdAndroid>();
#else
		_instance = gameObject.AddComponent<NorritroInterstitialAdDummy>();
#endif
	}

	protected virtual void OnLoaded(string message)
	{
		if(Loaded != null) Loaded();
	}

	protected virtual void OnLoadFailed(string message)
	{
		if(LoadFailed != null) LoadFailed();
	}

	protected virtual void OnShown(string message)
	{
		if(Shown != null) Shown();
	}

	protected virtual void OnShowFailed(string message)
	{
		if(ShowFailed != null) ShowFailed();
	}

	protected virtual void OnClosed(string message)
	{
		if(Closed != null) Closed();
	}

	protected virtual void OnClicked(string message)
	{
		if(Clicked != null) Clicked();
	}
}
