/*
 * Tests scene flow: node loading with init prefabs, saved state and audio, camera aspect tracking,
 * node completion badges, task display, MetaState numbering and profile save and load. Clones
 * gathers every live object of a type, so the tests can reach prefab instances they never kept a
 * reference to.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using N = Node;
using NC = NodeCamera;
using Obj = UnityEngine.Object;

public class SceneTests
{
	/// <summary>
	/// FindObjectsOfType returns Object[], so each element is cast through object.
	/// </summary>
	static T[] Clones<T>() { return Array.ConvertAll(Obj.FindObjectsOfType(typeof(T)), o => (T)(object)o); }

	[Fact]
	public void Node()
	{
		Scene.New();
		StateBool flag = Scene.Asset<StateBool>("flag"), seen = Scene.Asset<StateBool>("visited hall"), hit = Scene.Asset<StateBool>("hit");
		GameObject a = Engine.Prefab("a");
		Scene.Add<AudioManager>(a, "m_BGMAudioSource", a.AddComponent<AudioSource>(), "m_AmbAudioSource", a.AddComponent<AudioSource>(), "m_voiceAudioSource", a.AddComponent<AudioSource>());
		Engine.RegisterAsset("EngineTitleInitPrefabs/a", a);
		Engine.RegisterAsset("PlatformTitleInitPrefabs/p", Engine.Prefab("p"));
		Engine.RegisterAsset("TitleInitPrefabs/t", Engine.Prefab("t"));
		// The game-init StateManager prefab owns the flag and "visited hall" variables.
		Engine.RegisterAsset("GameInitPrefabs/s", Scene.Add<StateManager>(Engine.Prefab("s"), "m_variables", new StateVariable[] { flag, seen }).gameObject);
		Directory.CreateDirectory(Path.Combine(Scene.Data, "test"));
		// The saved state is written before loading, so flag must be true only if it was read
		// back.
		File.WriteAllText(Path.Combine(Scene.Data, "test", "state"), "flag=True");
		AudioClip m1 = Scene.Clip("m1", 60), m2 = Scene.Clip("m2", 60), amb = Scene.Clip("amb", 60);
		Engine.RegisterScene("hall", () => {
			GameObject d = Scene.Obj("door");
			Scene.Add<MetaState>(d);
			ActionQueue q = Scene.Add<ActionQueue>(d, "m_setters", new[] { new StateSetter { m_bool = hit } });
			// This launcher becomes the node's first responder, and hit turning true shows it ran
			// without a tap.
			ClickLauncher c = Scene.Add<ClickLauncher>(d, "m_queues", new[] { new LaunchInfo { actionQueue = q } });
			Scene.Go(d);
			Scene.Go(Scene.Add<N>(Scene.Obj(), "m_BGM", m1, "m_ambient", amb, "m_firstResponder", c).gameObject);
		});
		Engine.RegisterScene("yard", () => Scene.Go(Scene.Add<N>(Scene.Obj(), "m_BGM", m2, "m_sceneHasGUI", false).gameObject));
		GameGUIManager.Visible = false;
		Application.LoadLevel("hall");
		Engine.Frames(3);
		AudioManager am = Clones<AudioManager>()[0];
		// "visited hall" turns true on arrival, and the GUI shows, since hall leaves m_sceneHasGUI
		// at its default.
		Assert.True(flag.Value && hit.Value && seen.Value && GameGUIManager.Visible);
		Assert.Contains("current location=hall", File.ReadAllText(Path.Combine(Scene.Data, "test", "state")));
		Assert.Equal(m1, am.m_BGMAudioSource.clip);
		Assert.Equal(amb, am.m_AmbAudioSource.clip);
		N.LoadNode("yard");
		Engine.Frames(20);
		Assert.Equal("yard", StateManager.CurrentLocationVar().Value);
		Assert.Equal(m2, am.m_BGMAudioSource.clip);
		// yard has no ambient clip, so the ambient source must be cleared.
		Assert.Null(am.m_AmbAudioSource.clip);
		Assert.False(GameGUIManager.Visible);
		Assert.Equal(1f, Time.timeScale);
		// The count matches the four registered init prefabs, so loading yard instantiated none
		// again.
		Assert.Equal(4, Array.FindAll(Clones<Transform>(), t => t.name.EndsWith("(Clone)")).Length);
		Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void NodeCamera()
	{
		Scene.New();
		Camera c = Scene.Camera();
		c.gameObject.AddComponent<NC>();
		Assert.Same(c, NC.Current);
		Engine.SetScreen(1280, 720);
		// The camera made before the resize keeps 1024/768.
		Assert.Equal(4f / 3f, c.aspect);
		Camera w = Scene.Camera();
		w.gameObject.AddComponent<NC>();
		Assert.Equal(16f / 9f, w.aspect);
		w.gameObject.SetActive(false);
		// Deactivating the newer camera leaves no current camera rather than restoring the first.
		Assert.Null(NC.Current);
	}

	[Fact]
	public void NodeComplete()
	{
		Scene.New();
		StateBool done = Scene.Asset<StateBool>("done");
		done.Value = true;
		GameObject b = Scene.Obj();
		Animation an = b.AddComponent<Animation>();
		an.AddClip(new AnimationClip(), "pop");
		Scene.Go(Scene.Add<NodeCompleteBadge>(b).gameObject);
		GameObject n = Scene.Obj();
		Scene.Add<N>(n, "m_saveOnArrival", false);
		Scene.Go(Scene.Add<NodeComplete>(n, "m_checks", new[] { new StateVariableChecker { m_bool = done } }).gameObject);
		Engine.Frame();
		// done is already true at start, so the badge is set to the end of its clip instead of
		// playing.
		Assert.Equal(1f, an.sampledTime);
		Assert.False(an.isPlaying);
		done.Value = false;
		// Clearing done rewinds the badge at once, without a frame.
		Assert.Equal(0f, an.sampledTime);
		done.Value = true;
		Assert.True(an.isPlaying);
	}

	[Fact]
	public void TaskDisplay()
	{
		Scene.New();
		StateBool done = Scene.Asset<StateBool>("d");
		// The yard node has a checker with no bool; the hall node completes with d.
		Scene.Go(Scene.Add<ChallengeGraph>(Scene.Obj(), "m_nodes", new[] {
			new ChallengeNode { m_location = "yard", m_taskKey = "dig", m_done = new StateVariableChecker() },
			new ChallengeNode { m_location = "hall", m_taskKey = "find key", m_done = new StateVariableChecker { m_bool = done } } }).gameObject);
		StateManager.CurrentLocationVar().Value = "hall";
		GameGUIManager.Visible = true;
		GameObject go = Scene.Obj();
		Material mat = go.AddComponent<MeshRenderer>().material;
		Animation an = go.AddComponent<Animation>();
		an.AddClip(new AnimationClip(), "in");
		TextMesh t = go.AddComponent<TextMesh>();
		Scene.Go(Scene.Add<TaskDisplay>(go, "m_text", t, "m_fadeTime", 1f, "m_animation", an).gameObject);
		Engine.Frames(10);
		// The task shown is the one for the current location, hall.
		Assert.Equal("find key", t.text);
		Assert.True(an.isPlaying);
		// After ten frames the fade-in of 1 s is expected to be part done.
		Assert.InRange(mat.color.a, 0.1f, 0.9f);
		Engine.Frames(30);
		Assert.Equal(Color.white, mat.color);
		done.Value = true;
		Engine.Frame();
		// Once hall's task is done, the display moves on to the other node's task.
		Assert.Equal("dig", t.text);
	}

	[Fact]
	public void MetaStateSelection()
	{
		Scene.New();
		StateBool[] b = { Scene.Asset<StateBool>("a"), Scene.Asset<StateBool>("b"), Scene.Asset<StateBool>("c") };
		MetaState m = Scene.Add<MetaState>(Scene.Obj(), "m_checkers", Array.ConvertAll(b, x => new StateVariableChecker { m_bool = x }));
		Assert.Equal(0, m.State);
		b[0].Value = b[2].Value = true;
		// With a and c true the expected state is 3, and with only a it is 1, so the last true
		// checker decides, not a sum of bits.
		Assert.Equal(3, m.State);
		b[2].Value = false;
		Assert.Equal(1, m.State);
		LaunchInfo keep = new LaunchInfo();
		LaunchInfo[] q = { keep };
		int made = 0;
		m.StandardSync(null, ref q, i => made++);
		// Three checkers give states 0 to 3, so the array grows to four entries; the existing
		// entry is kept and the callback runs for each of the three new slots.
		Assert.Equal(4, q.Length);
		Assert.Same(keep, q[0]);
		Assert.NotNull(q[3]);
		Assert.Equal(3, made);
	}

	[Fact]
	public void ProfileSaveLoad()
	{
		Scene.New();
		StateBool b = Scene.Asset<StateBool>("b");
		Scene.Go(Scene.Add<StateManager>(Scene.Obj(), "m_variables", new StateVariable[] { b }).gameObject);
		ProfileManager.UseTestProfile();
		StateString loc = StateManager.CurrentLocationVar();
		// The value contains '=', to check that it survives saving.
		loc.Value = "x=y";
		b.Value = true;
		ProfileManager.CurrentProfile.Save();
		loc.Value = "yard";
		b.Value = false;
		// The profile is reselected before Load, so the values come from disk.
		ProfileManager.UseTestProfile();
		ProfileManager.CurrentProfile.Load();
		Assert.Equal("x=y", loc.Value);
		Assert.True(b.Value);
	}
}
