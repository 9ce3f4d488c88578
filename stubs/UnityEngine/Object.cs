// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// coroutines and the attributes the scripts use. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A destroyed object compares equal to null and converts to false, as in the engine.
	/// </summary>
	public class Object
	{
		string _name = string.Empty;
		internal bool _destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static implicit operator bool(Object obj) { return IsAlive(obj); }
		/// <summary>
		/// Two distinct destroyed objects compare equal here, since both count as null; Unity
		/// compares them by instance id and finds them different.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = IsAlive(a);
			bool aliveB = IsAlive(b);
			if (!aliveA || !aliveB)
			{
				return !aliveA && !aliveB;
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Reference equality only, so a destroyed object's Equals(null) is false here, unlike
		/// Unity, where Equals follows the == rules.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal static bool IsAlive(Object obj) { return !(obj is null) && !obj._destroyed; }

		public static void Destroy(Object obj) { Host.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject gameObject = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (gameObject != null)
			{
				// Marks the root even when given a child; Unity applies DontDestroyOnLoad only to
				// root objects and warns otherwise.
				gameObject.transform.root.gameObject._persistent = true;
			}
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Cloner.Clone(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return Cloner.Clone(original, parent, true, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true;
		internal bool _persistent;
		internal bool _asset;
		string _tag = "Untagged";

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			_transform = rect ? new RectTransform() : new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Host.Register(this);
			foreach (Type type in components)
			{
				if (type != typeof(RectTransform) && type != typeof(Transform))
				{
					AddComponent(type);
				}
			}
		}

		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get { return _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
		}

		public string tag
		{
			get { return _tag; }
			// Takes any string; Unity throws when the tag is not defined.
			set { _tag = value; }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
			{
				return;
			}
			List<GameObject> before = new List<GameObject>();
			foreach (Transform t in _transform.SelfAndDescendants())
			{
				if (t.gameObject.activeInHierarchy)
				{
					before.Add(t.gameObject);
				}
			}
			_activeSelf = value;
			foreach (Transform t in _transform.SelfAndDescendants())
			{
				GameObject g = t.gameObject;
				bool wasActive = before.Contains(g);
				if (!wasActive && g.activeInHierarchy)
				{
					foreach (Component c in g._components.ToArray())
					{
						Host.Activate(c);
					}
				}
				else if (wasActive && !g.activeInHierarchy)
				{
					foreach (Component c in g._components.ToArray())
					{
						Host.Deactivate(c);
					}
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component._gameObject = this;
			_components.Add(component);
			Host.Added(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components)
			{
				if (c is T && !c._destroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(string typeName)
		{
			foreach (Component c in _components)
			{
				if (c.GetType().Name == typeName && !c._destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			foreach (Transform t in _transform.SelfAndDescendants())
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in t.gameObject._components)
				{
					if (c is T && !c._destroyed)
					{
						found.Add((T)(object)c);
					}
				}
			}
			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			// Climbs through inactive parents as well; Unity's GetComponentInParent skips inactive
			// objects by default.
			for (Transform t = _transform; t != null; t = t._parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Calls every method of that name on the object's scripts, private ones too, with the value
		/// when the method takes one parameter.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in _components.ToArray())
			{
				MethodInfo method = Host.FindMethod(c.GetType(), methodName);
				if (method != null && !c._destroyed)
				{
					received = true;
					Host.Invoke(c, method, method.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.Objects())
			{
				if (g.name == name && g.activeInHierarchy)
				{
					return g;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag just yields an empty array, and null from FindWithTag; Unity throws
			// for a tag that is not defined.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Host.Objects())
			{
				if (g.tag == tag && g.activeInHierarchy)
				{
					found.Add(g);
				}
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject._transform; } }

		/// <summary>
		/// Only the getter is overridden, so setting a component's name writes a field this getter
		/// never reads, whereas Unity renames the GameObject.
		/// </summary>
		public override string name
		{
			get { return _gameObject.name; }
		}

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(string typeName) { return _gameObject.GetComponent(typeName); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
	}

	/// <summary>
	/// Scripts. Their message methods (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
	/// OnDestroy) are found by name, private ones too, and called by the Host.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;
		internal bool _onEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal object _wait;
		internal int _yieldFrame;
		internal float _resumeTime;
		internal bool _done;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	public sealed class WaitForSecondsRealtime
	{
		internal float _seconds;

		public WaitForSecondsRealtime(float seconds)
		{
			_seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is discarded and nothing reads this attribute, so AddComponent never adds
		/// required components as Unity does.
		/// </summary>
		public RequireComponent(Type type)
		{
		}
	}
}
