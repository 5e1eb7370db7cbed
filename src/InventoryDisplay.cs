using UnityEngine;

[AddComponentMenu("GUI/Inventory/Inventory Display")]
public class InventoryDisplay : MonoBehaviour {
	public static bool Hidden { get; set; }
	public static InventoryDisplayItem CurrentlySelectedItem { get; set; }

	protected void OnInputUp() {
		Hidden = !Hidden;
	}
}
