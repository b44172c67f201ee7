/*
 * Plays the game scene through Game's helpers and checks the field, enemies, HUD lines, lives and
 * saved keys, plus the sound and ad messages printed after each move. Game.Start resets the saved
 * keys and the random seed before each test; a test that continues a saved game sets the keys
 * first, then runs a frame so the menu offers Continue.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// After a lost life or a new level, the tests expect this at the start position (0.1, 4.9,
	/// -5).
	/// </summary>
	static Vector3 PlayerAt { get { return GameObject.FindGameObjectWithTag("player").transform.position; } }

	[Fact]
	public void LevelStartsWithTheFieldEnemiesAndHudAndEnemiesMoveAfterTheAnimation()
	{
		Game.Start();
		Game.Click("New game");
		// Click ran the frame that switches to GameScene, and this extra frame builds the level.
		// Of the 30 × 50 field, 26 × 46 = 1 196 blocks are water and 1 500 − 1 196 = 304 are
		// earth.
		Engine.Frame();
		Assert.Equal(26 * 46, Game.Count("water"));
		Assert.Equal(30 * 50 - 26 * 46, Game.Count("earth"));
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		Assert.Equal(2, enemies.Length);
		Assert.Equal(new[] { "Target: 0 / 70%", "Level: 1", "Lives: 15", "Score: 0" }, Game.Screen);
		// Play waits 4.1 s for the start animation, so the enemies must stand still at 3.9 s and
		// move 0.2 s later.
		Game.Wait(3.9f);
		Assert.All(enemies, e => Assert.Equal(Vector2.zero, e.rigidbody2D.velocity));
		Game.Wait(0.2f);
		Assert.All(enemies, e => Assert.NotEqual(Vector2.zero, e.rigidbody2D.velocity));
		Assert.Equal(TypeStateGame.Game, Game.Find<GenLevel>("pole").stateGame);
	}

	[Fact]
	public void LevelsPastAHundredAreRandom()
	{
		Game.Start();
		PlayerPrefs.SetInt("GameLevel", 101);
		PlayerPrefs.SetInt("GameLives", 3);
		Engine.Frame();
		GenLevel gen = Game.Play("Continue");
		// Past level 100, the target and enemy counts are random, so only their ranges are
		// checked.
		Assert.InRange(gen.lvlPrcnt, 70, 85);
		Assert.InRange(gen.countEEnemy, 5, 10);
		Assert.InRange(gen.countWEnemy, 10, 20);
		Assert.Equal(gen.countEEnemy + gen.countWEnemy, Game.Count("enemy"));
		Assert.Contains("Level: 101", Game.Screen);
	}

	[Fact]
	public void CuttingAcrossTheSeaFillsTheRegionWithoutAWaterEnemy()
	{
		Game.Start();
		GenLevel gen = Game.Play();
		// One second down leaves 19 path blocks on the sea. The further 1.6 s reach the bottom
		// earth, and 598 of the 1 196 water blocks stay water, which is 50%.
		Game.Steer(KeyCode.DownArrow, 1);
		Assert.Equal(19, Game.Count("path"));
		string sounds = Game.Output(() => Game.Wait(1.6f));
		Assert.Contains("player: audio calc_fill play", sounds);
		Assert.Equal(0, Game.Count("path"));
		Assert.Equal(598, Game.Count("water"));
		GameObject waterEnemy = Game.Enemy<WaterEnemy>();
		// The water enemy's side is still water, so the side that filled is the other one.
		Assert.True(gen.IsWaterBlockByPos(waterEnemy.transform.position, true, true));
		// The 46 path blocks count once, with the first region met (the water enemy's): 50, then the 552 filled blocks: 1 062.
		Assert.Equal(new[] { "Target: 50 / 70%", "Level: 1", "Lives: 15", "Score: 1 112" }, Game.Screen);
		Assert.Equal(1112, PlayerPrefs.GetInt("HiScore1"));
	}

	[Fact]
	public void EveryTenThousandPointsBringALife()
	{
		Game.Start();
		GenLevel gen = Game.Play();
		// 9 000 plus the cut's 1 112 makes 10 112, which passes 10 000, so the lives go from 15 to
		// 16.
		gen.curScore = 9000;
		Assert.Contains("bonus_live: audio play", Game.Output(Game.Cut));
		Assert.Equal(16, gen.lives);
	}

	[Fact]
	public void EnemiesStayOnTheirGround()
	{
		Game.Start();
		GenLevel gen = Game.Play();
		Game.Wait(30);
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
		{
			Vector3 at = enemy.transform.position;
			Assert.InRange(at.x, -3, 3);
			Assert.InRange(at.y, -5, 5);
			Assert.Equal(enemy.GetComponent(typeof(WaterEnemy)) != null, gen.IsWaterBlockByPos(at, true, true));
		}
	}

	[Fact]
	public void AnEnemyTouchingThePlayerCostsALifeAndThePathAndStartsAgainAtTheTop()
	{
		Game.Start();
		GenLevel gen = Game.Play();
		// Half a second down puts the player on the sea with a path behind. The enemy costs one
		// life, which is saved at once, and the path is removed without filling.
		Game.Steer(KeyCode.DownArrow, 0.5f);
		Game.EnemyOnPlayer();
		Assert.Equal(14, gen.lives);
		Assert.Equal(14, PlayerPrefs.GetInt("GameLives"));
		Assert.Equal(0, Game.Count("path"));
		Assert.Equal(26 * 46, Game.Count("water"));
		Assert.Equal(new Vector3(0.1f, 4.9f, -5), PlayerAt);
	}

	[Fact]
	public void AWaterEnemyTouchingThePathCostsALife()
	{
		Game.Start();
		GenLevel gen = Game.Play();
		Game.Steer(KeyCode.DownArrow, 1);
		GameObject waterEnemy = Game.Enemy<WaterEnemy>();
		waterEnemy.transform.position = GameObject.FindGameObjectWithTag("path").transform.position;
		Engine.Frame();
		Assert.Equal(14, gen.lives);
		Assert.Equal(new Vector3(0.1f, 4.9f, -5), PlayerAt);
	}

	[Fact]
	public void CrossingTheOwnPathCostsALife()
	{
		Game.Start();
		GenLevel gen = Game.Play();
		Game.Steer(KeyCode.DownArrow, 1);
		// The left leg runs back into the earlier path.
		Game.Steer(KeyCode.RightArrow, 0.4f);
		Game.Steer(KeyCode.UpArrow, 0.5f);
		Game.Steer(KeyCode.LeftArrow, 0.5f);
		Assert.Equal(14, gen.lives);
		Assert.Equal(0, Game.Count("path"));
	}

	[Fact]
	public void ReachingTheTargetClearsTheLevelSavesAndStartsTheNext()
	{
		Game.Start();
		GenLevel gen = Game.Play();
		// With a 40% target, the cut's 50% clears the level. The saved keys then hold level 2, 16
		// lives and the score 1 112.
		gen.lvlPrcnt = 40;
		string output = Game.Output(() => { Game.Cut(); Game.Wait(2); });
		Assert.Contains("notify: animation level_cleared", output);
		Assert.DoesNotContain("interstitial", output);
		Assert.Equal(new[] { 2, 16, 1112 }, new[] { PlayerPrefs.GetInt("GameLevel"), PlayerPrefs.GetInt("GameLives"), PlayerPrefs.GetInt("CurScore1") });
		Assert.Equal(2, gen.curLevel);
		Assert.Equal(70, gen.lvlPrcnt);
		Assert.Equal(26 * 46, Game.Count("water"));
		Assert.Equal(1 + 2, Game.Count("enemy"));
		Assert.Equal(new Vector3(0.1f, 4.9f, -5), PlayerAt);
	}

	[Theory]
	[InlineData(4, true)]
	[InlineData(3, false)]
	public void TheLiteVersionShowsAnAdAfterEveryFourthLevel(int level, bool ad)
	{
		Game.Start(lite: true);
		PlayerPrefs.SetInt("GameLevel", level);
		PlayerPrefs.SetInt("GameLives", 5);
		Engine.Frame();
		GenLevel gen = Game.Play("Continue");
		// A 1% target lets one cut clear the level. Only clearing level 4 prints the ad message,
		// and both cases advance one level.
		gen.lvlPrcnt = 1;
		string output = Game.Output(() => { Game.Cut(); Game.Wait(2); });
		Assert.Equal(ad, output.Contains("AdMob: interstitial ad shown"));
		Assert.Equal(level + 1, gen.curLevel);
	}

	[Fact]
	public void PauseStopsTheGameAndItsMenuSwitchesLanguageAndExits()
	{
		Game.Start();
		Game.Play();
		Game.Key(KeyCode.Escape);
		// With the time scale at 0, the enemy stays put. Skip(4) drops the four HUD lines that
		// come before the pause menu.
		Assert.Equal(0, Time.timeScale);
		Vector3 at = GameObject.FindGameObjectWithTag("enemy").transform.position;
		Game.Wait(1);
		Assert.Equal(at, GameObject.FindGameObjectWithTag("enemy").transform.position);
		Assert.Equal(new[] { "[Resume]", "[Options]", "[Exit to menu]" }, Game.Screen.Skip(4));
		Game.Click("Options");
		Game.Click("Language: English");
		Game.Click("Russian");
		// The switch redraws the HUD and the buttons in Russian at once, so the later clicks use
		// the Russian texts.
		Assert.Equal(new[] { "Цель: 0 / 70%", "Уровень: 1", "Жизни: 15", "Очки: 0", "[Язык: Русский]", "[Музыка: вкл]", "[Звук: вкл]", "[Назад]" }, Game.Screen);
		Game.Click("Звук: вкл");
		Assert.Equal(0, PlayerPrefs.GetInt("AudioOn"));
		Game.Click("Назад");
		Game.Click("Продолжить");
		Assert.Equal(1, Time.timeScale);
		Game.Key(KeyCode.Menu);
		Game.Click("Выйти в меню");
		Assert.Equal("MenuScene", Engine.sceneName);
	}
}
