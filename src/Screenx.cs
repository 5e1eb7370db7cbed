using UnityEngine;

public static class Screenx {
	public static readonly Rect NormalWorld = new Rect(-512f, -384f, 1024f, 768f);
	public const float NormalAspect = 4f / 3f;

	public static bool ScreenLetterboxed {
		get { return (float)Screen.width / Screen.height != NormalAspect; }
	}
}
