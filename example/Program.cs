// The host's part, where Unity would load the scene files and feed the keys and mouse: builds the
// Title and Forest scenes in code, runs the stand-in engine's frame loop and takes the player's
// input as typed commands, printing one status line after each.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Static fields hold the components the scene builders create, so Status can read them after any
/// command. Title sets only startMenu, and each Forest load replaces the rest.
/// </summary>
public static class Program {
	static StartMenu startMenu;
	static HUD hud;
	static FPS fps;
	static Camera mainCamera;
	static WeaponController weapons;
	static MainMenu menu;
	static BloodyScreen blood;
	static Light lamp;
	static Enemy enemy;
	static Text dialogueText;

	/// <summary>
	/// Reads commands until input ends or Application.Quit clears isPlaying.
	/// </summary>
	static void Main() {
		Start();
		string line;
		while (Application.isPlaying && (line = Console.ReadLine()) != null) {
			Execute(line);
		}
	}

	// Registers the scenes and loads Title, as the built game starts.
	public static void Start() {
		// Invariant culture makes float parsing and the status numbers use a dot, so "wait 0.98"
		// and "volume=0.8" read the same on every machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		SceneManager.scenes["Title"] = Title;
		SceneManager.scenes["Forest"] = Forest;
		// Held axes and the time scale are static and outlive a reload. Resetting them lets each
		// Start begin from rest; a time scale of zero would skip every FixedUpdate and trigger
		// check.
		Input.held.Clear();
		Time.timeScale = 1;
		SceneManager.LoadScene("Title");
	}

