using UnityEngine;

[AddComponentMenu("Game/Puzzle Base")]
public class PuzzleBase : MonoBehaviour, IHintUser {
	public static PuzzleBase ActivePuzzle { get; protected set; }

	[SerializeField]
	protected float m_secondsToFill = 30f;

	[SerializeField]
	protected StateBool m_solved;

	protected float m_hintFillFactor;

	public float HintFillFactor {
		get { return m_hintFillFactor; }
		set { m_hintFillFactor = Mathf.Clamp01(value); }
	}

	protected virtual void OnEnable() {
		ActivePuzzle = this;
		HintStatus.RegisteredHintUser = this;
	}

	protected virtual void OnDisable() {
		if(ActivePuzzle == this) {
			ActivePuzzle = null;
		}
		if(ReferenceEquals(HintStatus.RegisteredHintUser, this)) {
			HintStatus.RegisteredHintUser = null;
		}
	}

	protected void Update() {
		HintFillFactor += Time.deltaTime / m_secondsToFill;
	}

	public HintMode GetHintMode() {
		return HintFillFactor >= 1f ? HintMode.SKIP : HintMode.CANTSKIP;
	}

	// HintStatus.Empty empties only the global meter, so the puzzle empties its own.
	public HintUsageMode OnHintRequest() {
		if(GetHintMode() != HintMode.SKIP) {
			return HintUsageMode.FAIL;
		}
		m_solved.Value = true;
		HintFillFactor = 0f;
		return HintUsageMode.CONSUME;
	}
}
