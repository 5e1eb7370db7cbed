using UnityEngine;

[AddComponentMenu("GUI/Game GUI Item")]
public class GameGUIItem : MonoBehaviour {
	protected virtual void Awake() {
	}

	protected virtual void Update() {
		if(renderer != null) {
			renderer.enabled = GameGUIManager.Visible;
		}
	}
}
