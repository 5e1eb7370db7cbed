/*
 * Adds a localized Credits button to a signup menu at Awake; when it is clicked, the system GUI
 * state is popped and the credits scene loads through black.
 */
using UnityEngine;

public class CreditsButton : MonoBehaviour
{
    [SerializeField]
    protected SystemGUIMenuSignup m_menu;

    [SerializeField]
    protected string m_creditsScene;

    [Localizable]
    public const string kCreditsButtonKey = "Credits";

    protected void Button () {
        // GUILayout.Button is true on the frame the button is clicked.
        if ( GUILayout.Button( LocalText.Get( kCreditsButtonKey ) ) ) {
            SystemGUI.PopState();
            SceneLoader.LoadSceneThroughBlack( m_creditsScene );
        }
    }

    protected void Awake () {
        m_menu.menu.AddButton( Button, m_menu.drawOrder );
    }
}
