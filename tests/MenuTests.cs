/*
 * Checks the menus and screens through the text output of the "screen" command and through
 * Host.Drawn. MenuTests covers the first start menu and the step from the ready dialog into play.
 * ScreenTests covers pause, the records table, the new-record dialog, tutorial and credits
 * scrolling, the bad-license screen and exit. Folder writes a records.txt into a fresh temporary
 * folder, and Game.Start sets it as PERSISTENT_DATA_PATH, which the runtime stub's
 * persistentDataPath reads. Each test begins with Game.Start, and some call it again to stand in
 * for a restart.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstStartShowsTheStartMenuWithMenuMusic()
	{
		Game.Start();
		var screen = Game.Screen();
		Assert.Contains("label \"START MENU\"", string.Join("\n", screen));
		Assert.Equal(new[] { "START GAME", "RECORDS", "TUTORIAL", "CREDITS", "EXIT" },
			screen.Where(l => l.StartsWith("button")).Select(l => l.Split('"')[1]));
		Assert.Contains("sound menu_music", screen);
	}

	[Fact]
	public void StartGameAsksIfReadyAndGoStartsPlayWithTheHud()
	{
		Game.Start();
		Game.Run("click START GAME");
		Assert.True(Game.Shows("label \"You are ready?!\""));
		// timeScale is 0 while the ready dialog shows, and becomes 1 once GOOO!!! is clicked.
		Assert.Equal(0, Time.timeScale);
		Game.Run("click GOOO!!!", "wait 2");
		var screen = Game.Screen();
		Assert.Equal(1, Time.timeScale);
		Assert.Contains(screen, l => l.StartsWith("hud text \"000000\""));
		Assert.Contains(screen, l => l.StartsWith("hud text \"01\""));
		Assert.Contains("sound game_music", screen);
	}
}

public class ScreenTests
{
	/// <summary>
	/// Each row is written as one line, for example "900\tann". With no rows the file is empty.
	/// </summary>
	static string Folder(params string[] rows)
	{
		string dir = Path.Combine(Path.GetTempPath(), "records-" + System.Guid.NewGuid());
		Directory.CreateDirectory(dir);
		File.WriteAllLines(Path.Combine(dir, "records.txt"), rows);
		return dir;
	}

	static float Top(string text)
	{
		// Gives the y of the first drawn element whose text starts with the given text. First
		// throws if no element matches.
		return Host.Drawn.First(e => e.text.StartsWith(text)).rect.y;
	}

	[Fact]
	public void PDuringPlayStopsTimeAndSoundEffectsAndPAgainResumes()
	{
		Game.Start();
		Game.Play();
		// A length of 5 s outlasts the 1.1 s this test runs, so a missing "sound boom" line can
		// only come from the pause.
		SoundManager.PlaySound(new AudioClip { name = "boom", length = 5 }, 1);
		Game.Run("key P");
		float time = Time.time;
		Game.Run("wait 1");
		// Time.time grows by frameTime × timeScale each frame outside fixed steps, so an unchanged
		// value means the scale stayed 0 for the whole second.
		Assert.Equal(time, Time.time);
		var screen = Game.Screen();
		Assert.DoesNotContain("sound boom", screen);
		Assert.Contains("sound game_music", screen);
		Game.Run("key P", "wait 0.1");
		Assert.True(Time.time > time);
		Assert.Contains("sound boom", Game.Screen());
	}

	[Fact]
	public void RecordsListTheSavedTableAndBackReturnsToTheMenuItCameFrom()
	{
		Game.Start(Folder("900\tann", "500\tbob"));
		Game.Run("click RECORDS");
		var labels = Host.Drawn.Where(e => e.kind == "label").Select(e => e.text).ToList();
		// Labels starting with "-" are left out of the comparison.
		Assert.Equal(new[] { "RECORDS", "1. ann", "900", "2. bob", "500" }, labels.Where(l => !l.StartsWith("-")));
		Game.Run("click BACK");
		Assert.True(Game.Shows("label \"START MENU\""));
		Game.Play();
		// The touch at (100, 990) opens the game menu, so BACK from RECORDS must now return to the
		// game menu instead of the start menu.
		Game.Run("touch 100 990", "wait 0.1", "click RECORDS", "click BACK");
		Assert.True(Game.Shows("label \"GAME MENU\""));
	}

	[Fact]
	public void LastLifeLostOpensNewRecordWhichWantsANameAndKeepsItAfterARestart()
	{
		string dir = Folder();
		Game.Start(dir);
		Game.Play();
		GameManager.playerScore = 321;
		Player._unit.livesCount = 1;
		Player._unit.ApplyDamage(1000, null);
		Game.Until(() => GameManager.gameState == GameState.NewRecordDialog, 3.1f);
		Game.Run("click OK");
		Assert.True(Game.Shows("label \"NEW RECORD\""));
		Game.Run("type Commander Shepard", "click OK");
		// The typed name appears cut to its first 12 characters.
		Assert.True(Game.Shows("label \"1. Commander Sh\""));
		// Starting again with the same folder resets the statics but keeps the records file, so
		// the saved entry must still be listed.
		Game.Start(dir);
		Game.Run("click RECORDS");
		Assert.True(Game.Shows("label \"1. Commander Sh\""));
		Assert.True(Game.Shows("label \"321\""));
	}

	[Fact]
	public void GameOverWithAScoreOffAFullTableGoesToTheStartMenu()
	{
		// The table already holds ten entries of 1000, and this game over must go straight to the
		// start menu with no new-record dialog.
		Game.Start(Folder(Enumerable.Repeat("1000\tace", 10).ToArray()));
		Game.Play();
		Player._unit.livesCount = 1;
		Player._unit.ApplyDamage(1000, null);
		Game.Until(() => GameManager.gameState == GameState.StartMenu, 3.1f);
		Assert.True(Game.Shows("label \"START MENU\""));
	}

	[Fact]
	public void TutorialScrollsBySwipeAndBackReturns()
	{
		Game.Start();
		Game.Run("click TUTORIAL");
		Assert.True(Game.Shows("image \"tutorial_1\""));
		Assert.False(Game.Shows("image \"tutorial_24\""));
		// Four swipes, each followed by 0.3 s, must scroll from the first tutorial image to the
		// last.
		for (int s = 0; s < 4; s++) Game.Run("swipe 900 340 400", "wait 0.3");
		Assert.False(Game.Shows("image \"tutorial_1\""));
		Assert.True(Game.Shows("image \"tutorial_24\""));
		Game.Run("click BACK");
		Assert.True(Game.Shows("label \"START MENU\""));
	}

	[Fact]
	public void CreditsScrollBySwipeAndBackReturns()
	{
		Game.Start();
		Game.Run("click CREDITS");
		float top = Top("DEVELOPMENT");
		Game.Run("swipe 900 400 300", "wait 0.3");
		// One swipe must move the heading's y by 300, compared to one decimal place.
		Assert.Equal(top - 300, Top("DEVELOPMENT"), 1);
		Game.Run("click BACK");
		Assert.True(Game.Shows("label \"START MENU\""));
	}

	[Fact]
	public void BadLicenseBuyNowOpensTheStorePageAndQuitsAndExitQuits()
	{
		Game.Start();
		GameManager.GoToBadLicense();
		// One 0.02 s frame runs before the screen is read.
		Game.Run("wait 0.02");
		Assert.True(Game.Shows("label \"Game is not licensed!\""));
		Game.Run("click BUY NOW");
		// The Application.OpenURL stub prints "open URL: " plus the address through Host, which
		// Game.Start pointed at Game.output.
		Assert.Contains(Game.output, l => l.StartsWith("open URL: market://details?id="));
		Assert.True(Host.quit);
		Game.Start();
		GameManager.GoToBadLicense();
		Game.Run("click EXIT");
		Assert.True(Host.quit);
	}

	[Fact]
	public void ExitQuitsFromTheStartMenuAndTheGameMenu()
	{
		Game.Start();
		Game.Run("click EXIT");
		Assert.True(Host.quit);
		Game.Start();
		Game.Play();
		// The touch at (100, 990) opens the game menu, and EXIT there must set Host.quit as it
		// does from the start menu.
		Game.Run("touch 100 990", "wait 0.1", "click EXIT");
		Assert.True(Host.quit);
	}
}
