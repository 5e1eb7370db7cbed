using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Game/Skippable Lockout")]
public class SkippableLockout : MonoBehaviour {
	protected static List<SkippableLockout> s_enabled = new List<SkippableLockout>();

	public static bool Active {
		get { return s_enabled.Count > 0; }
	}

	// The lockout enabled last.
	public static SkippableLockout Current {
		get { return Active ? s_enabled[s_enabled.Count - 1] : null; }
	}

	protected void OnEnable() {
		s_enabled.Add(this);
		if(SkipButton.m_instance) {
			SkipButton.Show();
		}
	}

	protected void OnDisable() {
		s_enabled.Remove(this);
		if(!Active && SkipButton.m_instance) {
			SkipButton.Hide();
		}
	}
}
