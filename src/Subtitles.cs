using UnityEngine;
using System.Collections;

[System.Serializable]
public class SubtitledAudio {
	public AudioClip clip;
	public string subtitle;
}

[AddComponentMenu("GUI/Subtitles")]
public class Subtitles : MonoBehaviour {
	protected static Subtitles s_instance;

	[SerializeField]
	protected SpriteText m_text;

	protected void Awake() {
		s_instance = this;
	}

	public static void PlaySubtitle(SubtitledAudio audio) {
		AudioManager.PlayVoice(audio.clip);
		if(s_instance) {
			s_instance.StopAllCoroutines();
			s_instance.StartCoroutine(s_instance.Show(audio));
		}
	}

	public static void HaltSubtitle() {
		AudioManager.StopVoice();
		if(s_instance) {
			s_instance.StopAllCoroutines();
			s_instance.m_text.Text = string.Empty;
		}
	}

	protected IEnumerator Show(SubtitledAudio audio) {
		m_text.Text = LocalText.Get(audio.subtitle);
		yield return new WaitForSeconds(audio.clip.length);
		m_text.Text = string.Empty;
	}
}
