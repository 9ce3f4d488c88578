// Stand-in for the Java side of the phone: java.util.Locale, java.util.ArrayList,
// com.unity3d.player.UnityPlayer and the game's Android plug-ins: the app store
// (com.norritro.simpleiap), the games services and share sheet (com.norritro.simplesocial) and the
// house ads (com.norritro.ads). Each call prints one line; answers reach the scripts in the next
// frame, through UnitySendMessage or the listener proxy, as on a device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The app store's switch, set only by a test's own call: while true, purchases are paid and
	/// restore reports what was bought.
	/// </summary>
	public static class JavaStore
	{
		public static bool AnswerPaid;
	}

	static class AndroidJava
	{
		const string STORE_OBJECT = "SimpleIAP";
		const string SOCIAL_OBJECT = "SimpleSocial";

		static Dictionary<string, Dictionary<string, Func<object, object[], object>>> _classes;
		static bool _signedIn;
		static AndroidJavaProxy _adListener;
		static bool _adLoaded;
		static List<string> _ownedProducts = new List<string>();

		sealed class JavaObject
		{
			public readonly string ClassName;
			public readonly string Text;
			public readonly List<object> Items = new List<object>();

			public JavaObject(string className, string text)
			{
				ClassName = className;
				Text = text;
			}

			public override string ToString()
			{
				// A list prints as its class name followed by the bracketed items, whereas Java's
				// ArrayList.toString gives only the brackets, as in [a, b].
				return Text ?? ClassName + "[" + string.Join(", ", Items) + "]";
			}
		}

		/// <summary>
		/// Clears the Java side for a test: sign-in, the ad and its listener, owned products, the
		/// store's switch and the handles.
		/// </summary>
		internal static void ResetJavaSide()
		{
			_signedIn = false;
			_adListener = null;
			_adLoaded = false;
			_ownedProducts.Clear();
			JavaStore.AnswerPaid = false;
			JavaHandles.Clear();
		}

		internal static string CheckClass(string className)
		{
			if (!Classes.ContainsKey(className))
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
			return className;
		}

		internal static void CheckMethod(string className, string name)
		{
			if (!Classes[CheckClass(className)].ContainsKey(name))
			{
				throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + name);
			}
		}

		internal static string ClassOf(object javaObject)
		{
			return javaObject is JavaObject ? ((JavaObject)javaObject).ClassName : "java.lang.String";
		}

		/// <summary>
		/// Calls a method ("&lt;init&gt;" for a constructor) or reads a static field (args null).
		/// </summary>
		internal static object Call(string className, object target, string name, object[] args)
		{
			CheckMethod(className, name);
			string arguments = args == null ? string.Empty : "(" + string.Join(", ", Array.ConvertAll(args, Format)) + ")";
			Console.WriteLine("[java] " + (name == "<init>" ? "new " + className : className + "." + name) + arguments);
			return Classes[className][name](target, args);
		}

		static string Format(object value)
		{
			return value == null ? "null" : value is bool ? ((bool)value ? "true" : "false") : value is IFormattable ? ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture) : value.ToString();
		}

		static Dictionary<string, Dictionary<string, Func<object, object[], object>>> Classes
		{
			get
			{
				if (_classes == null)
				{
					JavaObject activity = new JavaObject("android.app.Activity", "com.unity3d.player.UnityPlayerActivity");
					_classes = new Dictionary<string, Dictionary<string, Func<object, object[], object>>>();
					// Only getDefault and toString exist for Locale here, so any other Locale
					// call, such as getLanguage, fails with NoSuchMethodError, though Java's
					// Locale has it.
					_classes["java.util.Locale"] = new Dictionary<string, Func<object, object[], object>>
					{
						{ "getDefault", (self, args) => new JavaObject("java.util.Locale", LocaleName()) },
						{ "toString", (self, args) => self.ToString() },
					};
					// Only the constructor and add exist for ArrayList here, so other list calls
					// such as size or get fail with NoSuchMethodError, unlike Java.
					_classes["java.util.ArrayList"] = new Dictionary<string, Func<object, object[], object>>
					{
						{ "<init>", (self, args) => new JavaObject("java.util.ArrayList", null) },
						{ "add", (self, args) => { ((JavaObject)self).Items.Add(args[0]); return true; } },
					};
					_classes["com.unity3d.player.UnityPlayer"] = new Dictionary<string, Func<object, object[], object>>
					{
						{ "currentActivity", (self, args) => activity },
					};
					_classes["com.norritro.simpleiap.IAPProduct"] = new Dictionary<string, Func<object, object[], object>>
					{
						{ "<init>", (self, args) => new JavaObject("com.norritro.simpleiap.IAPProduct", args[0] + "<;><;><;><;>" + ((bool)args[1] ? "1" : "0")) },
					};
					_classes["com.norritro.simpleiap.SimpleIAP"] = new Dictionary<string, Func<object, object[], object>>
					{
						{ "initialize", (self, args) => null },
						{ "loadProducts", (self, args) => Answer(STORE_OBJECT, "OnProductsLoaded", string.Join("<;next>", ((JavaObject)args[0]).Items)) },
						{ "purchaseProduct", (self, args) => PurchaseProduct((string)args[0]) },
						{ "restorePurchases", (self, args) => RestorePurchases() },
					};
					_classes["com.norritro.simplesocial.SimpleSocial"] = new Dictionary<string, Func<object, object[], object>>
					{
						{ "initialize", (self, args) => null },
						{ "signIn", (self, args) => { _signedIn = true; return Answer(SOCIAL_OBJECT, "OnSignedIn", "local_player"); } },
						{ "isSignedIn", (self, args) => _signedIn },
						{ "signOut", (self, args) => { _signedIn = false; return Answer(SOCIAL_OBJECT, "OnSignedOut", string.Empty); } },
						{ "submitScore", (self, args) => Answer(SOCIAL_OBJECT, _signedIn ? "OnScoreSubmitted" : "OnSubmitScoreFailed", Format(args[0]) + ";" + args[1]) },
						{ "unlockAchievement", (self, args) => Answer(SOCIAL_OBJECT, _signedIn ? "OnAchievementUnlocked" : "OnUnlockAchievementFailed", (string)args[0]) },
						{ "showLeaderboardUI", (self, args) => null },
						{ "showAchievementsUI", (self, args) => null },
						{ "openTwitterPage", (self, args) => null },
						{ "openFacebookPage", (self, args) => null },
						{ "showShareDialog", (self, args) => Answer(SOCIAL_OBJECT, "OnShareDialogClosed", File.Exists((string)args[0]) ? "true" : "false") },
					};
					_classes["com.norritro.ads.InterstitialAd"] = new Dictionary<string, Func<object, object[], object>>
					{
						{ "setListener", (self, args) => _adListener = (AndroidJavaProxy)args[0] },
						{ "load", (self, args) => Later(() => { _adLoaded = true; Listener("onInterstitialAdLoaded"); }) },
						{ "isLoaded", (self, args) => _adLoaded },
						{ "show", (self, args) => ShowAd() },
					};
				}
				return _classes;
			}
		}

		/// <summary>
		/// Locale.getDefault().toString(): the machine's culture as "ll_CC", "ll" without a region,
		/// "en" for the invariant culture.
		/// </summary>
		static string LocaleName()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			if (culture.Name.Length == 0)
			{
				return "en";
			}
			string[] parts = culture.Name.Split('-');
			string region = parts[parts.Length - 1];
			// For a culture like es-419 or zh-Hans-CN this gives es or zh_CN, whereas Java's
			// Locale.toString keeps a numeric region (es_419) and appends a script after _#
			// (zh_CN_#Hans).
			return parts.Length > 1 && region.Length == 2 ? parts[0] + "_" + region.ToUpperInvariant() : parts[0];
		}

		static object PurchaseProduct(string productID)
		{
			if (!JavaStore.AnswerPaid)
			{
				return Answer(STORE_OBJECT, "OnPurchaseProductFailed", productID);
			}
			if (!_ownedProducts.Contains(productID))
			{
				_ownedProducts.Add(productID);
			}
			return Answer(STORE_OBJECT, "OnProductPurchased", productID);
		}

		static object RestorePurchases()
		{
			if (!JavaStore.AnswerPaid || _ownedProducts.Count == 0)
			{
				return Answer(STORE_OBJECT, "OnRestorePurchasesFailed", string.Empty);
			}
			string[] owned = _ownedProducts.ToArray();
			return Later(() =>
			{
				foreach (string productID in owned)
				{
					UnitySendMessage(STORE_OBJECT, "OnProductPurchased", productID);
				}
				UnitySendMessage(STORE_OBJECT, "OnPurchasesRestored", string.Empty);
			});
		}

		static object ShowAd()
		{
			if (!_adLoaded)
			{
				return Later(() => Listener("onInterstitialAdShowFailed"));
			}
			_adLoaded = false;
			return Later(() =>
			{
				Listener("onInterstitialAdShown");
				Listener("onInterstitialAdClosed");
			});
		}

		static object Answer(string objectName, string methodName, string message)
		{
			return Later(() => UnitySendMessage(objectName, methodName, message));
		}

		static object Later(Action action)
		{
			Host.Post(action);
			return null;
		}

		static void Listener(string methodName)
		{
			if (_adListener != null)
			{
				_adListener.Invoke(methodName, new object[0]);
			}
		}

		/// <summary>
		/// What the device's UnitySendMessage does: the message with its text to the object of that
		/// name.
		/// </summary>
		static void UnitySendMessage(string objectName, string methodName, string message)
		{
			GameObject target = GameObject.Find(objectName);
			if (target != null)
			{
				target.SendMessage(methodName, message);
			}
		}
	}
}
