// Stand-in for the Unity engine (not Unity's code): built-in components. Nothing is drawn or heard:
// what a renderer or a speaker would show is state that a host or a test can read.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_material;
		public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
	}
	public class ParticleSystemRenderer : Renderer { public Mesh mesh; }
	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = new Vector2(1, 1);
	}

	public class Texture : Object
	{
		public int width, height;
		public TextureWrapMode wrapMode;
	}
	public enum TextureFormat { ARGB32, RGB24 }
	public enum TextureWrapMode { Repeat, Clamp }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		// Reads the size from a PNG header; the pixels are not decoded (nothing is drawn).
		public bool LoadImage(byte[] data)
		{
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public class TextMesh : Component { public string text = ""; }
	public class Light : Behaviour { }

	public class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
		internal override Object Copy() { Mesh m = new Mesh(); m.m_vertices = m_vertices; m.name = name; return m; }
	}

	public class ParticleEmitter : Component
	{
		public int particleCount;
		public void Emit() { particleCount++; }
	}

	public class AnimationClip : Object { public float length = 1f; }
	[Serializable]
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}
	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] AnimationState[] m_states = new AnimationState[0];
		// The pose last shown, as the first clip's normalized time (state a renderer would draw).
		public float sampledTime;
		public bool isPlaying { get { return Array.Exists(m_states, s => s.enabled); } }
		public void AddClip(AnimationClip clip, string newName)
		{
			Array.Resize(ref m_states, m_states.Length + 1);
			m_states[m_states.Length - 1] = new AnimationState { name = newName, clip = clip };
		}
		public bool Play()
		{
			if (m_states.Length == 0) return false;
			m_states[0].enabled = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in m_states) { s.enabled = false; s.time = 0; } }
		public void Sample() { if (m_states.Length > 0) sampledTime = m_states[0].normalizedTime; }
		public IEnumerator GetEnumerator() { return m_states.GetEnumerator(); }
		void Update()
		{
			bool played = isPlaying;
			foreach (AnimationState s in m_states)
				if (s.enabled) {
					s.time += Time.deltaTime;
					if (s.time >= s.length) { s.time = s.length; s.enabled = false; }
				}
			if (played) Sample();
		}
	}

	public class AudioClip : Object
	{
		float m_length;
		public float length { get { return m_length; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, m_length = (float)lengthSamples / frequency };
		}
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		float m_playStart = -1f;
		public bool isPlaying { get { return m_playStart >= 0 && clip != null && (loop || Time.realtimeSinceStartup - m_playStart < clip.length); } }
		public void Play() { m_playStart = Time.realtimeSinceStartup; }
		public void Stop() { m_playStart = -1f; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		// The game's scenes show a world 768 units high.
		public float orthographicSize = 384f;
		float m_aspect = -1f;
		public static Camera current;
		public static Camera main
		{
			get
			{
				foreach (Object c in FindObjectsOfType(typeof(Camera)))
					if (((Camera)c).enabled) return (Camera)c;
				return null;
			}
		}
		public float aspect { get { return m_aspect > 0 ? m_aspect : (float)Screen.width / Screen.height; } set { m_aspect = value; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 local = new Vector3((p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((local.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, (local.y / (2 * orthographicSize) + 0.5f) * Screen.height, local.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward); }
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		// The nearest enabled box on an active object outside layer 2 ("Ignore Raycast").
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Object o in Object.FindObjectsOfType(typeof(BoxCollider))) {
				BoxCollider box = (BoxCollider)o;
				if (!box.enabled || box.gameObject.layer == 2) continue;
				Vector3 c = box.transform.position + Vector3.Scale(box.center, box.transform.lossyScale);
				Vector3 h = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
				float near = 0f, far = float.MaxValue;
				float[] o3 = { ray.origin.x, ray.origin.y, ray.origin.z }, d3 = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] c3 = { c.x, c.y, c.z }, h3 = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
				for (int i = 0; i < 3 && near <= far; i++) {
					if (Math.Abs(d3[i]) < 1e-6f) {
						if (Math.Abs(o3[i] - c3[i]) > h3[i]) near = float.MaxValue;
						continue;
					}
					float t1 = (c3[i] - h3[i] - o3[i]) / d3[i], t2 = (c3[i] + h3[i] - o3[i]) / d3[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < hit.distance)
					hit = new RaycastHit { collider = box, distance = near, point = ray.origin + ray.direction * near };
			}
			return hit.collider != null;
		}
	}

	public struct Touch { public Vector2 position; public int fingerId; }
	public enum KeyCode { None, Escape, X, Z }

	public static class Input
	{
		internal static bool s_button, s_wasButton, s_down, s_up;
		internal static Touch[] s_touches = new Touch[0];
		internal static Dictionary<string, float> s_axes = new Dictionary<string, float>();
		internal static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static bool GetMouseButton(int button) { return button == 0 && s_button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		public static float GetAxis(string axisName) { float v; return s_axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		internal static void NewFrame()
		{
			s_down = s_button && !s_wasButton;
			s_up = !s_button && s_wasButton;
			s_wasButton = s_button;
		}
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	public static class SystemInfo
	{
		public static string graphicsDeviceVersion = "OpenGL ES 2.0";
	}

	public static class GUILayout
	{
		internal static List<string> s_drawn = new List<string>();
		internal static string s_click;
		public static bool Button(string text) { s_drawn.Add("[" + text + "]"); return text == s_click; }
		public static void Label(string text) { s_drawn.Add(text); }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}
}
