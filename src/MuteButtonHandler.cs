/*
 * Toggles the global mute flag when the sibling MenuButton is clicked. It applies the flag by
 * swapping the sprite and setting the AudioListener volume to 0 or 1. Start applies the stored
 * state before any click.
 */
using UnityEngine;

public class MuteButtonHandler : MonoBehaviour
{
	public Sprite SpriteWhenUnmuted;
	public Sprite SpriteWhenMuted;
	public UnityEngine.UI.Image image;

	MenuButton _button;

	void Start()
	{
		_button = GetComponent<MenuButton>();
		HandleState();
		_button.Click += Click;
	}

	void HandleState()
	{
		if (Globals.IsAudioMuted)
		{
			image.sprite = SpriteWhenMuted;
			AudioListener.volume = 0;
		}
		else
		{
			image.sprite = SpriteWhenUnmuted;
			AudioListener.volume = 1;
		}

	}

	void Click(MenuButton button)
	{
		Globals.IsAudioMuted = !Globals.IsAudioMuted;

		HandleState();
	}

	void OnDestroy()
	{
		if (_button != null)
		{
			_button.Click -= Click;
		}
	}
}
