using System.Collections.Generic;
using System.IO;
using UnityEngine;

// A player's saved data: one file per registered IProfileData in the profile's folder.
public class UserProfile {
	static List<IProfileData> s_data = new List<IProfileData>();

	protected string m_name;

	public UserProfile(string name) {
		m_name = name;
	}

	public static void RegisterData(IProfileData data) {
		s_data.Add(data);
	}

	protected string Folder {
		get { return Path.Combine(Paths.GameAppDataPath, m_name); }
	}

	public void Save() {
		Directory.CreateDirectory(Folder);
		foreach(IProfileData data in s_data) {
			File.WriteAllLines(Path.Combine(Folder, data.FileName), data.SaveToStrings());
		}
	}

	public void Load() {
		foreach(IProfileData data in s_data) {
			string path = Path.Combine(Folder, data.FileName);
			if(File.Exists(path)) {
				data.LoadFromStrings(File.ReadAllLines(path));
			}
		}
	}
}

public interface IProfileData {
	string FileName { get; }
	string[] SaveToStrings();
	void LoadFromStrings(string[] data);
}
