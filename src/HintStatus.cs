/*
 * Keeps a hint meter that fills over time and decides what a hint-button press does. Fullness
 * reads and writes the active puzzle's HintFillFactor when a puzzle is active, otherwise the
 * static s_hintPower that Update fills. A press goes to the registered IHintUser when one exists,
 * else a hint for the current location's challenge node is issued. The last hinted node is
 * remembered so that repeating it costs nothing; it is cleared on exit to title and on profile
 * reset.
 */
using UnityEngine;

public interface IHintUser {
    HintMode GetHintMode();
    HintUsageMode OnHintRequest();
}

public enum HintMode : byte {
    SKIP,
    HINT,
    CANTSKIP
}

public enum HintUsageMode : byte {
    FAIL,
    CONSUME,
    FALLTHROUGH
}

[AddComponentMenu("")]
public class HintStatus : MonoBehaviour, IProfileDependent
{
    public delegate void HintEventHandler();

    public delegate void ChallengeGraphHintEventHandler(ChallengeNode hintNode);

    private static HintStatus s_instance;

    /// <summary>
    /// A hint for this node again does not empty the meter, and the button can repeat it before the
    /// meter is full.
    /// </summary>
    private static ChallengeNode s_lastChallengeNode;

    private static float s_hintPower;

    public float m_secondsToFill = 30f;

    public float m_secondsToFillExpert = 60f;

    [SerializeField]
    public StateBool m_GameplayMode;

    public  static event ChallengeGraphHintEventHandler OnChallengeGraphHint;

    public static event HintEventHandler OnHint;

    public static IHintUser RegisteredHintUser
    {
        get;
        set;
    }

    public static float Fullness
    {
        get
        {
            if ( PuzzleBase.ActivePuzzle ) {
                return PuzzleBase.ActivePuzzle.HintFillFactor;
            } else {
                return s_hintPower;
            }
        }
        set
        {
            // Only the no-puzzle branch clamps; a value written to the puzzle goes through
            // unchanged.
            if( PuzzleBase.ActivePuzzle ) {
                PuzzleBase.ActivePuzzle.HintFillFactor = value;
            } else {
                s_hintPower = Mathf.Clamp01( value );
            }
        }
    }

    public static HintMode DetectCurrentMode()
    {
        if ((MonoBehaviour)RegisteredHintUser)
        {
            return RegisteredHintUser.GetHintMode();
        }

        return HintMode.HINT;
    }

    public static void ResetStatus()
    {
        s_lastChallengeNode = null;
    }

    public static void PressedHintButton()
    {
        var challengeNode = ChallengeGraph.GetChallenge(StateManager.CurrentLocationVar().Value);

        if ((MonoBehaviour)RegisteredHintUser)
        {
            // Exact comparison; Update clamps s_hintPower to exactly 1 once it passes it.
            if (Fullness == 1.0f) {
                HintUsageMode mode = RegisteredHintUser.OnHintRequest();
                // CONSUME raises OnHint and empties the meter, FALLTHROUGH issues a graph hint
                // (which empties only for a new node), and FAIL does nothing.
                if ( mode == HintUsageMode.CONSUME ) {
                if (OnHint != null)
                {
                    OnHint();
                }
                    Empty();
                } else if( mode == HintUsageMode.FALLTHROUGH ) {
                    GiveChallengeGraphHint();
                }
            }
        } else {
            if ( Fullness == 1.0f ) {
                GiveChallengeGraphHint();
            } else if ( challengeNode == s_lastChallengeNode ) {
                GiveChallengeGraphHint();
            }
        }
    }

    public static void GiveChallengeGraphHint() {
        GiveChallengeGraphHint( false );
    }

    public static void GiveChallengeGraphHint( bool free )
    {
        Debug.Log("Issuing DAG hint");

        var challengeNode = ChallengeGraph.GetChallenge(StateManager.CurrentLocationVar().Value);
        
        if (challengeNode == null)
        {
            Debug.LogError("Asked for challenge node but got null.");
            return;
        }
        
        // Only a new node costs the meter, and only when not free.
        if ( challengeNode != s_lastChallengeNode ) {
            Debug.Log("Received fresh DAG hint: " + challengeNode.Name);
            s_lastChallengeNode = challengeNode;
            if ( !free ) {
                Empty();
            }
        } else {
            Debug.Log("DAG hint was the same as the last one you got: " + s_lastChallengeNode.Name);
        }
            
        // Raised for new and repeated nodes alike.
        if (OnChallengeGraphHint != null)
        {
            OnChallengeGraphHint(challengeNode);
        }
    }

    private static void Empty()
    {
        // Resets only the static power, not a puzzle's HintFillFactor.
        s_hintPower = 0f;
    }

    private void Awake()
    {
        if (s_instance != null)
        {
            Debug.LogWarning("Multiple instances of HintStatus");
        }
        else
        {
            s_instance = this;
        }
        // Subscription and profile registration happen even for a duplicate instance.
        SystemGUI.OnExitToTitleCleanup += ResetStatus;
        ProfileManager.RegisterDependent(this);
    }

    public void ProfileReset()
    {
        ResetStatus();
    }

    private void Update()
    {
        if ( !m_GameplayMode.Value ) {
            // The meter fills in m_secondsToFill seconds, or m_secondsToFillExpert when the
            // gameplay flag is set: with 30, each frame adds deltaTime/30. It fills even while a
            // puzzle is active.
            s_hintPower += Time.deltaTime / m_secondsToFill;
        } else {
            s_hintPower += Time.deltaTime / m_secondsToFillExpert;
        }
        s_hintPower = Mathf.Clamp01(s_hintPower);
    }
}
