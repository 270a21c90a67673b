/*
 * Drives the example host's splash, start menu, puzzle list, settings, cutscene and statistics
 * scenes with the same click, key, wait, scroll and send commands a user would give. Each test
 * checks the text meshes, windows, audio, saved prefs and queued analytics events that result.
 * Several tests call Engine.Reset and load again to show that choices survive through the prefs
 * file alone.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The scenes of the example host, driven with its commands as a user does.</summary>
public class SceneTests : EngineTest
{
	/// <summary>
	/// Each command goes to Host.Command in the order given, and each waits for the one before it.
	/// </summary>
	static void Do(params string[] commands)
	{
		foreach (string c in commands)
			Host.Command(c);
	}

	static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	static string Text(string name) { return Get<tk2dTextMesh>(name).text; }
	static string[] ArcadeChoices() { return new[] { Text("ArcadeCount"), Text("ArcadeDiff"), Text("ArcadeLen") }; }
	/// <summary>
	/// Lists the start-menu panels that GameObject.Find can see; a hidden panel is left out.
	/// </summary>
	static string[] ShownWindows() { return new[] { "wMain", "wPuzzles", "wArcade", "wSettings", "wAbout" }.Where(w => GameObject.Find(w) != null).ToArray(); }
	static bool Sent(string eventId, float? value = null)
	{
		// An event matches when its event_id is equal and, if a value is given, object.Equals
		// holds against a boxed float. A value stored as an int would therefore not match.
		return GA_Queue.Items.Any(i => (string)i.Value["event_id"] == eventId && (value == null || Equals(i.Value["value"], value.Value)));
	}

	static string Label(string toggle) { return GameObject.Find(toggle).transform.Find("Label").GetComponent<tk2dTextMesh>().text; }

	static Transform Tile(string puzzle)
	{
		// Single throws unless exactly one active tile has this name, so a duplicate tile fails
		// the test.
		return Active("PuzzleItem(Clone)").Select(g => g.transform).Single(t => t.Find("Name").GetComponent<tk2dTextMesh>().text == puzzle);
	}

	[Fact]
	public void SplashFadesInHoldsFadesOutThenLoadsStart()
	{
		Host.Load("splash");
		SpriteRenderer logo = Get<SpriteRenderer>("Logo");
		Assert.Null(GameObject.Find("UpdateDialog"));
		// The logo starts hidden, is about half faded in after 1 second, almost full at 2.9
		// seconds and nearly gone at 4.9. The two texts follow its alpha, and the scene is still
		// splash at that point.
		Assert.Equal(0, logo.color.a);
		Do("wait 1");
		Assert.InRange(logo.color.a, 0.4f, 0.6f);
		Assert.Equal(logo.color.a, Get<tk2dTextMesh>("Text").color.a);
		Assert.Equal(logo.color.a, Get<tk2dTextMesh>("Text2").color.a);
		Do("wait 1.9");
		Assert.InRange(logo.color.a, 0.98f, 1);
		Do("wait 2");
		Assert.InRange(logo.color.a, 0, 0.1f);
		Assert.Equal("splash", Host.scene);
		// Forces the update dialog open. Its button opens the download page, and the start scene
		// loads 0.2 seconds later.
		Do("send SplashScene showUpdate", "click BtnGetLatest");
		Assert.Contains("OpenURL http://puzzlegames.example/getlatest/bae/", Engine.log);
		Do("wait 0.2");
		Assert.Equal("start", Host.scene);
	}

	[Fact]
	public void StartMenuOpensEachPanelAndGoesBack()
	{
		Host.Load("start");
		Assert.Equal(new[] { "wMain" }, ShownWindows());
		StartSceneController menu = Get<StartSceneController>("StartScene");
		foreach (var (button, window, state) in new[] { ("BtnShowPuzzles", "wPuzzles", StartScreenState.Puzzle), ("BtnArcade", "wArcade", StartScreenState.Arcade), ("BtnSettings", "wSettings", StartScreenState.Settings), ("BtnAbout", "wAbout", StartScreenState.About) }) {
			Do("click " + button);
			Assert.Equal(new[] { window }, ShownWindows());
			Assert.Equal(state, menu.sState);
			Do("click BtnBack");
			Assert.Equal(new[] { "wMain" }, ShownWindows());
			Assert.Equal(StartScreenState.Main, menu.sState);
			// Escape closes a panel just as Back does, and the last log line shows each close
			// plays the click sound.
			Do("click " + button, "key Escape");
			Assert.Equal(new[] { "wMain" }, ShownWindows());
			Assert.Equal("audio: click", Engine.log.Last());
		}
		Assert.True(System.IO.File.Exists(PlayerPrefs.path));

		Transform logo = GameObject.Find("Logo").transform;
		float low = 0, high = 0;
		// Samples the logo's rotation for 6 seconds. A quaternion's z is sin(angle/2), so a range
		// of 0.085 to 0.087 means the logo swings just under 10 degrees each way.
		for (int i = 0; i < 300; i++) {
			Do("wait 0.02");
			low = System.Math.Min(low, logo.rotation.z);
			high = System.Math.Max(high, logo.rotation.z);
		}
		Assert.InRange(low, -0.087f, -0.085f);
		Assert.InRange(high, 0.085f, 0.087f);

		Do("click BtnWebsite");
		Assert.Contains("OpenURL http://puzzlegames.example/", Engine.log);
		// Escape on the main panel sends an "exit" event and quits.
		Do("key Escape");
		Assert.True(Sent("exit"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void StartMenuLoadsTheOtherScenes()
	{
		foreach (var (button, scene) in new[] { ("BtnHighscores", "highscores"), ("BtnFeedback", "feedback"), ("BtnCutscene", "cutscene") }) {
			Host.Load("start");
			Do("click " + button);
			Assert.Equal(scene, Host.scene);
		}
		// The feedback scene loads, but nothing is built in it; the log says so.
		Assert.Contains("scene \"feedback\" is not part of this code; the scene stays empty", Engine.log);
	}

	[Fact]
	public void ArcadeShowsSavedChoicesAndStartsTheGame()
	{
		GameData.setLastArcadeCount(6);
		GameData.setLastArcadeDiff(3);
		GameData.setLastArcadeLength(2);
		Host.Load("start");
		Do("click BtnArcade");
		Assert.Equal(new[] { "6", "Insane", "Endless" }, ArcadeChoices());
		// Forward steps wrap around: count 6 goes to 8, Insane (3) goes to Easy (0) and Endless
		// (2) goes to Short (0). This matches the queued "arcade:8:0:0".
		Do("click BtnBallsForward", "click BtnDifficultyForward", "click BtnLengthForward");
		Assert.Equal(new[] { "8", "Easy", "Short" }, ArcadeChoices());
		Do("click BtnPlay");
		Assert.Equal("arcade:8:0:0", WStatic.getNextParams());
		Assert.True(Sent("arcade:8:0:0"));
		Assert.Equal("main", Host.scene);
		// After a reset, the stored count of 8 can only have come from the prefs file.
		Engine.Reset();
		Assert.Equal(8, GameData.getLastArcadeCount());
	}

	[Fact]
	public void ArcadeChoicesWrapBackwards()
	{
		Host.Load("start");
		Do("click BtnArcade");
		Assert.Equal(new[] { "4", "Medium", "Short" }, ArcadeChoices());
		// The defaults are 4, Medium and Short. Going back, count 4 wraps to 8, Medium (1) goes
		// through Easy (0) to Insane (3), and Short wraps to Endless.
		Do("click BtnBallsBack", "click BtnDifficultyBack", "click BtnDifficultyBack", "click BtnLengthBack");
		Assert.Equal(new[] { "8", "Insane", "Endless" }, ArcadeChoices());
	}

	[Fact]
	public void PuzzleListShowsLevelsAndPlaysAnOpenOne()
	{
		PlayerPrefs.SetInt("puzzle_1_completed", 1);
		PlayerPrefs.SetInt("puzzle_1_best_balls", 12);
		PlayerPrefs.SetInt("puzzle_1_best_score", 12345);
		PlayerPrefs.SetFloat("puzzle_1_best_time", 75.5f);
		Host.Load("start");
		Do("click BtnShowPuzzles");
		Assert.Equal("COUNT: 20", Text("PuzzleCount"));
		// The list holds 20 puzzles but builds only 7 tiles.
		Assert.Equal(7, Active("PuzzleItem(Clone)").Count);

		Transform done = Tile("Puzzle 1"), open = Tile("Puzzle 2"), locked = Tile("Puzzle 3");
		// A best time of 75.5 seconds shows as 1:15 and the score gets a thousands comma. The open
		// and completed tiles use portrait 11, and the locked tile uses 7 and hides its play
		// button.
		Assert.Equal(new[] { "Balls: 12", "Score: 12,345", "Time: 1:15" }, new[] { "Count", "Score", "Time" }.Select(n => done.Find(n).GetComponent<tk2dTextMesh>().text));
		Assert.Equal("Not Completed!", open.Find("Score").GetComponent<tk2dTextMesh>().text);
		Assert.Equal(new[] { 11, 11, 7 }, new[] { done, open, locked }.Select(t => t.Find("Portrait").GetComponent<tk2dSprite>().spriteId));
		Assert.Equal(new[] { true, true, false }, new[] { done, open, locked }.Select(t => t.Find("BtnPuzzlePlay").gameObject.activeSelf));

		Do("click BtnPuzzlePlay 1");
		Assert.True(Sent("puzzle:id_1"));
		Assert.Equal("cutscene", Host.scene);
	}

	[Fact]
	public void ScrolledPuzzleListReusesItsTiles()
	{
		Host.Load("start");
		Do("click BtnShowPuzzles", "scroll PuzzleList 1");
		// Scrolled to the end, the seven tiles show only puzzles 16 to 20. Puzzle 20 sits at index
		// 19 times the 0.61 spacing downwards.
		Assert.Equal(Enumerable.Range(16, 5).Select(n => "Puzzle " + n), Active("PuzzleItem(Clone)").Select(g => g.transform.Find("Name").GetComponent<tk2dTextMesh>().text).OrderBy(n => n));
		Assert.Equal(-19 * 0.61f, Tile("Puzzle 20").localPosition.y, 3);
		Do("scroll PuzzleList 0");
		Assert.NotNull(Tile("Puzzle 7"));
		// Scrolling back renames existing tiles, so only seven tile clones ever exist.
		Assert.Equal(7, Engine.objects.Count(g => g.name == "PuzzleItem(Clone)"));
	}

	[Fact]
	public void SettingsAreStoredSentAndHoldOnTheNextStart()
	{
		Host.Load("start");
		Assert.True(Get<AudioSource>("Music").isPlaying);
		Do("click BtnSettings", "click ChkSfx", "click ChkMusic", "click ChkAim");
		// Each toggle reports its off state in its label, and each one sends its toggle event with
		// value 0.
		Assert.Equal(new[] { "sfx: off", "music: off", "aim guide: off" }, new[] { "ChkSfx", "ChkMusic", "ChkAim" }.Select(Label));
		Assert.True(Get<AudioSource>("UIAudio").mute);
		Assert.True(Sent("settings:toggle:sfx", 0) && Sent("settings:toggle:music", 0) && Sent("settings:toggle:aimtracker", 0));
		Do("click BtnBack");

		Engine.Reset();
		Host.Load("start");
		// After a reset, the saved settings keep music stopped, all toggles off and UI sound
		// muted, until sfx is turned back on.
		Assert.False(Get<AudioSource>("Music").isPlaying);
		Do("click BtnSettings");
		Assert.Equal(new[] { false, false, false }, new[] { "ChkSfx", "ChkMusic", "ChkAim" }.Select(n => Get<tk2dUIToggleButton>(n).IsOn));
		Assert.True(Get<AudioSource>("UIAudio").mute);
		Do("click ChkSfx");
		Assert.False(Get<AudioSource>("UIAudio").mute);
		Assert.True(Sent("settings:toggle:sfx", 1));
	}

	[Fact]
	public void CutsceneShowsEachMessageThenLoadsMain()
	{
		// LoadPuzzle queues "puzzle:1" for the next scene. The first gray bubble appears between
		// 5.4 and 5.6 seconds in.
		CutsceneSceneController.LoadPuzzle("1");
		Assert.Equal("puzzle:1", WStatic.getNextParams());
		Do("wait 5.4");
		Assert.Equal("cutscene", Host.scene);
		Assert.Empty(Active("BubbleGray(Clone)"));
		Do("wait 0.2");
		GameObject first = Assert.Single(Active("BubbleGray(Clone)"));
		Assert.Equal("Stop right there. Those balls are out of order.", first.GetComponentInChildren<Text>().text);
		Assert.Equal("audio: message received", Engine.log.Last());
		// The bubble fades in over about 0.4 seconds, after which its fade component is removed.
		Assert.InRange(first.GetComponent<CanvasRenderer>().GetAlpha(), 0, 0.5f);
		Do("wait 0.4");
		Assert.Equal(1, first.GetComponent<CanvasRenderer>().GetAlpha());
		Assert.Null(first.GetComponent<FadeInSpeechBubble>());

		// Escape answers with a blue bubble 50 units below the gray one.
		Do("key Escape");
		GameObject second = Assert.Single(Active("BubbleBlue(Clone)"));
		Assert.Equal("audio: message sent", Engine.log.Last());
		Assert.Equal(first.transform.localPosition.y - 50, second.transform.localPosition.y);
		Do("wait 1.6");
		Assert.Single(Active("BubbleGray(Clone)"));
		// Continue brings the next gray message; when the dialogue is spent it loads the main
		// scene.
		Do("click BtnContinue");
		Assert.Equal(2, Active("BubbleGray(Clone)").Count);
		Do("click BtnContinue");
		Assert.Equal("main", Host.scene);
	}

	[Fact]
	public void MissingDialogueLoadsMainWithNothingQueued()
	{
		// A puzzle with no dialogue goes straight to main and queues no parameters.
		CutsceneSceneController.LoadPuzzle("99");
		Assert.Equal("main", Engine.nextScene);
		Assert.Equal("", WStatic.getNextParams());
	}

	[Fact]
	public void StatisticsShowSavedValuesAndGoBack()
	{
		PlayerPrefs.SetFloat("stat_games_played", 3);
		PlayerPrefs.SetFloat("stat_games_played_won", 2);
		PlayerPrefs.SetFloat("stat_games_played_lost", 1);
		PlayerPrefs.SetInt("stat_balls_shot", 40);
		PlayerPrefs.SetInt("stat_arcade_highscore_3", 900);
		Host.Load("highscores");
		// 2 wins out of 3 games shows as 66%, so the share is truncated, not rounded; counts that
		// were not saved show 0.
		Assert.Equal("\n3\n2\n1\n66%\n\n40\n\n\n0\n0\n0\n900\n", Get<Text>("StatRight").text);
		Assert.StartsWith("Games\n\tPlayed:\n", Get<Text>("StatLeft").text);
		Do("key Escape");
		Assert.Equal("start", Host.scene);
	}

	[Fact]
	public void StatisticsWithNoGamesShowZeroPercent()
	{
		Host.Load("highscores");
		// Splitting on newlines gives an empty first entry, so index 4 is the win percentage,
		// which is 0% when no games are recorded.
		Assert.Equal("0%", Get<Text>("StatRight").text.Split('\n')[4]);
	}
}
