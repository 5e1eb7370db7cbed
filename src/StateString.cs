using UnityEngine;

public class StateString : StateVariable {
	public string Value {
		get { return m_value; }
		set {
			string old = m_value;
			m_value = value;
			if(old != value) {
				StateManager.NotifySubscribers(this);
			}
		}
	}

	public override string ValueString {
		get { return m_value; }
		set { Value = value; }
	}

	protected string m_value = string.Empty;
}
