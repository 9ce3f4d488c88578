/*
 * Inert version created outside Android device builds: it never reports a loaded ad, and load and
 * show raise no events.
 */
using UnityEngine;

public class NorritroInterstitialAdDummy : NorritroInterstitialAd
{
	public NorritroInterstitialAdDummy() {}
	
	private void Awake()
	{
		Debug.Log("NorritroInterstitialAd (Unity): Dummy instance created.");
	}
	
	protected override bool GetIsLoaded()
	{
		return false;
	}
	
	protected override void DoLoad(string appID)
	{
	}
	
	protected override void DoShow()
	{
	}
}
