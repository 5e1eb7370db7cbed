/*
 * A help button for the registered puzzle: it stays at its original position when that puzzle
 * offers help and is moved 500 units right otherwise, and a press calls the puzzle's help request.
 */
using UnityEngine;

[AddComponentMenu("GUI/Puzzle Help Button")]
public class PuzzleHelp : Button3D {
    private static PuzzleHelp s_instance;
    
    private Vector3 m_originalPosition;
    
    private static Puzzle s_currentPuzzle;
    public static Puzzle RegisteredPuzzle {
        get {
            return s_currentPuzzle;
        }
        // Setting the puzzle refreshes the button at once if an instance exists.
        set {
            s_currentPuzzle = value;
            if ( s_instance ) {
                s_instance.UpdateDisplay();
            }
        }
    }
    
    private void OnButtonPressed() {
        if ( RegisteredPuzzle != null ) {
            RegisteredPuzzle.OnHelpRequest();
        }
    }
    
    private void UpdateDisplay() {
        // Inactive objects are left where they are until the next refresh.
        if ( this.gameObject.active ) {
            if ( RegisteredPuzzle == null || !RegisteredPuzzle.HelpAvailable ) {
                this.transform.position = m_originalPosition + Vector3.right * 500f;
            } else {
                this.transform.position = m_originalPosition;
            }
        }
    }
    
    private void OnLevelWasLoaded() {
        UpdateDisplay();
    }
    
    protected override void Awake() {
        base.Awake();
        if ( s_instance == null ) {
            s_instance = this;
        } else {
            Debug.LogWarning( "Multiple instances of PuzzleHelp" );
        }
        // Stored before the first refresh so every offset is taken from the original spot.
        m_originalPosition = transform.position;
        UpdateDisplay();
    }
    
}
