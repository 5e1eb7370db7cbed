/*
 * Plays one of its clips again and again at random intervals. The Start coroutine waits a random
 * time, then keeps waiting in m_missedDelay steps while a lockout is active, the meta state has
 * switched it off, or the current location starts with an excluded prefix. It then plays through
 * the audio manager's clip-array call, kept across scene loads, and waits out that clip.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Periodc audio.
/// 
/// This is a component that will periodially play an SFX.
/// The intended audio for this is birds chriping.
/// </summary>
[AddComponentMenu("Audio/Periodic Audio")]
public class PeriodicAudio : MonoBehaviour, IMetaStateControlled 
{
	/// <summary>
	/// The clips to play.
	/// </summary>
	public AudioClip[] m_clips;

	/// <summary>
	/// The minimum duration between calls in seconds
	/// </summary>
	public float m_minSeconds = 240.0f;

	/// <summary>
	/// The maximum duration between calls in seconds
	/// </summary>
	public float m_maxSeconds = 300.0f;

	/// <summary>
	/// The delay between when we check to ensure no other sound is playing
	/// </summary>
	public float m_missedDelay = 15.0f;
	public string[] m_excludeNodesByPrefix;

	#region IMetaStateControlled
	[UnityEngine.HideInInspector]
	public LinkedBool[] m_info;

	/// <summary>
	/// Automatically Gets the closest max-state controller
	/// </summary>
	/// <see cref="MetaState.FindController"/>
	protected MetaState m_controller;

	public MetaState Controller
	{
		get 
		{
			// Outside play mode in the editor the controller is looked up on every access;
			// otherwise only while none is cached.
			if ((UnityEngine.Application.isEditor && !UnityEngine.Application.isPlaying) || !m_controller) 
			{
				m_controller = MetaState.FindController(transform);
			}
			return m_controller;
		}
		set
		{
			m_controller = value;
		}
	}

	public void SyncToMetaState()
	{
		if (Controller != null)
		{
			Controller.StandardSync(this, ref m_info, (LinkedBool lb) =>
			{
				lb.val = true;
			});
		}
	}
	
	/// <summary>
	/// Called after the meta state has been changed by the user
	///
	/// Currently empty, but kept as a hook for future updates
	/// </summary>
	public void OnMetaStateChange()
	{
	}
	#endregion
	
	//---------------
	//Unity Functions
	//---------------
	#region UnityFunctions
	protected System.Collections.IEnumerator Start()
	{
			while (true) {
				// Float Random.Range includes both ends, so the defaults wait 240 to 300 seconds.
				yield return new WaitForSeconds(UnityEngine.Random.Range(m_minSeconds, m_maxSeconds));
				// m_info is indexed by the controller's state, so it needs one entry per state
				// whenever a controller exists; prefixes match case-insensitively.
				while (SkippableLockout.Active 
				       || (Controller && !m_info[Controller.State].val)
				       || System.Array.Exists<string>(m_excludeNodesByPrefix, (string prefix) => StateManager.CurrentLocationVar().Value.ToLower().StartsWith(prefix.ToLower())) ) {
					yield return new WaitForSeconds(m_missedDelay);
				}
				AudioSource src = AudioManager.PlaySFX(m_clips, true);
				yield return new WaitForSeconds(src.clip.length);
			}
	}
	#endregion
}
