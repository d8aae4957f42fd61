/*
 * Plays each feature through Program.Execute as typed commands and checks the printed status
 * lines, sounds and scene changes, or the components found afterwards. Play swaps Console.Out for
 * a buffer, so a test sees only the output of its own lines. Forest restarts from the title and
 * starts the game, dropping that output. Engine, input and scene state are static and shared, so
 * each test starts over with Program.Start, and parallel runs are turned off for the assembly.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job played through the example's scenes as a player types it; the engine state is static.
public class JobTests {
	static string Play(params string[] lines) {
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		foreach (string line in lines) Program.Execute(line);
		Console.SetOut(console);
		return output.ToString();
	}

	static string Forest(params string[] lines) {
		Program.Start();
		Play("call StartMenu.StartGame");
		return Play(lines);
	}

	static T Find<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	[Fact]
	public void TitleStartsCreditsAndQuits() {
		Cursor.visible = false;
		Program.Start();
		Assert.Contains("credits=shown cursor=free", Play("call StartMenu.ShowCredit"));
		Assert.Contains("credits=hidden", Play("call StartMenu.HideCredit"));
		Assert.Matches("sound click\\s+scene Forest", Play("call StartMenu.StartGame"));
		Program.Start();
		Assert.Contains("quit", Play("call StartMenu.QuitGame"));
	}

	[Fact]
	public void WalkLookAndPitchClamp() {
		// The hold command's own frame plus the 49 frames of "wait 0.98" make 50 frames, one
		// second of walking, which must end at z=5. One frame of Mouse X 10 must turn the player
		// 30 degrees.
		Forest("wait 1");
		Transform player = Find<FPS>().transform;
		Play("hold Vertical 1", "wait 0.98", "hold Vertical 0", "wait 1");
		Assert.Equal(5, player.position.z, 2);
		Play("hold Mouse X 10", "hold Mouse X 0");
		Assert.Equal(30, player.eulerAngles.y, 2);
		Assert.Contains("pitch=-60 ", Look(2));
		Assert.Contains("pitch=60 ", Look(-2));
	}

	// Holds Mouse Y for 40 frames; the pitch must stay within ±60 on every one.
	static string Look(float mouseY) {
		string status = Play("hold Mouse Y " + mouseY);
		for (int i = 0; i < 40; i++) {
			status = Play("wait 0.02");
			float pitch = Camera.main.transform.eulerAngles.x;
			// Pitch reads 0..360, so -60 appears as 300, and the bounds allow a hundredth of slack
			// on each side.
			Assert.True(pitch <= 60.01f || pitch >= 299.99f, "pitch " + pitch);
		}
		return status;
	}

	[Fact]
	public void TalkOnlyWithinThreeUnits() {
		// After turning and backing away, the player is out of range when Fire1 is pressed, so no
		// line shows. Walking back to the start and pressing Fire1 starts the talk, and holding
		// Vertical through it must leave x at 0, since the talk disables FPS.
		Forest("hold Mouse X 30", "hold Mouse X 0", "hold Vertical -1", "wait 0.36", "hold Vertical 0", "press Fire1");
		Dialogue talk = Find<Dialogue>();
		Assert.Equal("", talk.dialogueText.text);
		Play("hold Vertical 1", "wait 0.36", "hold Vertical 0", "press Fire1", "hold Vertical 1", "wait 1.5");
		Assert.Equal(talk.lines[1], talk.dialogueText.text);
		Assert.Equal(0, Find<FPS>().transform.position.x, 2);
		// Three lines at 1.5 s each end within the 3.5 s wait, which clears the text and
		// re-enables FPS.
		Play("hold Vertical 0", "wait 3.5");
		Assert.Equal("", talk.dialogueText.text);
		Assert.True(Find<FPS>().enabled);
	}

	[Fact]
	public void DamageHealingAndDeath() {
		// BloodyScreen's Update in the same frame takes alpha from 1 to 0.98, and fifty more
		// frames bring it to the clamp at 0. The death blow leaves 0 HP, and later hits must play
		// no sound.
		string hit = Forest("call Health.TakeDamage 30");
		Assert.Contains("sound grunt", hit);
		Assert.Contains("HP 70/100 ", hit);
		Assert.Contains("blood=0.98 ", hit);
		Assert.Contains("blood=0 ", Play("wait 1"));
		// Starting from 70, healing 50 caps at the maximum of 100.
		Assert.Contains("HP 100/100 ", Play("call Health.AddHealth 50"));
		Assert.Contains("HP 0/100 ", Play("call Health.TakeDamage 100"));
		string after = Play("call Health.TakeDamage 10");
		Assert.DoesNotContain("sound", after);
		Assert.Contains("HP 0/100 ", after);
	}

	[Fact]
	public void PauseResumeSlidersAndGameOver() {
		// Pausing sets the time scale to 0, frees the cursor and disables the pistol. Resuming
		// restores them, but the FPS controller comes back later: it is still off four frames
		// after the press and on after six.
		Assert.Contains("menu=on gameover=off timeScale=0 cursor=free", Forest("press Cancel"));
		MainMenu menu = Find<MainMenu>();
		Assert.False(menu.pistol.enabled);
		Assert.Contains("menu=off gameover=off timeScale=1 cursor=locked", Play("press Cancel", "wait 0.06"));
		Assert.False(menu.fpsController.enabled);
		Play("wait 0.04");
		Assert.True(menu.fpsController.enabled);
		Assert.Contains("volume=0.8 ", Play("call MainMenu.AdjustVolume 0.8"));
		// At sensitivity 1, one frame of Mouse X 10 turns the player 10 degrees, against 30 at the
		// default.
		Play("call MainMenu.AdjustLookSensitivity 1", "hold Mouse X 10", "hold Mouse X 0");
		Assert.Equal(10, menu.fpsController.transform.eulerAngles.y, 2);
		Play("call Health.TakeDamage 100");
		Assert.Contains("menu=off gameover=on timeScale=0", Play("press Cancel"));
		Assert.Contains("scene Title", Play("call MainMenu.QuitGame"));
	}

	[Fact]
	public void PistolShotsWearTheEnemyDown() {
		// Each body shot takes 1 from the enemy's 3 health, so two shots leave 1 and the third
		// removes it. Zoom narrows the view from 35 to 25 while held.
		string shots = Forest("wait 1", "press Fire2", "wait 0.1", "press Fire1", "wait 0.3", "press Fire1");
		Assert.Contains("sound shot", shots);
		Assert.Contains("ammo 6/50 weapon=PISTOL", shots);
		Assert.Contains("enemy=1 ", shots);
		Assert.Contains("enemy=gone", Play("wait 0.3", "press Fire1"));
		Assert.Contains("fov=25 ", Play("hold Zoom 1"));
		Assert.Contains("fov=35 ", Play("hold Zoom 0"));
	}

	[Fact]
	public void HeadShotDealsTripleAndPushes() {
		// One frame of Mouse Y 1 tilts the view up toward the head. A single shot there must
		// remove all 3 health and push the body away along +z.
		Forest("wait 1", "press Fire2", "hold Mouse Y 1", "hold Mouse Y 0");
		Enemy enemy = Find<Enemy>();
		Assert.Contains("enemy=gone", Play("press Fire1"));
		Assert.True(enemy.GetComponent<Rigidbody>().velocity.z > 0);
	}

	[Fact]
	public void EmptyClipAndReloadRules() {
		// Taking 47 from the pistol's reserve of 50 leaves 3, and a reload with a full clip must
		// do nothing. Seven shots empty the clip, the eighth only clicks, and reloading moves the
		// 3 spare rounds in.
		Forest("wait 1", "press Fire2", "call WeaponController.AddAmmo -47");
		Assert.DoesNotContain("sound reload", Play("press Reload"));
		for (int i = 0; i < 7; i++) Play("wait 0.3", "press Fire1");
		string empty = Play("wait 0.3", "press Fire1");
		Assert.Contains("sound empty", empty);
		Assert.Contains("ammo 0/3 ", empty);
		Assert.Contains("ammo 3/0 ", Play("press Reload"));
		// With the reserve at 0, a reload after one more shot must play no sound.
		Assert.DoesNotContain("sound reload", Play("wait 1.1", "press Fire1", "wait 0.3", "press Reload"));
	}

	[Fact]
	public void ShortReserveFillsWhatItCan() {
		// Five shots leave 2 of 7 in the clip. With 3 in reserve, the reload can add only 3,
		// ending at 5 in the clip and 0 in reserve.
		Forest("wait 1", "press Fire2", "wait 0.1");
		for (int i = 0; i < 5; i++) Play("wait 0.3", "press Fire1");
		Play("call WeaponController.AddAmmo -47");
		Assert.Matches("sound reload\\s+.* ammo 5/0 ", Play("press Reload"));
	}

	[Fact]
	public void RifleKeepsFiringWhileHeld() {
		// The second Fire2 selects the rifle, and held for half a second it must fire more than
		// three times.
		string burst = Forest("wait 1", "press Fire2", "press Fire2", "wait 0.1", "hold Fire1 1", "wait 0.5", "hold Fire1 0");
		Assert.True(Regex.Matches(burst, "sound shot").Count > 3);
	}

	[Fact]
	public void KnifeAttacksOncePerSecond() {
		// Only the first swing within one second attacks. Half a second later a swing is still too
		// soon, and one more half second allows another.
		string swings = Forest("press Fire1", "press Fire1", "wait 0.5", "press Fire1");
		Assert.Single(Regex.Matches(swings, "knife attack"));
		Assert.Contains("ammo 1/1 weapon=KNIFE", swings);
		Assert.Contains("knife attack", Play("wait 0.5", "press Fire1"));
	}

	[Fact]
	public void Fire2CyclesUnlockedWeaponsAfterOneSecond() {
		// Fire2 within the first second keeps the knife. After that, each press moves to the next
		// unlocked weapon, skipping the rifle once rifleOn is false.
		Assert.Contains("weapon=KNIFE", Forest("press Fire2"));
		Assert.Contains("weapon=PISTOL", Play("wait 1", "press Fire2"));
		Assert.Contains("weapon=RIFLE", Play("press Fire2"));
		Assert.Contains("weapon=KNIFE", Play("press Fire2"));
		Find<WeaponController>().rifleOn = false;
		Assert.Contains("weapon=PISTOL", Play("press Fire2"));
		// AddAmmo adds to the pistol's reserve, taking it from 50 to 60.
		Assert.Contains("ammo 7/60 ", Play("call WeaponController.AddAmmo 10"));
		Assert.Contains("weapon=KNIFE", Play("press Fire2"));
	}

	[Fact]
	public void LampFlickersEveryFlickerRate() {
		Program.Start();
		// "wait 5" on the title moves Time.time on before the forest loads.
		Play("wait 5", "call StartMenu.StartGame", "wait 0.02");
		Light lamp = Find<Light>();
		int changes = 0;
		for (int i = 0; i < 100; i++) {
			float before = lamp.intensity;
			Play("wait 0.02");
			if (lamp.intensity != before) changes++;
			Assert.InRange(lamp.intensity, 0.98f, 1.1f);
		}
		// Two seconds of frames at a flickerRate of 0.5 give about four changes, and three to five
		// are allowed.
		Assert.InRange(changes, 3, 5);
	}

	[Fact]
	public void WalkingIntoThePortalLoadsItsScene() {
		// Walking backward reaches the portal behind the start. Its sound plays, and Title loads
		// after that frame ends.
		Assert.Matches("sound portal\\s+scene Title", Forest("hold Vertical -1", "wait 0.6"));
	}
}
