// Stand-in for the Unity engine (not Unity's code): the player loop, lifecycle messages, coroutines,
// destruction, scene loading and the serialization rules the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal bool m_done;
		internal int m_frame;
		internal float m_until;
		internal Coroutine m_waitFor;
	}

	internal static class Runtime
	{
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<Coroutine> s_routines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		internal static string s_nextLevel;
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		internal static List<GameObject> Objects() { return s_objects.FindAll(go => !go.m_destroyed && !go.m_prefab); }

		// The most derived method of that name, at any access level.
		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!s_methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length == 1)) m = mi;
				s_methods[key] = m;
			}
			return m;
		}

		// Calls a message method with the argument when it takes one, bare when it takes none; an
		// exception is logged as the engine does and the frame goes on.
		internal static bool Call(object target, string name, object arg = null)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return false;
			try {
				object ret = m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null);
				if (ret is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)ret);
			} catch (TargetInvocationException e) {
				Debug.Write(e.InnerException.GetType().Name + ": " + e.InnerException.Message, e.InnerException.StackTrace, LogType.Exception);
			}
			return true;
		}

		static bool Live(Component c) { return !c.m_destroyed && c.m_awake && c.gameObject.activeInHierarchy && !c.gameObject.m_prefab && (!(c is Behaviour) || ((Behaviour)c).enabled); }

		internal static void Wake(Component c)
		{
			if (c.m_awake || c.m_destroyed) return;
			c.m_awake = true;
			Call(c, "Awake");
			if (c is Behaviour && ((Behaviour)c).enabled && !c.m_destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			if (go.m_prefab) return;
			foreach (Component c in go.m_components.ToArray()) {
				if (!c.m_awake) Wake(c);
				else if (c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnEnable");
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.m_activeSelf) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c.m_awake && c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnDisable");
			s_routines.RemoveAll(r => r.m_owner.gameObject == go);
			foreach (Transform child in go.transform)
				if (child.gameObject.m_activeSelf) Deactivate(child.gameObject);
		}

		internal static void MarkPrefab(GameObject go)
		{
			go.m_prefab = true;
			s_objects.Remove(go);
			foreach (Transform child in go.transform) MarkPrefab(child.gameObject);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj) s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null) {
				if (go.activeInHierarchy) Deactivate(go);
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray()) {
					if (c.m_awake) Call(c, "OnDestroy");
					c.m_destroyed = true;
				}
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				s_objects.Remove(go);
			} else if (comp != null) {
				// Destroying a Transform takes down its whole object in this stub, whereas Unity
				// refuses to destroy a Transform and logs an error.
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				if (comp.m_awake && comp is Behaviour && ((Behaviour)comp).enabled && comp.gameObject.activeInHierarchy) Call(comp, "OnDisable");
				if (comp.m_awake) Call(comp, "OnDestroy");
				comp.gameObject.m_components.Remove(comp);
			}
			obj.m_destroyed = true;
			s_routines.RemoveAll(r => r.m_owner.m_destroyed);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine r = new Coroutine { m_owner = owner, m_routine = routine };
			Step(r);
			if (!r.m_done) s_routines.Add(r);
			return r;
		}

		static void Step(Coroutine r)
		{
			r.m_frame = Time.frameCount;
			r.m_waitFor = null;
			try {
				r.m_done = !r.m_routine.MoveNext();
			} catch (Exception e) {
				Debug.Write(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
				r.m_done = true;
			}
			if (r.m_done) return;
			// Only WaitForSeconds and a Coroutine are waited on in this stub, and any other
			// yielded value resumes on the next frame; Unity instead resumes WaitForEndOfFrame at
			// the end of the same frame and WaitForFixedUpdate after the fixed step.
			WaitForSeconds wait = r.m_routine.Current as WaitForSeconds;
			r.m_until = wait != null ? Time.time + wait.m_seconds : 0f;
			r.m_waitFor = r.m_routine.Current as Coroutine;
		}

		static void Each(List<Component> comps, string message)
		{
			foreach (Component c in comps)
				if (Live(c) && c.m_started) Call(c, message);
		}

		/// <summary>
		/// Frame never sends FixedUpdate in this stub, whereas Unity calls it on its fixed
		/// timestep; OnGUI is also sent once per frame here, where Unity sends it once for each GUI
		/// event in a frame.
		/// </summary>
		internal static void Frame(float dt)
		{
			Time.realtimeSinceStartup += dt;
			// deltaTime is the whole step times timeScale with no upper bound in this stub; Unity
			// caps it at Time.maximumDeltaTime.
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.NewFrame();

			List<Component> comps = new List<Component>();
			foreach (GameObject go in Objects()) comps.AddRange(go.GetComponents(typeof(Behaviour)));
			foreach (Component c in comps)
				if (Live(c) && !c.m_started) { c.m_started = true; Call(c, "Start"); }
			Each(comps, "Update");
			foreach (Coroutine r in s_routines.ToArray()) {
				if (r.m_done || r.m_frame >= Time.frameCount) continue;
				if (r.m_waitFor != null ? r.m_waitFor.m_done : Time.time >= r.m_until) Step(r);
			}
			s_routines.RemoveAll(r => r.m_done);
			Each(comps, "LateUpdate");
			Camera.current = Camera.main;
			Each(comps.FindAll(c => { Renderer r = c.GetComponent<Renderer>(); return r != null && r.enabled; }), "OnWillRenderObject");
			Camera.current = null;
			GUILayout.s_drawn.Clear();
			Each(comps, "OnGUI");
			GUILayout.s_click = null;

			foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
				if (d.Value <= Time.time) { s_destroys.Remove(d); DestroyNow(d.Key); }
			if (s_nextLevel != null) LoadLevel();
		}

		static void LoadLevel()
		{
			string level = s_nextLevel;
			s_nextLevel = null;
			Action build;
			if (!Engine.s_scenes.TryGetValue(level, out build)) {
				Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in Objects())
				if (go.transform.parent == null && !go.m_keep) DestroyNow(go);
			Application.loadedLevelName = level;
			Application.loadedLevel = new List<string>(Engine.s_scenes.Keys).IndexOf(level);
			build();
			foreach (GameObject go in Objects())
				foreach (Component c in go.GetComponents(typeof(MonoBehaviour)))
					if (Live(c)) Call(c, "OnLevelWasLoaded", Application.loadedLevel);
		}
	}

	// Unity's rules for serialized fields: public or [SerializeField], never null once made, and
	// copied by Instantiate with references inside the copy pointing at the copies.
	internal static class Serialization
	{
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						yield return f;
		}

		static bool IsPlainClass(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		internal static object New(Type t)
		{
			return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static void FillNulls(object o, int depth = 0)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(o.GetType())) {
				object v = f.GetValue(o);
				Type t = f.FieldType;
				if (v == null && t == typeof(string)) f.SetValue(o, "");
				else if (v == null && t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (IsPlainClass(t)) {
					if (v == null) f.SetValue(o, v = New(t));
					FillNulls(v, depth + 1);
				}
			}
		}

		internal static GameObject CopyTree(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyObjects(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			if (copy.activeInHierarchy) Runtime.Activate(copy);
			return copy;
		}

		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.m_activeSelf = src.m_activeSelf;
			go.transform.m_parent = parent;
			if (parent != null) parent.m_children.Add(go.transform);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_components)
				if (!(c is Transform)) {
					Component cc = (Component)Activator.CreateInstance(c.GetType());
					go.Attach(cc);
					map[c] = cc;
				}
			foreach (Transform child in src.transform) CopyObjects(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			object mapped;
			if (v == null) return null;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			if (v is Array) {
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			// A List<T> or any other library collection that is not an array is shared by
			// reference between the original and the copy in this stub; Unity serializes List<T>
			// and gives the clone its own list.
			if (!IsPlainClass(v.GetType())) return v;
			object n = New(v.GetType());
			CopyFields(v, n, map);
			return n;
		}
	}
}
