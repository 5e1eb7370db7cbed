/*
 * Exercises input-driven components in a fresh scene: each test builds objects, drives frames,
 * mouse and touch input through Engine, then asserts on the resulting state values, layers,
 * transforms, logs or text. Door builds a MetaState-gated object with one ClickLauncher per
 * setter, and the click tests share it. Every test starts with Scene.New, so statics and the data
 * directory are reset before any object is made.
 */
using UnityEngine;
using Xunit;

public class InputTests
{
	// State 1 when open; launcher i (priority i) sets sets[i] in state 0, nothing in state 1.
	static GameObject Door(StateBool open, params StateBool[] sets)
	{
		GameObject d = Hx.Box();
		// The single checker reads `open`, so the door's state follows that bool.
		Scene.Add<MetaState>(d, "m_checkers", new[] { new StateVariableChecker { m_bool = open } });
		for (int i = 0; i < sets.Length; i++) {
			// Each launcher gets its own queue, whose one setter targets sets[i].
			ActionQueue q = Hx.Make<ActionQueue>("m_setters", new[] { new StateSetter { m_bool = sets[i] } });
			// The second, empty LaunchInfo is what makes state 1 launch nothing.
			Scene.Add<ClickLauncher>(d, "m_priority", i, "m_queues", new[] { new LaunchInfo { actionQueue = q }, new LaunchInfo() });
		}
		return d;
	}

	[Fact]
	public void ClickLauncherTest()
	{
		Scene.New();
		Hx.Input();
		StateBool open = Scene.Asset<StateBool>("open");
		// Passing `open` as both checker and setter means the tap moves the door from state 0 to
		// state 1.
		GameObject d = Scene.Go(Door(open, open));
		Engine.Frame();
		Assert.Equal(0, d.layer);
		Hx.Tap();
		Assert.True(open.Value);
		Assert.Equal(2, d.layer);
	}

	[Fact]
	public void ClickLauncherRules_OptionsQueueAndPriority()
	{
		Scene.New();
		Hx.Input();
		Hx.Make<OptionManager>();
		OptionBool on = Scene.Asset<OptionBool>("on");
		StateBool open = Scene.Asset<StateBool>("open"), low = Scene.Asset<StateBool>("low"), hi = Scene.Asset<StateBool>("hi");
		GameObject root = Scene.Obj();
		// low gets priority 0 and hi priority 1.
		GameObject d = Door(open, low, hi);
		d.transform.parent = root.transform;
		Scene.Go(d);
		// The option sits on the parent; `on` starts false, and the child's layer follows it
		// without an extra frame once Value is assigned.
		Hx.On<OptionControlled>(root, "m_checkers", new[] { new OptionChecker(on) });
		Engine.Frame();
		Assert.Equal(2, d.layer);
		on.Value = true;
		Assert.Equal(0, d.layer);
		Hx.Tap();
		Assert.True(hi.Value);
		// Only the higher-priority launcher ran, although both match state 0.
		Assert.False(low.Value);
	}

	[Fact]
	public void PinchZoomTest()
	{
		Scene.New();
		Hx.Input();
		GameObject behind = Hx.Box();
		behind.transform.position = new Vector3(0, 0, 5);
		Hx.On<DestroyOnTap>(behind);
		Transform view = Scene.Go(Scene.Obj()).transform;
		Hx.On<PinchZoom>(Hx.Box(), "m_target", view);
		Hx.Tap();
		// The box behind, at z 5, is destroyed, so the tap passes the PinchZoom box.
		Assert.False(behind);
		Engine.SetMouse(new Vector2(512, 384), true);
		Engine.SetTouches(new Vector2(512, 384));
		Engine.Frame();
		Engine.SetTouches(new Vector2(412, 384), new Vector2(612, 384));
		Engine.Frame();
		// The touch spread goes from 612-412 = 200 to 712-312 = 400, and the expected scale is
		// 400/200 = 2.
		Engine.SetTouches(new Vector2(312, 384), new Vector2(712, 384));
		Engine.Frame();
		Assert.Equal(2f, view.localScale.x, 3);
		// The spread stays 400, so the scale is unchanged, while the midpoint moves from 512 to
		// 1512.
		Engine.SetTouches(new Vector2(1312, 384), new Vector2(1712, 384));
		Engine.Frame();
		Assert.Equal(512f, view.localPosition.x, 2);
	}

