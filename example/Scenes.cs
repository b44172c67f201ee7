// The host's part of the two Unity scenes: the objects that the game's scripts find by tag, built in code.
using System;
using UnityEngine;

/// <summary>
/// Build methods only create objects. Frame calls each script's Awake and Start on the next frame,
/// so every field set here is in place before a script reads it.
/// </summary>
public static class Scenes
{
	// Registers MenuScene and GameScene with the engine; lite builds the lite version, with its ads.
	public static void Register(bool lite)
	{
		Engine.RegisterScene("MenuScene", BuildMenu);
		// The lambda keeps the lite flag, so each later load of GameScene rebuilds it with the
		// same choice of version.
		Engine.RegisterScene("GameScene", () => BuildGame(lite));
	}

	/// <summary>
	/// The name doubles as the tag so scripts can find the object with FindGameObjectWithTag. The
	/// constructor puts it in the scene at once.
	/// </summary>
	static GameObject Make(string tag)
	{
		GameObject go = new GameObject(tag);
		go.tag = tag;
		return go;
	}

	/// <summary>
	/// Each call returns a fresh skin, so changing one style, as the own-row box below does,
	/// changes only that skin.
	/// </summary>
	static GUISkin Skin() { return new GUISkin(); }

	static HSController HighScores(GameObject go)
	{
		HSController hsc = go.AddComponent<HSController>();
		// If HISCORE_URL is not set, posts go to a server on the local machine at port 8080.
		hsc.url = Environment.GetEnvironmentVariable("HISCORE_URL") ?? "http://localhost:8080/";
		return hsc;
	}

	static void BuildMenu()
	{
		Make("MainCamera").AddComponent<AudioSource>();
		Make("lang_manager").AddComponent<LangManager>();
		HighScores(Make("his"));
		Menu menu = new GameObject("menu").AddComponent<Menu>();
		menu.GSkin = Skin();
		menu.GSkinItemHS = Skin();
		menu.GSkinItemHSCur = Skin();
		// GUI lists a box with no text only when its style has a name, so an empty box drawn with
		// this skin prints as "(own row)".
		menu.GSkinItemHSCur.box.name = "own row";
		menu.GSkinItemSep = Skin();
		menu.GSkinBtnActive = Skin();
		menu.GSkinItemSepHead = Skin();
		// These have a body but no collider. Physics moves them by their velocity, but they never
		// take part in trigger messages.
		for (int i = 0; i < 2; i++) Make("enemy").AddComponent<Rigidbody2D>();
	}

	/// <summary>
	/// Overlap compares half-sums of sizes. For example, a 0.1 player and a 0.2 block touch once
	/// their centres are closer than 0.15 on both axes.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float w, float h)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		return box;
	}

	static void Wall(string name, float x, float y, float w, float h)
	{
		GameObject wall = new GameObject(name);
		wall.tag = "wall";
		wall.transform.position = new Vector3(x, y, 0);
		Box(wall, w, h);
	}

	// An enemy prefab: the mass makes GenLevel's push of 5 to 9 a speed of 2.5 to 4.5 blocks a second.
	static GameObject Enemy<T>(string name) where T : MonoBehaviour, new()
	{
		// A prefab is not in the scene, so its scripts never run and Physics skips it. Only copies
		// made by Instantiate act.
		GameObject enemy = Engine.Prefab(name);
		enemy.tag = "enemy";
		enemy.AddComponent<T>();
		// With AddForce, a push of 5 gives 5 / 0.2 × 0.02 = 0.5 units a second, which is 2.5 of
		// the 0.2-wide water blocks.
		enemy.AddComponent<Rigidbody2D>().mass = 0.2f;
		Box(enemy, 0.1f, 0.1f);
		return enemy;
	}

	static void BuildGame(bool lite)
	{
		GameObject cam = Make("MainCamera");
		cam.AddComponent<AudioSource>();
		cam.AddComponent<Animator>();
		cam.AddComponent<Camera>();

		GameObject player = Make("player");
		PlayerControll pc = player.AddComponent<PlayerControll>();
		pc.AudioLooserClip = new AudioClip { name = "looser" };
		pc.AudioCalcFillClip = new AudioClip { name = "calc_fill" };
		player.AddComponent<Rigidbody2D>();
		Box(player, 0.1f, 0.1f);
		player.AddComponent<AudioSource>();
		player.AddComponent<Animator>();
		// Overlap ignores z. The distance of 0.2 to the top wall at y 5.1 is not under (0.1 + 0.2)
		// / 2 = 0.15, so the player starts just clear of it.
		player.transform.position = new Vector3(0.1f, 4.9f, -5);

		GameObject pole = Make("pole");
		GenLevel gen = pole.AddComponent<GenLevel>();
		// In this scene the high-score component shares the pole object, while the menu keeps it
		// on its own object tagged his.
		HighScores(pole);
		pole.AddComponent<SpriteRenderer>();
		gen.GSkin = Skin();
		gen.GSkinGameLabel = Skin();
		gen.isLiteVersion = lite;
		// The block has no body, so it never gets trigger messages itself. Only bodies that
		// overlap it do.
		GameObject block = Engine.Prefab("blockWater");
		block.AddComponent<WaterBlock>();
		block.AddComponent<SpriteRenderer>();
		Box(block, 0.2f, 0.2f);
		gen.blockWater = block;
		gen.earthEnemy = Enemy<EarthEnemy>("earthEnemy");
		gen.waterEnemy = Enemy<WaterEnemy>("waterEnemy");

		Make("notify").AddComponent<Animator>();
		Make("pause").AddComponent<SpriteRenderer>();
		Make("lang_manager").AddComponent<LangManager>();
		foreach (string sound in new[] { "bonus_goodjob", "bonus_live", "win_level", "game_over" })
			Make(sound).AddComponent<AudioSource>();
		// The four walls enclose x from -3.0 to 3.0 and y from -5.0 to 5.0. They have no body, so
		// only the moving objects that touch them are told.
		Wall("top_wall", 0, 5.1f, 6.4f, 0.2f);
		Wall("right_wall", 3.1f, 0, 0.2f, 10.4f);
		Wall("bottom_wall", 0, -5.1f, 6.4f, 0.2f);
		Wall("left_wall", -3.1f, 0, 0.2f, 10.4f);
		// The ad object exists only in the lite build.
		if (lite) Make("admob").AddComponent<AdMobControll>();
	}
}
