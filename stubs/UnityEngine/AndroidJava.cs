// Stand-in for the Java side of the game's Android plug-ins and of the Java classes the scripts
// name: java.util.Locale, java.util.ArrayList, com.unity3d.player.UnityPlayer, the app store
// (com.norritro.simpleiap), the games services and share sheet (com.norritro.simplesocial) and the
// house ads (com.norritro.ads). Each Java call prints one line; answers reach the scripts in the
// next frame, through UnitySendMessage or the listener proxy, as on a device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The app store's test switch, set only by a test's own call. While true, purchases succeed and
	/// restore reports what was bought.
	/// </summary>
	public static class JavaStore
	{
		public static bool AnswerPaid;
	}

	/// <summary>
	/// The Java side: the class registry, the stand-in classes and their state.
	/// </summary>
	internal static class AndroidJava
	{
		private const string StoreObject = "SimpleIAP";
		private const string SocialObject = "SimpleSocial";
		private const string LocalPlayerID = "local_player";

		private static Dictionary<string, JavaClass> _classes;
		private static JavaObject _activity;
		private static bool _signedIn;
		private static AndroidJavaProxy _adListener;
		private static bool _adLoaded;
		private static readonly List<string> _ownedProducts = new List<string>();
		private static readonly HashSet<string> _consumableProducts = new HashSet<string>();

		/// <summary>
		/// Clears all Java-side state (for tests): signed-in player, loaded ad, listener, owned
		/// products, JavaStore.AnswerPaid and the handle table.
		/// </summary>
		internal static void ResetJavaSide()
		{
			_classes = null;
			_activity = null;
			_signedIn = false;
			_adListener = null;
			_adLoaded = false;
			_ownedProducts.Clear();
			_consumableProducts.Clear();
			JavaStore.AnswerPaid = false;
			JavaHandles.Clear();
			JavaObject.ResetHashes();
		}

		public static JavaClass FindClass(string name)
		{
			if(_classes == null)
			{
				_classes = new Dictionary<string, JavaClass>();
				foreach(JavaClass javaClass in BuildClasses())
				{
					_classes[javaClass.Name] = javaClass;
				}
			}

			JavaClass found;
			if(name == null || !_classes.TryGetValue(name, out found))
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);
			}

			return found;
		}

		/// <summary>
		/// What the device's UnitySendMessage does: finds the object by name and sends it the
		/// message with one string.
		/// </summary>
		internal static void UnitySendMessage(string objectName, string methodName, string message)
		{
			GameObject target = GameObject.Find(objectName);
			if(target == null)
			{
				Debug.Log("UnitySendMessage: no object named " + objectName + " for " + methodName);
				return;
			}

			target.SendMessage(methodName, message);
		}

		private sealed class JavaLocale : JavaObject
		{
			private readonly string _name;

			public JavaLocale(string name) : base("java.util.Locale")
			{
				_name = name;
			}

			public override string ToString()
			{
				return _name;
			}
		}

		private sealed class JavaArrayList : JavaObject
		{
			public readonly List<object> Items = new List<object>();

			public JavaArrayList() : base("java.util.ArrayList")
			{
			}

			public override string ToString()
			{
				return "[" + string.Join(", ", Items.ConvertAll(JavaTypes.Format)) + "]";
			}
		}

		private sealed class JavaIAPProduct : JavaObject
		{
			public readonly string ID;
			public readonly bool Consumable;

			public JavaIAPProduct(string id, bool consumable) : base("com.norritro.simpleiap.IAPProduct")
			{
				ID = id;
				Consumable = consumable;
			}

			public override string ToString()
			{
				return "IAPProduct{" + JavaTypes.Format(ID) + (Consumable ? ", consumable}" : "}");
			}
		}

		private static JavaClass[] BuildClasses()
		{
			const string activity = "android.app.Activity";
			const string text = "java.lang.String";
			return new JavaClass[]
			{
				new JavaClass("java.util.Locale")
					.Static("getDefault", "java.util.Locale", args => new JavaLocale(DefaultLocaleName()))
					.Method("toString", text, (self, args) => self.ToString()),
				new JavaClass("java.util.ArrayList", "java.util.List", "java.util.Collection")
					.Constructor(args => new JavaArrayList())
					.Method("add", "boolean", (self, args) => { ((JavaArrayList)self).Items.Add(args[0]); return true; }, "java.lang.Object"),
				new JavaClass("com.unity3d.player.UnityPlayer")
					.StaticField("currentActivity", activity, () => _activity ?? (_activity = new JavaObject("com.unity3d.player.UnityPlayerActivity"))),
				new JavaClass("com.unity3d.player.UnityPlayerActivity", activity, "android.content.Context"),
				new JavaClass("com.norritro.simpleiap.IAPProduct")
					.Constructor(args => new JavaIAPProduct((string)args[0], (bool)args[1]), text, "boolean"),
				new JavaClass("com.norritro.simpleiap.SimpleIAP")
					.Static("initialize", args => { }, activity, text)
					.Static("loadProducts", LoadProducts, "java.util.ArrayList")
					.Static("purchaseProduct", PurchaseProduct, text)
					.Static("restorePurchases", RestorePurchases),
				new JavaClass("com.norritro.simplesocial.SimpleSocial")
					.Static("initialize", args => { }, activity)
					.Static("signIn", args => Host.Post(() => { _signedIn = true; UnitySendMessage(SocialObject, "OnSignedIn", LocalPlayerID); }))
					.Static("isSignedIn", "boolean", args => _signedIn)
					.Static("signOut", args => { _signedIn = false; Answer(SocialObject, "OnSignedOut", string.Empty); })
					.Static("submitScore", SubmitScore, "long", text)
					.Static("unlockAchievement", args => Answer(SocialObject, _signedIn ? "OnAchievementUnlocked" : "OnUnlockAchievementFailed", (string)args[0]), text)
					.Static("showLeaderboardUI", args => { }, text)
					.Static("showAchievementsUI", args => { })
					.Static("showShareDialog", ShowShareDialog, text, text, text)
					.Static("openTwitterPage", args => { }, text)
					.Static("openFacebookPage", args => { }, text, text),
				new JavaClass("com.norritro.ads.InterstitialAd")
					.Static("setListener", args => _adListener = (AndroidJavaProxy)args[0], "com.norritro.ads.InterstitialAd$Listener")
					.Static("load", args => Host.Post(() => { _adLoaded = true; CallListener("onInterstitialAdLoaded"); }), activity, text)
					.Static("isLoaded", "boolean", args => _adLoaded)
					.Static("show", ShowAd, activity),
				new JavaClass("com.norritro.ads.InterstitialAd$Listener"),
			};
		}

		/// <summary>
		/// Locale.getDefault().toString(): the machine's culture as "ll_CC", just "ll" for a neutral
		/// culture, "en" for the invariant one.
		/// </summary>
		private static string DefaultLocaleName()
		{
			string name = CultureInfo.CurrentCulture.Name.Split('_')[0];
			if(name.Length == 0)
			{
				return "en";
			}

			string[] parts = name.Split('-');
			for(int i = 1; i < parts.Length; ++i)
			{
				string part = parts[i];
				bool isCountry = part.Length == 2 && char.IsLetter(part[0]) && char.IsLetter(part[1]);
				bool isArea = part.Length == 3 && char.IsDigit(part[0]) && char.IsDigit(part[1]) && char.IsDigit(part[2]);
				if(isCountry || isArea)
				{
					return parts[0].ToLowerInvariant() + "_" + part.ToUpperInvariant();
				}
			}

			return parts[0].ToLowerInvariant();
		}

		private static void Answer(string objectName, string methodName, string message)
		{
			Host.Post(() => UnitySendMessage(objectName, methodName, message));
		}

		private static void CallListener(string methodName)
		{
			if(_adListener != null)
			{
				_adListener.Invoke(methodName, new object[0]);
			}
		}

		/// <summary>
		/// Answers with the products it was given; the store knows no title, description or price.
		/// </summary>
		private static void LoadProducts(object[] args)
		{
			JavaArrayList list = (JavaArrayList)args[0];
			if(list == null)
			{
				throw new AndroidJavaException("java.lang.NullPointerException: loadProducts(null)");
			}

			List<string> products = new List<string>();
			foreach(object item in list.Items)
			{
				JavaIAPProduct product = item as JavaIAPProduct;
				if(product == null)
				{
					throw new AndroidJavaException("java.lang.ClassCastException: " + JavaTypes.Format(item) + " is not an IAPProduct");
				}

				if(product.Consumable)
				{
					_consumableProducts.Add(product.ID ?? string.Empty);
				}
				else
				{
					_consumableProducts.Remove(product.ID ?? string.Empty);
				}

				products.Add(product.ID + "<;><;><;><;>" + (product.Consumable ? "1" : "0"));
			}

			Answer(StoreObject, "OnProductsLoaded", string.Join("<;next>", products));
		}

		/// <summary>
		/// Unpaid unless a test set JavaStore.AnswerPaid. A paid product is owned afterwards, except
		/// a consumable, which the store consumes.
		/// </summary>
		private static void PurchaseProduct(object[] args)
		{
			string productID = (string)args[0];
			if(!JavaStore.AnswerPaid)
			{
				Answer(StoreObject, "OnPurchaseProductFailed", productID);
				return;
			}

			if(!_consumableProducts.Contains(productID ?? string.Empty) && !_ownedProducts.Contains(productID))
			{
				_ownedProducts.Add(productID);
			}

			Answer(StoreObject, "OnProductPurchased", productID);
		}

		private static void RestorePurchases(object[] args)
		{
			if(!JavaStore.AnswerPaid || _ownedProducts.Count == 0)
			{
				Answer(StoreObject, "OnRestorePurchasesFailed", "No purchases to restore");
				return;
			}

			string[] owned = _ownedProducts.ToArray();
			Host.Post(() =>
			{
				foreach(string productID in owned)
				{
					UnitySendMessage(StoreObject, "OnProductPurchased", productID);
				}

				UnitySendMessage(StoreObject, "OnPurchasesRestored", string.Empty);
			});
		}

		/// <summary>
		/// Submitted when signed in at the time of the call; the answer carries "score;id".
		/// </summary>
		private static void SubmitScore(object[] args)
		{
			string message = ((long)args[0]).ToString(CultureInfo.InvariantCulture) + ";" + (string)args[1];
			Answer(SocialObject, _signedIn ? "OnScoreSubmitted" : "OnSubmitScoreFailed", message);
		}

		/// <summary>
		/// The printed call shows the message; the sheet closes as shared when the image exists.
		/// </summary>
		private static void ShowShareDialog(object[] args)
		{
			string imagePath = (string)args[0];
			Answer(SocialObject, "OnShareDialogClosed", imagePath != null && File.Exists(imagePath) ? "true" : "false");
		}

		/// <summary>
		/// Shows the loaded ad and uses it up, or fails when none is loaded.
		/// </summary>
		private static void ShowAd(object[] args)
		{
			if(!_adLoaded)
			{
				Host.Post(() => CallListener("onInterstitialAdShowFailed"));
				return;
			}

			_adLoaded = false;
			Host.Post(() =>
			{
				CallListener("onInterstitialAdShown");
				CallListener("onInterstitialAdClosed");
			});
		}
	}

	/// <summary>
	/// An instance of a Java class; its toString is ToString().
	/// </summary>
	internal class JavaObject
	{
		private const int FirstHash = 0x1b6d3586;
		private static int _nextHash = FirstHash;
		private readonly int _hash = _nextHash += 0x2f1;
		public readonly string ClassName;

		public JavaObject(string className)
		{
			ClassName = className;
		}

		/// <summary>
		/// Printed identities start over, so a test's output repeats.
		/// </summary>
		internal static void ResetHashes()
		{
			_nextHash = FirstHash;
		}

		public JavaClass Class
		{
			get { return AndroidJava.FindClass(ClassName); }
		}

		public override string ToString()
		{
			return ClassName + "@" + _hash.ToString("x");
		}
	}

	/// <summary>
	/// A Java method, or a constructor ("&lt;init&gt;"); types are Java type names.
	/// </summary>
	internal sealed class JavaMethod
	{
		public JavaClass DeclaringClass;
		public string Name;
		public bool IsStatic;
		public string Returns;
		public string[] Parameters;
		public Func<JavaObject, object[], object> Body;

		public string Signature
		{
			get { return JavaTypes.Signature(Parameters) + JavaTypes.Descriptor(Returns); }
		}

		public bool Accepts(object[] args)
		{
			if(args.Length != Parameters.Length)
			{
				return false;
			}

			for(int i = 0; i < args.Length; ++i)
			{
				if(!JavaTypes.IsInstance(args[i], Parameters[i]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Runs the method, printing the call as one line.
		/// </summary>
		public object Invoke(JavaObject target, object[] args)
		{
			string call = Name == "<init>" ? "new " + DeclaringClass.Name : (target != null ? target.ClassName : DeclaringClass.Name) + "." + Name;
			Console.WriteLine("[java] " + call + "(" + string.Join(", ", Array.ConvertAll(args, JavaTypes.Format)) + ")");
			return Body(target, args);
		}
	}

	/// <summary>
	/// A Java class: its methods, static fields and the types it can be assigned to. An unknown
	/// method or field throws, as on a device.
	/// </summary>
	internal sealed class JavaClass
	{
		private readonly List<JavaMethod> _methods = new List<JavaMethod>();
		private readonly Dictionary<string, KeyValuePair<string, Func<object>>> _fields = new Dictionary<string, KeyValuePair<string, Func<object>>>();
		private readonly string[] _supertypes;
		public readonly string Name;

		public JavaClass(string name, params string[] supertypes)
		{
			Name = name;
			_supertypes = supertypes;
		}

		public JavaClass Constructor(Func<object[], object> body, params string[] parameters)
		{
			return Add("<init>", false, "void", (self, args) => body(args), parameters);
		}

		public JavaClass Static(string name, string returns, Func<object[], object> body, params string[] parameters)
		{
			return Add(name, true, returns, (self, args) => body(args), parameters);
		}

		public JavaClass Static(string name, Action<object[]> body, params string[] parameters)
		{
			return Add(name, true, "void", (self, args) => { body(args); return null; }, parameters);
		}

		public JavaClass Method(string name, string returns, Func<JavaObject, object[], object> body, params string[] parameters)
		{
			return Add(name, false, returns, body, parameters);
		}

		public JavaClass StaticField(string name, string type, Func<object> getter)
		{
			_fields[name] = new KeyValuePair<string, Func<object>>(type, getter);
			return this;
		}

		public bool IsAssignableTo(string typeName)
		{
			return typeName == Name || typeName == "java.lang.Object" || Array.IndexOf(_supertypes, typeName) >= 0;
		}

		public JavaObject New(object[] args)
		{
			return (JavaObject)Find("constructor", "<init>", false, args, null).Invoke(null, args);
		}

		/// <summary>
		/// Calls a static method (target null) or an instance method; returnType null takes any
		/// result.
		/// </summary>
		public object Call(JavaObject target, string name, object[] args, Type returnType)
		{
			return Find(target == null ? "static method" : "non-static method", name, target == null, args, returnType).Invoke(target, args);
		}

		public object GetStatic(string name, Type type)
		{
			KeyValuePair<string, Func<object>> field;
			if(!_fields.TryGetValue(name, out field) || !JavaTypes.ReadsAs(field.Key, type))
			{
				throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field with name='" + name + "' in class " + JavaTypes.Descriptor(Name));
			}

			Console.WriteLine("[java] " + Name + "." + name);
			return field.Value();
		}

		public JavaMethod FindBySignature(string name, string signature)
		{
			return _methods.Find(method => method.Name == name && !method.IsStatic && method.Signature == signature);
		}

		public override string ToString()
		{
			return "class " + Name;
		}

		private JavaMethod Find(string kind, string name, bool isStatic, object[] args, Type returnType)
		{
			JavaMethod found = _methods.Find(method => method.Name == name && method.IsStatic == isStatic && method.Accepts(args) && JavaTypes.ReadsAs(method.Returns, returnType));
			if(found == null)
			{
				string[] argTypes = Array.ConvertAll(args, JavaTypes.TypeOf);
				throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + kind + " with name='" + name + "' signature='" + JavaTypes.Signature(argTypes) + "' in class " + JavaTypes.Descriptor(Name));
			}

			return found;
		}

		private JavaClass Add(string name, bool isStatic, string returns, Func<JavaObject, object[], object> body, string[] parameters)
		{
			_methods.Add(new JavaMethod { DeclaringClass = this, Name = name, IsStatic = isStatic, Returns = returns, Parameters = parameters, Body = body });
			return this;
		}
	}

	/// <summary>
	/// Java type names: matching C# values against them, JNI descriptors, printing values.
	/// </summary>
	internal static class JavaTypes
	{
		private static readonly string[] _primitives = { "boolean", "int", "long", "float", "double", "void" };
		private static readonly Type[] _primitiveTypes = { typeof(bool), typeof(int), typeof(long), typeof(float), typeof(double), typeof(void) };
		private static readonly string[] _descriptors = { "Z", "I", "J", "F", "D", "V" };

		/// <summary>
		/// The Java type of a value as the bridge passes it (null: java.lang.Object).
		/// </summary>
		public static string TypeOf(object value)
		{
			int primitive = value == null ? -1 : Array.IndexOf(_primitiveTypes, value.GetType());
			if(primitive >= 0) return _primitives[primitive];
			if(value is string) return "java.lang.String";
			if(value is JavaObject) return ((JavaObject)value).ClassName;
			if(value is AndroidJavaProxy) return ((AndroidJavaProxy)value).JavaInterface;
			return value is JavaClass ? "java.lang.Class" : "java.lang.Object";
		}

		public static bool IsInstance(object value, string javaType)
		{
			if(Array.IndexOf(_primitives, javaType) >= 0 || (value != null && value.GetType().IsValueType))
			{
				return value != null && TypeOf(value) == javaType;
			}

			if(value == null || javaType == "java.lang.Object" || TypeOf(value) == javaType)
			{
				return true;
			}

			return value is JavaObject && ((JavaObject)value).Class.IsAssignableTo(javaType);
		}

		/// <summary>
		/// Whether a Java value of this type can be read as the C# type (null: any).
		/// </summary>
		public static bool ReadsAs(string javaType, Type type)
		{
			if(type == null) return true;
			if(type == typeof(string)) return javaType == "java.lang.String";
			if(type == typeof(AndroidJavaObject)) return Array.IndexOf(_primitives, javaType) < 0;
			int primitive = Array.IndexOf(_primitiveTypes, type);
			return primitive >= 0 && _primitives[primitive] == javaType;
		}

		public static string Descriptor(string javaType)
		{
			int primitive = Array.IndexOf(_primitives, javaType);
			return primitive >= 0 ? _descriptors[primitive] : "L" + javaType.Replace('.', '/') + ";";
		}

		public static string Signature(string[] javaTypes)
		{
			return "(" + string.Concat(Array.ConvertAll(javaTypes, Descriptor)) + ")";
		}

		public static string Format(object value)
		{
			if(value == null) return "null";
			if(value is bool) return (bool)value ? "true" : "false";
			if(value is string) return ((string)value).Replace("\r", "\\r").Replace("\n", "\\n");
			IFormattable formattable = value as IFormattable;
			return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
		}
	}
}
