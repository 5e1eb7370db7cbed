/*
 * Serializable test on an optional OptionBool: Check is false when none is set, Relevant returns
 * it for subscription, and DrawInspector shows its name or MISSING.
 */
using UnityEngine;

[System.Serializable]
public class OptionChecker {
	public OptionBool m_bool;

	public OptionChecker() {}
	public OptionChecker(OptionBool opBool) {
		m_bool = opBool;
	}

	public bool Check() {
		if(m_bool != null) {
			return m_bool.Value;
		}
		return false;
	}

	public Option Relevant() {
		if(m_bool != null) {
			return m_bool;
		}
		return null;
	}

	public void DrawInspector() {
		GUILayout.BeginHorizontal();
		if(Relevant() == null) {
			GUILayout.Label("MISSING");
		} else {
			GUILayout.Label(Relevant().name);
		}
		GUILayout.EndHorizontal();
	}
}
