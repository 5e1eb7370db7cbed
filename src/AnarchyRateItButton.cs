/*
 * On input release, pops the GUI state, then loads m_RateItScene through black.
 */
using UnityEngine;

public class AnarchyRateItButton : MonoBehaviour 
{
	[SerializeField] protected string m_RateItScene;
	
	protected void OnInputUp()
	{
		SystemGUI.PopState();
		SceneLoader.LoadSceneThroughBlack(m_RateItScene);
	}
}
