/*
 * When the sibling MenuButton is clicked, sets the static GameHandler.RunTutorialOnLoad flag and
 * then loads GameScene, so the flag is set before the scene loads.
 */
using UnityEngine;

public class TutorialButtonHandler : MonoBehaviour
{
	MenuButton _button;

	void Start()
	{
		_button = GetComponent<MenuButton>();
		_button.Click += Click;
	}

	void Click(MenuButton button)
	{
		GameHandler.RunTutorialOnLoad = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
	}

	void OnDestroy()
	{
		if (_button != null)
		{
			_button.Click -= Click;
		}
	}
}
