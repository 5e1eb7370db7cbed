/*
 * Shows the localized text for its key, with escape sequences interpreted, on Start.
 */
using UnityEngine;

[AddComponentMenu("")]
public class JournalText : MonoBehaviour
{
    public string m_textKey;
	public SpriteText m_textDisplay;

    protected void Start()
    {
        m_textDisplay.Text = LocalText.Get( Stringx.InterpretEscapeStrings( m_textKey ) );
    }
}
