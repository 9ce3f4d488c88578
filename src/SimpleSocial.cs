using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Static front over one platform component, always SimpleSocialAndroid, created on first access.
/// That component reports results through the protected On* methods, which raise the static events.
/// </summary>
public abstract class SimpleSocial : MonoBehaviour
{
	private static SimpleSocial _instance;
	/// <summary>
	/// Null until the first sign-in; empty after sign-out.
	/// </summary>
	private static string _playerID;

	/// <summary>
	/// Gets a value indicating whether this instance is signed in.
	/// </summary>
	/// <value><c>true</c> if this instance is signed in; otherwise, <c>false</c>.</value>
	protected abstract bool GetIsSignedIn();

	/// <summary>
	/// Signs the user into their service account.
	/// </summary>
	protected abstract void DoSignIn();

	/// <summary>
	/// Signs the user out of their service account.
	/// </summary>
	protected abstract void DoSignOut();
	
	/// <summary>
	/// Shows the leaderboard.
	/// </summary>
	protected abstract void DoShowLeaderboardUI(string leaderboardID);
	
	/// <summary>
	/// Submits the score.
	/// </summary>
	protected abstract void DoSubmitScore(long score, string leaderboardID);
	
	/// <summary>
	/// Shows the achievements.
	/// </summary>
	protected abstract void DoShowAchievementsUI();
	
	/// <summary>
	/// Unlocks the achievement.
	/// </summary>
	protected abstract void DoUnlockAchievement(string achievementID);
	
	/// <summary>
	/// Shows a native social share sheet.
	/// </summary>
	protected abstract void DoShowShareDialog(string imagePath, string message);
	
	/// <summary>
	/// Opens a native Twitter page.
	/// </summary>
	/// <param name="twitterPageName">The Twitter Page Name.</param>
	protected abstract void DoOpenTwitterPage(string twitterPageName);
	
	/// <summary>
	/// Opens a native Facebook page.
	/// </summary>
	protected abstract void DoOpenFacebookPage(string facebookPageName, string facebookPageID);

	public static event Action SignedIn;
	public static event Action SignInFailed;
	public static event Action SignedOut;
	
	public static event Action<long, string> ScoreSubmitted;
	public static event Action<long, string> SubmitScoreFailed;
	
	public static event Action<string> AchievementUnlocked;
	public static event Action<string> UnlockAchievementFailed;
	
	public static event Action<bool> ShareDialogClosed;
	
	public static event Action<string> TwitterPageOpened;
	
	public static event Action<string> FacebookPageOpened;

