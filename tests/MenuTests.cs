/*
 * Checks the main menu's screens and the saved keys it reads and writes. It also runs the example
 * program as a separate process to check quitting and a restart.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MainScreenShowsHiScoreAndNewGameStartsLevelOne()
	{
		Game.Start();
		PlayerPrefs.SetInt("HiScore1", 12345);
		PlayerPrefs.SetInt("HiLevel1", 3);
		Game.Load("MenuScene");
		// The best score shows its digits grouped by spaces, so 12345 appears as 12 345.
		Assert.Equal(new[] { "Hi-score: 12 345   Level: 3", "Difficulty: Easy", "[New game]", "[Options]", "[High scores]", "[Quit]", "[Help]" }, Game.Screen);
		PlayerPrefs.SetInt("GameLevel", 4);
		Game.Click("New game");
		Assert.Equal("GameScene", Engine.sceneName);
		// New game clears the saved level before the scene loads, and the first frame there starts
		// level 1.
		Assert.Equal(0, PlayerPrefs.GetInt("GameLevel"));
		Engine.Frame();
		Assert.Equal(1, Game.Find<GenLevel>("pole").curLevel);
	}

	[Fact]
	public void ContinueOnlyWithASavedGameAndResumesIt()
	{
		Game.Start();
		Assert.DoesNotContain("[Continue]", Game.Screen);
		PlayerPrefs.SetInt("GameLevel", 3);
		PlayerPrefs.SetInt("GameLives", 7);
		PlayerPrefs.SetInt("GameDiff", 2);
		PlayerPrefs.SetInt("CurScore2", 4321);
		// This frame redraws the menu from the keys just set, so Continue appears. Clicking it
		// restores the level, the lives, the difficulty and that difficulty's score.
		Engine.Frame();
		Game.Click("Continue");
		Engine.Frame();
		GenLevel gen = Game.Find<GenLevel>("pole");
		Assert.Equal(new[] { 3, 7, 2, 4321 }, new[] { gen.curLevel, gen.lives, gen.difficulty, gen.curScore });
	}

	[Fact]
	public void OptionsCycleDifficultyAndSwitchLanguageMusicAndSound()
	{
		Game.Start();
		PlayerPrefs.SetInt("HiScore2", 2000);
		Game.Click("Options");
		// The difficulty cycles Easy, Normal, Hardcore, then back to Easy. The menu shows the best
		// score of the difficulty shown, so Normal shows HiScore2's 2 000.
		Game.Click("Difficulty: Easy");
		Assert.Contains("Hi-score: 2 000   Level: 0", Game.Screen);
		Game.Click("Difficulty: Normal");
		Game.Click("Difficulty: Hardcore");
		Assert.Contains("[Difficulty: Easy]", Game.Screen);
		Assert.Equal(1, PlayerPrefs.GetInt("Difficulty"));

		Game.Click("Language: English");
		Game.Click("Russian");
		Assert.Equal(new[] { "Рекорд: 0   Уровень: 0", "Сложность: Лёгкая", "[Сложность: Лёгкая]", "[Язык: Русский]", "[Музыка: вкл]", "[Звук: вкл]", "[Назад]" }, Game.Screen);
		Assert.Contains("MainCamera: audio stop", Game.Output(() => Game.Click("Музыка: вкл")));
		Assert.Contains("MainCamera: audio play", Game.Output(() => Game.Click("Музыка: выкл")));
		Game.Click("Звук: вкл");
		Assert.Contains("[Звук: выкл]", Game.Screen);
		Assert.Equal(0, PlayerPrefs.GetInt("AudioOn"));
		Game.Click("Назад");
		Assert.Contains("[Новая игра]", Game.Screen);
	}

	[Fact]
	public void HelpShowsTheHelpTextAndBackLeavesIt()
	{
		Game.Start();
		Game.Click("Help");
		Assert.Contains("Escape pauses the game.", Game.Screen[0]);
		Game.Click("Back");
		Assert.Contains("[Help]", Game.Screen);
	}

	// Through the README's start: Quit ends the program and saves, and a new start reads the language back.
	[Fact]
	public void QuitEndsTheExampleAndTheLanguageHoldsOnANewStart()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		// The quit click sets the quit flag, so the loop ends. The output closes with the menu
		// drawn by that frame, and the help command after it is never read.
		string first = Example(dir, "click Options\nclick Language: English\nclick Russian\nclick Назад\nclick Назад\nclick Выход\nclick Помощь\n");
		Assert.EndsWith("[Выход]\n  [Помощь]\n", first);
		Assert.Contains("Рекорд: 0", Example(dir, "quit\n"));
	}

	static string Example(string dir, string commands)
	{
		// Runs in the given directory, so a second call sees what the first one saved. The
		// high-score address is set to the unused port.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Example.dll"))
		{ WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment["HISCORE_URL"] = Game.NoServer;
		using (Process example = Process.Start(start))
		{
			example.StandardInput.Write(commands);
			string output = example.StandardOutput.ReadToEnd();
			example.WaitForExit();
			return output;
		}
	}
}
