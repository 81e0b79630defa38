// Stand-in for the Unity engine: the scene graph (objects, components, transforms). It renders
// nothing; EngineHost runs the frames and sends the messages as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_destroyed;

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
			bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o && this == o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			GameObject clone = ((GameObject)original).Clone(null);
			EngineHost.ActivityChanged(clone, false);
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = ((GameObject)original).Clone(null);
			clone.transform.localPosition = position;
			clone.transform.rotation = rotation;
			EngineHost.ActivityChanged(clone, false);
			return clone;
		}

		// Removed at the end of the frame, as in Unity.
		public static void Destroy(Object obj)
		{
			EngineHost.s_destroy.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			while (go.transform.parent != null)
			{
				go = go.transform.parent.gameObject;
			}
			go.m_keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in EngineHost.s_objects)
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go.m_components)
					{
						if (c is T t) found.Add(t);
					}
				}
			}
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_keep;
		internal bool m_asset;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.m_gameObject = this;
			EngineHost.s_objects.Add(this);
		}

		public bool activeSelf { get { return m_active; } }

		// Prefabs and resources are assets: never active, never updated.
		public bool activeInHierarchy
		{
			get { return m_active && !m_asset && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool was = activeInHierarchy;
			m_active = value;
			EngineHost.ActivityChanged(this, was);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in m_components)
			{
				if (c is T t) return t;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			T c = Activator.CreateInstance<T>();
			c.m_gameObject = this;
			m_components.Add(c);
			if (activeInHierarchy && !EngineHost.s_loading) EngineHost.Enable(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			return EngineHost.s_objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		// As in Unity, an object that is not active in the hierarchy gets no message.
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in m_components.ToArray())
			{
				EngineHost.Call(c, methodName, value);
			}
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.m_active = m_active;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			copy.transform.m_parent = parent;
			if (parent != null) parent.m_children.Add(copy.transform);
			foreach (Component c in m_components)
			{
				Component cc = c.Copy();
				cc.m_gameObject = copy;
				copy.m_components.Add(cc);
			}
			foreach (Transform child in transform.m_children)
			{
				child.gameObject.Clone(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }

		internal Component Copy()
		{
			Component c = (Component)MemberwiseClone();
			c.m_awoken = c.m_started = false;
			return c;
		}
	}

	public class Transform : Component
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation;

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		// As in Unity, the world position stays when the parent changes.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				bool was = gameObject.activeInHierarchy;
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null) value.m_children.Add(this);
				position = world;
				EngineHost.ActivityChanged(gameObject, was);
			}
		}

		public Transform Find(string name)
		{
			return m_children.Find(t => t.gameObject.name == name);
		}

		public Transform FindChild(string name) { return Find(name); }
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		// The first step runs at once; each later one once a frame, after Update, while active.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				EngineHost.s_coroutines.Add(new EngineHost.Coroutine { owner = this, routine = routine, frame = EngineHost.s_frame });
			}
		}
	}
}
