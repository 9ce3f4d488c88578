/*
 * Wraps the Heyzap mediation SDK's interstitial, incentivized and banner ads behind static methods
 * and C# events. The initialize methods start the SDK and register one display listener per ad
 * kind. Each listener turns SDK state strings into calls to the On* methods, which clear loading
 * flags, record banner or reward state and raise the public events. Fetch and show requests check
 * the loading flags, so a second request made while one is pending is ignored. Incentivized
 * rewards arrive in separate result states, so closing is deferred through a short-lived
 * MonoBehaviour that then reports completed or failed.
 */
using Heyzap;
using System;
using System.Collections;
using UnityEngine;

public class AdsHelper
{
	/// <summary>
	/// Create spawns a fresh object; it survives scene loads, waits two end-of-frame points, runs
	/// OnIncentivizedAdClosed and then destroys itself.
	/// </summary>
	public class IncentivizedClosedHandler : MonoBehaviour
	{
		public static void Create()
		{
			// AddComponent runs Awake right away, so the delay starts as soon as the SDK reports
			// the ad hidden.
			GameObject eventHandlerObject = new GameObject( "IncentivizedClosedEventHandler" );
			eventHandlerObject.AddComponent< IncentivizedClosedHandler >();
		}

		void Awake()
		{
			// Keeps the deferred close from being lost if a scene loads during the wait.
			DontDestroyOnLoad( this.gameObject );
			StartCoroutine( DelayedIncentivizedClose_Co() );
		}
		
		public IEnumerator DelayedIncentivizedClose_Co()
		{
			// Two waits give the SDK time to deliver the incentivized_result_* state that sets
			// _incentivizedAdCompleted before the close reads it.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			
			OnIncentivizedAdClosed();
			
			Destroy( gameObject );
		}
	}
	
	/// <summary>
	/// Stored as 1 or 0; a missing key reads as 1, so ads start enabled.
	/// </summary>
	private const string ADS_ENABLED_KEY = "ebldad_norritro_259";

	/// <summary>
	/// Set when a banner show is requested and cleared on loaded, error or destroy; while set,
	/// further show requests return early.
	/// </summary>
	private static bool _bannerShowLoading;

	/// <summary>
	/// Set by the Fetch* methods and cleared only by the matching fetched or fetch-failed callback.
	/// </summary>
	private static bool _interstitialAdLoading;
  	private static bool _incentivizedAdLoading;

	/// <summary>
	/// Cleared before each incentivized show and after each close; only the
	/// incentivized_result_complete state sets it to true.
	/// </summary>
	private static bool _incentivizedAdCompleted;

	/// <summary>
	/// Holds the listener volume from the most recent audio_starting state so OnAdAudioEnded can
	/// put it back.
	/// </summary>
	private static float _cachedAudioListenerVolume;



	public static event Action InterstitialAdShown;
	public static event Action InterstitialAdShowFailed;
	public static event Action InterstitialAdClosed;
	public static event Action InterstitialAdFetched;
	public static event Action InterstitialAdFetchFailed;
	
	public static event Action IncentivizedAdShown;
	public static event Action IncentivizedAdShowFailed;
	public static event Action IncentivizedAdClosed;
	public static event Action IncentivizedAdFetched;
	public static event Action IncentivizedAdFetchFailed;
	public static event Action IncentivizedAdCompleted;
	public static event Action IncentivizedAdFailed;
	
	public static event Action BannerShown;
	public static event Action BannerLoadFailed;
	
	public static event Action AdAudioStarted;
	public static event Action AdAudioEnded;
	
	public static event Action AdsEnabled;
	public static event Action AdsDisabled;



	/// <summary>
	/// Queries the SDK on every read; nothing is cached here.
	/// </summary>
	public static bool IsInterstitialAdAvailable
	{
		get { return HZInterstitialAd.IsAvailable(); }
	}

  	public static bool IsIncentivizedAdAvailable
	{
 		get { return HZIncentivizedAd.IsAvailable(); }
	}

	/// <summary>
	/// Set true only in OnBannerShown and false only in DestroyBannerAd.
	/// </summary>
	private static bool _isBannerShown = false;
	public static bool IsBannerShown
	{
 		get { return _isBannerShown; }
	}

