/*
 * Runs a single inventory tooltip: SetTooltip picks the item and its localized name. Update fades
 * the tooltip in while it is active and the inventory and GUI are shown, ends it after a set time,
 * and fades it out otherwise, clearing it once invisible. It also blanks the tab background while
 * the inventory or GUI is hidden.
 */
using UnityEngine;

[AddComponentMenu("GUI/Inventory/Inventory Tab")]
public class InventoryTab : MonoBehaviour
{
    private static InventoryTab s_instance;

    public Sprite m_inventoryTabBackground;
    public float m_tooltipFadeInTime;
    public float m_tooltipFadeOutTime;
    public float m_touchScreenTooltipActiveTime;
    public Sprite m_tooltipBacking;
    public PixelCorrectSpriteText m_tooltipTextMesh;

    protected bool m_tooltipActive;

    protected float m_tooltipAlpha;

    protected InventoryDisplayItem m_tooltipItem;

    protected float m_tooltipTime;

    protected SpriteUV m_inventoryTabBackgroundUV;

    /// <summary>
    /// Static, so an instance must have run Awake; null turns the tooltip off and empties its text.
    /// </summary>
    public static void SetTooltip(InventoryDisplayItem item)
    {
        s_instance.m_tooltipActive = item != null;
        s_instance.m_tooltipItem = item;
        s_instance.m_tooltipTime = 0f;
        s_instance.m_tooltipTextMesh.Text = item != null ? LocalText.Get(item.Item.m_name) : string.Empty;
    }

    private void Awake()
    {
        if (s_instance != null)
        {
            Debug.LogWarning("Multiple instances of InventoryTab singleton.");
        }
        else
        {
            s_instance = this;
        }
        if (m_inventoryTabBackground) {
            // The UV is kept so Update can restore it after blanking the sprite with null.
            m_inventoryTabBackgroundUV = m_inventoryTabBackground.GetSpriteUV();
        }
    }

    protected void Update()
    {
        if (m_tooltipActive && !InventoryDisplay.Hidden && GameGUIManager.Visible)
        {
            m_tooltipTime += Time.deltaTime;
            // Ends the tooltip this many seconds after it was set, which starts the fade-out on
            // the next frame.
            if (m_tooltipTime >= m_touchScreenTooltipActiveTime)
            {
                m_tooltipActive = false;
            }
            if (m_tooltipFadeInTime <= 0f)
            {
                m_tooltipAlpha = 1f;
            }
            else
            {
                // A non-positive fade time snaps alpha, avoiding division by zero; with 0.5 s
                // alpha goes from 0 to 1 in half a second.
                m_tooltipAlpha = Mathf.Clamp01(m_tooltipAlpha + Time.deltaTime / m_tooltipFadeInTime);
            }
        }
        else
        {
            if (m_tooltipFadeOutTime <= 0f)
            {
                m_tooltipAlpha = 0f;
            }
            else
            {
                m_tooltipAlpha = Mathf.Clamp01(m_tooltipAlpha - Time.deltaTime / m_tooltipFadeOutTime);
            }
            // Once invisible the tooltip is cleared, and this repeats every frame while alpha
            // stays 0.
            if (m_tooltipAlpha == 0f)
            {
                SetTooltip(null);
            }
        }

        Color textColor = m_tooltipTextMesh.renderer.material.color;
        textColor.a = m_tooltipAlpha;
        m_tooltipTextMesh.renderer.material.color = textColor;
        Color backingColor = m_tooltipBacking.renderer.material.color;
        // The backing reaches only half the text's alpha.
        backingColor.a = m_tooltipAlpha * 0.5f;
        m_tooltipBacking.renderer.material.color = backingColor;

        if ( m_inventoryTabBackground ) {
            if ( InventoryDisplay.Hidden || !GameGUIManager.Visible ) {
                m_inventoryTabBackground.SetSpriteUV(null);
            } else {
                m_inventoryTabBackground.SetSpriteUV( m_inventoryTabBackgroundUV );
            }
        }
    }
}
