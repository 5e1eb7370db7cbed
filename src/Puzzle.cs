using UnityEngine;

[AddComponentMenu("Game/Puzzle")]
public class Puzzle : PuzzleBase {
	[SerializeField]
	protected SubtitledAudio m_help;

	public bool HelpAvailable {
		get { return m_help.clip != null; }
	}

	protected override void OnEnable() {
		base.OnEnable();
		PuzzleHelp.RegisteredPuzzle = this;
	}

	protected override void OnDisable() {
		base.OnDisable();
		if(PuzzleHelp.RegisteredPuzzle == this) {
			PuzzleHelp.RegisteredPuzzle = null;
		}
	}

	public void OnHelpRequest() {
		Subtitles.PlaySubtitle(m_help);
	}
}
