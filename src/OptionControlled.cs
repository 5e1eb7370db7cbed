/*
 * Enables or disables a subtree according to option checks: it is Enabled only while every checker
 * passes, and an empty checker array counts as passing. Start subscribes to each checker's option,
 * collects IOptionControlled components on its own object and descendants, and evaluates once;
 * later option changes re-evaluate, and collected components hear OnOptionChange only when Enabled
 * flips.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Game Building/Option Controlled")]
public class OptionControlled : MonoBehaviour, IOptionListener {
	public OptionChecker[] m_checkers = new OptionChecker[0];

	/// <summary>
	/// Walks up from t to the nearest ancestor, itself included, that has an OptionControlled.
	/// </summary>
	public static OptionControlled FindController(Transform t) {
		while(t != null) {
			OptionControlled control = t.GetComponent<OptionControlled>();
			if(control) {
				return control;
			}
			t = t.parent;
		}

		return null;
	}

	public bool Enabled { get; protected set; }

	public void OnOptionChange() {
		bool oldEnabled = this.Enabled;

		Enabled = System.Array.TrueForAll(m_checkers, (OptionChecker x) => x.Check());

		if(Enabled != oldEnabled) {
			foreach(IOptionControlled control in m_controlled) {
				control.OnOptionChange();
			}
		}
	}

	protected void Start() {
		foreach(OptionChecker checker in m_checkers) {
			OptionManager.Subscribe(checker.Relevant(), this);
		}

		this.FindControlled();
		this.OnOptionChange();
	}

	protected virtual void OnDestroy() {
		foreach(OptionChecker checker in m_checkers) {
			OptionManager.Unsubscribe(checker.Relevant(), this);
		}
	}

	protected void FindControlled() {
		m_controlled = new List<IOptionControlled>();
		this.FindControlledObjects(transform);
	}

	protected void FindControlledObjects(Transform t) {
		OptionControlled control = t.GetComponent<OptionControlled>();
		// A nested OptionControlled owns its own subtree, so the search stops there.
		if(control && control != this) {
			return;
		}

		Component[] components = t.GetComponents<Component>();
		foreach(Component c in components) {
			if(c is IOptionControlled) {
				m_controlled.Add(c as IOptionControlled);
			}
		}

		foreach(Transform child in t) {// Visit children depth first.
			this.FindControlledObjects(child);
		}
	}

	protected List<IOptionControlled> m_controlled;
}

public interface IOptionControlled {
	void OnOptionChange();
}
