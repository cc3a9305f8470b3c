// The start: the engine's part and no more. It builds level 0 (the menu) and level 1 (the run)
// from the game's scripts, registers the prefabs, runs the frames and reads typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// Runs the start once, then treats each console line as one command until Application.Quit
	/// sets Engine.quit or input ends; a failing command prints its error and the loop goes on.
	/// </summary>
	public static void Main ()
	{
		Start ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			try {
				Command (line);
			} catch (Exception e) {
				// A method reached through reflection in Command throws its exception wrapped in
				// another one, so the inner message is printed when there is one.
				Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	public static void Start ()
	{
		// Level 0 builds the menu and every other index builds the run, so LoadLevel (1) from a
		// script ends in Run.
		Engine.loader = level => { if (level == 0) Menu (); else Run (); };
		// LoadLevel only records the level; at its end, the frame below destroys every object
		// present, clears timers and contacts, calls this loader and gives the new scripts Start,
		// so calling Start again rebuilds the menu from nothing.
		Application.LoadLevel (0);
		Engine.Frame ();
	}

	public static void Command (string line)
	{
		// Repeated spaces give no empty words, and an empty line has no first word, so it falls to
		// the help text.
		string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (word.FirstOrDefault ()) {
		case "click":
			// The name is matched as the type's full name in the game's assembly, case included,
			// as in "click GUIManager Sound 0".
			Type type = typeof (GUIManager).Assembly.GetType (word[1]) ?? throw new ArgumentException ("no script " + word[1]);
			// Only a component on an object active in the whole hierarchy counts, and the first
			// one found is used.
			var target = UnityEngine.Object.FindObjectOfType (type) ?? throw new ArgumentException ("no active " + word[1]);
			// A fourth word is passed as the method's only int argument; without it, the method is
			// called with none.
			target.GetType ().GetMethod (word[2]).Invoke (target, word.Length > 3 ? new object[] { int.Parse (word[3]) } : null);
			// One frame follows each click, so a level load or a newly shown panel's Start takes
			// effect before the next command.
			Engine.Frame ();
			break;
		case "hold":
			Engine.Press (true);
			break;
		case "release":
			Engine.Press (false);
			break;
		case "wait":
			// The invariant culture reads "0.1" the same on any system; Engine.Run turns seconds
			// into whole frames at 60 a second, so wait 0.1 runs 6 frames.
			Engine.Run (float.Parse (word[1], CultureInfo.InvariantCulture));
			break;
		case "show":
			foreach (var g in Engine.objects.Where (g => g.activeInHierarchy)) {
				Vector3 p = g.transform.position;
				Console.WriteLine ($"{g.name} ({p.x:0}, {p.y:0}) {g.GetComponent<Text> ()?.text}{g.GetComponent<Image> ()?.sprite.name}"
					+ $"{g.GetComponent<Animator> ()?.state}{(g.GetComponent<Animation> ()?.isPlaying == true ? "playing" : "")}");
			}
			break;
		case "quit":
			Application.Quit ();
			break;
		default:
			Console.WriteLine ("commands: click TYPE METHOD [N], hold, release, wait S, show, quit");
			break;
		}
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject (name);
		if (parent != null)
			g.transform.SetParent (parent.transform);
		g.SetActive (active);
		return g;
	}

	static Text Label (string name, GameObject parent) => Make (name, parent).AddComponent<Text> ();

	static GameObject Slot (string name, string character, GameObject parent)
	{
		var g = Make (name, parent);
		// The sprite holds only a name, which is what show prints and what the tests read to tell
		// the characters apart.
		g.AddComponent<Image> ().sprite = new Sprite { name = character };
		return g;
	}

	// GUIManager, Purchaser and BuyFromPoints share one object; the middle slot is the chosen character.
	static void Menu ()
	{
		var canvas = Make ("Canvas");
		var gui = canvas.AddComponent<GUIManager> ();
		canvas.AddComponent<Purchaser> ().debug = Label ("Debug", canvas);
		var buy = canvas.AddComponent<BuyFromPoints> ();
		gui.mainUI = Make ("MainUI", canvas);
		gui.leftPosChar = Slot ("LeftCharacter", "Character1", gui.mainUI);
		gui.midPosChar = Slot ("MiddleCharacter", "Character3", gui.mainUI);
		gui.rightPosChar = Slot ("RightCharacter", "Character2", gui.mainUI);
		// Both scripts hold the middle slot's own Image, so a sprite set through one is what the
		// other reads.
		gui.character = buy.image = gui.midPosChar.GetComponent<Image> ();
		gui.left = Make ("LeftButton", gui.mainUI);
		gui.right = Make ("RightButton", gui.mainUI);
		gui.soundOn = Make ("SoundOn", gui.mainUI);
		gui.soundMute = Make ("SoundMute", gui.mainUI, false);
		// Lock2 is one object, seen by GUIManager as lockUI2 and by BuyFromPoints as buy2; both
		// lock overlays start hidden.
		gui.lockUI2 = buy.buy2 = Make ("Lock2", gui.mainUI, false);
		gui.lockUI3 = Make ("Lock3", gui.mainUI, false);
		// These views hang from the canvas, not from MainUI, so hiding MainUI does not hide them.
		gui.successView = buy.successView = Make ("SuccessView", canvas, false);
		gui.failureView = buy.failureView = Make ("FailureView", canvas, false);
		gui.achievementUI = Make ("AchievementUI", canvas, false);
		// Because it sits under a hidden object, AchievementManager gets Start only in the first
		// frame in which AchievementUI is active.
		var achievements = gui.achievementUI.AddComponent<AchievementManager> ();
		achievements.Distance = Label ("TotalDistance", gui.achievementUI);
		achievements.HighScore = Label ("HighScore", gui.achievementUI);
		achievements.Coins = Label ("TotalCoins", gui.achievementUI);
	}

	static GameObject Place (string name, float x, float y, GameObject parent = null)
	{
		var g = Make (name, parent);
		g.transform.position = new Vector3 (x, y, 0);
		return g;
	}

	static GameObject Box (string name, float x, float y, float width, float height, bool trigger, GameObject parent = null)
	{
		var g = Place (name, x, y, parent);
		var box = g.AddComponent<Collider2D> ();
		box.size = new Vector2 (width, height);
		box.isTrigger = trigger;
		return g;
	}

	// Obstacles and coins appear at the right edge on a trigger box; their scripts set their height.
	static void Prefab (string name, params Type[] scripts)
	{
		var g = Box (name, 1200, 0, 200, 200, true);
		foreach (var script in scripts)
			g.AddComponent (script);
		// Registering takes the object out of the scene, so its own scripts never run; Instantiate
		// copies its components, position included.
		Resources.Add (name, g);
	}

	// Players stand at the left on the floor (its top at -445) and reach the ceiling (its bottom at 600).
	static GameObject Player (string name, GameObject parent, Type script)
	{
		// The 100 by 150 box comes to rest with its centre at -545 + 175 = -370 on the floor and
		// at 525 under the ceiling; starting at -369.03, its bottom is about one unit clear of the
		// floor.
		var g = Box (name, -700, -369.03f, 100, 150, false, parent);
		g.tag = "Player";
		// Physics checks overlaps only from objects with a Rigidbody2D, and the prefabs here get
		// none, so an obstacle or coin is noticed only when a player meets it.
		g.AddComponent<Rigidbody2D> ();
		g.AddComponent<Animator> ();
		g.AddComponent (script);
		// All three players start inactive, so they get no Start and no physics until a script
		// activates one.
		g.SetActive (false);
		return g;
	}

	static void Run ()
	{
		Prefab ("ChainObstacle", typeof (ChainObstacle), typeof (ObstaclesCollision));
		Prefab ("CurrentObstacle", typeof (CurrentObstacle), typeof (ObstaclesCollision), typeof (currentAnimation), typeof (Animation));
		Prefab ("RocketObstacle", typeof (RocketObstacle), typeof (ObstaclesCollision));
		Prefab ("RotatorObstacle", typeof (RotatorObstacle), typeof (ObstaclesCollision));
		Prefab ("Coin", typeof (CoinManager));

		Make ("Main Camera").AddComponent<Camera> ().gameObject.AddComponent<ScreenFix> ();
		Make ("CollisionSound").AddComponent<AudioSource> ();
		Box ("Floor", 0, -545, 5000, 200, false).AddComponent<Walk> ();
		Box ("Ceiling", 0, 700, 5000, 200, false).AddComponent<WalkReverse> ();
		var obstacles = Make ("Obstacles");
		var players = Make ("Players");
		var canvas = Make ("Canvas");
		var gameOver = Make ("GameOverUI", canvas, false);
		var jumpUI = Make ("JumpUI", canvas);

		var manager = Make ("GameManager");
		manager.AddComponent<SpeedManager> ();
		var score = manager.AddComponent<ScoreManager> ();
		score.GameOverUI = gameOver;
		score.currentGoldUI = Label ("Gold", canvas);
		score.distanceUI = Label ("Distance", canvas);
		score.GOGold = Label ("GameOverGold", gameOver);
		score.GODistance = Label ("GameOverDistance", gameOver);
		score.GOScore = Label ("GameOverScore", gameOver);
		var inGame = manager.AddComponent<InGameUI> ();
		inGame.gameOver = gameOver;
		inGame.obstacle = obstacles;
		inGame.player = players;
		inGame.jumpUI = jumpUI;
		var generator = manager.AddComponent<Generator> ();
		generator.gameOverUI = gameOver;
		generator.obstacle = obstacles;
		// The ground blocks are plain positions 2560 apart with no collider; the player stands on
		// Floor, not on them.
		generator.startBlock = Place ("Ground1", 0, -545);
		generator.midBlock = Place ("Ground2", 2560, -545);
		generator.lastBlock = Place ("Ground3", 5120, -545);
		manager.AddComponent<difficulty> ().GameoverScreen = gameOver;

		var selector = manager.AddComponent<PlayerSelector> ();
		selector.Player = Player ("Player", players, typeof (Jump));
		selector.Player2 = Player ("Player2", players, typeof (PlayerController));
		selector.Player3 = Player ("Player3", players, typeof (Jump));
		// Only Player2 carries PlayerController, so it alone is given the game-over panel and the
		// jump button.
		var controller = selector.Player2.GetComponent<PlayerController> ();
		controller.GameOverUI = gameOver;
		controller.jumpUI = jumpUI;
	}
}
