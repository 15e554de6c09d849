// Stand-in for the Unity engine: only the members this project calls. Engine is for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// A destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a != null && (object)b != null) return ReferenceEquals(a, b);
			Object other = (object)a == null ? b : a;
			return (object)other == null || other.destroyed;
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// Copies the GameObject with its children and components; serialized fields that refer inside it point at the copies.
		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Copy(source, map).name = source.name + "(Clone)";
			foreach (Component from in map.Keys.OfType<Component>())
			{
				foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// Here any public field is copied by reference, delegates and lists included;
					// Unity copies only serializable fields and copies lists by value.
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					object v = f.GetValue(from);
					f.SetValue(map[from], v is Object o && map.TryGetValue(o, out Object c) ? c : v);
				}
			}
			foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>()) if (b.gameObject.activeInHierarchy) Engine.Wake(b);
			return (T)map[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()), false);
			}
			foreach (GameObject child in source.transform.children) Copy(child, map).transform.parent = copy.transform;
			return copy;
		}

		/// Takes effect at the end of the frame.
		public static void Destroy(Object obj) => Engine.doomed.Add(obj);

		internal virtual void Kill() => destroyed = true;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Add(new Transform(), false);
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Here activating wakes nothing at once, and Awake waits for the next Engine.Frame; Unity
		/// calls it inside SetActive(true).
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T AddComponent<T>() where T : Component, new() => (T)Add(new T(), true);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		internal Component Add(Component c, bool wake)
		{
			c.go = this;
			components.Add(c);
			if (wake && c is MonoBehaviour b && activeInHierarchy) Engine.Wake(b);
			return c;
		}

		internal override void Kill()
		{
			base.Kill();
			components.ForEach(c => c.destroyed = true);
			transform.children.ForEach(g => g.Kill());
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public Renderer renderer => GetComponent<Renderer>();
		public T GetComponent<T>() => go.GetComponent<T>();

		/// Calls the parameterless method of that name, whatever its access, on each MonoBehaviour of an active object.
		public void SendMessage(string methodName)
		{
			bool received = false;
			if (go.activeInHierarchy) foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) received |= Engine.Call(b, methodName);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal override void Kill()
		{
			base.Kill();
			go.components.Remove(this);
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// Setting parent here leaves localPosition unchanged; Unity's parent setter keeps the
		/// world position and adjusts localPosition.
		/// </summary>
		public Transform parent { get; set; }
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		internal List<GameObject> children => Engine.objects.Where(g => ReferenceEquals(g.transform.parent, this)).ToList();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		/// Runs the coroutine at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine) => Run(new Coroutine { routine = routine });
		public Coroutine StartCoroutine(string methodName) => Run(new Coroutine { routine = (IEnumerator)Engine.Find(this, methodName).Invoke(this, null), name = methodName });
		public void StopCoroutine(string methodName) => coroutines.RemoveAll(c => c.name == methodName);

		Coroutine Run(Coroutine c)
		{
			coroutines.Add(c);
			if (!c.Step()) coroutines.Remove(c);
			return c;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string name;
		internal int resumeFrame;

		/// On to the next yield: null waits a frame, WaitForSeconds its frames of 1/60 s.
		internal bool Step()
		{
			bool more = routine.MoveNext();
			resumeFrame = Engine.frame + (int)Math.Max(1, Math.Round(((routine.Current as WaitForSeconds)?.seconds ?? 0) * 60));
			return more;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		public static int frame;

		public static void Frame()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.enabled || !b.gameObject.activeInHierarchy) continue;
				Wake(b);
				if (!b.started) Call(b, "Start", b.started = true);
				Call(b, "Update");
			}
			foreach (MonoBehaviour b in Behaviours(true))
			{
				foreach (Coroutine c in b.coroutines.ToList())
				{
					if (!b.gameObject.activeInHierarchy) b.coroutines.Clear();
					else if (b.coroutines.Contains(c) && frame >= c.resumeFrame && !c.Step()) b.coroutines.Remove(c);
				}
			}
			doomed.ToList().ForEach(o => o.Kill());
			doomed.Clear();
			frame++;
		}

		public static void Pause(bool paused) => Behaviours().ForEach(b => Call(b, "OnApplicationPause", paused));

		public static void Quit()
		{
			// OnDisable is sent only here; Unity also sends it on SetActive(false) and on Destroy.
			Behaviours().ForEach(b => Call(b, "OnDisable"));
			objects.Clear();
			doomed.Clear();
		}

		static List<MonoBehaviour> Behaviours(bool all = false) => objects.ToList().Where(g => all || g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.awoken) Call(b, "Awake", b.awoken = true);
		}

		internal static MethodInfo Find(object target, string name) => target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		internal static bool Call(object target, string name, params object[] args)
		{
			MethodInfo m = Find(target, name);
			m?.Invoke(target, m.GetParameters().Length == 0 ? null : args);
			return m != null;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
	}

	public struct Quaternion
	{
		System.Numerics.Quaternion value;
		public static Quaternion identity => new Quaternion { value = System.Numerics.Quaternion.Identity };
		/// In degrees, about z, then x, then y, as Unity turns them.
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { value = System.Numerics.Quaternion.CreateFromYawPitchRoll(y * Degree, x * Degree, z * Degree) };
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { value = a.value * b.value };
		const float Degree = (float)Math.PI / 180;
	}

	public struct Color
	{
		public float r, g, b, a;
	}

	public class Material
	{
		public Color color;
	}

	public class Renderer : Component
	{
		public Material material { get; } = new Material();
	}

	public class Collider2D : Behaviour { }

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Plays nothing, unlike Unity.
		/// </summary>
		public void Play() { }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static KeyCode keyUp;
		public static bool mouseButton;
		public static Vector3 mousePosition;
		public static bool GetKeyUp(KeyCode key) => keyUp == key;
		/// <summary>
		/// Only button 0 can read as pressed here; Unity also reports the other buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && mouseButton;
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 1/60 s per frame; Unity's deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime => 1 / 60f;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640 by 960; Unity reports the actual screen size.
		/// </summary>
		public static int width = 640, height = 960;
	}

	public static class Random
	{
		static System.Random source = new System.Random();
		public static int Range(int min, int max) => source.Next(min, max);
		/// <summary>
		/// max is never returned here; Unity's float Range can return max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Resources
	{
		/// <summary>
		/// Always null here; Unity returns the asset at that path when there is one.
		/// </summary>
		public static Object Load(string path) => null;
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>
		/// Only logs; Unity opens the URL.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public static class SystemInfo
	{
		public static string operatingSystem => Environment.OSVersion.ToString();
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live in memory and Save writes nothing, so they last one run; Unity keeps them on
		/// the device.
		/// </summary>
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void Save() { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class SerializeField : Attribute { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
