/*
 * Destroys its game object DestroyInSeconds after its Start runs.
 */
using UnityEngine;

public class DestroyAfterSomeTimeOut : MonoBehaviour
{
	public float	DestroyInSeconds;

	//-----
	//Start
	//-----
	void Start()
	{
		Destroy(gameObject,DestroyInSeconds);
	}
}
