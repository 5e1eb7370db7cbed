/*
 * Poses a single badge animation: Show jumps to the last frame, Hide to the first, and Animate
 * plays it through.
 */
using UnityEngine;

[AddComponentMenu("GUI/Node Complete Badge")]
public class NodeCompleteBadge : GameGUIItem
{
    protected static NodeCompleteBadge m_instance;

    public static void Show()
    {
        if ( m_instance ) {
            m_instance.animation.Play();
            // Every state is moved to its end, sampled to apply the pose, then stopped, so the
            // final frame shows without playing.
            foreach ( AnimationState ani in m_instance.animation ){
                ani.normalizedTime = 1.0f;
            }
            m_instance.animation.Sample();
            m_instance.animation.Stop();
        }
    }

    public static void Animate() {
        if ( m_instance ) {
            m_instance.animation.Play();
        }
    }

    public static void Hide()
    {
        if ( m_instance ) {
            m_instance.animation.Play();
            foreach ( AnimationState ani in m_instance.animation ){
                ani.normalizedTime = 0.0f;
            }
            m_instance.animation.Sample();
            m_instance.animation.Stop();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // No duplicate check; the last badge to wake is the one controlled.
        m_instance = this;
    }
}
