using UnityEngine;

[System.Serializable]
public class StateVariableChecker {
	public StateBool m_bool;

	public bool Check() {
		return m_bool != null && m_bool.Value;
	}

	public StateVariable Relevant() {
		return m_bool;
	}
}
