/*
 * Routes a release of input to the highest-priority IManagedInput component on the same GameObject
 * that has an action queue for the current MetaState state, and starts that queue. Each component
 * keeps one LaunchInfo per meta-state in m_queues, indexed by Controller.State. On meta-state or
 * option changes the object is moved to its default layer when options allow it and some component
 * wants input, and to its ignore layer otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Game Building/Click Launcher")]
public class ClickLauncher : PromptableLauncher , IManagedInput , IMetaStateControlled , IOptionControlled
{
    public int m_priority;

    /// <summary>
    /// Indexed directly by Controller.State, so WantsInput, ReadyActionQueue and OnManagedInputUp
    /// throw if the state is outside the array; SyncToMetaState passes it by ref so StandardSync
    /// can replace it.
    /// </summary>
    public LaunchInfo[] m_queues = new LaunchInfo[0];

    protected MetaState m_controller;

    public MetaState Controller { 
        get {
            // In the editor outside play mode the controller is searched for on every access so
            // hierarchy edits show up; otherwise only when the cache is null or destroyed (Unity's
            // bool conversion).
            if( ( Application.isEditor && !Application.isPlaying ) || !m_controller) {                
                m_controller = MetaState.FindController(this.transform);
            }
            return m_controller;
		} set {
			m_controller = value;
		} }

    protected OptionControlled m_optionController;

    protected bool m_optionControllerCached;

    public OptionControlled OptionController
    {
        get
        {
            // The cached flag limits the search to one attempt even when nothing is found; the
            // setter also sets it, so assigning null stops further lookups.
            if ( !m_optionController && !m_optionControllerCached )
            {
                m_optionController = OptionControlled.FindController(this.transform);
                m_optionControllerCached = true;
            }
            return m_optionController;
        } 
        set
        {
            m_optionController = value;
            m_optionControllerCached = true;
        }
    }

    protected List<IManagedInput> m_minions;
    protected List<IManagedInput> Minions
    {
        get {
            // Built once on first use from every IManagedInput on this GameObject, including this
            // component, so components added later are not seen. Sorted by descending Priority:
            // priorities 1 and 5 give the 5 first.
            if( m_minions == null ) {
                m_minions = new List<IManagedInput>(); 
                foreach( IManagedInput input in gameObject.GetComponents( typeof( IManagedInput ) ) ) {
                    m_minions.Add( input );
                }
                m_minions.Sort( ( IManagedInput a, IManagedInput b ) => {
                    return b.Priority - a.Priority;
                } );
            }
            return m_minions;
        }
    }

    public int Priority { get { return m_priority; } }

    public bool WantsInput{
        get { return m_queues[ Controller.State ].actionQueue != null; }
    }

    public override ActionQueue ReadyActionQueue {
        get { return m_queues[ Controller.State ].actionQueue; }
    }

    protected void Reset(){
        m_queues = new LaunchInfo[0];
        SyncToMetaState();
    }

    public void OnMetaStateChange() {
        UpdateLayer();
    }

    public void OnOptionChange()
    {
        UpdateLayer();
    }

    public void SyncToMetaState () {
        if ( Controller != null ){
            Controller.StandardSync<LaunchInfo>(this, ref m_queues );
        }
    }

    public void OnInputUp( Vector2 point ) {
        // Stops at the first minion that starts a queue, so lower-priority minions do not run on
        // the same release.
        foreach( IManagedInput input in Minions ) {
            if( input.OnManagedInputUp() )
                break;
        }
    }

    public bool OnManagedInputUp()
    {
        ActionQueue action = m_queues[ Controller.State ].actionQueue;
        if ( action != null ) {
            action.StartActionQueue();
            return true;
        }
        return false;
    }

    protected void UpdateLayer() {
		if( Controller == null ){ 
			Debug.LogWarning( this.name + " cannot handle callback without MetaState component" ); 
			return; 
		}

        // Lit when there is no option controller or it is Enabled, and at least one minion has a
        // queue for the current state.
        bool lit = ( ( ! OptionController ) || OptionController.Enabled ) && Minions.Exists( ( IManagedInput minion ) => { return minion.WantsInput; } );

        if( lit ) {
            this.gameObject.layer = Layer.GetDefault( this.gameObject );
        } else {
            this.gameObject.layer = Layer.GetIgnore( this.gameObject );
        }
    }
}

public interface IManagedInput
{
    int Priority { get; }
    bool WantsInput { get; }
    bool OnManagedInputUp();
}

[System.Serializable]
public class LaunchInfo
{
    public ActionQueue actionQueue;
}
