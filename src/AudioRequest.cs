/*
 * Holds one play request, stamped with the frame it was made; Compare puts higher priority first,
 * then newer frames first, so among equal priorities the latest request wins.
 */
using UnityEngine;

public class AudioRequest
{
	public AudioClip clip;
	public int priority;
	public int timestamp;
	
	public AudioRequest(AudioClip clip, int priority) {
		this.clip = clip;
		this.priority = priority;
		this.timestamp = Time.frameCount;
	}
	
	public static int Compare(AudioRequest a, AudioRequest b) {
		if (a.priority < b.priority) {
			return 1;
		}
		if (b.priority < a.priority) {
			return -1;
		}
		if (a.timestamp < b.timestamp) {
			return 1;
		}
		if (b.timestamp < a.timestamp) {
			return -1;
		}
		return 0;
	}
}
