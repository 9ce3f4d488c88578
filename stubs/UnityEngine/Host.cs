// Stand-in for the engine's player loop and for the host (the phone): not engine API. It keeps the
// objects, runs frames of exactly 1/60 s (Start, Update, coroutines, LateUpdate, layout,
// end-of-frame coroutines, destroys, scene load), builds scenes registered by the program, holds
// its assets and turns taps and drags into touches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;

		static List<GameObject> _objects = new List<GameObject>();
		static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static List<Component> _pendingWakes = new List<Component>();
		static List<Object> _pendingDestroys = new List<Object>();
		static List<Coroutine> _coroutines = new List<Coroutine>();
		static List<Action> _posted = new List<Action>();
		static Queue<Touch[]> _touchFrames = new Queue<Touch[]>();
		static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		internal static List<KeyValuePair<string, Object>> _resources = new List<KeyValuePair<string, Object>>();
		static string _pendingScene;
		static bool _inFrame;
		static bool _building;
		static int _frame;

		internal static string ActiveSceneName = string.Empty;

		/// <summary>
		/// Registers a scene: build makes its objects when SceneManager.LoadScene asks for it.
		/// </summary>
		public static void AddScene(string name, Action build)
		{
			_scenes[name] = build;
		}

		/// <summary>
		/// Makes an asset reachable through Resources.Load and Resources.LoadAll.
		/// </summary>
		public static void AddResource(string path, Object asset)
		{
			_resources.Add(new KeyValuePair<string, Object>(path, asset));
		}

		/// <summary>
		/// Marks an object the host built as an asset: it never wakes or updates and survives scene
		/// loads; Instantiate makes live copies of it.
		/// </summary>
		public static T Prefab<T>(T obj) where T : Object
		{
			GameObject gameObject = obj is Component ? ((Component)(Object)obj).gameObject : obj as GameObject;
			foreach (Transform t in gameObject.transform.SelfAndDescendants())
			{
				t.gameObject._asset = true;
				_objects.Remove(t.gameObject);
				foreach (Component c in t.gameObject._components)
				{
					_pendingWakes.Remove(c);
					_behaviours.Remove(c as MonoBehaviour);
				}
			}
			return obj;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
		}

		/// <summary>
		/// A touch that begins (with the mouse button down) in one frame and ends in the next.
		/// </summary>
		public static void Tap(Vector2 screenPosition)
		{
			_touchFrames.Enqueue(new Touch[] { new Touch(0, screenPosition, TouchPhase.Began) });
			_touchFrames.Enqueue(new Touch[] { new Touch(0, screenPosition, TouchPhase.Ended) });
			Frame();
			Frame();
		}

		/// <summary>
		/// A touch that begins at from, moves to to over ten frames and ends there.
		/// </summary>
		public static void Drag(Vector2 from, Vector2 to)
		{
			_touchFrames.Enqueue(new Touch[] { new Touch(0, from, TouchPhase.Began) });
			for (int i = 1; i <= 10; i++)
			{
				_touchFrames.Enqueue(new Touch[] { new Touch(0, from + (to - from) * (i / 10f), TouchPhase.Moved) });
			}
			_touchFrames.Enqueue(new Touch[] { new Touch(0, to, TouchPhase.Ended) });
			while (_touchFrames.Count > 0)
			{
				Frame();
			}
		}

		/// <summary>
		/// A fresh start for a test: destroys every live object and clears time, input, PlayerPrefs
		/// (read again from Application.persistentDataPath) and the Java side. The registered scenes
		/// and assets stay, as the scripts' static state does.
		/// </summary>
		public static void Reset()
		{
			_inFrame = true;
			foreach (GameObject g in _objects.ToArray())
			{
				if (g._transform._parent == null)
				{
					DestroyNow(g);
				}
			}
			_inFrame = false;
			_pendingWakes.Clear();
			_pendingDestroys.Clear();
			_coroutines.Clear();
			_posted.Clear();
			_touchFrames.Clear();
			_pendingScene = null;
			ActiveSceneName = string.Empty;
			Time.Reset();
			Input.Set(new Touch[0]);
			AudioListener.volume = 1f;
			Random.InitState(0);
			PlayerPrefs.Reload();
			AndroidJava.ResetJavaSide();
		}

		/// <summary>
		/// One frame of 1/60 s.
		/// </summary>
		public static void Frame()
		{
			_inFrame = true;
			_frame++;
			Time.Advance(FrameTime);
			Input.Set(_touchFrames.Count > 0 ? _touchFrames.Dequeue() : new Touch[0]);
			FlushWakes();

			Action[] posted = _posted.ToArray();
			_posted.Clear();
			foreach (Action action in posted)
			{
				Guard(action);
			}

			foreach (MonoBehaviour behaviour in _behaviours.ToArray())
			{
				if (!behaviour._started && behaviour._awoken && IsRunning(behaviour))
				{
					behaviour._started = true;
					Send(behaviour, "Start");
				}
			}
			// No FixedUpdate is sent here, whereas Unity's loop calls it at its fixed timestep
			// before Update.
			SendToStarted("Update");
			ResumeCoroutines(false);
			SendToStarted("LateUpdate");
			Layout();
			ResumeCoroutines(true);

			// Objects destroyed during the frame are removed only after the end-of-frame
			// coroutines have run. Unity removes them before rendering, so there a
			// WaitForEndOfFrame coroutine no longer finds them.
			while (_pendingDestroys.Count > 0)
			{
				Object obj = _pendingDestroys[0];
				_pendingDestroys.RemoveAt(0);
				DestroyNow(obj);
			}
			if (_pendingScene != null)
			{
				string scene = _pendingScene;
				_pendingScene = null;
				BuildScene(scene);
			}
			_inFrame = false;
		}

		internal static void Post(Action action)
		{
			_posted.Add(action);
		}

		internal static void LoadScene(string name)
		{
			if (!_scenes.ContainsKey(name))
			{
				throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			}
			_pendingScene = name;
		}

		internal static IEnumerable<GameObject> Objects()
		{
			return _objects.ToArray();
		}

		internal static void Register(GameObject gameObject)
		{
			_objects.Add(gameObject);
		}

		internal static void Added(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && !component.gameObject._asset)
			{
				_behaviours.Add(behaviour);
			}
			// Outside a frame, or while a scene is being built, Awake and OnEnable wait for the
			// next wake flush. Unity's AddComponent and Instantiate call them before returning.
			if (_building || !_inFrame)
			{
				_pendingWakes.Add(component);
			}
			else
			{
				Activate(component);
			}
		}

		/// <summary>
		/// Awake and OnEnable on the first activation, OnEnable on later ones.
		/// </summary>
		internal static void Activate(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null || component._destroyed || component.gameObject._asset || !component.gameObject.activeInHierarchy)
			{
				return;
			}
			if (!behaviour._awoken)
			{
				behaviour._awoken = true;
				Send(behaviour, "Awake");
			}
			if (!behaviour._onEnableCalled && !behaviour._destroyed && behaviour.gameObject.activeInHierarchy)
			{
				behaviour._onEnableCalled = true;
				Send(behaviour, "OnEnable");
			}
		}

		/// <summary>
		/// OnDisable, and the object's coroutines stop.
		/// </summary>
		internal static void Deactivate(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null)
			{
				return;
			}
			if (!behaviour.gameObject.activeInHierarchy)
			{
				foreach (Coroutine coroutine in _coroutines)
				{
					if (coroutine._owner == behaviour)
					{
						coroutine._done = true;
					}
				}
			}
			if (behaviour._onEnableCalled)
			{
				behaviour._onEnableCalled = false;
				Send(behaviour, "OnDisable");
			}
		}

		internal static void DestroyLater(Object obj)
		{
			if (!(obj is null) && !obj._destroyed && !_pendingDestroys.Contains(obj))
			{
				_pendingDestroys.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj._destroyed)
			{
				return;
			}
			GameObject gameObject = obj as GameObject;
			if (gameObject == null)
			{
				Component component = (Component)obj;
				DestroyComponent(component);
				component.gameObject._components.Remove(component);
				return;
			}
			List<Transform> hierarchy = new List<Transform>(gameObject.transform.SelfAndDescendants());
			foreach (Transform t in hierarchy)
			{
				foreach (Component c in t.gameObject._components.ToArray())
				{
					DestroyComponent(c);
				}
				t.gameObject._destroyed = true;
				_objects.Remove(t.gameObject);
			}
			if (gameObject.transform._parent != null)
			{
				gameObject.transform._parent._children.Remove(gameObject.transform);
			}
		}

		static void DestroyComponent(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				if (behaviour._onEnableCalled)
				{
					behaviour._onEnableCalled = false;
					Send(behaviour, "OnDisable");
				}
				if (behaviour._awoken)
				{
					Send(behaviour, "OnDestroy");
				}
				_behaviours.Remove(behaviour);
			}
			component._destroyed = true;
			_pendingWakes.Remove(component);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine();
			coroutine._owner = owner;
			coroutine._routine = routine;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return coroutine;
			}
			_coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		static void Step(Coroutine coroutine)
		{
			bool more = false;
			try
			{
				more = coroutine._routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
			}
			if (!more)
			{
				coroutine._done = true;
				_coroutines.Remove(coroutine);
				return;
			}
			object wait = coroutine._routine.Current;
			coroutine._wait = wait;
			coroutine._yieldFrame = _frame;
			if (wait is WaitForSeconds)
			{
				coroutine._resumeTime = Time.time + ((WaitForSeconds)wait)._seconds;
			}
			else if (wait is WaitForSecondsRealtime)
			{
				coroutine._resumeTime = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)wait)._seconds;
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine coroutine in _coroutines.ToArray())
			{
				if (coroutine._done || !IsAlive(coroutine._owner) || !coroutine._owner.gameObject.activeInHierarchy)
				{
					_coroutines.Remove(coroutine);
					continue;
				}
				if ((coroutine._wait is WaitForEndOfFrame) != endOfFrame)
				{
					continue;
				}
				// Any other yielded value, including a Coroutine or an IEnumerator, only waits one
				// frame here. Unity waits for a yielded coroutine to finish and runs a yielded
				// IEnumerator as a nested one.
				bool due = endOfFrame || coroutine._yieldFrame < _frame;
				if (coroutine._wait is WaitForSeconds)
				{
					due = due && Time.time >= coroutine._resumeTime;
				}
				else if (coroutine._wait is WaitForSecondsRealtime)
				{
					due = due && Time.realtimeSinceStartup >= coroutine._resumeTime;
				}
				if (due)
				{
					Step(coroutine);
				}
			}
		}

		static void Layout()
		{
			foreach (GameObject gameObject in _objects.ToArray())
			{
				if (!gameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Component component in gameObject._components.ToArray())
				{
					ILayoutController controller = component as ILayoutController;
					if (controller != null && ((MonoBehaviour)component)._awoken && !component._destroyed)
					{
						// Every awake layout controller on an active object is laid out on each
						// frame here. Unity rebuilds only layouts marked dirty, and it first asks
						// layout elements for their sizes.
						Guard(controller.SetLayoutHorizontal);
						Guard(controller.SetLayoutVertical);
					}
				}
			}
		}

		static void BuildScene(string name)
		{
			foreach (GameObject g in _objects.ToArray())
			{
				if (g._transform._parent == null && !g._persistent)
				{
					DestroyNow(g);
				}
			}
			_building = true;
			try
			{
				_scenes[name]();
			}
			finally
			{
				_building = false;
			}
			ActiveSceneName = name;
			FlushWakes();
		}

		static void FlushWakes()
		{
			while (_pendingWakes.Count > 0)
			{
				Component component = _pendingWakes[0];
				_pendingWakes.RemoveAt(0);
				Activate(component);
			}
		}

		static void SendToStarted(string message)
		{
			foreach (MonoBehaviour behaviour in _behaviours.ToArray())
			{
				if (behaviour._started && IsRunning(behaviour))
				{
					Send(behaviour, message);
				}
			}
		}

		static bool IsRunning(MonoBehaviour behaviour)
		{
			// Only destruction and the object's activity count here. Unity also skips Start,
			// Update and LateUpdate for a behaviour whose enabled is false.
			return !behaviour._destroyed && behaviour.gameObject.activeInHierarchy;
		}

		static bool IsAlive(Object obj)
		{
			return Object.IsAlive(obj);
		}

		static void Send(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = FindMethod(behaviour.GetType(), message);
			if (method != null && method.GetParameters().Length == 0)
			{
				Invoke(behaviour, method, null);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo method;
			if (!_methods.TryGetValue(key, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (candidate.Name == name && candidate.GetParameters().Length <= 1)
						{
							method = candidate;
							break;
						}
					}
				}
				_methods[key] = method;
			}
			return method;
		}

		internal static void Invoke(object target, MethodInfo method, object[] args)
		{
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		/// <summary>
		/// As in the engine, an exception in a script is logged and the frame goes on.
		/// </summary>
		static void Report(Exception e)
		{
			string where = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + where);
		}
	}
}
