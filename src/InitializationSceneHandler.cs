/*
 * Startup scene: counts app launches, applies the saved mute setting, and initializes
 * localization, ads with manual fetching and social sign-in. From the second launch on it shows an
 * interstitial when ads are enabled, then loads GameScene after two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class InitializationSceneHandler : MonoBehaviour
{
	void Awake()
	{
		// hack for bad iPhones...
		Application.targetFrameRate = 60;
		
		Globals.AppLaunchCount++;

		if (Globals.IsAudioMuted)
		{
			AudioListener.volume = 0;
		}
		else
		{
			AudioListener.volume = 1;
		}
		
		Localization.Initialize();
		
		if (AdsHelper.IsAdsEnabled)
		{
			if (Globals.AppLaunchCount > 1)
			{
				NorritroInterstitialAd.LoadAndShow("com.norritro.jumproom");
			}
		}

		AdsHelper.InitializeWithManualFetching("YOUR_ADS_APP_KEY");
        SimpleSocial.SignIn();
    }
    
    void Start()
    {
        StartCoroutine(DelayedStart());
    }
    
    IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("GameScene");
    }
}
