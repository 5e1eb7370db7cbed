/*
 * A single skip button that Show and Hide switch between the default layer with its sprite and
 * text visible and the ignore layer with them hidden; releasing input on it triggers a skip.
 */
using UnityEngine;

[AddComponentMenu("GUI/Skip Button")]
public class SkipButton : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Show, Hide and IsHovered throw before any instance wakes.
    /// </summary>
    public static SkipButton m_instance;

    public float m_fadeTime;

    protected bool m_enabled;
    protected SpriteUV m_spriteUV;

    public static void Show()
    {
        m_instance.InstanceShow();
    }

    public static void Hide()
    {
        m_instance.InstanceHide();
    }

    public static bool IsHovered()
    {
        return HybridInput.LastHovered == m_instance.gameObject;
    }

    public void OnInputUp()
    {
        SkipManager.TriggerSkip();
    }

    protected void Awake()
    {
        m_instance = this;

        Sprite spr = GetComponent<Sprite>();
        if ( spr != null ) {
            // The sprite's UV is kept before hiding so Show can restore it.
            m_spriteUV = spr.m_spriteUV;
        }

        // The button starts hidden.
        Hide();
    }

    protected void InstanceShow()
    {
        // Unity's layer 0 is Default; InstanceHide uses layer 2, Ignore Raycast.
        Layer.SetLayerRecursive(this.gameObject, 0 );
        m_enabled = true;
        Sprite spr = GetComponent<Sprite>();
        // An active object fades to the UV over m_fadeTime; an inactive one gets it at once.
        if (this.gameObject.active && (spr != null) )
        {
            spr.FadeToSpriteUV(m_spriteUV, m_fadeTime);
        }
        else if (spr != null )
        {
            spr.SetSpriteUV(m_spriteUV);
        }
        if ( this.GetComponent<TextMesh>() != null )
                renderer.enabled = true;
    }

    protected void InstanceHide()
    {
        Layer.SetLayerRecursive(this.gameObject, 2 );
        m_enabled = false;
        Sprite spr = GetComponent<Sprite>();
        if (this.gameObject.active && (spr != null))
        {
            spr.FadeToSpriteUV(null, m_fadeTime);
        }
        else if (spr != null )
        {
            spr.SetSpriteUV(null);
        }
        if ( this.GetComponent<TextMesh>() != null )
                renderer.enabled = false;
    }
}
