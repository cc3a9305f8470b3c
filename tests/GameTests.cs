/*
 * xUnit tests play the game through Game.Command strings, as a player would type them. They then
 * check objects found by name, PlayerPrefs, and the console output that the game prints. The
 * constructor resets the shared static state and builds the menu before every test. Helpers chain
 * common sequences: buying a character, starting a run and waiting for the game over. Timing rests
 * on Time.deltaTime's fixed 1/60 s, so wait S runs round (S × 60) frames.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static: the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test drives the game's scripts in the scenes that the start builds, from the menu,
// with empty PlayerPrefs, an unpaid store and no score reported yet.
public class GameTests
{
	readonly StringWriter output = new StringWriter ();

	public GameTests ()
	{
		// A temporary folder keeps test saves apart from the game's; PlayerPrefs reloads its keys
		// whenever this path changes.
		Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "runner-tests");
		PlayerPrefs.DeleteAll ();
		UnityPurchasing.paid = false;
		PlayGamesPlatform.Instance.scores.Clear ();
		Engine.quit = false;
		Engine.Press (false);
		// From here on, everything the game prints is collected for the assertions.
		Console.SetOut (output);
		Game.Start ();
	}

	static void Do (params string[] commands)
	{
		foreach (string command in commands)
			Game.Command (command);
	}

	/// <summary>
	/// Finds only a component on an active, undestroyed object, so it gives null once the menu has
	/// been replaced.
	/// </summary>
	static T Find<T> () where T : class => UnityEngine.Object.FindObjectOfType (typeof (T)) as T;
	/// <summary>
	/// Also finds inactive objects, but a destroyed object is no longer listed, so the result is
	/// null.
	/// </summary>
	static GameObject Named (string name) => Engine.objects.FirstOrDefault (g => g.name == name);
	static string Shown (string name) => Named (name).GetComponent<Text> ().text;
	static string Middle => Find<GUIManager> ().character.sprite.name;

	// Buys the coin character with saved coins, or the store character from a store paid by this
	// call, leaving it in the middle of the carousel.
	static void BuyWithCoins ()
	{
		PlayerPrefs.SetString ("AllTimeScore", "90000");
		// Rebuilding puts the carousel back in its first arrangement. One Left from there brings
		// up the same character as two Rights in the price theory below: the one behind Lock2.
		Game.Start ();
		Do ("click GUIManager Left", "click BuyFromPoints onCharacterClicked");
	}

	static void BuyFromStore ()
	{
		// Without Game.Start, this turns the carousel from where it stands, so callers use it from
		// the first arrangement, where one Right brings up the character behind Lock3.
		UnityPurchasing.paid = true;
		Do ("click GUIManager Right", "click BuyFromPoints onCharacterClicked");
	}

	static void Play () => Do ("click GUIManager Play", "wait 0.1");

	static void UntilGameOver ()
	{
		// Stops at the first second in which GameOverUI is active, and gives up after 300 seconds.
		for (int i = 0; i < 300 && !Named ("GameOverUI").activeSelf; i++)
			Do ("wait 1");
	}

	[Fact]
	public void Carousel_turns_the_characters_and_the_lock_overlays_follow ()
	{
		Do ("click GUIManager Right");
		Assert.Equal ("Character2", Middle);
		Assert.True (Named ("Lock3").activeSelf);
		Do ("click GUIManager Right");
		Assert.Equal ("Character1", Middle);
		Assert.Equal ("Character2", Named ("LeftCharacter").GetComponent<Image> ().sprite.name);
		Assert.True (Named ("Lock2").activeSelf);
		Assert.False (Named ("Lock3").activeSelf);
		Do ("click GUIManager Left", "click GUIManager Left");
		Assert.Equal ("Character3", Middle);
		Assert.False (Named ("Lock2").activeSelf || Named ("Lock3").activeSelf);

		BuyWithCoins ();
		Do ("click GUIManager Right", "click GUIManager Left");
		Assert.Equal ("Character1", Middle);
		Assert.False (Named ("Lock2").activeSelf);
	}

	[Fact]
	public void Play_starts_only_an_unlocked_character_with_its_multiplier ()
	{
		// The middle character is locked, so Play leaves the menu in place.
		Do ("click GUIManager Right", "click GUIManager Play");
		Assert.NotNull (Find<GUIManager> ());
		Do ("click GUIManager Left");
		Play ();
		Assert.Null (Find<GUIManager> ());
		Assert.True (Named ("Player").activeSelf);
		Assert.False (Named ("Player2").activeSelf || Named ("Player3").activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("Multiplier"));
	}

	[Fact]
	public void Sound_choice_is_saved_restored_and_silences_the_collision ()
	{
		Do ("click GUIManager Sound 0");
		Assert.Equal (0, PlayerPrefs.GetInt ("Sound"));
		Game.Start ();
		Assert.False (Named ("SoundOn").activeSelf);
		Assert.True (Named ("SoundMute").activeSelf);

		Play ();
		UntilGameOver ();
		Assert.Contains ("ad: interstitial", output.ToString ());
		Assert.DoesNotContain ("sound:", output.ToString ());
	}

	[Fact]
	public void Achievements_show_the_saved_totals_or_zero ()
	{
		Do ("click GUIManager achievement");
		Assert.False (Named ("MainUI").activeSelf);
		Assert.Equal (new[] { "0", "0", "0" }, new[] { Shown ("TotalDistance"), Shown ("HighScore"), Shown ("TotalCoins") });
		Do ("click GUIManager achievementBack");
		Assert.True (Named ("MainUI").activeSelf && !Named ("AchievementUI").activeSelf);

		// The totals are saved as strings and the high score as an int; GetString gives "" for an
		// int key and GetInt gives 0 for a string key, so each key needs the type the game reads.
		PlayerPrefs.SetString ("AllTime", "12");
		PlayerPrefs.SetInt ("HighScore", 30);
		PlayerPrefs.SetString ("AllTimeScore", "45");
		Game.Start ();
		Do ("click GUIManager achievement");
		Assert.Equal (new[] { "12", "30", "45" }, new[] { Shown ("TotalDistance"), Shown ("HighScore"), Shown ("TotalCoins") });
	}

	[Theory]
	[InlineData ("100000", true, "10000")]
	[InlineData ("89999", false, "89999")]
	public void Coin_character_costs_90000_saved_coins (string saved, bool bought, string left)
	{
		// The price is 90000: 100000 leaves 10000, while 89999 is one short, so nothing is bought
		// and the saved coins stay.
		PlayerPrefs.SetString ("AllTimeScore", saved);
		Game.Start ();
		Do ("click GUIManager Right", "click GUIManager Right", "click BuyFromPoints onCharacterClicked");
		Assert.Equal (bought, Named ("SuccessView").activeSelf);
		Assert.Equal (!bought, Named ("FailureView").activeSelf);
		Assert.Equal (!bought, Named ("Lock2").activeSelf);
		Assert.Equal (bought ? 1 : 0, PlayerPrefs.GetInt ("Character2"));
		Assert.Equal (left, PlayerPrefs.GetString ("AllTimeScore"));

		Do ("click GUIManager hideSuccessView", "click GUIManager hideFailureView");
		Assert.False (Named ("SuccessView").activeSelf || Named ("FailureView").activeSelf);
	}

	[Fact]
	public void Store_character_unlocks_only_when_the_store_is_paid ()
	{
		Do ("click GUIManager Right", "click BuyFromPoints onCharacterClicked", "click GUIManager Play");
		Assert.Contains ("store: charater3 not paid", output.ToString ());
		Assert.Equal (0, PlayerPrefs.GetInt ("Character3"));
		Assert.NotNull (Find<GUIManager> ());

		// Left returns the carousel to its first arrangement, so the Right inside BuyFromStore
		// brings up the same character again.
		Do ("click GUIManager Left");
		BuyFromStore ();
		Play ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Character3"));
		Assert.True (Named ("Player3").activeSelf);
		Assert.Equal (3, PlayerPrefs.GetInt ("Multiplier"));
	}

	[Fact]
	public void Restore_leaderboard_rate_and_exit_buttons_answer ()
	{
		Do ("click Purchaser RestorePurchases", "click GUIManager ShowLeaderboardUI", "click GUIManager RateMyApp");
		// Application.platform always reports Android, where restoring is not supported.
		Assert.Contains ("RestorePurchases FAIL. Not supported on this platform. Current = Android", output.ToString ());
		Assert.Contains ("leaderboard:", output.ToString ());
		Assert.Contains ("open: market://details?id=", output.ToString ());
		Do ("click GUIManager Exit");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void World_scrolls_spawns_and_speeds_up ()
	{
		Application.LoadLevel (1);
		Do ("wait 10");
		// After 10 seconds (600 frames), the blocks sorted by x must still be 2560 apart, with the
		// first between -2560 and 0.
		float[] blocks = new[] { "Ground1", "Ground2", "Ground3" }.Select (n => Named (n).transform.position.x).OrderBy (x => x).ToArray ();
		Assert.InRange (blocks[0], -2560, 0);
		Assert.Equal (2560, blocks[1] - blocks[0], 0.5);
		Assert.Equal (2560, blocks[2] - blocks[1], 0.5);
		var spawned = Engine.objects.Where (g => g.GetComponent<ObstaclesCollision> () != null).ToList ();
		Assert.NotEmpty (spawned);
		// Spawned obstacles hang from the Obstacles object, unlike the clones made below, whose
		// parent is null.
		Assert.All (spawned, g => Assert.Same (Named ("Obstacles").transform, g.transform.parent));
		Assert.Contains (Engine.objects, g => g.name == "Coin");
		Assert.InRange (Find<SpeedManager> ().player, 10.5f, 11);
		Assert.Equal (1.77f, Camera.main.aspect);

		var obstacles = new[] { "ChainObstacle", "CurrentObstacle", "RocketObstacle", "RotatorObstacle" }
			.Select (n => (GameObject)UnityEngine.Object.Instantiate (Resources.Load (n, typeof (GameObject)))).ToList ();
		// After 66 frames, every clone must have moved left of its start at x 1200.
		Do ("wait 1.1");
		Assert.All (obstacles, g => Assert.True (g.transform.position.x < 1200));
		Assert.True (obstacles[1].GetComponent<Animation> ().isPlaying);
		Do ("wait 6");
		// Six more seconds take them past x -2000, where each destroys itself; the overloaded ==
		// makes a destroyed object equal null.
		Assert.All (obstacles, g => Assert.True (g == null));
	}

	[Fact]
	public void Holding_lifts_the_player_to_the_ceiling_and_releasing_drops_it ()
	{
		Play ();
		// Hiding Obstacles takes every spawned obstacle under it out of Update and physics, so
		// nothing ends the run.
		Named ("Obstacles").SetActive (false);
		var player = Named ("Player");
		Do ("wait 1");
		// The floor's top at -445, plus half the player's 150 height, gives -370.
		Assert.Equal (-370, player.transform.position.y, 0.5);
		Assert.Equal ("Walk", player.GetComponent<Animator> ().state);
		Do ("hold", "wait 3");
		// The ceiling's bottom at 600, less 75, gives 525.
		Assert.Equal (525, player.transform.position.y, 0.5);
		Assert.Equal ("WalkReverse", player.GetComponent<Animator> ().state);
		Do ("release", "wait 0.1");
		Assert.Equal ("RotateDown", player.GetComponent<Animator> ().state);
		Do ("wait 3");
		Assert.Equal (-370, player.transform.position.y, 0.5);
	}

	[Fact]
	public void Jump_button_jumps_twice_at_most_and_lands ()
	{
		BuyWithCoins ();
		Play ();
		Named ("Obstacles").SetActive (false);
		var player = Named ("Player2");
		Do ("click PlayerController makeJump", "click PlayerController makeJump", "click PlayerController makeJump");
		float top = player.transform.position.y;
		// Each 0.02 s wait rounds to one frame, so the peak is sampled every frame for 120 frames,
		// or 2 seconds.
		for (int i = 0; i < 120; i++) {
			Do ("wait 0.02");
			top = Math.Max (top, player.transform.position.y);
		}
		Assert.InRange (top, 260, 290);
		Assert.InRange (player.transform.position.y, -383, -369);
		Assert.Equal ("P2Walk", player.GetComponent<Animator> ().state);
	}

	[Fact]
	public void Score_counts_distance_and_touched_coins_times_the_multiplier ()
	{
		BuyFromStore ();
		Play ();
		var coin = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("Coin", typeof (GameObject)));
		Do ("wait 1.5");
		// Moving the coin onto the player lets the next frame's physics find the player's body
		// overlapping the coin's trigger box, which sends OnTriggerEnter2D to both.
		coin.transform.position = Named ("Player3").transform.position;
		Do ("wait 0.1");
		Assert.True (coin == null);
		Assert.Equal ("1", Shown ("Gold"));
		Assert.Equal ("1", Shown ("Distance"));
		// The expected score is distance plus coins, times the multiplier; with distance 1 and one
		// coin, that is (1 + 1) × 3 = 6.
		Assert.Equal (((int)((ScoreManager.Instance.currentDistance + 1) * 3)).ToString (), Shown ("GameOverScore"));
	}

	[Fact]
	public void Touching_an_obstacle_ends_the_run_and_saves_the_scores ()
	{
		Play ();
		UntilGameOver ();
		int score = int.Parse (Shown ("GameOverScore"));
		Assert.Contains ("ad: interstitial", output.ToString ());
		Assert.Contains ("sound: CollisionSound", output.ToString ());
		Assert.Null (Named ("Player"));
		Assert.False (Named ("Obstacles").activeSelf || Named ("JumpUI").activeSelf);
		Assert.Equal (score, PlayerPrefs.GetInt ("HighScore"));
		// Exactly one report, of that score, reached the leaderboard.
		Assert.Equal (new long[] { score }, PlayGamesPlatform.Instance.scores);
		Assert.Equal (Shown ("GameOverDistance"), PlayerPrefs.GetString ("AllTime"));
		Assert.Equal (score.ToString (), PlayerPrefs.GetString ("AllTimeScore"));
		var speeds = Find<SpeedManager> ();
		Assert.Equal (0, speeds.player + speeds.chainObstacle + speeds.currentObstacle + speeds.rocketObstacle + speeds.rotatorObstacle);
	}

	[Fact]
	public void Totals_add_up_and_the_high_score_changes_only_when_beaten ()
	{
		Play ();
		Do ("wait 2.4", "click InGameUI gameOverClick", "click InGameUI restart", "wait 1.5");
		Assert.Equal ("1", Shown ("Distance"));
		Do ("click InGameUI gameOverClick");
		// The second run did not beat the first run's 2, so the high score and the single report
		// stay, while AllTime and AllTimeScore add both runs up to 3.
		Assert.Equal (2, PlayerPrefs.GetInt ("HighScore"));
		Assert.Equal (new long[] { 2 }, PlayGamesPlatform.Instance.scores);
		Assert.Equal ("3", PlayerPrefs.GetString ("AllTime"));
		Assert.Equal ("3", PlayerPrefs.GetString ("AllTimeScore"));
	}

	[Fact]
	public void After_the_run_share_the_screenshot_and_go_to_the_menu ()
	{
		string file = Path.Combine (Application.persistentDataPath, "Bla.png");
		// Deleting the file first means only this test's screenshot can make it exist.
		File.Delete (file);
		Play ();
		string attached = "putExtra(EXTRA_STREAM, fromFile(java.io.File(" + file + ")))";
		Do ("click InGameUI gameOverClick", "click InGameUI shareImage", "wait 0.1");
		Assert.True (File.Exists (file));
		Assert.Contains (attached, output.ToString ());
		// Another share waits for its own screenshot, written at the end of the frame.
		Do ("click InGameUI shareImage");
		// Two parts mean one occurrence: the second share has printed nothing yet.
		Assert.Equal (2, output.ToString ().Split (attached).Length);
		Do ("wait 0.1");
		Assert.Equal (3, output.ToString ().Split (attached).Length);
		Do ("click InGameUI mainMenu");
		Assert.NotNull (Find<GUIManager> ());
	}
}
