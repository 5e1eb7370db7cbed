// Stand-in for the Unity engine (not Unity's code): objects, game objects, components, transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;
		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj, float t = 0f) { Runtime.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go) go.transform.root.gameObject.m_keep = true;
		}
		public static Object Instantiate(Object original) { return original.Copy(); }
		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Runtime.Objects())
				if (go.activeInHierarchy)
					found.AddRange(go.GetComponents(type));
			return found.ToArray();
		}
		// A plain copy for assets (meshes, clips, settings); game objects override this.
		internal virtual Object Copy() { Object o = (Object)MemberwiseClone(); o.m_destroyed = false; return o; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type);
			Serialization.FillNulls(so);
			Runtime.Call(so, "Awake");
			Runtime.Call(so, "OnEnable");
			return so;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true, m_keep, m_prefab;
		Transform m_transform;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			Runtime.s_objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy { get { return m_activeSelf && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (value == m_activeSelf) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (!was && activeInHierarchy) Runtime.Activate(this);
			else if (was && !activeInHierarchy) Runtime.Deactivate(this);
		}

		public void SetActiveRecursively(bool value)
		{
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively(value);
			SetActive(value);
		}

		internal void Attach(Component c) { c.m_gameObject = this; m_components.Add(c); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_type) == null && !req.m_type.IsAbstract) AddComponent(req.m_type);
			Component c = (Component)Activator.CreateInstance(type);
			Serialization.FillNulls(c);
			Attach(c);
			if (activeInHierarchy && !m_prefab) Runtime.Wake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return m_components.FindAll(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in GetComponents(typeof(MonoBehaviour)))
				received |= Runtime.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal override Object Copy() { return Serialization.CopyTree(this); }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awake, m_started;
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, null, options); }
		internal override Object Copy() { return ((GameObject)m_gameObject.Copy()).GetComponent(GetType()); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (value == m_enabled) return;
				m_enabled = value;
				if (m_awake && gameObject.activeInHierarchy) Runtime.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Runtime.Method(GetType(), methodName).Invoke(this, null));
		}
		public void StopAllCoroutines() { Runtime.s_routines.RemoveAll(r => r.m_owner == this); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 p = position;
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null) value.m_children.Add(this);
				position = p;
				if (value != null && value.gameObject.m_prefab) Runtime.MarkPrefab(gameObject);
			}
		}
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }
		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition); }
			set
			{
				if (m_parent == null) { localPosition = value; return; }
				Vector3 s = m_parent.lossyScale, v = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
				localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
			}
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public void Translate(Vector3 v) { position += rotation * v; }
	}

	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type m_type;
		public RequireComponent(Type type) { m_type = type; }
	}
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