	[Fact]
	public void ScrollbarTest()
	{
		Scene.New();
		Hx.Input();
		Transform slider = Hx.Box(0).transform; // inactive boxes: positions only
		Scrollbar bar = Hx.On<Scrollbar>(Hx.Box(), "m_minSliderPosition", Hx.Box(-50).transform, "m_maxSliderPosition", Hx.Box(50).transform, "m_slider", slider);
		Engine.SetMouse(new Vector2(537, 384), true);
		Engine.Frame();
		// The expected values fit one pixel per world unit around the centre 512: x 537 gives (25
		// + 50) / 100 = 0.75.
		Assert.Equal(0.75f, bar.Value, 3);
		Engine.SetMouse(new Vector2(487, 384), true);
		Engine.Frame();
		Assert.Equal(0.25f, bar.Value, 3);
		// The slider sits at -50 + 0.25 * 100 = -25.
		Assert.Equal(-25f, slider.position.x, 2);
		// The button is released before the arrow is added, so the drag ends first.
		Engine.SetMouse(new Vector2(487, 384), false);
		Engine.Frame();
		Hx.On<ScrollbarArrow>(Hx.Box(200), "m_scrollbar", bar, "m_rate", 3f);
		Hx.Tap(200);
		// The tap is expected to raise the value by 0.1, from 0.25.
		Assert.Equal(0.35f, bar.Value, 3);
	}

	[Fact]
	public void InventoryTabTest()
	{
		Scene.New();
		Hx.Input();
		GameGUIManager.Visible = true;
		InventoryDisplay.Hidden = false;
		Sprite bg = Hx.Shown<Sprite>();
		PixelCorrectSpriteText tip = Hx.Shown<PixelCorrectSpriteText>();
		InventoryTab t = Hx.Make<InventoryTab>("m_inventoryTabBackground", bg, "m_tooltipFadeInTime", 0.2f, "m_tooltipFadeOutTime", 0.2f,
			"m_touchScreenTooltipActiveTime", 1f, "m_tooltipBacking", Hx.Shown<Sprite>(), "m_tooltipTextMesh", tip);
		InventoryItem key = Scene.Asset<InventoryItem>("key");
		key.m_name = "Key";
		Hx.On<InventoryDisplayItem>(Hx.Box(), "m_item", key);
		Hx.On<InventoryDisplay>(Hx.Box(200));
		Hx.Tap();
		Assert.Equal("Key", tip.Text);
		// Two 0.1 s frames equal the 0.2 s fade-in, so alpha reaches 1.
		Engine.Frames(2, 0.1f);
		Assert.Equal(1f, tip.renderer.material.color.a);
		Assert.True(bg.renderer.enabled);
		Engine.Frames(10, 0.1f);
		// By now 1.2 s have passed: 1 s active time plus 0.2 s fade-out, so the text is cleared.
		Assert.Equal("", tip.Text);
		// With zero fade-out, the tooltip is expected to be fully transparent after the two taps
		// and 1.2 s.
		t.m_tooltipFadeOutTime = 0;
		Hx.Tap();
		Hx.Tap();
		Engine.Frames(12, 0.1f);
		Assert.Equal(0f, tip.renderer.material.color.a);
		Hx.Tap(200);
		Assert.False(bg.renderer.enabled);
	}

