// Plain stand-in for the Unity engine: objects, components, frames and coroutines, no rendering or physics.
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
		public string name = "";

		// Copies the object, its components' field values and its children into the main scene.
		public static Object Instantiate(Object original) => Copy((GameObject)original, null);

		// Destroyed at the end of the frame, with its children.
		public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

		static GameObject Copy(GameObject original, Transform parent)
		{
			// The copy keeps the original's name, where Unity names a clone with "(Clone)"
			// appended.
			var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			copy.transform.position = original.transform.position;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.SetParent(parent);
			foreach (var component in original.components.Where(c => !(c is Transform)))
			{
				// A shallow clone: fields that refer to other objects still point at the
				// originals, where Unity redirects references inside the copied hierarchy.
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (var child in original.transform.children)
				Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public List<Component> components = new List<Component>();

		public Transform transform;

		public string tag = "Untagged";

		public bool active = true;

		public bool destroyed;

		public string scene = SceneManagement.SceneManager.loading;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;

		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public virtual T AddComponent<T>() where T : Component, new()
		{
			// Awake waits for the next Engine.Frame here, where Unity calls it inside AddComponent
			// on an active object.
			var component = new T { gameObject = this };
			// Like Unity's serializer, unset public string fields start empty.
			foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(string) && f.GetValue(component) == null))
				field.SetValue(component, "");
			components.Add(component);
			return component;
		}

		public virtual Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		/// <summary>
		/// A tag no object uses gives null in this stub, unlike Unity, which throws for a tag that
		/// is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public virtual Component GetComponent(Type type) => gameObject.GetComponent(type);

		public virtual Component[] GetComponents(Type type) => gameObject.components.Where(type.IsInstanceOfType).ToArray();
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 position;

		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent;

		public List<Transform> children = new List<Transform>();

		public virtual void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		// A copy, so a child destroyed mid-loop does not end the loop.
		public virtual IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	// Awake, Start, FixedUpdate and Update are the scripts' own; the engine calls them by name.
	public class MonoBehaviour : Behaviour
	{
		public bool awoken;

		public bool begun;

		// Runs at once up to the first yield; the engine resumes it frame by frame.
		public virtual Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { routine = routine, owner = this };
			if (coroutine.Next())
				Engine.coroutines.Add(coroutine);
			return coroutine;
		}

		// Unity's log, kept off the screen.
		public static void print(object message) => Console.Error.WriteLine(message);
	}

	public class Coroutine
	{
		public IEnumerator routine;

		public MonoBehaviour owner;

		public float wait;

		public virtual bool Next()
		{
			if (!routine.MoveNext())
				return false;
			wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : 0;
			return true;
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}

	// The host's side: the live objects, and one frame at a time.
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();

		public static List<Coroutine> coroutines = new List<Coroutine>();

		public static List<GameObject> doomed = new List<GameObject>();

		// Takes an object and its children out of the live scene, as a prefab to instantiate.
		public static GameObject Prefab(GameObject prefab)
		{
			objects.Remove(prefab);
			foreach (var child in prefab.transform.children)
				Prefab(child.gameObject);
			return prefab;
		}

		// One frame; press holds the mouse down in it and tapped is the object under it.
		public static void Frame(float deltaTime, bool press = false, GameObject tapped = null)
		{
			Time.deltaTime = deltaTime;
			Input.pressed = press;
			var waiting = coroutines.ToList();
			// Unity sets no order; newest first lets a spawned cup update before the controller reloads the level.
			var behaviours = objects.AsEnumerable().Reverse().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
				.Where(b => Application.isPlaying || b.GetType().IsDefined(typeof(ExecuteInEditMode), true)).ToList();
			foreach (var behaviour in behaviours.Where(b => !b.awoken))
			{
				behaviour.awoken = true;
				Send(behaviour, "Awake");
			}
			foreach (var behaviour in behaviours.Where(b => b.enabled && !b.begun))
			{
				behaviour.begun = true;
				Send(behaviour, "Start");
			}
			if (tapped != null)
				foreach (var behaviour in tapped.components.OfType<MonoBehaviour>().ToList())
					Send(behaviour, "OnMouseDown");
			// FixedUpdate runs exactly once a frame, where Unity may run it none or several times
			// depending on the frame's length.
			foreach (var message in Application.isPlaying ? new[] { "FixedUpdate", "Update" } : new[] { "Update" })
				foreach (var behaviour in behaviours.Where(b => b.enabled))
					Send(behaviour, message);
			foreach (var coroutine in waiting)
			{
				coroutine.wait -= deltaTime;
				if (coroutine.wait <= 0.0001f && !coroutine.Next())
					coroutines.Remove(coroutine);
			}
			foreach (var obj in doomed.ToList())
				Kill(obj);
			doomed.Clear();
			coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
			Input.pressed = false;
		}

		static void Send(MonoBehaviour behaviour, string message)
		{
			if (behaviour.gameObject.activeInHierarchy)
				behaviour.GetType().GetMethod(message, Type.EmptyTypes)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		static void Kill(GameObject obj)
		{
			foreach (var child in obj.transform.children.ToList())
				Kill(child.gameObject);
			obj.destroyed = true;
			objects.Remove(obj);
			obj.transform.SetParent(null);
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;

		public bool sleeping;

		public virtual bool IsSleeping() => sleeping;

		public virtual void WakeUp() => sleeping = false;

		public virtual void Sleep() => sleeping = true;
	}

	public class Collider : Behaviour
	{
	}

	public class Collider2D : Behaviour
	{
	}

	public class Collision2D
	{
	}

	public class Camera : Behaviour
	{
		public static Camera main => (Camera)GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent(typeof(Camera));
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public struct Vector3
	{
		public float x;

		public float y;

		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public record struct Color(float r, float g, float b, float a = 1)
	{
		public static Color white = new Color(1, 1, 1);
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Input
	{
		public static bool pressed;

		public static bool GetMouseButtonDown(int button) => pressed && button == 0;
	}

	public static class Application
	{
		public static bool isPlaying = true;
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) => (int)Math.Round(f);
	}

	// Kept in a file, key=value a line, so a later run resumes.
	public static class PlayerPrefs
	{
		public static string file = "PlayerPrefs.txt";

		static Dictionary<string, string> values;

		static Dictionary<string, string> Values => values ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		public static void Open(string path)
		{
			file = path;
			values = null;
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static int GetInt(string key) => Values.TryGetValue(key, out var value) ? int.Parse(value) : 0;

		public static void SetInt(string key, int value) => Values[key] = value.ToString();

		public static void SetString(string key, string value) => Values[key] = value;

		public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";

		public Color color = Color.white;
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Additive
	}

	public static class SceneManager
	{
		// The host makes a scene's objects; those made while loading belong to that scene.
		public static Action<string> build;

		public static string loading = "";

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			loading = sceneName;
			// The scene is built at once inside the call, where Unity's LoadScene finishes the
			// load in a later frame.
			build(sceneName);
			loading = "";
		}

		public static void UnloadSceneAsync(string sceneName)
		{
			foreach (var obj in Engine.objects.Where(o => o.scene == sceneName && o.transform.parent == null).ToList())
				Object.Destroy(obj);
		}
	}
}
