/*
 * Shows a challenge-graph hint: for as long as this component exists it listens to
 * HintStatus.OnChallengeGraphHint, and on each event it sets the node's hint text, plays the
 * animation and plays a sound.
 */
using UnityEngine;

[AddComponentMenu("GUI/Hint Display")]
public class HintDisplay : MonoBehaviour {
    [SerializeField]
    protected SpriteText m_text;
    [SerializeField]
    protected Animation  m_animation;
    [SerializeField]
    protected AudioClip  m_useHint;
    
    protected void Awake() {
        HintStatus.OnChallengeGraphHint += OnHint;
    }
    
    /// <summary>
    /// Removes the handler so the static event does not keep calling a destroyed component.
    /// </summary>
    protected void OnDestroy() {
        HintStatus.OnChallengeGraphHint -= OnHint;
    }
    
    protected void OnHint(ChallengeNode cNode) {
        m_text.Text = cNode.Hint;
        m_animation.Play();
        AudioManager.PlaySFX(m_useHint);
    }
}
