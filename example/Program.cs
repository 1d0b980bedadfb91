// The host's part: builds the game's scene in code and plays it with touch commands read from standard input.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;

// Set by the quitting event, so the loop stops before it reads another command; the end of input
// stops it too.
bool quit = false;
Application.quitting += () => quit = true;
// Build must come first, because Engine.Load clears every object, resets the clock and loads the
// player's preferences from this file in the local application data folder.
Scene.Build(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "FastSlide", "prefs"));
string line;
while (!quit && (line = System.Console.ReadLine()) != null) {
	// Blank lines are skipped; each other line runs as one command and prints what the screen then
	// shows.
	if (line.Trim() != "") System.Console.WriteLine(Scene.Run(line));
}

public static class Scene {
	static Vector2 finger;
	/// <summary>
	/// True from down until up; Frame sends a touch only while this is true, or on the frame of up.
	/// </summary>
	static bool touching;

	public static void Build(string prefsFile) {
		Engine.Load(prefsFile);
		GameObject camera = Make("Main Camera", null, 0, 0);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<RandomClip>().clips = new[] { new AudioClip { name = "Theme1" }, new AudioClip { name = "Theme2" } };
		camera.AddComponent<CameraTransition>();
		// The tutorial sits under the camera, so it moves with it, and is on UI layer 5, so ray
		// casts prefer it over game colliders; it starts hidden.
		GameObject tutorialObj = Make("Tutorial", camera.transform, 0, 0, 5, false);
		tutorialObj.AddComponent<CircleCollider2D>().radius = 6;
		Tutorial tutorial = tutorialObj.AddComponent<Tutorial>();
		tutorial.board = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			tutorial.board[i] = Make("Board" + (i + 1), tutorialObj.transform, 0, 0, 5, i == 0);
			tutorial.board[i].AddComponent<Animator>();
		}
		Make("MenuMusic", camera.transform, 0, 0).AddComponent<AudioSource>();
		GameObject timeBar = Make("TimeBar", camera.transform, 0, 4.7f);
		GameObject special = Make("SpecialBar", timeBar.transform, 0, 0, 0, false);
		special.AddComponent<SpriteRenderer>();
		special.AddComponent<SpriteFade>();

		GameObject logic = Make("GameLogic", null, 0, 0);
		GameLogic game = logic.AddComponent<GameLogic>();
		// These scripts share one object, so a SendMessage on it, such as BackKey's Back, reaches
		// each of them that has the method.
		InputLogic input = logic.AddComponent<InputLogic>();
		logic.AddComponent<BackKey>();
		logic.AddComponent<AdsStandIn>();
		logic.AddComponent<AnalyticsStandIn>();
		game.menuSnap = new AudioMixerSnapshot();
		game.timeBar = timeBar;
		game.greenBar = Make("GreenBar", timeBar.transform, 0, 0);
		game.specialbar = special;
		game.tutorialObj = tutorialObj;

		GameObject player = Make("Player", null, 0, 10);
		player.tag = "Player";
		player.AddComponent<MoveFromList>();
		player.AddComponent<CircleCollider2D>().isTrigger = true;
		player.AddComponent<Animator>();
		player.AddComponent<AudioSource>();
		// Ray casts skip layer 2, so touches reach whatever lies under the player; its root is
		// Player, so it never contacts the player's own circle.
		GameObject playerCollider = Make("PlayerCollider", player.transform, 0, 0, 2);
		CircleCollider2D circle = playerCollider.AddComponent<CircleCollider2D>();
		circle.radius = 0.4f;
		circle.isTrigger = true;
		PlayerCollider pc = playerCollider.AddComponent<PlayerCollider>();
		pc.player = player;
		pc.gameLogic = logic;
		Make("Pupet", player.transform, 0, 0);
		Make("Shock", player.transform, 0, 0, 0, false);
		input.playerCollider = playerCollider;
		input.point = Make("Point", null, 0, 0);

		// Each number after the name places one obstacle at that x: each easy level has one in the
		// centre, and Hard1 has two, at -0.9 and 0.9.
		game.easyLevels = new[] { Level("Easy1", 0), Level("Easy2", 0) };
		game.hardLevels = new[] { Level("Hard1", -0.9f, 0.9f) };

