/*
 * Hx builds small scenes from parts: a camera with HybridInput, tappable boxes, components whose
 * fields are set by name, a challenge graph at the current location, a one-second puzzle and a
 * voice source. HintTests uses these parts to check how hint charge fills, when a press costs
 * charge, and when a puzzle can be skipped. It also checks that the display, buttons, glow, help
 * and skip buttons follow that state.
 */
using UnityEngine;
using Xunit;

// Scene pieces shared by the hint, input and effect tests.
static class Hx
{
	public static void Input() { Scene.Camera(); Make<HybridInput>(); }
	// A tappable 100x100 box at world (x, 0), not yet awake.
	public static GameObject Box(float x = 0)
	{
		GameObject go = Scene.Obj("box");
		go.transform.position = new Vector3(x, 0, 0);
		Scene.Add<BoxCollider>(go, "size", new Vector3(100, 100, 1));
		return go;
	}
	/// <summary>
	/// The screen point is the world x shifted by (512, 384), which hits the box made by Box(x)
	/// under the camera from Input.
	/// </summary>
	public static void Tap(float x = 0) { Scene.Tap(new Vector2(x + 512, 384)); }
	// Adds T with its fields and wakes the object.
	public static T On<T>(GameObject go, params object[] f) where T : Component
	{
		T c = Scene.Add<T>(go, f);
		Scene.Go(go);
		return c;
	}
	public static T Make<T>(params object[] f) where T : Component { return On<T>(Scene.Obj(), f); }
	public static TaggedText T(string s) { return new TaggedText { text = s }; }
	/// <summary>
	/// A node with a null StateBool is still added; its hint key is "hint " plus the name, and its
	/// location is "here".
	/// </summary>
	public static ChallengeNode Node(string n, StateBool done)
	{
		return new ChallengeNode { m_name = n, m_location = "here", m_hintKey = "hint " + n, m_done = new StateVariableChecker { m_bool = done } };
	}
	/// <summary>
	/// Sets the current location to "here", matching every node built by Node.
	/// </summary>
	public static void Graph(params ChallengeNode[] nodes)
	{
		Make<ChallengeGraph>("m_nodes", nodes);
		StateManager.CurrentLocationVar().Value = "here";
	}
	/// <summary>
	/// The puzzle fills its hint charge in 1 s; the returned StateBool becomes true when the puzzle
	/// is skipped.
	/// </summary>
	public static StateBool Pz()
	{
		StateBool solved = Scene.Asset<StateBool>("solved");
		Make<PuzzleBase>("m_secondsToFill", 1f, "m_solved", solved);
		return solved;
	}
	/// <summary>
	/// TextMesh and MeshRenderer are added before T, because On wakes the object and T needs to
	/// find them then.
	/// </summary>
	public static T Shown<T>() where T : Component
	{
		GameObject go = Scene.Obj();
		go.AddComponent<TextMesh>();
		go.AddComponent<MeshRenderer>();
		return On<T>(go);
	}
	public static void Voice()
	{
		GameObject go = Scene.Obj();
		On<AudioManager>(go, "m_voiceAudioSource", go.AddComponent<AudioSource>());
	}
	public static bool Played(string clip)
	{
		foreach (AudioSource s in Object.FindObjectsOfType(typeof(AudioSource)))
			if (s.clip != null && s.clip.name == clip && s.isPlaying) return true;
		return false;
	}
}

public class HintTests
{
	[Fact]
	public void HintStatusTest()
	{
		Scene.New();
		StateBool expert = Scene.Asset<StateBool>("expert");
		Hx.Make<HintStatus>("m_GameplayMode", expert, "m_secondsToFill", 1f, "m_secondsToFillExpert", 2f);
		Engine.Frames(3, 0.1f);
		Assert.Equal(0.3f, HintStatus.Fullness, 3);
		expert.Value = true;
		Engine.Frames(2, 0.1f);
		Assert.Equal(0.4f, HintStatus.Fullness, 3);
		Engine.Frames(20, 0.1f);
		Assert.Equal(1f, HintStatus.Fullness);
	}

