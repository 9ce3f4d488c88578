/*
 * Holds app-wide constants and share and ad counters in static fields. It also creates the
 * CharacterSystem lazily and keeps three settings persisted through PlayerPrefs.
 */
using UnityEngine;

public class Globals {
    public const string APP_HASHTAG = "#JumpRoom";

    public const string HEYZAP_PUBLISHER_ID = "YOUR_HEYZAP_PUBLISHER_ID";

    public const string FACEBOOK_PAGE_ID = "YOUR_FACEBOOK_PAGE_ID";
    public const string APP_URL = "https://play.google.com/store/apps/details?id=com.norritro.jumproom";

    public const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// Computed once, when the class is first used, from the platform's persistent data folder.
    /// </summary>
    public static string ImageSharePath = Application.persistentDataPath + "/screenshot.png";

    public static float PreviousScoreToHighScorePercentage = 0.0f;
    public static int ScoreToShare = 0;
    
    public static int InterstitialAdStepCount = 0;
    public static int ShowInterstitialAdOnStepCount = 5;

    private static CharacterSystem _characterSystem = null;
    /// <summary>
    /// Created on first access and filled from the "Characters" resources folder. A missing valid
    /// start character is only logged, and the instance is returned anyway.
    /// </summary>
    public static CharacterSystem CharacterSystem {
        get {
            if (_characterSystem == null) {
                _characterSystem = new CharacterSystem();
                _characterSystem.AddAllCharactersFromResources("Characters");

                if (!_characterSystem.HasValidStartCharacter) {
                    Debug.LogError("Character system does not have a valid start character.");
                }
            }

            return _characterSystem;   
        }
    }
    
    public static bool IsAudioMuted {
        // Any stored value above 0 counts as muted. The setter writes only 1 or 0, and nothing
        // stored reads as 0, i.e. unmuted.
        get { return PlayerPrefs.GetInt("GAMEMUTED", 0) > 0; }
        set { PlayerPrefs.SetInt("GAMEMUTED", value ? 1 : 0); }
    }

    public static int TotalGamesPlayed {
        get { return PlayerPrefs.GetInt("TOTALGAMESPLAYED", 0); }
        set { PlayerPrefs.SetInt("TOTALGAMESPLAYED", value); }
    }

    public static int AppLaunchCount {
        get { return PlayerPrefs.GetInt("APPLAUNCHCOUNT", 0); }
        set { PlayerPrefs.SetInt("APPLAUNCHCOUNT", value); }
    }
}
