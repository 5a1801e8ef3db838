// Stand-in for the Unity engine's objects, components and player loop (Unity is not on this machine):
// only the members that the scripts and the start program use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be cloned here, while Unity instantiates any Object.
			return ((GameObject)original).Clone(null);
		}

		public static void Destroy(Object o)
		{
			PlayerLoop.destroyQueue.Add(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			((GameObject)o).keep = true;
		}
	}

	public class GameObject : Object
	{
		public int layer;
		public readonly Transform transform = new Transform();
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool active = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform.gameObject = this;
			PlayerLoop.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only a flag changes here; Unity would also call OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Tree(true).Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		internal IEnumerable<GameObject> Tree(bool activeOnly = false)
		{
			return new[] { this }.Concat(transform.children.Where(c => c.gameObject.active || !activeOnly).SelectMany(c => c.gameObject.Tree(activeOnly)));
		}

		/// <summary>By name, or by a "Parent/Child" path that ends the object's own path, among active objects.</summary>
		public static GameObject Find(string path)
		{
			string[] names = path.Split('/');
			return PlayerLoop.objects.FirstOrDefault(o => o.activeInHierarchy && o.PathEndsWith(names, names.Length - 1));
		}

		bool PathEndsWith(string[] names, int i)
		{
			return name == names[i] && (i == 0 || (transform.parent != null && transform.parent.gameObject.PathEndsWith(names, i - 1)));
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
			{
				PlayerLoop.Call(b, methodName, value);
			}
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject c = new GameObject(name) { layer = layer, active = active };
			c.transform.localPosition = transform.localPosition;
			c.transform.Attach(parent);
			foreach (Component k in components)
			{
				Component copy = k.Copy();
				copy.gameObject = c;
				c.components.Add(copy);
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Clone(c.transform);
			}
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
		/// <summary>
		/// A shallow copy: references to other objects still point at the originals, while Unity
		/// redirects references inside the cloned hierarchy to the clones.
		/// </summary>
		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		Dictionary<string, float[]> invokes;

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			(invokes = invokes ?? new Dictionary<string, float[]>())[methodName] = new[] { Time.time + time, repeatRate };
		}

		public void CancelInvoke(string methodName)
		{
			invokes?.Remove(methodName);
		}

		internal void RunInvokes()
		{
			if (invokes == null)
			{
				return;
			}
			foreach (var pair in invokes.ToList())
			{
				while (invokes.ContainsKey(pair.Key) && pair.Value[0] <= Time.time + 1e-4f)
				{
					pair.Value[0] += pair.Value[1];
					PlayerLoop.Call(this, pair.Key, null);
				}
			}
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Transform parent
		{
			get { return parentTransform; }
			set { Vector3 p = position; Attach(value); position = p; }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }

		internal void Attach(Transform p)
		{
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
		}
	}

	/// <summary>
	/// The frame loop that the start program and the tests drive: Awake, Start, Update, invokes, OnGUI,
	/// then the deferred destructions, scene loads and quitting.
	/// </summary>
	public static class PlayerLoop
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string sceneToLoad;
		internal static bool quitting;
		public static bool running = true;

		public static void AddScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void Frame()
		{
			Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time.time += Time.deltaTime;
			// Physics advances by the whole frame time once, before any script runs, instead of in
			// fixed time steps as in Unity.
			Physics2D.Simulate(Time.deltaTime);
			// Awake waits for the next frame here, while Unity calls it as soon as an active
			// object is created; within one frame a new behaviour then gets Awake, Start and its
			// first Update in turn.
			Each(b => !b.awoken, b => { b.awoken = true; Call(b, "Awake", null); });
			Each(b => b.awoken && !b.started, b => { b.started = true; Call(b, "Start", null); });
			Each(b => b.started, b => { Call(b, "Update", null); b.RunInvokes(); });
			GUI.labels.Clear();
			GUI.textures = 0;
			Each(b => b.started, b => Call(b, "OnGUI", null));
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o is Component c)
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
				else if (!o.destroyed)
				{
					DestroyTree((GameObject)o);
				}
			}
			if (sceneToLoad != null || quitting)
			{
				objects.Where(o => o.transform.parent == null && (quitting || !o.keep)).ToList().ForEach(DestroyTree);
				if (quitting)
				{
					running = false;
				}
				else
				{
					scenes[sceneToLoad]();
				}
				sceneToLoad = null;
			}
		}

		static void Each(Func<MonoBehaviour, bool> when, Action<MonoBehaviour> act)
		{
			foreach (MonoBehaviour b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
			{
				if (when(b) && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && !b.gameObject.destroyed)
				{
					act(b);
				}
			}
		}

		static void DestroyTree(GameObject o)
		{
			foreach (Transform child in o.transform.children.ToList())
			{
				DestroyTree(child.gameObject);
			}
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
			{
				Call(b, "OnDestroy", null);
			}
			o.destroyed = true;
			o.components.ForEach(c => c.destroyed = true);
			o.transform.Attach(null);
			objects.Remove(o);
		}

		internal static void Call(MonoBehaviour target, string name, object arg)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
		}
	}
}
