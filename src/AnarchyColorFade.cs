/*
 * Sweeps this renderer's material color from colorStart to colorEnd and back, each sweep taking
 * duration seconds; with duration 2, at time 3 the blend is 0.5.
 */
using UnityEngine;

public class AnarchyColorFade : MonoBehaviour 
{
	//Colors
	public Color colorStart = Color.red;
	public Color colorEnd = Color.red;
	
	//Duration
	public float duration = 1.0f;

	// Update is called once per frame
	void Update () 
	{
		//Variables
		float elapsedTime;
		
		//Increment
		elapsedTime = Mathf.PingPong(Time.time, duration) / duration;
		
		// Lerp between the two, based on how much time has elapsed
		renderer.material.color = Color.Lerp (colorStart, colorEnd, elapsedTime);
   	}
}
