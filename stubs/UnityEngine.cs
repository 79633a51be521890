// Stand-in for the Unity engine (namespace UnityEngine): it runs the game's scripts as the engine
// would, frame by frame, without drawing anything. The host (example/) registers a builder for each
// level in Engine.levels and calls Engine.Step for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = Distance(current, target);
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
		public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		public static int Max(int a, int b) => Math.Max(a, b);
		public static int Min(int a, int b) => Math.Min(a, b);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed) => generator = new System.Random(seed);
		public static int Range(int min, int max) => generator.Next(min, max);
		public static float value => (float)generator.NextDouble();
	}

	public static class Time
	{
		/// <summary>
		/// The frame time is fixed at 1/30 s and can be set. In Unity, deltaTime is read-only and
		/// measured from real frame times.
		/// </summary>
		public static float deltaTime = 1f / 30;
		public static float time;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public enum KeyCode { UpArrow, LeftArrow, RightArrow }

	public static class Input
	{
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
	}

	/// <summary>Kept in the file at path, so the values last from one run to the next.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, float> values;
		static string loadedPath;

		public static Dictionary<string, float> All
		{
			get
			{
				if (loadedPath != path)
				{
					loadedPath = path;
					values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture)) : new Dictionary<string, float>();
				}
				return values;
			}
		}

		/// <summary>
		/// Every value is stored as a float, so GetInt truncates whatever was saved; for example,
		/// 2.9 gives 2. Unity keeps int and float values apart.
		/// </summary>
		public static int GetInt(string key) => (int)GetFloat(key);
		public static float GetFloat(string key) => All.TryGetValue(key, out float value) ? value : 0;
		public static void SetInt(string key, int value) => SetFloat(key, value);

		/// <summary>
		/// The file is rewritten on every set, whereas Unity writes to disk on quit or on
		/// PlayerPrefs.Save.
		/// </summary>
		public static void SetFloat(string key, float value)
		{
			All[key] = value;
			File.WriteAllLines(path, All.Select(p => p.Key + "\t" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
		}
	}

	public static class Application
	{
		public static int loadedLevel;

		public static void LoadLevel(int index) => Engine.pendingLevel = index;
	}

	/// <summary>
	/// == is not overloaded here, so a destroyed object still differs from null except through the
	/// bool conversion; Unity's == treats it as null.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>False for null and for a destroyed object.</summary>
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		/// <summary>Copies the whole hierarchy; references inside it point at the copy's own parts.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			// Only a GameObject can be copied, and the rotation is ignored; Unity also clones
			// components and applies the rotation.
			GameObject copy = Copy((GameObject)original, null, map);
			foreach (Object part in map.Values)
				if (part is Component && !(part is Transform))
					Remap(part, map);
			copy.transform.position = position;
			Engine.Wake(copy);
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag, self = original.self };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component component in original.components.Skip(1))
			{
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour)
					behaviour.awoken = behaviour.started = behaviour.on = false;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		static void Remap(Object part, Dictionary<Object, Object> map)
		{
			for (Type type = part.GetType(); type != typeof(Object); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(part);
					if (value is Object o && map.TryGetValue(o, out Object mapped))
						field.SetValue(part, mapped);
					else if (value is Object[] array)
					{
						array = (Object[])array.Clone();
						for (int i = 0; i < array.Length; i++)
							if (array[i] is not null && map.TryGetValue(array[i], out mapped))
								array[i] = mapped;
						field.SetValue(part, array);
					}
				}
		}

		/// <summary>Takes effect at the end of the frame, or t seconds later.</summary>
		public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool self = true, prefab;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			self = value;
			if (!wasActive)
				Engine.Wake(this);
			else if (!value)
				Engine.Sleep(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public bool CompareTag(string tag) => this.tag == tag;
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		/// <summary>
		/// A method that no behaviour defines is skipped silently, while Unity by default logs an
		/// error when a message has no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(behaviour, methodName, value == null ? new object[0] : new[] { value });
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	/// <summary>Positions only: no rotation or scale enters them.</summary>
	public class Transform : Component
	{
		public Vector3 localPosition, eulerAngles;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
		public void Rotate(Vector3 eulers) => eulerAngles += eulers;
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started, on;

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.timers.Add(new Engine.Timer { owner = this, name = methodName, due = Time.time + time, rate = repeatRate, frame = Engine.frame });

		public void CancelInvoke(string methodName)
		{
			foreach (Engine.Timer timer in Engine.timers)
				if (timer.owner == this && timer.name == methodName)
					timer.dead = true;
		}

		public void StartCoroutine(IEnumerator routine)
		{
			var timer = new Engine.Timer { owner = this, body = routine };
			Engine.Resume(timer);
			Engine.timers.Add(timer);
		}
	}

	/// <summary>A box of the given size around its object's position.</summary>
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal float Front => transform.position.z + size.z / 2;
		internal float Back => transform.position.z - size.z / 2;

		internal bool Overlaps(Collider other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y && Back < other.Front && other.Back < Front;
		}
	}

	/// <summary>Moves on a flat floor at height 0.</summary>
	public class CharacterController : Collider
	{
		public bool isGrounded;

		/// <summary>
		/// Other colliders never block the motion here, unlike Unity's CharacterController, which
		/// stops against them.
		/// </summary>
		public void Move(Vector3 motion)
		{
			Vector3 next = transform.position + motion;
			isGrounded = next.y <= 0;
			if (isGrounded)
				next.y = 0;
			transform.position = next;
		}
	}

	public class Camera : Component
	{
		public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault();
	}

	public class Material
	{
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public void SetVector(string name, Vector4 value) => vectors[name] = value;
		public Vector4 GetVector(string name) => vectors[name];
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;

		/// <summary>
		/// This only tracks whether the object is active; in Unity, isVisible is true only while
		/// some camera renders it.
		/// </summary>
		public bool isVisible => gameObject.activeInHierarchy;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioSource : Component
	{
		public bool isPlaying;

		/// <summary>
		/// This is only a flag: nothing sounds, and isPlaying stays true until Stop, whereas in
		/// Unity it turns false when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Animator : Component
	{
		public string state;

		public void Play(string stateName) => state = stateName;
	}

	/// <summary>The host's side of the engine: levels, prefabs, key presses and the frame loop.</summary>
	public static class Engine
	{
		internal class Timer
		{
			internal MonoBehaviour owner;
			internal string name;
			internal IEnumerator body;
			internal float due, rate;
			internal int frame;
			internal bool dead;
		}

		public static Dictionary<int, Action> levels = new Dictionary<int, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Timer> timers = new List<Timer>();
		internal static List<(Object, float)> destroys = new List<(Object, float)>();
		internal static int? pendingLevel;
		internal static int frame;
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building;

		public static IEnumerable<GameObject> Objects => objects;

		/// <summary>Makes g a template outside the scene, for Instantiate to copy.</summary>
		public static void Prefab(GameObject g)
		{
			g.prefab = true;
			objects.Remove(g);
			foreach (Transform child in g.transform.children)
				Prefab(child.gameObject);
		}

		/// <summary>GetKeyDown answers true for the next frame.</summary>
		public static void Press(KeyCode key) => Input.pressed.Add(key);

		internal static void Call(object target, string name, params object[] args)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo method))
				methods[(type, name)] = method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
			method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Wake(GameObject g)
		{
			if (building || g.prefab || !g.activeInHierarchy)
				return;
			foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!behaviour.awoken)
				{
					behaviour.awoken = true;
					Call(behaviour, "Awake");
				}
				if (!behaviour.on && g.activeInHierarchy)
				{
					behaviour.on = true;
					Call(behaviour, "OnEnable");
				}
			}
			foreach (Transform child in g.transform.children.ToArray())
				Wake(child.gameObject);
		}

		internal static void Sleep(GameObject g)
		{
			foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToArray())
				if (behaviour.on)
				{
					behaviour.on = false;
					foreach (Timer timer in timers)
						if (timer.owner == behaviour && timer.body != null)
							timer.dead = true;
					Call(behaviour, "OnDisable");
				}
			foreach (Transform child in g.transform.children.ToArray())
				Sleep(child.gameObject);
		}

		internal static void Resume(Timer routine)
		{
			if (!routine.body.MoveNext())
				routine.dead = true;
			routine.due = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
			routine.frame = frame;
		}

		static MonoBehaviour[] Behaviours() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.on).ToArray();

		/// <summary>One frame of Time.deltaTime seconds.</summary>
		public static void Step()
		{
			frame++;
			Time.time += Time.deltaTime;
			foreach (GameObject g in objects.ToArray())
				Wake(g);
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.on && !behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.on && behaviour.started)
					Call(behaviour, "Update");
			foreach (Timer timer in timers.ToArray())
			{
				if (timer.dead || timer.due > Time.time || timer.frame >= frame)
					continue;
				if (timer.owner.destroyed)
					timer.dead = true;
				else if (timer.body != null)
					Resume(timer);
				else
				{
					timer.dead = timer.rate < 0;
					timer.due += timer.rate;
					Call(timer.owner, timer.name);
				}
			}
			timers.RemoveAll(t => t.dead);
			TriggerContacts();
			Input.pressed.Clear();
			foreach ((Object obj, float due) in destroys.ToArray())
				if (due <= Time.time)
				{
					destroys.Remove((obj, due));
					// Only game objects are removed; a component handed to Destroy is dropped
					// unchanged, and no OnDestroy runs, while Unity removes the component and
					// calls OnDestroy.
					if (obj is GameObject g && !g.destroyed)
					{
						if (g.activeInHierarchy)
							Sleep(g);
						g.transform.parent = null;
						Kill(g);
					}
				}
			if (pendingLevel != null)
				Load();
		}

		/// <summary>
		/// Any two overlapping active colliders send OnTriggerEnter to both objects, once until
		/// they separate, with no isTrigger flag, which Unity needs on one of the two.
		/// </summary>
		static void TriggerContacts()
		{
			Collider[] colliders = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().OrderBy(c => c.Back).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length && colliders[j].Back < colliders[i].Front; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.Overlaps(b))
						continue;
					now.Add((a, b));
					if (contacts.Contains((a, b)) || contacts.Contains((b, a)))
						continue;
					a.gameObject.SendMessage("OnTriggerEnter", b);
					b.gameObject.SendMessage("OnTriggerEnter", a);
				}
			contacts = now;
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component component in g.components)
				component.destroyed = true;
			foreach (Transform child in g.transform.children)
				Kill(child.gameObject);
		}

		static void Load()
		{
			// The old level's objects are only marked destroyed: no OnDisable or OnDestroy runs,
			// though Unity calls both when a level unloads.
			foreach (GameObject g in objects.ToArray())
				Kill(g);
			timers.Clear();
			destroys.Clear();
			contacts.Clear();
			Application.loadedLevel = pendingLevel.Value;
			pendingLevel = null;
			building = true;
			levels[Application.loadedLevel]();
			building = false;
			foreach (GameObject g in objects.ToArray())
				Wake(g);
		}
	}
}
