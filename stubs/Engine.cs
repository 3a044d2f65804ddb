// Stand-in for the game engine (UnityEngine): plain objects, components, a frame loop, coroutines,
// Invoke, Instantiate/Destroy, scene loading, one-frame keys, in-memory PlayerPrefs and Resources.
// Only what the game's code calls. No rendering. `Runtime` is the host's side: frames, scenes, input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		public static implicit operator bool(Object _o) => _o != null && !_o.destroyed;

		public static T Instantiate<T>(T _original) where T : Object => Runtime.Clone(_original);
		public static void Destroy(Object _o) => Runtime.Destroy(_o);
		public static void DontDestroyOnLoad(Object _o) => ((_o as Component)?.gameObject ?? (GameObject)_o).persistent = true;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf_ = true, inScene = true, persistent;
		public Transform transform;

		public GameObject(string _name = "GameObject")
		{
			name = _name;
			transform = AddComponent<RectTransform>();
			Runtime.objects.Add(this);
		}
		public bool activeSelf => activeSelf_;
		public bool activeInHierarchy => activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool _value)
		{
			activeSelf_ = _value;
			if (_value && activeInHierarchy) Runtime.AwakeTree(this);
		}
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour m && !Runtime.building && inScene && activeInHierarchy) Runtime.AwakeOne(m);
			return c;
		}
		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool _includeInactive = false) where T : class
		{
			if (!_includeInactive && !activeInHierarchy) return null;
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>(_includeInactive)).FirstOrDefault(c => c != null);
		}
		public static GameObject Find(string _name) => Runtime.objects.FirstOrDefault(g => g.name == _name && g.inScene && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent;
		public Vector3 localPosition, localScale = Vector3.one;
		public Vector3 position
		{
			// Position here only adds the parent's position to the local one, ignoring the
			// parent's rotation and scale, unlike Unity, where a scaled or rotated parent changes
			// where its children sit.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public int childCount => children.Count;
		public Transform GetChild(int _i) => children[_i];
		public Transform Find(string _name) => children.FirstOrDefault(c => c.name == _name);
		public void SetParent(Transform _parent)
		{
			parent?.children.Remove(this);
			parent = _parent;
			_parent?.children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		/// <summary>
		/// This rect always starts at zero, unlike Unity, where x and y are minus the pivot times
		/// the size, so a centred pivot gives negative x and y.
		/// </summary>
		public Rect rect => new Rect(0f, 0f, sizeDelta.x, sizeDelta.y);
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator _routine) => Runtime.Run(this, _routine);
		public Coroutine StartCoroutine(string _method, object _arg = null) =>
			Runtime.Run(this, (IEnumerator)Runtime.Method(GetType(), _method).Invoke(this, _arg == null ? null : new[] { _arg }));
		public void Invoke(string _method, float _time) => Runtime.invokes.Add((this, _method, Time.time + _time));
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float waitUntil;
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float _seconds) { seconds = _seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float _x, float _y) { x = _x; y = _y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte _r, byte _g, byte _b, byte _a) { r = _r; g = _g; b = _b; a = _a; }
	}

	public static class Mathf
	{
		public static int RoundToInt(float _f) => (int)Math.Round(_f);
		public static int Clamp(int _v, int _min, int _max) => Math.Max(_min, Math.Min(_max, _v));
		public static float Lerp(float _a, float _b, float _t) => _a + (_b - _a) * Math.Clamp(_t, 0f, 1f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int _min, int _max) => random.Next(_min, _max);
	}

	public class Sprite : Object { }
	public class TextAsset : Object { public string text; }

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>
		/// Play here only sets isPlaying when a clip is assigned, and nothing ever clears it,
		/// unlike Unity, where isPlaying turns false once the clip finishes.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;
		/// <summary>
		/// Play always returns true here and isPlaying stays set, unlike Unity, which returns false
		/// when there is no clip to play and clears isPlaying when playback ends.
		/// </summary>
		public bool Play() => isPlaying = true;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode _key) => down.Contains(_key);
		/// <summary>
		/// Here GetKeyUp is true in the frame after the key went down, because Frame moves the down
		/// set into the up set, unlike Unity, where it is true only in the frame the key is
		/// released.
		/// </summary>
		public static bool GetKeyUp(KeyCode _key) => up.Contains(_key);
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime is always the fixed FrameTime here, unlike Unity, where it is the measured
		/// length of the last frame.
		/// </summary>
		public static float deltaTime => Runtime.FrameTime;
		public static float time { get; internal set; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; internal set; }
		public static void Quit() => Runtime.quit = true;
		public static void LoadLevel(int _index) => Runtime.pendingScene = Runtime.Scenes[_index];
		public static void LoadLevel(string _name) => Runtime.pendingScene = _name;
	}

	public static class Debug
	{
		public static void Log(object _message) => Console.Error.WriteLine(_message);
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey(string _key) => prefs.ContainsKey(_key);
		public static void DeleteKey(string _key) => prefs.Remove(_key);
		public static void DeleteAll() => prefs.Clear();
		public static int GetInt(string _key, int _default = 0) => prefs.TryGetValue(_key, out var v) && v is int i ? i : _default;
		public static string GetString(string _key, string _default = "") => prefs.TryGetValue(_key, out var v) && v is string s ? s : _default;
		public static void SetInt(string _key, int _value) => prefs[_key] = _value;
		public static void SetString(string _key, string _value) => prefs[_key] = _value;
	}

	public static class Resources
	{
		// Text data is read from the Resources folder beside the program; art (sprites, clips) is a
		// blank placeholder named after its path.
		public static T Load<T>(string _path) where T : Object, new()
		{
			if (typeof(T) != typeof(TextAsset)) { var blank = new T(); blank.name = _path; return blank; }
			var file = Directory.GetFiles(Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", _path)), Path.GetFileName(_path) + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset { name = _path, text = File.ReadAllText(file) } as T;
		}
		public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
			Runtime.objects.Where(g => g.inScene).SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
	}

	public static class JsonUtility
	{
		static readonly System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions
			{ IncludeFields = true, Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } };
		/// <summary>
		/// This reads through System.Text.Json, accepting enum names and filling public properties
		/// too, unlike Unity's JsonUtility, which handles only serializable fields and stores enums
		/// as numbers.
		/// </summary>
		public static T FromJson<T>(string _json) => System.Text.Json.JsonSerializer.Deserialize<T>(_json, options);
		public static string ToJson(object _o) => System.Text.Json.JsonSerializer.Serialize(_o, _o.GetType(), options);
	}

	/// <summary>The host's side of the stand-in: the build's scene list, frames, keys.</summary>
	public static class Runtime
	{
		public static float FrameTime = 0.05f;
		public static List<string> Scenes = new List<string>();
		public static Action<string> BuildScene;
		public static bool quit;
		internal static string pendingScene;
		internal static bool building;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

		public static void PressKey(KeyCode _key) => Input.pressed.Add(_key);

		/// <summary>A fresh start: no objects, no pending work, the device online.</summary>
		public static void Reset()
		{
			foreach (var g in objects.ToList()) Destroy(g);
			coroutines.Clear();
			invokes.Clear();
			pendingScene = null;
			quit = false;
			Input.pressed.Clear();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		public static void LoadScene(string _name)
		{
			foreach (var g in objects.Where(g => !g.persistent).ToList()) Destroy(g);
			building = true;
			BuildScene(_name);
			building = false;
			Application.loadedLevelName = _name;
			foreach (var g in objects.ToList()) if (g.activeInHierarchy) AwakeTree(g);
			foreach (var m in Behaviours()) Call(m, "OnLevelWasLoaded", Scenes.IndexOf(_name));
		}

		/// <summary>A prefab stays out of the scene: never found, updated or awoken, only copied.</summary>
		public static GameObject MakePrefab(GameObject _root)
		{
			foreach (var g in Tree(_root)) g.inScene = false;
			return _root;
		}

		public static void Frame()
		{
			Input.up = Input.down;
			Input.down = Input.pressed;
			Input.pressed = new HashSet<KeyCode>();
			Time.time += FrameTime;
			foreach (var m in Behaviours().Where(m => !m.started)) { m.started = true; Call(m, "Start"); }
			foreach (var m in Behaviours()) if (!m.destroyed) Call(m, "Update");
			foreach (var c in coroutines.ToList())
				if (coroutines.Contains(c) && c.owner.gameObject.activeInHierarchy && Time.time >= c.waitUntil) Step(c);
			foreach (var i in invokes.Where(i => Time.time >= i.time).ToList())
			{
				invokes.Remove(i);
				if (!i.owner.destroyed) Method(i.owner.GetType(), i.method).Invoke(i.owner, null);
			}
			if (pendingScene != null)
			{
				var scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		public static void Run(float _seconds)
		{
			for (float t = 0f; t < _seconds && !quit; t += FrameTime) Frame();
		}

		static IEnumerable<MonoBehaviour> Behaviours() =>
			objects.Where(g => g.inScene && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
				.Where(m => m.awoken && m.enabled).ToList();

		internal static IEnumerable<GameObject> Tree(GameObject _g) => _g.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(_g);

		internal static void AwakeTree(GameObject _g)
		{
			if (building || !_g.inScene) return;
			foreach (var g in Tree(_g).Where(g => g.activeInHierarchy).ToList())
				foreach (var m in g.components.OfType<MonoBehaviour>().ToList()) AwakeOne(m);
		}

		internal static void AwakeOne(MonoBehaviour _m)
		{
			if (_m.awoken) return;
			_m.awoken = true;
			Call(_m, "Awake");
		}

		internal static MethodInfo Method(Type _type, string _name) =>
			_type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == _name);

		static void Call(MonoBehaviour _m, string _name, params object[] _args)
		{
			var method = Method(_m.GetType(), _name);
			if (method != null && method.GetParameters().Length == _args.Length) method.Invoke(_m, _args);
		}

		internal static Coroutine Run(MonoBehaviour _owner, IEnumerator _routine)
		{
			var c = new Coroutine { owner = _owner };
			c.stack.Push(_routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine _c)
		{
			while (_c.stack.Count > 0)
			{
				var top = _c.stack.Peek();
				if (!top.MoveNext()) { _c.stack.Pop(); continue; }
				if (top.Current is WaitForSeconds w) _c.waitUntil = Time.time + w.seconds;
				else if (top.Current is IEnumerator inner) { _c.stack.Push(inner); continue; }
				return;
			}
			coroutines.Remove(_c);
		}

		internal static void Destroy(Object _o)
		{
			if (_o == null || _o.destroyed) return;
			if (_o is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var root = _o as GameObject ?? ((Component)_o).gameObject;
			root.transform.SetParent(null);
			foreach (var g in Tree(root).ToList())
			{
				g.destroyed = true;
				objects.Remove(g);
				foreach (var m in g.components)
				{
					m.destroyed = true;
					if (m is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				}
				coroutines.RemoveAll(co => co.owner.gameObject == g);
			}
		}

		/// <summary>Copies a prefab tree; fields that point into the tree point at the copy.</summary>
		internal static T Clone<T>(T _original) where T : Object
		{
			var source = _original as GameObject ?? ((Component)(Object)_original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(source, null, map);
			foreach (var c in map.Values.OfType<Component>())
				for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var value = f.GetValue(c);
						if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
						else if (value is Events.UnityEvent e) f.SetValue(c, e.Copy());
					}
			AwakeTree(copy);
			return map[_original] as T;
		}

		static GameObject CloneTree(GameObject _g, Transform _parent, Dictionary<Object, Object> _map)
		{
			var copy = new GameObject(_g.name) { activeSelf_ = _g.activeSelf_ };
			copy.components.Clear();
			_map[_g] = copy;
			foreach (var c in _g.components)
			{
				var cc = (Component)c.MemberwiseCloneOf();
				cc.gameObject = copy;
				if (cc is MonoBehaviour m) m.awoken = m.started = false;
				if (cc is Transform t) { t.children = new List<Transform>(); t.parent = null; copy.transform = t; }
				copy.components.Add(cc);
				_map[c] = cc;
			}
			copy.transform.SetParent(_parent);
			foreach (var child in _g.transform.children) CloneTree(child.gameObject, copy.transform, _map);
			return copy;
		}

		static object MemberwiseCloneOf(this object _o) =>
			typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_o, null);
	}
}
