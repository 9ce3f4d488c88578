using UnityEngine;

/// <summary>
/// The native Android implementation of the Simple Social API.
/// </summary>
public class SimpleSocialAndroid : SimpleSocial
{
	/// <summary>
	/// Static, so the class handle and init flag are shared by every instance.
	/// </summary>
	private static AndroidJavaClass javaSimpleSocialClass;
	private static bool initialized = false;

	public SimpleSocialAndroid() {}

	/// <summary>
	/// Passed to the Java share call as its third argument.
	/// </summary>
	private static string customShareImageAlbumName = "Norritro";

	private void CreateJavaClassIfNeeded()
	{
		if(javaSimpleSocialClass == null)
		{
			Debug.Log("SimpleSocial: Unity: Creating SimpleSocial java class.");
			javaSimpleSocialClass = 
				new AndroidJavaClass(
					"com.norritro.simplesocial.SimpleSocial");
		}
	}
	
	private void CallStaticJavaMethod(string methodName, params object[] args)
	{
		// Every call first makes sure the plugin has the current activity; only the first call
		// does real work.
		InitializeJavaObjectIfNeeded();
		
		CreateJavaClassIfNeeded();
		if(javaSimpleSocialClass != null)
			javaSimpleSocialClass.CallStatic(methodName, args);
	}

	/// <summary>
	/// This will initialize the plugin using the current activity.
	/// </summary>
	private void InitializeJavaObjectIfNeeded()
	{
		if(initialized)
			return;

		CreateJavaClassIfNeeded();

		AndroidJavaClass playerClass = 
			new AndroidJavaClass(
				"com.unity3d.player.UnityPlayer");
		
		AndroidJavaObject activity = 
			playerClass.GetStatic<AndroidJavaObject>(
				"currentActivity");
		
		javaSimpleSocialClass.CallStatic(
				"initialize",
				activity);

		// Set only after initialize returns. If the Java call throws, the flag stays false and the
		// next call tries again.
		initialized = true;
	}

	/// <summary>
	/// On Awake
	/// </summary>
	private void Awake()
	{
		Debug.Log("SimpleSocial for Android created.");
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is signed in.
	/// </summary>
	/// <value><c>true</c> if this instance is signed in; otherwise, <c>false</c>.</value>
	protected override bool GetIsSignedIn()
	{
		// Does not create or initialize the Java class. It reports false until some other call has
		// created it.
		if(javaSimpleSocialClass != null)
			return javaSimpleSocialClass.CallStatic<bool>("isSignedIn");

		return false;
	}
	
	/// <summary>
	/// Signs the user into their Google+ account.
	/// </summary>
	protected override void DoSignIn()
	{
		CallStaticJavaMethod("signIn");
	}

	/// <summary>
	/// Signs the user out of their Google+ account.
	/// </summary>
	protected override void DoSignOut()
	{
		CallStaticJavaMethod("signOut");
	}
	
	/// <summary>
	/// Shows the leaderboard.
	/// </summary>
	protected override void DoShowLeaderboardUI(string leaderboardID)
	{
		CallStaticJavaMethod("showLeaderboardUI", leaderboardID);
	}
	
	/// <summary>
	/// Submits the score.
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="leaderboardID">The leaderboard ID.</param>
	protected override void DoSubmitScore(long score, string leaderboardID)
	{
		// The score goes to Java as a long.
		CallStaticJavaMethod("submitScore", score, leaderboardID);
	}
	
	/// <summary>
	/// Shows the achievements.
	/// </summary>
	protected override void DoShowAchievementsUI()
	{
		CallStaticJavaMethod("showAchievementsUI");
	}
	
	/// <summary>
	/// Unlocks the achievement.
	/// </summary>
	/// <param name="achievementID">The achievement ID.</param>
	protected override void DoUnlockAchievement(string achievementID)
	{
		CallStaticJavaMethod("unlockAchievement", achievementID);
	}
	
	/// <summary>
	/// Shows a native social share sheet.
	/// </summary>
	/// <param name="imagePath">Image path.</param>
	/// <param name="message">Message.</param>
	protected override void DoShowShareDialog(string imagePath, string message)
	{
		CallStaticJavaMethod("showShareDialog", imagePath, message, SimpleSocialAndroid.customShareImageAlbumName);
	}
	
	/// <summary>
	/// Opens a native Twitter page.
	/// </summary>
	/// <param name="twitterPageName">The Twitter Page Name.</param>
	protected override void DoOpenTwitterPage(string twitterPageName)
	{
		CallStaticJavaMethod("openTwitterPage", twitterPageName);
		
		// Need a delay because we can't use methods running in another
		// thread to communicate with Unity.
		SendTwitterPageOpenedWithDelay(twitterPageName, 0.1f);
	}

	/// <summary>
	/// Opens a native Facebook page.
	/// </summary>
	/// <param name="facebookPageName">Facebook Page Name.</param>
	/// <param name="facebookPageID">Facebook Page ID.</param>
	protected override void DoOpenFacebookPage(string facebookPageName, string facebookPageID)
	{
		CallStaticJavaMethod("openFacebookPage", facebookPageName, facebookPageID);
		
		// Need a delay because we can't use methods running in another
		// thread to communicate with Unity.
		SendFacebookPageOpenedWithDelay(facebookPageName, 0.1f);
	}

	/// <summary>
	/// Disposes the shared Java class handle when this component is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		if(javaSimpleSocialClass != null)
		{
			javaSimpleSocialClass.Dispose();
			// A later component creates and initializes the class again.
			javaSimpleSocialClass = null;
			initialized = false;
		}
	}
}
