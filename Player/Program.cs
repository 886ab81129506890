// The start: does the Unity player's part for the game's scripts. It builds each scene's objects
// when the engine loads it, runs the frames, takes touches typed on standard input and prints what
// the screen shows.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Everything here is static and keeps no state of its own; the game's state lives in Engine and
/// the other static classes of the stubs.
/// </summary>
public static class Host {
	static void Main() {
		Console.Write(Start("PlayerPrefs.txt"));
		string line;
		// Engine.quit is tested before each read, so once a command quits the app, for example
		// through the Exit button, no further line is read.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Console.Write(Run(line));
		// the end of input closes the app
		if (!Engine.quit)
			Application.Quit();
	}

	// A start in MenuScene with the PlayerPrefs of that file; returns the first screen
	public static string Start(string prefsPath) {
		Engine.Reset(prefsPath);
		// Load calls build, and so does every later LoadLevel request, so the hook must be set
		// before the first Load.
		Engine.build = Build;
		Engine.Load("MenuScene");
		// Load has already sent Awake; this one frame sends Start and the first Update, so the
		// first screen shows the menu as its scripts set it up.
		return Run("wait 1");
	}

	// Runs one command; returns what it printed and the screen
	public static string Run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return "";
		// What the scripts print during the frames, such as Debug.Log or the Play Games lines,
		// goes into output and comes out ahead of the screen; finally puts the console back on
		// every return.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			// A tap needs exactly three words and a hold four; any other count falls through to
			// the usage text.
			if ((w[0] == "tap" || w[0] == "hold") && w.Length == (w[0] == "tap" ? 3 : 4)) {
				Vector2 p = new Vector2(int.Parse(w[1]), int.Parse(w[2]));
				// A tap is one frame with the touch; hold 900 500 3 gives one Began frame, two
				// Stationary ones, then the empty frame below, four frames in all.
				int n = w[0] == "tap" ? 1 : int.Parse(w[3]);
				for (int i = 0; i < n; i++)
					Frame(false, new Touch { position = p, phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary });
				// A frame with no touch lifts the finger, so the next command starts with
				// touchCount at 0.
				Frame(false);
			}
			else if (w[0] == "wait" && w.Length == 2)
				for (int i = int.Parse(w[1]); i > 0; i--)
					Frame(false);
			else if (w[0] == "back" && w.Length == 1)
				Frame(true);
			else
				return "commands: tap X Y | hold X Y FRAMES | wait FRAMES | back\n";
		}
		catch (FormatException) {
			// Every number is parsed before the first frame runs, so a bad one leaves the game as
			// it was.
			return "X, Y and FRAMES are whole numbers\n";
		}
		finally {
			Console.SetOut(console);
		}
		return output + (Engine.quit ? "quit\n" : Screen());
	}

	static void Frame(bool back, params Touch[] touches) {
		// Stops the rest of a hold or wait once one of its frames has quit the app.
		if (!Engine.quit)
			Engine.Frame(back, touches);
	}

	// The scene's name, the enabled texts and textures (centre and size in pixels), the rocket,
	// the sounds that play and the banner
	static string Screen() {
		StringBuilder s = new StringBuilder(Application.loadedLevelName + "\n");
		GameObject[] live = Engine.scene.Where(g => g.activeInHierarchy).ToArray();
		foreach (GUIText t in live.SelectMany(g => g.GetComponents<GUIText>()).Where(t => t.enabled))
			s.AppendLine("  \"" + t.text.Replace("\n", " / ") + "\"");
		foreach (GUITexture t in live.SelectMany(g => g.GetComponents<GUITexture>()).Where(t => t.enabled)) {
			Rect r = t.GetScreenRect();
			// pixelInset starts at minus half the size, so the centre is the viewport point times
			// the screen: the Start button at 0.5, 0.62 is centred at 540, 1190 (1190.4 rounded).
			s.AppendLine($"  {t.gameObject.name} [{t.texture.name}] {r.x + r.width / 2:0},{r.y + r.height / 2:0} {r.width}x{r.height}");
		}
		foreach (Rocket rocket in live.SelectMany(g => g.GetComponents<Rocket>())) {
			Vector3 p = Camera.main.WorldToScreenPoint(rocket.transform.position);
			Quaternion q = rocket.transform.rotation;
			// For a turn about z alone the quaternion is (0, 0, sin(a/2), cos(a/2)), so twice
			// Atan2(z, w) gives a: at 90 degrees both are about 0.707, Atan2 gives 45, doubled 90.
			s.AppendLine($"  rocket {p.x:0},{p.y:0} tilted {2 * Math.Atan2(q.z, q.w) * 180 / Math.PI:0} degrees");
		}
		string sounds = string.Join(", ", live.SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying).Select(a => a.clip.name));
		s.AppendLine("  sounds: " + (sounds == "" ? "none" : sounds) + "; banner " + (AdBanner.shown ? "shown" : "hidden"));
		return s.ToString();
	}

	static void Build(string level) {
		if (level == "MenuScene") {
			Menu();
			return;
		}
		bool main = level == "MainScene";

		// the prefabs, taken out of the scene
		GameObject star = new GameObject("Star");
		star.AddComponent<Star>();
		star.AddComponent<LineRenderer>().enabled = false;
		star.AddComponent<Collider2D>().radius = 0.2f;
		GameObject score = new GameObject("Score");
		score.AddComponent<GUIText>();
		GameObject rocket = new GameObject("Rocket");
		rocket.AddComponent<Rocket>();
		rocket.AddComponent<Rigidbody2D>().gravityScale = 0;
		rocket.AddComponent<PolygonCollider2D>().radius = 0.3f;
		// Exhaust must stay the rocket's first child and Engine its second: GameLogic reaches the
		// particles with GetChild(0) and the engine sound with GetChild(1).
		GameObject exhaust = new GameObject("Exhaust");
		exhaust.transform.parent = rocket.transform;
		exhaust.AddComponent<ParticleSystem>().playOnAwake = true;
		GameObject engine = new GameObject("Engine");
		engine.transform.parent = rocket.transform;
		Sound(engine, "Engine", true).playOnAwake = true;
		Engine.scene.Clear();

		GameObject cam = MainCamera();
		// dynamic, so the fields set on logic below are bound by name at run time, whichever of
		// the two classes was added.
		dynamic logic = main ? cam.AddComponent<GameLogic>() : cam.AddComponent<TutorialLogic>();
		cam.AddComponent<StarSpawner>().star_prefab = star.transform;
		logic.player_prefab = rocket.transform;
		logic.score_prefab = score.transform;
		GameObject background = new GameObject("Background");
		background.AddComponent<Renderer>();
		logic.background = background.transform;

		// the pause menu: background, label with its text, sound, (resume,) back
		Transform menu = new GameObject("PauseMenu").transform;
		// The order of these children is the one GameLogic reads by index: 0 background, 1 label
		// with its text as child 0, 2 sound button, then resume and back.
		Button("PauseBackground", 0.5f, 0.5f, 900, 1100, menu);
		GameObject label = Button("PauseLabel", 0.5f, 0.72f, 600, 150, menu);
		GameObject text = new GameObject("PausedText");
		text.transform.parent = label.transform;
		text.AddComponent<GUIText>().text = "Paused";
		SoundButton(0.5f, 0.58f, menu);
		if (main)
			Button("Resume", 0.5f, 0.46f, 600, 150, menu).AddComponent<Button_Resume>();
		Button("Back", 0.5f, main ? 0.34f : 0.46f, 600, 150, menu).AddComponent<Button_Back>();
		logic.pausedText = menu;

		if (main) {
			// the game-over menu, each button with its label
			GameObject[] over = { Button("Restart", 0.5f, 0.45f), Button("Leaderboard", 0.5f, 0.35f), Button("Back", 0.5f, 0.25f) };
			over[0].AddComponent<Button_Restart>();
			over[1].AddComponent<Button_Leaderboard>().loadingMessage = Loading().transform;
			over[2].AddComponent<Button_Back>();
			GUIController gc = cam.AddComponent<GUIController>();
			gc.textureList = over.Select(g => g.GetComponent<GUITexture>()).ToArray();
			gc.textList = over.Select(g => Label(g, g.name)).ToArray();
		}
		else {
			logic.rightarrow = Button("RightArrow", 0.85f, 0.4f, 200, 200).transform;
			logic.leftarrow = Button("LeftArrow", 0.15f, 0.4f, 200, 200).transform;
		}
	}

	static void Menu() {
		GameObject cam = MainCamera();
		GUIController gc = cam.AddComponent<GUIController>();
		Button("Start", 0.5f, 0.62f).AddComponent<Button_Start>();
		SoundButton(0.5f, 0.52f, null);
		GameObject loading = Loading();
		Button("Achievement", 0.5f, 0.42f).AddComponent<Button_Achievement>().loadingMessage = loading.GetComponent<GUIText>();
		Button("Leaderboard", 0.5f, 0.32f).AddComponent<Button_Leaderboard>().loadingMessage = loading.transform;
		Button("Rate", 0.3f, 0.2f, 300).AddComponent<Button_Rate>();
		Button("Facebook", 0.7f, 0.2f, 300).AddComponent<Button_Facebook>();
		Button("Exit", 0.5f, 0.08f).AddComponent<Button_Exit>();
		// Every GUITexture made so far except Loading's, in scene order: Start, Sound,
		// Achievement, Leaderboard, Rate, Facebook, Exit; the camera has none and drops out at the
		// null test.
		gc.textureList = Engine.scene.Where(g => g != loading).Select(g => g.GetComponent<GUITexture>()).Where(t => t != null).ToArray();
		gc.textList = new GUIText[0];
	}

	static GameObject MainCamera() {
		GameObject cam = new GameObject("Main Camera");
		// With the camera at z -10, GameLogic's ScreenToWorldPoint at depth 10 puts the rocket at
		// z 0; the screen point 540, 480 becomes world x 0, y (480*2/1920 - 1) * 5 = -2.5.
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioController>();
		// Crash must be added before Music: AudioController takes AudioSource 0 as the crash and 1
		// as the music.
		Sound(cam, "Crash", false);
		Sound(cam, "Music", true);
		cam.AddComponent<AndroidPlugin>();
		return cam;
	}

	// A clip of one second
	static AudioSource Sound(GameObject go, string clip, bool loop) {
		AudioSource a = go.AddComponent<AudioSource>();
		a.clip = new AudioClip { name = clip, length = 1 };
		a.loop = loop;
		return a;
	}

	// An object with a GUITexture of w x h pixels centred at viewport point x, y
	static GameObject Button(string name, float x, float y, int w = 600, int h = 150, Transform parent = null) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		go.transform.parent = parent;
		GUITexture t = go.AddComponent<GUITexture>();
		t.texture = new Texture2D { name = name };
		t.pixelInset = new Rect(-w / 2, -h / 2, w, h);
		return go;
	}

	static void SoundButton(float x, float y, Transform parent) {
		Button_Sound b = Button("Sound", x, y, 600, 150, parent).AddComponent<Button_Sound>();
		b.soundOnButton = new Texture2D { name = "SoundOn" };
		b.soundOffButton = new Texture2D { name = "SoundOff" };
	}

	static GUIText Label(GameObject go, string text) {
		GUIText t = go.AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	// The sign-in's loading message, hidden
	static GameObject Loading() {
		GameObject go = Button("Loading", 0.5f, 0.5f, 800, 300);
		// Both the texture and its label start disabled, so Screen lists neither until a button
		// enables them.
		go.GetComponent<GUITexture>().enabled = false;
		Label(go, "Signing in...").enabled = false;
		return go;
	}
}
