using UnityEngine;

public abstract class PromptableLauncher : MonoBehaviour {
	public abstract ActionQueue ReadyActionQueue { get; }

	public void Prompt() {
		ReadyActionQueue.StartActionQueue();
	}
}
