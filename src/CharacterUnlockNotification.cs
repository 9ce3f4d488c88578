/*
 * A menu notification that, when clicked, spends 100 coins to unlock a random locked unlockable
 * character, selects it and shows it in front of the main camera. Step sets Weight to 20 only
 * while the player has at least 100 coins and some unlockable character is still locked, and
 * NotificationSystem ranks it by that weight. Start shows the button, title and price, registers
 * the button with a parent MenuHandler, and fades and scales the panel in. The click handler runs
 * once, because it unsubscribes itself and locks the button. Every tween started here is kept in
 * _tweens and destroyed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CharacterUnlockNotification : Notification
{
	const string ANALYTICS_CHARACTER_UNLOCK_KEY = "Character Unlocks";

	public AudioClip rewardAudioClip;
	public MenuButton Button;
	public UnityEngine.UI.Text NameLabel;
	public GameObject TitleGameObject;
	public GameObject PriceGameObject;

	MenuHandler _menuHandler;
	CanvasGroup _canvasGroup;

	List<GoTween> _tweens = new List<GoTween>();

	public override void Step()
	{
		var lockedCharactersWithUnlockTypes = Globals.CharacterSystem.GetLockedCharactersWithUnlockTypes(Character.UnlockType.Unlockable);

	    // The 100-coin threshold matches the amount deducted in ClickButton, so 99 coins, or no
	    // locked unlockable characters, gives weight 0.
	    if(Coins.Value >= 100 && lockedCharactersWithUnlockTypes.Count > 0)
	    {
	        Weight = 20;
	    }
	    else
	    {
	        Weight = 0;
	    }
	}

	void Start()
	{
		Button.gameObject.SetActive(true);
		TitleGameObject.SetActive(true);
		PriceGameObject.SetActive(true);
		NameLabel.gameObject.SetActive(false);

		_menuHandler = GetComponentInParent<MenuHandler>();
		if (_menuHandler != null)
		{
			_menuHandler.AddButton(Button);
		}

		_canvasGroup = GetComponent<CanvasGroup>();
		_canvasGroup.alpha = 0;

		// Alpha fades from 0 to 1 over 0.4 seconds while the next tween grows the scale from 0.9
		// to 1 over 2 seconds with an elastic ease.
		var tween = Go.to(_canvasGroup, 0.4f, new GoTweenConfig().floatProp("alpha", 1f));
		_tweens.Add(tween);

		transform.localScale = Vector3.one * 0.9f;
		tween = Go.to(transform, 2, new GoTweenConfig().vector3Prop("localScale", Vector3.one).setEaseType(GoEaseType.ElasticOut));
		_tweens.Add(tween);

		Button.Click += ClickButton;
	}

	void ClickButton(MenuButton button)
	{
		// Unsubscribing and locking the button keeps a second tap from unlocking another character
		// and charging coins again.
		Button.Click -= ClickButton;

		Button.Locked = true;
		Button.gameObject.SetActive(false);
		TitleGameObject.SetActive(false);
		PriceGameObject.SetActive(false);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(ANALYTICS_CHARACTER_UNLOCK_KEY, 1f);

		Sound.CreateAndPlayOneShot(rewardAudioClip);

		// The list is queried again because Step keeps none. When it is empty the button stays
		// hidden, but no character is unlocked and no coins are taken.
		var lockedCharactersWithUnlockTypes = Globals.CharacterSystem.GetLockedCharactersWithUnlockTypes(Character.UnlockType.Unlockable);

		if (lockedCharactersWithUnlockTypes.Count > 0)
		{
			// Random.Range with int arguments excludes the upper bound, so with 3 locked
			// characters the index is 0, 1 or 2.
			var character = lockedCharactersWithUnlockTypes[Random.Range(0, lockedCharactersWithUnlockTypes.Count)];
			character.Unlock();
			Globals.CharacterSystem.SelectedCharacter = character;
			if (_menuHandler != null)
			{
				_menuHandler.ScreenFlash(Color.white, 1, 0.66f);
			}

			Coins.Value -= 100;

		    NameLabel.text = character.DisplayName;
		    NameLabel.gameObject.SetActive(true);

			// Show the character
			var characterInstance = Globals.CharacterSystem.InstantiateCharacter(character).gameObject;
			// The instance is parented to the main camera at 5 units along its local z, so it sits
			// in front of the view.
			characterInstance.transform.parent = Camera.main.transform;
			characterInstance.transform.localPosition = new Vector3(0, 0, 5);
			var rotationSway = characterInstance.AddComponent<RotationSway>();
			rotationSway.speed = 6;
			rotationSway.maxDistance = new Vector3(0, 0, 8f);

			// Any tweens already on the new instance are cleared before its scale is reset to 0.2.
			// Y then grows to 1.2 over 1.5 seconds and X over 2.2 seconds, while z stays at 0.2.
			Go.killAllTweensWithTarget(characterInstance.transform);
			characterInstance.transform.localScale = Vector3.one * 0.2f;
			var t = Go.to(characterInstance.transform, 1.5f, new GoTweenConfig().vector3YProp("localScale", 1.2f).setEaseType(GoEaseType.ElasticOut));
			_tweens.Add(t);
			t = Go.to(characterInstance.transform, 2.2f, new GoTweenConfig().vector3XProp("localScale", 1.2f).setEaseType(GoEaseType.ElasticOut));
			_tweens.Add(t);

		}

	}

	/// <summary>
	/// The button is removed from the MenuHandler so the handler no longer holds it, and every
	/// stored tween is destroyed, including the character scale tweens.
	/// </summary>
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
