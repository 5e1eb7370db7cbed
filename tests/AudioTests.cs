/*
 * Drives the audio manager's music, ambience, voice and effect channels and the helper scripts
 * that play sound through the stub engine. Most tests build a fresh scene with M, queue play or
 * cancel requests, step frames, and then read the clip, playback flag and volume straight off the
 * manager's AudioSources. The levels are static on AudioManager, so each test that changes them
 * sets them back.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
	/// <summary>
	/// The four levels are static and so outlive a single scene; Volumes calls this at its end so
	/// later tests again start at full level.
	/// </summary>
	static void Full() { AudioManager.BGMVolume = AudioManager.AmbVolume = AudioManager.VoiceVolume = AudioManager.SFXVolume = 1; }

	/// <summary>
	/// Gives the manager its fade-out time and three separate AudioSources by field name, wakes the
	/// object, and only then sets every level to 1.
	/// </summary>
	static AudioManager M(float fade = 0.4f)
	{
		Scene.New();
		GameObject go = Scene.Obj("audio");
		AudioManager m = Scene.Add<AudioManager>(go, "m_fadeOutTime", fade, "m_BGMAudioSource", go.AddComponent<AudioSource>(),
			"m_AmbAudioSource", go.AddComponent<AudioSource>(), "m_voiceAudioSource", go.AddComponent<AudioSource>());
		Scene.Go(go);
		Full();
		return m;
	}

	static AudioClip[] Clips(params string[] n) { return n.Select(x => Scene.Clip(x, 60)).ToArray(); }

	// Clips of the live one-shots.
	static string Shots()
	{
		return string.Join(",", UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>()
			.Where(s => s.gameObject.name.StartsWith("AudioManager One-Shot")).Select(s => s.clip.name));
	}

	[Fact]
	public void Music()
	{
		// PlayBGM changes nothing until a frame runs. A priority-2 request that is cancelled
		// during the fade leaves the priority-1 clip in place. When it is not cancelled, the old
		// clip first fades below 0.9 and is then replaced at full volume, and cancelling the
		// winner brings the first clip back.
		AudioSource s = M().m_BGMAudioSource;
		AudioClip[] c = Clips("a", "b");
		AudioManager.PlayBGM(c[0], 1);
		Assert.Null(s.clip);
		Engine.Frame();
		Assert.True(s.clip == c[0] && s.isPlaying);
		AudioRequest r = AudioManager.PlayBGM(c[1], 2);
		Engine.Frames(4);
		AudioManager.CancelBGM(r);
		Engine.Frames(16);
		Assert.Same(c[0], s.clip);
		r = AudioManager.PlayBGM(c[1], 2);
		Engine.Frames(4);
		Assert.True(s.clip == c[0] && s.volume < 0.9f);
		Engine.Frames(12);
		Assert.True(s.clip == c[1] && s.isPlaying && s.volume == 1);
		AudioManager.CancelBGM(r);
		Engine.Frames(16);
		Assert.Same(c[0], s.clip);
	}

	[Fact]
	public void Ambience()
	{
		// A request that is cancelled before any frame runs plays nothing and leaves the preset
		// volume of 0.3 untouched. Once a clip plays, the volume is the ambience level of 1.
		// Cancelling by clip removes the higher request for b, and cancelling the last request for
		// a stops playback and clears the clip.
		AudioSource s = M().m_AmbAudioSource;
		AudioClip a = Clips("a")[0], b = Clips("b")[0];
		s.volume = 0.3f;
		AudioManager.PlayAmb(a, 1);
		AudioManager.CancelAmb(a);
		Engine.Frame();
		Assert.True(s.clip == null && s.volume == 0.3f);
		AudioRequest r = AudioManager.PlayAmb(a, 1);
		Engine.Frame();
		Assert.True(s.clip == a && s.isPlaying && s.volume == 1);
		AudioManager.PlayAmb(b, 2);
		Engine.Frames(4);
		AudioManager.CancelAmb(b);
		Engine.Frames(16);
		Assert.Same(a, s.clip);
		AudioManager.CancelAmb(r);
		Engine.Frames(16);
		Assert.True(s.clip == null && !s.isPlaying);
	}

	[Fact]
	public void Effects()
	{
		// With an effects level of 0.5 and timeScale 0.5, the one-shot starts at volume 0.5 and
		// pitch 0.5. It survives a 1.8 s step and is destroyed after 0.4 s more, so it is removed
		// between 1.8 and 2.2 s of stepped time.
		M();
		AudioManager.SFXVolume = 0.5f;
		Time.timeScale = 0.5f;
		AudioSource s = AudioManager.PlaySFX(Scene.Clip("x", 1));
		Assert.True(s.isPlaying && s.volume == 0.5f && s.pitch == 0.5f);
		Engine.Frame(1.8f);
		Assert.True(s != null);
		Engine.Frame(0.4f);
		Assert.True(s == null);
		// With the counter at 7, the pick from three clips is q, the middle one. The allowed end
		// range of 8 to 9 lets the empty-array call either advance the counter or not.
		Scene.Set(typeof(AudioManager), "fakeRandomCounter", 7);
		Assert.Null(AudioManager.PlaySFX(new AudioClip[0]));
		Assert.Equal("q", AudioManager.PlaySFX(Clips("p", "q", "r")).clip.name);
		Assert.InRange((int)Scene.Get(typeof(AudioManager), "fakeRandomCounter"), 8, 9);
		Assert.Null(AudioManager.PlaySFX((AudioClip)null));
		Assert.Contains(Engine.Logs, l => l.StartsWith("Error: Failed to play SFX"));
	}

	[Fact]
	public void Voice()
	{
		// A voice line that arrives while another is queued behind the fade replaces it, so c[1]
		// never plays and c[2] follows c[0] at full volume. StopVoice fades out, then clears the
		// clip.
		AudioSource s = M().m_voiceAudioSource;
		AudioClip[] c = Clips("a", "b", "c");
		AudioManager.PlayVoice(c[0]);
		Assert.True(s.clip == c[0] && s.isPlaying);
		AudioManager.PlayVoice(c[1]);
		Engine.Frames(4);
		AudioManager.PlayVoice(c[2]);
		Assert.True(s.clip == c[0] && s.volume < 0.9f);
		Engine.Frames(12);
		Assert.True(s.clip == c[2] && s.isPlaying && s.volume == 1);
		AudioManager.StopVoice();
		Engine.Frames(14);
		Assert.True(s.clip == null && !s.isPlaying);
	}

	[Fact]
	public void Volumes()
	{
		// Out-of-range levels are clamped to 0..1, so 1.5 becomes 1, -0.2 becomes 0 and 2 becomes
		// 1. The looping source picks up a new effects level on the next frame.
		AudioManager m = M();
		GameObject loop = Scene.Obj("loop");
		Scene.Add<RespectGameSFXVolume>(loop);
		Scene.Go(loop);
		AudioManager.BGMVolume = 1.5f;
		AudioManager.AmbVolume = -0.2f;
		AudioManager.VoiceVolume = 0.5f;
		AudioManager.SFXVolume = 2;
		Assert.Equal(new[] { 1f, 0, 0.5f, 1 }, new[] { m.m_BGMAudioSource.volume, m.m_AmbAudioSource.volume, m.m_voiceAudioSource.volume, AudioManager.SFXVolume });
		AudioManager.SFXVolume = 0.3f;
		Engine.Frame();
		Assert.Equal(0.3f, loop.GetComponent<AudioSource>().volume);
		Full();
	}

	[Fact]
	public void PeriodicAudio()
	{
		// No tweet plays while a SkippableLockout exists, while the LinkedBool is false, or while
		// the location is "CAVE 2", so the excluded prefix "cave" matches regardless of case. Back
		// in "Hall", a tweet plays within two 1 s frames, in line with its 1 to 2 s interval.
		Scene.New();
		StateString loc = StateManager.CurrentLocationVar();
		loc.Value = "Hall";
		GameObject lockout = Scene.Obj("lockout"), root = Scene.Obj("meta"), go = Scene.Obj("birds", root.transform);
		Scene.Add<SkippableLockout>(lockout);
		Scene.Add<MetaState>(root);
		LinkedBool on = new LinkedBool { val = true };
		Scene.Add<PeriodicAudio>(go, "m_clips", Clips("tweet"), "m_minSeconds", 1f, "m_maxSeconds", 2f, "m_missedDelay", 1f,
			"m_excludeNodesByPrefix", new[] { "cave" }, "m_info", new[] { on });
		Scene.Go(lockout); Scene.Go(root); Scene.Go(go);
		Engine.Frames(4, 1);
		Assert.Equal("", Shots());
		UnityEngine.Object.Destroy(lockout);
		on.val = false;
		Engine.Frames(3, 1);
		Assert.Equal("", Shots());
		on.val = true;
		loc.Value = "CAVE 2";
		Engine.Frames(3, 1);
		Assert.Equal("", Shots());
		loc.Value = "Hall";
		Engine.Frames(2, 1);
		Assert.Equal("tweet", Shots());
	}

	[Fact]
	public void TransitionSounds()
	{
		// Both groups are of the Fade type and none is Cut. The three calls produce two one-shots,
		// f and g.
		Scene.New();
		Func<string, TransitionSoundGroup> g = n => new TransitionSoundGroup { m_type = TransitionType.Fade, m_sfx = Clips(n) };
		Scene.Go(Scene.Add<TransitionSounds>(Scene.Obj(), "m_soundGroups", new[] { g("f"), g("g") }).gameObject);
		global::TransitionSounds.Play();
		global::TransitionSounds.Play(TransitionType.Fade);
		global::TransitionSounds.Play(TransitionType.Cut);
		Assert.Equal("f,g", Shots());
	}

	[Fact]
	public void RequestOrderAndCancels()
	{
		// A fade time of 0.01 lets each three-frame step in now() finish any switch, so s.clip is
		// always the current winner.
		AudioSource s = M(0.01f).m_BGMAudioSource;
		AudioClip[] c = Clips("a", "b", "c");
		Func<AudioClip> now = () => { Engine.Frames(3); return s.clip; };
		AudioManager.PlayBGM(c[0], 1);
		Engine.Frame();
		AudioRequest rb = AudioManager.PlayBGM(c[1], 1);
		// A priority-0 request for c[2] loses to the priority-1 request for c[1], which still
		// plays after the step.
		AudioManager.PlayBGM(c[2], 0);
		Assert.Same(c[1], now());
		AudioManager.PlayBGM(c[2], 2);
		Assert.Same(c[2], now());
		// non-winners: by clip, and null
		AudioManager.CancelBGM(c[0]);
		AudioManager.CancelBGM((AudioRequest)null);
		Assert.Same(c[2], now());
		// by clip: the strongest request for it
		AudioManager.CancelBGM(c[2]);
		Assert.Same(c[1], now());
		AudioManager.CancelBGM(rb);
		Assert.Same(c[2], now());
		// rb no longer listed: cancels by its clip
		AudioManager.PlayBGM(c[1], 0);
		Assert.Same(c[1], now());
		AudioManager.CancelBGM(rb);
		Assert.Same(c[2], now());
		// unsorted list is sorted before a cancel by clip
		AudioManager.PlayBGM(c[2], 3);
		AudioManager.PlayBGM(c[1], 1);
		AudioManager.CancelBGM(c[2]);
		Assert.Same(c[1], now());
	}
}
