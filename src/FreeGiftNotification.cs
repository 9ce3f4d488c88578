/*
 * A claimable free-coin gift, ranked only while some unlockable character is still locked. Step
 * gives weight 10 for the first gift once more than 4 games have been played, and afterwards once
 * 120 minutes have passed since the stored claim time. A click credits coins from a table that
 * shrinks with each claim, saves the claim time and count in PlayerPrefs, and animates the
 * received label. Tweens are destroyed in OnDestroy, and the button is unregistered from the
 * parent MenuHandler there.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FreeGiftNotification : Notification
{
	const string TIME_RECEIVED_SAVE_KEY = "FRG-SKFRGTMERCVD1044757";
	const string AMOUNT_OF_TIMES_RECEIVED_SAVE_KEY = "FRG-AMTRCVDFRGFTM495";
	/// <summary>
	/// The delay is in minutes and is compared against TotalMinutes in Step.
	/// </summary>
	const double TIME_DELAY = 120;

	public AudioClip rewardAudioClip;
	public MenuButton Button;
	public GameObject GiftObject;
	public GameObject ReceivedObject;
	public UnityEngine.UI.Text ReceivedLabel;

	MenuHandler _menuHandler;
	CanvasGroup _canvasGroup;

	List<GoTween> _tweens = new List<GoTween>();

	/// <summary>
	/// Rewards per claim are 100, then 50, then 40, then 30 for every later claim, because the
	/// index is clamped to the last entry.
	/// </summary>
	int[] _rewardTable = { 100, 50, 40, 30 };

	public int AmountOfTimesReceived
	{
		get
		{
			return PlayerPrefs.GetInt(AMOUNT_OF_TIMES_RECEIVED_SAVE_KEY, 0);
		}
		set
		{
			PlayerPrefs.SetInt(AMOUNT_OF_TIMES_RECEIVED_SAVE_KEY, value);
		}
	}

	public string TimeReceived
	{
		get
		{
			// This holds the DateTime.ToBinary value written in ClickButton, stored as text.
			return PlayerPrefs.GetString(TIME_RECEIVED_SAVE_KEY, "0");
		}
		set
		{
			PlayerPrefs.SetString(TIME_RECEIVED_SAVE_KEY, value);
		}
	}

    public override void Step()
    {
		Weight = 0;
		var lockedCharactersWithUnlockTypes = Globals.CharacterSystem.GetLockedCharactersWithUnlockTypes(Character.UnlockType.Unlockable);
		if (lockedCharactersWithUnlockTypes.Count < 1)
		{
			return;
		}

		if (AmountOfTimesReceived < 1)
		{
			if (Globals.TotalGamesPlayed > 4)
			{
				Weight = 10;
			}
		}
		else
		{
			var timeReceived = TimeReceived;
			long t;
			// If the stored text does not parse as a long, the weight stays 0.
			if (long.TryParse(timeReceived, out t))
			{
				var currentTime = System.DateTime.Now;
				var timeReceivedDateTime = System.DateTime.FromBinary(t);

				if (currentTime.Subtract(timeReceivedDateTime).TotalMinutes >= TIME_DELAY)
				{
					Weight = 10;
				}
			}
		}

    }

	void Start()
	{
		GiftObject.SetActive(true);
		ReceivedObject.SetActive(false);

		_menuHandler = GetComponentInParent<MenuHandler>();
		if (_menuHandler != null)
		{
			_menuHandler.AddButton(Button);
		}

		_canvasGroup = GetComponent<CanvasGroup>();
		_canvasGroup.alpha = 0;

		var tween = Go.to(_canvasGroup, 0.4f, new GoTweenConfig().floatProp("alpha", 1f));
		_tweens.Add(tween);

		transform.localScale = Vector3.one * 0.9f;
		tween = Go.to(transform, 2, new GoTweenConfig().vector3Prop("localScale", Vector3.one).setEaseType(GoEaseType.ElasticOut));
		_tweens.Add(tween);

		Button.Click += ClickButton;
	}

	void ClickButton(MenuButton button)
	{
		Button.Click -= ClickButton;

		Button.Locked = true;
		GiftObject.SetActive(false);
		ReceivedObject.SetActive(true);

		Sound.CreateAndPlayOneShot(rewardAudioClip);

		// DateTime.Now.ToBinary keeps the local-time kind, so FromBinary in Step gives back a
		// local time comparable with DateTime.Now.
		TimeReceived = System.DateTime.Now.ToBinary().ToString();

		// The count is read before it is increased. With 0 earlier claims, index 0 gives 100; with
		// 5 claims, the clamp to 3 gives 30.
		int reward = _rewardTable[Mathf.Clamp(AmountOfTimesReceived, 0, _rewardTable.Length - 1)];

		Coins.Value += reward;

	    ReceivedLabel.text = "+" + reward;

		if (_menuHandler != null)
		{
			_menuHandler.ScreenFlash(Color.white, 1f, 0.5f);
		}

		AmountOfTimesReceived++;

	    // Existing tweens on the received object are cleared, then it shrinks from 1.2 back to 1
	    // over 1.5 seconds with an elastic ease.
	    Go.killAllTweensWithTarget(ReceivedObject.transform);
	    ReceivedObject.transform.localScale = Vector3.one * 1.2f;
	    var tween = Go.to(ReceivedObject.transform, 1.5f,
	        new GoTweenConfig().vector3Prop("localScale", Vector3.one).setEaseType(GoEaseType.ElasticOut));
	    _tweens.Add(tween);
    }

	void OnDestroy()
	{
		if (_menuHandler != null && Button != null)
		{
			_menuHandler.RemoveButton(Button);
		}

		foreach (var t in _tweens)
		{
			t.destroy();
		}
	}
}
