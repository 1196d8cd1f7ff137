// Stand-in for the Unity engine (UnityEngine), which cannot be had here. It holds only the members
// that the game's scripts call, doing what Unity does where the scripts rely on it, and a small host
// side (Host) that registers scene builders, runs frames and resets. It is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static Object Instantiate(Object original)
		{
			var material = original as Material;
			if (material != null)
				return new Material(material) { name = material.name + "(Clone)" };
			// Only a Material or a GameObject can be copied in this stub: a Component fails the
			// cast with InvalidCastException. Unity instead copies the component's whole
			// GameObject and returns the copied component.
			return Host.Copy((GameObject)original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.localRotation = rotation;
			return copy;
		}

		/// <summary>
		/// Destroy only queues the object until the end of Host.Frame and calls no OnDestroy,
		/// whereas Unity calls OnDestroy on the destroyed scripts.
		/// </summary>
		public static void Destroy(Object obj) { Host.doomed.Add(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			while (go.transform.parent != null)
				go = go.transform.parent.gameObject;
			Host.kept.Add(go);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Host.ActiveComponents().Where(type.IsInstanceOfType).ToArray();
			var result = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public RectTransform transform { get; internal set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			// Every GameObject here gets a RectTransform. In Unity only UI objects carry one, and
			// the rest get a plain Transform.
			transform = new RectTransform { gameObject = this };
			components.Add(transform);
			Host.roots.Add(this);
		}

		internal GameObject(GameObject original)
		{
			name = original.name;
			tag = original.tag;
			activeSelf = original.activeSelf;
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy && !Host.building)
				Host.Activated(this, value);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (!Host.building && activeInHierarchy)
				Host.Wake(new Component[] { component });
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>()
		{
			// Inactive children are searched too. Unity's GetComponentInChildren without
			// includeInactive skips components on inactive GameObjects.
			return Host.Tree(this, false).SelectMany(go => go.components).OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name) { return Host.ActiveObjects().FirstOrDefault(go => go.name == name); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var component in components.ToList())
				received |= Host.Send(component, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
		internal Component Clone()
		{
			var copy = (Component)MemberwiseClone();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (awoken && gameObject.activeInHierarchy)
					Host.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine)
		{
			// The routine runs to its end at once, inside this call, ignoring every yielded wait,
			// and nested IEnumerators run in place. Unity resumes a coroutine frame by frame.
			while (routine.MoveNext())
				if (routine.Current is IEnumerator)
					StartCoroutine((IEnumerator)routine.Current);
		}
	}

	public class YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }

	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// position is a plain field that moving the parent leaves alone. In Unity a child's world
		/// position follows its parent.
		/// </summary>
		public Vector3 position;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }

		public void SetParent(Transform newParent)
		{
			if (m_Parent != null)
				m_Parent.children.Remove(this);
			else
				Host.roots.Remove(gameObject);
			m_Parent = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			else
				Host.roots.Add(gameObject);
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform { }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Degrees; Unity turns about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			Func<float, double> half = d => d * Math.PI / 360;
			var qx = new Quaternion((float)Math.Sin(half(x)), 0, 0, (float)Math.Cos(half(x)));
			var qy = new Quaternion(0, (float)Math.Sin(half(y)), 0, (float)Math.Cos(half(y)));
			var qz = new Quaternion(0, 0, (float)Math.Sin(half(z)), (float)Math.Cos(half(z)));
			return qy * qx * qz;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			                      a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			                      a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			                      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		/// <summary>
		/// Every channel is compared exactly, whereas Unity's Color == treats nearly equal colours
		/// as equal.
		/// </summary>
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material(string name) { this.name = name; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			floats = new Dictionary<string, float>(source.floats);
		}
		public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0; }
		public void SetFloat(string property, float value) { floats[property] = value; }
		/// <summary>
		/// This does nothing here, while Unity turns the named shader keyword on for the material.
		/// </summary>
		public void EnableKeyword(string keyword) { }
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];
		public bool receiveShadows = true;
		bool instanced;

		// The first read gives this renderer its own copies, as Unity does.
		public Material[] materials
		{
			get
			{
				if (!instanced)
					sharedMaterials = sharedMaterials.Select(m => new Material(m) { name = m.name + " (Instance)" }).ToArray();
				instanced = true;
				return sharedMaterials;
			}
		}

		public Material sharedMaterial
		{
			get { return sharedMaterials.FirstOrDefault(); }
			set { sharedMaterials = new[] { value }; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class AudioListener : Behaviour { }
	public class Texture : Object { }

	public class TextAsset : Object
	{
		public byte[] bytes;
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		public static Object Load(string path, Type type = null)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null)
				return null;
			string name = Path.GetFileNameWithoutExtension(file);
			Object asset;
			// A .mat file gives a white Material carrying only the file's name, and a .png gives a
			// Texture without pixels. Unity loads what the asset stores.
			if (file.EndsWith(".png"))
				asset = new Texture { name = name };
			else if (file.EndsWith(".mat"))
				asset = new Material(name);
			else
				asset = new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
			return type == null || type.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit { public Collider collider; }

	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		// Rays here run along +z, as Camera.ScreenPointToRay makes them.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			// direction is ignored, and each collider counts as an unrotated box of its size
			// centred on its position. Unity uses the real ray and collider shapes.
			return FindObjectsOfType<Collider>().Where(c =>
			{
				Vector3 p = c.transform.position, s = c.size;
				return Math.Abs(p.x - origin.x) <= s.x / 2 && Math.Abs(p.y - origin.y) <= s.y / 2
					&& p.z + s.z / 2 >= origin.z && p.z - s.z / 2 <= origin.z + maxDistance;
			}).Select(c => new RaycastHit { collider = c }).ToArray();
		}

		static T[] FindObjectsOfType<T>() { return (T[])(object)Object.FindObjectsOfType(typeof(T)); }
	}

	public class Camera : Behaviour
	{
		public float aspect;
		/// <summary>
		/// This only adds the camera's position, with no projection. Unity maps screen pixels
		/// through the camera's view.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p + transform.position; }
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 camera = transform.position;
			return new Ray(new Vector3(p.x + camera.x, p.y + camera.y, camera.z), new Vector3(0, 0, 1));
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 0.02f;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live in memory only and are lost when the process ends. Unity keeps PlayerPrefs
		/// between runs.
		/// </summary>
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "persistent")).FullName; }
		}

		/// <summary>
		/// The old scene's objects are dropped without OnDestroy being called, while Unity calls
		/// OnDestroy on every object it unloads.
		/// </summary>
		public static void LoadLevel(string name) { Host.Load(name); }
	}

	public static class QualitySettings
	{
		/// <summary>
		/// This stays empty unless set, whereas Unity lists the project's quality levels.
		/// </summary>
		public static string[] names = new string[0];
		static int level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	/// <summary>
	/// The host's side, not Unity API: scene builders by name, frames, and a reset for a fresh run.
	/// </summary>
	public static class Host
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static bool building;
		static List<string> sceneNames = new List<string>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static int frameCount;

		public static void Register(string name, Action build)
		{
			sceneNames.Add(name);
			scenes[name] = build;
		}

		public static void Reset()
		{
			roots.Clear(); kept.Clear(); doomed.Clear(); sceneNames.Clear(); scenes.Clear(); keysDown.Clear();
			frameCount = 0;
			Time.time = 0; Time.timeScale = 1;
			Input.acceleration = Input.mousePosition = Vector3.zero;
			Input.touches = new Touch[0];
			PlayerPrefs.DeleteAll();
			QualitySettings.SetQualityLevel(0);
		}

		internal static void Load(string name)
		{
			roots.RemoveAll(go => !kept.Contains(go));
			var before = roots.ToList();
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (var go in roots.Except(before).ToList())
				if (go.activeSelf)
					Activated(go, true);
			int index = sceneNames.IndexOf(name);
			foreach (var component in ActiveComponents().ToList())
				Call(component, "OnLevelWasLoaded", index);
		}

		/// <summary>
		/// One frame: pending Starts, FixedUpdate, Update, deferred destroys, then time moves on.
		/// </summary>
		public static void Frame()
		{
			var live = ActiveComponents().OfType<Behaviour>().Where(b => b.enabled).ToList();
			foreach (var b in live.Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (var name in new[] { "FixedUpdate", "Update" })
				foreach (var b in live)
					if (b.enabled && b.gameObject.activeInHierarchy)
						Call(b, name);
			foreach (var obj in doomed.ToList())
			{
				var go = obj as GameObject;
				if (go == null)
					((Component)obj).gameObject.components.Remove((Component)obj);
				else if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				else
					roots.Remove(go);
			}
			doomed.Clear();
			keysDown.Clear();
			frameCount++;
			Time.time += Time.deltaTime * Time.timeScale;
		}

		public static IEnumerable<GameObject> ActiveObjects() { return roots.ToList().SelectMany(go => Tree(go, true)); }

		internal static IEnumerable<Component> ActiveComponents() { return ActiveObjects().SelectMany(go => go.components); }

		internal static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
		{
			if (activeOnly && !go.activeSelf)
				yield break;
			yield return go;
			foreach (var child in go.transform.children.ToList())
				foreach (var c in Tree(child.gameObject, activeOnly))
					yield return c;
		}

		internal static void Activated(GameObject go, bool active)
		{
			var components = new[] { go }.Concat(go.transform.children.SelectMany(t => Tree(t.gameObject, true)))
				.SelectMany(g => g.components).ToList();
			if (active)
				Wake(components);
			else
				foreach (var b in components.OfType<Behaviour>().Where(b => b.enabled && b.awoken))
					Call(b, "OnDisable");
		}

		internal static void Wake(IList<Component> components)
		{
			foreach (var c in components.Where(c => !c.awoken))
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			foreach (var b in components.OfType<Behaviour>().Where(b => b.enabled))
				Call(b, "OnEnable");
		}

		internal static GameObject Copy(GameObject original)
		{
			var map = new Dictionary<object, object>();
			var copy = CopyTree(original, map);
			foreach (var component in map.Values.OfType<Component>())
				Remap(component, map);
			copy.transform.SetParent(null);
			copy.name = original.name + "(Clone)";
			if (copy.activeSelf)
				Activated(copy, true);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<object, object> map)
		{
			var copy = new GameObject(original);
			map[original] = copy;
			foreach (var component in original.components)
			{
				var c = component.Clone();
				map[component] = c;
				copy.components.Add(c);
			}
			copy.transform = (RectTransform)map[original.transform];
			foreach (var child in original.transform.children)
				CopyTree(child.gameObject, map);
			return copy;
		}

		// Fields that point into the original's hierarchy point at the copy's counterparts; arrays,
		// lists and events are the copy's own, as after Unity's serialisation.
		static void Remap(object target, Dictionary<object, object> map)
		{
			Func<object, object> counterpart = o => o != null && map.ContainsKey(o) ? map[o] : o;
			for (var type = target.GetType(); type != typeof(Object); type = type.BaseType)
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(target);
					if (value is Array)
					{
						var array = (Array)((Array)value).Clone();
						for (int i = 0; i < array.Length; i++)
							array.SetValue(counterpart(array.GetValue(i)), i);
						value = array;
					}
					else if (value is IList && field.FieldType.IsGenericType)
					{
						var list = (IList)Activator.CreateInstance(field.FieldType);
						foreach (var item in (IList)value)
							list.Add(counterpart(item));
						value = list;
					}
					else if (value is UnityEventBase)
						value = ((UnityEventBase)value).Copy(counterpart);
					else
						value = counterpart(value);
					field.SetValue(target, value);
				}
		}

		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = Tuple.Create(type, name);
			MethodInfo found;
			if (!methods.TryGetValue(key, out found))
				methods[key] = found = LookUp(type, name);
			return found;
		}

		static MethodInfo LookUp(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				if (method != null)
					return method;
			}
			return null;
		}

		internal static void Invoke(MethodInfo method, object target, object[] args)
		{
			try { method.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		// Calls the named method, with arg where it takes one; false where the component has none.
		internal static bool Send(Component component, string name, object arg)
		{
			var method = FindMethod(component.GetType(), name);
			if (method != null)
				Invoke(method, component, method.GetParameters().Length == 1 ? new[] { arg } : null);
			return method != null;
		}

		// A script's message; an exception is logged and the frame goes on, as in Unity.
		internal static void Call(Component component, string name, object arg = null)
		{
			try { Send(component, name, arg); }
			catch (Exception e) { LogException(e); }
		}

		internal static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message); }
	}
}
