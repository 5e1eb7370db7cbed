using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SystemGUIMenuSignup {
	public SystemGUIMenu menu;
	public int drawOrder;
}

[AddComponentMenu("GUI/System GUI Menu")]
public class SystemGUIMenu : MonoBehaviour {
	[SerializeField]
	protected string m_mode;

	protected List<KeyValuePair<int, System.Action>> m_buttons = new List<KeyValuePair<int, System.Action>>();

	public void AddButton(System.Action draw, int drawOrder) {
		int i = m_buttons.FindIndex(b => b.Key > drawOrder);
		m_buttons.Insert(i < 0 ? m_buttons.Count : i, new KeyValuePair<int, System.Action>(drawOrder, draw));
	}

	protected void OnInputUp() {
		SystemGUI.PushState(m_mode);
	}

	protected void OnGUI() {
		// A button that leaves the menu ends the drawing.
		for(int i = 0; i < m_buttons.Count && SystemGUI.GetCurrentMode() == m_mode; ++i) {
			m_buttons[i].Value();
		}
	}
}
