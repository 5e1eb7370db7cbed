/*
 * A slider mapped to a 0–1 value between two marker transforms. A press jumps the value to the
 * projection of the point on the min-to-max axis, and dragging keeps updating it until HybridInput
 * stops dragging. Setting Value clamps it and moves the slider.
 */
using UnityEngine;

[AddComponentMenu("GUI/Scrollbar")]
public class Scrollbar : MonoBehaviour
{
    public Transform m_minSliderPosition;
    public Transform m_maxSliderPosition;
    public Transform m_slider;

    protected bool m_dragging;
    protected float m_value;

    public float Value
    {
        get
        {
            return m_value;
        } set
        {
            // Clamped, so a press beyond either end pins the slider there.
            m_value = Mathf.Clamp01( value );
            m_slider.position = Vector3.Lerp( m_minSliderPosition.position, m_maxSliderPosition.position, m_value );
        }
    }

    protected void OnInputDown( Vector2 position )
    {
        m_dragging = true;
        // Projects onto the axis and divides by its length: min (0,0), max (0,10) and a press at
        // (3,4) give 4/10 = 0.4.
        Vector2 normAxis = ( m_maxSliderPosition.position - m_minSliderPosition.position ).normalized;
        Vector2 toPos = position - ( Vector2 )m_minSliderPosition.position;
        Value = Vector2.Dot( normAxis , toPos ) / ( ( Vector2 )( m_maxSliderPosition.position - m_minSliderPosition.position ) ).magnitude;
    }

    protected void Update()
    {
        // Dragging ends when HybridInput reports no drag, even if the pointer left the bar.
        if ( m_dragging && !HybridInput.Dragging ) {
            m_dragging = false;
        }

        if ( m_dragging ) {
            Vector2 input = HybridInput.LastInputPosition;
            Vector2 axis = m_maxSliderPosition.position - m_minSliderPosition.position;
            Vector2 toPos = input - ( Vector2 )m_minSliderPosition.position;
            // Same projection written with normalized vectors; when the input is exactly at the
            // minimum, toPos.normalized is zero and the value is 0.
            Value = Vector2.Dot( axis.normalized , toPos.normalized ) * toPos.magnitude / axis.magnitude ;   
        }
    }
}
