using UnityEngine;

[AddComponentMenu("GUI/Pixel Correct Sprite Text")]
public class PixelCorrectSpriteText : SpriteText {
	// World units are screen pixels at the normal resolution.
	protected void LateUpdate() {
		Vector3 pos = transform.position;
		transform.position = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}
}
