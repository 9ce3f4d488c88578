/*
 * Loads CharacterScene when this object's MenuButton is clicked; it subscribes in Start and
 * unsubscribes when destroyed.
 */
using UnityEngine;

/// <summary>
/// Opens the character scene.
/// </summary>
public class CharactersButtonHandler : MonoBehaviour
{
	MenuButton _button;

	void Start()
	{
		_button = GetComponent<MenuButton>();
		_button.Click += Click;
	}

	void Click(MenuButton button)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("CharacterScene");
	}

	void OnDestroy()
	{
		if (_button != null)
		{
			_button.Click -= Click;
		}
	}
}
