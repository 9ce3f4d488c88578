using UnityEngine;

/// <summary>
/// Dummy android social.
/// Used as a placeholder for building on platforms that do not yet have support
/// for this service.
/// </summary>
public class SimpleSocialDummy : SimpleSocial
{
	public SimpleSocialDummy() {}

	/// <summary>
	/// On awake
	/// </summary>
	private void Awake()
	{
		Debug.Log("SimpleSocial Dummy created.");
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is signed in.
	/// </summary>
	/// <value><c>true</c> if this instance is signed in; otherwise, <c>false</c>.</value>
	protected override bool GetIsSignedIn()
	{
		return false;
	}
	
	/// <summary>
	/// Signs the user into their Google+ account.
	/// </summary>
	protected override void DoSignIn()
	{
		// Sign-in always fails here, so SignedIn never fires and PlayerID is never set.
		OnSignInFailed(string.Empty);
	}

	/// <summary>
	/// Signs the user out of their Google+ account.
	/// </summary>
	protected override void DoSignOut()
	{
		// Sign-out always succeeds and clears PlayerID.
		OnSignedOut(string.Empty);
	}
	
	/// <summary>
	/// Shows the leaderboard.
	/// </summary>
	protected override void DoShowLeaderboardUI(string leaderboardID)
	{
		// We DONT want to simulate a failure here.
	}
	
	/// <summary>
	/// Submits the score.
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="leaderboardID">The leaderboard ID.</param>
	protected override void DoSubmitScore(long score, string leaderboardID)
	{
		// Built in the "score;leaderboardID" form ParseFromString reads back, e.g. 1500 and "lb"
		// give "1500;lb".
		OnSubmitScoreFailed(score + ";" + leaderboardID);
	}
	
	/// <summary>
	/// Shows the achievements.
	/// </summary>
	protected override void DoShowAchievementsUI()
	{
		// We DONT want to simulate a failure here.
	}
	
	/// <summary>
	/// Unlocks the achievement.
	/// </summary>
	/// <param name="achievementID">The achievement ID.</param>
	protected override void DoUnlockAchievement(string achievementID)
	{
		OnUnlockAchievementFailed(achievementID);
	}
	
	/// <summary>
	/// Shows a native social share sheet with custom text and an image.
	/// </summary>
	/// <param name="imagePath">Image path.</param>
	/// <param name="message">Message.</param>
	protected override void DoShowShareDialog(string imagePath, string message)
	{
		// "false" parses to false, so ShareDialogClosed receives false.
		OnShareDialogClosed("false");
	}
	
	/// <summary>
	/// Opens a native Twitter page.
	/// </summary>
	/// <param name="twitterPageName">The Twitter Page Name.</param>
	protected override void DoOpenTwitterPage(string twitterPageName)
	{
		// Opens the page in a browser. The opened event still fires after 0.1 s whatever the
		// outcome.
		Application.OpenURL("http://www.twitter.com/" + twitterPageName);

		SendTwitterPageOpenedWithDelay(twitterPageName, 0.1f);
	}

	/// <summary>
	/// Opens a native Facebook page.
	/// </summary>
	/// <param name="facebookPageName">Facebook Page Name.</param>
	/// <param name="facebookPageID">Facebook Page ID.</param>
	protected override void DoOpenFacebookPage(string facebookPageName, string facebookPageID)
	{
		Application.OpenURL("http://www.facebook.com/" + facebookPageName);
		
		SendFacebookPageOpenedWithDelay(facebookPageName, 0.1f);
	}
}
