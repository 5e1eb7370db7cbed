/*
 * Publishes this camera as Current from Awake until disabled, offsetting it on D3D and applying
 * the normal aspect unless letterboxed.
 */
using UnityEngine;

[AddComponentMenu("Node/NodeCamera")]
public class NodeCamera : MonoBehaviour {
	public static Camera Current { get; private set; }

	protected void Awake() {
		Current = camera;

		//HACK for Engine D3D
		if(SystemInfox.IsD3D) {
			transform.Translate(new Vector3(0.5f, -0.5f, 0.0f));
		}

		if(!Screenx.ScreenLetterboxed) {
			Current.aspect = Screenx.NormalAspect;
		}
	}

	protected void OnDisable() {
		Current = null;
	}
}
