/*
 * Coordinates a menu's MenuButtons. Child buttons are collected in Awake, and buttons added later
 * come in through AddButton; the handler subscribes to each button's Down and Click. ButtonClicked
 * is forwarded unless the menu is locked. ClickedWithNoButtonsDown fires on a mouse-button-0 press
 * in a frame where no registered button raised Down. Locked is copied to every registered button.
 * The class also fades canvas groups with one tween per group and builds a screen flash on that
 * fade.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuHandler : MonoBehaviour
{
	public event Action ClickedWithNoButtonsDown;
	public event Action<MenuButton> ButtonClicked;

	[HideInInspector]
	public List<MenuButton> Buttons = new List<MenuButton>();
	public CanvasGroup FlashCanvasGroup;

	public bool Locked
	{
		get
		{
			return _locked;
		}
		set
		{
			// Returning early when nothing changed avoids setting Locked on every button again.
			if (_locked == value) return;

			_locked = value;

			foreach (var b in Buttons)
			{
				b.Locked = _locked;
			}
		}
	}
	bool _menuButtonWasPressedThisFrame;
	bool _locked;
	bool _firstFrameSkipped;

	Dictionary<CanvasGroup, GoTween> _tweens = new Dictionary<CanvasGroup, GoTween>();

	public void AddButton(MenuButton button)
	{
		if (Buttons.Contains(button) || button == null)
		{
			return;
		}

		button.Down += MenuButtonDown;
		button.Click += OnButtonClicked;
		Buttons.Add(button);
	}

	public void RemoveButton(MenuButton button)
	{
		if (button == null)
		{
			return;
		}

		if (Buttons.Contains(button))
		{
			Buttons.Remove(button);
		}
		button.Down -= MenuButtonDown;
		button.Click -= OnButtonClicked;
	}

	public void ScreenFlash(Color color, float alpha, float duration)
	{
		FlashCanvasGroup.GetComponent<Image>().color = color;
		FlashCanvasGroup.alpha = alpha;
		FadeCanvasGroup(FlashCanvasGroup, 0, duration);
	}

	public void FadeCanvasGroup(CanvasGroup canvasGroup, float alpha, float duration)
	{
		// Any running fade on the same group is destroyed first, so two tweens never drive its
		// alpha at once.
		if (_tweens.ContainsKey(canvasGroup))
		{
			_tweens[canvasGroup].destroy();
			_tweens.Remove(canvasGroup);
		}

		// A duration of 0 or less applies the alpha at once. The object is deactivated when the
		// alpha is 0 or less and activated otherwise.
		if (duration <= 0)
		{
			canvasGroup.alpha = alpha;
			if (alpha <= 0)
			{
				canvasGroup.gameObject.SetActive(false);
			}
			else
			{
				canvasGroup.gameObject.SetActive(true);
			}
		}
		else
		{
			// The object is activated before fading so a fade-in is visible. The completion
			// callback deactivates it only after a fade down to 0 or below.
			canvasGroup.gameObject.SetActive(true);
			var tween = Go.to(canvasGroup, duration, new GoTweenConfig()
				.floatProp("alpha", alpha)
				.onComplete(t =>
					{
						if (alpha <= 0)
						{
							canvasGroup.gameObject.SetActive(false);
						}
					}));
			_tweens.Add(canvasGroup, tween);
		}
	}

	void Awake()
	{
		Buttons.Clear();
		Buttons.AddRange(GetComponentsInChildren<MenuButton>(true));
		foreach (var b in Buttons)
		{
			b.Down += MenuButtonDown;
			b.Click += OnButtonClicked;
		}
	}

	void LateUpdate()
	{
		// The first LateUpdate is skipped, so a press in the menu's first frame is never reported.
		if (!_firstFrameSkipped)
		{
			_firstFrameSkipped = true;
			return;
		}

		if (Locked)
		{
			return;
		}
		// LateUpdate runs after every Update, so buttons have already raised Down for this frame.
		// The flag is then reset for the next frame.
		if (!_menuButtonWasPressedThisFrame && Input.GetMouseButtonDown(0))
		{
			OnClickedWithNoButtonsDown();
		}
		_menuButtonWasPressedThisFrame = false;
	}

	void MenuButtonDown(MenuButton button)
	{
		_menuButtonWasPressedThisFrame = true;
	}

	void OnClickedWithNoButtonsDown()
	{
		if (ClickedWithNoButtonsDown != null)
		{
			ClickedWithNoButtonsDown();
		}
	}

	void OnButtonClicked(MenuButton button)
	{
		if (Locked)
		{
			return;
		}
		if (ButtonClicked != null)
		{
			ButtonClicked(button);
		}
	}

	void OnDestroy()
	{
		foreach (var t in _tweens.Values)
		{
			if (t != null)
			{
				t.destroy();
			}
		}
		// Current children are added again before unsubscribing, so buttons found now are unhooked
		// too. Removing a handler twice has no further effect.
		Buttons.AddRange(GetComponentsInChildren<MenuButton>());
		foreach (var b in Buttons)
		{
			if (b != null)
			{
				b.Down -= MenuButtonDown;
				b.Click -= OnButtonClicked;
			}
		}
	}
}
