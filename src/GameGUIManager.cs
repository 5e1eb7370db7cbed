public static class GameGUIManager {
	public static bool Visible { get; set; }
	public static bool Interactive { get; set; }
}
