using System.Collections.Generic;
using UnityEngine;

public static class ProfileManager {
	static List<IProfileDependent> s_dependents = new List<IProfileDependent>();

	public static UserProfile CurrentProfile { get; private set; }

	public static void RegisterDependent(IProfileDependent dependent) {
		s_dependents.Add(dependent);
	}

	public static void UseTestProfile() {
		CurrentProfile = new UserProfile("test");
		foreach(IProfileDependent d in s_dependents) {
			d.ProfileReset();
		}
	}
}

public interface IProfileDependent {
	void ProfileReset();
}
