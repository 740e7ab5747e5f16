// Stand-in for the Unity engine, not the engine itself: objects and components, the transform
// hierarchy (no scale), input fed by the host, time, the player settings, and the player loop that
// calls Start, Update and coroutines. It leaves out rendering, physics, animation playback and the editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only a null reference is false here, unlike Unity, where a destroyed object also tests
		/// false.
		/// </summary>
		public static implicit operator bool(Object o) => (object)o != null;

		/// <summary>
		/// A deep copy of a GameObject: fields that point inside the original hierarchy point at the copies.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			Gather((GameObject)(Object)original, copies);
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				for (Type t = pair.Key.GetType(); t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), copies));
				if (pair.Value is GameObject g)
					PlayerLoop.objects.Add(g);
			}
			// The copy keeps the original's name and gets no Awake or OnEnable call, unlike Unity,
			// which appends "(Clone)" and calls both at once.
			GameObject copy = (GameObject)copies[original];
			copy.transform.parent = null;
			return (T)(Object)copy;
		}

		static void Gather(GameObject g, Dictionary<Object, Object> copies)
		{
			copies[g] = (Object)RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
			foreach (Component c in g.components)
				copies[c] = (Object)RuntimeHelpers.GetUninitializedObject(c.GetType());
			foreach (Transform child in g.transform)
				Gather(child.gameObject, copies);
		}

		static object Remap(object value, Dictionary<Object, Object> copies)
		{
			if (value is Object o && copies.ContainsKey(o))
				return copies[o];
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), copies), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, copies));
				return copy;
			}
			return value;
		}

		/// <summary>
		/// Deferred to the end of the frame; takes GameObjects.
		/// </summary>
		public static void Destroy(Object obj)
		{
			// A component passed here throws an InvalidCastException, unlike Unity, where Destroy
			// removes that component.
			PlayerLoop.destroyed.Add((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			// Only the flag changes. No OnEnable or OnDisable is called and coroutines keep
			// running, unlike Unity, which stops the coroutines of an object made inactive.
			active = value;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>
		/// This object first, then its active children depth-first.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform)
				if (found == null && child.gameObject.activeSelf)
					found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		/// <summary>
		/// A RectTransform takes the place of the Transform; add it before the object is parented.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			// No Awake or OnEnable is called, unlike Unity, which calls both as the component is
			// added.
			T c = new T();
			c.gameObject = this;
			if (c is RectTransform r)
			{
				components.Remove(transform);
				transform = r;
			}
			components.Insert(c is Transform ? 0 : components.Count, c);
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Runs the named coroutine to its first yield at once; the player loop resumes it each frame.
		/// </summary>
		public void StartCoroutine(string methodName)
		{
			IEnumerator routine = (IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
			// The yielded value is never read, so each yield resumes on the next frame. Unity
			// instead honours WaitForSeconds, nested coroutines and the like.
			if (routine.MoveNext())
				PlayerLoop.coroutines.Add((this, methodName, routine));
		}

		public void StopCoroutine(string methodName)
		{
			PlayerLoop.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		List<Transform> children = new List<Transform>();

		public Transform parent { get; internal set; }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : parent.rotation.inverse * value; }
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			if (parent != null)
				parent.children.Remove(this);
			parent = p;
			if (p != null)
				p.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 z = (worldPosition - position).normalized;
			Vector3 x = Vector3.Cross(worldUp, z).normalized;
			rotation = Quaternion.FromAxes(x, Vector3.Cross(z, x), z);
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	/// <summary>
	/// The anchored position is the local position, as with anchors at the parent's pivot.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public Vector3 anchoredPosition3D
		{
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
	}

	public class Camera : Component
	{
		public static Camera main => PlayerLoop.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	/// <summary>
	/// Records the triggers it is given; nothing is played.
	/// </summary>
	public class Animator : Component
	{
		public List<string> triggers = new List<string>();

		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}
	}

	public class Material : Object
	{
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}

		public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : new Color();
	}

	public class Sprite : Object { }

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class ExecuteInEditMode : Attribute { }
	public class HideInInspector : Attribute { }

	public struct RaycastHit { }
	public struct Ray { }

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// A fixed 1/60 of a second, unlike Unity, where deltaTime is the measured length of the
		/// last frame.
		/// </summary>
		public static float deltaTime => 1f / 60;
	}

	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer }

	public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Japanese, Portuguese, Russian, Spanish, Unknown }

	/// <summary>
	/// The player settings are set by the host; the rest is read from the machine.
	/// </summary>
	public static class Application
	{
		public static string companyName = "", productName = "", bundleIdentifier = "", version = "";

		public static string unityVersion => "Unity stand-in";
		/// <summary>
		/// Created under the roaming application data folder with company and product names.
		/// Unity's path differs by platform; on Windows it lies under LocalLow.
		/// </summary>
		public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), companyName, productName)).FullName;
		public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage => Enum.TryParse(CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;

		public static event Action quitting;

		public static void Quit()
		{
			// Only raises the event; the process keeps running, unlike a Unity player, which
			// closes.
			quitting?.Invoke();
		}
	}

	public enum KeyCode { Alpha0, Alpha1, Alpha2, LeftAlt }

	public enum TouchPhase { Began, Moved }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>
	/// The host sets mousePosition, mouseHeld, keysHeld and fingers, which hold until it changes them;
	/// presses and touch phases are derived from the frame before.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static List<Vector2> fingers = new List<Vector2>();
		static bool mouseWasHeld;
		static HashSet<KeyCode> keysWereHeld = new HashSet<KeyCode>();

		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount => touches.Length;

		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
		public static bool GetKeyDown(KeyCode key) => GetKey(key) && !keysWereHeld.Contains(key);
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && !mouseWasHeld;

		/// <summary>
		/// A finger that was not down the frame before has Began, the others have Moved by their delta.
		/// </summary>
		internal static void BeginFrame()
		{
			Touch[] before = touches;
			// Fingers are matched by list index. A still finger is Moved with a zero delta, and a
			// lifted one just disappears, unlike Unity, which gives Stationary and Ended phases.
			touches = fingers.Select((p, i) => i < before.Length
				? new Touch { position = p, deltaPosition = p - before[i].position, phase = TouchPhase.Moved }
				: new Touch { position = p, phase = TouchPhase.Began }).ToArray();
		}

		internal static void EndFrame()
		{
			mouseWasHeld = mouseHeld;
			keysWereHeld = new HashSet<KeyCode>(keysHeld);
		}

		internal static void Reset()
		{
			mousePosition = Vector3.zero;
			mouseHeld = mouseWasHeld = false;
			keysHeld.Clear();
			keysWereHeld.Clear();
			fingers.Clear();
			touches = new Touch[0];
		}
	}

	/// <summary>
	/// The stand-in's player loop: the host calls RunFrame once a frame, and Clear before it builds a
	/// scene, as loading another scene does.
	/// </summary>
	public static class PlayerLoop
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, string name, IEnumerator routine)> coroutines = new List<(MonoBehaviour, string, IEnumerator)>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		public static void Clear()
		{
			objects.Clear();
			destroyed.Clear();
			coroutines.Clear();
			started.Clear();
			Input.Reset();
		}

		public static void RunFrame()
		{
			Input.BeginFrame();
			MonoBehaviour[] live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour b in live)
				if (b.gameObject.activeInHierarchy && started.Add(b))
					Call(b, "Start");
			foreach (MonoBehaviour b in live)
				if (b.gameObject.activeInHierarchy && started.Contains(b))
					Call(b, "Update");
			foreach (var c in coroutines.ToArray())
				if (coroutines.Contains(c) && !c.routine.MoveNext())
					coroutines.Remove(c);
			foreach (GameObject g in destroyed)
				Remove(g);
			destroyed.Clear();
			Input.EndFrame();
			Time.time += Time.deltaTime;
		}

		static void Call(MonoBehaviour b, string method)
		{
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);
		}

		static void Remove(GameObject g)
		{
			g.transform.SetParent(null, false);
			objects.Remove(g);
			foreach (Transform child in g.transform)
				Remove(child.gameObject);
		}
	}
}
