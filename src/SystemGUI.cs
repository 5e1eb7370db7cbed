using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("GUI/System GUI")]
public class SystemGUI : MonoBehaviour {
	protected static SystemGUI s_instance;
	protected static Stack<string> s_modes = new Stack<string>();

	public static event System.Action OnExitToTitleCleanup;

	[SerializeField]
	protected string m_titleSceneName;

	protected void Awake() {
		s_instance = this;
	}

	public static void PushState(string mode) {
		s_modes.Push(mode);
	}

	public static void PopState() {
		if(s_modes.Count > 0) {
			s_modes.Pop();
		}
	}

	public static string GetCurrentMode() {
		return s_modes.Count > 0 ? s_modes.Peek() : null;
	}

	public static void OnExitToTitle() {
		s_modes.Clear();
		if(OnExitToTitleCleanup != null) {
			OnExitToTitleCleanup();
		}
	}

	public static string GetTitleSceneName() {
		return s_instance.m_titleSceneName;
	}
}
