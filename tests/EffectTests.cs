/*
 * Checks the visual effect scripts and the publisher-library bridge on the stub engine. Each test
 * makes a fresh scene, attaches one script with Hx, and steps frames by a set amount. It then
 * checks a colour, a position, a light or mesh, or the console lines that the plug-in stubs write.
 */
using UnityEngine;
using Xunit;

public class EffectTests
{
	[Fact]
	public void AnarchyColorFadeTest()
	{
		Scene.New();
		Renderer r = Hx.Make<MeshRenderer>();
		Hx.On<AnarchyColorFade>(r.gameObject, "colorStart", Color.red, "colorEnd", new Color(0, 0, 1), "duration", 2f);
		Engine.Frame(7 - Time.time % 4); // time 3 of a 4 s cycle
		// Colour goes from red to blue over the 2 s duration and back over the next 2 s. At time
		// 3, it is halfway back, so blue is 0.5. Three seconds later it is at time 6, which is 2
		// in the cycle, so blue is full at 1.
		Assert.Equal(0.5f, r.material.color.b, 2);
		Engine.Frame(3);
		Assert.Equal(1f, r.material.color.b, 2);
	}

	[Fact]
	public void RotateOrbitTest()
	{
		Scene.New();
		GameObject go = Scene.Obj();
		go.transform.position = new Vector3(5, 5, 0);
		// With a speed of π and a radius of 10 about the start point (5, 5), the object is
		// expected at y = 15 after 0.5 s and at (15, 5) after 1 s.
		Hx.On<RotateOrbit>(go, "speed", 3.1415927f, "radius", 10f);
		Engine.Frame(0.5f);
		Assert.Equal(15f, go.transform.position.y, 3);
		Engine.Frame(0.5f);
		Assert.Equal(15f, go.transform.position.x, 3);
		Assert.Equal(5f, go.transform.position.y, 3);
	}

	[Fact]
	public void WFX_LightFlickerTest()
	{
		Scene.New();
		// With a time of 0.5, the light is off after 0.25 s and after 0.5 s, and it is back on
		// after 0.75 s.
		Light l = Hx.Make<WFX_LightFlicker>("time", 0.5f).light;
		Engine.Frame(0.25f);
		Assert.False(l.enabled);
		Engine.Frame(0.25f);
		Assert.False(l.enabled);
		Engine.Frame(0.25f);
		Assert.True(l.enabled);
	}

	[Fact]
	public void WFX_ParticleMeshBillboardTest()
	{
		Scene.New();
		Scene.Camera();
		Mesh shared = new Mesh();
		shared.vertices = new[] { new Vector3(1, 0, 0) };
		GameObject go = Scene.Obj();
		// The object is rolled 90° about z. The renderer's vertex (1, 0, 0) ends with y = -1, and
		// the shared mesh keeps x = 1, so the script changes a copy and not the shared mesh.
		ParticleSystemRenderer pr = Scene.Add<ParticleSystemRenderer>(go, "mesh", shared);
		go.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
		Hx.On<WFX_ParticleMeshBillboard>(go);
		Engine.Frame();
		Assert.Equal(-1f, pr.mesh.vertices[0].y, 3);
		Assert.Equal(1f, shared.vertices[0].x);
	}

	/// <summary>
	/// Builds the console lines that the AndroidJavaClass stub writes for static calls on the
	/// bridge class.
	/// </summary>
	static string[] Java(params string[] calls)
	{
		return System.Array.ConvertAll(calls, c => "Log: Java call: com.torreno.primate.BFGLibAdapter." + c);
	}

	[Fact]
	public void BFGLibTest()
	{
		Scene.New();
		Engine.SetPlatform(RuntimePlatform.Android);
		BFGLib.RatingOpportunity();
		BFGLib.RateGameImmediately();
		BFGLib.FlurryEvent("Won");
		BFGLib.ShowSupport();
		BFGLib.ShowPrivacyPolicy();
		BFGLib.ShowTermsOfUse();
		Engine.SetPlatform(RuntimePlatform.OSXEditor);
		Assert.Equal(Java("ratingOpportunity()", "rateGameImmediately()", "flurryEvent(Won)", "flurryEvent(Support)"), Engine.Logs.FindAll(l => l.Contains("Java")));
		foreach (string page in new[] { "support", "privacy", "terms" })
			Assert.Contains("Log: Web view: http://www.publisher.example/company/" + page + ".html", Engine.Logs);
	}

	[Fact]
	public void BFGLibRules_AdsOnceAndMailOrAlert()
	{
		Scene.New();
		Scene.Set(typeof(BFGLib), "m_showingAds", false);
		Engine.SetPlatform(RuntimePlatform.Android);
		BFGLib.ShowAds();
		BFGLib.ShowAds();
		BFGLib.HideAds();
		BFGLib.HideAds();
		BFGLibSettings noAds = Scene.Asset<BFGLibSettings>("s");
		Scene.Set(noAds, "m_disableAds", true);
		Scene.Set(typeof(BFGLibSettings), "m_instance", noAds);
		BFGLib.ShowAds();
		Scene.Set(typeof(BFGLibSettings), "m_instance", null);
		Engine.SetPlatform(RuntimePlatform.OSXEditor);
		Assert.Equal(Java("showAds()", "hideAds()"), Engine.Logs.FindAll(l => l.Contains("Java")));
		BFGLib.SendFriendTell();
		EtceteraBinding.s_emailAvailable = false;
		BFGLib.SendFriendTell();
		EtceteraBinding.s_emailAvailable = true;
		Assert.Equal(new[] { "Log: Mail composer: to '', subject '', body ''", "Log: Alert:  /  [OK]" },
			Engine.Logs.FindAll(l => l.Contains("Mail") || l.Contains("Alert")));
	}

	[Fact]
	public void BFGLibRules_ExitToTitleIfPossible()
	{
		Scene.New();
		Engine.RegisterScene("title", delegate { });
		GameObject g = Scene.Obj();
		Scene.Add<SystemGUI>(g, "m_titleSceneName", "title");
		Hx.On<BFGLib>(g);
		Hx.Input();
		Hx.On<SystemGUIMenu>(Hx.Box(), "m_mode", "options");
		Hx.On<SystemGUIMenu>(Hx.Box(200), "m_mode", "ingame");
		GameObject cut = Hx.Make<SkippableLockout>().gameObject;
		g.SendMessage("ExitToTitleIfPossible", "");
		Engine.Frame();
		Object.Destroy(cut);
		Engine.Frame();
		Hx.Tap();
		g.SendMessage("ExitToTitleIfPossible", "");
		Engine.Frame();
		Assert.Equal("", Application.loadedLevelName);
		Hx.Tap(200);
		g.SendMessage("ExitToTitleIfPossible", "");
		Engine.Frame();
		Assert.Equal("title", Application.loadedLevelName);
		Assert.Null(SystemGUI.GetCurrentMode());
	}
}
