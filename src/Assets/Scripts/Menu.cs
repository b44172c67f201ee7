/*
 * Drives the main-menu scene through Unity's immediate-mode GUI, redrawing a small state machine
 * every OnGUI call: main menu, options, language picker, help text, and a high-score table with a
 * name-editing dialog. Awake looks up the language and high-score components by tag, and Start
 * then reads every saved setting from PlayerPrefs, so Awake must have found both first. Menu
 * clicks write settings back to PlayerPrefs, load the game scene, or start the high-score
 * controller's postScore coroutine. The high-score screen draws rows from that controller's
 * arScores and curScore and shows a loading overlay while its loadScores flag is set.
 * StartMoveEnemy gives resting enemy bodies a push.
 */
using UnityEngine;

[System.Serializable]
public class Menu : MonoBehaviour
{

    /// <summary>
    /// Kept only as a toggle and saved as AudioOn; this class plays no sound effects itself, unlike
    /// musicOn, which starts and stops the main camera's audio source.
    /// </summary>
    private bool audioOn = true;
    private bool musicOn = true;
    /// <summary>
    /// The best score and level for the current difficulty, read from keys such as "HiScore2" and
    /// reloaded whenever difficulty changes.
    /// </summary>
    private int hiScore;
    private int hiLevel;
    /// <summary>
    /// Selects which screen OnGUI draws; only button clicks change it.
    /// </summary>
    private TypeMenu type = TypeMenu.Main;
    /// <summary>
    /// Ranges from 1 to 3 (easy, normal, hardcore), and the options button cycles through these
    /// values.
    /// </summary>
    public int difficulty = 1;
    public LangManager LM;
    public HSController HSC;
    /// <summary>
    /// Difficulty whose high-score table is shown, kept apart from the playing difficulty and saved
    /// as DiffHiTable.
    /// </summary>
    private int diff_hitable = 1;
    public GUISkin GSkin;
    public GUISkin GSkinItemHS;
    public GUISkin GSkinItemHSCur;
    public GUISkin GSkinItemSep;
    public GUISkin GSkinBtnActive;
    public GUISkin GSkinItemSepHead;
    /// <summary>
    /// While set, the high-score screen shows the name dialog in place of the table; sEditName is
    /// the text-field buffer for that dialog.
    /// </summary>
    private bool isEditName;
    private string sEditName;
    /// <summary>
    /// Force added on each axis, so every push is diagonal.
    /// </summary>
    private float constSpeed = 9.0f;
    /// <summary>
    /// Kept between frames so the help text keeps its scroll offset.
    /// </summary>
    private Vector2 scrollPosition = Vector2.zero;
    public void  Awake (){
        // Both lookups assume the tagged objects exist in the scene; Start dereferences LM and HSC
        // right away.
        LM = (LangManager) GameObject.FindGameObjectWithTag("lang_manager").GetComponent(typeof(LangManager));
        HSC = (HSController) GameObject.FindGameObjectWithTag("his").GetComponent(typeof(HSController));
    }
    public void  Start (){
        if (!LM.isLoaded) LM.LoadLanguageXml();
        // The saved integer is cast straight to LangType, with 0 as the default.
        LM.currentLanguage = (LangType) PlayerPrefs.GetInt("Language",0);
        if (PlayerPrefs.GetInt("MusicOn",1) > 0) musicOn = true; else musicOn = false;
        if (musicOn) GameObject.FindGameObjectWithTag("MainCamera").audio.Play();
        
        if (PlayerPrefs.GetInt("AudioOn",1) > 0) audioOn = true; else audioOn = false;
        
        difficulty = PlayerPrefs.GetInt("Difficulty",1);
        
        hiScore = PlayerPrefs.GetInt("HiScore"+difficulty,0);
        hiLevel = PlayerPrefs.GetInt("HiLevel"+difficulty,0);
        // If no table difficulty was ever saved, the table opens on the saved playing difficulty.
        diff_hitable = PlayerPrefs.GetInt("DiffHiTable",PlayerPrefs.GetInt("Difficulty",1));
        StartMoveEnemy();
    }
    
