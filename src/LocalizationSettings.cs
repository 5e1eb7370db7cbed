/*
 * Localization build settings read statically from the shared instance; English is both the
 * default and the sole available language by default.
 */
using UnityEngine;

public class LocalizationSettings : BuildSettings<LocalizationSettings> {
	[SerializeField]
	protected LocalizationMode m_mode;
	[SerializeField]
	protected bool m_detectLanguage;
	[SerializeField]
	protected string m_defaultLanguage = "English";
	[SerializeField]
	protected string[] m_availableLanguages = new string[] { "English" };

	public static LocalizationMode Mode { get { return Instance.m_mode; } }
	public static string DefaultLanguage { get { return Instance.m_defaultLanguage; } }
	public static string[] AvailableLanguages { get { return Instance.m_availableLanguages; } }
	public static bool DetectLanguage { get { return Instance.m_detectLanguage; } }

}

/// <summary>
/// Read by LocalText.Get: Disabled returns keys as-is, otherwise missing keys show the key
/// (Development) or a placeholder (Release).
/// </summary>
public enum LocalizationMode {
	Disabled,
	Development,
	Release
}
