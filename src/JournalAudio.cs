/*
 * Plays its subtitled audio when it starts and halts subtitles when it is disabled.
 */
using UnityEngine;

[AddComponentMenu("")]
public class JournalAudio : MonoBehaviour
{
    public SubtitledAudio m_audio;

    private void Start()
    {
        Subtitles.PlaySubtitle( this.m_audio );
    }


    private void OnDisable()
    {
        Subtitles.HaltSubtitle(  );
    }
}
