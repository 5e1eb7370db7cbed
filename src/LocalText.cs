/*
 * Maps English source strings to text in the current language, held in a static dictionary. The
 * English file supplies keys and the current language's file supplies values, paired line by line,
 * so line N of each file forms one entry. The dictionary is built on first lookup through
 * TextDictionary, and each LoadText call replaces it. Get consults LocalizationSettings.Mode to
 * choose between translated text, the key itself or a placeholder, and
 * FullSystemLanguageFromISO639 turns language codes into FullSystemLanguage values.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class LocalText {
	protected const string kLocalizationFolder = "Localization";
	protected const string kKeysLanguage = "English";
	protected const string kBlankLanguage = "Blank";
	protected const string kValuesExtension = ".txt";
	/// <summary>
	/// Returned by Get in Release mode when a key has no entry.
	/// </summary>
	protected const string kMissingKeyString = "<key not found>";
	protected const string kUnknownLanguage = "Unknown";

	public static string KeysPath {
		// The English file doubles as the key list, e.g. assets/Localization/English.txt with the
		// platform's path separator.
		get { return Path.Combine(LocalizationPath, kKeysLanguage + kValuesExtension); }
	}

	public static string BlankValuesPath {
		get { return Path.Combine(LocalizationPath, kBlankLanguage + kValuesExtension); }
	}

	public static string LocalizationPath {
		get { return Path.Combine("assets", kLocalizationFolder); }
	}

	public static bool UseAsiaticWordWrap { get; protected set; }

	protected static string m_currentLanguageCode;

	protected static Dictionary<string, string> m_dictionary;
	/// <summary>
	/// Loads on first access, so Get works without an explicit LoadText call.
	/// </summary>
	protected static Dictionary<string, string> TextDictionary {
		get {
			if(m_dictionary == null) {
				LoadText();
			}
			return m_dictionary;
		}
	}

	public static void LoadText() {
		// The dictionary is replaced before reading, so any failure below leaves it empty rather
		// than holding the previous language.
		m_dictionary = new Dictionary<string, string>();

		string valuesPath = Path.Combine(LocalizationPath, CurrentLanguage + kValuesExtension);

		StreamReader keysReader = null;
		StreamReader valuesReader = null;

		Debug.Log("Loading Keys [in apk]: " + KeysPath);
		byte[] keysBytes = ApkReader.GetFileBytes(KeysPath);
		Debug.Log("Loading Values [in apk]: " + valuesPath);
		byte[] valuesBytes = ApkReader.GetFileBytes(valuesPath);

		// These checks only log; a null array then makes the MemoryStream constructor throw, which
		// the catch turns into an empty dictionary, while an empty array just skips the loop.
		if(keysBytes == null || keysBytes.Length == 0) {
			Debug.LogError("No keys file found; dictionary is empty.");
		}
		if(valuesBytes == null || valuesBytes.Length == 0) {
			Debug.LogError("No values file found for \"" + CurrentLanguage + "\"; dictionary is empty.");
		}

		try {
			keysReader = new StreamReader(new MemoryStream(keysBytes));
			valuesReader = new StreamReader(new MemoryStream(valuesBytes));

			// Reading stops at the end of the shorter file, and when a key repeats, its first
			// value is kept.
			while(keysReader.Peek() > -1 && valuesReader.Peek() > -1) {
				string key = Stringx.InterpretEscapeStrings(keysReader.ReadLine());
				string text = Stringx.InterpretEscapeStrings(valuesReader.ReadLine());
				if(!m_dictionary.ContainsKey(key)) {
					m_dictionary.Add(key, text);
				}
			}

			// After the loop at least one reader returns -1, so differing peeks mean the other
			// file still has unread lines.
			if(keysReader.Peek() != valuesReader.Peek()) {
				Debug.LogError("Key/value mismatch! Dictionary may be incomplete.");
			}
		} catch(System.Exception e) {
			Debug.LogError("Couldn't read localized files; dictionary empty: " + e);
		} finally {
			if(keysReader != null) {
				keysReader.Dispose();
			}
			if(valuesReader != null) {
				valuesReader.Dispose();
			}
		}
	}

	public static string Get(string key) {
		// Disabled mode returns keys unchanged without ever loading the files.
		if(LocalizationSettings.Mode == LocalizationMode.Disabled) {
			return key;
		}

		if(TextDictionary.ContainsKey(key)) {
			return TextDictionary[key];
		} else {
			// Development shows the key itself so untranslated strings stay readable; Release
			// shows the placeholder.
			if(LocalizationSettings.Mode == LocalizationMode.Development) {
				return key;
			} else {
				return kMissingKeyString;
			}
		}
	}

	/// <summary>
	/// Matches whole codes case-sensitively: "pt" gives PortugueseBrazil while "pt-PT" gives
	/// PortuguesePortugal, and "bs", "hr" and "sr" all give SerboCroatian; anything else is logged
	/// and yields Unknown.
	/// </summary>
	protected static FullSystemLanguage FullSystemLanguageFromISO639(string code) {
		switch(code) {
			case "af":		return FullSystemLanguage.Afrikaans;
			case "ar":		return FullSystemLanguage.Arabic;
			case "eu":		return FullSystemLanguage.Basque;
			case "be":		return FullSystemLanguage.Belarusian;
			case "bg":		return FullSystemLanguage.Bulgarian;
			case "ca":		return FullSystemLanguage.Catalan;
			case "zh":
			case "zh-Hans":
			case "zh-Hant":	return FullSystemLanguage.Chinese;
			case "cs":		return FullSystemLanguage.Czech;
			case "da":		return FullSystemLanguage.Danish;
			case "nl":		return FullSystemLanguage.Dutch;
			case "en":		return FullSystemLanguage.English;
			case "et":		return FullSystemLanguage.Estonian;
			case "fo":		return FullSystemLanguage.Faroese;
			case "fi":		return FullSystemLanguage.Finnish;
			case "fr":		return FullSystemLanguage.French;
			case "de":		return FullSystemLanguage.German;
			case "el":		return FullSystemLanguage.Greek;
			case "he":		return FullSystemLanguage.Hebrew;
			case "hu":		return FullSystemLanguage.Hungarian;
			case "is":		return FullSystemLanguage.Icelandic;
			case "id":		return FullSystemLanguage.Indonesian;
			case "it":		return FullSystemLanguage.Italian;
			case "ja":		return FullSystemLanguage.Japanese;
			case "ko":		return FullSystemLanguage.Korean;
			case "lv":		return FullSystemLanguage.Latvian;
			case "lt":		return FullSystemLanguage.Lithuanian;
			case "no":		return FullSystemLanguage.Norwegian;
			case "pl":		return FullSystemLanguage.Polish;
			case "pt":		return FullSystemLanguage.PortugueseBrazil;
			case "pt-PT":	return FullSystemLanguage.PortuguesePortugal;
			case "ro":		return FullSystemLanguage.Romanian;
			case "ru":		return FullSystemLanguage.Russian;
			case "bs":
			case "hr":
			case "sr":		return FullSystemLanguage.SerboCroatian;
			case "sk":		return FullSystemLanguage.Slovak;
			case "sl":		return FullSystemLanguage.Slovenian;
			case "es":		return FullSystemLanguage.Spanish;
			case "sv":		return FullSystemLanguage.Swedish;
			case "th":		return FullSystemLanguage.Thai;
			case "tr":		return FullSystemLanguage.Turkish;
			case "uk":		return FullSystemLanguage.Ukrainian;
			case "vi":		return FullSystemLanguage.Vietnamese;
			default:
				Debug.Log("Language code unknown: " + code); return FullSystemLanguage.Unknown;
		}
	}
}
