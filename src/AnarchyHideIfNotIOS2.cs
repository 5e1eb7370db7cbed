/*
 * On wake, warns about each unset object reference, then unconditionally deactivates the non-IOS
 * object and logs a warning; the IOS object is only checked.
 */
using UnityEngine;

public class AnarchyHideIfNotIOS2 : MonoBehaviour 
{
	[SerializeField]  protected GameObject m_IOS;
	[SerializeField]  protected GameObject m_NonIOS;
	
	protected void Awake() 
	{
		if (!m_IOS) {
			Debug.LogWarning("There is no small screen object for " + name,gameObject);
		}
		if (!m_NonIOS) {
			Debug.LogWarning("There is no large screen object for " + name,gameObject);
		}
		
		m_NonIOS.SetActiveRecursively(false);
		Debug.LogWarning("Not IOS");
	}

}
