/*
 * Shows the node-complete badge when every checker passes. It subscribes to the state variables
 * each checker names and re-checks on every change, animating the badge then, but snapping it on
 * Start.
 */
using UnityEngine;

[AddComponentMenu("Node/Node Complete")]
public class NodeComplete : MonoBehaviour, IStateListener
{
    public StateVariableChecker[] m_checks = new StateVariableChecker[0];
    
    public void OnStateChange() {
        CheckStatus( true );
    }

	protected void Start() {        
        foreach ( StateVariableChecker svc in m_checks ) {
            StateManager.Subscribe( svc.Relevant(), this );
        }
        // The first check is skipped when the Node is marked m_titleInitOnly.
        if ( !this.GetComponent<Node>().m_titleInitOnly ) {
            CheckStatus( false );
        }
    }

    protected void Reset() {
        m_checks = new StateVariableChecker[0];
    }    
    
    protected void OnDestroy() {
        foreach ( StateVariableChecker svc in m_checks ) {
            StateManager.Unsubscribe( svc.Relevant(), this );
        }
    }

    protected void CheckStatus( bool animate ) {
        // Handled apart because TrueForAll is true for an empty array, which would show the badge
        // with no checks.
        if ( m_checks.Length == 0 ) {
            NodeCompleteBadge.Hide();
        } else if ( System.Array.TrueForAll( m_checks, ( StateVariableChecker svc ) => {
                return svc.Check();
            } ) ) {
            if ( animate ) {
                NodeCompleteBadge.Animate();
            } else {
                NodeCompleteBadge.Show();
            }
        } else {
            NodeCompleteBadge.Hide();
        }
    }
}
