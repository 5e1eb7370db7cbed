/*
 * Opens a fixed web page in the external browser on input release.
 */
using UnityEngine;

public class AnarchyMoreGamesButton : MonoBehaviour 
{
	protected void OnInputUp()
	{
		Application.OpenURL("http://www.studio-games.example/MoreGames/?=GED");
	}
}
