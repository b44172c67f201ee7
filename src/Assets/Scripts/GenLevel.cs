/*
 * Runs one play session of a field-claiming game: it builds a grid of water blocks framed by
 * earth, spawns enemies, and tracks score, lives and the share of claimed area from level to
 * level. Awake fills the table of level settings, and Start reads saved progress and difficulty
 * from PlayerPrefs before launching the Level coroutine. Level builds the grid, spawns enemies,
 * plays an intro and then calls StartGame to set the enemies moving. calcFill takes the length of
 * a finished path, flood-fills enemy-free water regions into earth, scores them and starts
 * checkNewLevel, which either clears the field and starts the next Level or only refreshes the
 * percentage. gameOver saves scores, fades the music, zooms the camera through Update and loads
 * the menu, while FindBlockByPos and IsWaterBlockByPos map a world position to a grid block.
 */
using UnityEngine;
using System.Collections;
using System;

using Array = UnityScript.Lang.Array;

[Serializable]
public class GenLevel : MonoBehaviour
{
	// sessions blocks
	public GameObject blockWater;
	/// <summary>
	/// Rebuilt by Level as count_h row Arrays indexed by ir (the y step), each holding count_w
	/// ObjGridWater cells indexed by ic (the x step); clearPole empties it.
	/// </summary>
	public Array gridWater;
	
	// sessions character
	public GameObject earthEnemy;
	public GameObject waterEnemy;
	/// <summary>
	/// Per-axis force StartGame gives each enemy; Start replaces it with 5, 7 or 9 for difficulty
	/// 1, 2 or 3, so this value stays only for other difficulty values.
	/// </summary>
	public float constSpeed = 9.0f;
	
	// sessions game
	public int curLevel = 1;
	/// <summary>
	/// Columns of the grid, border included; with bl_w 0.2 the default 30 spans 6 world units.
	/// </summary>
	public int count_w = 30;
	/// <summary>
	/// Rows of the grid, border included; the default 50 spans 10 world units.
	/// </summary>
	public int count_h = 50;
	/// <summary>
	/// Earth columns on each side; calcFillFind has no bounds check and stops only at non-water
	/// cells, so each side border must be at least one block wide.
	/// </summary>
	public int border_w = 2;
	/// <summary>
	/// Earth rows at top and bottom; like border_w it must be at least 1 for the flood fill to stay
	/// inside the grid.
	/// </summary>
	public int border_h = 2;
	/// <summary>
	/// Block size in world units and the grid step used both by Level's placement and by
	/// centralPosBlock's snapping.
	/// </summary>
	public float bl_w = 0.2f;
	/// <summary>
	/// Claimed share of the interior in whole percent, refreshed by checkNewLevel; the level ends
	/// once it reaches lvlPrcnt.
	/// </summary>
	public int curPrcnt;
	public int lvlPrcnt;
	public int lives = 30;
	public int curScore;
	/// <summary>
	/// How many whole sepScoreLive steps of score have already been turned into lives; calcFill
	/// grants one life for each new step.
	/// </summary>
	protected int curScoreLive = 0;
	/// <summary>
	/// Points per bonus life: crossing 10000, 20000 and so on adds a life each time.
	/// </summary>
	protected int sepScoreLive = 10000;
	/// <summary>
	/// Tolerance in world units when FindBlockByPos compares snapped centres; it must stay well
	/// below bl_w so that only one block can match.
	/// </summary>
	public float koef = 0.01f;
	/// <summary>
	/// Also the suffix of the CurScore, HiScore and HiLevel PlayerPrefs keys, so each difficulty
	/// keeps its own records.
	/// </summary>
	public int difficulty = 1; //1-easy, 2-normal, 3-hard
	
	// sessions levels
	public int countEEnemy;
	public int countWEnemy;
	public Color colorPole = new Color ();
	/// <summary>
	/// Filled by Awake with 100 ObjLevel entries; Level reads entry lvl-1 and falls back to random
	/// settings beyond the end.
	/// </summary>
	public Array arLevel = new Array ();
	/// <summary>
	/// Number of interior (non-border) blocks, the denominator for fill ratios and calcPercent:
	/// (30-2*2)*(50-2*2) = 1196 with defaults.
	/// </summary>
	protected int CountWaterBlock;
	
	/// <summary>
	/// World x of the centre of the outermost column, set in Start: (30/2)*0.2-0.1 = 2.9, so
	/// columns are centred from -2.9 to 2.9.
	/// </summary>
	protected float maxPos_w;
	/// <summary>
	/// Same for rows: (50/2)*0.2-0.1 = 4.9, so rows are centred from -4.9 to 4.9.
	/// </summary>
	protected float maxPos_h;
	
	// elements scene
	protected GameObject Pole;
	protected GameObject mainCamera;
	protected PlayerControll playerControl;
	protected GameObject playerObject;
	protected Animator notifyAnimator;
	protected SpriteRenderer pauseTone;
	protected HSController HSC;
	protected AdMobControll GAd;
	
	// variables adModMob
	public bool isLiteVersion = false;
	/// <summary>
	/// Checked against curLevel in checkNewLevel after a clear, so with 4 the ad follows levels 4,
	/// 8, 12 and so on, and only when isLiteVersion is set.
	/// </summary>
	public int nEveryLevelAdMob = 4; //Каждые сколько уровней показывать рекламу interstetial
	
	// sessions states game
	public TypeStateGame stateGame = TypeStateGame.Stop;
	public TypeStateMenu stateMenu = TypeStateMenu.Menu;
	protected bool isPause = false;
	
	// variable Language Manager
	public LangManager LM;
	
	// variables options/menu
	public bool audioOn = true;
	public bool musicOn = true;
	
	// variable design
	public GUISkin GSkin;
	public GUISkin GSkinGameLabel;
	
	
	// variables music
	bool musicFadeIn = true;
	float musicVolFade = 0f;
	float musicVolCur = 0.0f;
	
	float timerMusic = 0.0f;
	float speedMusic = 1f;
	
