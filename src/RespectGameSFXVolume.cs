/*
 * Copies the audio manager's effect volume to this object's source every frame, so looping sounds
 * follow the setting.
 */
using UnityEngine;

/// Respects game SFX volume.
/// Used for loops
[RequireComponent(typeof(AudioSource))]
public class RespectGameSFXVolume : MonoBehaviour
{
	AudioSource m_source;
	
	void Awake() 
	{
		m_source = audio;
	}
	
	void Update () 
	{
		m_source.volume = AudioManager.SFXVolume;
	}
}
