using System.Globalization;
using UnityEngine;

public partial class LocalText {
	public static string CurrentLanguage {
		get {
			string language = LocalizationSettings.DefaultLanguage;
			if(LocalizationSettings.DetectLanguage) {
				CultureInfo culture = CultureInfo.CurrentUICulture;
				string detected = FullSystemLanguageFromISO639(culture.Name == "pt-PT" ? culture.Name : culture.TwoLetterISOLanguageName).ToString();
				if(System.Array.IndexOf(LocalizationSettings.AvailableLanguages, detected) >= 0) {
					language = detected;
				}
			}
			UseAsiaticWordWrap = System.Array.IndexOf(new string[] { "Chinese", "Japanese", "Korean", "Thai" }, language) >= 0;
			return language;
		}
	}
}

public enum FullSystemLanguage {
	Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
	Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
	Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, PortugueseBrazil, PortuguesePortugal,
	Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
	Vietnamese, Unknown
}

[System.Serializable]
public class TaggedText {
	public string text;
}
