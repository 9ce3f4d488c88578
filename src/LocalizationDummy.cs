/*
 * Supplies the device language straight from Unity outside Android players.
 */
using UnityEngine;

public class LocalizationDummy : Localization
{
	public LocalizationDummy()
	{
		Debug.Log("Dummy localization created.");
	}

	protected override SystemLanguage GetSystemLanguage() {
		return Application.systemLanguage;
	}
}
