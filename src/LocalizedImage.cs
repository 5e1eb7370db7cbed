/*
 * On Awake, reads the named file from assets/Localization through ApkReader, decodes it into a
 * clamped texture on the renderer's material, and logs an error when absent.
 */
using System.IO;
using UnityEngine;

[AddComponentMenu("Scripts/LocalizedImage")]
public class LocalizedImage : MonoBehaviour {
	[SerializeField]
	protected string m_imageName = "Example";

	protected void Awake() {
		string path = Path.Combine("assets/Localization", m_imageName);
		Debug.Log("Checking path [in apk]: " + path);
		byte[] fileBytes = ApkReader.GetFileBytes(path);
		if(fileBytes != null) {
			Debug.Log("Found image!");

			Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
			tex.LoadImage(fileBytes);
			tex.wrapMode = TextureWrapMode.Clamp;
			renderer.material.mainTexture = tex;
		} else {
			Debug.LogError("Couldn't find image!");
		}
	}
}
