using UnityEngine;

public static class SystemInfox {
	public static bool IsD3D {
		get { return SystemInfo.graphicsDeviceVersion.StartsWith("Direct3D"); }
	}
}
