// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events): only the members
// that src/, the billing stand-in and the start call. There is no renderer, physics or sound device;
// the host runs the frames with Engine.Frame and plays the physics' part itself.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original)
		{
			GameObject o = (GameObject)original;
			return Instantiate(o, o.transform.localPosition, o.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Copy();
			copy.transform.localPosition = position;
			copy.transform.rotation = rotation;
			copy.Wake();
			return copy;
		}

		/// <summary>
		/// As in Unity, the object goes at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.doomed.Add((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag;
		public Transform transform;
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			Attach(transform);
			all.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Rigidbody2D rigidbody2D
		{
			get { return GetComponent<Rigidbody2D>(); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Wake();
		}

		public Component AddComponent(System.Type type)
		{
			Component c = (Component)System.Activator.CreateInstance(type);
			Attach(c);
			Wake();
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			// Matches on the name alone; Unity's Find also takes a slash-separated path, which
			// this stub treats as a plain name.
			return all.Find(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// When no behaviour has a method of that name, nothing happens; Unity's SendMessage by
		/// default logs an error when there is no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
			{
				b.Call(methodName, value);
			}
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		/// <summary>
		/// Awake runs once, when the object is first active in the hierarchy.
		/// </summary>
		internal void Wake()
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList())
			{
				b.awake = true;
				b.Call("Awake");
			}
			foreach (Transform child in transform.children.ToList())
			{
				child.gameObject.Wake();
			}
		}

		internal GameObject Copy()
		{
			// The copy keeps the original's name; Unity's Instantiate names the copy with
			// "(Clone)" appended, so Find by the original name can find a copy here.
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.transform.localScale = transform.localScale;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			foreach (Component c in components.Where(c => c != transform))
			{
				copy.Attach(c.Clone());
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy().transform.SetParent(copy.transform);
			}
			return copy;
		}

		internal void Remove()
		{
			all.Remove(this);
			foreach (Transform child in transform.children)
			{
				child.gameObject.Remove();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = gameObject.components.OfType<T>().ToList();
			foreach (Transform child in transform.children)
			{
				if (includeInactive || child.gameObject.activeInHierarchy)
				{
					found.AddRange(child.GetComponentsInChildren<T>(includeInactive));
				}
			}
			return found.ToArray();
		}

		internal virtual Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale;
		public Vector3 localEulerAngles;
		public Quaternion rotation;
		public Transform parent { get; private set; }

		public Vector3 position
		{
			// Only adds up parent positions; Unity also applies each parent's rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform p)
		{
			if (parent != null)
			{
				parent.children.Remove(this);
			}
			// The local position stays as it was; Unity's SetParent by default keeps the world
			// position and changes the local one instead.
			parent = p;
			if (p != null)
			{
				p.children.Add(this);
			}
			gameObject.Wake();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awake;
		internal bool started;

		public static void print(object message)
		{
			System.Console.WriteLine(message);
		}

		internal void Call(string methodName, params object[] args)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
			{
				m.Invoke(this, args);
			}
		}

		internal override Component Clone()
		{
			MonoBehaviour b = (MonoBehaviour)base.Clone();
			b.awake = b.started = false;
			return b;
		}
	}

	/// <summary>
	/// The player loop: the host calls Frame once a frame, NewScene before it builds a scene.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static KeyCode[] keys = new KeyCode[0];

		public static void NewScene()
		{
			GameObject.all.Clear();
			doomed.Clear();
		}

		/// <summary>
		/// Start for each behaviour that has not started, then Update on the active ones, then Start
		/// again for those that Update made active, then the destroyed objects go.
		/// </summary>
		public static void Frame(float deltaTime, params KeyCode[] pressed)
		{
			Time.deltaTime = deltaTime;
			keys = pressed;
			StartFresh();
			foreach (MonoBehaviour b in Live())
			{
				if (b.started && b.gameObject.activeInHierarchy)
				{
					b.Call("Update");
				}
			}
			StartFresh();
			foreach (GameObject go in doomed)
			{
				if (go.transform.parent != null)
				{
					go.transform.parent.children.Remove(go.transform);
				}
				go.Remove();
			}
			doomed.Clear();
			keys = new KeyCode[0];
		}

		static void StartFresh()
		{
			List<MonoBehaviour> fresh;
			while ((fresh = Live().Where(b => !b.started).ToList()).Count > 0)
			{
				foreach (MonoBehaviour b in fresh)
				{
					b.started = true;
					b.Call("Start");
				}
			}
		}

		static List<MonoBehaviour> Live()
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Reads Resources/path.prefab beside the program: one object a line, its name and then its
		/// component if any; a line indented two spaces more than the one above is its child. The
		/// template sits under an inactive holder, so it gets no frames and Find doesn't see it.
		/// </summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".prefab");
			if (!File.Exists(file))
			{
				return null;
			}
			GameObject holder = new GameObject("Resources");
			holder.SetActive(false);
			GameObject root = new GameObject(Path.GetFileName(path));
			root.transform.SetParent(holder.transform);
			List<KeyValuePair<int, GameObject>> stack = new List<KeyValuePair<int, GameObject>>();
			stack.Add(new KeyValuePair<int, GameObject>(-2, root));
			foreach (string line in File.ReadAllLines(file))
			{
				int indent = line.Length - line.TrimStart().Length;
				string[] part = line.Trim().Split(' ');
				GameObject go = new GameObject(part[0]);
				if (part.Length > 1)
				{
					go.AddComponent(System.Type.GetType("UnityEngine.UI." + part[1]));
				}
				while (stack[stack.Count - 1].Key >= indent)
				{
					stack.RemoveAt(stack.Count - 1);
				}
				go.transform.SetParent(stack[stack.Count - 1].Value.transform);
				stack.Add(new KeyValuePair<int, GameObject>(indent, go));
			}
			return root;
		}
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

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public struct Quaternion
	{
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale;
	}

	public class Collision2D
	{
		public GameObject gameObject;

		public Collision2D(GameObject other)
		{
			gameObject = other;
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		/// <summary>
		/// There is no sound device: the clip's name is printed.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
			System.Console.WriteLine("sound: " + clip.name);
		}

		public bool isPlaying
		{
			// A fixed false in this stub; in Unity it is true while a clip plays.
			get { return false; }
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>
		/// The maximum is excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public enum RuntimePlatform
	{
		Android = 11
	}

	public static class Application
	{
		public static RuntimePlatform platform;
		public static string persistentDataPath;
	}
}

namespace UnityEngine.UI
{
	public class Button : Component
	{
		public UnityEvent onClick = new UnityEvent();

		internal override Component Clone()
		{
			Button b = (Button)base.Clone();
			b.onClick = new UnityEvent();
			return b;
		}
	}

	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;

		public void AddListener(UnityAction call)
		{
			calls += call;
		}

		public void Invoke()
		{
			if (calls != null)
			{
				calls();
			}
		}
	}
}
