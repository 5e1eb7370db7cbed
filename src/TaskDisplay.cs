/*
 * Shows the current challenge's task text and fades it in whenever it changes. Update compares it
 * with the last seen text each frame and starts a coroutine for each change, playing an animation
 * for non-empty text; a coroutine quits once a newer text replaces its own.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GUI/Task Display")]
public class TaskDisplay : GameGUIItem
{
    public TextMesh m_text;

    public float m_fadeTime;

    public Animation m_animation;

    protected bool m_fadingOut;

    protected string m_newText;

    protected Color m_colour;
    
    protected void Start() {
        m_colour = this.renderer.material.color;
    }

    protected override void Update() {
        // Empty while the game GUI is hidden, so showing the GUI again counts as a change.
        string challengeText = GameGUIManager.Visible ? ChallengeGraph.GetChallenge().Task : string.Empty;
        if (challengeText != m_newText) {
            m_newText = challengeText;
            StartCoroutine(FadeToText(challengeText));
        }
    }

    protected IEnumerator FadeToText(string text) {
        if (m_fadingOut) {
            yield break;
        }
        Color downColour = Color.clear;
        Color upColour = m_colour;

        if ( m_animation != null && text != string.Empty ) {
            Debug.Log("playing!");
            m_animation.Play();
        }

        // Sets the latest text, so a stale coroutine sees a mismatch and stops below.
        m_text.text = m_newText;

        float t = 0.0f;
        
        while(t < m_fadeTime) {
            if (m_text.text != text) {
                yield break;
            }
            // With m_fadeTime 1 and t 0.5 the color is halfway from clear to the stored one.
            renderer.material.color = Color.Lerp(downColour,upColour,t/m_fadeTime);
            yield return 0;
            t += Time.deltaTime;
        }

        // Snaps to full color once the fade time has passed.
        renderer.material.color = m_colour;
    }    
}