	/// <summary>
	/// The setter always writes the pref and raises an event, even when the value is unchanged;
	/// disabling also destroys any banner before AdsDisabled fires.
	/// </summary>
	public static bool IsAdsEnabled
	{
		get { return (PlayerPrefs.GetInt( ADS_ENABLED_KEY, 1 ) == 1); }
		set { PlayerPrefs.SetInt( ADS_ENABLED_KEY, (value == true) ? 1 : 0 );
			if( ! value )
			{
				DestroyBannerAd();
				OnAdsDisabled();
			}
			else
			{
				OnAdsEnabled();
			}
		}
	}

	/// <summary>
	/// Differs from InitializeWithAutomaticFetching only in the option value passed to
	/// HeyzapAds.Start (1 here, 0 there); listeners are registered after the SDK starts.
	/// </summary>
	public static void InitializeWithManualFetching( string heyzapPublisherID )
	{
		HeyzapAds.Start( heyzapPublisherID, 1 );

		CreateInterstitialAdListener();
		CreateIncentivizedAdListener();
		CreateBannerAdListener();
	}

	public static void InitializeWithAutomaticFetching( string heyzapPublisherID )
	{
		HeyzapAds.Start( heyzapPublisherID, 0 );
		
		CreateInterstitialAdListener();
		CreateIncentivizedAdListener();
		CreateBannerAdListener();
	}

	public static void ShowMediationTestSuite()
	{
		HeyzapAds.ShowMediationTestSuite();
	}
	
	/// <summary>
	/// Returns silently when ads are disabled, an ad is already cached or a fetch is outstanding;
	/// the flag stays set until the listener reports available or fetch_failed.
	/// </summary>
	public static void FetchInterstitialAdIfNeeded()
	{
		if( ! IsAdsEnabled ) return;

		if( IsInterstitialAdAvailable || _interstitialAdLoading ) return;

		_interstitialAdLoading = true;

		HZInterstitialAd.Fetch();
	}

	/// <summary>
	/// Reports failure through InterstitialAdShowFailed rather than a return value; when nothing is
	/// cached it also starts a fetch so a later call can succeed.
	/// </summary>
	public static void ShowInterstitialAdIfAvailable()
	{
		if( ! IsAdsEnabled )
		{
			OnInterstitialAdShowFailed();
			return;
		}

		if( ! IsInterstitialAdAvailable )
		{
			OnInterstitialAdShowFailed();
			FetchInterstitialAdIfNeeded();
			return;
		}

		HZInterstitialAd.Show();
	}



	/// <summary>
	/// Same guard as the interstitial fetch but without the ads-enabled check.
	/// </summary>
	public static void FetchIncentivizedAdIfNeeded()
	{
		if( IsIncentivizedAdAvailable || _incentivizedAdLoading ) return;

		_incentivizedAdLoading = true;

		HZIncentivizedAd.Fetch();
	}

	public static void ShowIncentivizedAdIfAvailable()
	{
		if( ! IsIncentivizedAdAvailable )
		{
			OnIncentivizedAdShowFailed();
			FetchIncentivizedAdIfNeeded();
			return;
		}

		// Cleared before showing so a result left over from an earlier ad cannot mark this one
		// completed.
		_incentivizedAdCompleted = false;

		HZIncentivizedAd.Show();
	}
	
	/// <summary>
	/// Returns when a banner is already up or a show is pending; the position is passed to the SDK
	/// as a string.
	/// </summary>
	public static void ShowBannerAdBottomIfNeeded()
	{
		if( ! IsAdsEnabled ) return;

		if( IsBannerShown || _bannerShowLoading ) return;
		
		_bannerShowLoading = true;

		HZBannerShowOptions bannerOptions = new HZBannerShowOptions();
		bannerOptions.Position = "bottom";
		HZBannerAd.ShowWithOptions( bannerOptions );
	}

	public static void ShowBannerAdTopIfNeeded()
	{
		if( IsBannerShown || _bannerShowLoading ) return;

		_bannerShowLoading = true;

		HZBannerShowOptions bannerOptions = new HZBannerShowOptions();
		bannerOptions.Position = "top";
		HZBannerAd.ShowWithOptions( bannerOptions );
	}

