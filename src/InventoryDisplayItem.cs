using UnityEngine;

[AddComponentMenu("GUI/Inventory/Inventory Display Item")]
public class InventoryDisplayItem : MonoBehaviour {
	[SerializeField]
	protected InventoryItem m_item;

	public InventoryItem Item {
		get { return m_item; }
	}

	protected void OnInputUp() {
		InventoryDisplayItem selected = InventoryDisplay.CurrentlySelectedItem == this ? null : this;
		InventoryDisplay.CurrentlySelectedItem = selected;
		InventoryTab.SetTooltip(selected);
	}
}
