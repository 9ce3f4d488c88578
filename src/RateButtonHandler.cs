/*
 * Opens Globals.APP_URL with Application.OpenURL when the sibling MenuButton is clicked, and
 * unsubscribes on destroy.
 */
using UnityEngine;

public class RateButtonHandler : MonoBehaviour
{
	MenuButton _button;

	void Start()
	{
		_button = GetComponent<MenuButton>();
		_button.Click += Click;
	}

	void Click(MenuButton button)
	{
		Application.OpenURL(Globals.APP_URL);
	}

	void OnDestroy()
	{
		if (_button != null)
		{
			_button.Click -= Click;
		}
	}
}
