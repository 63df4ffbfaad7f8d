// Stand-in for the Unity engine: objects, components, game objects and the transform hierarchy.
// A destroyed object compares equal to null, as in Unity; the frame loop lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_Name;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { if (!Dead(obj)) Engine.destroyQueue.Add(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }

		/// <summary>
		/// Marks the root of any object's hierarchy as kept, where Unity acts only on root
		/// GameObjects or components on them.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.kept = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Engine.Clone(source, out Dictionary<Object, Object> map);
			return map[original];
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects.ToList())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool awoken, enabledCalled;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

		/// <summary>What the host shows of this component, or null.</summary>
		internal virtual string Describe() { return null; }
		/// <summary>Work the stand-in itself does each frame (fades, loads, scroll inertia).</summary>
		internal virtual void EngineTick() { }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (awoken && m_GameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
				enabledCalled = value && awoken && m_GameObject.activeInHierarchy;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object[] args = value == null ? new object[0] : new[] { value };
			MethodInfo m = Engine.FindMethod(GetType(), methodName, args.Length);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, args));
		}

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool m_Active = true, kept, isAsset;
		public bool activeSelf { get { return m_Active; } }
		Transform m_Transform;

		/// <summary>Host: the tag that FindGameObjectsWithTag and Camera.main look for.</summary>
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.buildingAsset > 0;
			// Every GameObject gets a RectTransform here, while in Unity a plain new GameObject
			// gets a Transform, so a type test or a cast to RectTransform succeeds where Unity's
			// would not.
			m_Transform = new RectTransform();
			Attach(m_Transform);
			if (!isAsset) Engine.objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && !isAsset && m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			foreach (GameObject go in Engine.objects.ToList())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (was != activeInHierarchy && Engine.building == 0) Engine.Activate(this, value);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		/// <summary>Host: every live component of the type.</summary>
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T mine = GetComponent<T>();
			if (mine != null) return mine;
			foreach (Transform child in m_Transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Host: adds a component of a type known at run time.</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (Engine.building == 0 && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		void Attach(Component c)
		{
			c.m_GameObject = this;
			components.Add(c);
		}

		/// <summary>
		/// A message that no component has a method for is dropped silently here, whereas Unity's
		/// default, SendMessageOptions.RequireReceiver, logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToList())
			{
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName, value == null ? 0 : 1) ?? Engine.FindMethod(c.GetType(), methodName, 0);
				if (m != null) Engine.Guard(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }));
			}
		}
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		/// <summary>Host: the children in order.</summary>
		public IEnumerable<Transform> Children { get { return children.ToList(); } }

		/// <summary>
		/// worldPositionStays is ignored and localScale is left as it is, whereas Unity adjusts the
		/// local position, rotation and scale to keep the world pose when it is true.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			if (m_Parent != null) m_Parent.children.Remove(this);
			m_Parent = parent;
			if (parent != null) parent.children.Add(this);
			if (was != gameObject.activeInHierarchy && Engine.building == 0) Engine.Activate(gameObject, !was);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }
		public int GetSiblingIndex() { return m_Parent == null ? Engine.objects.Where(o => o.transform.parent == null).ToList().IndexOf(gameObject) : m_Parent.children.IndexOf(this); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
