using UnityEngine;

public abstract class StateVariable : ScriptableObject {
	// The value as saved in the profile.
	public abstract string ValueString { get; set; }
}
