using UnityEngine;

public static class SceneLoader {
	public static void LoadSceneThroughBlack(string scene) {
		TransitionSounds.Play(TransitionType.Fade);
		Node.LoadNode(scene);
	}
}
