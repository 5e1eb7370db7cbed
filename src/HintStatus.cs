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
                return HintStatus.s_hintPower;
            }
        }
        set
        {
            if( PuzzleBase.ActivePuzzle ) {
                PuzzleBase.ActivePuzzle.HintFillFactor = value;
            } else {
                HintStatus.s_hintPower = Mathf.Clamp01( value );
            }
        }
    }

    public static HintMode DetectCurrentMode()
    {
        if ((MonoBehaviour)HintStatus.RegisteredHintUser)
        {
            return HintStatus.RegisteredHintUser.GetHintMode();
        }

        return HintMode.HINT;
    }

    public static void ResetStatus()
    {
        HintStatus.s_lastChallengeNode = null;
    }

    public static void PressedHintButton()
    {
        var challengeNode = ChallengeGraph.GetChallenge(StateManager.CurrentLocationVar().Value);

        if ((MonoBehaviour)HintStatus.RegisteredHintUser)
        {
            if (HintStatus.Fullness == 1.0f) {
                HintUsageMode mode = HintStatus.RegisteredHintUser.OnHintRequest();
                if ( mode == HintUsageMode.CONSUME ) {
                if (HintStatus.OnHint != null)
                {
                    HintStatus.OnHint();
                }
                    HintStatus.Empty();
                } else if( mode == HintUsageMode.FALLTHROUGH ) {
                    HintStatus.GiveChallengeGraphHint();
                }
            }
        } else {
            if ( HintStatus.Fullness == 1.0f ) {
                HintStatus.GiveChallengeGraphHint();
            } else if ( challengeNode == s_lastChallengeNode ) {
                HintStatus.GiveChallengeGraphHint();
            }
        }
    }

    public static void GiveChallengeGraphHint() {
        HintStatus.GiveChallengeGraphHint( false );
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
        
        if ( (object)challengeNode != (object)s_lastChallengeNode ) {
            Debug.Log("Received fresh DAG hint: " + challengeNode.Name);
            s_lastChallengeNode = challengeNode;
            if ( !free ) {
                HintStatus.Empty();
            }
        } else {
            Debug.Log("DAG hint was the same as the last one you got: " + s_lastChallengeNode.Name);
        }
            
        if (HintStatus.OnChallengeGraphHint != null)
        {
            HintStatus.OnChallengeGraphHint(challengeNode);
        }
    }

    private static void Empty()
    {
        HintStatus.s_hintPower = 0f;
    }

    private void Awake()
    {
        if ((HintStatus.s_instance != null))
        {
            Debug.LogWarning("Multiple instances of HintStatus");
        }
        else
        {
            HintStatus.s_instance = this;
        }
        SystemGUI.OnExitToTitleCleanup += HintStatus.ResetStatus;
        ProfileManager.RegisterDependent(this);
    }

    public void ProfileReset()
    {
        HintStatus.ResetStatus();
    }

    private void Update()
    {
        if ( !m_GameplayMode.Value ) {
            HintStatus.s_hintPower += Time.deltaTime / this.m_secondsToFill;
        } else {
            HintStatus.s_hintPower += Time.deltaTime / this.m_secondsToFillExpert;
        }
        HintStatus.s_hintPower = Mathf.Clamp01(HintStatus.s_hintPower);
    }
}
