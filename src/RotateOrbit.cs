/*
 * Circles the object around its starting point in the XY plane, radius away, advancing speed
 * radians per second; it starts directly above that point.
 */
using UnityEngine;

public class RotateOrbit : MonoBehaviour {

	public float speed;
	public float radius;
	Vector3 centerPosition;
	
	private float time;
	
	protected void Start () {
		centerPosition = transform.position;
	}
	
	protected void Update () {
		transform.position = new Vector3(Mathf.Sin(time)*radius , Mathf.Cos(time)*radius,0) + centerPosition;
		time += speed * Time.deltaTime;
	}
}
