// Engine stand-in (not the engine): objects, components, the transform hierarchy and behaviours,
// with the members that the game's scripts call. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original)
		{
			if (original is Component c)
				return ((GameObject)Instantiate(c.gameObject)).GetComponent(c.GetType());
			GameObject copy = ((GameObject)original).Copy(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = ((GameObject)original).transform.position;
			if (copy.activeInHierarchy)
				Engine.Awaken(copy);
			return copy;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.objects.Where(go => go.activeInHierarchy)
				.SelectMany(go => type == typeof(GameObject) ? new Object[] { go } : go.components.Where(type.IsInstanceOfType).ToArray<Object>())
				.ToArray();
		}

		internal Object Copy() { return (Object)MemberwiseClone(); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep, visible;
		private bool _active = true;

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy { get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public Animation animation { get { return GetComponent<Animation>(); } }

		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SetActive(bool value)
		{
			_active = value;
			if (value && activeInHierarchy)
				Engine.Awaken(this);
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (!Engine.building && activeInHierarchy)
				Engine.Awaken(this);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		/// <summary>Copies this object, its children and every component's fields, under the given parent.</summary>
		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy._active = _active;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			foreach (Component c in components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)c.Copy();
				clone.Reset();
				copy.Attach(clone);
			}
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Copy(copy.transform);
			return copy;
		}

		/// <summary>Finds an active object by name or path ("a/b": b, child of a; "/a": a root).</summary>
		public static GameObject Find(string path) { return FindAll(path).FirstOrDefault(); }

		internal static IEnumerable<GameObject> FindAll(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			return Engine.objects.ToArray().Where(go => go.activeInHierarchy && (path == string.Empty || go.Matches(parts, parts.Length - 1, path.StartsWith("/"))));
		}

		private bool Matches(string[] parts, int i, bool rooted)
		{
			if (name != parts[i])
				return false;
			Transform parent = transform.parent;
			if (i == 0)
				return !rooted || parent == null;
			return parent != null && parent.gameObject.Matches(parts, i - 1, rooted);
		}

		public override string ToString() { return transform.Path; }
	}

	public class Component : Object
	{
		internal bool awoken;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public Camera camera { get { return GetComponent<Camera>(); } }

		public Animation animation { get { return GetComponent<Animation>(); } }

		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		internal virtual void Reset() { awoken = false; destroyed = false; }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy)
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine, frame = Engine.frame };
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		internal override void Reset() { base.Reset(); started = false; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal bool done;

		/// <summary>Runs the routine to its next yield; a yielded WWW or coroutine holds it until that is done.</summary>
		internal void Step()
		{
			try
			{
				done = !routine.MoveNext();
			}
			catch (Exception e)
			{
				done = true;
				Debug.Write(e.ToString(), e.StackTrace, LogType.Exception);
			}
		}

		internal bool Waiting { get { return routine.Current is WWW www && !www.isDone || routine.Current is Coroutine co && !co.done; } }
	}

	public class Transform : Component
	{
		private Transform _parent;
		internal List<Transform> children = new List<Transform>();
		private Vector3 _localEulerAngles;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
				position = world;
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Vector3 localEulerAngles { get { return _localEulerAngles; } set { _localEulerAngles = Quaternion.Normalize(value); } }

		public Vector3 eulerAngles
		{
			get { return _parent == null ? localEulerAngles : Quaternion.Normalize(_parent.eulerAngles + localEulerAngles); }
			set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
		}

		public Quaternion localRotation
		{
			get { return new Quaternion { eulerAngles = localEulerAngles }; }
			set { localEulerAngles = value.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return new Quaternion { eulerAngles = eulerAngles }; }
			set { eulerAngles = value.eulerAngles; }
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = _parent == null ? Vector3.one : _parent.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		internal string Path { get { return (_parent == null ? "/" : _parent.Path + "/") + name; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>Finds a child by relative path, inactive children included.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}
	}
}
