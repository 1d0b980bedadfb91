/*
 * Plays the example's scene through Scene.Build and Scene.Run's text commands (down, move and up
 * at pixel coordinates, wait in seconds, back) and checks GameLogic's menu, levels, timer bar,
 * scores and saved preferences, finding objects by name. Each test writes its own preferences file
 * before building. The console is captured, so the stubs' Debug.Log lines for ads, shares and
 * analytics can be asserted as text.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The example's scene, played with its touch commands; engine state is static, so one test at a time.
public class GameTests {
	readonly StringWriter log = new StringWriter();
	/// <summary>
	/// A new temp file for each test instance; Start overwrites it before each build.
	/// </summary>
	readonly string prefs = Path.GetTempFileName();
	GameLogic game;

	public GameTests() {
		Console.SetOut(log);
	}

	/// <summary>
	/// Preferences are key, tab, value lines. The default saves the tutorial key, so Play leads
	/// straight to level 0; a file without that key makes the tutorial show.
	/// </summary>
	void Start(string savedPrefs = "tutorial\ttutorial") {
		File.WriteAllText(prefs, savedPrefs);
		Scene.Build(prefs);
		game = GameObject.Find("GameLogic").GetComponent<GameLogic>();
		Run("wait 0.1");
	}

	static void Run(params string[] commands) {
		foreach (string command in commands) Scene.Run(command);
	}

	static string Px(Vector3 p) {
		Vector3 pixel = Camera.main.WorldToScreenPoint(p);
		return (int)pixel.x + " " + (int)pixel.y;
	}
	static string At(float x, float y) => Px(new Vector3(x, y, 0));
	static Vector3 Pos(string name) => GameObject.Find(name).transform.position;
	static string[] Texts() => new[] { "TextLast", "CircleScore", "ComparedScore" }.Select(n => GameObject.Find(n).GetComponent<TextMesh>().text).ToArray();
	static float Bar() => GameObject.Find("GreenBar").transform.localPosition.x;
	Vector3 Holder(int level) => game.levels[level].transform.GetChild(0).FindChild("PlayerHolder").position;

	void Play() => Run("down 155 480", "up", "wait 0.5");

	// a path around the obstacles to the door
	void DrawToWin() {
		Vector3 p = Pos("Player"), w = Pos("Win");
		// Bends at x 2.2, a quarter and three quarters of the way up; a player at y 1 and a door
		// at y 5 give bends at y 2 and 4.
		Run("down " + Px(p), "move " + At(2.2f, (3 * p.y + w.y) / 4), "move " + At(2.2f, (p.y + 3 * w.y) / 4), "move " + Px(w), "up");
	}

	void WinLevel() {
		DrawToWin();
		Run("wait 2.5");
	}

	[Fact]
	public void StartShowsSavedScoresAndPlayStartsTheFirstLevel() {
		Start("tutorial\ttutorial\nBest\t7\nFirst\t4");
		// TextLast shows the saved First, CircleScore the Best, and ComparedScore the Best out of
		// 50.
		Assert.Equal(new[] { "4", "7", "7/50" }, Texts());
		Play();
		Assert.False(game.menu.activeSelf);
		Assert.False(game.tutorialObj.activeSelf);
		Assert.True(game.levels[0].activeSelf);
		Assert.Equal(Holder(0), Pos("Player"));
		float bar = Bar();
		Run("wait 1");
		// The bar loses 5.7 units over game.timer seconds; with a timer of 30, one second moves it
		// left by 0.19.
		Assert.Equal(bar - 5.7f / game.timer, Bar(), 0.01f);
	}

	[Fact]
	public void TutorialStepsThroughFiveBoardsWhileClockAndDrawingWait() {
		Start("");
		Play();
		Vector3 start = Pos("Player");
		Run("wait 0.5");
		DrawToWin();
		Run("wait 2.5");
		// While the tutorial shows, drawing does not move the player and the bar stays at 0.
		Assert.Equal(start, Pos("Player"));
		Assert.Equal(0f, Bar());
		GameObject[] board = game.tutorialObj.GetComponent<Tutorial>().board;
		Assert.True(board[1].activeSelf);
		// Taps at the centre of the stub's 540 by 960 screen advance the tutorial; five taps close
		// it.
		Run("down 270 480", "up", "down 270 480", "up");
		Assert.False(board[3].activeSelf);
		for (int i = 0; i < 3; i++) Run("wait 0.6", "down 270 480", "up");
		Assert.True(board[0].GetComponent<Animator>().GetBool("Move"));
		Assert.False(game.tutorialObj.activeSelf);
		Assert.False(game.tutorial);
		Run("wait 0.5");
		Assert.True(Bar() < 0);
		Start(File.ReadAllText(prefs));
		Play();
		Assert.False(game.tutorialObj.activeSelf);
	}

	[Fact]
	public void WinShowsTheNextLevelAddsTimeAndMovesTheCameraDown() {
		Start();
		Play();
		DrawToWin();
		float bar = Bar();
		Run("wait 2.5");
		// A win adds game.timeGain seconds, less the 2.5 s waited, in the same 5.7/timer units.
		Assert.Equal(bar + 5.7f * (game.timeGain - 2.5f) / game.timer, Bar(), 0.01f);
		Assert.Equal(-10f, Camera.main.transform.position.y);
		Assert.True(game.levels[1].activeSelf);
		Assert.Equal(Holder(1), Pos("Player"));
		Assert.False(game.levels[0].activeSelf);
		Assert.True(game.levels[0].transform.GetChild(0).FindChild("PlayerHolder").gameObject.activeSelf);
		Assert.Equal(1, game.specialbar.GetComponent<SpriteRenderer>().color.a);
		Run("wait 1.5");
		Assert.Equal(0, game.specialbar.GetComponent<SpriteRenderer>().color.a);
	}

	[Fact]
	public void ObstacleSendsThePlayerBack() {
		Start();
		Play();
		Vector3 start = Pos("Player");
		// A straight line to the door meets an obstacle, so the player is sent back to its start.
		Run("down " + Px(start), "move " + Px(Pos("Win")), "up", "wait 2.5");
		Assert.Equal(start, Pos("Player"));
		Assert.Contains(Object.FindObjectsOfType<Obstacole>(), o => o.GetComponent<Animator>().GetBool("Hit"));
		Assert.True(GameObject.Find("Player").transform.GetChild(2).gameObject.activeSelf);
		WinLevel();
		Assert.True(game.levels[1].activeSelf);
	}

	[Fact]
	public void APathEndsWhereItFirstMetAnObstacle() {
		Start();
		Play();
		Run("down " + Px(Pos("Player")), "move " + Px(Pos("Win")));
		Vector3 stop = Pos("stop");
		// The path was cut where it met an obstacle, because stop lies within 1 of one. Hiding the
		// obstacles lets the walk reach it.
		Assert.True(Object.FindObjectsOfType<Obstacole>().Min(o => ((Vector2)(o.transform.position - stop)).magnitude) < 1);
		foreach (Obstacole o in Object.FindObjectsOfType<Obstacole>()) o.gameObject.SetActive(false);
		Run("up", "wait 2.5");
		Assert.Equal(stop, Pos("Player"));
	}

	[Fact]
	public void PathsStartOnlyOnThePlayerAndStayInThePlayArea() {
		Start();
		Play();
		Vector3 start = Pos("Player");
		// A drag that starts at x 2 instead of on the player draws no path.
		Run("down " + At(2, start.y), "move " + Px(Pos("Win")), "up", "wait 2.5");
		Assert.Equal(start, Pos("Player"));
		Assert.Equal(start, Pos("PlayerCollider"));
		Run("down " + Px(start), "move " + At(2.8f, Pos("Win").y));
		Assert.True(Object.FindObjectsOfType<Transform>().Where(t => t.name == "Point(Clone)").Max(t => t.position.x) <= 2.5f);
	}

	[Fact]
	public void LevelsComeEasyAtPowersOfTwoEachOnceThenInANewOrder() {
		Start();
		Play();
		// The first two slots hold the easy levels in some order, and the third holds the first
		// hard one.
		Assert.Equal(game.levels.Take(2).OrderBy(l => l.name), game.easyLevels.OrderBy(l => l.name));
		Assert.Equal(game.hardLevels[0], game.levels[2]);
		for (int i = 0; i < 3; i++) WinLevel();
		// After three wins the game is back at slot 0, now filled by another level, while slot 2
		// keeps its hard one.
		Assert.True(game.levels[0].activeSelf);
		Assert.NotEqual(game.hardLevels[0], game.levels[0]);
		Assert.Equal(game.hardLevels[0], game.levels[2]);
		Assert.Equal(-30f, Camera.main.transform.position.y);
	}

	[Fact]
	public void NoLevelComesTwiceInARow() {
		File.WriteAllText(prefs, "tutorial\ttutorial");
		Scene.Build(prefs);
		game = GameObject.Find("GameLogic").GetComponent<GameLogic>();
		// These are set before the first wait. With the hard list empty, every level comes from
		// the easy list.
		game.easyLevels = game.easyLevels.Append(game.hardLevels[0]).ToArray();
		game.hardLevels = new GameObject[0];
		Run("wait 0.1");
		Play();
		for (int i = 0; i < 30; i++) {
			GameObject last = game.levels[game.level];
			// Win is sent straight to GameLogic, skipping the walk to the door.
			game.SendMessage("Win");
			Assert.NotEqual(last, game.levels[game.level]);
		}
	}

	[Fact]
	public void TimeUpEndsTheGameAndShowsTheScoresInTheMenuBelow() {
		Start("tutorial\ttutorial\nBest\t2\nFirst\t5");
		Play();
		WinLevel();
		Run("wait 12");
		// One level done: Best 2 is kept and First becomes 1.
		Assert.Equal((2, 1), (PlayerPrefs.GetInt("Best"), PlayerPrefs.GetInt("First")));
		Assert.Equal(new[] { "1", "2", "2/50" }, Texts());
		Assert.Equal(-20f, game.menu.transform.position.y);
		Assert.Equal(-20f, Camera.main.transform.position.y);
		Assert.Contains("LogEndGame, 1 levels done", log.ToString());
	}

	[Fact]
	public void BestIsReplacedWhenBeaten() {
		Start("tutorial\ttutorial\nBest\t0");
		Play();
		WinLevel();
		Run("wait 12");
		Assert.Equal(1, PlayerPrefs.GetInt("Best"));
		Assert.Equal("1/50", GameObject.Find("ComparedScore").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void BackEndsTheLevelAndQuitsFromTheMenu() {
		Start();
		bool quit = false;
		Application.quitting += () => quit = true;
		Play();
		Run("back", "wait 1");
		Assert.True(game.menu.activeSelf);
		// Back during a level ends the game with 0 saved as both scores, but it does not quit.
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("Best"), PlayerPrefs.GetInt("First")));
		Assert.False(quit);
		// 385,480 is the replay button; back pressed after it raises Application.quitting, which
		// is all the stub's Quit does.
		Run("down 385 480", "up", "back");
		Assert.True(quit);
	}

	[Fact]
	public void ReplayShowsAdsAndSetsTheGameUpAnew() {
		Start();
		Play();
		Run("back", "wait 1", "down 385 480", "up");
		Assert.Contains("Ad: ShowInterstitialAd", log.ToString());
		Assert.Contains("Ad: ShowBannerAd", log.ToString());
		Assert.Equal(0f, Camera.main.transform.position.y);
		Assert.Equal(0f, game.menu.transform.position.y);
		Assert.True(Camera.main.transform.GetChild(2).gameObject.activeSelf);
		Assert.DoesNotContain(game.levels, l => l.activeSelf);
		Play();
		Assert.True(game.levels[0].activeSelf);
		Assert.Equal(Holder(0), Pos("Player"));
		Assert.True(Bar() > -0.5f);
	}

	[Fact]
	public void HoldingTheQuestionMarkComparesTheScore() {
		Start();
		// 155,672 is the question mark; Compared holds only while the touch does.
		Run("down 155 672");
		Assert.True(GameObject.Find("CircleScore").GetComponent<Animator>().GetBool("Compared"));
		Run("up");
		Assert.False(GameObject.Find("CircleScore").GetComponent<Animator>().GetBool("Compared"));
	}

	[Fact]
	public void AButtonHeldDownLooksPressed() {
		Start();
		Transform play = GameObject.Find("Play").transform, text = GameObject.Find("PlayText").transform;
		Run("down 155 480");
		// While held, the button flips on x, and both it and its text shift by -0.05,-0.1.
		Assert.Equal((-1f, new Vector3(-0.05f, -0.1f, 0), new Vector3(-0.05f, -0.1f, 0)), (play.localScale.x, play.localPosition, text.localPosition));
		Run("up");
		Assert.Equal((1f, Vector3.zero, Vector3.zero), (play.localScale.x, play.localPosition, text.localPosition));
	}

	[Fact]
	public void SocialButtonsShareAScreenshot() {
		Start();
		// 155,288 shares to Twitter and 385,288 to Facebook, each with a screenshot the size of
		// the stub's screen.
		Run("down 155 288", "up", "wait 0.1", "down 385 288", "up", "wait 0.1");
		Assert.Matches("Share on Twitter: \"[^\"]+\" with a 540x960 image", log.ToString());
		Assert.Contains("Share on Facebook: \"\" with a 540x960 image", log.ToString());
	}

	[Fact]
	public void MusicPlaysOneOfItsClips() {
		Start();
		AudioSource music = Camera.main.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Contains(music.clip, Camera.main.GetComponent<RandomClip>().clips);
	}

	[Fact]
	public void WebButtonIsShown() {
		Start();
		Assert.NotNull(GameObject.Find("HtmlButton"));
	}
}
