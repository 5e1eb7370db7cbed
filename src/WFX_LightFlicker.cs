/*
 * Switches the attached light on and off repeatedly, holding each state for at least time seconds,
 * counted down frame by frame in a coroutine started once.
 */
using UnityEngine;
using System.Collections;

//Add to a point light used as a muzzle flash.
//Turns the light on and off.
[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour
{

	private float timer;
	public float time = 0.05f;

	private void Start()
	{
		timer = time;
		StartCoroutine("Flicker");
	}

	private IEnumerator Flicker()
	{
		while (true)
		{
			light.enabled = !light.enabled;
			do
			{
				timer -= Time.deltaTime;
				yield return null;
			} while(timer > 0);
			timer = time;
		}
	}

}
