// The jobs of shared/JOBS.md, each typed into Player's own code as a user would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs each job as a fresh start of the game from a saved PlayerPrefs text, followed by scripted
/// commands (tap, hold, wait, back), and checks the returned screen text, stored prefs and scene
/// objects. Start writes the prefs file, clears the sign-in environment switch and calls
/// Host.Start; Run feeds further commands to Host.Run and keeps only the last screen. Pref and
/// Stars read the state that Host and Engine leave behind, so they must follow a Start in the same
/// test. The process-wide environment variable and static scene are why the assembly turns off
/// parallel test runs.
/// </summary>
public class JobTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so every test writes its prefs to its own
	/// temporary file.
	/// </summary>
	readonly string prefs = Path.GetTempFileName();

	// A new start with these saved PlayerPrefs, then the commands; returns the last screen
	string Start(string saved, params string[] commands) {
		File.WriteAllText(prefs, saved);
		// Clears any "fail" switch left by an earlier test so sign-in succeeds unless a test sets
		// it again after Start.
		Environment.SetEnvironmentVariable("PLAYGAMES_SIGNIN", null);
		string screen = Host.Start(prefs);
		// With no commands the start screen itself is returned; otherwise only the screen after
		// the last command.
		return commands.Length == 0 ? screen : Run(commands);
	}

	static string Run(params string[] commands) {
		// Stays null for an empty command list, which Start never passes.
		string screen = null;
		foreach (string c in commands)
			screen = Host.Run(c);
		return screen;
	}

	static int Pref(string key) {
		// The -1 default tells a missing key apart from a stored 0.
		return PlayerPrefs.GetInt(key, -1);
	}

	// The falling stars' heights
	static float[] Stars() {
		// Takes only active objects carrying a Star, in scene order, so two arrays are equal only
		// if no star moved, appeared or vanished.
		return Engine.scene.Where(g => g.activeSelf && g.GetComponent<Star>() != null).Select(g => g.transform.position.y).ToArray();
	}

	[Fact]
	public void StartLoadsTheTutorialUntilAGameWasPlayed() {
		Assert.StartsWith("TutorialScene", Start("", "tap 540 1190"));
		// A second Start in one test overwrites the prefs file; GameCounter=1 marks a game as
		// played, so the same tap opens MainScene.
		Assert.StartsWith("MainScene", Start("GameCounter=1", "tap 540 1190"));
	}

	[Fact]
	public void SoundShowsAndSwapsTheSetting() {
		string s = Start("Muted=1");
		Assert.Contains("Sound [SoundOff]", s);
		Assert.Contains("sounds: none", s);
		s = Run("tap 540 998");
		Assert.Contains("Sound [SoundOn]", s);
		Assert.Contains("sounds: Music", s);
		// Sound is stored inverted as Muted: 0 after the first tap, back to 1 after the second.
		Assert.Equal(0, Pref("Muted"));
		s = Run("tap 540 998");
		Assert.Contains("Sound [SoundOff]", s);
		Assert.Contains("sounds: none", s);
		Assert.Equal(1, Pref("Muted"));
	}

	[Fact]
	public void AchievementsSignInFirst() {
		string s = Start("", "tap 540 806");
		Assert.Contains("\"Signing in...\"", s);
		Assert.DoesNotContain("Start [", s);
		s = Run("wait 30");
		Assert.Contains("Play Games: achievements", s);
		Assert.Contains("Start [", s);
		Assert.DoesNotContain("Signing in", s);
		Assert.Equal(1, Pref("AuthenticatedBefore"));
		Assert.StartsWith("Play Games: achievements", Run("tap 540 806"));
	}

	[Fact]
	public void LeaderboardReportsTheStoredBest() {
		Assert.Contains("Signing in", Start("HighScore=7", "tap 540 614"));
		string s = Run("wait 30");
		Assert.Contains("Play Games: leaderboard YOUR_LEADERBOARD_ID, best 7", s);
		Assert.Contains("Start [", s);
		Assert.Equal(1, Pref("AuthenticatedBefore"));
	}

	[Fact]
	public void AFailedSignInShowsNothing() {
		Start("AuthenticatedBefore=1");
		// Set after Start, since Start resets it; it then applies to every sign-in this test
		// triggers.
		Environment.SetEnvironmentVariable("PLAYGAMES_SIGNIN", "fail");
		string s = Run("tap 540 806", "wait 30");
		Assert.StartsWith("Sign-in failed.", s);
		Assert.Contains("Start [", s);
		Assert.Equal(1, Pref("AuthenticatedBefore"));
		s = Run("tap 540 614", "wait 30");
		Assert.StartsWith("Sign-in failed.", s);
		// The first failure keeps AuthenticatedBefore at 1, only the second failure clears it to
		// 0.
		Assert.Equal(0, Pref("AuthenticatedBefore"));
	}

	[Fact]
	public void RateOpensTheStorePage() {
		Assert.StartsWith("Opening market://details?id=", Start("", "tap 324 384"));
	}

	[Fact]
	public void FacebookOpensTheSocialPage() {
		Assert.StartsWith("Opening http://social.example/", Start("", "tap 756 384"));
	}

	[Fact]
	public void ExitQuits() {
		Assert.Equal("quit\n", Start("", "tap 540 154"));
	}

	[Fact]
	public void TutorialRunsToMainScene() {
		string s = Start("", "tap 540 1190");
		Assert.Contains("right side", s);
		Assert.Contains("banner hidden", s);
		Assert.Contains("rocket 0,480", Run("hold 50 500 60"));
		Assert.Contains("left side", Run("hold 1000 500 40"));
		Assert.Contains("Good job!", Run("hold 50 500 35"));
		Assert.Contains("\"1\"", Run("wait 80"));
		// through the right edge in at the left
		Assert.Contains("rocket 166,480", Run("hold 1000 500 55"));
		s = Run("hold 1000 500 60");
		Assert.Contains("Well done!", s);
		Assert.Contains("sounds: Crash", s);
		// Held before waiting so its height and rotation can be compared after the crash.
		Transform rocket = Camera.main.GetComponent<TutorialLogic>().rocketInstance;
		float[] stars = Stars();
		float y = rocket.position.y;
		Run("wait 10");
		// After the crash the stars stay put while the rocket keeps falling and tilts.
		Assert.Equal(stars, Stars());
		Assert.True(rocket.position.y < y);
		Assert.True(rocket.rotation.z < -0.1f);
		Assert.StartsWith("MainScene", Run("tap 540 1500"));
	}

	[Fact]
	public void TutorialPauseFreezesAndGoesBack() {
		Start("Muted=1", "tap 540 1190", "hold 1000 500 40", "hold 50 500 60", "wait 30");
		float[] stars = Stars();
		string s = Run("back");
		Assert.Contains("\"Paused\"", s);
		Assert.Contains("Sound [SoundOff]", s);
		Assert.Contains("banner shown", s);
		Assert.Contains("sounds: none", s);
		Assert.NotEmpty(stars);
		// Input while paused must leave the screen text exactly as it was.
		Assert.Equal(s, Run("hold 1000 500 30"));
		Assert.Equal(stars, Stars());
		Assert.StartsWith("MenuScene", Run("tap 540 883"));
	}

	[Fact]
	public void PlayStoresTheBestAndCountsTheGame() {
		Start("GameCounter=1\nHighScore=3", "tap 540 1190", "wait 70");
		// the star after the best three carries the line
		Assert.Single(Engine.scene, g => g.activeSelf && g.GetComponent<LineRenderer>()?.enabled == true);
		string s = Run("wait 300");
		int best = Pref("HighScore");
		Assert.True(best > 3);
		// The round beat the stored 3, so score and best are the same number.
		Assert.Contains($"\"Score: {best} /  Best: {best}\"", s);
		Assert.Contains("Restart [", s);
		Assert.Contains("banner shown", s);
		Assert.Equal(2, Pref("GameCounter"));
		Assert.Empty(Stars());
		Assert.Contains($"leaderboard YOUR_LEADERBOARD_ID, best {best}", Run("tap 540 672", "wait 30"));

		// a worse round keeps the best
		Assert.Contains("Best: 1000\"", Start("GameCounter=1\nHighScore=1000", "tap 540 1190", "wait 370"));
		// Starting from 1000 the round ends lower, and the stored best is left unchanged.
		Assert.Equal(1000, Pref("HighScore"));
	}

	[Fact]
	public void PauseAndResume() {
		Start("GameCounter=1", "tap 540 1190", "wait 30");
		string s = Run("back");
		Assert.Contains("Resume [", s);
		Assert.Contains("Sound [SoundOn]", s);
		Assert.Contains("sounds: Music; banner shown", s);
		float[] stars = Stars();
		// A second back while paused does not resume; only the resume tap does.
		Assert.Equal(s, Run("back"));
		Assert.Equal(s, Run("hold 1000 500 30"));
		Assert.Equal(stars, Stars());
		s = Run("tap 540 883");
		Assert.DoesNotContain("Resume [", s);
		Assert.Contains("sounds: Music, Engine; banner hidden", s);
		// Stars move again once play resumes.
		Assert.NotEqual(stars, Stars());
	}

	[Fact]
	public void RestartPlaysANewRound() {
		Assert.Contains("Restart [", Start("GameCounter=1", "tap 540 1190", "wait 370"));
		string s = Run("tap 540 864");
		Assert.Contains("\"0\"", s);
		Assert.Contains("rocket 540,480 tilted 0 degrees", s);
		Assert.DoesNotContain("Restart [", s);
		Assert.Contains("banner hidden", s);
		Run("wait 20");
		Assert.NotEmpty(Stars());
	}

	[Fact]
	public void BackReturnsToTheMenu() {
		Assert.StartsWith("MenuScene", Start("GameCounter=1", "tap 540 1190", "wait 370", "tap 540 480"));
		// Continues from the menu reached above: start a round, pause it, then leave through the
		// pause screen.
		Assert.StartsWith("MenuScene", Run("tap 540 1190", "back", "tap 540 653"));
	}
}
