// The strings file chosen by the system language, the English fallback, the Chinese variants read
// from the device locale, and "NULL" for a missing key.
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class LocalizationTests : Game
{
	const string TestKey = "localization-test-only";

	/// <summary>
	/// The Android localization, built for the culture the test sets.
	/// </summary>
	class ProbeLocalization : LocalizationAndroid
	{
		public string Get(string key)
		{
			return DoGetString(key);
		}

		public SystemLanguage Language
		{
			get { return GetSystemLanguage(); }
		}
	}

	static bool _filesAdded;

	public LocalizationTests()
	{
		if (!_filesAdded)
		{
			_filesAdded = true;
			Host.AddResource("Strings/French", new TextAsset("{\"" + TestKey + "\": \"french\"}"));
			Host.AddResource("Strings/ChineseTraditional", new TextAsset("{\"" + TestKey + "\": \"traditional\"}"));
			Host.AddResource("Strings/ChineseSimplified", new TextAsset("{\"" + TestKey + "\": \"simplified\"}"));
		}
	}

	/// <summary>
	/// Builds the localization with the locale (CurrentCulture) and the system language
	/// (CurrentUICulture) of the given cultures, then restores both.
	/// </summary>
	static ProbeLocalization Create(string locale, string uiCulture, out SystemLanguage language)
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo ui = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo(locale);
			CultureInfo.CurrentUICulture = new CultureInfo(uiCulture);
			ProbeLocalization localization = new ProbeLocalization();
			language = localization.Language;
			return localization;
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			CultureInfo.CurrentUICulture = ui;
		}
	}

	[Fact]
	public void TheSystemLanguageFileIsUsedWithEnglishAsFallbackAndNullForAMissingKey()
	{
		SystemLanguage language;
		ProbeLocalization french = Create("fr-FR", "fr-FR", out language);
		Assert.Equal("french", french.Get(TestKey));

		ProbeLocalization german = Create("de-DE", "de-DE", out language);
		Assert.Equal("TAP TO PLAY", german.Get("tap-to-play"));
		Assert.Equal("NULL", german.Get(TestKey));
	}

	[Fact]
	public void TheDeviceLocaleTellsTraditionalFromSimplifiedChinese()
	{
		// The system language says the other variant (or only "Chinese"); the locale's region decides.
		string[] traditional = { "zh-TW", "zh-HK", "zh-MO" };
		string[] simplified = { "zh-CN", "zh-SG" };
		SystemLanguage language;
		foreach (string locale in traditional)
		{
			Assert.Equal("traditional", Create(locale, "zh", out language).Get(TestKey));
			Assert.Equal(SystemLanguage.ChineseTraditional, language);
		}
		foreach (string locale in simplified)
		{
			Assert.Equal("simplified", Create(locale, "zh-TW", out language).Get(TestKey));
			Assert.Equal(SystemLanguage.ChineseSimplified, language);
		}

		// A locale with no region falls back to Traditional.
		Create("zh", "zh", out language);
		Assert.Equal(SystemLanguage.ChineseTraditional, language);
	}
}
