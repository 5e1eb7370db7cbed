using UnityEngine;

[System.Serializable]
public class ChallengeNode {
	public string m_name;
	public string m_location;
	public string m_taskKey;
	public string m_hintKey;
	public StateVariableChecker m_done;

	public string Name {
		get { return m_name; }
	}

	public string Task {
		get { return LocalText.Get(m_taskKey); }
	}

	public string Hint {
		get { return LocalText.Get(m_hintKey); }
	}
}

[AddComponentMenu("Game/Challenge Graph")]
public class ChallengeGraph : MonoBehaviour {
	protected static ChallengeGraph s_instance;

	public ChallengeNode[] m_nodes;

	protected void Awake() {
		s_instance = this;
	}

	public static ChallengeNode GetChallenge() {
		return GetChallenge(StateManager.CurrentLocationVar().Value);
	}

	// The first node not done, one at the location first; all done: the last node.
	public static ChallengeNode GetChallenge(string location) {
		if(s_instance == null || s_instance.m_nodes.Length == 0) {
			return null;
		}
		ChallengeNode first = null;
		foreach(ChallengeNode node in s_instance.m_nodes) {
			if(!node.m_done.Check()) {
				if(node.m_location == location) {
					return node;
				}
				if(first == null) {
					first = node;
				}
			}
		}
		return first ?? s_instance.m_nodes[s_instance.m_nodes.Length - 1];
	}
}
