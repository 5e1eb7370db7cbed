using UnityEngine;

public static class SkipManager {
	public static void TriggerSkip() {
		if(SkippableLockout.Active) {
			Object.Destroy(SkippableLockout.Current.gameObject);
		}
	}
}
