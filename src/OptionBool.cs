/*
 * Boolean option that notifies OptionManager subscribers only when an assignment changes the
 * value.
 */
using UnityEngine;

public class OptionBool : Option {
	public bool Value {
		get { return m_value; }
		set {
			bool old = m_value;
			m_value = value;
			if(old != value) {
				OptionManager.NotifySubscribers(this);
			}
		}
	}

	protected bool m_value;
}
