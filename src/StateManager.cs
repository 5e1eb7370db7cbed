using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Game Building/State Manager")]
public class StateManager : MonoBehaviour, IProfileData {
	public StateVariable[] m_variables = new StateVariable[0];

	protected static StateManager s_instance;
	protected static StateString s_currentLocation;
	protected static Dictionary<StateVariable, List<IStateListener>> s_listeners = new Dictionary<StateVariable, List<IStateListener>>();

	public string FileName {
		get { return "state"; }
	}

	public static StateString CurrentLocationVar() {
		if(s_currentLocation == null) {
			s_currentLocation = ScriptableObject.CreateInstance<StateString>();
			s_currentLocation.name = "current location";
		}
		return s_currentLocation;
	}

	public static StateVariable FindVariable(string name) {
		return AllVariables().Find((StateVariable v) => v.name == name);
	}

	public static void Subscribe(StateVariable variable, IStateListener subscriber) {
		if(variable != null && !Listeners(variable).Contains(subscriber)) {
			Listeners(variable).Add(subscriber);
		}
	}

	public static void Unsubscribe(StateVariable variable, IStateListener unsubscriber) {
		if(variable != null) {
			Listeners(variable).Remove(unsubscriber);
		}
	}

	public static void NotifySubscribers(StateVariable variable) {
		foreach(IStateListener l in Listeners(variable).ToArray()) {
			l.OnStateChange();
		}
	}

	protected static List<IStateListener> Listeners(StateVariable variable) {
		List<IStateListener> list;
		if(!s_listeners.TryGetValue(variable, out list)) {
			list = new List<IStateListener>();
			s_listeners[variable] = list;
		}
		return list;
	}

	protected static List<StateVariable> AllVariables() {
		List<StateVariable> all = new List<StateVariable>();
		if(s_instance) {
			all.AddRange(s_instance.m_variables);
		}
		all.Add(CurrentLocationVar());
		return all;
	}

	// One "name=value" line per variable.
	public string[] SaveToStrings() {
		return AllVariables().ConvertAll((StateVariable v) => v.name + "=" + v.ValueString).ToArray();
	}

	public void LoadFromStrings(string[] data) {
		foreach(string line in data) {
			string[] pair = line.Split(new char[] { '=' }, 2);
			StateVariable v = FindVariable(pair[0]);
			if(v != null && pair.Length == 2) {
				v.ValueString = pair[1];
			}
		}
	}

	protected void Awake() {
		s_instance = this;
		UserProfile.RegisterData(this);
	}
}

public interface IStateListener {
	void OnStateChange();
}
