using System.IO;
using System.IO.Compression;
using UnityEngine;

// Reads an entry of the APK, a zip at Application.dataPath as on Android.
public static class ApkReader {
	public static byte[] GetFileBytes(string path) {
		if(!File.Exists(Application.dataPath)) {
			return null;
		}
		using(ZipArchive apk = ZipFile.OpenRead(Application.dataPath)) {
			ZipArchiveEntry entry = apk.GetEntry(path.Replace('\\', '/'));
			if(entry == null) {
				return null;
			}
			using(Stream stream = entry.Open()) {
				MemoryStream bytes = new MemoryStream();
				stream.CopyTo(bytes);
				return bytes.ToArray();
			}
		}
	}
}
