using UnityEngine;

public class StateBool : StateVariable {
	public bool Value {
		get { return m_value; }
		set {
			bool old = m_value;
			m_value = value;
			if(old != value) {
				StateManager.NotifySubscribers(this);
			}
		}
	}

	public override string ValueString {
		get { return m_value.ToString(); }
		set { Value = bool.Parse(value); }
	}

	protected bool m_value;
}
