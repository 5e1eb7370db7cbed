/*
 * Draws the hint meter and label each frame: a displayed fullness jumps up with
 * HintStatus.Fullness but drains slowly, and drives the borders of two sprites. The label text
 * follows the hint mode of the registered hint user, and a press is forwarded to
 * HintStatus.PressedHintButton.
 */
using UnityEngine;

 public class HintButtonEmpress : Button3D
{
    public Sprite m_fullButtonSprite;
    public Sprite m_backgroundButtonSprite;


    [SerializeField]
    protected SpriteText m_label;

    [SerializeField]
    protected TaggedText m_hintText;

    [SerializeField]
    protected TaggedText m_skipText;

    [SerializeField]
    protected TaggedText m_skipChargingText;

    protected float m_displayedFullness;


    public float m_fadeDuration = 0.5f;

    [SerializeField]
    protected float m_emptyRate = 0.5f;

    protected override void Update() {
        base.Update();

        m_label.renderer.enabled = GameGUIManager.Visible;

        // Rises at once but drains at m_emptyRate per second without going below the real value:
        // with rate 0.5, displayed 1 and real 0, it reads 0.5 after one second and 0 after two.
        if ( HintStatus.Fullness > m_displayedFullness ) {
            m_displayedFullness = HintStatus.Fullness;
        } else {
            m_displayedFullness = Mathf.Max( HintStatus.Fullness, m_displayedFullness - m_emptyRate * Time.deltaTime );
        }

        SetButtonFullness();
        
        // The cast lets Unity's bool conversion treat a destroyed user as absent; it throws if the
        // registered user is not a MonoBehaviour.
        if ( ( MonoBehaviour )HintStatus.RegisteredHintUser ) {
            HintMode mode = HintStatus.DetectCurrentMode();
            if ( mode == HintMode.HINT ) {
                if ( HintStatus.Fullness >= 1.0f ) {
                    m_label.Text = LocalText.Get( Stringx.InterpretEscapeStrings( m_hintText.text ) );
                } else {
                    // In hint mode the label stays blank until the meter is full.
                    m_label.Text = null;
                }
            } else if ( mode == HintMode.CANTSKIP ) {
                m_label.Text = LocalText.Get( Stringx.InterpretEscapeStrings( m_skipChargingText.text ) );
            } else if ( mode == HintMode.SKIP ) {
                m_label.Text = LocalText.Get( Stringx.InterpretEscapeStrings( m_skipText.text ) );
            }
        } else {
            // With no registered user the label always shows the hint text.
            m_label.Text = LocalText.Get( Stringx.InterpretEscapeStrings( m_hintText.text ) );
        }
    }

    void SetButtonFullness() {
        float fillScale = m_displayedFullness;
        if ( m_fullButtonSprite ) {
            // With fill 0.3 the full sprite's top border is 0.7 and the background's bottom border
            // is 0.3.
            m_fullButtonSprite.m_topBorder = 1.0f - fillScale;
            m_fullButtonSprite.SyncWithAtlas();
        }
        if ( m_backgroundButtonSprite ) {
            m_backgroundButtonSprite.m_bottomBorder = fillScale;
            m_backgroundButtonSprite.SyncWithAtlas();
        }
    }

    void OnButtonPressed() {
        HintStatus.PressedHintButton();
    }
}