	[Fact]
	public void HintRules_FreshVsRepeatAndReset()
	{
		Scene.New();
		StateBool doneA = Scene.Asset<StateBool>("a done");
		Hx.Graph(Hx.Node("a", doneA), Hx.Node("b", null));
		Hx.Make<HintStatus>();
		// A press at full charge on the fresh node a spends the whole charge.
		HintStatus.Fullness = 1f;
		HintStatus.PressedHintButton();
		Assert.Equal(0f, HintStatus.Fullness);
		HintStatus.Fullness = 0.5f;
		HintStatus.PressedHintButton(); // repeat: free
		Assert.Equal(0.5f, HintStatus.Fullness);
		doneA.Value = true;
		HintStatus.PressedHintButton(); // b fresh, not full: nothing
		doneA.Value = false;
		SystemGUI.OnExitToTitle();
		HintStatus.PressedHintButton();
		HintStatus.Fullness = 1f;
		HintStatus.PressedHintButton();
		ProfileManager.UseTestProfile();
		HintStatus.Fullness = 0.5f;
		HintStatus.PressedHintButton();
		// Exactly three of the presses above log that a hint is being issued.
		Assert.Equal(3, Engine.Logs.FindAll(l => l.Contains("Issuing")).Count);
	}

	[Fact]
	public void HintRules_PuzzleModesAndSkip()
	{
		Scene.New();
		Scene.Set(typeof(HintStatus), "s_hintPower", 1f);
		StateBool solved = Hx.Pz();
		Assert.Equal(HintMode.CANTSKIP, HintStatus.DetectCurrentMode());
		HintStatus.PressedHintButton();
		Engine.Frames(5, 0.1f);
		Assert.Equal(0.5f, HintStatus.Fullness, 3);
		Assert.Equal(HintMode.CANTSKIP, HintStatus.DetectCurrentMode());
		Assert.False(solved.Value);
		Engine.Frames(6, 0.1f);
		Assert.Equal(HintMode.SKIP, HintStatus.DetectCurrentMode());
		HintStatus.PressedHintButton();
		Assert.True(solved.Value);
		Assert.Equal(0f, HintStatus.Fullness);
	}

	[Fact]
	public void HintDisplayTest()
	{
		Scene.New();
		Hx.Graph(Hx.Node("a", null));
		GameObject go = Scene.Obj();
		SpriteText text = go.AddComponent<SpriteText>();
		Animation anim = go.AddComponent<Animation>();
		anim.AddClip(new AnimationClip(), "show");
		Hx.On<HintDisplay>(go, "m_text", text, "m_animation", anim, "m_useHint", Scene.Clip("ding", 1));
		HintStatus.GiveChallengeGraphHint(true);
		Assert.Equal("hint a", text.Text);
		Assert.True(anim.isPlaying);
		Assert.True(Hx.Played("ding"));
	}

	[Fact]
	public void HintButtonEmpressTest()
	{
		Scene.New();
		Hx.Input();
		GameGUIManager.Visible = GameGUIManager.Interactive = true;
		Sprite fill = Hx.Shown<Sprite>();
		fill.m_spriteUV.m_rect = new Rect(0, 0, 1, 1);
		SpriteText label = Hx.Shown<SpriteText>();
		GameObject b = Hx.Box();
		b.AddComponent<MeshRenderer>();
		Hx.On<HintButtonEmpress>(b, "m_fullButtonSprite", fill, "m_label", label, "m_hintText", Hx.T("Hint"), "m_skipText", Hx.T("Skip"), "m_skipChargingText", Hx.T("Wait"));
		HintStatus.Fullness = 0.5f;
		Engine.Frame();
		Assert.Equal(0.5f, fill.renderer.material.mainTextureScale.y, 3);
		Assert.Equal("Hint", label.Text);
		StateBool solved = Hx.Pz();
		Engine.Frame(0.1f);
		Assert.Equal("Wait", label.Text);
		Engine.Frames(12, 0.1f);
		Assert.Equal("Skip", label.Text);
		GameGUIManager.Visible = GameGUIManager.Interactive = false;
		Hx.Tap();
		Assert.False(solved.Value || b.GetComponent<Renderer>().enabled);
		GameGUIManager.Interactive = true;
		Hx.Tap();
		Assert.True(solved.Value);
	}

