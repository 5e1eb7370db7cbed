// The host's controls of the stand-in Unity engine (not part of Unity's API): what the player and
// the editor would do for the game. The example host and the tests play the engine's part with these.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Engine
	{
		internal static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static List<KeyValuePair<string, Object>> s_assets = new List<KeyValuePair<string, Object>>();

		// Every console line of this run, as "Level: message".
		public static List<string> Logs = new List<string>();
		// Set by Application.Quit: the run is over.
		public static bool Quit;
		// The folder that holds Resources/ (settings assets read as JSON).
		public static string AssetsPath = FindAssets();

		// Runs one frame of dt seconds (scaled by Time.timeScale).
		public static void Frame(float dt = 1f / 30f) { Runtime.Frame(dt); }
		public static void Frames(int count, float dt = 1f / 30f) { for (int i = 0; i < count; i++) Runtime.Frame(dt); }

		// Scene files: Application.LoadLevel(name) builds the scene with this.
		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		// A new game object that is a prefab: not in the scene, it never wakes; its copies do.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			Runtime.MarkPrefab(go);
			return go;
		}
		public static void RegisterAsset(string path, Object asset) { s_assets.Add(new KeyValuePair<string, Object>(path, asset)); }

		// Mouse button 0 at a screen position; a touch arrives as the mouse, as on a phone.
		public static void SetMouse(Vector2 position, bool pressed)
		{
			Input.mousePosition = position;
			Input.s_button = pressed;
		}
		public static void SetTouches(params Vector2[] positions)
		{
			Input.s_touches = Array.ConvertAll(positions, p => new Touch { position = p });
		}
		public static void SetAxis(string name, float value) { Input.s_axes[name] = value; }
		public static void SetKey(KeyCode key, bool down) { if (down) Input.s_keys.Add(key); else Input.s_keys.Remove(key); }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }
		public static void SetPaths(string dataPath, string persistentDataPath)
		{
			Application.dataPath = dataPath;
			Application.persistentDataPath = persistentDataPath;
			Directory.CreateDirectory(persistentDataPath);
		}
		public static void SetDebugBuild(bool debug) { Debug.isDebugBuild = debug; }

		// Clicks the GUILayout button with this text at the next OnGUI.
		public static void Click(string text) { GUILayout.s_click = text; }
		// What OnGUI drew in the last frame (buttons in brackets).
		public static List<string> Drawn { get { return new List<string>(GUILayout.s_drawn); } }

		// Ends the run: every object and asset goes, time and input start again.
		public static void Reset()
		{
			foreach (GameObject go in Runtime.Objects()) if (go.transform.parent == null) Runtime.DestroyNow(go);
			Runtime.s_objects.Clear();
			Runtime.s_routines.Clear();
			Runtime.s_destroys.Clear();
			Runtime.s_nextLevel = null;
			s_scenes.Clear();
			s_assets.Clear();
			Logs.Clear();
			Quit = false;
			Time.timeScale = 1f;
			Application.loadedLevelName = "";
			Application.s_logCallback = null;
			Input.s_button = Input.s_wasButton = false;
			Input.s_touches = new Touch[0];
			Input.s_axes.Clear();
			Input.s_keys.Clear();
		}

		static string FindAssets()
		{
			for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
				if (Directory.Exists(Path.Combine(dir, "Assets", "Resources"))) return Path.Combine(dir, "Assets");
			return "Assets";
		}
	}
}
