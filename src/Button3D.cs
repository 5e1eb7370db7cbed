using UnityEngine;

[AddComponentMenu("GUI/Button 3D")]
public class Button3D : GameGUIItem {
	protected void OnInputUp() {
		if(GameGUIManager.Interactive) {
			SendMessage("OnButtonPressed", SendMessageOptions.DontRequireReceiver);
		}
	}
}