	// variables animation object
	private Array arEnemySpeed = new Array();
	/// <summary>
	/// Game-over camera zoom: over timerCamera seconds the orthographic size shrinks from
	/// constSizeCamera by translateVector.z while the camera moves by translateVector's x and y.
	/// </summary>
	float constSizeCamera = 5.3f;
	float speedCamera = 1f;
	float timerCamera = 1f;
	Vector3 translateVector = new Vector3(0,0,0);
	
	
	// Use this for initialization
	public virtual void Awake()
	{
		// Each tagged object must exist in the scene: FindGameObjectWithTag returns null when none
		// is found, and the GetComponent calls that follow would then fail.
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		playerObject = GameObject.FindGameObjectWithTag("player");
		playerControl = (PlayerControll)(playerObject.GetComponent(typeof(PlayerControll)));
		notifyAnimator = (Animator)GameObject.FindGameObjectWithTag("notify").GetComponent(typeof(Animator));
		pauseTone = (SpriteRenderer)GameObject.FindGameObjectWithTag("pause").GetComponent(typeof(SpriteRenderer));
		stateGame = TypeStateGame.Stop;
		LM = (LangManager)GameObject.FindGameObjectWithTag("lang_manager").GetComponent(typeof(LangManager));
		HSC = (HSController)GameObject.FindGameObjectWithTag("pole").GetComponent(typeof(HSController)); //Вынужден подвесить HSC к сцене GameScene, сначала он был к main camera
		
		if (isLiteVersion)
		{
			// The ad controller is looked up only for the lite build; checkNewLevel uses it under
			// the same flag.
			GAd = (AdMobControll)GameObject.FindGameObjectWithTag("admob").GetComponent(typeof(AdMobControll));
		}
		
		// Start fades the music up from this zero, so the track does not begin at full volume.
		mainCamera.audio.volume = 0;
		musicVolCur = mainCamera.audio.volume;
		
		// Seventy hand-set levels in groups that share a field colour; Level reads each entry's
		// countEE, countWE, colPole and targetPrcnt.
		Color color_cur = new Color(0.91f, 0.50f, 0.45f);
		arLevel.push(new ObjLevel(1, 1, 70, color_cur, string.Empty));
		arLevel.push(new ObjLevel(1, 2, 70, color_cur, string.Empty));
		arLevel.push(new ObjLevel(2, 3, 70, color_cur, string.Empty));
		arLevel.push(new ObjLevel(2, 4, 65, color_cur, string.Empty));
		arLevel.push(new ObjLevel(3, 4, 65, color_cur, string.Empty));
		arLevel.push(new ObjLevel(3, 5, 60, color_cur, string.Empty));
		arLevel.push(new ObjLevel(3, 6, 60, color_cur, string.Empty));
		arLevel.push(new ObjLevel(4, 6, 60, color_cur, string.Empty));
		arLevel.push(new ObjLevel(4, 7, 60, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 7, 60, color_cur, string.Empty));
		color_cur = new Color(0.91f, 0.91f, 0.45f);
		arLevel.push(new ObjLevel(2, 4, 70, color_cur, string.Empty));
		arLevel.push(new ObjLevel(2, 5, 70, color_cur, string.Empty));
		arLevel.push(new ObjLevel(2, 6, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(3, 6, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(3, 6, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(4, 6, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 6, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 6, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 7, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(7, 7, 75, color_cur, string.Empty));
		color_cur = new Color(0.33f, 0.91f, 0.45f);
		arLevel.push(new ObjLevel(5, 5, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 7, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 8, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 9, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 10, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 10, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 10, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 11, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 12, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 13, 75, color_cur, string.Empty));
		color_cur = new Color(0.33f, 0.91f, 0.72f);
		arLevel.push(new ObjLevel(5, 10, 85, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 11, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 11, 85, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 12, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 13, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 14, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 14, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 15, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 16, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 17, 75, color_cur, string.Empty));
		color_cur = new Color(0.4f, 0.91f, 0.91f);
		arLevel.push(new ObjLevel(5, 18, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 19, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 20, 70, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 20, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 20, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 21, 70, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 22, 70, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 23, 70, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 23, 68, color_cur, string.Empty));
		color_cur = new Color(0.4f, 0.4f, 0.4f);
		arLevel.push(new ObjLevel(10, 4, 85, color_cur, string.Empty));
		arLevel.push(new ObjLevel(10, 7, 85, color_cur, string.Empty));
		arLevel.push(new ObjLevel(10, 9, 85, color_cur, string.Empty));
		arLevel.push(new ObjLevel(10, 10, 85, color_cur, string.Empty));
		arLevel.push(new ObjLevel(11, 10, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(12, 10, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(13, 11, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(13, 12, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(12, 13, 80, color_cur, string.Empty));
		arLevel.push(new ObjLevel(11, 15, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(10, 18, 75, color_cur, string.Empty));
		color_cur = new Color(0.4f, 0.68f, 0.91f);
		arLevel.push(new ObjLevel(6, 18, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 19, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 20, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 21, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(6, 20, 78, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 21, 78, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 22, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 22, 78, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 23, 75, color_cur, string.Empty));
		arLevel.push(new ObjLevel(5, 24, 75, color_cur, string.Empty));
		
		int i = 0;
		color_cur = new Color(0.64f, 0.4f, 0.91f);
		// Levels 71 to 100 are rolled here on every scene load; i only counts ten entries per
		// loop, and rounding Range(5,10) yields whole numbers from 5 to 10.
		for (i=71;i<=80;i++) arLevel.push(new ObjLevel((int) Mathf.Round(UnityEngine.Random.Range(5.0f, 10.0f)), (int) Mathf.Round(UnityEngine.Random.Range(10.0f, 20.0f)), (int) Mathf.Round(UnityEngine.Random.Range(70.0f, 83.0f)), color_cur, string.Empty));
		color_cur = new Color(0.91f, 0.4f, 0.91f);
		for (i=81;i<=90;i++) arLevel.push(new ObjLevel((int) Mathf.Round(UnityEngine.Random.Range(5.0f, 10.0f)), (int) Mathf.Round(UnityEngine.Random.Range(10.0f, 20.0f)), (int) Mathf.Round(UnityEngine.Random.Range(70.0f, 83.0f)), color_cur, string.Empty));
		color_cur = new Color(0.91f, 0.4f, 0.91f);
		for (i=91;i<=100;i++) arLevel.push(new ObjLevel((int) Mathf.Round(UnityEngine.Random.Range(5.0f, 10.0f)), (int) Mathf.Round(UnityEngine.Random.Range(10.0f, 20.0f)), (int) Mathf.Round(UnityEngine.Random.Range(70.0f, 83.0f)), color_cur, string.Empty));
	}
	
	// Use this for initialization
	public virtual void Start()
	{		
		// The language table must be loaded before OnGUI asks LM for text; the saved choice
		// defaults to 0 when it was never set.
		if (!LM.isLoaded) LM.LoadLanguageXml();
		LM.currentLanguage = (LangType) PlayerPrefs.GetInt("Language", 0);
		
		// Level and the enemy spawns place everything relative to these bounds, so they must be
		// set before the Level coroutine starts below.
		maxPos_w = (count_w/2)*bl_w-(bl_w/2);
		maxPos_h = (count_h/2)*bl_w-(bl_w/2);
		
		// Установка текущего уровня, уровня жизни, уровня сложности
		curLevel = PlayerPrefs.GetInt("GameLevel", 0);
		// checkNewLevel writes the next level number here after a clear and gameOver writes 0, so
		// this branch resumes a cleared run with its saved lives and difficulty.
		if (curLevel > 0) // Если PlayerPrefs.GetInt("GameLevel", 0) > 0, то используем все параметры лаунчера
		{
			lives = PlayerPrefs.GetInt("GameLives", 1);
			difficulty = PlayerPrefs.GetInt("GameDiff", 1);
			switch (difficulty)
			{
				// Lives come from the save, so only the speed is derived here; a difficulty
				// outside 1 to 3 leaves constSpeed as set in the inspector.
				case 1: constSpeed = 5.0f; break; // Easy
				case 2: constSpeed = 7.0f; break; // Normal
				case 3: constSpeed = 9.0f; break; // Hard
			}
		}
		else // Если PlayerPrefs.GetInt("GameLevel", 0) == 0, то отстраиваем уровень сложности и количество жизней и запускаме уровень 1
		{
			// A fresh game starts at level 1, with lives set by the menu's Difficulty choice: 15,
			// 12 or 10.
			curLevel = 1;
			difficulty = PlayerPrefs.GetInt("Difficulty", 1);
			switch (difficulty)
			{
				case 1: constSpeed = 5.0f; lives = 15; break; // Easy
				case 2: constSpeed = 7.0f; lives = 12; break; // Normal
				case 3: constSpeed = 9.0f; lives = 10; break; // Hard
			}
		}
		
		// Music starts at volume 0 and Update raises it to 0.5 over one second, for example 0.3
		// after 0.6 s.
		if (PlayerPrefs.GetInt("MusicOn", 1) > 0) musicOn = true; else musicOn = false;
		if (musicOn)
		{
			musicVolFade = 0.5f;
			musicFadeIn = true;
			timerMusic = 1.0f;
			mainCamera.audio.Play();
		}
		if (PlayerPrefs.GetInt("AudioOn", 1) > 0) audioOn = true; else audioOn = false;
		
		// Time.timeScale persists across scene loads, and the pause menu's exit button loads
		// MenuScene while it is still 0, so it is reset here.
		Time.timeScale = 1;
		isPause = false;
		pauseTone.enabled = false;

		// Runs as a coroutine because Level waits for the intro animation before the enemies move.
		StartCoroutine(Level(curLevel));
	}
	
	// Update is called once per frame
	public virtual void Update()
	{	
		// The zoom runs only after gameOver has set GameOver and reset timerCamera to 1.
		if (stateGame == TypeStateGame.GameOver) 
		{
			// Size falls linearly with elapsed time: with translateVector.z = 5.3-1.5 = 3.8 it
			// goes from 5.3 to about 1.5 by the end.
			if (timerCamera > 0)
			{
				timerCamera -= Time.deltaTime;	
				// Each frame moves by deltaTime times the target offset, so over one second the
				// camera moves by the player's x and y in total.
				mainCamera.transform.Translate(speedCamera*(Time.deltaTime)*translateVector.x, speedCamera*(Time.deltaTime)*translateVector.y, 0);
				((Camera)mainCamera.GetComponent(typeof(Camera))).orthographicSize = constSizeCamera - (speedCamera-timerCamera)*(translateVector.z);
			}
		}
		
		// Обработка звука 
		if (musicOn)
		{
			if (timerMusic > 0)
			{
				timerMusic -= Time.deltaTime;
				// The elapsed fraction is speedMusic minus the remaining timer: fading in from 0
				// to 0.5 with 0.4 s left gives 0 + 0.6*0.5 = 0.3, and the else branch fades down
				// the same way.
				if (musicFadeIn) mainCamera.audio.volume = musicVolCur + (speedMusic-timerMusic)*(musicVolFade - musicVolCur);
					else mainCamera.audio.volume = musicVolCur - (speedMusic-timerMusic)*(musicVolCur - musicVolFade); 
			}
		}
	}

	// Update GUI
	public virtual void OnGUI()
	{
		GUI.skin = GSkin;
		// Font sizes scale with screen height every frame; for example, 4% of a 720-pixel screen
		// gives 28-pixel buttons.
		GUI.skin.button.fontSize = (int) (0.04f*Screen.height);
		GSkinGameLabel.label.fontSize = (int) (0.035f*Screen.height);
		
		// Screen.width/3 is integer division before the 1.2 factor: width 800 gives 266*1.2 =
		// 319.2 as the button width, and y, a twelfth of the height, spaces the rows.
		float x = Screen.width/3*1.2f;
		int y = Screen.height/12;
		
		// выбор языка меню определяет текущий язык объекта LM
		string str = string.Empty;
		// str is the display name of the current language, shown on the Options panel's language
		// button.
		switch (LM.currentLanguage) 
		{
			case LangType.en: str = LM.Text("languages", "english"); break;
			case LangType.ru: str = LM.Text("languages", "russian"); break;
			case LangType.de: str = LM.Text("languages", "deutch"); break;
		}
		
		int blX = Screen.width/16;
		// The HUD runs along the top edge in slots a sixteenth of the screen wide; formatThousand
		// groups the numbers with spaces.
		GUI.Label(new Rect(Screen.width/2+blX*2.5f, 0, blX*4, 24), LM.Text("game","target")+": "+curPrcnt+" / "+lvlPrcnt+"%", GSkinGameLabel.label);
		GUI.Label(new Rect(Screen.width/2+blX*0, 0, blX*3, 24), LM.Text("game","level")+": "+formatThousand(curLevel + "", " "), GSkinGameLabel.label);
		GUI.Label(new Rect(Screen.width/2-blX*6.5f, 0, blX*4, 24), LM.Text("game","lives")+": "+formatThousand(lives + "", " "), GSkinGameLabel.label);
		GUI.Label(new Rect(Screen.width/2-blX*4, 0, blX*4, 24), LM.Text("game","score")+": "+formatThousand(curScore + "", " "), GSkinGameLabel.label);
		
		// Объекты экрана Game Menu
		if (isPause)
		{
			// The menu is drawn only while paused; stateMenu switches between three panels, and
			// Pause resets it to Menu.
			if (stateMenu == TypeStateMenu.Menu)
			{
				GUI.Box (new Rect (Screen.width / 2 - x, Screen.height / 2 - y*3, x*2, y*6.5f), string.Empty);
				if (GUI.Button(new Rect(Screen.width/2-x/2, Screen.height/2-y*2.5f, x, y), LM.Text("game_menu","resume"))) Pause();
				if (GUI.Button(new Rect(Screen.width/2-x/2, Screen.height/2-y*1.0f, x, y), LM.Text("menu","options"))) stateMenu = TypeStateMenu.Options;
				if (GUI.Button(new Rect(Screen.width/2-x/2, Screen.height/2+y*2, x, y), LM.Text("game_menu","exit_to_menu"))) Application.LoadLevel("MenuScene");
			}
			else if (stateMenu == TypeStateMenu.Options)
			{
				GUI.Box (new Rect (Screen.width / 2 - x, Screen.height / 2 - y*3, x*2, y*6.5f), string.Empty);
				if (GUI.Button(new Rect(Screen.width/2-x/2, Screen.height/2-y*2.5f, x, y), LM.Text("menu","language")+": "+str)) stateMenu = TypeStateMenu.Languages;
				if (musicOn) 
				{
					// These toggles only flip the flag and save the preference; Pause applies
					// musicOn to the audio source on resume, and Update fades only while musicOn
					// is set.
					if (GUI.Button(new Rect(Screen.width/2-x/2, Screen.height/2-y*1.0f, x*7/15 , y), LM.Text("menu","music_on"))) 
					{
						musicOn = false;
						PlayerPrefs.SetInt("MusicOn", 0);
						PlayerPrefs.Save();
					}
				}
				else
				{
					if (GUI.Button(new Rect(Screen.width/2-x/2, Screen.height/2-y*1.0f, x*7/15, y), LM.Text("menu","music_off")))
					{
						musicOn = true;
						PlayerPrefs.SetInt("MusicOn", 1);
						PlayerPrefs.Save();
					}
				}
				if (audioOn)
				{
					if (GUI.Button(new Rect(Screen.width/2-x/2+x*8/15, Screen.height/2-y*1.0f, x*7/15, y), LM.Text("menu","audio_on")))
					{
						audioOn = false;
						PlayerPrefs.SetInt("AudioOn", 0);
						PlayerPrefs.Save();
					}
				}
				else
				{
					if (GUI.Button(new Rect(Screen.width/2-x/2+x*8/15, Screen.height/2-y*1.0f, x*7/15, y), LM.Text("menu","audio_off"))) 
					{
						audioOn = true;
						PlayerPrefs.SetInt("AudioOn", 1);
						PlayerPrefs.Save();
					}
				}
				if (GUI.Button(new Rect(Screen.width/2-x/2, Screen.height/2+y*2, x, y), LM.Text("menu","back"))) stateMenu = TypeStateMenu.Menu;
			}
			else if (stateMenu == TypeStateMenu.Languages)
			{
				GUI.Box (new Rect (Screen.width / 2 - x, Screen.height / 2 - y*3, x*2, y*6.5f), string.Empty);
				if (GUI.Button(new Rect(Screen.width/2-x/2, Screen.height/2-y*2.5f, x, y), LM.Text("languages","english")))
				{
					LM.currentLanguage = LangType.en;
					PlayerPrefs.SetInt("Language", (int) LM.currentLanguage);
					stateMenu = TypeStateMenu.Options;	
				}
				if (GUI.Button(new Rect(Screen.width/2-x/2, Screen.height/2-y*1.0f, x, y), LM.Text("languages","russian"))) 
				{
					LM.currentLanguage = LangType.ru;
					PlayerPrefs.SetInt("Language", (int) LM.currentLanguage);
					stateMenu = TypeStateMenu.Options;
				}
				if (GUI.Button(new Rect(Screen.width/2-x/2, Screen.height/2+y*2, x, y), LM.Text("menu","back")))
				{
					stateMenu = TypeStateMenu.Options;
				}
			}
		}
	}

	public virtual void StartGame ()
	{
		// Пускаем в игру врагов, разогнав их хаотически по полю с постоянной скоростью, включаем collider у врагов
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		foreach (GameObject enemy in enemies)
		{
			// Each test is roughly a coin flip, so the four diagonals come out about 1/2, 1/4, 1/8
			// and 1/8 of the time, with the same constSpeed force on both axes.
			if (UnityEngine.Random.Range(-1.0f, 1.0f) < 0) enemy.rigidbody2D.AddForce(new Vector2(constSpeed, constSpeed));
			else if (UnityEngine.Random.Range(-1.0f, 1.0f) < 0) enemy.rigidbody2D.AddForce(new Vector2(-constSpeed,constSpeed));
			else if (UnityEngine.Random.Range(-1.0f, 1.0f) < 0) enemy.rigidbody2D.AddForce(new Vector2(constSpeed,-constSpeed));
			else enemy.rigidbody2D.AddForce(new Vector2(-constSpeed,-constSpeed));
			// Colliders were switched off at spawn in Level, so enemies collide only from this
			// point on.
			enemy.collider2D.enabled = true;
		}
	}
	
	public virtual IEnumerator Level(int lvl)
	{
		playerControl.resetPlayer();
		// Level 1 starts the score from zero; later levels reload the score that checkNewLevel
		// saved for this difficulty.
		if (lvl == 1) 
		{ 
			curScore = 0; 
			curScoreLive = 0; 
		} 
		else 
		{ 
			curScore = PlayerPrefs.GetInt("CurScore" + difficulty, 0);
			// Recomputes the lives already granted so the next bonus comes at the next multiple:
			// 23456/10000 = 2, so a life is due at 30000.
			curScoreLive = curScore / sepScoreLive; 
		}
		
		// arLevel is zero-based, so level 1 reads entry 0; past entry 100, each level is rolled at
		// random.
		if (lvl <= arLevel.length)
		{
			// установка характеристик уровня из массива объявленных уровней
			countEEnemy = ((ObjLevel)arLevel[lvl-1]).countEE;
			countWEnemy = ((ObjLevel)arLevel[lvl-1]).countWE;
			colorPole = ((ObjLevel)arLevel[lvl-1]).colPole;
			lvlPrcnt = ((ObjLevel)arLevel[lvl-1]).targetPrcnt;	
		}
		else
		{
			// установка характеристик уровня "рандомно"	
			countEEnemy = (int)Mathf.Round(UnityEngine.Random.Range(5.0f, 10.0f));
			countWEnemy = (int)Mathf.Round(UnityEngine.Random.Range(10.0f, 20.0f));
			colorPole = new Color(UnityEngine.Random.Range(0.0f, 1.0f),UnityEngine.Random.Range(0.0f, 1.0f),UnityEngine.Random.Range(0.0f, 1.0f));
			lvlPrcnt = (int)Mathf.Round(UnityEngine.Random.Range(70.0f, 85.0f));
		}
		
		((SpriteRenderer)GameObject.FindGameObjectWithTag("pole").GetComponent(typeof(SpriteRenderer))).color = colorPole;
		
		curPrcnt = 0;
		// Only interior blocks count toward the fill: (30-4)*(50-4) = 1196 with default sizes.
		CountWaterBlock = (count_w-border_w*2)*(count_h-border_h*2);
		
		// Создание, инициализацая и включение блоков воды
		gridWater = new Array();
		// Every cell gets a block object, borders included, so FindBlockByPos and clearPole can
		// index the full count_h by count_w grid.
		for (int ir = 0; ir < count_h; ir++)
		{
			gridWater.push(new Array());
			for (int ic = 0; ic < count_w; ic++)
			{
				// Column ic and row ir map to x = -maxPos_w + 0.2*ic and y = -maxPos_h + 0.2*ir,
				// so cell (0,0) sits at (-2.9, -4.9) with default sizes.
				GameObject bl = (GameObject)Instantiate(blockWater, 
					new Vector3(-maxPos_w + (bl_w*ic), -maxPos_h + (bl_w*ir), 0), 
					transform.rotation);
				((WaterBlock)bl.GetComponent(typeof(WaterBlock))).overEnemy = false;
				((WaterBlock)bl.GetComponent(typeof(WaterBlock))).pos = bl.transform.position;
			
				// Border cells become earth with a hidden sprite; the tag and isWater are set
				// together because the flood fill reads the tag and calcPercent reads isWater.
				if (ir < border_h || ir > count_h-border_h-1 || ic < border_w || ic > count_w-border_w-1)
				{
					// Закрашиваем блок "земля"	; при условии, что по краям по linesAroundEarth отнимается от сетки вобщем игрового поля	
					bl.tag = "earth";
					((SpriteRenderer)bl.GetComponent(typeof(SpriteRenderer))).enabled = false;
					((WaterBlock)bl.GetComponent(typeof(WaterBlock))).isWater = false;
				}
				else
				{
					// Закрашиваем блок "вода"
					bl.tag = "water";
					((WaterBlock)bl.GetComponent(typeof(WaterBlock))).isWater = true;
				}
				((Array)gridWater[ir]).push(new ObjGridWater(bl));
			}
		}
		
		// Создание, таймера по линии земли, и включение врагов "земля"
		for (int ie = 0; ie < countEEnemy; ie++)
		{
			// Rejection sampling: a position is redrawn until one lies far enough from the player.
			bool chkEE = false;
			Vector3 vec = Vector3.zero;
			while (!chkEE)
			{
				float rand_x; // Координата X объекта На линии земли 
				float rand_y; // Координата Y объекта На линии земли
				// Half the time the point is picked in the top or bottom border band, otherwise in
				// the left or right band.
				if (UnityEngine.Random.Range(-1.0f, 1.0f) < 0) 
				{
					rand_x = UnityEngine.Random.Range(-maxPos_w+0.001f, maxPos_w-0.001f);
					rand_y = UnityEngine.Random.Range(0.001f, bl_w*border_h-0.001f);
					// The band starts at the inner edge of the border: (50/2-2)*0.2 = 4.6, so y
					// falls between 4.601 and 4.999 before the sign flip, inside rows 48 and 49.
					rand_y = (count_h/2-border_h)*bl_w+rand_y;
					if (UnityEngine.Random.Range(-1.0f, 1.0f) < 0) rand_y = -rand_y;
				}
				else 
				{
					rand_y = UnityEngine.Random.Range(-maxPos_h+0.001f, maxPos_h-0.001f);
					rand_x = UnityEngine.Random.Range(0.001f, bl_w*border_w-0.001f);
					rand_x = (count_w/2-border_w)*bl_w+rand_x;
					if (UnityEngine.Random.Range(-1.0f, 1.0f) < 0) rand_x = -rand_x;
				}
				// нельзя ставить врагов {"земля"} ближе 0.5 юнитов к игроку
				vec = centralPosBlock(new Vector3(rand_x,rand_y,earthEnemy.transform.position.z));
				// Accepted when at least 0.5 away from the player on either axis, so only the 1 by
				// 1 square around the player is excluded.
				if ((Mathf.Abs(vec.x - playerControl.posPlayer.x) >= 0.5f) || (Mathf.Abs(vec.y - playerControl.posPlayer.y) >= 0.5f))
				{
					chkEE = true;
				}
			}
			GameObject ee = (GameObject)Instantiate(earthEnemy,
													vec,
													Quaternion.identity); 
													
			ee.collider2D.enabled = false; // Отключаем врагу возможность сталкиваться с объектами
		}
		
		// Создание врагов {"вода"}
		for (int ie = 0; ie < countWEnemy; ie++)
		{
			float rand_x; // Координата X объекта На линии земли 
			float rand_y; // Координата Y объекта На линии земли
			// Water enemies are drawn across the interior span, about ±(30/2-2)*0.2 = ±2.6 in x
			// and ±4.6 in y, then snapped to a block centre.
			rand_x = UnityEngine.Random.Range((count_w/2-border_w)*bl_w*(-1)-0.001f, (count_w/2-border_w)*bl_w-0.001f);
			rand_y = UnityEngine.Random.Range((count_h/2-border_h)*bl_w*(-1)-0.001f, (count_h/2-border_h)*bl_w-0.001f);
			Vector3 vec = centralPosBlock(new Vector3(rand_x,rand_y,waterEnemy.transform.position.z));
			GameObject we = (GameObject)Instantiate(waterEnemy, 
													vec, 
													Quaternion.identity); 
													
			we.collider2D.enabled = false; // Отключаем врагу возможность сталкиваться с объектами
		}
		
		// Анимация появления объектов
		stateGame = TypeStateGame.Wait;
		// During the four-second Wait intro, the notify and camera animations play while enemies
		// stay still with their colliders off.
		notifyAnimator.Play("wait_start");
		((Animator)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Animator))).enabled = true;
		((Animator)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Animator))).Play("cam_start_game");
		yield return new WaitForSeconds(4);
		((Animator)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Animator))).enabled = false;
		
		// The Game state and enemy motion begin only after the intro finishes.
		stateGame = TypeStateGame.Game;
		StartGame();
	}
	
	/// <summary>
	/// countPathBlock is the number of blocks in the path just closed; it is added to the first
	/// region scored and then set to zero.
	/// </summary>
	public virtual void calcFill (int countPathBlock)
	{
		// Every interior cell can seed a region; cells already gathered have calc set, so each
		// region is visited once per call.
		Array ar = new Array();
		for (int ir = border_h; ir < count_h - border_h; ir++)
		{
			for (int ic = border_w; ic < count_w - border_w; ic++)
			{ 
				// Первый совпавший блок (проверка по условию: вода, непроверен), удовлетворяющий условиям, запускает добавление в массив все смежных блоков
				// удовлетворяющих условиям . Вызов функции calcFillFind
				ObjGridWater gr = (gridWater[ir] as Array)[ic] as ObjGridWater;
				if (gr.block.tag == "water" && !gr.calc)
				{
					ar.Clear();
					ar = calcFillFind(ar, ir, ic);
					bool isOverEnemy = false;
					// A region stays water if any of its blocks reports overEnemy.
					for (int i = 0; (i < ar.length) && !isOverEnemy; i++)
						if (((WaterBlock)((ar[i] as ObjGridWater).block.GetComponent(typeof(WaterBlock)))).overEnemy) isOverEnemy = true;
					
					float cur_fill = 0;
					if (!isOverEnemy) 
					{ 
						// Враги не попали в массив, значит уничтожаем его
						cur_fill = (float)(ar.length+countPathBlock)/(float)CountWaterBlock; 
						// Big captures score more than in proportion to their size: n = ar.length
						// + countPathBlock, fill = n/1196, points = round(n*(2*fill+1)); 120
						// blocks give fill 0.1 and 144 points.
						curScore += (int)Mathf.Round((float)(ar.length+countPathBlock)*((cur_fill) * 2.0f + 1.0f));
						// Notifications depend on this single capture's share of the interior,
						// with thresholds of 30%, 45% and 60%, and a bonus sound plays from 30%
						// up.
						if (cur_fill >= 0.6f) notifyAnimator.Play("good_job_70");
						else if (cur_fill >= 0.45f) notifyAnimator.Play("good_job_50");
						else if (cur_fill >= 0.3f) notifyAnimator.Play("good_job_30");
						if (cur_fill >= 0.3f && audioOn) GameObject.FindGameObjectWithTag("bonus_goodjob").audio.Play(); // Воспроизведение звука при достижении заполнения в 3o%+
						
						for (int i = 0; i < ar.length; i++)
						{
							// Уничтожаем блоки-воды из массива, тем самым создаем блоки-земли
							((SpriteRenderer)((ar[i] as ObjGridWater).block.GetComponent(typeof(SpriteRenderer)))).enabled = false;
							(ar[i] as ObjGridWater).block.tag = "earth";
							((WaterBlock)((ar[i] as ObjGridWater).block.GetComponent(typeof(WaterBlock)))).isWater = false;
						}
					} 
					else 
					{ 
						// Враги попали в массив, ничего не уничтожаем, только очки, бонусы
						cur_fill = (float)(countPathBlock)/(float)CountWaterBlock; 
						// A region holding an enemy is not converted, but the path blocks still
						// score by the same formula.
						curScore += (int)Mathf.Round((float)(countPathBlock)*((cur_fill) * 2.0f + 1.0f));
						if (cur_fill >= 0.6f) notifyAnimator.Play("good_job_70");
						else if (cur_fill >= 0.45f) notifyAnimator.Play("good_job_50");
						else if (cur_fill >= 0.3f) notifyAnimator.Play("good_job_30");
						if (cur_fill >= 0.3f && audioOn) GameObject.FindGameObjectWithTag("bonus_goodjob").audio.Play(); // Воспроизведение звука при достижении заполнения в 3o%+
					}
					countPathBlock = 0; // путь считается один раз, с первой областью
					// Subtracting handles several thresholds crossed at once: going from 19000 to
					// 31000 raises curScore/10000 from 1 to 3 and adds two lives.
					if (curScoreLive < curScore/sepScoreLive) 
					{ 
						// Начисление бонусных баллов
						lives += (curScore/sepScoreLive-curScoreLive); 
						curScoreLive = curScore/sepScoreLive;
						if (audioOn) GameObject.FindGameObjectWithTag("bonus_live").audio.Play(); // Воспроизведение звука при начилении жизни
					}
					// The high score is also saved mid-level, so it is already stored if the
					// player quits before the level ends.
					if (PlayerPrefs.GetInt("HiScore" + difficulty) < curScore) // запись просчета очков в больше чем, что есть в PlayerPrefs.GetInt("HiScore_x")
					{
						PlayerPrefs.SetInt("HiScore" + difficulty, curScore);
						PlayerPrefs.SetInt("HiLevel" + difficulty, curLevel);
						PlayerPrefs.Save();
					}
				}
			}
		}
		
		// Этот проход необходим, чтобы занулить параметр проверки по всей сетке блоков воды
		for (int ir = border_h; ir < count_h - border_h; ir++)
		{
			// calc flags are cleared afterward so the next call can flood-fill again; border cells
			// are never marked, so only the interior needs resetting.
			for (int ic = border_w; ic < count_w - border_w; ic++)
			{ 
				ObjGridWater gr = (gridWater[ir] as Array)[ic] as ObjGridWater;
				gr.calc = false;
			}
		}
		
		// Runs after every capture; checkNewLevel refreshes curPrcnt for the HUD even when the
		// target is not met.
		StartCoroutine(checkNewLevel()); //Пытаемся закончить уровень
	}
	
	/// <summary>
	/// Depth-first flood fill over four neighbours: a cell is taken only if it is tagged water and
	/// not yet marked, and it is marked before recursing so later visits stop there. The same Array
	/// is returned, grown. Bounds are not checked, so the earth border must stop the fill before
	/// the grid edge.
	/// </summary>
	public virtual Array calcFillFind (Array Ar, int ir, int ic)
	{
		ObjGridWater gr = (gridWater[ir] as Array)[ic] as ObjGridWater;
		if (gr.block.tag == "water" && !gr.calc) 
		{ 
			gr.calc = true;
			Ar.push(gr); 
			Ar = calcFillFind(Ar, ir+1, ic);
			Ar = calcFillFind(Ar, ir, ic+1);
			Ar = calcFillFind(Ar, ir-1, ic);
			Ar = calcFillFind(Ar, ir, ic-1);
		}
		return Ar;
	}
	
	/// <summary>
	/// Snaps each axis to the centre of its bl_w cell by cutting off the remainder and adding half
	/// a block away from zero. C# % keeps the sign of x, so 0.53 becomes 0.5 and -0.53 becomes
	/// -0.5, and z passes through unchanged.
	/// </summary>
	public virtual Vector3 centralPosBlock (Vector3 aPoint)
	{
		// Получить позицию центра блока сетки, который ближе всего по расстоянию к возврашенному объекту
		Vector3 vec = new Vector3(0,0,aPoint.z);
		if (aPoint.x >= 0) vec.x = aPoint.x+(-(aPoint.x%bl_w)+bl_w/2);
			else vec.x = aPoint.x+(-(aPoint.x%bl_w)-bl_w/2);
		if (aPoint.y >= 0) vec.y = aPoint.y+(-(aPoint.y%bl_w)+bl_w/2);
			else vec.y = aPoint.y+(-(aPoint.y%bl_w)-bl_w/2);
		return vec;
	}
	
	public virtual IEnumerator checkNewLevel ()
	{
		// Проверяет выполнение условий за пройденный уровень, если все хорошо, то переходим на следующий уровень
		curPrcnt = (int) Mathf.Round(calcPercent() * 100.0f);
		// calcPercent counts interior earth; for example, 900 of 1196 blocks round to 75%.
		if (curPrcnt >= lvlPrcnt)
		{
			// A cleared level grants one life before the progress is saved.
			lives++;
			clearPole();
			
			// The Stop state, together with hiding the player at z 10 with zero scale and zero
			// velocity, keeps the player out of play during the two-second pause.
			stateGame = TypeStateGame.Stop;
			// Убираем объект игрока с экрана
			playerObject.transform.position = new Vector3(playerObject.transform.position.x, 
															playerObject.transform.position.y, 
															10.0f);
			Vector3 scale = playerObject.transform.localScale;
			scale.x = 0;
			scale.y = 0;
			playerObject.transform.localScale = scale;
			Vector2 velocity = playerObject.rigidbody2D.velocity;
			velocity.x = 0;
			velocity.y = 0;
			playerObject.rigidbody2D.velocity = velocity;
			
			// Saving the next level with lives and score lets Start resume there if the scene is
			// reloaded.
			PlayerPrefs.SetInt("GameDiff", difficulty);
			PlayerPrefs.SetInt("GameLevel", curLevel + 1);
			PlayerPrefs.SetInt("GameLives", lives);
			PlayerPrefs.SetInt("CurScore" + difficulty, curScore);
			if (PlayerPrefs.GetInt("HiScore" + difficulty) <= curScore)
			{
				PlayerPrefs.SetInt("HiScore" + difficulty, curScore);
				PlayerPrefs.SetInt("HiLevel" + difficulty, curLevel + 1);
			}
			PlayerPrefs.Save();
			
			notifyAnimator.Play("level_cleared");
			if (audioOn) GameObject.FindGameObjectWithTag("win_level").audio.Play();
			
			// WaitForSeconds uses scaled time, so pausing here lengthens the wait.
			yield return new WaitForSeconds(2);

			// Показать рекламу
			if (isLiteVersion)
			{
				if ((curLevel % nEveryLevelAdMob) == 0) 
				{
					GAd.ShowInterstitial();
				}
			}
			
			// Возвращаем объект игрока на экран
			playerObject.transform.position = new Vector3(playerObject.transform.position.x, 
															playerObject.transform.position.y, 
															-5.0f);
			scale = playerObject.transform.localScale;
			scale.x = 1;
			scale.y = 1;
			playerObject.transform.localScale = scale;
			
			// Переходим на следующий уровень
			curLevel++;
			// Level rebuilds the grid that clearPole destroyed and replays the intro.
			StartCoroutine(Level(curLevel));	
		}	
	}
	
	/// <summary>
	/// Counts interior blocks whose isWater is false and divides by CountWaterBlock, giving 0 for a
	/// fresh grid and 1 when no interior water is left.
	/// </summary>
	public virtual float calcPercent ()
	{
		// Процент закрашенности от всех блоков воды на сцене
		float full = CountWaterBlock; 
		float cur = 0;
		for (int ir = border_h; ir < count_h - border_h; ir++)
			for (int ic = border_w; ic < count_w - border_w; ic++)
			{ 
				ObjGridWater gr = (gridWater[ir] as Array)[ic] as ObjGridWater;
				if (!((WaterBlock)gr.block.GetComponent(typeof(WaterBlock))).isWater) cur += 1;
			}
			
		return cur / full;
	}
	
	/// <summary>
	/// Destroys every block object, borders included, and every object tagged enemy; Unity's
	/// Destroy takes effect at the end of the frame. This must run before Level builds the next
	/// grid, since Level replaces gridWater without destroying the old blocks.
	/// </summary>
	public virtual void clearPole ()
	{
		// Удалить все блоки игры + сброс ссылок в памяти
		// Выполняется при переходе на следующий уровень
		for (int i = 0; i < count_h; ++i)
		{
			for (int j = 0; j < count_w; ++j) Destroy(((gridWater[i] as Array)[j] as ObjGridWater).block);
			((gridWater[i] as Array)).Clear();
		}
		gridWater.Clear();
		
		// Очистка от врагов
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		foreach (GameObject enemy in enemies) Destroy(enemy);
	}
	
	/// <summary>
	/// Stops play and saves, starts the music fade, waits one second, runs the camera zoom in
	/// Update for one second while the player animation plays, and loads the menu 4.5 seconds after
	/// that.
	/// </summary>
	public virtual IEnumerator gameOver ()
	{
		// Конец игры
		stateGame = TypeStateGame.Stop;
		
		// остановка игрока и врагов
		Vector2 velocity = playerObject.rigidbody2D.velocity;
		velocity.x = 0;
		velocity.y = 0;
		playerObject.rigidbody2D.velocity = velocity;
		
		GameObject[] ar = GameObject.FindGameObjectsWithTag("enemy");
		for (int i = 0; i < ar.Length; i++)
		{
			ar[i].collider2D.enabled = false;
			Vector2 enemyVelocity = ar[i].rigidbody2D.velocity;
			enemyVelocity.x = 0;
			enemyVelocity.y = 0;
			ar[i].rigidbody2D.velocity = enemyVelocity;
		}
		
		// This check uses strict less-than, so a tie keeps the stored HiLevel.
		if (PlayerPrefs.GetInt("HiScore" + difficulty) < curScore)
		{
			// Сохраням High-Score пройденной игры
			PlayerPrefs.SetInt("HiScore" + difficulty, curScore);
			PlayerPrefs.SetInt("HiLevel" + difficulty, curLevel);
			PlayerPrefs.Save();
		}
		// PREF game
		PlayerPrefs.SetInt("GameDiff", difficulty);
		// Zeroing GameLevel makes the next Start begin a fresh game at level 1.
		PlayerPrefs.SetInt("GameLevel", 0);
		PlayerPrefs.SetInt("GameLives", 0);
		PlayerPrefs.Save();		
		// Started as its own coroutine so the game-over sequence continues while it runs.
		StartCoroutine(HSC.postScore(difficulty + string.Empty, false));
		
		
		// Анимация проигрыша
		notifyAnimator.Play("game_over");
		
		// Отключение музыки
		musicVolCur = mainCamera.audio.volume;
		// The current volume was captured just above so the fade starts from where the music is;
		// Update then lowers it to 0 over one second.
		if (musicOn)
		{
			musicVolFade = 0;
			musicFadeIn = false;
			timerMusic = 1.0f;
		}
		
		// Воспроизведение звука проигрыша
		if (audioOn) GameObject.FindGameObjectWithTag("game_over").audio.Play();
		
		yield return new WaitForSeconds (1);
		stateGame = TypeStateGame.GameOver;
		
		// The zoom target is the player's position: the camera moves by it, and the size drops by
		// 3.8 to about 1.5.
		timerCamera = 1f;
		translateVector.x = playerObject.transform.position.x;
		translateVector.y = playerObject.transform.position.y;
		translateVector.z = constSizeCamera-1.5f;
		
		((Animator)playerObject.GetComponent(typeof(Animator))).enabled = true;
		((Animator)playerObject.GetComponent(typeof(Animator))).Play("player_game_over");
		
		yield return new WaitForSeconds (4.5f);
		
		stateGame = TypeStateGame.Stop;
		Application.LoadLevel("MenuScene");
	}
	
	/// <summary>
	/// Toggles pause; timeScale 0 stops physics and scaled waits and makes Time.deltaTime 0, so
	/// Update's fades freeze too.
	/// </summary>
	public virtual void Pause ()
	{
		if (isPause)
		{
			// Resuming applies any music change made in the options panel: the track plays at 0.5
			// if music is on, and otherwise it stops.
			Time.timeScale = 1; 
			isPause = false;
			pauseTone.enabled = false;
			if (musicOn) 
			{
				mainCamera.audio.volume = 0.5f; 
				mainCamera.audio.Play(); 
			}
			else mainCamera.audio.Stop();
		}
		else
		{
		   	Time.timeScale = 0; 
		  	isPause = true; 
		  	pauseTone.enabled = true;
			// Opening pause always shows the main panel, not whichever submenu was left open.
			stateMenu = TypeStateMenu.Menu; 
			if (musicOn) mainCamera.audio.Pause(); 
		}
	}
	
	/*
		Функция поиска объекта блока, если смотреть на координаты "с края", где is_top и is_left передается как true.
		То есть для LEFT-TOP is_left = true;is_top = true;
	*/
	public virtual GameObject FindBlockByPos (Vector3 vec, bool is_top, bool is_left)
	{
		// Snaps vec to a block centre, scans rows from the top or bottom for one whose end block
		// shares that y within koef, then scans that row from the left or right for the matching
		// x.
		int ir = 0, ic = 0;
		bool found = false;
		Vector3 vec_cur = centralPosBlock(vec);
		if (is_top) ir = count_h-1; else ir = 0;
		while ((ir >= 0) && (ir < count_h) && !found) 
		{
			if (is_left) ic = 0; else ic = count_w-1;
			Vector3 vec_cur_inter = centralPosBlock(((WaterBlock)((gridWater[ir] as Array)[ic] as ObjGridWater).block.GetComponent(typeof(WaterBlock))).pos);
			// With centres 0.2 apart and koef 0.01, at most one row and one block can match, so
			// the flags only set the search order.
			if (Mathf.Abs(vec_cur_inter.y - vec_cur.y) < koef) 
			{
				while ((ic >= 0) && (ic < count_w) && !found)
				{ 
					vec_cur_inter = centralPosBlock(((WaterBlock)((gridWater[ir] as Array)[ic] as ObjGridWater).block.GetComponent(typeof(WaterBlock))).pos);
					if ((Mathf.Abs(vec_cur_inter.x - vec_cur.x) < koef) && (Mathf.Abs(vec_cur_inter.y - vec_cur.y) < koef))
					{
						found = true;
					}
					else
					{
						if (is_left) ic++; else ic--;
					}
				}
			}
			if (!found) { if (is_top) ir--; else ir++; }
		}
		// Returns null when the point lies outside the grid, since then no row or column matches.
		return !found? null : ((gridWater[ir] as Array)[ic] as ObjGridWater).block;
	}
	
	/*
		Функция вернет тру, если по возвращенной координаты присутствует блок воды.
		Например для объектов, которые перешли возвращаем координаты присутствует на линии ЗЕМЛИ для отжимания воды.
	*/
	public virtual bool IsWaterBlockByPos (Vector3 vec, bool is_top, bool is_left)
	{
		// Returns false both for earth blocks and for points that map to no block.
		GameObject block = FindBlockByPos(vec, is_top, is_left);
		if (block != null) { if(((WaterBlock)block.GetComponent(typeof(WaterBlock))).isWater) return true; }
		return false;
	}
	
	/// <summary>
	/// Groups the digits of an integer string with sep; for example, 1234567 with a space gives 1
	/// 234 567, and text that is not an int gives an empty string.
	/// </summary>
	public virtual string formatThousand (string obj, string sep)
	{
		// разбить число на разряды
		string res = string.Empty;
		int number = 0;
		if (int.TryParse(obj, out number))
		{
			int group = 0;
			while ((number / 1000) > 0) 
			{
				group = (number % 1000);
				// Inner groups are padded to three digits, so 1005 gives 1 005.
				res = ((group >= 100) ? group.ToString() : ((group >= 10) ? "0"+group : "00"+group)) + ((res.Length > 0) ? sep : string.Empty) + res;
				number /= 1000;
			}
			// The leading group takes no padding.
			res = (number % 1000) + ((res.Length > 0) ? sep : string.Empty) + res;
		}
		return res;
	}
}