		GameObject menu = game.menu = Make("Menu", null, 0, 0);
		Text("TextLast", menu, -1.2f, 3, "0");
		Text("CircleScore", menu, 1.2f, 3, "0").AddComponent<Animator>();
		Text("ComparedScore", menu, 1.2f, 2, "0/50");
		GameObject play = Button("Play", menu, -1.2f, 0);
		play.AddComponent<MenuButton>().play = true;
		// PlayText goes under PlayHolder, the button's parent, at its origin, so it is a sibling
		// of the button rather than its child.
		play.GetComponent<PressButton>().attachedObjects = Text("PlayText", play.transform.parent.gameObject, 0, 0, "Play");
		Button("Replay", menu, 1.2f, 0).AddComponent<MenuButton>();
		// Find only sees objects that already exist and are active, so CircleScore, made just
		// above, is found here.
		Button("Question", menu, -1.2f, 2).AddComponent<QuestionMarkButton>().score = GameObject.Find("CircleScore");
		Button("Twitter", menu, -1.2f, -2).AddComponent<SocialButton>().twitter = true;
		Button("Facebook", menu, 1.2f, -2).AddComponent<SocialButton>().facebook = true;
		GameObject html = Make("HtmlButton", menu.transform, 0, -3.5f, 5, false);
		html.AddComponent<CircleCollider2D>();
		menu.AddComponent<HtmlButtonDeactive>().button = html;
	}

	/// <summary>
	/// x and y are local to parent, or world when parent is null; z is always 0.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x, float y, int layer = 0, bool active = true) {
		GameObject go = new GameObject(name) { layer = layer };
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	static GameObject Text(string name, GameObject parent, float x, float y, string text) {
		GameObject go = Make(name, parent.transform, x, y);
		go.AddComponent<TextMesh>().text = text;
		return go;
	}

	// a button under its holder, so that the pressed look can shift it
	static GameObject Button(string name, GameObject menu, float x, float y) {
		// The holder is placed at x, y; the button takes layer 5 so that ray casts prefer it over
		// game colliders.
		GameObject button = Make(name, Make(name + "Holder", menu.transform, x, y).transform, 0, 0, 5);
		button.AddComponent<CircleCollider2D>();
		button.AddComponent<PressButton>();
		return button;
	}

	/// <summary>
	/// Builds a hidden level with PlayerHolder 3.5 units below its centre, Win 3.5 units above it,
	/// and obstacles of radius 0.6.
	/// </summary>
	static GameObject Level(string name, params float[] obstacles) {
		GameObject level = Make(name, null, 0, 0, 0, false);
		Transform enemies = Make("Enemies", level.transform, 0, 0).transform;
		Make("PlayerHolder", enemies, 0, -3.5f);
		GameObject win = Make("Win", enemies, 0, 3.5f);
		win.AddComponent<CircleCollider2D>();
		win.AddComponent<WinDoor>();
		win.AddComponent<AudioSource>();
		foreach (float x in obstacles) {
			GameObject obstacle = Make("Obstacle", enemies, x, 0);
			obstacle.AddComponent<CircleCollider2D>().radius = 0.6f;
			obstacle.AddComponent<Obstacole>();
			obstacle.AddComponent<Animator>();
		}
		return level;
	}

	// runs one command (down X Y, move X Y, up, wait S, back) and tells the screen
	public static string Run(string command) {
		string[] words = command.Trim().Split(' ');
		// Every word after the command is read as a number in the invariant culture, so 1.5 parses
		// the same on any machine.
		float[] n = System.Array.ConvertAll(words[1..], w => float.Parse(w, CultureInfo.InvariantCulture));
		switch (words[0]) {
			case "down":
				finger = new Vector2(n[0], n[1]);
				touching = true;
				Frame(TouchPhase.Began, false);
				break;
			case "move":
				Vector2 from = finger;
				// One frame per 10 pixels of travel, rounded up, with at least one: a move from
				// (0,0) to (30,40) covers 50 pixels in 5 frames.
				int steps = System.Math.Max(1, (int)System.Math.Ceiling(new Vector2(n[0] - from.x, n[1] - from.y).magnitude / 10));
				for (int i = 1; i <= steps; i++) {
					finger = new Vector2(from.x + (n[0] - from.x) * i / steps, from.y + (n[1] - from.y) * i / steps);
					Frame(TouchPhase.Moved, false);
				}
				break;
			case "up":
				touching = false;
				Frame(TouchPhase.Ended, false);
				break;
			case "wait":
				// Rounds the seconds to whole frames: wait 0.5 runs 30 frames of 1/60 s, and wait
				// 0.001 runs none.
				for (int i = 0; i < System.Math.Round(n[0] / Engine.FrameTime); i++) Frame(TouchPhase.Stationary, false);
				break;
			case "back":
				// One still frame with escape passed to the engine.
				Frame(TouchPhase.Stationary, true);
				break;
			default:
				// An unknown command advances no frames and returns the help text instead of the
				// screen.
				return "commands: down X Y, move X Y, up, wait S, back";
		}
		return Screen();
	}

	static void Frame(TouchPhase phase, bool escape) {
		// After up clears touching, the Ended phase still sends one touch at the last position so
		// the engine can finish the press; otherwise null means no mouse handling.
		Engine.Frame(touching || phase == TouchPhase.Ended ? new Touch { phase = phase, position = finger } : null, escape);
	}

	// the camera's height, then each active object in view with a collider or a text, in pixels
	static string Screen() {
		float cameraY = Camera.main.transform.position.y;
		List<string> seen = new List<string> { "camera y=" + cameraY.ToString("0.##", CultureInfo.InvariantCulture) };
		foreach (Transform t in Object.FindObjectsOfType<Transform>()) {
			TextMesh text = t.GetComponent<TextMesh>();
			Vector3 pixel = Camera.main.WorldToScreenPoint(t.position);
			int x = (int)System.Math.Round(pixel.x), y = (int)System.Math.Round(pixel.y);
			// An object is kept only if it has a text or a collider and its pixel lies inside the
			// screen, edges included.
			if ((text != null || t.GetComponent<Collider2D>() != null) && x >= 0 && x <= UnityEngine.Screen.width && y >= 0 && y <= UnityEngine.Screen.height) {
				seen.Add(t.name + "@(" + x + "," + y + ")" + (text != null ? " \"" + text.text + "\"" : ""));
			}
		}
		return string.Join(" | ", seen);
	}
}
