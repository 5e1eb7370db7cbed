using UnityEngine;

// Turns mouse button 0 (a touch arrives as the mouse) into Down/Drag/Up input on the object under it.
[AddComponentMenu("Input/Hybrid Input")]
public class HybridInput : MonoBehaviour {
	protected static readonly string[] kMessages = { "OnInputDown", "OnInputDrag", "OnInputUp" };

	protected static IInputInterloper s_interloper;

	public static bool Dragging { get; protected set; }
	public static Vector2 LastInputPosition { get; protected set; }
	public static GameObject LastHovered { get; protected set; }

	public static void RegisterInterloper(IInputInterloper interloper) {
		s_interloper = interloper;
	}

	public static void ProcessInput(Primitive primitive, Vector3 screenPoint) {
		Vector2 world = Camera.main.ScreenToWorldPoint(screenPoint);
		LastInputPosition = world;
		GameObject hit = HitAt(screenPoint);

		if(s_interloper != null) {
			bool kept;
			if(primitive == Primitive.Down) {
				kept = s_interloper.InputDown(world, hit);
			} else if(primitive == Primitive.Drag) {
				kept = s_interloper.InputDrag(world, hit);
			} else {
				kept = s_interloper.InputUp(world, hit);
			}
			if(kept) {
				return;
			}
		}

		if(hit != null) {
			hit.SendMessage(kMessages[(int)primitive], world, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected static GameObject HitAt(Vector3 screenPoint) {
		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(screenPoint), out hit)) {
			return hit.collider.gameObject;
		}
		return null;
	}

	protected void Update() {
		if(Camera.main == null) {
			return;
		}
		Vector3 p = Input.mousePosition;
		LastHovered = HitAt(p);
		Dragging = Input.GetMouseButton(0);

		if(Input.GetMouseButtonDown(0)) {
			ProcessInput(Primitive.Down, p);
		} else if(Dragging) {
			ProcessInput(Primitive.Drag, p);
		}
		if(Input.GetMouseButtonUp(0)) {
			ProcessInput(Primitive.Up, p);
		}
	}
}

public enum Primitive {
	Down,
	Drag,
	Up
}

public interface IInputInterloper {
	bool InputDown(Vector2 worldPos, GameObject hit);
	bool InputUp(Vector2 worldPos, GameObject hit);
	bool InputDrag(Vector2 worldPos, GameObject hit);
}
