using UnityEngine;

[AddComponentMenu("GUI/Local 3D Text")]
public class Local3dText : MonoBehaviour {
	public TaggedText m_text;

	protected void Update() {
		GetComponent<TextMesh>().text = m_text != null ? LocalText.Get(m_text.text) : string.Empty;
	}
}
