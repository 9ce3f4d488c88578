/*
 * Runs one round of the game scene and its menus. Awake sets up the UI and coin label, and Start
 * spawns the selected character hovering on sway components and may start the tutorial. A menu
 * click with no buttons down starts play from MainMenu or reloads the scene from GameOver. During
 * play the player's Jumped, PointScored and Killed events drive the score, theme, coins, the
 * alternating top and bottom points and the tutorial's time-scale pauses. A kill leads through
 * DelayedPreGameOver_Co, with an optional interstitial ad, to GameOver_Co, and PreDestroy must run
 * before a reload to drop static event handlers and tweens.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class GameHandler : MonoBehaviour
{
	private const string HIGHSCORE_SAVE_KEY = "HGHSCRSVKAMTSCR266";
	private const string TUTORIAL_COMPLETED_SAVE_KEY = "TUTORIALCOMPLETED";
	private const string ANALYTICS_PROGRESSION_KEY = "Normal";
		
	/// <summary>
	/// Static, so it survives the scene reload; Start clears it before starting the tutorial, so it
	/// applies to one load only.
	/// </summary>
	public static bool RunTutorialOnLoad = false;
	
	public AudioClip gameOverAudioClip = null;
	public AudioClip notificationAudioClip = null;
	public AudioClip restartAudioClip = null;
	public GameObject coinPrefab = null;
	public Camera mainCamera = null;
	public NotificationSystem notificationSystem = null;
	
	public ThemeHandler themeHandler = null;
	public MenuHandler menu = null;
	
	public CanvasGroup fullScreenColorCanvasGroup = null;
	public CanvasGroup mainMenuCanvasGroup = null;
	public CanvasGroup gameOverCanvasGroup = null;
	
	public CanvasGroup tutorialCanvasGroup = null;
	public CanvasGroup tutorialHandCanvasGroup = null;
	
	public Text gameOverScoreLabel = null;
	public Text gameOverBestScoreLabel = null;
	public Text CoinsLabel = null;
	
	public GameObject tutorialArrowObject = null;
	
	[HideInInspector]
	public State state;
	public Point topPoint = null;
	public Point bottomPoint = null;
	public SpikeWall topSpikes = null;
	public SpikeWall bottomSpikes = null;
	public Crusher crusher = null;
	public TextMesh scoreTextMesh = null;
	public GoTween scoreTextMeshTween = null;
	
	private bool _isTutorialRunning = false;
	
	private int _score;
	private Player _player;
	private Coin _currentCoin = null;
	private int _playerJumpCount = 0;
	private float _coinsMinSpawnChance = 0.25f;
	private float _coinsMaxSpawnChance = 0.5f;
	private float _coinSpawnChance = 0.5f;
	/// <summary>
	/// Active tutorial time-scale tween; Update starts a new pause only while this is null, and
	/// jumping or dying clears or replaces it.
	/// </summary>
	private GoTween _tutorialTimeScaleTween = null;

	#region Properties
	
	public Color BackgroundColor
	{
		get { return mainCamera.backgroundColor; }
		set
		{
			mainCamera.backgroundColor = value;
			scoreTextMesh.color = value;
		}
	}
	
	/// <summary>
	/// Gets or sets a value indicating whether the tutorial has been completed.
	/// </summary>
	public bool TutorialCompleted
	{
		get { return PlayerPrefs.GetInt(TUTORIAL_COMPLETED_SAVE_KEY, 0) > 0; }
		set { PlayerPrefs.SetInt(TUTORIAL_COMPLETED_SAVE_KEY, value ? 1 : 0); }
	}
	
	public int Score
	{
		get { return _score; }
		set
		{
			// Only a real change calls OnScoreChanged, so assigning the same value neither
			// restarts the pop animation nor raises ScoreChanged.
			if (_score != value)
			{
				_score = value;
				OnScoreChanged();
			}
		}
	}
	
	public int Highscore
	{
		get { return PlayerPrefs.GetInt(HIGHSCORE_SAVE_KEY, 0); }
		set { PlayerPrefs.SetInt(HIGHSCORE_SAVE_KEY, value); }
	}
	
	#endregion
	
	public void SetPlayer(Player player)
	{
		if (player == null)
			return;
		
		_player = player;
		_player.Jumped += PlayerJumped;
		_player.Killed += PlayerKilled;
		_player.PointScored += PlayerPointScored;
		
		// Outside Playing the character hovers: gravity and jumping are off, and sway components
		// bob it vertically and rock it about the Z axis until StartPlaying removes them.
		if (state != State.Playing)
		{
			_player.DisableGravity();
			_player.allowJump = false;
			
			PositionSway positionSway = _player.gameObject.AddComponent<PositionSway>();
			positionSway.maxDistance = new Vector3(0, 0.2f, 0);
			positionSway.startDirection = PositionSway.Direction.Default;
			
			RotationSway rotSway = _player.gameObject.AddComponent<RotationSway>();
			rotSway.startDirection = RotationSway.Direction.Random;
			rotSway.maxDistance = new Vector3(0, 0, 5);
			rotSway.speed = 2;
		}
	}
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Awake()
	{
		Localization.Initialize();
		IAPHandler.Initialize();
		
		// Time.timeScale is global and survives scene loads, so any value left by the previous
		// round is reset here.
		Time.timeScale = 1f;
		_score = 0;
		scoreTextMesh.text = "0";
		CoinsLabel.text = Utils.IntToStringWithThousandSeparator(Coins.Value);
		Coins.Changed += CoinsAmountChanged;
		
		menu.ClickedWithNoButtonsDown += ClickedMenuWithNoButtonsDown;
		
		menu.FadeCanvasGroup(mainMenuCanvasGroup, 1f, 0);
		menu.FadeCanvasGroup(gameOverCanvasGroup, 0f, 0);
		
		menu.FadeCanvasGroup(tutorialCanvasGroup, 0f, 0);
		tutorialArrowObject.SetActive(false);
		
		fullScreenColorCanvasGroup.alpha = 0.33f;
		fullScreenColorCanvasGroup.GetComponent<Image>().color = Color.white;
		menu.FadeCanvasGroup(fullScreenColorCanvasGroup, 0f, 0.4f);
	}
	
	void Start()
	{
		topPoint.StateChanged += PointStateChanged;
		bottomPoint.StateChanged += PointStateChanged;
		
		SpawnPlayer();
		
		crusher.locked = true;
		// Spikes start pushed outward (top up 0.8, bottom down 0.14); StartPlaying tweens them
		// back by the same relative amounts and GameOver_Co pushes them out again.
		topSpikes.transform.position += new Vector3(0, 0.8f, 0);
		bottomSpikes.transform.position += new Vector3(0, -0.14f, 0);
		
		// Both points stay hidden until DelayedEnableFirstPoint_Co activates the one on the side
		// opposite the player.
		topPoint.gameObject.SetActive(false);
		bottomPoint.gameObject.SetActive(false);
		
		// The tutorial runs when requested for this load or when it was never completed;
		// completion is stored only once a round scores more than 3.
		if (RunTutorialOnLoad || !TutorialCompleted)
		{
			RunTutorialOnLoad = false;
			TutorialStart();
		}
		
		// The coin chance falls as more single coins are collected and is clamped to 0.25..0.5: 0
		// collected gives 1.0, clamped to 0.5; 120 gives 0.4; 180 gives 0.1, raised to 0.25.
		_coinSpawnChance = Mathf.Clamp((200 - Coins.TotalSingleCoinsCollected) / 200f, _coinsMinSpawnChance, _coinsMaxSpawnChance);
		
		// With no locked unlockable characters left, -1 makes Random.value < chance impossible, so
		// coins never spawn and the counter is hidden.
		if (Globals.CharacterSystem.GetLockedCharactersWithUnlockTypes(Character.UnlockType.Unlockable).Count < 1)
		{
			_coinSpawnChance = -1f;
			CoinsLabel.gameObject.SetActive(false);
		}
		
		AdsHelper.FetchInterstitialAdIfNeeded();
		AdsHelper.FetchIncentivizedAdIfNeeded();
	}
	
	void SpawnPlayer()
	{
		Character character = Globals.CharacterSystem.SelectedCharacter;
		if (character.SaveKey == "CHARACTER-RANDOM")
		{
			character = Globals.CharacterSystem.GetRandomUnlockedCharacter();
		}
       
        GameObject playerObject = Globals.CharacterSystem.InstantiateCharacter(character).gameObject;
		playerObject.tag = "Player";
		Player player = playerObject.AddComponent<Player>();
		playerObject.transform.position = new Vector3(0, 0, -10);
        SetPlayer(player);
	}
	
	void TutorialStart()
	{
		_isTutorialRunning = true;
		
		menu.FadeCanvasGroup(mainMenuCanvasGroup, 0f, 0);
		menu.FadeCanvasGroup(tutorialCanvasGroup, 1f, 0);
		menu.FadeCanvasGroup(tutorialHandCanvasGroup, 1f, 0f);
		tutorialArrowObject.SetActive(false);
	}
	
	void FinishTutorial()
	{
		_isTutorialRunning = false;
		menu.FadeCanvasGroup(mainMenuCanvasGroup, 0f, 0);
		menu.FadeCanvasGroup(tutorialCanvasGroup, 0f, 0f);
		menu.FadeCanvasGroup(tutorialHandCanvasGroup, 0f, 0f);
		tutorialArrowObject.SetActive(false);
		crusher.locked = false;
	}
	
	void Update()
	{
		// Tutorial pause: while no time-scale tween is active and fewer than 4 jumps were made, a
		// player falling below y = -1.3 shows the hand and eases time to 0 until PlayerJumped
		// restores it.
		if (_isTutorialRunning && _tutorialTimeScaleTween == null)
		{
			if (_player != null)
			{
				if (_player.transform.position.y < -1.3f)
				{
					if (_player.velocity.y < 0 && _playerJumpCount < 4)
					{
						menu.FadeCanvasGroup(tutorialHandCanvasGroup, 1f, 0.1f);
						_tutorialTimeScaleTween = Go.to(
							this,
							0.1f,
							new GoTweenConfig()
								.addTweenProperty(new TimeScaleTweenProperty(0f)));
					}
				}
			}
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void StartPlaying()
	{
		state = State.Playing;

		if (_player != null)
		{
			// Sway components are removed immediately so they stop moving the transform before
			// gravity and the first jump take over.
			PositionSway pSway = _player.GetComponent<PositionSway>();
			if (pSway)
			{
				DestroyImmediate(pSway);
			}
			
			RotationSway rSway = _player.GetComponent<RotationSway>();
			if (rSway)
			{
				DestroyImmediate(rSway);
			}
			
			_player.EnableGravity();
			_player.allowJump = true;
			_player.Jump();
		}
		
		menu.Locked = true;
		menu.FadeCanvasGroup(mainMenuCanvasGroup, 0, 0.14f);
		
		Go.to(
			topSpikes.transform,
			1f,
			new GoTweenConfig()
				.vector3YProp("localPosition", -0.8f, true)
				.setEaseType(GoEaseType.SlowElasticOut));
		
		Go.to(
			bottomSpikes.transform,
			1f,
			new GoTweenConfig()
				.vector3YProp("localPosition", 0.14f, true)
				.setEaseType(GoEaseType.SlowElasticOut));
		
		// Outside the tutorial the first point appears after a delay; in the tutorial PlayerJumped
		// starts the same coroutine on the fourth jump.
		if (!_isTutorialRunning)
		{
			StartCoroutine(DelayedEnableFirstPoint_Co());
		}
		
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, ANALYTICS_PROGRESSION_KEY);
		
		StartCoroutine(LateStartPlaying_Co());
	}
	
	IEnumerator LateStartPlaying_Co()
	{
		// Waits until the end of the frame, then clears any tilt the removed rotation sway left on
		// the character.
		yield return new WaitForEndOfFrame();
        if (_player != null)
        {
            _player.transform.rotation = Quaternion.identity;
        }
	}
	
	IEnumerator DelayedEnableFirstPoint_Co()
	{
		float delay = 1.3f;
		if (_isTutorialRunning)
		{
			delay = 1.14f;
		}
		
		// Realtime wait, so the delay still elapses while a tutorial pause holds the time scale at
		// 0.
		yield return new WaitForSecondsRealtime(delay);
		
		if (!_isTutorialRunning)
		{
			if (_player != null && _player.alive)
			{
				crusher.locked = false;
			}
		}
		
		Vector3 tutorialEffectPosition = Vector3.zero;
		if (_player != null)
		{
			// The first point is placed opposite the player: at or below y = 0 the top point
			// becomes available, otherwise the bottom one.
			if (_player.transform.position.y <= 0)
			{
				topPoint.gameObject.SetActive(true);
				topPoint.CurrentState = Point.State.Available;
				tutorialEffectPosition = topPoint.transform.position;
			}
			else
			{
				bottomPoint.gameObject.SetActive(true);
				bottomPoint.CurrentState = Point.State.Available;
				tutorialEffectPosition = bottomPoint.transform.position;
			}
			
			if (_isTutorialRunning)
			{
				SimpleParticle simpleParticle = SimpleParticle.Create(tutorialEffectPosition + new Vector3(0, 0, 1f), 0.75f);
				Color ringColor = topPoint.Color;
				ringColor.a = 0.15f;
				simpleParticle.AddBehaviour(new RingExplosionParticleBehaviour(0, 1.5f, 0.3f, ringColor, topPoint.ringMesh.material));
				
				ShowTutorialArrow(tutorialEffectPosition);
			}
		}
	}
	
	void ShowTutorialArrow(Vector3 position)
	{
		if (_player == null || _player.alive == false)
		{
			return;
		}
		
		// The arrow sits at y = +3.2 or -3.2 on the side of the target point, and a negative Y
		// scale flips it when that point is below.
		int yMultiplier = position.y > 0 ? 1 : -1;
		
		Vector3 arrowPosition = new Vector3(0, 0, 5);
		arrowPosition.y = 3.2f * yMultiplier;
		tutorialArrowObject.transform.position = arrowPosition;
		tutorialArrowObject.transform.localScale = new Vector3(1, yMultiplier, 1);
		
		tutorialArrowObject.SetActive(true);
		
		
		if (_tutorialTimeScaleTween != null)
		{
			_tutorialTimeScaleTween.destroy();
		}
		
		// Eases time to 0 over 0.3 real seconds. When that finishes, time returns to 1 over one
		// second only if the player is above y = 1.5; otherwise it stays frozen until PlayerJumped
		// resets it.
		_tutorialTimeScaleTween = Go.to(
			this,
			0.3f,
			new GoTweenConfig()
				.addTweenProperty(new TimeScaleTweenProperty(0f))
				.setEaseType(GoEaseType.SineOut)
				.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
				.onComplete(t =>
				{
					if (_player != null)
					{
						if (_player.transform.position.y > 1.5f)
						{
							_tutorialTimeScaleTween = Go.to(
								this,
								1f,
								new GoTweenConfig()
									.addTweenProperty(new TimeScaleTweenProperty(1f))
									.setEaseType(GoEaseType.SineIn)
									.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
									.onComplete(t2 => _tutorialTimeScaleTween = null));
						}
					}
				}));
	}
	
	void ClickedMenuWithNoButtonsDown()
	{
		switch (state)
		{
			case State.MainMenu:				
				StartPlaying();
				break;
			
			case State.Playing:
				break;
			
			case State.GameOver:
				Sound.CreateAndPlayOneShot(0.66f, 1f, restartAudioClip);
				
				// PreDestroy runs before the load so the static Coins event and the menu no longer
				// call into this destroyed handler.
				PreDestroy();
				SceneManager.LoadScene("GameScene");
				break;
		}
	}
	
	void PlayerJumped(Player player)
	{
		_playerJumpCount++;
		if (_isTutorialRunning)
		{
			if (_playerJumpCount == 4)
			{
				StartCoroutine(DelayedEnableFirstPoint_Co());
			}
		}
		
		// Any jump during the tutorial hides the hand and ends a pause at once, setting the time
		// scale back to 1.
		if (_isTutorialRunning)
		{
			menu.FadeCanvasGroup(tutorialHandCanvasGroup, 0f, 0.1f);
			
			if (_tutorialTimeScaleTween != null)
			{
				_tutorialTimeScaleTween.destroy();
			}
			_tutorialTimeScaleTween = null;
			Time.timeScale = 1f;
		}
	}
	
	IEnumerator SpawnCoin_Co(float delay)
	{
		if (_currentCoin != null)
		{
			yield break;
		}
		
		yield return new WaitForSeconds(delay);
		
		// The coin spawns 2.8 units from the centre on the side away from the player: a player
		// above y = 0 puts it at y = -2.8.
		float y = 2.8f;
		if (_player != null)
		{
			if (_player.transform.position.y > 0)
			{
				y *= -1;
			}
		}
		
		_currentCoin = Instantiate(coinPrefab).GetComponent<Coin>();
		_currentCoin.transform.position = new Vector3(0, y, 0);
		_currentCoin.Collected += CoinCollected;
	}
	
	void CoinCollected(Coin coin)
	{
		_currentCoin.Collected -= CoinCollected;
		_currentCoin = null;
		Coins.TotalSingleCoinsCollected++;
	}
	
	void CoinsAmountChanged()
	{
		if (CoinsLabel != null)
		{
			CoinsLabel.text = Utils.IntToStringWithThousandSeparator(Coins.Value);
		}
	}

	void PointStateChanged(Point point)
	{
		// Points alternate: when one becomes Disabled the other becomes Available, and during the
		// tutorial an arrow points at it while the score is below 2.
		if (point.CurrentState == Point.State.Disabled)
		{
			if (point == topPoint)
			{
                bottomPoint.CurrentState = Point.State.Available;
                if (_isTutorialRunning)
                {
                    if (_score < 2)
                    {
                        ShowTutorialArrow(bottomPoint.transform.position);
                    }
                }
			}
			else
			{
				topPoint.CurrentState = Point.State.Available;
				if (_isTutorialRunning)
				{
                    if (_score < 2)
                    {
                        ShowTutorialArrow(topPoint.transform.position);
                    }
				}
			}
		}
	}
	
	IEnumerator ShowInterstitialAdDelayed_Co(float delayInSeconds)
	{
		yield return new WaitForSeconds(delayInSeconds);
		AdsHelper.ShowInterstitialAdIfAvailable();
	}
	
	IEnumerator DelayedPreGameOver_Co(float delay)
	{
		// Realtime wait so the delay passes even with time frozen; the time scale is then restored
		// and the state becomes GameOver, so the next click restarts.
		yield return new WaitForSecondsRealtime(delay);
		
		Time.timeScale = 1f;
		state = State.GameOver;
		
		Globals.TotalGamesPlayed++;
		
		// Interstitial steps count only after 6 games: the 7th game gives step 1, and an ad is
		// attempted once the step reaches the configured threshold.
		if (Globals.TotalGamesPlayed > 6)
		{
			Globals.InterstitialAdStepCount++;
		}
		
		if (AdsHelper.IsAdsEnabled && Globals.InterstitialAdStepCount >= Globals.ShowInterstitialAdOnStepCount && AdsHelper.IsInterstitialAdAvailable)
		{
			System.Action interstitialAdClosed = null;
			System.Action interstitialAdShowFailed = null;
			
			// Both callbacks remove both handlers, so only the first outcome of this ad runs
			// GameOver_Co; only a closed ad resets the step count.
			interstitialAdClosed = delegate()
			{
				Globals.InterstitialAdStepCount = 0;
				AdsHelper.InterstitialAdClosed -= interstitialAdClosed;
				AdsHelper.InterstitialAdShowFailed -= interstitialAdShowFailed;
				Debug.Log("Interstitial ad closed");
				
				StartCoroutine(GameOver_Co());
			};
			AdsHelper.InterstitialAdClosed += interstitialAdClosed;
			
			interstitialAdShowFailed = delegate()
			{
				AdsHelper.InterstitialAdClosed -= interstitialAdClosed;
				AdsHelper.InterstitialAdShowFailed -= interstitialAdShowFailed;
				Debug.Log("Interstitial ad failed to show");
				
				StartCoroutine(GameOver_Co());
			};
			AdsHelper.InterstitialAdShowFailed += interstitialAdShowFailed;
			
			StartCoroutine(ShowInterstitialAdDelayed_Co(0.2f));
		}
		else
		{
			StartCoroutine(GameOver_Co());
		}
	}

	IEnumerator GameOver_Co()
	{
		fullScreenColorCanvasGroup.GetComponent<Image>().color = Color.white;
		menu.FadeCanvasGroup(fullScreenColorCanvasGroup, 0.85f, 0.2f);

		Notification notification = null;
		// Notifications are picked only once the tutorial is completed, and one is instantiated
		// only if the most important notification has positive weight.
		if (TutorialCompleted)
		{
			notificationSystem.Step();
			Notification mostImportantNotification = notificationSystem.MostImportantNotification;
			if (mostImportantNotification != null && mostImportantNotification.Weight > 0)
			{
				notification = notificationSystem.InstantiateNotification(mostImportantNotification, notificationSystem.NotificationUiParent);
			}
		}
		
		// A weight of 5 or more plays the notification sound instead of the game-over sound and
		// delays the results panel by one second.
		if (notification != null && notification.Weight >= 5)
		{
			Sound.CreateAndPlayOneShot(notificationAudioClip);
		}
		else
		{
			Sound.CreateAndPlayOneShot(0.66f, 1f, gameOverAudioClip);
		}

		Go.to(CoinsLabel, 0.2f, new GoTweenConfig().colorProp("color", new Color(0.31f, 0.31f, 0.31f, 1f)));

		Go.to(topSpikes.transform, 1f,
			new GoTweenConfig()
				.vector3YProp("localPosition", 0.8f, true)
				.setEaseType(GoEaseType.SlowElasticOut));
		
		Go.to(bottomSpikes.transform, 1f,
			new GoTweenConfig()
				.vector3YProp("localPosition", -0.14f, true)
				.setEaseType(GoEaseType.SlowElasticOut));
		
		if (notification != null && notification.Weight >= 5)
		{
			yield return new WaitForSeconds(1f);
		}
		
		menu.Locked = false;
		menu.FadeCanvasGroup(gameOverCanvasGroup, 1f, 0.2f);
		gameOverScoreLabel.text = _score.ToString();
		
		// Highscore was already updated in PlayerKilled, so the best score shown includes this
		// round.
		string bestScoreText = Localization.GetString("best").Replace("%HIGHSCORE%", Highscore.ToString());
		gameOverBestScoreLabel.text = bestScoreText;

		AdsHelper.ShowBannerAdBottomIfNeeded();
	}
	
	void PlayerKilled(Player player)
	{
		_player.Killed -= PlayerKilled;
		_player.PointScored -= PlayerPointScored;
		_player.Jumped -= PlayerJumped;
		_player = null;
		
		Globals.ScoreToShare = _score;
		// Ratio to the previous best, taken before the highscore update; with a stored best of 0
		// the float division gives infinity, or NaN for a score of 0.
		Globals.PreviousScoreToHighScorePercentage = (float)_score / Highscore;
		
		if (_score > Highscore)
		{
			Highscore = _score;
		}

		SimpleSocial.SubmitScore(_score, Globals.LEADERBOARD_ID);

		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, ANALYTICS_PROGRESSION_KEY, _score);

		crusher.locked = true;

		// A round scoring more than 3 marks the tutorial completed, so it no longer runs
		// automatically.
		if (Score > 3)
		{
			TutorialCompleted = true;
		}
		
		if (_tutorialTimeScaleTween != null)
		{
			_tutorialTimeScaleTween.destroy();
			_tutorialTimeScaleTween = Go.to(
				this,
				0.1f,
				new GoTweenConfig()
					.addTweenProperty(new TimeScaleTweenProperty(1f)));
		}

        StartCoroutine(DelayedScreenshot_Co());
		StartCoroutine(DelayedPreGameOver_Co(1f));
	}

	IEnumerator DelayedScreenshot_Co()
	{
		yield return new WaitForSeconds(0.4f);
		Screenshot.Capture(Screen.width, Screen.height, Camera.main);
	}
	
	void PlayerPointScored()
	{
		Score++;
		// The theme changes every 5 points: scores 0-4 give index 0 and scores 5-9 give index 1.
		themeHandler.ThemeIndex = Score / 5;
		
		// The first point scored activates the other point so both alternate from then on; the
		// third point ends the tutorial and unlocks the crusher.
		if (Score == 1)
		{
			if (topPoint.gameObject.activeSelf)
			{
				bottomPoint.gameObject.SetActive(true);
			}
			else
			{
				topPoint.gameObject.SetActive(true);
			}
		}
		else if (Score == 3)
		{
			FinishTutorial();
		}
		
		if (_currentCoin == null)
		{
			// No coins spawn during the tutorial; otherwise one spawns 0.2 s later with
			// probability _coinSpawnChance.
			if (!_isTutorialRunning && Random.value < _coinSpawnChance)
			{
				StartCoroutine(SpawnCoin_Co(0.2f));
			}
		}
		
		if (_isTutorialRunning)
		{
			tutorialArrowObject.SetActive(false);
		}
    }
    
    #region Events

    public event System.Action<int> ScoreChanged;
    
    void OnScoreChanged()
	{
		if (scoreTextMesh != null)
		{
			// The previous pop is cancelled so each change restarts it at scale 1.1, easing back
			// to 1 over one second.
			if (scoreTextMeshTween != null)
			{
				scoreTextMeshTween.destroy();
			}

			scoreTextMesh.text = _score.ToString();
			scoreTextMesh.transform.localScale = Vector3.one * 1.1f;
			scoreTextMeshTween = Go.to(
				scoreTextMesh.transform,
				1f,
				new GoTweenConfig()
					.vector3Prop("localScale", Vector3.one)
					.setEaseType(GoEaseType.ElasticOut));
		}
		
        if (ScoreChanged != null)
        {
            ScoreChanged(_score);
        }
    }
	
	#endregion
    
	void PreDestroy()
	{
        // Detaches from the menu, the static Coins event and player events, and kills this
        // handler's tweens, so none of them call into it after the scene reload.
        if(menu != null)
        {
            menu.ClickedWithNoButtonsDown -= ClickedMenuWithNoButtonsDown;
        }
        
        
        Coins.Changed -= CoinsAmountChanged;
        
        if (scoreTextMeshTween != null)
        {
            scoreTextMeshTween.destroy();
        }
        
        if (_tutorialTimeScaleTween != null)
        {
            _tutorialTimeScaleTween.destroy();
        }
        
        Go.killAllTweensWithTarget(this);
        
        if (CoinsLabel != null)
        {
            Go.killAllTweensWithTarget(CoinsLabel);
        }
        
		if (_player != null)
		{
			_player.Jumped -= PlayerJumped;
			_player.Killed -= PlayerKilled;
			_player.PointScored -= PlayerPointScored;
		}
	}
	
	void OnDestroy()
	{
	}
	
    public enum State
    {
        MainMenu,
        Playing,
        GameOver,
    }
}