	/// <summary>
	/// Clearing both flags first lets the next show request go through.
	/// </summary>
	public static void DestroyBannerAd()
	{
		_bannerShowLoading = false;
		_isBannerShown = false;
		HZBannerAd.Destroy();
	}
	
	private static void CreateInterstitialAdListener()
	{
		// Each state is tested with its own if; known states map to one On* call, click does
		// nothing and unrecognised states are ignored.
		HZInterstitialAd.AdDisplayListener interstitialListener = delegate( string adState, string adTag )
		{
			if( adState.Equals( "show" ) )
			{
				OnInterstitialAdShown();
			}
			
			if( adState.Equals("hide" ) )
			{
				OnInterstitialAdClosed();
			}
			
			if( adState.Equals( "click" ) )
			{
				// Executed when ad is clicked.
			}
			
			if( adState.Equals( "failed" ) )
			{
				OnInterstitialAdShowFailed();
			}
			
			if( adState.Equals( "available" ) )
			{
				OnInterstitialAdFetched();
			}
			
			if( adState.Equals( "fetch_failed" ) )
			{
				OnInterstitialAdFetchFailed();
			}
			
			if( adState.Equals( "audio_starting" ) )
			{
				OnAdAudioStarted();
			}

			if( adState.Equals( "audio_finished" ) )
			{
				OnAdAudioEnded();
			}
		};
		
		HZInterstitialAd.SetDisplayListener( interstitialListener );
	}

	private static void CreateIncentivizedAdListener()
	{
		HZIncentivizedAd.AdDisplayListener incentivizedListener = delegate( string adState, string adTag )
		{
			if( adState.Equals( "show" ) )
			{
				OnIncentivizedAdShown();
			}
			
			if( adState.Equals( "hide" ) )
			{
				// A bug with the Unity SDK causes this method to be called
				// before the rewarded result callback has been called.
				// So, create an IncentivizedClosedHandler object which calls
				// OnIncentivizedAdClosed at the next frame.

				AdsHelper.IncentivizedClosedHandler.Create();
			}
			
			if( adState.Equals( "click" ) )
			{
				// Executed when ad is clicked.
			}
			
			if( adState.Equals( "failed" ) )
			{
				OnIncentivizedAdShowFailed();
			}
			
			if( adState.Equals( "available" ) )
			{
				OnIncentivizedAdFetched();
			}
			
			if( adState.Equals( "fetch_failed" ) )
			{
				OnIncentivizedAdFetchFailed();
			}
			
			if( adState.Equals( "audio_starting" ) )
			{
				OnAdAudioStarted();
			}
		
			if( adState.Equals( "audio_finished" ) )
			{
				OnAdAudioEnded();
			}

			// The result states only record the outcome; the completed or failed event is raised
			// later by OnIncentivizedAdClosed.
			if( adState.Equals( "incentivized_result_complete" ) )
			{
				_incentivizedAdCompleted = true;
			}

			if( adState.Equals( "incentivized_result_incomplete" ) )
			{
				_incentivizedAdCompleted = false;
			}
		};
		
		HZIncentivizedAd.SetDisplayListener( incentivizedListener );
	}

	private static void CreateBannerAdListener()
	{
		HZBannerAd.AdDisplayListener bannerListener = delegate( string adState, string adTag )
		{
			// OnBannerShown runs before the disabled check, so BannerShown fires even for a banner
			// that is destroyed right after.
			if( adState == "loaded" )
			{
				OnBannerShown();

				// Although the banner is hidden after this callback, a sliver of it is still shown.
				// Make an additional call to hide it right away.
				if( ! IsAdsEnabled )
				{
					DestroyBannerAd();
				}
			}
			
			if( adState == "error" )
			{
				OnBannerLoadFailed();
			}
			
			if( adState == "click" )
			{
				// executed when ad is clicked
			}
		};
		
		HZBannerAd.SetDisplayListener( bannerListener );
	}

	#region Event calling

	protected static void OnInterstitialAdShown()
	{
		if( InterstitialAdShown != null )
		{
			InterstitialAdShown();
		}
	}

	protected static void OnInterstitialAdShowFailed()
	{		
		if( InterstitialAdShowFailed != null )
		{
			InterstitialAdShowFailed();
		}
	}
	
