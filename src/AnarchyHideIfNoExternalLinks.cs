/*
 * On wake, deactivates one of two object trees by an option flag: m_NothingGoesHere when the
 * option is false, m_PutStuffToBeHiddenInHere when it is true.
 */
using UnityEngine;

public class AnarchyHideIfNoExternalLinks : MonoBehaviour 
{
	[SerializeField] protected GameObject m_PutStuffToBeHiddenInHere;
	[SerializeField] protected GameObject m_NothingGoesHere;
	[SerializeField] protected OptionBool m_noExternalLinksOption;
		
	
	protected void Awake() 
	{
		if (!m_noExternalLinksOption.Value) {
			m_NothingGoesHere.SetActiveRecursively(false);
		}
		else {
			m_PutStuffToBeHiddenInHere.SetActiveRecursively(false);
		
		}
	}
	

}
