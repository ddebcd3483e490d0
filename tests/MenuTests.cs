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
		Assert.Equal(0, Time.timeScale);
		Game.Run("click GOOO!!!", "wait 2");
		var screen = Game.Screen();
		Assert.Equal(1, Time.timeScale);
		Assert.Contains(screen, l => l.StartsWith("hud text \"000000\""));
		Assert.Contains(screen, l => l.StartsWith("hud text \"01\""));
		Assert.Contains("sound game_music", screen);
	}
}
