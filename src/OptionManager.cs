/*
 * Manages layered option sets: each active entry pairs an OptionSet with the Build, Global or
 * Profile layer, and the sorted list, collapsed to one entry per priority, decides which setter
 * wins for each option. Awake builds the lookups, sets Initialized, then loads build defaults and
 * the saved global file inside one batch. Add and Remove mark layers dirty and, when no batch is
 * open, call EndBatching, which re-sorts, re-evaluates every option and writes the global file or
 * saves the profile. Most public static methods log an error and return until Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.IO;

[AddComponentMenu("")]
public class OptionManager : MonoBehaviour, IProfileData 
{
	public const string kPath = "Assets/Resources/TitleInitPrefabs/_Option Manager.prefab";

	/// <summary>
	/// Listener lists per option; a list is created on first Subscribe and stays in place, possibly
	/// empty, after Unsubscribe.
	/// </summary>
	protected static Dictionary<Option,List<IOptionListener>> m_listeners;
	/// <summary>
	/// Every active entry across all layers; it is sorted only in EndBatching, so during a batch it
	/// stays in insertion order.
	/// </summary>
	protected static List<ActiveOptionSet> m_activeOptionSets;
	/// <summary>
	/// Rebuilt by SortActiveOptionSets with one entry per priority in ascending order;
	/// GetPrioritySetter reads it from the end.
	/// </summary>
	protected static ActiveOptionSet[] m_visibleOptionSets;
	/// <summary>
	/// While true, Add and Remove leave sorting, re-evaluation and saving to whoever opened the
	/// batch.
	/// </summary>
	protected static bool m_batchNotifications;
	protected static HashSet<Option> m_allOptions;
	protected static Dictionary<string, OptionSet> m_allOptionSetsByName;

    public static string GlobalFilePath
    {
        get
        {
            return Path.Combine(Paths.GameAppDataPath, "options.ini");
        }
    }

	public static bool Initialized { get; protected set; }

	/// <summary>
	/// Dirty flags for the global file and the profile save; Add and Remove set them unless
	/// dontSerialize is passed, and EndBatching clears them.
	/// </summary>
	static bool saveGlobal;
	static bool saveProfile;

	public string FileName {
		get {
			return "profileOptions";
		}
	}

	public OptionSet[] m_defaultBuildLayer;
	public OptionSet[] m_masterSetList;



	/// <summary>
	/// Null options and repeat subscriptions are ignored, so a listener runs at most once per
	/// notification.
	/// </summary>
	public static void Subscribe( Option option, IOptionListener subscriber )
	{
		if( !Initialized )
		{
			Debug.LogError("Option Manager still uninitialized!");
			return;
		}

		if( option == null )
		{
			Debug.LogError("Cannot subscribe to null option, " + subscriber.ToString() );
			return;
		}

		if( !m_listeners.ContainsKey(option) )
		{
			m_listeners[option] = new List<IOptionListener>();
		}
		if( !m_listeners[option].Contains(subscriber) )
		{
			m_listeners[option].Add(subscriber);
		}
	}

	public static void Unsubscribe( Option option, IOptionListener unsubscriber )
	{
		if( !Initialized )
		{
			Debug.LogError("Option Manager still uninitialized!");
			return;
		}

		if( option == null )
		{
			Debug.LogError("Cannot unsubscribe from null option, " + unsubscriber.ToString() );
			return;
		}


		if( m_listeners.ContainsKey(option))
			m_listeners[option].Remove(unsubscriber);
	}


	public static void NotifySubscribers( Option option )
	{
		if( !Initialized )
		{
			Debug.LogError("Option Manager still uninitialized!");
			return;
		}

		if( m_listeners.ContainsKey(option) )
		{
			// Loops over a copy, so a listener can subscribe or unsubscribe inside OnOptionChange
			// without breaking the loop.
			List<IOptionListener> listeners = new List<IOptionListener>(m_listeners[option]);
            foreach( IOptionListener l in listeners )
                l.OnOptionChange();
		}
	}

	public static void Add( OptionSet optionSet, OptionLayer layer, bool dontSerialize = false )
	{
		if( !Initialized )
		{
			Debug.LogError("Option Manager still uninitialized!");
			return;
		}

		// A batch is opened only if none is open, and only that batch is closed, so Adds inside a
		// caller's batch put off the sort and save.
		bool wasNotBatching = !m_batchNotifications;
		if( !m_batchNotifications )
			StartBatching();

		// An entry with the same priority in the same layer is removed first (every entry of its
		// set in that layer), so adding replaces rather than stacks.
		ActiveOptionSet existing = m_activeOptionSets.Find( (ActiveOptionSet x) => {return x.Priority == optionSet.m_priority && x.Layer == layer;} );
		if( existing != null )
			Remove( existing.Set, layer, dontSerialize );

		m_activeOptionSets.Add( new ActiveOptionSet( optionSet, layer ) );

		if( !dontSerialize )
		{
			// Build-layer adds never mark anything for saving.
			if( layer == OptionLayer.Global )
				saveGlobal = true;
			else if( layer == OptionLayer.Profile )
				saveProfile = true;
		}

		if( wasNotBatching )
			EndBatching();
	}

	public static void Remove( OptionSet optionSet, OptionLayer layer, bool dontSerialize = false )
	{
		if( !Initialized )
		{
			Debug.LogError("Option Manager still uninitialized!");
			return;
		}
		
		// Taken before removal, so outside a batch EndBatching runs even when nothing matched,
		// re-sorting and re-evaluating all options.
		bool wasNotBatching = !m_batchNotifications;
                
		// Matches on set and layer; only a real removal marks the layer for saving.
		if( m_activeOptionSets.RemoveAll( (ActiveOptionSet x) => {return x.Set == optionSet && x.Layer == layer;} ) > 0 )
		{
			if( !m_batchNotifications )
				StartBatching();
			
			if( !dontSerialize )
			{
				if( layer == OptionLayer.Global )
					saveGlobal = true;
				else if( layer == OptionLayer.Profile )
					saveProfile = true;
			}
		}
		if( wasNotBatching )
			EndBatching();
	}

	public static void StartBatching()
	{
		if( !Initialized )
		{
			Debug.LogError("Option Manager still uninitialized!");
			return;
		}

		m_batchNotifications = true;
	}

	public static void EndBatching()
	{
		if( !Initialized )
		{
			Debug.LogError("Option Manager still uninitialized!");
			return;
		}

		// Sorting first means the visible list reflects every queued change before any option is
		// re-evaluated.
		SortActiveOptionSets();
		m_batchNotifications = false;
		ReevaluateOptions();

		if( saveGlobal )
		{
			Debug.Log("Global-layer options changed, saving options file");
			// Written as one set name per line, the format that Awake reads back through
			// LoadToLayer.
			File.WriteAllLines( GlobalFilePath, GetLayerContents(OptionLayer.Global) );
            saveGlobal = false;
		}

		if( saveProfile )
		{
            if (ProfileManager.CurrentProfile != null)
            {
                Debug.Log("Profile-layer options changed, saving profile");
                ProfileManager.CurrentProfile.Save();
            }
            else
            {
                // A Profile change with no current profile is logged, and its dirty flag is still
                // cleared.
                Debug.LogError("Can't save Profile-layer options, no profile");
            }
			saveProfile = false;
		}
	}

    public static ActiveOptionSet[] GetActiveOptionSets()
    {
        // Returns a copy, or an empty array before Awake.
        return (m_activeOptionSets != null) ? m_activeOptionSets.ToArray() : new ActiveOptionSet[0];
    }

	/// <summary>
	/// Set names for one layer in current list order; this serves as both the global file content
	/// and the profile's saved strings.
	/// </summary>
	protected static string[] GetLayerContents( OptionLayer layer )
	{
		List<OptionSet> layerOpts = m_activeOptionSets.FindAll( (ActiveOptionSet x) => {return x.Layer == layer;} ).ConvertAll( (ActiveOptionSet x) => {return x.Set;} );

		string[] ret = new string[layerOpts.Count];
		for( int i = 0; i < layerOpts.Count; i++ )
		{
			ret[i] = layerOpts[i].name;
		}
		return ret;
	}

	protected static void ClearLayer( OptionLayer layer )
	{
		m_activeOptionSets.RemoveAll( (ActiveOptionSet x) => {return x.Layer == layer;} );
	}

	/// <summary>
	/// Adds with dontSerialize, so loading never marks a layer dirty. Unknown names are logged and
	/// skipped, and a name listed twice ends up active once because Add replaces entries of equal
	/// priority.
	/// </summary>
	protected void LoadToLayer( string[] optionNames, OptionLayer layer )
	{
		for( int i = 0; i < optionNames.Length; i++ )
		{
			if( m_allOptionSetsByName.ContainsKey(optionNames[i]) )
			{
				Add( m_allOptionSetsByName[ optionNames[i] ], layer, true );
			}
			else
			{
				Debug.LogError("No Option Set found with name " + optionNames[i] );
			}
		}
	}
	
	public static OptionSetter GetPrioritySetter( Option o )
	{
		if( !Initialized )
		{
			Debug.LogError("Option Manager still uninitialized!");
			return null;
		}

		// Scans from the highest priority down and returns the first setter bound to o, or null.
		// Example: if the sets with priorities 1 and 5 both set o, the priority-5 setter wins.
		for( int i = m_visibleOptionSets.Length - 1; i >= 0 ; i-- )
		{
			OptionSet os = m_visibleOptionSets[i].Set;
			for( int k = 0; k < os.m_setters.Length; k++ )
			{
				if( os.m_setters[k].Relevant() == o )
					return os.m_setters[k];
			}
		}
		return null;
	}
	
	protected static void SortActiveOptionSets()
	{
		if( !Initialized )
		{
			Debug.LogError("Option Manager still uninitialized!");
			return;
		}

		m_activeOptionSets.Sort(ActiveOptionSet.Compare);
		
		//create an array where each layer only appears once. later layers of equal priority overwrite earlier layers.
		List<ActiveOptionSet> collapsedList = new List<ActiveOptionSet>(m_activeOptionSets.Count);
		// An entry is kept only when the next one has a different priority, so in a run of equal
		// priorities only the last, highest layer survives. Example:
		// (1,Build),(1,Profile),(2,Global) becomes (1,Profile),(2,Global).
		for( int i = 0; i < m_activeOptionSets.Count - 1; i++ )
		{
			if( m_activeOptionSets[i].Priority != m_activeOptionSets[i+1].Priority )
				collapsedList.Add(m_activeOptionSets[i]);
		}
        // The last entry always ends a run, so it is added on its own; the guard keeps an empty
        // list empty.
        if (m_activeOptionSets.Count > 0)
            collapsedList.Add(m_activeOptionSets[m_activeOptionSets.Count - 1]);
		
		m_visibleOptionSets = collapsedList.ToArray();
	}
	
	protected static void ReevaluateOptions()
	{
        // Every option found in the master list is re-evaluated, not only those whose sets
        // changed.
        foreach(Option o in m_allOptions)
		{
			o.ReEvaluate();
		}
	}

	//--------------------------------------------------------------------------
	// IProfileData implementations
	//--------------------------------------------------------------------------

	public string[] SaveToStrings()
	{
		return GetLayerContents( OptionLayer.Profile );
	}

	/// <summary>
	/// Replaces the whole Profile layer in one batch; neither ClearLayer nor the loads mark the
	/// profile dirty.
	/// </summary>
	public void LoadFromStrings( string[] data )
	{
		StartBatching();

		ClearLayer( OptionLayer.Profile );
		LoadToLayer( data, OptionLayer.Profile );

		EndBatching();
	}

	//--------------------------------------------------------------------------
	// Unity callbacks
	//--------------------------------------------------------------------------
	protected void Awake()
	{
        UserProfile.RegisterData(this);
		m_listeners = new Dictionary<Option, List<IOptionListener>>();
		m_activeOptionSets = new List<ActiveOptionSet>();
		m_allOptions = new HashSet<Option>();
        m_allOptionSetsByName = new Dictionary<string, OptionSet>();

		// Duplicate names are logged and the later set wins the lookup.
		foreach( OptionSet os in m_masterSetList )
		{
			if( m_allOptionSetsByName.ContainsKey(os.name) )
			{
				Debug.LogError("Duplicate option set name: " + os.name);
			}
			m_allOptionSetsByName[os.name] = os;

			foreach( OptionSetter op in os.m_setters )
			{
				// Only setters bound to an option add to m_allOptions.
				if( op.Relevant() != null )
					m_allOptions.Add(op.Relevant());
			}
		}

		// Has to be set before the Add calls below, which refuse to run otherwise.
		Initialized = true;

		// Build defaults, then the saved global file, all in one batch, so sorting and
		// re-evaluation happen once.
		StartBatching();
		foreach( OptionSet os in m_defaultBuildLayer )
			Add ( os, OptionLayer.Build );
		foreach( OptionSet os in BuildLayerOptions.OptionSets )
			Add ( os, OptionLayer.Build );

        // A missing file leaves the Global layer empty.
        if (File.Exists(GlobalFilePath))
        {
            LoadToLayer(File.ReadAllLines(GlobalFilePath), OptionLayer.Global);
        }
		EndBatching();
	}
}

[Serializable]
public class ActiveOptionSet
{
	[SerializeField]
	protected OptionSet m_set;
	[SerializeField]
	protected OptionLayer m_layer;

	public OptionSet Set {
		set { m_set = value; }
		get { return m_set; }
	}
	public float Priority {
		get { return Set.m_priority; }
	}
	public OptionLayer Layer {
		get { return m_layer; }
		set { m_layer = value; }
	}

	public ActiveOptionSet( OptionSet set, OptionLayer layer )
	{
		Set = set;
		Layer = layer;
	}

	/// <summary>
	/// Ascending by priority, then by the layer enum's order, so at equal priority Profile sorts
	/// last and wins the collapse.
	/// </summary>
	public static int Compare( ActiveOptionSet a, ActiveOptionSet b )
	{
		if( a.Priority != b.Priority )
			return a.Priority.CompareTo(b.Priority);
		else return a.Layer.CompareTo(b.Layer);
	}
}

public class OptionPriority : ScriptableObject
{
	public string[] m_paths;
}

/// <summary>
/// The asset name is the key used in saved files and in the name lookup.
/// </summary>
public class OptionSet : ScriptableObject
{
	public float m_priority;
	public OptionSetter[] m_setters;
}

[Serializable]
public class OptionSetter
{
	public OptionBool m_bool;

	public bool m_boolValue;

	/// <summary>
	/// Only OptionBool is supported; any other Option leaves m_bool null, so Relevant returns null
	/// and Go does nothing.
	/// </summary>
	public OptionSetter(Option stateVar)
	{
		m_bool = stateVar as OptionBool;
	}

	public void Go()
	{
		if( m_bool != null )
			m_bool.Value = m_boolValue;
	}

	public Option Relevant()
	{
		if( m_bool != null )
			return m_bool;
		return null;
	}

	/// <summary>
	/// Unbinds the option and sets the value back to true.
	/// </summary>
	public void Reset()
	{
		m_bool = null;
		m_boolValue = true;
	}
}

/// <summary>
/// The order of declaration is the tie-break order in ActiveOptionSet.Compare.
/// </summary>
public enum OptionLayer
{
	Build,
	Global,
	Profile
}

/// <summary>
/// Passed to Subscribe; OnOptionChange is called from NotifySubscribers.
/// </summary>
public interface IOptionListener
{
	void OnOptionChange();
}