	[Fact]
	public void DestroyOnTapAndAfterSomeTimeOutTest()
	{
		Scene.New();
		Hx.Input();
		GameObject a = Hx.On<DestroyOnTap>(Hx.Box()).gameObject;
		GameObject b = Hx.Make<DestroyAfterSomeTimeOut>("DestroyInSeconds", 1f).gameObject;
		Hx.Tap();
		Assert.False(a);
		Assert.True(b);
		// Thirty frames are expected to pass the one-second timeout.
		Engine.Frames(30);
		Assert.False(b);
	}

	[Fact]
	public void ClickToQuitTest()
	{
		Scene.New();
		Hx.Input();
		Hx.On<ClickToQuit>(Hx.Box());
		Hx.Tap();
		Assert.True(Engine.Quit);
	}

	[Fact]
	public void MoreGamesAndFacebookTest()
	{
		Scene.New();
		Hx.Input();
		Hx.On<AnarchyMoreGamesButton>(Hx.Box());
		Hx.On<FacebookOnTap>(Hx.Box(200));
		Hx.Tap();
		Hx.Tap(200);
		// The log order must match the tap order of the two buttons.
		Assert.Equal(new[] { "Log: OpenURL: http://www.studio-games.example/MoreGames/?=GED", "Log: OpenURL: https://www.facebook.com/ExampleStudioGames" },
			Engine.Logs.FindAll(l => l.Contains("OpenURL")));
	}

	[Fact]
	public void AnarchyRateItButtonTest()
	{
		Scene.New();
		Hx.Input();
		Engine.RegisterScene("rate", delegate { });
		Hx.On<SystemGUIMenu>(Hx.Box(200), "m_mode", "menu");
		// A menu mode is opened first, so the test can show that the rate button clears it.
		Hx.Tap(200);
		Hx.Make<TransitionSounds>("m_soundGroups", new[] { new TransitionSoundGroup { m_sfx = new[] { Scene.Clip("whoosh", 5) } } });
		Hx.On<AnarchyRateItButton>(Hx.Box(), "m_RateItScene", "rate");
		Hx.Tap();
		Assert.True(Hx.Played("whoosh"));
		Assert.Null(SystemGUI.GetCurrentMode());
		Assert.Equal("rate", Application.loadedLevelName);
	}

	[Fact]
	public void AnarchyHideIfExpertAndNotIOS2Test()
	{
		Scene.New();
		// Both modes are run, so each branch of the expert check is covered.
		foreach (bool expert in new[] { false, true }) {
			GameObject c = Scene.Go(Scene.Obj()), e = Scene.Go(Scene.Obj()), ios = Scene.Go(Scene.Obj()), non = Scene.Go(Scene.Obj());
			GameObject h = Scene.Obj();
			StateBool mode = Scene.Asset<StateBool>("expert");
			mode.Value = expert;
			Scene.Add<AnarchyHideIfExpert>(h, "m_Casual", c, "m_Expert", e, "m_GameplayMode", mode);
			Hx.On<AnarchyHideIfNotIOS2>(h, "m_IOS", ios, "m_NonIOS", non);
			Assert.True(c.activeSelf != expert && e.activeSelf == expert);
			// The iOS object is expected shown and the other hidden in both runs.
			Assert.True(ios.activeSelf && !non.activeSelf);
		}
	}

	[Fact]
	public void JournalAudioTest()
	{
		Scene.New();
		Hx.Voice();
		SpriteText sub = Hx.Shown<SpriteText>();
		Hx.Make<Subtitles>("m_text", sub);
		GameObject j = Hx.Make<JournalAudio>("m_audio", new SubtitledAudio { clip = Scene.Clip("entry", 9), subtitle = "line" }).gameObject;
		Engine.Frame();
		Assert.True(Hx.Played("entry"));
		Assert.Equal("line", sub.Text);
		// Deactivating the journal must stop the 9 s clip and clear its subtitle.
		j.SetActive(false);
		Engine.Frames(10, 0.1f);
		Assert.False(Hx.Played("entry"));
		Assert.Equal("", sub.Text);
	}
}
