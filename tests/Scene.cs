using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the editor's part for the tests: a fresh engine, and objects built as a scene file holds them
// (fields set before the object wakes).
static class Scene
{
	public static string Data;

	public static void New()
	{
		Engine.Reset();
		Data = Directory.CreateTempSubdirectory().FullName;
		Engine.SetPaths(Path.Combine(AppContext.BaseDirectory, "game.apk"), Data);
		Engine.SetScreen(1024, 768);
		// The game's own statics outlive a scene, as they outlive a level in the player.
		Set(typeof(AudioManager), "m_bgmRequests", new List<AudioRequest>());
		Set(typeof(AudioManager), "m_ambientRequests", new List<AudioRequest>());
		Set(typeof(Node), "s_titleInitDone", false);
		Set(typeof(Node), "s_gameInitDone", false);
		Set(typeof(HintStatus), "s_hintPower", 0f);
		Set(typeof(HintStatus), "s_lastChallengeNode", null);
		Set(typeof(LocalText), "m_dictionary", null);
		Set(typeof(BuildSettings<LocalizationSettings>), "m_instance", null);
		Set(typeof(StateManager), "s_currentLocation", null);
		Set(typeof(ProfileManager), "<CurrentProfile>k__BackingField", null);
		HybridInput.RegisterInterloper(null);
		SystemGUI.OnExitToTitle();
	}

	// An inactive object: what is added to it wakes at Go, after its fields are set.
	public static GameObject Obj(string name = "obj", Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.parent = parent;
		return go;
	}

	// Adds a component, then sets its fields by name: Add<T>(go, "m_field", value, ...).
	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		T c = go.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
		return c;
	}

	public static GameObject Go(GameObject go) { go.SetActive(true); return go; }

	static FieldInfo Field(Type t, string name)
	{
		for (; t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new ArgumentException(name);
	}

	// A field by name, at any access level; a Type as the target means a static field.
	public static void Set(object target, string name, object value)
	{
		Field(target as Type ?? target.GetType(), name).SetValue(target is Type ? null : target, value);
	}
	public static object Get(object target, string name)
	{
		return Field(target as Type ?? target.GetType(), name).GetValue(target is Type ? null : target);
	}

	public static T Asset<T>(string name) where T : ScriptableObject
	{
		T a = ScriptableObject.CreateInstance<T>();
		a.name = name;
		return a;
	}

	public static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false, false); }

	public static Camera Camera()
	{
		Camera cam = new GameObject("camera").AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	// Presses and releases mouse button 0 at a screen point, a frame each.
	public static void Tap(Vector2 screen)
	{
		Engine.SetMouse(screen, true);
		Engine.Frame();
		Engine.SetMouse(screen, false);
		Engine.Frame();
	}
}
