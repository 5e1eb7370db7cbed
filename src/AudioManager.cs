/*
 * Routes game audio through one scene instance reached by static calls: music and ambience each
 * play the top request of a priority list, voice lines replace each other, and effects play on
 * short-lived objects. Play and cancel calls edit a list and raise a flag; LateUpdate sorts the
 * flagged list and fades its source to the winner. FadeOutAndPlay runs one fade per source,
 * keeping the latest target in m_fadeOuts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Audio Manager
/// 
/// </summary>
[AddComponentMenu("")]
public class AudioManager : MonoBehaviour
{
	//---------------
	//Editor Settings
	//---------------
	#region EditorVariables

	/// <summary>
	/// The cross-through time for songs
	/// </summary>
	public float m_fadeOutTime = 0.4f;
	
	//Serialized Sources
	public AudioSource m_BGMAudioSource;
	public AudioSource m_AmbAudioSource;
	public AudioSource m_voiceAudioSource;
	
	//There's no need for a one shot source. Most of the time you'll be using
	//Either an external source, or a 2D source.
	
	#endregion
	
	//-------
	//Statics
	//-------
	#region Statics

	private static AudioManager m_instance;
	/// <summary>
	/// Set at quit so calls made during teardown return without missing-instance errors.
	/// </summary>
	private static bool m_suppressNoInstanceErrors;

	/// <summary>
	/// Raised when the winning music request may change; LateUpdate checks once per frame however
	/// many changes came.
	/// </summary>
	private static bool m_checkBGM;
	private static bool m_checkAmb;
	#endregion

	//---------
	//Variables
	//---------
	#region Variables

	private Dictionary<AudioSource, AudioClip> m_fadeOuts = new Dictionary<AudioSource, AudioClip>();
	/// <summary>
	/// Static counter for the clip-array PlaySFX, shared by every array, so one array's pick
	/// depends on earlier calls with others.
	/// </summary>
	private static int fakeRandomCounter = 0;

	#endregion

	//------------------
	//Volume Controllers
	//------------------
	#region VolumeControllers

	private static float m_bgmVolume = 1.0f;
	private static float m_ambVolume = 1.0f;
	private static float m_sfxVolume = 1.0f;
	private static float m_voiceVolume = 1.0f;
	
	public static float BGMVolume 
	{
		get
		{
			return m_bgmVolume;
		}
		set
		{
			// Clamped, so 1.5 is stored as 1 and -0.2 as 0.
			m_bgmVolume = Mathf.Clamp01(value);
			// Needs a live instance; a running fade still ends at the volume it started with.
			m_instance.m_BGMAudioSource.volume = m_bgmVolume;
		}
	}
	
	public static float AmbVolume 
	{
		get
		{
			return m_ambVolume;
		}
		set
		{
			m_ambVolume = Mathf.Clamp01(value);
			m_instance.m_AmbAudioSource.volume = m_ambVolume;
		}
	}
	
	public static float SFXVolume 
	{
		get
		{
			return m_sfxVolume;
		}
		set
		{
			// Only stored: new one-shots read it at creation and RespectGameSFXVolume copies it
			// each frame.
			m_sfxVolume = Mathf.Clamp01(value);
		}
	}
		public static float VoiceVolume 
	{
		get
		{
			return m_voiceVolume;
		}
		set
		{
			m_voiceVolume = Mathf.Clamp01(value);
			
			m_instance.m_voiceAudioSource.volume = m_voiceVolume;
		}
	}
	#endregion

	//------------
	//BGM Controls
	//------------
	#region PriorityControls
	private static List<AudioRequest> m_bgmRequests = new List<AudioRequest>();
	
	/// <summary>
	/// Plays a BGM song
	/// </summary>
	/// <returns>An audio request which you can keep if you may want to cancel it later</returns>
	/// <param name="priority">Higher number means this song will take priority</param>
	public static AudioRequest PlayBGM(AudioClip clip, int priority)
	{
		// Without an instance nothing is queued and null is returned.
		if (m_instance == null) {
			Debug.LogError("No AudioManager singleton");
			return null;
		}
		AudioRequest r = new AudioRequest(clip, priority);
		m_bgmRequests.Add(r);
		// Nothing plays until LateUpdate, so a request made and cancelled in one frame is never
		// heard.
		m_checkBGM = true;
		return r;
	}

	/// <summary>
	/// Cancels a clip
	/// 
	/// This method will cancel a request for this clip.
	/// Note that if this clip is playing and gets cancelled,
	/// it will continue to play until another clip is chosen.
	/// </summary>
	public static void CancelBGM(AudioClip clip) {
		if (m_instance == null) {
			if (!m_suppressNoInstanceErrors) {
				Debug.LogError("No AudioManager singleton");
			}
			return;
		}
		
		// A raised flag means the list may be unsorted; sorting makes index 0 the winner, so the
		// index-0 test below means the winner was removed.
		if (m_checkBGM) {
			m_bgmRequests.Sort(AudioRequest.Compare);
		}
		// Only the first match goes; other requests for this clip remain and can keep it playing.
		int index = m_bgmRequests.FindIndex(ar => ar.clip == clip);
		if (index >= 0) {
			m_bgmRequests.RemoveAt(index);
		}
		// Only removing the top request can change what plays; no match gives -1 and changes
		// nothing.
		if (index == 0) {
			m_checkBGM = true;
		}
	}
	
	/// <summary>
	/// Cancels an AudioRequest
	/// 
	/// This method will cancel the AudioRequest if it was still
	/// in a queue. Otherwise, AudioRequests will cancel based on
	/// the audio clip.
	/// Note that if this clip is playing and gets cancelled,
	/// it will continue to play until another clip is chosen.
	/// 
	/// Either way, it is safe to pass in null, in which case
	/// no action will be taken.
	/// </summary>
	public static void CancelBGM(AudioRequest ar) {
		if (m_instance == null) {
			if (!m_suppressNoInstanceErrors) {
				Debug.LogError("No AudioManager singleton");
			}
			return;
		}
		
		// IndexOf compares references, so only this exact request matches; null matches nothing
		// and neither branch runs.
		int index = m_bgmRequests.IndexOf(ar);
		if (index >= 0) {
			m_bgmRequests.RemoveAt(index);
		}
		else if (ar != null) {
			// A request no longer listed falls back to removing the strongest remaining request
			// for its clip.
			CancelBGM(ar.clip);
		}
		// Index 0 is the winner whenever no check is pending, since only additions unsort the list
		// and each one raises the flag.
		if (index == 0) {
			m_checkBGM = true;
		}
		return;
	}
	
	private static List<AudioRequest> m_ambientRequests = new List<AudioRequest>();
	
	/// <summary>
	/// Plays ambient music/sound (This would be like crickets chirping or something)
	/// </summary>
	/// <returns>An audio request which you can keep if you may want to cancel it later</returns>
	/// <param name="clip">The sound that should play</param>
	/// <param name="priority">The priority. Higher numbers are higher priority</param>
	public static AudioRequest PlayAmb(AudioClip clip, int priority)
	{
		if (m_instance == null) {
			Debug.LogError("No AudioManager singleton");
			return null;
		}
		AudioRequest r = new AudioRequest(clip, priority);
		m_ambientRequests.Add(r);
		m_checkAmb = true;
		return r;
	}

	/// <summary>
	/// Cancels a clip
	/// 
	/// This method will cancel a request for this clip.
	/// Note that if this clip is playing and gets cancelled,
	/// it will continue to play until another clip is chosen.
	/// </summary>
	public static void CancelAmb(AudioClip clip) {
		if (m_instance == null) {
			if (!m_suppressNoInstanceErrors) {
				Debug.LogError("No AudioManager singleton");
			}
			return;
		}
		
		if (m_checkAmb) {
			m_ambientRequests.Sort(AudioRequest.Compare);
		}
		int index = m_ambientRequests.FindIndex(ar => ar.clip == clip);
		if (index >= 0) {
			m_ambientRequests.RemoveAt(index);
		}
		if (index == 0) {
			m_checkAmb = true;
		}
	}
	
	/// <summary>
	/// Cancels an AudioRequest
	/// 
	/// This method will cancel the AudioRequest if it was still
	/// in a queue. Otherwise, AudioRequests will cancel based on
	/// the audio clip.
	/// Note that if this clip is playing and gets cancelled,
	/// it will continue to play until another clip is chosen.
	/// 
	/// Either way, it is safe to pass in null, in which case
	/// no action will be taken.
	/// </summary>
	public static void CancelAmb(AudioRequest ar) {
		if (m_instance == null) {
			if (!m_suppressNoInstanceErrors) {
				Debug.LogError("No AudioManager singleton");
			}
			return;
		}
		
		int index = m_ambientRequests.IndexOf(ar);
		if (index >= 0) {
			m_ambientRequests.RemoveAt(index);
		}
		else if (ar != null) {
			CancelAmb(ar.clip);
		}
		if (index == 0) {
			m_checkAmb = true;
		}
		return;
	}
	
	
	/// <summary>
	/// Plays a 2D sound. (Only played directly by the sound effect)
	/// </summary>
	/// <returns>The source. You can turn this sound off early via source.Stop() but you have no other control over this</returns>
	/// <param name="clip">The sound that will be played</param>
	public static AudioSource PlaySFX(AudioClip clip)
	{
		return PlaySFX(clip,false);
	}

	/// <summary>
	/// Plays an SFX.
	/// Be very careful!
	/// </summary>
	/// <returns>Your SFX. Only play a clip a time since this returned the one
	/// that was just used.
	/// </returns>
	/// <param name="clips">The clips. The effect will randomly choose which clip to play</param>
	public static AudioSource PlaySFX(AudioClip[] clips)
	{
		return PlaySFX (clips, false);
	}
	
	/// <summary>
	/// Plays a 2D SFX.
	/// Be very careful!
	/// </summary>
	/// <returns>Your SFX. Only play a clip a time since this returned the one
	/// that was just used.
	/// </returns>
	/// <param name="clips">The clips. The effect will randomly choose which clip to play</param>
	/// <param name="dontDestroyOnLoad">If set to <c>true</c>, the sound will play cross-levels</param>
	public static AudioSource PlaySFX(AudioClip[] clips, bool dontDestroyOnLoad)
	{	
		// An empty array plays nothing and returns null without moving the counter.
		if (clips.Length == 0) {
			return null;
		}
		// Picks by counter modulo length: with three clips and the counter at 7, clip 1 plays.
		AudioSource src = PlaySFX(clips[fakeRandomCounter % clips.Length], dontDestroyOnLoad);
		// Integer Random.Range excludes its maximum, so steps are 1 or 2; with two clips a step of
		// 2 repeats a clip.
		fakeRandomCounter += UnityEngine.Random.Range(1,3); //1-2 inclusive. We're taking a chance here
		return src;
	}
	
	/// <summary>
	/// Plays an SFX.
	/// </summary>
	/// <param name="clip">The clip you want to use</param>
	/// <param name="dontDestroyOnLoad">If set to <c>true</c>, the sound will play cross-levels</param>
	public static AudioSource PlaySFX(AudioClip clip, bool dontDestroyOnLoad) {
		// Any exception while building the source, such as a null clip, is logged and becomes a
		// null return.
		try {
			GameObject go = new GameObject("AudioManager One-Shot: "+clip.name);
			go.transform.position = Vector3.zero;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = SFXVolume;
			source.Play();
			// Pitch follows the time scale at start, so slowed time plays the effect lower and
			// slower.
			source.pitch = Time.timeScale;
			if (dontDestroyOnLoad) {
				DontDestroyOnLoad(go);
			}
			Destroy(go, clip.length);
			return source;
		}
		catch (Exception e) {
			Debug.LogError("Failed to play SFX: "+e.ToString());
			return null;
		}
	}
	#endregion

	//--------------
	//Voice Controls
	//--------------
	/// <summary>
	/// Plays sound/music and stops/replaces another immediatly.
	/// Use only for a monitored sources, to play non-overlapable sounds.
	/// </summary>
	public static void PlayVoice(AudioClip clip) 
	{
		if (m_instance == null) 
		{
			Debug.LogError("No AudioManager singleton");
			return;
		}
		
		// The playing line fades over m_fadeOutTime, then the new clip starts at the voice volume.
		m_instance.StartCoroutine(m_instance.FadeOutAndPlay(clip, m_instance.m_voiceAudioSource, m_voiceVolume));
	}
	
	/// <summary>
	/// Stops playback of monitored source instantly 
	/// </summary>
	public static void StopVoice() 
	{
		if (m_instance == null) 
		{
			Debug.LogError("No AudioManager singleton");
			return;
		}
		
		// A null clip fades the current line out and leaves the source empty.
		m_instance.StartCoroutine(m_instance.FadeOutAndPlay(null, m_instance.m_voiceAudioSource, m_voiceVolume));
	}

	//------------------
	//Cycle Coroutine
	//------------------
	#region PrivateMethods
	/// <summary>
	/// Fades the out and play.
	/// </summary>
	/// <returns>The out and play.</returns>
	/// <param name="clip">Clip.</param>
	/// <param name="source">Source.</param>
	/// <param name="maxVol">The volume played.</param>
	private System.Collections.IEnumerator FadeOutAndPlay(AudioClip clip, AudioSource source, float maxVol) 
	{
		// A fade already running here only gets a new target, which it plays when done, so rapid
		// calls never stack fades.
		if (m_fadeOuts.ContainsKey(source))
		{
			m_fadeOuts[source] = clip;
			yield break;
		}
		
		m_fadeOuts[source] = clip;
		
		// A stopped or empty source skips the fade and switches within this call, without waiting
		// a frame.
		if (source.clip != null && source.isPlaying)
		{
			float t = m_fadeOutTime;
			while (t > 0) 
			{
				// Volume falls linearly: with m_fadeOutTime 0.4 and 0.1 s left, it is a quarter of
				// maxVol.
				source.volume = maxVol * (t / m_fadeOutTime);
				yield return 1;
				t -= Time.deltaTime;
			}
		}
		
		source.Stop();
		
		//Set After Fade
		source.volume = maxVol;
		// Read from the dictionary, not the parameter, so a clip requested mid-fade wins; null
		// leaves the source silent.
		source.clip = m_fadeOuts[source];
		
		if (source.clip != null) 
		{
			source.Play();
			source.pitch = Time.timeScale;
		}
		// Removing the entry ends this source's fade, so the next call starts a new one.
		m_fadeOuts.Remove(source);
		yield break;
	}
	#endregion

	//-------------------
	//Play & Fade Methods
	//-------------------
	#region PublicMethods

	/// <summary>
	/// Ensures the bgm clips are playing correctly
	/// </summary>
	private static void CheckBGMPriority() 
	{
		// Highest priority first, newest first among ties; an empty list leaves nextClip null,
		// which fades the music out.
		m_bgmRequests.Sort(AudioRequest.Compare);
		AudioClip nextClip = null;
		if (m_bgmRequests.Count > 0) {
			nextClip = m_bgmRequests[0].clip;
		}
		
		//Honestly, I implemented this check because of a bug that occurs when the
		//game starts and this continues during LoadLevel- This should be fine
		//in release mode. But the editor screams errors!
		if (m_instance == null ||
		    !m_instance.m_BGMAudioSource) {
			if (!m_suppressNoInstanceErrors) {
				Debug.LogError("BGM Priority check failed due to missing references");
			}
			return;
		}

		// Fades when the winner differs from the source's clip or a running fade must be retargeted;
		// a null winner always runs one, clearing an empty source.
		if (nextClip == null 
		    || nextClip != m_instance.m_BGMAudioSource.clip
		    || m_instance.m_fadeOuts.ContainsKey(m_instance.m_BGMAudioSource)) {
			m_instance.StartCoroutine(m_instance.FadeOutAndPlay(nextClip, m_instance.m_BGMAudioSource, m_bgmVolume));
		}
	}
	

	/// <summary>
	/// Ensures the ambient clips are playing correctly
	/// </summary>
	private static void CheckAmbientPriority() 
	{
		m_ambientRequests.Sort(AudioRequest.Compare);
		AudioClip nextClip = null;
		if (m_ambientRequests.Count > 0) {
			nextClip = m_ambientRequests[0].clip;
		}
		
		//Honestly, I implemented this check because of a bug that occurs when the
		//game starts and this continues during LoadLevel- This should be fine
		//in release mode. But the editor screams errors!
		if (m_instance == null ||
		    !m_instance.m_AmbAudioSource) {
			if (!m_suppressNoInstanceErrors) {
				Debug.LogError("Ambient Priority check failed due to missing references");
			}
			return;
		}
		
		// Unlike the music check, a null winner with an already empty source starts nothing; a
		// running fade is always retargeted.
		if (nextClip != m_instance.m_AmbAudioSource.clip
		    || m_instance.m_fadeOuts.ContainsKey(m_instance.m_AmbAudioSource)) {
			m_instance.StartCoroutine(m_instance.FadeOutAndPlay(nextClip, m_instance.m_AmbAudioSource, m_ambVolume));
		}
	}

	#endregion
	
	//--------------
	//Unity Methods
	//--------------
	#region UnityMethods
	void Awake()
	{
		// A second manager only warns; the first stays the instance that static calls use.
		if (m_instance != null)
		{
			Debug.LogWarning("Multiple instances of AudioManager singleton.");
		}
		else {
			m_instance = this;
		}
	}

	void OnApplicationQuit() {
		m_suppressNoInstanceErrors = true;
	}
	
	/// <summary>
	/// Running late gathers the frame's plays and cancels into one check per list; each flag is
	/// cleared before its check.
	/// </summary>
	void LateUpdate() {
		if (m_checkBGM) {
			m_checkBGM = false;
			CheckBGMPriority();
		}
		if (m_checkAmb) {
			m_checkAmb = false;
			CheckAmbientPriority();
		}
	}

	#endregion
}
