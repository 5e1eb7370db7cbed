/*
 * Opens a fixed Facebook page in the browser on input release.
 */
using UnityEngine;

public class FacebookOnTap : MonoBehaviour
{

	protected void OnInputUp()
	{
		Application.OpenURL("https://www.facebook.com/ExampleStudioGames");
	}
}
