/*
 * ReEvaluate runs the setter OptionManager selects for this option, if any.
 */
using UnityEngine;

public abstract class Option : ScriptableObject {
	public void ReEvaluate() {
		OptionSetter setter = OptionManager.GetPrioritySetter(this);
		if(setter != null) {
			setter.Go();
		}
	}
}
