using UnityEngine;

[AddComponentMenu("Game Building/Action Queue")]
public class ActionQueue : MonoBehaviour {
	public StateSetter[] m_setters = new StateSetter[0];

	public void StartActionQueue() {
		foreach(StateSetter setter in m_setters) {
			setter.Go();
		}
	}
}

[System.Serializable]
public class StateSetter {
	public StateBool m_bool;
	public bool m_boolValue = true;

	public void Go() {
		if(m_bool != null) {
			m_bool.Value = m_boolValue;
		}
	}
}
