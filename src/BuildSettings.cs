/*
 * Gives each settings asset type a lazily loaded singleton: the first Instance access loads a
 * resource named after the type's full name under Build Settings, or logs an error and creates a
 * default instance.
 */
using UnityEngine;

//Inbetween class to generify the instance
public abstract class BuildSettings<T> : ScriptableObject where T : BuildSettings<T> {
	protected static T m_instance;
	protected static string Filename {
		get {
			return typeof(T).ToString();
		}
	}
	protected static T Instance {
		get {
			if (m_instance == null) {
				m_instance = Resources.Load("Build Settings/" + Filename, typeof(T)) as T;
				if (!m_instance) {
					Debug.LogError("Could not find " + Filename + " in Resources! Default values used all around!");
					m_instance = ScriptableObject.CreateInstance<T>();
				}
			}
			return m_instance;
		}
	}
}
