/*
 * On wake, deactivates the expert object tree when the gameplay mode flag is false and the casual
 * tree otherwise, leaving the other as it was.
 */
using UnityEngine;

public class AnarchyHideIfExpert : MonoBehaviour 
{
	
	[SerializeField] protected GameObject m_Casual;
	[SerializeField] protected GameObject m_Expert;
	[SerializeField] protected StateBool m_GameplayMode;
		
	
	protected void Awake() 
	{
		if (!m_GameplayMode.Value)
		{
			m_Expert.SetActiveRecursively(false);
		}
		else 
		{
			m_Casual.SetActiveRecursively(false);
		}
	}
	

}
