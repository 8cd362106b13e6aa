/*
 * Builds level1 and drives it with Play commands and single Host.Step frames, checking that the
 * scene's helper components animate, lay out, answer touches and clean up as time passes. The
 * OpenFeint tests treat the PlayerPrefs key OFCommand as a one-slot mailbox: the game posts a
 * command there, and Device, acting as the device, reads it from the prefs file with Cmd and
 * deletes it so the next queued command can post. Play.Scene gives each test a fresh prefs file,
 * and Host.LoadScene reloads the scene while keeping that file, which is what lets the Muted flag
 * carry over.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class HelperTests
{
	/// <summary>
	/// Takes the first component of type T whose object has that name; First throws if there is
	/// none, which fails the test.
	/// </summary>
	static T One<T>(string name) where T : Component { return (T)Object.FindObjectsOfType(typeof(T)).First(c => c.name == name); }

	/// <summary>
	/// Reads the prefs file on disk rather than asking PlayerPrefs, so it sees only a command that
	/// has already been written out, and it throws if OFCommand is absent.
	/// </summary>
	static string Cmd() { return JsonDocument.Parse(File.ReadAllText(Host.PlayerPrefsPath)).RootElement.GetProperty("OFCommand").GetString(); }

	// Plays the device's side: after each command, takes the posted commands out of the mailbox a few frames long.
	static List<string> Device(params string[] commands)
	{
		var sent = new List<string>();
		foreach (string c in commands)
		{
			Play.Do(c);
			// The key is checked before each step, so every command gets five checks with a frame
			// in between; deleting the key frees the mailbox so the next queued command can post.
			// A command that posts only after those frames is missed.
			for (int i = 0; i < 5; i++, Host.Step())
				if (PlayerPrefs.HasKey("OFCommand")) { sent.Add(Cmd()); PlayerPrefs.DeleteKey("OFCommand"); }
		}
		return sent;
	}

	[Fact]
	public void SceneHelpersDoTheirWorkInLevel1()
	{
		Play.Scene("level1");
		var level = Level.GetInstance();
		var intro = One<FreeMemTest>("Intro");
		// The menu's six clips step one frame (1/24 s) a tick together, ticks 0.06 s apart.
		var playa = One<AnimationPlaya>("Menu");
		Play.Do("wait 1");
		playa.Play(0);
		Play.Do("wait 0.5");
		// Half a second holds about 8 ticks 0.06 s apart, and 8 × 1/24 s puts the clip near 0.33
		// s, inside the 0.25 to 0.4 range.
		Assert.InRange(playa.anim["ModeOut"].time, 0.25f, 0.4f);
		playa.Stop();
		Play.Do("show");
		Assert.True(Play.Saw("texture health (10,10,100,20)"));
		Assert.Equal("menu_classic", One<TextureSelector>("Menu").renderer.sharedMaterial.mainTexture.name);
		Assert.All(One<RenderersDisplayer>("EndMenu").renderers, r => Assert.False(r.enabled));
		var graph = One<MeshFilter>("DifficultyGraph").mesh.vertices;
		Assert.Equal(60, graph.Length);
		// The third argument compares to 3 decimal places.
		Assert.Equal(10, graph[59].y, 3);
		var tree = One<SpriteConstructor>("Tree");
		Assert.Equal("Trees", tree.transform.parent.name);
		Assert.NotNull(tree.mySprite);
		Assert.Equal(2, level.roads.Length);
		Assert.Equal(ItemType.House, One<House>("House0").item.itemType);
		var sparkle = One<Renderer>("Sparkle(Clone)").sharedMaterial;
		// The offset is read before the wait, so a different value afterwards shows the texture
		// offset moved within 0.1 s.
		Vector2 offset = sparkle.mainTextureOffset;
		Play.Do("wait 0.1");
		Assert.Equal(new Vector2(0.25f, 0.25f), sparkle.mainTextureScale);
		Assert.NotEqual(offset, sparkle.mainTextureOffset);
		Assert.False(level.scoreLabeler.renderer.enabled);

		// The two taps start play; the loop then steps frames until something scores, and the
		// Time.time < 4 bound stops it rather than hanging if nothing ever scores.
		Play.Do("tap 60 60", "tap 270 110");
		while (level.score == 0 && Time.time < 4) Host.Step();
		var popup = level.pointsIndicator;
		// The same popup is at y = -3 right after scoring and at exactly 100 after 2.1 s more.
		Assert.Equal(-3, popup.transform.position.y, 3);
		Assert.True(popup.labeler.number > 0);
		Play.Do("wait 2.1", "show");
		Assert.True(Play.Saw("renderer Score (465,40) shows " + level.score) && Play.Saw("renderer Pause (10,40) shows 12") && Play.Saw("renderer Mute (50,40) shows 10"));
		// Four vertices for each unit that Digits reports; a score that gives 3 means 12 vertices.
		Assert.Equal(4 * level.scoreLabeler.Digits(level.score), One<MeshFilter>("Score").mesh.vertices.Length);
		Assert.Equal(100, popup.transform.position.y);
		var meshes = new HashSet<string>();
		// Only food whose adapter is in use is checked. Each piece must lie inside the x–z
		// footprint of some available area, taken as half its local scale on either side of its
		// centre: an area at x = 10 with scale 4 accepts x from 8 to 12.
		foreach (Food f in Object.FindObjectsOfType(typeof(Food)).Cast<Food>().Where(f => f.item.adapter.inUse))
		{
			Vector3 p = f.transform.position;
			meshes.Add(((MeshFilter)f.GetComponent(typeof(MeshFilter))).mesh.name);
			Assert.Contains(level.foodMaker.avaliableAreas, t => Mathf.Abs(p.x - t.position.x) <= t.localScale.x / 2 && Mathf.Abs(p.z - t.position.z) <= t.localScale.z / 2);
		}
		// Set equality: all four meshes appear and no others.
		Assert.Equal(new HashSet<string> { "can", "bottle", "bag", "box" }, meshes);

		var pad = One<TouchInputIsometric4Buttons>("Pad");
		Host.mousePosition = new Vector3(55, 320 - 271, 0);
		Host.mouseDown = true;
		// One frame with the button held is enough for the pad to read the press.
		Host.Step();
		Assert.Equal(Vector3.right, pad.analogInput);
		Host.mousePosition = new Vector3(440, 40, 0);
		Host.Step();
		Assert.True(pad.fire);
		Host.mouseDown = false;
		// The release frame keeps the held press from carrying into the waits that follow.
		Host.Step();

		Play.Do("wait 1.5");
		// At 1.5 s the Intro's clip has been cleared but the component is still there; 0.8 s later
		// it compares equal to null.
		Assert.True(intro != null && intro.audioSource.clip == null);
		Play.Do("wait 0.8");
		Assert.True(intro == null);
		Assert.InRange(Object.FindObjectsOfType(typeof(Item)).Count(i => i.name == "Pedestrian(Clone)"), 1, 2);
	}

	[Fact]
	public void OpenFeintPostsTheGamesCommandsOnTheDeviceAndTheMuteFlagPersists()
	{
		Play.Scene("level1");
		Host.platform = RuntimePlatform.IPhonePlayer;
		Assert.Equal(new[] { "unityFinishLoad", "flurryLog| Level.Play", "muteMusic" }, Device("wait 1.5", "tap 60 60", "tap 270 110", "tap 60 20"));
		// The prefs file is kept, so the Muted flag saved by the first run makes the same tap send
		// unmuteMusic this time, and the flag ends at 0.
		Host.LoadScene("level1");
		Assert.Equal(new[] { "unityFinishLoad", "flurryLog| Level.Play", "unmuteMusic" }, Device("wait 1.5", "tap 60 60", "tap 270 110", "tap 60 20"));
		Assert.Equal(0, PlayerPrefs.GetInt("Muted", 1));
	}

	[Fact]
	public void OpenFeintPostsOnlyOnTheDeviceAndOneAtATimeWhileDashboardAndVolumeWriteAtOnce()
	{
		Play.Scene("level1");
		Play.Do("wait 0.2");
		var of = OpenFeint.singleton;
		of.unlockAchievement("a1");
		of.muteMusic();
		Play.Do("wait 0.1");
		Assert.False(PlayerPrefs.HasKey("OFCommand"));
		Assert.Equal(1, PlayerPrefs.GetInt("Muted", 0));
		of.launchDashboard("9");
		Assert.Equal("launchDashboard|9", Cmd());
		of.setMusicVolume(0.5f);
		Assert.Equal("musicVolume|0.5", Cmd());

		Host.platform = RuntimePlatform.IPhonePlayer;
		of.submitHighscore_withDisplayText_forLeaderboard(120, "2:00", "b1");
		of.playMusic("bg", 1);
		Play.Do("wait 0.1");
		// Nothing has taken musicVolume out of the mailbox, so it still holds that value and the
		// later commands wait behind it.
		Assert.Equal("musicVolume|0.5", Cmd());
		// The empty command only runs the five draining frames. The result includes the muteMusic
		// issued before the switch to the device but not the achievement unlock, and it is sorted
		// because only the set of commands is checked, not their order.
		var sent = Device("");
		sent.Sort();
		Assert.Equal(new[] { "musicVolume|0.5", "muteMusic", "playMusic|bg|1", "submitHighscore_withDisplayText_forLeaderboard|120|2:00|b1" }, sent);
	}
}
