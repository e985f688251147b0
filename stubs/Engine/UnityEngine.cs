// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI). Plain: no renderer, physics or audio
// device. It keeps the values the game sets, computes only what the game reads, loads what
// src/Resources holds and runs the player loop: one PlayerLoop.Frame call is one frame.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public enum KeyCode { Escape }

	/// <summary>The player sets a tap or the back key; it is reported during the next frame only.</summary>
	public static class Input
	{
		static bool tapped, back;
		/// <summary>
		/// Unity reports mousePosition in screen pixels, but here it holds the tapped point as the
		/// player passes it, in world units.
		/// </summary>
		public static Vector3 mousePosition { get; private set; }
		public static void Tap(Vector2 position) { tapped = true; mousePosition = position; }
		public static void PressBack() => back = true;
		public static bool GetMouseButtonDown(int button) => button == 0 && tapped;
		/// <summary>
		/// The key argument is ignored, so any key reads as the back press; Unity checks the key
		/// given.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => back;
		internal static void Clear() => tapped = back = false;
	}

	public static class Application
	{
		/// <summary>
		/// Here the version is taken from the game assembly's major and minor version, whereas
		/// Unity returns the version set in the player settings.
		/// </summary>
		public static string version => Assembly.Load("Assembly-CSharp").GetName().Version.ToString(2);
		/// <summary>
		/// Fixed here, whereas Unity returns the identifier set for the build.
		/// </summary>
		public static string identifier => "com.example.game.free.gibbets3";
		/// <summary>PERSISTENT_DATA_PATH points it elsewhere, as the tests do.</summary>
		public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "gibbets")).FullName;
		/// <summary>
		/// This only prints the URL, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("open " + url);
	}

	/// <summary>Stands in for the remote-config server: key=value lines of remote_settings.txt.</summary>
	public static class RemoteSettings
	{
		public delegate void UpdatedEventHandler();
		public static event UpdatedEventHandler Updated;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		public static void ForceUpdate()
		{
			string file = Path.Combine(Application.persistentDataPath, "remote_settings.txt");
			values = !File.Exists(file) ? new Dictionary<string, string>() : File.ReadAllLines(file)
				.Select(line => line.Split('=', 2)).Where(pair => pair.Length == 2).ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
			Updated?.Invoke();
		}
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
		public static bool GetBool(string key, bool defaultValue) => values.TryGetValue(key, out string v) ? bool.Parse(v) : defaultValue;
	}

	public class Object
	{
		public string name;
		internal bool destroyed;
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		/// <summary>
		/// The object is marked destroyed at once, and a GameObject takes its children with it,
		/// whereas Unity delays destruction until after the current frame's updates.
		/// </summary>
		public static void Destroy(Object o) => o.Kill();
		internal virtual void Kill() => destroyed = true;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public int layer;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform { get; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				PlayerLoop.behaviours.Add(behaviour);
				PlayerLoop.Send(behaviour, "Awake");
			}
			return component;
		}

		internal override void Kill()
		{
			base.Kill();
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Kill();
			transform.SetParent(null);
			components.ForEach(component => component.destroyed = true);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		/// <summary>Components of active objects, this one and those below it, depth first.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found)
		{
			if (!t.gameObject.activeSelf)
				return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t.children)
				Collect(child, found);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	/// <summary>Positions only add up: a parent's scale and rotation don't move its children.</summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			position = world;
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
		public Bounds bounds
		{
			get
			{
				Vector2 size = sprite == null ? default : sprite.size;
				// The sprite is treated as centred on the object's position and scaled by the
				// local scale alone, whereas Unity's bounds use the sprite's pivot and the full
				// world transform.
				return new Bounds(transform.position, new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y));
			}
		}
	}

	public class Sprite : Object
	{
		internal Vector2 size;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
			=> new Sprite { size = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit) };
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// This only prints the clip name and volume, while Unity plays the clip through a
		/// temporary audio source at the given point.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
			=> Console.WriteLine("sound " + clip.name + " at volume " + volume);
	}

	public class Collider2D : Behaviour { }

	public static class Resources
	{
		/// <summary>
		/// Reads Resources/&lt;path&gt;.* beside the build. A prefab file holds its component class; a
		/// sprite is its PNG's size at 100 pixels a unit. A missing file gives null.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
			if (file == null)
				return null;
			Object asset;
			// Each load builds a fresh live object whose Awake has already run and which joins the
			// player loop, whereas Unity returns the prefab asset, which enters the scene only
			// through Instantiate.
			if (typeof(T) == typeof(GameObject))
				asset = Prefab(name, File.ReadAllText(file).Trim());
			else if (typeof(T) == typeof(Sprite))
			{
				byte[] png = File.ReadAllBytes(file);
				asset = new Sprite { size = new Vector2(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)) / 100f, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) / 100f) };
			}
			else if (typeof(T) == typeof(TextAsset))
				asset = new TextAsset { text = File.ReadAllText(file) };
			else
				asset = new AudioClip();
			asset.name = name;
			return (T)asset;
		}

		static GameObject Prefab(string name, string className)
		{
			GameObject prefab = new GameObject(name);
			Fill(prefab.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null)));
			return prefab;
		}

		/// <summary>Each unset public field of a GameObject or component type gets a child named after it.</summary>
		static void Fill(Component component)
		{
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.GetValue(component) != null || (field.FieldType != typeof(GameObject) && !field.FieldType.IsSubclassOf(typeof(Component))))
					continue;
				GameObject child = new GameObject(field.Name);
				child.transform.SetParent(component.transform);
				if (field.FieldType == typeof(GameObject))
					field.SetValue(component, child);
				else
				{
					Component value = child.AddComponent(field.FieldType);
					Fill(value);
					field.SetValue(component, value);
				}
			}
		}
	}

	/// <summary>The engine's part of a frame: Start once, then Update, for enabled behaviours on active objects.</summary>
	public static class PlayerLoop
	{
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		internal static void Send(MonoBehaviour behaviour, string message)
			=> behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);

		public static void Frame(float deltaTime = 1f / 60)
		{
			Time.deltaTime = deltaTime;
			behaviours.RemoveAll(behaviour => !behaviour);
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
			{
				if (!behaviour || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
					continue;
				if (!behaviour.started)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
				if (behaviour)
					Send(behaviour, "Update");
			}
			DG.Tweening.Tween.Step(deltaTime);
			Input.Clear();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = new Color(0, 0, 0);
		public int fontSize = 40;
		/// <summary>Estimated: a character is 0.6 of the font size wide.</summary>
		public float preferredWidth => text.Length * fontSize * 0.6f;
	}
}
