// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour
// and Transform. The object tree, activation and messages are real; Stubs.Engine runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using Stubs;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>Clones a GameObject with its whole hierarchy.</summary>
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be cloned here; any other Object fails the cast, unlike Unity,
			// which also clones a component together with its whole GameObject.
			return Engine.Clone((GameObject)original);
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.DestroyLater(obj, t);
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		/// <summary>A destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			if(IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
	}

	public class SerializeField : Attribute { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		readonly Transform m_Transform;
		bool m_ActiveSelf = true;

		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.gameObject = this;
			m_Components.Add(m_Transform);
			Engine.s_Roots.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !m_Destroyed && m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Components of an object that becomes active in the hierarchy wake up.</summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			// Going inactive calls no OnDisable here, unlike Unity.
			if(!was && activeInHierarchy) Engine.Activate(this);
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach(Component c in m_Components)
			{
				if(type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Engine.Attach(this, c);
			if(activeInHierarchy) Engine.Wake(c);
			return c;
		}

		/// <summary>Calls the method of that name on every script of this object.</summary>
		public void SendMessage(string methodName)
		{
			foreach(Component c in m_Components.ToArray())
			{
				if(c is MonoBehaviour && !c.m_Destroyed) Engine.Invoke(c, methodName, null);
			}
		}

		/// <summary>Finds an active object by its path from a root, such as "Game/Stage".</summary>
		public static GameObject Find(string path)
		{
			string[] names = path.Trim('/').Split('/');
			foreach(GameObject root in Engine.s_Roots.ToArray())
			{
				// A path of one name matches only root objects here, unlike Unity, which then
				// searches the whole scene for an active object of that name.
				if(root.name != names[0] || !root.activeInHierarchy) continue;
				Transform t = root.transform;
				for(int i = 1; t != null && i < names.Length; i++)
				{
					t = t.Child(names[i], true);
				}
				if(t != null) return t.gameObject;
			}
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }

		/// <summary>Advances an engine part by one frame of scaled time.</summary>
		internal virtual void Tick(float deltaTime) { }

		/// <summary>Makes a clone's own copies of what must not be shared.</summary>
		internal virtual void OnCloned() { }

		internal Component CloneBuiltIn() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		internal bool m_Awoken;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				bool was = m_Enabled;
				m_Enabled = value;
				// Turning a script off calls no OnDisable here, unlike Unity, which calls it when
				// an enabled script on an active object is disabled.
				if(!was && value && m_Awoken && gameObject.activeInHierarchy) Engine.Invoke(this, "OnEnable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;
		Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				bool was = gameObject.activeInHierarchy;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if(m_Parent != null) m_Parent.m_Children.Remove(this);
				else Engine.s_Roots.Remove(gameObject);
				m_Parent = value;
				if(value != null) value.m_Children.Add(this);
				else Engine.s_Roots.Add(gameObject);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				m_LocalScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
				if(!was && gameObject.activeInHierarchy) Engine.Activate(gameObject);
			}
		}

		internal void SetParentRaw(Transform parent)
		{
			m_Parent = parent;
			parent.m_Children.Add(this);
		}

		/// <summary>Finds a child by name or by a path of names, inactive children included.</summary>
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach(string n in path.Split('/'))
			{
				t = t.Child(n, false);
				if(t == null) return null;
			}
			return t;
		}

		internal Transform Child(string n, bool activeOnly)
		{
			foreach(Transform c in m_Children)
			{
				if(c.name == n && (!activeOnly || c.gameObject.activeInHierarchy)) return c;
			}
			return null;
		}

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
	}
}