    public void  StartMoveEnemy (){
        // Resets time scale to normal so the enemies move even if an earlier scene left time
        // paused or slowed.
        Time.timeScale = 1;
        // Only enemies at rest get a push, so calling this again does not speed up moving ones.
        // Each test has roughly even odds, so the four diagonals get about 1/2, 1/4, 1/8 and 1/8
        // of the pushes.
        foreach (GameObject  enemy in GameObject.FindGameObjectsWithTag("enemy")) 
            if (enemy.rigidbody2D.velocity.x == 0 && enemy.rigidbody2D.velocity.y==0) 
                if (Random.Range(-1f, 1f) < 0) enemy.rigidbody2D.AddForce(new Vector2(constSpeed, constSpeed)); else
                if (Random.Range(-1f, 1f) < 0) enemy.rigidbody2D.AddForce(new Vector2(-constSpeed, constSpeed)); else
                if (Random.Range(-1f, 1f) < 0) enemy.rigidbody2D.AddForce(new Vector2(constSpeed, -constSpeed)); else
                enemy.rigidbody2D.AddForce(new Vector2(-constSpeed, -constSpeed));
    }
    
    public void  OnGUI (){
        // Font sizes follow screen height on every frame; for example, a 720-pixel screen gives
        // 0.04 × 720 = 28 for buttons and 21 for table labels.
        GSkin.button.fontSize = (int)(0.04f * Screen.height);
        GSkin.label.fontSize = (int)(0.04f * Screen.height);
        GSkin.textField.fontSize = (int)(0.04f * Screen.height);
        GSkinBtnActive.button.fontSize = (int)(0.04f * Screen.height);
        GSkinItemSepHead.label.fontSize = (int)(0.03f * Screen.height);
        GSkinItemSep.label.fontSize = (int)(0.03f * Screen.height);
        GUI.skin = GSkin;
        // Screen.width / 3 is integer division before the float multiply; a 1000-pixel width gives
        // 333 × 1.2 = 399.6.
        float width = Screen.width / 3 * 1.2f;
        float height = Screen.height / 12;
        string diffstr = string.Empty;
        // Any difficulty outside 1 to 3 leaves the label text empty.
        switch (difficulty) {
            case 1:
                diffstr = LM.Text("difficulty","easy");
                break;
            case 2:
                diffstr = LM.Text("difficulty","normal");
                break;
            case 3:
                diffstr = LM.Text("difficulty","hardcore");
                break;
        }
        string langstr = string.Empty;
        switch (LM.currentLanguage) {
            case LangType.en:
                langstr = LM.Text("languages","english");
                break;
            case LangType.ru:
                langstr = LM.Text("languages","russian");
                break;
		    case LangType.de:
				langstr = LM.Text("languages","deutch");
            break;
        }
        // Main, Options and Languages share the header with the best score, level and difficulty;
        // Helper and HiTable draw their own full layouts.
        if ((type != TypeMenu.HiTable) && (type != TypeMenu.Helper)) {
            GUI.Label(new Rect(Screen.width / 2 - width, Screen.height / 2 - height * 2.7f, width * 2, height), LM.Text("general","hiscore") + ": " + formatThousand(hiScore+string.Empty," ") + "   " + LM.Text("general","level") + ": " + formatThousand(hiLevel+string.Empty," "));
            GUI.Label(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 - height * 2, width, height), LM.Text("menu","difficulty") + ": " + diffstr);
            if (type == TypeMenu.Main) {
                GUI.Box(new Rect(Screen.width / 2 - width, Screen.height / 2 - height, width * 2, height * 6.5f),string.Empty);
                // A saved GameLevel above 0 means a game can be resumed, so the row splits into
                // New Game and Continue, each 15/32 of the width with a 2/32 gap.
                if (PlayerPrefs.GetInt("GameLevel",0) > 0) {
                    if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 - height * 0.5f, width * 15/32, height), LM.Text("menu","new_game"))){
                        // Starting fresh stores the chosen difficulty and zeroes level, lives and
                        // score before the game scene loads.
                        PlayerPrefs.SetInt("GameDiff",difficulty);
                        PlayerPrefs.SetInt("GameLevel",0);
                        PlayerPrefs.SetInt("GameLives",0);
                        PlayerPrefs.SetInt("GameScore",0);
                        PlayerPrefs.Save();
                        Application.LoadLevel("GameScene");
                    }
                    if (GUI.Button(new Rect(Screen.width / 2 + width/32, Screen.height / 2 - height * 0.5f, width *15/32, height), LM.Text("menu","continue"))) {
                        // Continue loads the scene with the saved GameDiff, GameLevel, GameLives
                        // and GameScore unchanged.
                        Application.LoadLevel("GameScene");
                    }
                } else {
                    if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 - height * 0.5f, width, height), LM.Text("menu","new_game"))){
                        PlayerPrefs.SetInt("GameDiff",difficulty);
                        PlayerPrefs.SetInt("GameLevel",0);
                        PlayerPrefs.SetInt("GameLives",0);
                        PlayerPrefs.SetInt("GameScore",0);
                        PlayerPrefs.Save();
                        Application.LoadLevel("GameScene");
                    }
                }
                if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 + height, width, height), LM.Text("menu","options"))) type = TypeMenu.Options;
                if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 + height * 2.5f, width, height), LM.Text("menu","table_hiscores"))) {
                    type = TypeMenu.HiTable;
                    // Reloads the table difficulty from prefs, then starts a postScore request for
                    // it while the table screen is shown.
                    diff_hitable = PlayerPrefs.GetInt("DiffHiTable",PlayerPrefs.GetInt("Difficulty",1));
                    StartCoroutine(HSC.postScore(diff_hitable+string.Empty,true));
                }
                if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 + height * 4, width * 18/32, height), LM.Text("menu","quit"))) 
                    Application.Quit();
                if (GUI.Button(new Rect(Screen.width / 2 + width * 4/32, Screen.height / 2 + height * 4, width * 12/32, height), LM.Text("menu","help"))) type = TypeMenu.Helper;
            } else if (type == TypeMenu.Options) {
                GUI.Box(new Rect(Screen.width / 2 - width, Screen.height / 2 - height, width * 2, height * 6.5f), string.Empty);
                if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 - height*0.5f, width, height), LM.Text("menu","difficulty")+": "+diffstr)){
                    // Cycles 1 → 2 → 3 → 1, saves the choice and reloads the header's best score
                    // and level for it.
                    difficulty ++;
                    if (difficulty > 3) difficulty = 1;
                    PlayerPrefs.SetInt("Difficulty",difficulty);
                    PlayerPrefs.Save();
                    hiScore = PlayerPrefs.GetInt("HiScore"+difficulty,0);
                    hiLevel = PlayerPrefs.GetInt("HiLevel"+difficulty,0);
                }
                if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 + height, width, height), LM.Text("menu","language")+": "+langstr)) type = TypeMenu.Languages;
                if (musicOn) {
                    // Music and audio toggles each take 7/15 of the width, with the audio one
                    // offset by 8/15, leaving a 1/15 gap between them.
                    if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 + height * 2.5f, width*7/15, height), LM.Text("menu","music_on"))) {
                        musicOn = false;
                        GameObject.FindGameObjectWithTag("MainCamera").audio.Stop();
                        PlayerPrefs.SetInt("MusicOn",0);
                        PlayerPrefs.Save();
                    }
                } else if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 + height * 2.5f, width*7/15, height), LM.Text("menu","music_off"))) {
                    musicOn = true;
                    GameObject.FindGameObjectWithTag("MainCamera").audio.Play();
                    PlayerPrefs.SetInt("MusicOn",1);
                    PlayerPrefs.Save();
                }
                if (audioOn) {
                    if (GUI.Button(new Rect(Screen.width / 2 - width/2 + width*8/15, Screen.height / 2 + height * 2.5f, width*7/15, height), LM.Text("menu","audio_on"))) {
                        audioOn = false;
                        PlayerPrefs.SetInt("AudioOn",0);
                        PlayerPrefs.Save();
                    }
                } else if (GUI.Button(new Rect(Screen.width / 2 - width/2 + width*8/15, Screen.height / 2 + height * 2.5f, width*7/15, height), LM.Text("menu","audio_off"))) {
                    audioOn = true;
                    PlayerPrefs.SetInt("AudioOn",1);
                    PlayerPrefs.Save();
                }
                if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 + height * 4, width, height), LM.Text("menu","back"))) type = TypeMenu.Main;
            } else if (type == TypeMenu.Languages) {
                GUI.Box(new Rect(Screen.width / 2 - width, Screen.height / 2 - height, width * 2, height * 6.5f),string.Empty);
                // Picking a language writes LangType to prefs as an int, matching the cast in
                // Start, and returns to Options.
                if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 - height * 0.5f, width, height), LM.Text("languages","english"))) {
                    LM.currentLanguage = LangType.en;
                    PlayerPrefs.SetInt("Language",(int)LM.currentLanguage);
                    type = TypeMenu.Options;
                }
                if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 + height, width, height), LM.Text("languages","russian"))) {
                    LM.currentLanguage = LangType.ru;
                    PlayerPrefs.SetInt("Language",(int)LM.currentLanguage);
                    type = TypeMenu.Options;
                }
                if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 + height * 4, width, height), LM.Text("menu","back"))) type = TypeMenu.Options;
            }
        } else if (type == TypeMenu.Helper) {
            GUI.Box(new Rect(Screen.width / 2 - width, Screen.height / 2 - height * 3, width * 2, height * 8.5f),string.Empty);
            GUIContent helpContent = new GUIContent(LM.Text("help","help"));
            // The scrollable content is as tall as the wrapped help text measured at width*2, plus
            // two rows of padding, so the scroll range fits the translated text.
            float helpHeight = GSkin.label.CalcHeight(helpContent, width*2)+height*2;
            scrollPosition = GUI.BeginScrollView(new Rect(Screen.width / 2 - width, Screen.height / 2 - height * 3, width*2, height*6.5f),scrollPosition,new Rect(0,0,width*1.8f,helpHeight));
            GUI.Label(new Rect(0,0,width*1.8f,helpHeight),LM.Text("help","help"));
            GUI.EndScrollView();
            if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 + height * 4.25f, width, height), LM.Text("menu","back"))) type = TypeMenu.Main;
        } else if (isEditName){
            // The dialog and table reassign width because the shared value scaled by 1.2 is too
            // wide for these layouts.
            width = Screen.width / 3;
            height = Screen.height / 12;
            GUI.Box(new Rect(Screen.width / 2 - width, Screen.height / 2 - height * 1.5f, width * 2, height * 4.5f),string.Empty);
            GUI.Label(new Rect(Screen.width / 2 - width, Screen.height / 2 - height, width * 2, height), LM.Text("labels","enter_name"));
            // The field accepts at most 64 characters.
            sEditName = GUI.TextField(new Rect(Screen.width / 2 - width * 0.75f, Screen.height / 2,width*1.5f,height), sEditName, 64);
            if (GUI.Button(new Rect(Screen.width / 2 - width * 0.6f, Screen.height / 2 + height * 1.5f,width/2,height), LM.Text("menu","back"))) {
                // Back drops the edit but still restarts postScore for the current table
                // difficulty, as OK does after saving.
                StartCoroutine(HSC.postScore(diff_hitable+string.Empty,true));
                isEditName = false;
            }
            if (GUI.Button(new Rect(Screen.width / 2 + width * 0.1f, Screen.height / 2 + height * 1.5f,width/2,height), LM.Text("menu","ok"))) {
                // The name is saved to prefs before postScore starts, so that request can read the
                // new name.
                PlayerPrefs.SetString("Name",sEditName);
                PlayerPrefs.Save();
                StartCoroutine(HSC.postScore(diff_hitable+string.Empty,true));
                isEditName = false;
            }
        } else {
            // Integer arithmetic: a 1000-pixel width gives 3000 / 7 = 428.
            width = Screen.width * 3/7;
			height = Screen.height / 12;
            GUI.Box(new Rect(Screen.width / 2 - width, Screen.height / 2 - height * 3, width * 2, height * 8.5f),string.Empty);
            if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 2 + height * 4.25f, width, height), LM.Text("menu","back"))) type = TypeMenu.Main;
            
            // The three tabs each take a third of the box; the tab matching diff_hitable uses the
            // active skin. Clicking one saves the choice and starts postScore for that difficulty.
            if (GUI.Button(new Rect(Screen.width / 2 - width, Screen.height / 2 - height * 3, width*2/3, height), LM.Text("difficulty","easy"),(diff_hitable!=1)?GSkin.button:GSkinBtnActive.button)) {
                diff_hitable = 1;
                PlayerPrefs.SetInt("DiffHiTable",diff_hitable);
                PlayerPrefs.Save();
                StartCoroutine(HSC.postScore(diff_hitable+string.Empty,true));
            }
            if (GUI.Button(new Rect(Screen.width / 2 - width*1/3, Screen.height / 2 - height * 3, width*2/3, height), LM.Text("difficulty","normal"),(diff_hitable!=2)?GSkin.button:GSkinBtnActive.button)) {
                diff_hitable = 2;
                PlayerPrefs.SetInt("DiffHiTable",diff_hitable);
                PlayerPrefs.Save();
                StartCoroutine(HSC.postScore(diff_hitable+string.Empty,true));
            }
            if (GUI.Button(new Rect(Screen.width / 2 + width*1/3, Screen.height / 2 - height * 3, width*2/3, height), LM.Text("difficulty","hardcore"),(diff_hitable!=3)?GSkin.button:GSkinBtnActive.button)) {
                diff_hitable = 3;
                PlayerPrefs.SetInt("DiffHiTable",diff_hitable);
                PlayerPrefs.Save();
                StartCoroutine(HSC.postScore(diff_hitable+string.Empty,true));
            }
            GUI.BeginGroup(new Rect(Screen.width/2-width,Screen.height/2-height*2,width*2,height*6));
            // Row 0 is the header and rows 1 to 6 show up to six entries; at 0.7 × height per row,
            // seven rows fill 4.9 rows of the 6-row group.
            for (int i = 0;i <= 6;i++) {
                ObjScore row = null;
                // The length check keeps i - 1 inside arScores; past the end, row stays null and
                // only the empty background box is drawn.
                if ((i > 0) && (HSC.arScores.length > 0) && (HSC.arScores.length >= i)) row = HSC.arScores[i-1] as ObjScore;
                // A listed entry whose Pos matches curScore gets the highlight skin.
                if ((row != null) && (HSC.curScore != null) && (row.Pos == HSC.curScore.Pos)) GUI.Box(new Rect(0,height*(0.7f*i),width*2,height*0.7f),string.Empty,GSkinItemHSCur.box); 
                else GUI.Box(new Rect(0,height*(0.7f*i),width*2,height*0.7f),string.Empty,GSkinItemHS.box);
                if (i == 0) {
                    GUI.BeginGroup(new Rect(0,height*(0.7f*i),width*2,height*0.7f),string.Empty);
                    // Column widths 0.4, 0.95, 0.4 and 0.25 of width add up to 2.0, the full group
                    // width, and data rows and the curScore strip use the same columns.
                    GUI.Label(new Rect(0,0,width*0.4f,height*0.7f),LM.Text("hitable_head","num"),GSkinItemSepHead.label);
                    GUI.Label(new Rect(width*0.4f,0,width*0.95f,height*0.7f),LM.Text("hitable_head","name"),GSkinItemSepHead.label);
                    GUI.Label(new Rect(width*1.35f,0,width*0.4f,height*0.7f),LM.Text("hitable_head","score"),GSkinItemSepHead.label);
                    GUI.Label(new Rect(width*1.75f,0,width*0.25f,height*0.7f),LM.Text("hitable_head","level"),GSkinItemSepHead.label);
                    GUI.EndGroup();
                } else if (row != null) {
                    GUI.BeginGroup(new Rect(0,height*(0.7f*i),width*2,height*0.7f),string.Empty);
                    GUI.Label(new Rect(0,0,width*0.4f,height*0.7f),formatThousand(row.Pos," "),GSkinItemSep.label);
                    GUI.Label(new Rect(width*0.4f,0,width*0.95f,height*0.7f),row.Name,GSkinItemSep.label);
                    GUI.Label(new Rect(width*1.35f,0,width*0.4f,height*0.7f),formatThousand(row.Score," "),GSkinItemSep.label);
                    GUI.Label(new Rect(width*1.75f,0,width*0.25f,height*0.7f),formatThousand(row.Level," "),GSkinItemSep.label);
                    GUI.EndGroup();
                }
            }
            if (HSC.curScore != null) {
                // The current player's entry sits in a taller strip at 5.1 rows, below the list,
                // whether or not it also appears among the top rows.
                GUI.Box(new Rect(0,height*5.1f,width*2,height*0.9f),string.Empty,GSkinItemHSCur.box);
                GUI.BeginGroup(new Rect(0,height*5.1f,width*2,height*0.9f),string.Empty);
                GUI.Label(new Rect(0,0,width*0.4f,height*0.9f),formatThousand(HSC.curScore.Pos," "),GSkinItemSep.label);
                // The name is a button inset by 2 pixels; clicking it opens the dialog with the
                // current name loaded for editing.
                if (GUI.Button(new Rect(width*0.4f+2,2,width*0.95f-4,height*0.9f-4),HSC.curScore.Name)) {
                    isEditName = true;
                    sEditName = HSC.curScore.Name;
                }
                GUI.Label(new Rect(width*1.35f,0,width*0.4f,height*0.9f),formatThousand(HSC.curScore.Score," "),GSkinItemSep.label);
                GUI.Label(new Rect(width*1.75f,0,width*0.25f,height*0.9f),formatThousand(HSC.curScore.Level," "),GSkinItemSep.label);
                GUI.EndGroup();
            }
            GUI.EndGroup();
            // Drawn after the table so it covers the rows while scores are loading.
            if (HSC.loadScores) GUI.Box(new Rect(Screen.width / 2 - width, Screen.height / 2 - height * 2, width * 2, height * 6),"Loading");
        }
    }
    
    /// <summary>
    /// Returns the integer text split into groups of three with sep between them, or an empty
    /// string if obj does not parse as an int.
    /// </summary>
    public string formatThousand (string obj,string sep){
        string res = string.Empty;
        int number;
        if (int.TryParse(obj,out number)) {
            int group;
			// Each pass takes off the lowest three digits, padding them to three places, and puts
			// them at the front of res; for example, 1005 gives group 5, so res becomes "005".
			for (;number / 1000 > 0; number /= 1000){
                group = number % 1000;
                res = ((group >= 100) ? group + string.Empty : ((group >= 10) ? "0"+group : "00"+group)) + ((res.Length <= 0) ? string.Empty : sep) + res;
			}
			// The leading group is written unpadded, so 1234567 gives 567, then 234, then a
			// leading 1, that is "1 234 567". Zero gives "0".
			res = (number % 1000)+((res.Length<=0)?string.Empty:sep)+res;
        }
        return res;
    }
}
