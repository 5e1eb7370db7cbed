/*
 * Keeps one scene-wide set of transition sound groups and plays a clip from a group through the
 * audio manager, kept across scene loads. Awake fills a lookup by transition type; a later group
 * with the same type replaces an earlier one, and an unknown type plays nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("")]
public class TransitionSounds : MonoBehaviour
{
	protected static TransitionSounds m_instance;
	public TransitionSoundGroup[] m_soundGroups; 
	
	//may switch
	protected Dictionary<TransitionType, AudioClip[]> m_soundsByType;
	
	public static void Play() 
	{
		if (m_instance) 
		{
			// The parameterless call always plays from the first group.
			AudioManager.PlaySFX(m_instance.m_soundGroups[0].m_sfx, true);
		}
	}
	
	public static void Play(TransitionType t) 
	{
		if (m_instance && m_instance.m_soundsByType.ContainsKey(t))
		{
			AudioManager.PlaySFX(m_instance.m_soundsByType[t], true);
		}
	}
	
	protected void Awake() 
	{
		if (!m_instance) 
		{
			//Set Singleton
			m_instance = this;
			
			//Instantiate "Stuff"
			m_soundsByType = new Dictionary<TransitionType, AudioClip[]>();
			foreach (TransitionSoundGroup group in m_soundGroups) 
			{
				m_soundsByType[group.m_type] = group.m_sfx;
			}
		}
		else 
		{
			Debug.LogWarning("Transition Sounds already exists", gameObject);
		}
	}
}

[System.Serializable]
public class TransitionSoundGroup 
{
	public TransitionType m_type;
	public AudioClip[] m_sfx;
}

public enum TransitionType
{
	Fade,
	Cut
}
