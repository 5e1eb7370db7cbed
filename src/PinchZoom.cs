/*
 * Pans and zooms m_target from touch gestures, with mouse wheel, Z/X keys and mouse drag as an
 * extra path when m_allowDebugInput is set. OnInputDown arms the gesture and registers as
 * HybridInput's interloper; Update then reads Input.touches each frame, pinching with two fingers
 * and dragging with one until no touch remains. During a gesture or debug overdrive, scale and
 * position may overshoot their limits, then ease back inside them. A press that neither pans past
 * m_threshold nor becomes a pinch is replayed on release as an Up for whatever lies beneath.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour, IInputInterloper {
	public Transform m_target;
	public Vector3 m_minScale = new Vector3(1.0f, 1.0f, 1.0f);
	public Vector3 m_maxScale = new Vector3(2.4f, 2.4f, 1.0f);
	/// <summary>
	/// World-space drag distance beyond which a press counts as a pan rather than a tap to replay.
	/// </summary>
	public float m_threshold = 24.0f;
	/// <summary>
	/// Multiplies the maximum scale during a gesture: with the defaults a pinch may reach 2.4 × 1.6
	/// = 3.84 before easing back to 2.4.
	/// </summary>
	public float m_zoomInOverdrive = 1.6f;
	public float m_zoomOutOverdrive = 1.0f;
	public float m_panOverdrive;
	/// <summary>
	/// Grows the world rect the pan limits come from; unequal left and right, or top and bottom,
	/// values shift the limits to one side.
	/// </summary>
	public RectOffset m_panBoundaryAdjustment;
	public bool m_alwaysUpdateScale;

	protected const float kDebugOverdriveTime = 0.1f;

	protected Vector3 m_desiredPosition;
	protected Vector3 m_desiredScale = Vector3.one;
	protected Vector3 m_startPosition;
	protected bool m_isAnchored;
	protected bool m_isDoubleAnchored;
	protected Vector2 m_anchor1;
	protected Vector2 m_anchor2;
	protected Vector3 m_anchorPosition;
	protected Vector3 m_anchorScale;
	/// <summary>
	/// Cleared once a press pans past the threshold or a second finger lands, so only taps are
	/// replayed.
	/// </summary>
	protected bool m_redoInput;
	protected bool m_enabled;
	protected Vector2 m_redoInputPosition;
	protected bool m_allowDebugInput;
	protected bool m_debugPan;
	/// <summary>
	/// Keeps debug zooming and panning in overdrive mode for 0.1 seconds after the last change.
	/// </summary>
	protected float m_debugOverdriveTimeLeft;

	public void ZoomOut() {
		m_desiredScale = Vector3.one;
		m_desiredPosition = m_startPosition;
	}

	public void OnInputDown(Vector2 inputPosition) {
		m_enabled = true;
		m_debugPan = true;
		m_redoInput = true;
		m_redoInputPosition = inputPosition;
		HybridInput.RegisterInterloper(this);
	}

	public bool InputUp(Vector2 inputPosition, GameObject hitObject) {
		HybridInput.RegisterInterloper(null);
		m_debugPan = false;
		// While the press is still a tap on this object, it moves briefly to layer 2, Unity's
		// Ignore Raycast, so the replayed Up at the press position, converted to screen space,
		// reaches what lies beneath.
		if (m_redoInput && hitObject == gameObject) {
			gameObject.layer = 2;
			HybridInput.ProcessInput(Primitive.Up, Camera.main.WorldToScreenPoint(m_redoInputPosition));
			gameObject.layer = 0;
		}
		return true;
	}

	public bool InputDown(Vector2 inputPosition, GameObject hitObject) {
		Debug.LogError("Pinchzoom got InputDown as interloper", gameObject);
		return false;
	}

	public bool InputDrag(Vector2 inputPosition, GameObject hitObject) {
		return true;
	}

	protected void Start() {
		m_desiredScale = Vector3.one;
		m_startPosition = m_target.localPosition;
	}

	protected bool CatchInput {
		get { return (InventoryDisplay.CurrentlySelectedItem == null); }
	}

	protected void Update() {
		if(CatchInput) {
			// While an inventory item is selected, the zoom surface takes the layer
			// Layer.GetIgnore returns, so input reaches other objects.
			gameObject.layer = Layer.GetDefault(gameObject);
		} else {
			gameObject.layer = Layer.GetIgnore(gameObject);
		}

		if(m_enabled) {
			Touch[] touches = Input.touches;
			if(touches.Length >= 2) {
				m_isAnchored = false;
				m_redoInput = false;
				// Anchors are captured only when two-finger contact begins, so scale stays
				// relative to the initial finger spacing.
				if(!m_isDoubleAnchored) {
					m_isDoubleAnchored = true;
					m_anchor1 = Camera.main.ScreenToWorldPoint(touches[0].position);
					m_anchor2 = Camera.main.ScreenToWorldPoint(touches[1].position);
					m_anchorPosition = m_target.localPosition;
					m_anchorScale = m_target.localScale;
				}

				Vector2 point1 = Camera.main.ScreenToWorldPoint(touches[0].position);
				Vector2 point2 = Camera.main.ScreenToWorldPoint(touches[1].position);

				//distance control between fingers
				float lastDistance = Vector2.Distance(m_anchor1, m_anchor2);
				float currentDistance = Vector2.Distance(point1, point2);
				float diffFactor = currentDistance / lastDistance;

				// Example: fingers 2 units apart moving to 3 with an anchor scale of 1 give 1.5,
				// then clamped to the overdrive range.
				m_desiredScale = (m_anchorScale * diffFactor);
				m_desiredScale.x = Mathf.Clamp(m_desiredScale.x, m_minScale.x / m_zoomOutOverdrive, m_maxScale.x * m_zoomInOverdrive);
				m_desiredScale.y = Mathf.Clamp(m_desiredScale.y, m_minScale.y / m_zoomOutOverdrive, m_maxScale.y * m_zoomInOverdrive);
				m_desiredScale.z = 1.0f;

				m_target.localScale = m_desiredScale;

				Vector2 currentMidpoint = (point1 + point2) / 2.0f;
				Vector2 lastMidpoint = (m_anchor1 + m_anchor2) / 2.0f;
				// Keeps the content under the original midpoint under the current one, scaling the
				// anchor offset by how much the scale has grown.
				m_desiredPosition = (Vector3)currentMidpoint + (m_anchorPosition - (Vector3)lastMidpoint) * m_target.localScale.x / m_anchorScale.x;
			} else if(touches.Length == 1) {
				m_isDoubleAnchored = false;
				if(!m_isAnchored) {
					m_isAnchored = true;
					m_anchor1 = Camera.main.ScreenToWorldPoint(touches[0].position);
					m_anchorPosition = m_target.localPosition;
				}

				Vector2 point = Camera.main.ScreenToWorldPoint(touches[0].position);
				Vector2 diff = point - m_anchor1;
				if(diff.magnitude > m_threshold) {
					m_redoInput = false;
				}

				m_desiredPosition = m_anchorPosition + (Vector3)diff;
				if(m_alwaysUpdateScale) {
					m_target.localScale = m_desiredScale;
				}
			} else {
				m_isAnchored = false;
				m_isDoubleAnchored = false;
				m_enabled = false;
			}
		}

		if(m_allowDebugInput) {
			// Z and X add or subtract deltaTime per held frame on top of the wheel.
			float scroll = Input.GetAxis("Mouse ScrollWheel") + (Input.GetKey(KeyCode.Z) ? Time.deltaTime : 0.0f) + (Input.GetKey(KeyCode.X) ? -Time.deltaTime : 0.0f);
			if(scroll != 0.0f && new Rect(0.0f, 0.0f, Screen.width, Screen.height).Contains(Input.mousePosition)) {
				m_desiredScale += Vector3.one * scroll;
				m_desiredScale.x = Mathf.Clamp(m_desiredScale.x, m_minScale.x / m_zoomOutOverdrive, m_maxScale.x * m_zoomInOverdrive);
				m_desiredScale.y = Mathf.Clamp(m_desiredScale.y, m_minScale.y / m_zoomOutOverdrive, m_maxScale.y * m_zoomInOverdrive);
				m_desiredScale.z = 1.0f;

				Vector3 oldScale = m_target.localScale;
				m_target.localScale = m_desiredScale;

				Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				pos.z = 0.0f;
				// Keeps the point under the cursor fixed: cursor at 1, desired position 0 and
				// scale going from 1 to 2 give 1 - (1 - 0) × 2 = -1.
				m_desiredPosition = pos - (pos - m_desiredPosition) * m_desiredScale.x / oldScale.x;

				m_debugOverdriveTimeLeft = kDebugOverdriveTime;
			} else if(m_debugPan) {
				if(!m_isAnchored) {
					m_isAnchored = true;
					m_anchor1 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					m_anchorPosition = m_target.localPosition;
				}

				Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Vector2 diff = point - m_anchor1;
				if(diff.magnitude > m_threshold) {
					m_redoInput = false;
				}

				m_desiredPosition = m_anchorPosition + (Vector3)diff;
				if(m_alwaysUpdateScale) {
					m_target.localScale = m_desiredScale;
				}

				m_debugOverdriveTimeLeft = kDebugOverdriveTime;
			} else {
				m_isAnchored = false;
			}
		}

		// Outside a gesture the scale eases back into the normal range, 60% target and 40% current
		// per frame: from 3.84 toward 2.4 the next scale is 2.976.
		if(!m_enabled && !(m_allowDebugInput && m_debugOverdriveTimeLeft > 0.0f)) {
			m_desiredScale.x = Mathf.Clamp(m_desiredScale.x, m_minScale.x, m_maxScale.x);
			m_desiredScale.y = Mathf.Clamp(m_desiredScale.y, m_minScale.y, m_maxScale.y);

			if(m_desiredScale != m_target.localScale || m_alwaysUpdateScale) {
				Vector3 scale = m_desiredScale * 0.6f + m_target.localScale * 0.4f;
				scale.z = 1.0f;

				if(Mathf.Abs(scale.sqrMagnitude - m_desiredScale.sqrMagnitude) < 0.01f) {
					scale = m_desiredScale;
				}

				// Rescaling both desired and current positions by the scale ratio zooms about the
				// target's local origin.
				m_desiredPosition.x = m_desiredPosition.x * scale.x / m_target.localScale.x;
				m_desiredPosition.y = m_desiredPosition.y * scale.y / m_target.localScale.y;
				Vector3 newPosition = m_target.localPosition;
				newPosition.x = newPosition.x * scale.x / m_target.localScale.x;
				newPosition.y = newPosition.y * scale.y / m_target.localScale.y;
				m_target.localScale = scale;
				m_target.localPosition = newPosition;
			}
		} else if(m_allowDebugInput && m_debugOverdriveTimeLeft > 0.0f) {
			m_debugOverdriveTimeLeft -= Time.deltaTime;
			if(m_alwaysUpdateScale) {
				m_target.localScale = m_desiredScale;
			}
		}

		// Pan room is half the adjusted world size times the scale above minimum: width 10, scale
		// 2 and minimum 1 allow ±5, and minimum scale allows no panning.
		float screenWidth = Screenx.NormalWorld.width + m_panBoundaryAdjustment.horizontal;
		float screenHeight = Screenx.NormalWorld.height + m_panBoundaryAdjustment.vertical;
		float maxPosXU = (screenWidth + m_panBoundaryAdjustment.right - m_panBoundaryAdjustment.left) / 2.0f * Mathf.Max(0.0f, m_target.localScale.x - m_minScale.x);
		float maxNegXU = (screenWidth + m_panBoundaryAdjustment.left - m_panBoundaryAdjustment.right) / 2.0f * Mathf.Max(0.0f, m_target.localScale.x - m_minScale.x);
		float maxPosYU = (screenHeight + m_panBoundaryAdjustment.bottom - m_panBoundaryAdjustment.top) / 2.0f * Mathf.Max(0.0f, m_target.localScale.y - m_minScale.y);
		float maxNegYU = (screenHeight + m_panBoundaryAdjustment.top - m_panBoundaryAdjustment.bottom) / 2.0f * Mathf.Max(0.0f, m_target.localScale.y - m_minScale.y);

		if(m_enabled || (m_allowDebugInput && m_debugOverdriveTimeLeft > 0.0f)) {
			// During a gesture the limits widen by m_panOverdrive and the position is applied
			// directly.
			m_desiredPosition.x = Mathf.Clamp(m_desiredPosition.x, -(maxPosXU + m_panOverdrive) + m_startPosition.x, (maxNegXU + m_panOverdrive) + m_startPosition.x);
			m_desiredPosition.y = Mathf.Clamp(m_desiredPosition.y, -(maxNegYU + m_panOverdrive) + m_startPosition.y, (maxPosYU + m_panOverdrive) + m_startPosition.y);
			m_desiredPosition.z = m_target.localPosition.z;

			m_target.localPosition = m_desiredPosition;
		} else {
			m_desiredPosition.x = Mathf.Clamp(m_desiredPosition.x, -maxPosXU + m_startPosition.x, maxNegXU + m_startPosition.x);
			m_desiredPosition.y = Mathf.Clamp(m_desiredPosition.y, -maxNegYU + m_startPosition.y, maxPosYU + m_startPosition.y);
			m_desiredPosition.z = m_target.localPosition.z;

			// Otherwise the position eases 60/40 toward the clamped target and is clamped again.
			Vector3 position = m_desiredPosition * 0.6f + m_target.localPosition * 0.4f;
			position.x = Mathf.Clamp(position.x, -maxPosXU + m_startPosition.x, maxNegXU + m_startPosition.x);
			position.y = Mathf.Clamp(position.y, -maxNegYU + m_startPosition.y, maxPosYU + m_startPosition.y);
			m_target.localPosition = position;
		}
	}
}