	public static void Execute(string line) {
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		float number = 0;
		// A trailing number counts only with at least three words: verb, name and number. "hold
		// Mouse X 10" gives heldName "Mouse X" and number 10, while "hold 5" is not read.
		bool numbered = words.Length > 2 && float.TryParse(words[words.Length - 1], out number);
		string name = string.Join(" ", words, 1, words.Length - 1);
		string heldName = numbered ? string.Join(" ", words, 1, words.Length - 2) : "";
		int frames = 1;
		Action act = null;
		// press adds the name to Input.down, which the frame loop clears at its end, so a press
		// lasts exactly one frame. A hold stays until another hold sets it.
		if (words[0] == "press" && words.Length > 1) {
			act = () => Input.down.Add(name);
		} else if (words[0] == "hold" && numbered) {
			act = () => Input.held[heldName] = number;
		} else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out number)) {
			// Seconds become frames of fixedDeltaTime, so "wait 0.98" runs 49 frames. The count
			// ignores timeScale, so waiting during a pause still runs frames.
			frames = (int)Math.Round(number / Time.fixedDeltaTime);
			act = () => { };
		} else if (words[0] == "call" && words.Length > 1 && words.Length < 4) {
			// Call throws on an unknown type, a missing method or a bad number. The exception
			// leaves act null, so the line is reported as unreadable.
			try {
				act = Call(words);
			} catch (Exception) {
			}
		}
		// An unreadable line runs no frame and prints no status.
		if (act == null) {
			Console.WriteLine("can't read: " + line);
			return;
		}
		// The action runs before the frames, so the first of them sees a press or a call.
		act();
		for (int i = 0; i < frames; i++) {
			Engine.Frame();
		}
		Console.WriteLine(Status());
	}

	// What a UI button, a slider or another caller does: a number given to a Slider parameter is
	// that slider's value. A line that names nothing in the scene throws, and is not read.
	static Action Call(string[] words) {
		// words[1] is "Type.Method". Types are looked up by plain name in the game's assembly, the
		// one that holds FPS.
		string[] parts = words[1].Split('.');
		Type type = typeof(FPS).Assembly.GetType(parts[0]);
		// The target is the first component of that type on an active object.
		Object target = Object.FindObjectOfType(type);
		MethodInfo method = type.GetMethod(parts[1]);
		object[] args = new object[words.Length - 2];
		// Execute allows two or three words, so a call has at most one argument.
		if (args.Length == 1) {
			Type kind = method.GetParameters()[0].ParameterType;
			float value = float.Parse(words[2]);
			// Other parameter types get the number through Convert.ChangeType, so "AddAmmo -47"
			// turns -47 into the parameter's own type.
			args[0] = kind == typeof(Slider) ? new Slider { value = value } : Convert.ChangeType(value, kind);
		}
		// No active target, or a parameter count that differs from the given words, gives null and
		// so "can't read".
		if (!target || method.GetParameters().Length != args.Length) return null;
		return () => method.Invoke(target, args);
	}

	static string Status() {
		string scene = SceneManager.GetActiveScene().name;
		// The cursor counts as free only when it is both visible and unlocked.
		string cursor = Cursor.visible && Cursor.lockState == CursorLockMode.None ? "free" : "locked";
		string status = scene + " t=" + Time.time.ToString("0.00");
		// Title has no HUD, so its line reads only the start menu.
		if (scene == "Title") {
			return status + " credits=" + (startMenu.creditsPanel.activeSelf ? "shown" : "hidden") + " cursor=" + cursor;
		}
		// eulerAngles reads 0..360, and values above 180 are shown signed, so 300 prints as
		// pitch=-60.
		float pitch = mainCamera.transform.eulerAngles.x;
		return status + " HP " + hud.currentHealthTxt.text + "/" + hud.totalHealthText.text
			+ " ammo " + hud.currentAmmoTxt.text + "/" + hud.totalAmmoTxt.text + " weapon=" + weapons.weaponState
			+ " pos=" + fps.transform.position + " yaw=" + fps.transform.eulerAngles.y.ToString("0.#")
			+ " pitch=" + (pitch > 180 ? pitch - 360 : pitch).ToString("0.#") + " fov=" + mainCamera.fieldOfView
			+ " menu=" + (menu.mainMenuObject.activeSelf ? "on" : "off") + " gameover=" + (menu.gameOverPanel.activeSelf ? "on" : "off")
			+ " timeScale=" + Time.timeScale + " cursor=" + cursor + " volume=" + AudioListener.volume
			+ " sensitivity=" + fps.GetLookSensitivity() + " blood=" + blood.bloodImage.color.a.ToString("0.##")
			+ " light=" + lamp.intensity.ToString("0.###") + " enemy=" + (enemy.gameObject.activeSelf ? enemy.health.ToString() : "gone")
			+ " dialogue=\"" + dialogueText.text + "\"";
	}

	/// <summary>
	/// Scene builders run from SceneManager.Load after it has dropped the previous scene's objects.
	/// The credits panel starts hidden.
	/// </summary>
	static void Title() {
		GameObject canvas = new GameObject("Canvas");
		startMenu = canvas.AddComponent<StartMenu>();
		startMenu._audio = Sound(canvas, "click");
		startMenu.creditsPanel = Make("Credits", canvas.transform, 0, 0, 0);
		startMenu.creditsPanel.SetActive(false);
	}

	static void Forest() {
		GameObject canvas = new GameObject("HUD");
		hud = canvas.AddComponent<HUD>();
		hud.currentAmmoTxt = Label(canvas, "");
		hud.totalAmmoTxt = Label(canvas, "");
		hud.currentHealthTxt = Label(canvas, "100");
		hud.totalHealthText = Label(canvas, "100");
		// One assignment wires the same BloodyScreen into the HUD and into the field that Status
		// reads.
		hud.bloodyScreen = blood = canvas.AddComponent<BloodyScreen>();
		blood.bloodImage = canvas.AddComponent<Image>();
		dialogueText = Label(canvas, "");

		GameObject player = Make("Player", null, 0, 0, 0);
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		player.AddComponent<Collider>();
		fps = player.AddComponent<FPS>();
		player.AddComponent<FPSInteract>();
		Health health = player.AddComponent<Health>();
		health.curHP = health.maxHP = 100;
		health.hud = hud;
		health.healthAudio = Sound(player, "grunt");
		weapons = player.AddComponent<WeaponController>();
		weapons.pistolOn = weapons.rifleOn = true;

		// The main camera sits 1.6 above the player's origin as its child, so turning the player
		// turns the view.
		GameObject view = Make("Main Camera", player.transform, 0, 1.6f, 0);
		view.tag = "MainCamera";
		fps.m_Camera = mainCamera = Lens(view);
		// The weapon camera has no MainCamera tag, so Camera.main resolves only to the view
		// camera.
		Camera weaponCamera = Lens(Make("Weapon Camera", view.transform, 0, 0, 0));

		GameObject knifeObject = Make("Knife", view.transform, 0.3f, -0.3f, 0.5f);
		knifeObject.AddComponent<Animator>();
		TacticalKnife knife = knifeObject.AddComponent<TacticalKnife>();
		knife.grunt = Sound(knifeObject, "grunt").clip;
		knife.weaponCam = weaponCamera;
		knife.hud = hud;
		knife.knifeAttack = Prefab("Knife Attack");
		weapons.knife = knifeObject;
		// The pistol holds 7 rounds a clip. The rifle holds 30 and, as rapid fire, gets a 0.1 fire
		// rate, while the pistol keeps its default.
		weapons.pistol = Gun("Pistol", view.transform, weaponCamera, 7, false);
		weapons.rifle = Gun("Rifle", view.transform, weaponCamera, 30, true);

		GameObject menuObject = new GameObject("Menu");
		menu = menuObject.AddComponent<MainMenu>();
		menu.mainMenuObject = Make("Pause Panel", menuObject.transform, 0, 0, 0);
		menu.gameOverPanel = Make("Game Over Panel", menuObject.transform, 0, 0, 0);
		menu.fpsController = fps;
		menu.pistol = weapons.pistol.GetComponent<M1911Gun>();
		health.mainMenu = menu;

		// The enemy stands 10 ahead at eye height, so a level shot from the camera meets its body.
		// The head sphere sits 0.7 higher.
		GameObject body = Make("Enemy", null, 0, 1.6f, 10);
		body.AddComponent<Collider>().radius = 0.4f;
		body.AddComponent<Rigidbody>();
		enemy = body.AddComponent<Enemy>();
		GameObject head = Make("Head", body.transform, 0, 0.7f, 0);
		head.AddComponent<Collider>().radius = 0.35f;
		head.AddComponent<HeadShot>().enemy = enemy;

		// Two units to the side of the player's start.
		GameObject character = Make("Character", null, 2, 1.6f, 0);
		character.AddComponent<Collider>();
		Dialogue dialogue = character.AddComponent<Dialogue>();
		// Disabled so its Update does not count through lines before a talk starts.
		dialogue.enabled = false;
		dialogue.lines = new[] { "Hello there.", "The woods are not safe.", "Mind the portal behind you." };
		dialogue.dialogueText = dialogueText;
		dialogue.lineTime = 1.5f;

		GameObject lampObject = Make("Lamp", null, -3, 3, 5);
		LightFlicker flicker = lampObject.AddComponent<LightFlicker>();
		flicker._light = lamp = lampObject.AddComponent<Light>();
		flicker.flickerRate = 0.5f;

		// The portal stands 4 units behind the start. Its trigger radius of 1 plus the player's
		// default collider radius of 0.5 means it fires once the player comes within 1.5 of its
		// centre.
		GameObject portal = Make("Portal", null, 0, 0, -4);
		Collider gate = portal.AddComponent<Collider>();
		gate.radius = 1;
		gate.isTrigger = true;
		Sound(portal, "portal");
		portal.AddComponent<MagicPortal>().sceneName = "Title";
	}

	static GameObject Gun(string name, Transform parent, Camera weaponCamera, int clipSize, bool rapidFire) {
		// Guns start inactive, so their behaviours run no frame until something activates them.
		GameObject g = Make(name, parent, 0.3f, -0.3f, 0.5f);
		g.SetActive(false);
		g.AddComponent<Animator>();
		g.AddComponent<LineRenderer>();
		g.AddComponent<AudioSource>();
		M1911Gun gun = g.AddComponent<M1911Gun>();
		gun.clipSize = clipSize;
		gun.rapidFire = rapidFire;
		if (rapidFire) gun.fireRate = 0.1f;
		gun.shellEjectPosition = g.transform;
		gun.fireSound = new AudioClip("shot");
		gun.reloadSound = new AudioClip("reload");
		gun.emptySound = new AudioClip("empty");
		gun.muzzleFlash = Make("Muzzle Flash", g.transform, 0, 0, 0.3f);
		Make("Sparks", gun.muzzleFlash.transform, 0, 0, 0).AddComponent<ParticleSystem>();
		gun.weaponCam = weaponCamera;
		gun.hud = hud;
		gun.shell = Prefab("Shell");
		return g;
	}

	static GameObject Make(string name, Transform parent, float x, float y, float z) {
		GameObject g = new GameObject(name);
		// Parenting keeps the world position, then localPosition overwrites it. So x, y and z are
		// always relative to the parent, or world coordinates when parent is null.
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// An inactive template: its behaviours are neither found by FindObjectOfType nor run by the
	/// frame loop.
	/// </summary>
	static GameObject Prefab(string name) {
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	static AudioSource Sound(GameObject g, string clip) {
		AudioSource source = g.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip);
		return source;
	}

	static Camera Lens(GameObject g) {
		Camera camera = g.AddComponent<Camera>();
		camera.fieldOfView = 35;
		return camera;
	}

	/// <summary>
	/// Each label is a separate Text component on the same object.
	/// </summary>
	static Text Label(GameObject g, string text) {
		Text label = g.AddComponent<Text>();
		label.text = text;
		return label;
	}
}
