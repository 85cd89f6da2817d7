// Stand-in of the Unity engine (UnityEngine, Unity 4 API), not the engine itself: the host side
// that runs scenes and frames for the example and the tests (Host, and the Input setters), and
// Application, Time, Screen, Input, Debug and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Host side, not Unity API.
	public static class Host
	{
		internal sealed class Invocation
		{
			internal MonoBehaviour _owner;
			internal string _method;
			internal float _at;
		}

		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<Invocation> _invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> _destroy = new List<KeyValuePair<Object, float>>();
		internal static int _nextLevel = -1;
		internal static AsyncOperation _async;
		static readonly List<MonoBehaviour> _pendingAwake = new List<MonoBehaviour>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> _scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> _methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
		internal static int _frame;

		public static void AddScene(int index, string name, Action build) { _scenes[index] = new KeyValuePair<string, Action>(name, build); }

		public static int SceneIndex(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> scene in _scenes) if (scene.Value.Key == name) return scene.Key;
			throw new ArgumentException("no scene named " + name);
		}

		public static void Load(string name) { Load(SceneIndex(name)); }

		public static void Load(int index)
		{
			Unload();
			Application.loadedLevel = index;
			Application.loadedLevelName = _scenes[index].Key;
			_scenes[index].Value();
		}

		// A GameObject out of the scene (not found, not updated) for Instantiate to clone.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go._prefab = true;
			return go;
		}

		public static void Reset()
		{
			Unload();
			_scenes.Clear();
			Time._time = 0;
			Time.timeScale = 1f;
			Input.Clear();
			PlayerPrefs.DeleteAll();
			Debug.logged.Clear();
			Application.platform = RuntimePlatform.WindowsPlayer;
		}

		static void Unload()
		{
			foreach (GameObject go in Scene()) if (ReferenceEquals(go.transform._parent, null)) Kill(go);
			_objects.Clear();
			_pendingAwake.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_destroy.Clear();
			_touching.Clear();
			_async = null;
			_nextLevel = -1;
		}

		// One frame of the given step, in Unity's order.
		public static void Frame(float step)
		{
			_frame++;
			Time.deltaTime = step * Time.timeScale;
			Time._time += Time.deltaTime;
			// Unity calls Awake and OnEnable at once inside AddComponent or Instantiate on an
			// active object; this stub defers them to the next Frame, so fields set right after
			// AddComponent are already in place when Awake runs.
			foreach (MonoBehaviour b in _pendingAwake.ToArray())
			{
				if (b && (!b.gameObject.activeInHierarchy || Root(b.gameObject)._prefab)) continue;
				_pendingAwake.Remove(b);
				if (!b) continue;
				b._awoken = true;
				Call(b, "Awake");
				if (b.enabled) Call(b, "OnEnable");
			}
			foreach (MonoBehaviour b in All<MonoBehaviour>()) if (b._awoken && !b._started && b.enabled && Alive(b)) { b._started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in All<MonoBehaviour>()) if (b._started && b.enabled && Alive(b)) Call(b, "Update");
			foreach (Coroutine c in _coroutines.ToArray())
				if (!Alive(c._owner) || Ready(c) && !Step(c)) _coroutines.Remove(c);
			foreach (Invocation i in _invokes.ToArray())
				if (Time.time >= i._at)
				{
					_invokes.Remove(i);
					if (i._owner) Call(i._owner, i._method);
				}
			// Here the physics step comes after Update, coroutines and Invoke, while Unity runs
			// its physics step before Update.
			Physics.Step(ref _touching);
			foreach (GameObject go in Scene()) if (go.activeInHierarchy && go.animation) go.animation.Advance(Time.deltaTime);
			GUI.textures.Clear();
			GUI.labels.Clear();
			foreach (MonoBehaviour b in All<MonoBehaviour>()) if (b._started && b.enabled && Alive(b)) Call(b, "OnGUI");
			Input.EndFrame();
			if (_async != null && !_async.isDone)
			{
				// Unity loads an async level in the background; this stub raises progress by 0.25
				// each frame, so starting from 0 the load is done on the fourth frame and the
				// level swaps in at that frame's end.
				_async.progress = Math.Min(1f, _async.progress + 0.25f);
				_async.isDone = _async.progress >= 1f;
				if (_async.isDone) _nextLevel = _async._level;
			}
			foreach (KeyValuePair<Object, float> d in _destroy.ToArray())
				if (Time.time >= d.Value)
				{
					_destroy.Remove(d);
					Kill(d.Key);
				}
			if (_nextLevel >= 0) Load(_nextLevel);
		}

		// The active components of a type in the scene, for the host to read.
		public static List<T> All<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Scene())
				if (go.activeInHierarchy)
					foreach (Component c in go._components) if (c is T t && c) found.Add(t);
			return found;
		}

		internal static List<GameObject> Scene()
		{
			List<GameObject> scene = new List<GameObject>();
			foreach (GameObject go in _objects) if (!go._destroyed && !Root(go)._prefab) scene.Add(go);
			return scene;
		}

		internal static List<GameObject> Tree(GameObject go)
		{
			List<GameObject> tree = new List<GameObject> { go };
			foreach (Transform child in go.transform._children) tree.AddRange(Tree(child.gameObject));
			return tree;
		}

		internal static List<Collider> Colliders() { return All<Collider>().FindAll(c => c.enabled); }

		// Behaviours of the tree that are awake, enabled and active.
		internal static List<MonoBehaviour> Live(GameObject go)
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject g in Tree(go))
				foreach (Component c in g._components) if (c is MonoBehaviour b && b._awoken && b.enabled && Alive(b)) live.Add(b);
			return live;
		}

		static GameObject Root(GameObject go)
		{
			Transform t = go.transform;
			while (!ReferenceEquals(t._parent, null)) t = t._parent;
			return t.gameObject;
		}

		static bool Alive(MonoBehaviour b) { return b && b.gameObject.activeInHierarchy; }

		// Inspector fields are never null in Unity: strings start empty, arrays and lists with nothing.
		internal static void Added(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			}
			if (c is MonoBehaviour b) _pendingAwake.Add(b);
		}

		static void Kill(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform._children.ToArray()) Kill(child.gameObject);
				foreach (Component c in go._components.ToArray()) if (!(c is Transform)) Kill(c);
				go._destroyed = go.transform._destroyed = true;
				if (!ReferenceEquals(go.transform._parent, null)) go.transform._parent._children.Remove(go.transform);
				_objects.Remove(go);
				return;
			}
			Component component = (Component)o;
			if (component is MonoBehaviour b && b._awoken)
			{
				if (b.enabled && Alive(b)) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			component._destroyed = true;
			component.gameObject._components.Remove(component);
		}

		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
				if (pair.Key is Animation clips) ((Animation)pair.Value).CopyClips(clips);
				if (pair.Value is MonoBehaviour b) _pendingAwake.Add(b);
			}
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, _active = source._active };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			if (parent != null)
			{
				go.transform._parent = parent;
				parent._children.Add(go.transform);
			}
			foreach (Component c in source._components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = go;
				go._components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform._children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		// References inside the cloned hierarchy point at the clones.
		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		internal static void Send(List<GameObject> targets, string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go._components.ToArray())
					if (c is MonoBehaviour b && b && Method(b.GetType(), method, value != null) != null)
					{
						received = true;
						Call(b, method, value);
					}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// Calls the method of that name, public or private, on the class or a base class. A numeric
		// value takes the parameter's type; an IEnumerator that comes back runs as a coroutine.
		internal static object Call(MonoBehaviour b, string method, object value = null)
		{
			MethodInfo m = Method(b.GetType(), method, value != null);
			if (m == null) return null;
			object[] args = null;
			ParameterInfo[] parameters = m.GetParameters();
			if (parameters.Length == 1)
			{
				Type p = parameters[0].ParameterType;
				if (value != null && !p.IsInstanceOfType(value) && value is IConvertible) value = Convert.ChangeType(value, p);
				args = new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
			}
			try
			{
				object result = m.Invoke(b, args);
				return result is IEnumerator routine ? Start(b, routine) : result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		static MethodInfo Method(Type type, string name, bool withValue)
		{
			if (_methods.TryGetValue((type, name, withValue), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == (withValue ? 1 : 0))) found = m;
			return _methods[(type, name, withValue)] = found;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { _owner = owner, _routine = routine };
			if (Step(c)) _coroutines.Add(c);
			return c;
		}

		// Runs the coroutine to its next yield; false once it has ended.
		static bool Step(Coroutine c)
		{
			try
			{
				if (!c._routine.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return false;
			}
			c._wait = c._routine.Current;
			c._frame = _frame;
			if (c._wait is WaitForSeconds w) c._until = Time.time + w._seconds;
			return true;
		}

		static bool Ready(Coroutine c)
		{
			if (c._wait is WaitForSeconds) return Time.time >= c._until;
			if (c._wait is AsyncOperation op) return op.isDone;
			return _frame > c._frame;
		}
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>
		/// This is a settable field here; in Unity, Application.platform is read-only and reports
		/// the device actually running.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		// The scene swaps at the end of the frame.
		public static void LoadLevel(int index) { Host._nextLevel = index; }
		public static void LoadLevel(string name) { LoadLevel(Host.SceneIndex(name)); }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return Host._async = new AsyncOperation { _level = index };
		}

		/// <summary>
		/// This only logs the address, while Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Time
	{
		internal static double _time;
		public static float time { get { return (float)_time; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 600 and settable here; Unity's Screen.width and height are read-only and
		/// follow the real window.
		/// </summary>
		public static int width = 800;
		public static int height = 600;
	}

	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
		static readonly HashSet<string> _held = new HashSet<string>(), _down = new HashSet<string>();
		static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		static readonly List<Touch> _touches = new List<Touch>();

		public static Vector3 mousePosition;
		public static Touch[] touches { get { return _touches.ToArray(); } }
		public static int touchCount { get { return _touches.Count; } }

		/// <summary>
		/// An axis or button that was never set gives 0 or false in this stub, while Unity throws
		/// for a name its input settings do not define.
		/// </summary>
		public static float GetAxis(string axisName) { _axes.TryGetValue(axisName, out float value); return value; }
		public static bool GetButton(string buttonName) { return _held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return _down.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key); }

		// Host side, not Unity API. The wheel, a key press and a button's first frame last one frame.
		public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }
		public static void PressKey(KeyCode key) { _keys.Add(key); }

		public static void SetButton(string buttonName, bool held)
		{
			if (held && _held.Add(buttonName)) _down.Add(buttonName);
			if (!held) _held.Remove(buttonName);
		}

		public static void SetTouch(int fingerId, Vector2 position)
		{
			int i = _touches.FindIndex(t => t.fingerId == fingerId);
			TouchPhase phase = i < 0 || _touches[i].phase == TouchPhase.Began ? TouchPhase.Began : TouchPhase.Moved;
			Touch touch = new Touch { fingerId = fingerId, position = position, phase = phase };
			if (i < 0) _touches.Add(touch);
			else _touches[i] = touch;
		}

		public static void ReleaseTouch(int fingerId)
		{
			int i = _touches.FindIndex(t => t.fingerId == fingerId);
			if (i < 0) return;
			Touch touch = _touches[i];
			touch.phase = TouchPhase.Ended;
			_touches[i] = touch;
		}

		internal static void EndFrame()
		{
			_down.Clear();
			_keys.Clear();
			_axes.Remove("Mouse ScrollWheel");
			_touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < _touches.Count; i++)
			{
				Touch touch = _touches[i];
				touch.phase = TouchPhase.Stationary;
				_touches[i] = touch;
			}
		}

		internal static void Clear()
		{
			_axes.Clear();
			_held.Clear();
			_down.Clear();
			_keys.Clear();
			_touches.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Debug
	{
		// Host side, not Unity API: every line written, for the host to read.
		public static readonly List<string> logged = new List<string>();

		public static void Log(object message) { Write(message); }
		/// <summary>
		/// Unity marks warnings and errors by log type rather than by these text prefixes.
		/// </summary>
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }

		static void Write(object message)
		{
			logged.Add(message + "");
			Console.WriteLine(message);
		}
	}

	// Unity's own PlayerPrefs, kept in memory for the run.
	public static class PlayerPrefs
	{
		/// <summary>
		/// Only ints are kept: there is no GetFloat, GetString, their setters or Save, all of which
		/// Unity's PlayerPrefs has.
		/// </summary>
		static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) { return _ints.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { _ints[key] = value; }
		public static bool HasKey(string key) { return _ints.ContainsKey(key); }
		public static void DeleteAll() { _ints.Clear(); }
	}
}