	/// <summary>
	/// Returns the singleton instance.
	/// </summary>
	public static SimpleSocial Instance
	{
		get
		{
			CreatePlatformSpecificInstanceIfNeeded();
			return _instance;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is signed in.
	/// </summary>
	/// <value><c>true</c> if this instance is signed in; otherwise, <c>false</c>.</value>
	public static bool IsSignedIn
	{
		// Reading this creates the platform instance if it does not exist yet.
		get { return Instance.GetIsSignedIn(); }
	}

	/// <summary>
	/// Gets the player ID.
	/// </summary>
	public static string PlayerID
	{
		get { return _playerID; }
	}

	protected SimpleSocial() {}

	/// <summary>
	/// Signs the user into their service account.
	/// </summary>
	public static void SignIn()
	{
		Instance.DoSignIn();
	}

	/// <summary>
	/// Signs the user out of their service account.
	/// </summary>
	public static void SignOut()
	{
		Instance.DoSignOut();
	}
	
	/// <summary>
	/// Shows the leaderboard.
	/// </summary>
	public static void ShowLeaderboardUI(string leaderboardID)
	{
		Instance.DoShowLeaderboardUI(leaderboardID);
	}
	
	/// <summary>
	/// Submits the score.
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="leaderboardID">The leaderboard ID.</param>
	public static void SubmitScore(long score, string leaderboardID)
	{
		Instance.DoSubmitScore(score, leaderboardID);
	}
	
	/// <summary>
	/// Shows the achievements.
	/// </summary>
	public static void ShowAchievementsUI()
	{
		Instance.DoShowAchievementsUI();
	}
	
	/// <summary>
	/// Unlocks the achievement.
	/// </summary>
	/// <param name="achievementID">The achievement ID.</param>
	public static void UnlockAchievement(string achievementID)
	{
		Instance.DoUnlockAchievement(achievementID);
	}

	/// <summary>
	/// Shows a native social share sheet.
	/// </summary>
	/// <param name="imagePath">Image path.</param>
	/// <param name="message">Message.</param>
	public static void ShowShareDialog(string imagePath, string message)
	{
		Instance.DoShowShareDialog(imagePath, message);
	}

	/// <summary>
	/// Shows a share sheet with an optional delay.
	/// </summary>
	/// <param name="imagePath">Image path.</param>
	/// <param name="message">Message.</param>
	/// <param name="delayInSeconds">Delay in seconds.</param>
	public static void ShowShareDialogWithDelay(
		string imagePath,
		string message,
		float delayInSeconds)
	{
		// The coroutine runs on the singleton component, so it stops if that GameObject is
		// destroyed or deactivated before the delay ends.
		Instance.StartCoroutine(Instance.RunActionWithDelayCoroutine(
			() => { ShowShareDialog(imagePath, message); },
			delayInSeconds));
	}

	/// <summary>
	/// Opens a native Twitter page.
	/// </summary>
	/// <param name="twitterPageName">The Twitter Page Name.</param>
	public static void OpenTwitterPage(string twitterPageName)
	{
		Instance.DoOpenTwitterPage(twitterPageName);
	}

	/// <summary>
	/// Opens a native Facebook page.
	/// </summary>
	public static void OpenFacebookPage(string facebookPageName, string facebookPageID)
	{
		Instance.DoOpenFacebookPage(facebookPageName, facebookPageID);
	}

	/// <summary>
	/// Creates an instance of the platform specific daughter class if needed.
	/// </summary>
	private static void CreatePlatformSpecificInstanceIfNeeded()
	{
		if(_instance != null)
			return;

		// Create the gameobject
		var gameObject = new GameObject("SimpleSocial");
		// Keeps the component across scene loads so delayed coroutines and callbacks survive.
		DontDestroyOnLoad(gameObject);
		
		// Add the platform specific daughter class
#if UNITY_ANDROID && !UNITY_EDITOR
		_instance = gameObject.AddComponent<SimpleSocialAndroid>();
#else
		_instance = gameObject.AddComponent<SimpleSocialDummy>();
#endif
	}

	/// <summary>
	/// Run an action after a delay.
	/// </summary>
	/// <returns>The with delay coroutine.</returns>
	/// <param name="action">Action.</param>
	/// <param name="delayInSeconds">Delay in seconds.</param>
	protected IEnumerator RunActionWithDelayCoroutine(Action action, float delayInSeconds)
	{
		// WaitForSeconds uses scaled time. With Time.timeScale at 0 the action never runs.
		yield return new WaitForSeconds(delayInSeconds);
		
		action();
	}

	/// <summary>
	/// When the user has signed in.
	/// </summary>
	/// <param name="playerID">Player ID.</param>
	protected virtual void OnSignedIn(string playerID)
	{
		// Stored before the event so handlers can read PlayerID.
		_playerID = playerID;

		if(SignedIn != null) SignedIn();
	}
	
	/// <summary>
	/// When signing in failed.
	/// </summary>
	/// <param name="message">A message.</param>
	protected virtual void OnSignInFailed(string message)
	{
		if(SignInFailed != null) SignInFailed();
	}
	
	/// <summary>
	/// When the user has signed out.
	/// </summary>
	/// <param name="message">A message.</param>
	protected virtual void OnSignedOut(string message)
	{
		// Cleared before SignedOut handlers run.
		_playerID = string.Empty;

		if(SignedOut != null) SignedOut();
	}

	protected virtual void OnScoreSubmitted(string message)
	{
		// Expects "score;leaderboardID"; see ParseFromString for edge cases.
		ScoreWithLeaderboardID scoreWithLeaderboardID = ScoreWithLeaderboardID.ParseFromString(message);

		if(ScoreSubmitted != null) ScoreSubmitted(scoreWithLeaderboardID.score, scoreWithLeaderboardID.leaderboardID);
	}

	protected virtual void OnSubmitScoreFailed(string message)
	{
		ScoreWithLeaderboardID scoreWithLeaderboardID = ScoreWithLeaderboardID.ParseFromString(message);
		
		if(SubmitScoreFailed != null) SubmitScoreFailed(scoreWithLeaderboardID.score, scoreWithLeaderboardID.leaderboardID);
	}
	
	protected virtual void OnAchievementUnlocked(string achievementID)
	{
		if(AchievementUnlocked != null) AchievementUnlocked(achievementID);
	}
	
	protected virtual void OnUnlockAchievementFailed(string achievementID)
	{
		if(UnlockAchievementFailed != null) UnlockAchievementFailed(achievementID);
	}

	protected virtual void OnShareDialogClosed(string message)
	{
		bool successful = false;
		// Only "true" or "false" in any case parse. Anything else, including an empty string,
		// yields false.
		bool.TryParse(message, out successful);

		if(ShareDialogClosed != null) ShareDialogClosed(successful);
	}

	protected virtual void OnTwitterPageOpened(string twitterPageName)
	{
		if(TwitterPageOpened != null) TwitterPageOpened(twitterPageName);
	}

	protected virtual void SendTwitterPageOpenedWithDelay(string twitterPageName, float delayInSeconds)
	{
		// The event is raised later from a coroutine on this component rather than inside the call
		// itself.
		StartCoroutine(RunActionWithDelayCoroutine(() => { OnTwitterPageOpened(twitterPageName);}, delayInSeconds));
	}

	protected virtual void OnFacebookPageOpened(string facebookPageName)
	{
		if(FacebookPageOpened != null) FacebookPageOpened(facebookPageName);
	}

	protected virtual void SendFacebookPageOpenedWithDelay(string facebookPageName, float delayInSeconds)
	{
		StartCoroutine(RunActionWithDelayCoroutine(() => { OnFacebookPageOpened(facebookPageName);}, delayInSeconds));
	}

	/// <summary>
	/// For wrapping the score and the leaderboard ID in one parameter.
	/// </summary>
	protected struct ScoreWithLeaderboardID
	{
		public long score;
		public string leaderboardID;

		public ScoreWithLeaderboardID(long score, string leaderboardID)
		{
			this.score = score;
			this.leaderboardID = leaderboardID;
		}

		/// <summary>
		/// "1500;lb" gives 1500 and "lb". Fewer than two parts gives 0 and an empty ID. A
		/// non-numeric score leaves 0 but keeps the ID. Parts after the second are ignored, so an
		/// ID containing ';' is cut short.
		/// </summary>
		public static ScoreWithLeaderboardID ParseFromString(string scoreWithLeaderboardID)
		{
			// A null message throws here.
			string[] parameters = scoreWithLeaderboardID.Split(';');
			
			if(parameters.Length < 2)
				return new ScoreWithLeaderboardID(0L, string.Empty);
			
			ScoreWithLeaderboardID result = new ScoreWithLeaderboardID(0L, string.Empty);
			long.TryParse(parameters[0], out result.score);
			result.leaderboardID = parameters[1];
			
			return result;
		}
	}
}
