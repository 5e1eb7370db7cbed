/*
 * Fades a glow in on a set of renderers while this object is the last one hovered and glowing is
 * allowed, and fades it out otherwise, writing the glow into each material's alpha.
 */
using UnityEngine;

[AddComponentMenu("GUI/Hover Glow")]
public class HoverGlow : MonoBehaviour
{
    [SerializeField]
    protected Renderer[] m_renderer;

    [SerializeField]
    protected float m_heatSpeed = 4f;

    [SerializeField]
    protected float m_coolSpeed = 2f;

    [SerializeField]
    protected bool m_canGlow = true;

    protected float m_glow;

    public bool CanGlow {
        get {
            return m_canGlow;
        }
        set {
            m_canGlow = value;
        }
    }

    protected void Start()
    {
        // Renderers start hidden until the glow rises above zero.
        for (int i = 0; i < m_renderer.Length; i++)
        {
            m_renderer[i].enabled = false;
        } 
    }

    protected void Update()
    {
        bool heating = m_canGlow && HybridInput.LastHovered == gameObject;
        // With heat speed 4 the glow goes from 0 to 1 in 0.25 s; with cool speed 2 it falls back
        // in 0.5 s.
        m_glow = Mathf.Clamp01(m_glow + (heating ? m_heatSpeed : -m_coolSpeed) * Time.deltaTime);
        for (int i = 0; i < m_renderer.Length; i++)
        {
            // Disabled at zero glow so fully faded renderers do not draw.
            m_renderer[i].enabled = m_glow > 0f;
            Color c = m_renderer[i].material.color;
            c.a = m_glow;
            m_renderer[i].material.color = c;
        }
    }
}
