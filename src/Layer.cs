using UnityEngine;

public static class Layer {
	public static int GetDefault(GameObject go) {
		return 0;
	}

	// Unity's "Ignore Raycast" layer, which input skips.
	public static int GetIgnore(GameObject go) {
		return 2;
	}

	public static void SetLayerRecursive(GameObject go, int layer) {
		go.layer = layer;
		foreach(Transform child in go.transform) {
			SetLayerRecursive(child.gameObject, layer);
		}
	}
}
