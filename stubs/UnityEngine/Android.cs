// Stand-in for the engine's Android bridge: AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy,
// AndroidJNI and AndroidJNIHelper over a small table of handles. The Java classes the scripts name
// are plain stand-ins in AndroidJava.cs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A Java exception (unknown class, method or field) seen from C#.
	/// </summary>
	public class AndroidJavaException : Exception
	{
		internal AndroidJavaException(string message) : base(message)
		{
		}
	}

#pragma warning disable CS8981
	/// <summary>
	/// One JNI argument: the scripts pass only object references.
	/// </summary>
	public struct jvalue
	{
		public IntPtr l;
	}
#pragma warning restore CS8981

	/// <summary>
	/// A reference to a Java object, or (for an AndroidJavaClass) to a class. Arguments are C#
	/// primitives, strings, other AndroidJavaObjects and AndroidJavaProxies.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string _className;
		internal readonly object _javaObject;

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
			_javaObject = AndroidJava.Call(className, null, "<init>", ToJava(args));
		}

		internal AndroidJavaObject(string className, object javaObject)
		{
			_className = className;
			_javaObject = javaObject;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			AndroidJava.Call(_className, null, methodName, ToJava(args));
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return FromJava<T>(AndroidJava.Call(_className, null, methodName, ToJava(args)));
		}

		public T GetStatic<T>(string fieldName)
		{
			return FromJava<T>(AndroidJava.Call(_className, null, fieldName, null));
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return FromJava<T>(AndroidJava.Call(_className, _javaObject, methodName, ToJava(args)));
		}

		public IntPtr GetRawObject()
		{
			return JavaHandles.Of(_javaObject);
		}

		public IntPtr GetRawClass()
		{
			return JavaHandles.Of(_className);
		}

		public void Dispose()
		{
		}

		internal static object[] ToJava(object[] args)
		{
			object[] javaArgs = new object[args == null ? 0 : args.Length];
			for (int i = 0; i < javaArgs.Length; i++)
			{
				AndroidJavaObject reference = args[i] as AndroidJavaObject;
				javaArgs[i] = reference != null ? reference._javaObject : args[i];
			}
			return javaArgs;
		}

		static T FromJava<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return value == null ? default(T) : (T)(object)new AndroidJavaObject(AndroidJava.ClassOf(value), value);
			}
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(AndroidJava.CheckClass(className), (object)null)
		{
		}
	}

	/// <summary>
	/// A C# object implementing a Java interface: Java calls reach its public method of that name.
	/// </summary>
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface)
		{
		}

		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public);
			if (method == null)
			{
				throw new AndroidJavaException("No such proxy method: " + GetType() + "." + methodName);
			}
			return method.Invoke(this, args) as AndroidJavaObject;
		}
	}

	public static class AndroidJNI
	{
		public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			object target = JavaHandles.Resolve(obj);
			string method = (string)JavaHandles.Resolve(methodID);
			object[] javaArgs = Array.ConvertAll(args, arg => JavaHandles.Resolve(arg.l));
			return (bool)AndroidJava.Call(AndroidJava.ClassOf(target), target, method, javaArgs);
		}
	}

	public static class AndroidJNIHelper
	{
		/// <summary>
		/// The method's ID is its name: the stand-in classes have one method of each name.
		/// </summary>
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			AndroidJava.CheckMethod((string)JavaHandles.Resolve(javaClass), methodName);
			return JavaHandles.Of(methodName);
		}

		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			object[] javaArgs = AndroidJavaObject.ToJava(args);
			jvalue[] values = new jvalue[javaArgs.Length];
			for (int i = 0; i < javaArgs.Length; i++)
			{
				values[i].l = JavaHandles.Of(javaArgs[i]);
			}
			return values;
		}
	}

	/// <summary>
	/// The JNI handle table: one handle for each Java-side object, class name or method ID.
	/// </summary>
	static class JavaHandles
	{
		static List<object> _objects = new List<object>();

		internal static IntPtr Of(object target)
		{
			int index = _objects.IndexOf(target);
			if (index < 0)
			{
				_objects.Add(target);
				index = _objects.Count - 1;
			}
			return new IntPtr(index + 1);
		}

		internal static object Resolve(IntPtr handle)
		{
			return _objects[handle.ToInt32() - 1];
		}

		internal static void Clear()
		{
			_objects.Clear();
		}
	}
}
