using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("GUI/Error Display")]
public class ErrorDisplay : MonoBehaviour {
	protected static List<string> s_errors = new List<string>();

	public static void LogHandler(string condition, string stackTrace, LogType type) {
		if(type == LogType.Error || type == LogType.Exception) {
			s_errors.Add(condition + "\n" + stackTrace);
		}
	}

	protected void OnGUI() {
		foreach(string error in s_errors) {
			GUILayout.Label(error);
		}
	}
}