	protected static void OnInterstitialAdClosed()
	{	
		if( InterstitialAdClosed != null )
		{
			InterstitialAdClosed();
		}
	}
	
	/// <summary>
	/// Clearing the flag lets FetchInterstitialAdIfNeeded issue another request.
	/// </summary>
	protected static void OnInterstitialAdFetched()
	{
		_interstitialAdLoading = false;
		
		if( InterstitialAdFetched != null )
		{
			InterstitialAdFetched();
		}
	}
	
	protected static void OnInterstitialAdFetchFailed()
	{
		_interstitialAdLoading = false;
		
		if( InterstitialAdFetchFailed != null )
		{
			InterstitialAdFetchFailed();
		}
	}

	protected static void OnIncentivizedAdShown()
	{
		if( IncentivizedAdShown != null )
		{
			IncentivizedAdShown();
		}
	}

	/// <summary>
	/// IncentivizedAdFailed fires before IncentivizedAdShowFailed, so listeners waiting only for
	/// the reward outcome also learn of a show failure.
	/// </summary>
	protected static void OnIncentivizedAdShowFailed()
	{	
		OnIncentivizedAdFailed();
		
		if( IncentivizedAdShowFailed != null )
		{
			IncentivizedAdShowFailed();
		}
	}

	/// <summary>
	/// Example: result_complete arrives, the ad hides, and two frames later this raises
	/// IncentivizedAdCompleted, resets the flag, then raises IncentivizedAdClosed; with no result
	/// it raises IncentivizedAdFailed instead.
	/// </summary>
	protected static void OnIncentivizedAdClosed()
	{	
		if( _incentivizedAdCompleted )
		{
			OnIncentivizedAdCompleted();
		}
		else
		{
			OnIncentivizedAdFailed();
		}

		_incentivizedAdCompleted = false;
		
		if( IncentivizedAdClosed != null )
		{
			IncentivizedAdClosed();
		}
	}

	protected static void OnIncentivizedAdFetched()
	{		
		_incentivizedAdLoading = false;
		
		if( IncentivizedAdFetched != null )
		{
			IncentivizedAdFetched();
		}
	}

	protected static void OnIncentivizedAdFetchFailed()
	{	
		_incentivizedAdLoading = false;
		
		if( IncentivizedAdFetchFailed != null )
		{
			IncentivizedAdFetchFailed();
		}
	}

	protected static void OnIncentivizedAdCompleted()
	{	
		if( IncentivizedAdCompleted != null )
		{
			IncentivizedAdCompleted();
		}
	}

	protected static void OnIncentivizedAdFailed()
	{	
		if( IncentivizedAdFailed != null )
		{
			IncentivizedAdFailed();
		}
	}

	/// <summary>
	/// Clears the pending flag and marks the banner shown before listeners run, so they see
	/// IsBannerShown as true.
	/// </summary>
	protected static void OnBannerShown()
	{
		_isBannerShown = true;
		_bannerShowLoading = false;
		
		if( BannerShown != null )
		{
			BannerShown();
		}
	}

	protected static void OnBannerLoadFailed()
	{
		_bannerShowLoading = false;
		
		if( BannerLoadFailed != null )
		{
			BannerLoadFailed();
		}
	}

	/// <summary>
	/// Example: a volume of 0.8 is cached and the listener muted to 0; OnAdAudioEnded restores 0.8.
	/// </summary>
	protected static void OnAdAudioStarted()
	{
		_cachedAudioListenerVolume = AudioListener.volume;
		AudioListener.volume = 0.0f;
		
		if( AdAudioStarted != null )
		{
			AdAudioStarted();
		}
	}

	protected static void OnAdAudioEnded()
	{
		AudioListener.volume = _cachedAudioListenerVolume;
		
		if( AdAudioEnded != null )
		{
			AdAudioEnded();
		}
	}

	protected static void OnAdsEnabled()
	{
		if( AdsEnabled != null )
		{
			AdsEnabled();
		}
	}

	protected static void OnAdsDisabled()
	{
		if( AdsDisabled != null )
		{
			AdsDisabled();
		}
	}

	#endregion
}
