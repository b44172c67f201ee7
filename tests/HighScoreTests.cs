using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class HighScoreTests
{
	/// <summary>
	/// Blocks until the shared server answers, and throws on a failing status.
	/// </summary>
	static void Post(string diff, string id, string name, int score, int level)
	{
		using (HttpClient http = new HttpClient())
			http.PostAsync(Game.Server, new FormUrlEncodedContent(new Dictionary<string, string>
				{ { "id", id }, { "name", name }, { "score", score + "" }, { "level", level + "" }, { "diff", diff } })).Result.EnsureSuccessStatusCode();
	}

	[Fact]
	public void TheTableShowsEachTabsRowsRankedWithTheOwnRowBelowHighlighted()
	{
		Post("3", "ann", "Ann", 900, 4);
		// Bob ties Ann at 900 but has the higher level, so he ranks first. The device's 500 comes
		// third, ahead of Cy.
		Post("3", "bob", "Bob", 900, 6);
		Post("3", "cy", "Cy", 100, 9);
		Game.Start(hiscoreUrl: Game.Server);
		PlayerPrefs.SetInt("HiScore3", 500);
		PlayerPrefs.SetInt("HiLevel3", 2);
		Game.Click("High scores");
		// The loading text stays last until the answer comes.
		Assert.Equal("Loading", Game.Screen.Last());
		Game.Loaded();
		Game.Click("Hardcore");
		Game.Loaded();
		// The own row appears inside the table after an (own row) box, and again below the table
		// with its name as a button.
		Assert.Equal(new[] { "[Back]", "[Easy]", "[Normal]", "[Hardcore]", "#", "Name", "Score", "Level",
			"1", "Bob", "900", "6", "2", "Ann", "900", "4", "(own row)", "3", "Player", "500", "2", "4", "Cy", "100", "9",
			"(own row)", "3", "[Player]", "500", "2" }, Game.Screen);
		Assert.Equal(3, PlayerPrefs.GetInt("DiffHiTable"));
	}

	[Fact]
	public void WithNoServerTheTableOpensEmpty()
	{
		Game.Start();
		Game.Click("High scores");
		Game.Loaded();
		Assert.Equal("Level", Game.Screen.Last());
	}

	[Fact]
	public void AnAnswerWithoutTheOwnRowStillShowsTheTable()
	{
		string url = Game.FreeUrl();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		Task.Run(() =>
		{
			HttpListenerContext context = listener.GetContext();
			// The reply starts with an empty line, so no own row is read. Skip(7) drops the four
			// tab buttons and three headers.
			byte[] reply = Encoding.UTF8.GetBytes("\n1\tAnn\t900\t4\n");
			context.Response.OutputStream.Write(reply, 0, reply.Length);
			context.Response.Close();
		});
		Game.Start(hiscoreUrl: url);
		Game.Click("High scores");
		Game.Loaded();
		listener.Stop();
		Assert.Equal(new[] { "Level", "1", "Ann", "900", "4" }, Game.Screen.Skip(7));
	}

	[Fact]
	public void TheOwnNameIsEditedCutAndPosted()
	{
		Game.Start(hiscoreUrl: Game.Server);
		Game.Click("High scores");
		Game.Loaded();
		Game.Click("Player");
		Assert.Contains("Enter your name", Game.Screen);
		Engine.Type("X");
		Game.Click("Back");
		Game.Loaded();
		Assert.Contains("[Player]", Game.Screen);
		Game.Click("Player");
		// Back kept the old name, while OK saves and posts only the first 64 of these 70
		// characters.
		Engine.Type(new string('n', 70));
		Game.Click("OK");
		Game.Loaded();
		Assert.Equal(new string('n', 64), PlayerPrefs.GetString("Name", ""));
		Assert.Contains("[" + new string('n', 64) + "]", Game.Screen);
	}

	[Fact]
	public void GameOverSavesAndPostsTheScoreAndReturnsToTheMenu()
	{
		Game.Start(hiscoreUrl: Game.Server);
		Game.Click("Options");
		// One click moves Easy to Normal, so the scores land under keys ending in 2.
		Game.Click("Difficulty: Easy");
		Game.Click("Back");
		GenLevel gen = Game.Play();
		gen.lives = 1;
		gen.curScore = 7777;
		string output = Game.Output(Game.EnemyOnPlayer);
		Assert.Contains("game_over: audio play", output);
		Assert.Equal(new[] { 7777, 1, 0 }, new[] { PlayerPrefs.GetInt("HiScore2"), PlayerPrefs.GetInt("HiLevel2"), PlayerPrefs.GetInt("GameLevel") });
		// The scene stays for 5.4 s after game over and is the menu 0.2 s later.
		Game.Wait(5.4f);
		Assert.Equal("GameScene", Engine.sceneName);
		Game.Wait(0.2f);
		Assert.Equal("MenuScene", Engine.sceneName);
		Assert.DoesNotContain("[Continue]", Game.Screen);
		Game.Click("High scores");
		Game.Loaded();
		Assert.Contains("7 777", Game.Screen);
	}
}
