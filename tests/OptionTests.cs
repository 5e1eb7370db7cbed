/*
 * Tests OptionManager: option sets of OptionBool setters are stacked on the Build, Global and
 * Profile layers with priorities, and the resulting option values, saved files and option-driven
 * components are checked. Opt, Set and Mgr build assets and a manager the way a scene would. Mgr
 * empties UserProfile's static data list before it wakes the manager.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using OM = OptionManager;

public class OptionTests
{
	/// <summary>
	/// Writes m_value directly, not through Value, and every option it makes is named "o".
	/// </summary>
	static OptionBool Opt(bool v = false) { OptionBool o = Scene.Asset<OptionBool>("o"); Scene.Set(o, "m_value", v); return o; }

	// Setters as option, value pairs.
	static OptionSet Set(string n, float p, params object[] ov)
	{
		OptionSet s = Scene.Asset<OptionSet>(n);
		s.m_priority = p;
		s.m_setters = new OptionSetter[ov.Length / 2];
		// ov alternates option and bool, so a call such as (o, true, u, false) gives two setters.
		for (int i = 0; i < ov.Length; i += 2) s.m_setters[i / 2] = new OptionSetter((OptionBool)ov[i]) { m_boolValue = (bool)ov[i + 1] };
		return s;
	}

	static void Mgr(OptionSet[] build, params OptionSet[] all)
	{
		// Clears profile data left over from earlier managers before this one wakes.
		Scene.Set(typeof(UserProfile), "s_data", new List<IProfileData>());
		Scene.Go(Scene.Add<OM>(Scene.Obj("options"), "m_defaultBuildLayer", build, "m_masterSetList", all).gameObject);
	}

	[Fact]
	public void OptionManager()
	{
		Scene.New();
		OptionBool o = Opt();
		// off carries a second setter with a null option, which the manager must tolerate.
		OptionSet on = Set("on", 0, o, true), off = Set("off", 1, o, false, null, false);
		// The build layer holds only `on`, so o is true as soon as the manager wakes.
		Mgr(new[] { on }, on, off);
		Assert.True(o.Value);
		OM.Add(off, OptionLayer.Global);
		Assert.False(o.Value);
		// The global file stores set names, one per line.
		Assert.Equal(new[] { "off" }, File.ReadAllLines(OM.GlobalFilePath));
		OM.Remove(off, OptionLayer.Global);
		Assert.True(o.Value);
		Assert.Empty(File.ReadAllLines(OM.GlobalFilePath));
	}

	[Fact]
	public void OptionControlled()
	{
		Scene.New();
		OptionBool o = Opt();
		OptionSet off = Set("off", 0, o, false), on = Set("on", 1, o, true);
		Mgr(new[] { off }, off, on);
		GameObject root = Scene.Obj("root"), child = Scene.Obj("door", root.transform);
		Scene.Add<MetaState>(root);
		Scene.Add<OptionControlled>(root, "m_checkers", new[] { new OptionChecker(o) });
		Scene.Add<ClickLauncher>(child, "m_queues", new[] { new LaunchInfo { actionQueue = Scene.Add<ActionQueue>(child) } });
		Scene.Go(root);
		Scene.Go(child);
		Engine.Frame();
		// The build set `off` makes o false, and the child takes layer 2.
		Assert.Equal(2, child.layer);
		// `on` has priority 1, so it outranks `off` at 0 on the same layer.
		OM.Add(on, OptionLayer.Build);
		Assert.Equal(0, child.layer);
		OM.Remove(on, OptionLayer.Build);
		Assert.Equal(2, child.layer);
	}

	[Fact]
	public void AnarchyHideIfNoExternalLinks()
	{
		Scene.New();
		foreach (bool v in new[] { false, true }) {
			GameObject links = new GameObject("links"), none = new GameObject("none"), go = Scene.Obj();
			Scene.Add<AnarchyHideIfNoExternalLinks>(go, "m_PutStuffToBeHiddenInHere", links, "m_NothingGoesHere", none, "m_noExternalLinksOption", Opt(v));
			Scene.Go(go);
			// The links object is shown only when the option is false.
			Assert.True(links.activeSelf != v && none.activeSelf == v);
		}
	}

	[Fact]
	public void BuildSettings()
	{
		Scene.New();
		// Clears each cached settings instance, so every lookup below loads again.
		foreach (System.Type t in new[] { typeof(BuildSettings<BFGLibSettings>), typeof(BuildSettings<LocalizationSettings>), typeof(BuildSettings<BuildLayerOptions>), typeof(BuildSettings<IOSDeviceSettings>), typeof(BuildSettings<OptionDebugSettings>) })
			Scene.Set(t, "m_instance", null);
		LocalizationSettings loc = Scene.Asset<LocalizationSettings>("LocalizationSettings");
		Scene.Set(loc, "m_mode", LocalizationMode.Release);
		Engine.RegisterAsset("Build Settings/LocalizationSettings", loc);
		Assert.Equal("http://www.publisher.example/company/support.html", BFGLibSettings.SupportUrl);
		Assert.True(BFGLibSettings.EnableBFGLib && !BFGLibSettings.DisableAds);
		Assert.Equal(LocalizationMode.Release, LocalizationSettings.Mode);
		Assert.Empty(BuildLayerOptions.OptionSets);
		Assert.Equal(RuntimeIOSTargetDevice.iPhoneOnly, IOSDeviceSettings.TargetDevice);
		Assert.False(OptionDebugSettings.UseDebugSettings);
		Assert.Empty(OptionDebugSettings.ActiveSets);
		Assert.Contains("Error: Could not find IOSDeviceSettings in Resources! Default values used all around!", Engine.Logs);
		// Exactly three not-found errors are expected, although five settings types are read.
		Assert.Equal(3, Engine.Logs.FindAll(l => l.StartsWith("Error: Could not find")).Count);
		Scene.Set(typeof(BuildSettings<LocalizationSettings>), "m_instance", null);
	}

	[Fact]
	public void PriorityAndLayers()
	{
		Scene.New();
		ProfileManager.UseTestProfile();
		OptionBool o = Opt(true), u = Opt();
		OptionSet low = Set("low", -1, u, false), b = Set("b", 0, o, false, u, true), g = Set("g", 0, o, true),
			p = Set("p", 0, o, false), hi = Set("hi", 1, o, true), g2 = Set("g2", 0, o, false);
		// Build holds low (-1) and b (0); b wins, making o false and u true.
		Mgr(new[] { low, b }, low, b, g, p, hi, g2);
		Assert.True(!o.Value && u.Value);
		// Global beats Build; the Build set of equal priority is hidden whole
		OM.Add(g, OptionLayer.Global);
		// With b hidden, u falls back to low's false.
		Assert.True(o.Value && !u.Value);
		// At equal priority the Profile layer overrides Global.
		OM.Add(p, OptionLayer.Profile);
		Assert.False(o.Value);
		// Priority 1 on Build beats priority 0 on Profile.
		OM.Add(hi, OptionLayer.Build);
		Assert.True(o.Value);
		OM.Remove(hi, OptionLayer.Build);
		Assert.False(o.Value);
		OM.Remove(p, OptionLayer.Profile);
		Assert.True(o.Value);
		// same layer and priority replaces
		OM.Add(g2, OptionLayer.Global);
		Assert.False(o.Value);
		// g2 displaced g rather than stacking beside it.
		Assert.DoesNotContain(OM.GetActiveOptionSets(), x => x.Set == g);
	}

	[Fact]
	public void SavedLayers()
	{
		Scene.New();
		ProfileManager.UseTestProfile();
		OptionBool o = Opt();
		OptionSet g = Set("g", 0, o, true), p = Set("p", 1, o, false);
		Mgr(new OptionSet[0], g, p);
		OM.Add(g, OptionLayer.Global);
		OM.Add(p, OptionLayer.Profile);
		Assert.Equal(new[] { "g" }, File.ReadAllLines(OM.GlobalFilePath));
		Assert.Equal(new[] { "p" }, File.ReadAllLines(Path.Combine(Scene.Data, "test", "profileOptions")));
		// Adds an unknown set name so loading has to report it.
		File.AppendAllLines(OM.GlobalFilePath, new[] { "gone" });
		Scene.Set(o, "m_value", false);
		// The new manager rereads the global file, applies g and logs the unknown name.
		Mgr(new OptionSet[0], g, p);
		Assert.True(o.Value);
		Assert.Contains("Error: No Option Set found with name gone", Engine.Logs);
		ProfileManager.CurrentProfile.Load();
		// Loading the profile applies p, which outranks g at priority 1.
		Assert.False(o.Value);
	}
}
