/*
 * Logs and destroys its game object when it receives an input-up message.
 */
using UnityEngine;

public class DestroyOnTap : MonoBehaviour
{
	//-----
	//Start
	//-----
	void Start()
	{
	}
	
	//---------
	//OnInputUp
	//---------
	void OnInputUp(Vector2 position)
	{
		Debug.Log("Destroy!");
		Destroy(gameObject,0);
	}	
}
