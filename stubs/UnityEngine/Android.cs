// Stand-in for the engine's Android bridge and for the Java side of the game's Android plug-ins:
// AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJNI, AndroidJNIHelper, jvalue and
// AndroidJavaException, over a small table of IntPtr handles. The Java classes the scripts name are
// plain stand-ins in AndroidJava.cs; every Java call prints one line.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	/// <summary>
	/// A Java exception (unknown class, method or field, bad handle) seen from C#.
	/// </summary>
	public class AndroidJavaException : Exception
	{
		internal AndroidJavaException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// One JNI argument: a union of the primitive values and an object handle.
	/// </summary>
#pragma warning disable CS8981 // the engine's name
	[StructLayout(LayoutKind.Explicit)]
	public struct jvalue
	{
		[FieldOffset(0)] public bool z;
		[FieldOffset(0)] public int i;
		[FieldOffset(0)] public long j;
		[FieldOffset(0)] public float f;
		[FieldOffset(0)] public double d;
		[FieldOffset(0)] public IntPtr l;
	}
#pragma warning restore CS8981

	/// <summary>
	/// A reference to a Java object. Calls go to the Java side by name; arguments are C# primitives,
	/// strings, other AndroidJavaObjects and AndroidJavaProxies.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		private readonly JavaObject _javaObject;
		private readonly string _className;
		private IntPtr _rawObject;

		public AndroidJavaObject(string className, params object[] args)
		{
			_javaObject = AndroidJava.FindClass(className).New(ToJava(args));
			_className = className;
		}

		/// <summary>
		/// Wraps an object the Java side returned, or (javaObject null) names a class.
		/// </summary>
		internal AndroidJavaObject(JavaObject javaObject, string className)
		{
			_javaObject = javaObject;
			_className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			AndroidJava.FindClass(_className).Call(null, methodName, ToJava(args), null);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return FromJava<ReturnType>(AndroidJava.FindClass(_className).Call(null, methodName, ToJava(args), typeof(ReturnType)));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return FromJava<FieldType>(AndroidJava.FindClass(_className).GetStatic(fieldName, typeof(FieldType)));
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if(_javaObject == null)
			{
				throw new AndroidJavaException("java.lang.NoSuchMethodError: no non-static method " + methodName + " on java.lang.Class");
			}

			return FromJava<ReturnType>(_javaObject.Class.Call(_javaObject, methodName, ToJava(args), typeof(ReturnType)));
		}

		/// <summary>
		/// The handle of the Java object (of the class object for an AndroidJavaClass). Each
		/// reference has its own handle, released by Dispose.
		/// </summary>
		public IntPtr GetRawObject()
		{
			if(_javaObject == null)
			{
				return GetRawClass();
			}

			if(!JavaHandles.Holds(_rawObject, _javaObject))
			{
				_rawObject = JavaHandles.Add(_javaObject);
			}

			return _rawObject;
		}

		public IntPtr GetRawClass()
		{
			return JavaHandles.Of(AndroidJava.FindClass(_className));
		}

		/// <summary>
		/// Releases this reference's handle. The stand-in still answers calls made afterwards.
		/// </summary>
		public void Dispose()
		{
			if(_javaObject != null && JavaHandles.Holds(_rawObject, _javaObject))
			{
				JavaHandles.Remove(_rawObject);
			}

			_rawObject = IntPtr.Zero;
		}

		internal static object[] ToJava(object[] args)
		{
			if(args == null)
			{
				return new object[0];
			}

			object[] javaArgs = new object[args.Length];
			for(int i = 0; i < args.Length; ++i)
			{
				object arg = args[i];
				AndroidJavaObject reference = arg as AndroidJavaObject;
				if(reference != null)
				{
					javaArgs[i] = reference._javaObject != null ? (object)reference._javaObject : AndroidJava.FindClass(reference._className);
				}
				else if(arg == null || arg is string || arg is bool || arg is int || arg is long || arg is float || arg is double || arg is AndroidJavaProxy)
				{
					javaArgs[i] = arg;
				}
				else
				{
					throw new ArgumentException("JNI: Unknown argument type '" + arg.GetType() + "'");
				}
			}

			return javaArgs;
		}

		private static T FromJava<T>(object value)
		{
			if(typeof(T) == typeof(AndroidJavaObject))
			{
				JavaObject javaObject = (JavaObject)value;
				return javaObject == null ? default(T) : (T)(object)new AndroidJavaObject(javaObject, javaObject.ClassName);
			}

			return (T)value;
		}
	}

	/// <summary>
	/// A Java class, for its static methods and fields. An unknown class throws.
	/// </summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base((JavaObject)null, AndroidJava.FindClass(className).Name)
		{
		}
	}

	/// <summary>
	/// A C# object implementing a Java interface. Java calls reach the public method of the same
	/// name on the subclass.
	/// </summary>
	public class AndroidJavaProxy
	{
		private readonly string _javaInterface;

		public AndroidJavaProxy(string javaInterface)
		{
			_javaInterface = AndroidJava.FindClass(javaInterface).Name;
		}

		internal string JavaInterface
		{
			get { return _javaInterface; }
		}

		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			if(args == null)
			{
				args = new object[0];
			}

			foreach(MethodInfo method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				if(method.Name != methodName || method.GetParameters().Length != args.Length)
				{
					continue;
				}

				try
				{
					return method.Invoke(this, args) as AndroidJavaObject;
				}
				catch(TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					throw;
				}
			}

			throw new AndroidJavaException("No such proxy method: " + GetType() + "." + methodName + " with " + args.Length + " arguments");
		}
	}

	public static class AndroidJNI
	{
		public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			JavaObject target = JavaHandles.Resolve(obj) as JavaObject;
			JavaMethod method = JavaHandles.Resolve(methodID) as JavaMethod;
			if(target == null || method == null || method.IsStatic || !target.Class.IsAssignableTo(method.DeclaringClass.Name))
			{
				throw new AndroidJavaException("JNI: CallBooleanMethod called with a wrong object or method ID");
			}

			int count = method.Parameters.Length;
			if(args == null || args.Length < count)
			{
				throw new AndroidJavaException("JNI: " + method.Name + " needs " + count + " arguments");
			}

			object[] javaArgs = new object[count];
			for(int i = 0; i < count; ++i)
			{
				switch(method.Parameters[i])
				{
					case "boolean": javaArgs[i] = args[i].z; break;
					case "int": javaArgs[i] = args[i].i; break;
					case "long": javaArgs[i] = args[i].j; break;
					case "float": javaArgs[i] = args[i].f; break;
					case "double": javaArgs[i] = args[i].d; break;
					default: javaArgs[i] = args[i].l == IntPtr.Zero ? null : JavaHandles.Resolve(args[i].l); break;
				}
			}

			return (bool)method.Invoke(target, javaArgs);
		}
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			JavaClass target = JavaHandles.Resolve(javaClass) as JavaClass;
			if(target == null)
			{
				throw new AndroidJavaException("JNI: GetMethodID called with a handle that is not a class");
			}

			JavaMethod method = target.FindBySignature(methodName, signature);
			if(method == null)
			{
				throw new AndroidJavaException("java.lang.NoSuchMethodError: no non-static method \"L" + target.Name.Replace('.', '/') + ";." + methodName + signature + "\"");
			}

			return JavaHandles.Of(method);
		}

		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			object[] javaArgs = AndroidJavaObject.ToJava(args);
			jvalue[] values = new jvalue[javaArgs.Length];
			for(int i = 0; i < javaArgs.Length; ++i)
			{
				object arg = javaArgs[i];
				if(arg is bool) values[i].z = (bool)arg;
				else if(arg is int) values[i].i = (int)arg;
				else if(arg is long) values[i].j = (long)arg;
				else if(arg is float) values[i].f = (float)arg;
				else if(arg is double) values[i].d = (double)arg;
				else if(arg is JavaClass) values[i].l = JavaHandles.Of(arg);
				else if(arg != null) values[i].l = JavaHandles.Add(arg);
			}

			return values;
		}
	}

	/// <summary>
	/// The JNI handle table: IntPtr to Java-side object (Java objects, strings, proxies, classes,
	/// method IDs) and back.
	/// </summary>
	internal static class JavaHandles
	{
		private static readonly Dictionary<IntPtr, object> _objects = new Dictionary<IntPtr, object>();
		private static readonly Dictionary<object, IntPtr> _stable = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
		private static long _next = 0x1000;

		/// <summary>
		/// A new handle to the object (like a new JNI reference).
		/// </summary>
		public static IntPtr Add(object target)
		{
			_next += 8;
			IntPtr handle = new IntPtr(_next);
			_objects[handle] = target;
			return handle;
		}

		/// <summary>
		/// The one handle of a class or a method ID, the same on every call.
		/// </summary>
		public static IntPtr Of(object target)
		{
			IntPtr handle;
			if(!_stable.TryGetValue(target, out handle))
			{
				handle = Add(target);
				_stable[target] = handle;
			}

			return handle;
		}

		public static bool Holds(IntPtr handle, object target)
		{
			object found;
			return handle != IntPtr.Zero && _objects.TryGetValue(handle, out found) && ReferenceEquals(found, target);
		}

		public static object Resolve(IntPtr handle)
		{
			object found;
			if(!_objects.TryGetValue(handle, out found))
			{
				throw new AndroidJavaException("JNI: invalid handle 0x" + handle.ToInt64().ToString("x"));
			}

			return found;
		}

		public static void Remove(IntPtr handle)
		{
			_objects.Remove(handle);
		}

		public static void Clear()
		{
			_objects.Clear();
			_stable.Clear();
		}
	}
}