	[Fact]
	public void SimpleHintButtonTest()
	{
		Scene.New();
		Hx.Input();
		Local3dText label = Hx.Shown<Local3dText>();
		HoverGlow glow = Hx.Make<HoverGlow>();
		ParticleEmitter fx = Hx.Make<ParticleEmitter>();
		Color full = new Color(0, 1, 0), notFull = new Color(0, 0, 1);
		Hx.On<SimpleHintButton>(Hx.Box(), "m_fullTextColor", full, "m_notFullTextColor", notFull, "m_label", label,
			"m_hintText", Hx.T("Hint"), "m_skipText", Hx.T("Skip"), "m_skipChargingText", Hx.T("Wait"),
			"m_readySFX", Scene.Clip("ready", 1), "m_emitter", new[] { fx }, "m_hoverGlow", glow);
		StateBool solved = Hx.Pz();
		Engine.Frames(2, 0.1f);
		Assert.Equal("Wait", label.GetComponent<TextMesh>().text);
		Assert.Equal(notFull, label.renderer.material.color);
		Assert.False(glow.CanGlow);
		Engine.Frames(12, 0.1f);
		Assert.Equal("Skip", label.GetComponent<TextMesh>().text);
		Assert.Equal(full, label.renderer.material.color);
		Assert.True(glow.CanGlow);
		Assert.Equal(1, fx.particleCount);
		Assert.True(Hx.Played("ready"));
		Hx.Tap();
		Assert.True(solved.Value);
	}

	[Fact]
	public void HoverGlowTest()
	{
		Scene.New();
		Hx.Input();
		Renderer r = Hx.Make<MeshRenderer>();
		HoverGlow h = Hx.On<HoverGlow>(Hx.Box(), "m_renderer", new[] { r });
		Engine.SetMouse(new Vector2(512, 384), false);
		Engine.Frame(0.1f);
		Assert.True(r.enabled);
		Assert.Equal(0.4f, r.material.color.a, 3);
		Engine.Frames(2, 0.1f);
		Engine.SetMouse(Vector2.zero, false);
		Engine.Frames(4, 0.1f);
		Assert.True(r.enabled);
		Engine.Frames(2, 0.1f);
		Assert.False(r.enabled);
		h.CanGlow = false;
		Engine.SetMouse(new Vector2(512, 384), false);
		Engine.Frames(3, 0.1f);
		Assert.False(r.enabled);
	}

	[Fact]
	public void PuzzleHelpTest()
	{
		Scene.New();
		Hx.Input();
		Hx.Voice();
		GameGUIManager.Interactive = true;
		Transform b = Hx.On<PuzzleHelp>(Hx.Box()).transform;
		Assert.Equal(500f, b.position.x);
		Puzzle p = Hx.Make<Puzzle>("m_help", new SubtitledAudio { clip = Scene.Clip("help", 1) });
		Assert.Equal(0f, b.position.x);
		Hx.Tap();
		Assert.True(Hx.Played("help"));
		p.gameObject.SetActive(false);
		Assert.Equal(500f, b.position.x);
	}

	[Fact]
	public void SkipButtonTest()
	{
		Scene.New();
		Hx.Input();
		GameObject b = Hx.Box();
		b.AddComponent<TextMesh>();
		Renderer r = b.AddComponent<MeshRenderer>();
		Hx.On<SkipButton>(b);
		Assert.False(r.enabled);
		GameObject cut = Hx.Make<SkippableLockout>().gameObject;
		Assert.True(r.enabled);
		Hx.Tap();
		Assert.False(cut);
		Assert.False(r.enabled);
		Hx.On<SimpleSkipButton>(Hx.Box(200));
		cut = Hx.Make<SkippableLockout>().gameObject;
		Hx.Tap(200);
		Assert.False(cut);
	}
}
