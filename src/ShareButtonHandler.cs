/*
 * On click, saves a screenshot once per instance, fills the localized share-message with the score
 * and hashtag, appends the app URL, and opens the share dialog after 0.2 seconds.
 */
using UnityEngine;

public class ShareButtonHandler : MonoBehaviour
{
	MenuButton _button;

	bool _screenshotSaved;

	void Start()
	{
		_button = GetComponent<MenuButton>();
		_button.Click += Click;
	}

	void Click(MenuButton button)
	{

		// Later clicks reuse the file written by the first click.
		if (!_screenshotSaved)
		{
			Screenshot.SaveScreenshotToFile(Globals.ImageSharePath);
			_screenshotSaved = true;
		}

		string message = Localization.GetString("share-message");
		message = message.Replace("%SCORE%", Globals.ScoreToShare.ToString());
		message = message.Replace("%HASHTAG%", Globals.APP_HASHTAG);
		message += " " + Globals.APP_URL;

		SimpleSocial.ShowShareDialogWithDelay(Globals.ImageSharePath, message, 0.2f);

	}

	void OnDestroy()
	{
		if (_button != null)
		{
			_button.Click -= Click;
		}
	}
}
