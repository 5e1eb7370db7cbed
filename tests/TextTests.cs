/*
 * Tests text handling: Apk writes a zip at the engine's package path holding Localization entries,
 * and Loc installs LocalizationSettings and clears LocalText's cached dictionary, so the next
 * lookup rebuilds it. Keys come from the English file and values from the language file, matched
 * line by line. Language detection from the UI culture, localized images, the credits menu,
 * natural string ordering and MD5 line hashing are covered too.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Xunit;
using H = MD5Hasher;
using L = LocalText;

public class TextTests
{
	/// <summary>
	/// K is the keys file and V the values file.
	/// </summary>
	const string K = "English.txt", V = "French.txt";

	// An APK holding Localization entries: name, text, ...
	static void Apk(params string[] e)
	{
		string p = Path.Combine(Scene.Data, "t.apk");
		// ZipFile.Open in Create mode refuses an existing file, so any earlier archive is removed.
		File.Delete(p);
		using (ZipArchive z = ZipFile.Open(p, ZipArchiveMode.Create))
			for (int i = 0; i < e.Length; i += 2)
				using (StreamWriter w = new StreamWriter(z.CreateEntry("assets/Localization/" + e[i]).Open(), Encoding.Latin1)) w.Write(e[i + 1]);
		// Points the engine's package path at the new archive.
		Engine.SetPaths(p, Scene.Data);
	}

	/// <summary>
	/// The French text holds literal backslash-t and backslash-n, which lookups must turn into a
	/// tab and a newline.
	/// </summary>
	static void Texts() { Apk(K, "Credits\nHi\n", V, "Generique\nSalut\\tx\\n\n"); }

	static void Loc(LocalizationMode m, string lang = "French", bool detect = false, params string[] avail)
	{
		LocalizationSettings s = Scene.Asset<LocalizationSettings>("l");
		Scene.Set(s, "m_mode", m);
		Scene.Set(s, "m_defaultLanguage", lang);
		Scene.Set(s, "m_detectLanguage", detect);
		Scene.Set(s, "m_availableLanguages", avail);
		Scene.Set(typeof(BuildSettings<LocalizationSettings>), "m_instance", s);
		Scene.Set(typeof(L), "m_dictionary", null);
	}

	[Fact]
	public void LocalText()
	{
		Scene.New();
		Texts();
		Loc(LocalizationMode.Release);
		// The first English line is the key for the first French line.
		Assert.Equal("Generique", L.Get("Credits"));
		Assert.Equal("Salut\tx\n", L.Get("Hi"));
	}

	[Fact]
	public void LocalTextModesAndFiles()
	{
		Scene.New();
		Apk(K, "Credits\nHi\nBye\n", V, "Generique\nSalut\n");
		Loc(LocalizationMode.Disabled);
		Assert.Equal("Hi", L.Get("Hi"));
		Loc(LocalizationMode.Development);
		Assert.Equal("Bye", L.Get("Bye"));
		Loc(LocalizationMode.Release);
		Assert.Equal("Salut", L.Get("Hi"));
		// English has three keys and French only two values, so Bye is missing and a mismatch is
		// logged.
		Assert.Equal("<key not found>", L.Get("Bye"));
		Assert.Contains("Error: Key/value mismatch! Dictionary may be incomplete.", Engine.Logs);
		Loc(LocalizationMode.Release, "German");
		// German has no values file, so every lookup misses.
		Assert.Equal("<key not found>", L.Get("Credits"));
		Assert.Contains("Error: No values file found for \"German\"; dictionary is empty.", Engine.Logs);
	}

	[Fact]
	public void LanguageDetection()
	{
		Scene.New();
		CultureInfo ui = CultureInfo.CurrentUICulture;
		Loc(0, "English", true, "English", "French", "Japanese", "PortuguesePortugal");
		CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
		Assert.Equal("French", L.CurrentLanguage);
		Assert.False(L.UseAsiaticWordWrap);
		CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
		Assert.Equal("Japanese", L.CurrentLanguage);
		Assert.True(L.UseAsiaticWordWrap);
		CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
		// German is not among the available languages, so the default English is used.
		Assert.Equal("English", L.CurrentLanguage);
		CultureInfo.CurrentUICulture = new CultureInfo("pt-PT");
		Assert.Equal("PortuguesePortugal", L.CurrentLanguage);
		// With detection off, the default is used even though the culture's language is available.
		Loc(0, "English", false, "Japanese");
		CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
		Assert.Equal("English", L.CurrentLanguage);
		// CurrentUICulture belongs to the thread, so it is restored for the tests that run later.
		CultureInfo.CurrentUICulture = ui;
	}

	[Fact]
	public void LocalizedImage()
	{
		Scene.New();
		// The entry holds raw image bytes, and the size and wrap mode checked below come from the
		// loaded texture.
		Apk("a.png", "\u0089PNG\r\n\u001a\n\0\0\0\rIHDR\0\0\0@\0\0\0 ");
		GameObject go = Scene.Obj();
		Material mat = go.AddComponent<MeshRenderer>().material;
		Scene.Go(Scene.Add<LocalizedImage>(go, "m_imageName", "a.png").gameObject);
		Texture t = mat.mainTexture;
		Assert.Equal(64, t.width);
		Assert.Equal(32, t.height);
		Assert.Equal(TextureWrapMode.Clamp, t.wrapMode);
		Scene.Go(Scene.Add<LocalizedImage>(Scene.Obj(), "m_imageName", "b.png").gameObject);
		Assert.Contains("Error: Couldn't find image!", Engine.Logs);
	}

	[Fact]
	public void JournalText()
	{
		Scene.New();
		Texts();
		Loc(LocalizationMode.Release);
		GameObject go = Scene.Obj();
		TextMesh m = go.AddComponent<TextMesh>();
		Scene.Go(Scene.Add<JournalText>(go, "m_textKey", "Hi", "m_textDisplay", go.AddComponent<SpriteText>()).gameObject);
		Engine.Frame();
		// The TextMesh on the same object receives the localized value, with the escapes
		// unescaped.
		Assert.Equal("Salut\tx\n", m.text);
	}

	[Fact]
	public void CreditsButton()
	{
		Scene.New();
		Hx.Input();
		Engine.RegisterScene("credits", () => { });
		GameObject go = Hx.Box();
		SystemGUIMenuSignup s = new SystemGUIMenuSignup { menu = Scene.Add<SystemGUIMenu>(go, "m_mode", "sys") };
		Scene.Go(Scene.Add<CreditsButton>(go, "m_menu", s, "m_creditsScene", "credits").gameObject);
		Engine.Frame();
		// The menu draws nothing until the button is tapped.
		Assert.DoesNotContain("[Credits]", Engine.Drawn);
		Hx.Tap();
		Assert.Contains("[Credits]", Engine.Drawn);
		Engine.Click("Credits");
		Engine.Frame();
		Assert.Null(SystemGUI.GetCurrentMode());
		Assert.Equal("credits", Application.loadedLevelName);
		// Loading the credits scene destroys the button's object.
		Assert.True(go == null);
	}

	[Fact]
	public void NaturalCompareTo()
	{
		string[] a = { "item10", "item2", "item1", "b" };
		Array.Sort(a, English.NaturalCompareTo);
		// Runs of digits compare by value, so item2 comes before item10.
		Assert.Equal(new[] { "b", "item1", "item2", "item10" }, a);
	}

	[Fact]
	public void NaturalCompareToRuns()
	{
		// An eleven-digit run exceeds the int range, so digit runs must not be parsed into an int.
		Assert.True("file99999999999".NaturalCompareTo("file2") > 0);
		// Twenty-digit runs exceed the long range, yet they still compare by value.
		Assert.True("x12345678901234567890".NaturalCompareTo("x12345678901234567891") < 0);
		Assert.True("a7".NaturalCompareTo("a07") < 0);
		Assert.True("a07".NaturalCompareTo("a7") > 0);
		// The later letters decide here (b before c), overriding the leading-zero order.
		Assert.True("a07b".NaturalCompareTo("a7c") < 0);
	}

	[Fact]
	public void MD5Hasher()
	{
		string[] l = { "a", "b", "c" };
		// Hashes two lines starting at index 1, that is "b" and "c".
		string h = H.GetMd5Hash(l, 1, 2);
		Assert.Equal("33cb6785d50937d8d307ebb66d6259a7", h);
		// Verification accepts an upper-case hex digest.
		Assert.True(H.VerifyMd5Hash(l, 1, 2, h.ToUpperInvariant()));
	}

	[Fact]
	public void MD5HasherFaults()
	{
		string[] l = { "a", "b", "c" };
		Assert.NotEqual(H.GetMd5Hash(l, 0, 2), H.GetMd5Hash(l, 1, 2));
		// A count of zero is accepted and still yields a digest.
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", H.GetMd5Hash(l, 1, 0));
		Assert.False(H.VerifyMd5Hash(l, 0, 2, H.GetMd5Hash(l, 1, 2)));
		// A digest that does not match fails verification rather than throwing.
		Assert.False(H.VerifyMd5Hash(l, "0"));
		// The overload without a range hashes every line.
		Assert.True(H.VerifyMd5Hash(l, H.GetMd5Hash(l)));
	}
}
