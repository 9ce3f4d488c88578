using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for the language lookup; Initialize keeps one shared instance, and subclasses supply the
/// device language through GetSystemLanguage.
/// </summary>
public abstract class Localization
{
	/// <summary>
	/// The constructor calls GetSystemLanguage before the subclass constructor body runs, so
	/// overrides must not rely on fields that subclass constructor sets.
	/// </summary>
	private SystemLanguage _currentLocalizationLanguage = SystemLanguage.Unknown;
	private Dictionary<string, string> _strings = new Dictionary<string, string>();
	private const string _localizedStringsResourcesFolderPath = "Strings/";
	
	// Constructor.
	public Localization() {
		// Find out which localization file we should use.
		_currentLocalizationLanguage = GetLocalizationLanguage();
		
		// Some error checks.
		if(_currentLocalizationLanguage == SystemLanguage.Unknown) {
			Debug.LogWarning("Could not find any localization strings file.");
			return;
		}
		else {
			Debug.Log("Localization: Using " + _currentLocalizationLanguage.ToString() + " strings file.");
		}
		
		// Parse the language file and store the key+value pairs.
		_strings = ParseJsonStringsFile(_localizedStringsResourcesFolderPath + _currentLocalizationLanguage.ToString());
	}
	
	// Singleton.
	static private Localization _instance = null;

	// Main public interface.
	static public bool IsInitialized {
		// Stays true even when no strings file was found, because _strings starts as an empty
		// dictionary; every lookup then returns "NULL".
		get { return (_instance != null) && (_instance._strings != null); }
	}

	// Things that sub-classes should implement.
	protected abstract SystemLanguage GetSystemLanguage(); // Should return the system language.
	/// <summary>
	/// Reads _instance without a check, so call this only after Initialize.
	/// </summary>
	static public SystemLanguage SystemLanguage { get { return _instance.GetSystemLanguage(); } }
	
	static public SystemLanguage LocalizationLanguage { get { return _instance._currentLocalizationLanguage; } }
	
	static public void Initialize() {
		// Make sure we always only initialize once.
		if(IsInitialized == true) {
			return;
		}
		
		// The Android variant on an Android player, LocalizationDummy in the editor and elsewhere.
#if UNITY_ANDROID && !UNITY_EDITOR
		_instance = new LocalizationAndroid();
#else
		_instance = new LocalizationDummy();
#endif
	}

	static public string GetString(string key) {
		if(IsInitialized == false) {
			Debug.Log("Localization: Can't get string because the localization system is not yet initialized.");
			// The literal text "NULL" is returned so that labels show a visible marker instead of
			// failing.
			return "NULL";
  		}

		return _instance.DoGetString(key);
	}

	protected virtual string DoGetString(string key) {
		if((_strings == null) || 
		   (_strings.ContainsKey(key) == false)) {
			Debug.Log("Localization: No string found for key: \"" + key + "\" for language \"" + _currentLocalizationLanguage.ToString() + "\"");
			return "NULL";
		}

		return _strings[key];
	}
	
	// Find out which localization language to use.
	private SystemLanguage GetLocalizationLanguage() {
		// Order: the system language's file, then English, then Unknown if neither resource loads.
		SystemLanguage localizationLanguage = SystemLanguage.English;
		SystemLanguage systemLanguage = GetSystemLanguage();
		
		// See if we have a localization file for the system language.
		TextAsset textAsset = Resources.Load<TextAsset>(_localizedStringsResourcesFolderPath + systemLanguage.ToString());
		if(textAsset == null) {
			// No file was found, try with the English one.
			textAsset = Resources.Load<TextAsset>(_localizedStringsResourcesFolderPath + SystemLanguage.English.ToString());
			if(textAsset == null) {
				// No localization file found at all. This should never happen since we embed one in the app.
				return SystemLanguage.Unknown;
			}
			else {
				// Use the English file.
				localizationLanguage = SystemLanguage.English;
			}
		}
		else {					
			// Use the system language.
			localizationLanguage = systemLanguage;
		}
		
		return localizationLanguage;
	}
	
	/// <summary>
	/// Only reached after GetLocalizationLanguage has loaded this same resource, so file is not
	/// null here.
	/// </summary>
	private Dictionary<string, string> ParseJsonStringsFile(string filePath) {
		// Create strings dictionary to fill.
		Dictionary<string, string> outStrings = new Dictionary<string, string>();

		// Load .json file from Assets/Resources/Strings/.
        var file = Resources.Load<TextAsset>(filePath);
		
		// Deserialize the object.
		JSONObject json = JSONObject.Create(file.text);
		
		List<string> keys = json.keys;
		for(int keyIndex = keys.Count - 1; keyIndex >= 0; --keyIndex) {
			// Dictionary.Add throws if keys holds the same key twice.
			outStrings.Add(keys[keyIndex], json[keys[keyIndex]].str);
		}
		
		return outStrings;
	}
}
