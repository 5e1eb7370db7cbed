using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Game Building/Meta State")]
public class MetaState : MonoBehaviour, IStateListener {
	public StateVariableChecker[] m_checkers = new StateVariableChecker[0];

	protected List<IMetaStateControlled> m_controlled = new List<IMetaStateControlled>();
	protected int m_lastState = -1;

	public static MetaState FindController(Transform t) {
		while(t != null) {
			MetaState control = t.GetComponent<MetaState>();
			if(control) {
				return control;
			}
			t = t.parent;
		}
		return null;
	}

	// 0, or 1 + the index of the last checker that passes.
	public int State {
		get { return System.Array.FindLastIndex(m_checkers, (StateVariableChecker x) => x.Check()) + 1; }
	}

	// One entry per state: existing entries are kept, new ones made (and passed to init).
	public void StandardSync<T>(IMetaStateControlled controlled, ref T[] infos, System.Action<T> init = null) where T : new() {
		int oldLength = infos.Length;
		System.Array.Resize(ref infos, m_checkers.Length + 1);
		for(int i = oldLength; i < infos.Length; i++) {
			infos[i] = new T();
			if(init != null) {
				init(infos[i]);
			}
		}
	}

	public void OnStateChange() {
		int state = State;
		if(state != m_lastState) {
			m_lastState = state;
			foreach(IMetaStateControlled control in m_controlled) {
				control.OnMetaStateChange();
			}
		}
	}

	protected void Start() {
		FindControlled(transform);
		foreach(IMetaStateControlled control in m_controlled) {
			control.SyncToMetaState();
		}
		foreach(StateVariableChecker checker in m_checkers) {
			StateManager.Subscribe(checker.Relevant(), this);
		}
		OnStateChange();
	}

	protected void OnDestroy() {
		foreach(StateVariableChecker checker in m_checkers) {
			StateManager.Unsubscribe(checker.Relevant(), this);
		}
	}

	protected void FindControlled(Transform t) {
		MetaState control = t.GetComponent<MetaState>();
		if(control && control != this) {
			return;
		}
		foreach(IMetaStateControlled c in t.GetComponents(typeof(IMetaStateControlled))) {
			m_controlled.Add(c);
		}
		foreach(Transform child in t) {
			FindControlled(child);
		}
	}
}

public interface IMetaStateControlled {
	void SyncToMetaState();
	void OnMetaStateChange();
}

[System.Serializable]
public class LinkedBool {
	public bool val;
}
