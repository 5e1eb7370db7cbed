/*
 * Logs and quits the application on input down; the editor ignores quitting.
 */
using UnityEngine;


[AddComponentMenu("GUI/Click to Quit")]
[RequireComponent(typeof(Collider))]
public class ClickToQuit : MonoBehaviour
{
	void OnInputDown(Vector2 position) 
	{
		Debug.Log("Quitting...");
		Application.Quit();
	}
}
