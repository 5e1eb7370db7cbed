using UnityEngine;

public static class Paths {
	public static string GameAppDataPath {
		get { return Application.persistentDataPath; }
	}
}
