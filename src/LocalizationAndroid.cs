using UnityEngine;

/// <summary>
/// Overrides the language only for Chinese locales; every other language keeps
/// Application.systemLanguage.
/// </summary>
public class LocalizationAndroid : Localization 
{
	public LocalizationAndroid()
	{
		Debug.Log("Android localization created.");
	}

	protected override SystemLanguage GetSystemLanguage() {
		SystemLanguage systemLanguage = Application.systemLanguage;
		
		// Use the device locale to tell Simplified and Traditional Chinese apart.
		string languageCode = GetLanguageCode().ToLower();
		
		// Locale.toString gives forms such as "zh_CN" or "zh_TW", so the prefix check catches
		// every Chinese region.
		if(languageCode.StartsWith("zh") == true) {
			systemLanguage = GetChineseLanguage(languageCode);
		}
		
		return systemLanguage;
	}
	
	private string GetLanguageCode() {
		string languageCode = "en";
		
		// If the Java call throws, "en" is used, which leaves the language at
		// Application.systemLanguage.
		try {
			AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject locale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
			languageCode = locale.Call<string>("toString");
		}
		catch {
			// Something went wrong with the callback to Java so fallback to simple english instead.
			languageCode = "en";
		}
		
		return languageCode;
	}
	
	private SystemLanguage GetChineseLanguage(string languageCode) {
		SystemLanguage systemLanguage = SystemLanguage.Unknown;

		// Taken from http://developer.android.com/reference/java/util/Locale.html
		//
		// Chinese "zh":
        // Simplified Chinese "zh_CN"
        // Traditional Chinese "zh_TW"
        // Traditional Chinese "zh_HK"
        // Traditional Chinese "zh_MO"
        // Simplified Chinese "zh_SG"
		
		languageCode = languageCode.ToLower().Replace('_', '-'); // language code can be "zh_CN" or "zh-CN".
		// Example: "zh_HK" becomes "zh-hk" and splits into ["zh","hk"], giving Traditional.
		// "zh_SG" gives Simplified, and a bare "zh" gives Traditional.
		string[] codeSections = languageCode.Split('-');
		
		if(codeSections[0] == "zh") {
			if(codeSections.Length > 1) {
				if((codeSections[1] == "sg") ||
				   (codeSections[1] == "cn")) {
					// Simplified.
					systemLanguage = SystemLanguage.ChineseSimplified;
				}
				else {
					// Traditional hk, mo, tw or unknown variations - so fallback to traditional.
					systemLanguage = SystemLanguage.ChineseTraditional;
				}
			}
			else {
				// No region specified, so fallback to traditional.
				systemLanguage = SystemLanguage.ChineseTraditional;
			}
		}
		
		return systemLanguage;
	}
}
