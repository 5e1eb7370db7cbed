using UnityEngine;

[AddComponentMenu("GUI/Sprite Text")]
public class SpriteText : MonoBehaviour {
	protected string m_text;

	public string Text {
		get { return m_text; }
		set {
			m_text = value;
			TextMesh mesh = GetComponent<TextMesh>();
			if(mesh != null) {
				mesh.text = value;
			}
		}
	}
}
