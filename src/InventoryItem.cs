using UnityEngine;

public class InventoryItem : ScriptableObject {
	public string m_name;
}
