/*
 * Moves the player on a grid at a fixed speed and lets it draw a trail through water cells; the
 * trail either becomes earth or is discarded. Update reads keys or a swipe, snaps the player to
 * its cell centre with centralPosPlayer and sets speed, which becomes the rigidbody velocity while
 * the state is Game. Trigger callbacks do the rest. Wall contacts set arWalls to block moves
 * toward that wall, and staying on water extends the path list and tags cells "path". Reaching
 * earth turns every path cell into earth and calls calcFill, while touching an enemy or the trail
 * calls Loser, which reverts the trail, takes a life and either respawns the player or starts
 * gameOver.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerControll : MonoBehaviour
{
	/// <summary>
	/// Magnitude of each move set in Update; movement is along one axis at a time.
	/// </summary>
	private float constSpeed = 4.0F;
	/// <summary>
	/// Current velocity; Update copies it to the rigidbody each frame during Game, so zeroing it
	/// stops the player.
	/// </summary>
	public Vector2 speed = new Vector2(0,0);
	public Vector2 playerPath = new Vector2(0.1f,4.9f);
	
	/// <summary>
	/// Wall contact flags indexed 0 top, 1 right, 2 bottom, 3 left; set on entering and cleared on
	/// leaving the named wall trigger, and each one blocks input toward that wall.
	/// </summary>
	public bool[] arWalls = new bool[4];
	/// <summary>
	/// Cell centres (Vector2) of the current trail in the order added; non-empty means a trail is
	/// being drawn.
	/// </summary>
	private ArrayList path = new ArrayList();
	private PathType path_type = PathType.None;
	private float path_val=0.0f;
	
	/// <summary>
	/// Last point recorded by triggerWater, so that a cell is not added again across
	/// OnTriggerStay2D calls.
	/// </summary>
	private Vector3 lastWater = new Vector3(0,0,0);
	
	/// <summary>
	/// Spawn position used by resetPlayer.
	/// </summary>
	public Vector2 posPlayer = new Vector2(0.1f,4.9f);
	
	public AudioClip AudioLooserClip;
	public AudioClip AudioCalcFillClip;
	
	private float maxPos_w;
	private float maxPos_h;
	
	private GenLevel gen_Level;
	
	public void Awake() 
	{
		// Found in Awake so Start can read the level's sizes.
		gen_Level = (GenLevel)GameObject.FindGameObjectWithTag("pole").GetComponent(typeof(GenLevel));
	}
	
	// Use this for initialization
	public void Start ()
	{
		// Clamp limit for snapped centres; e.g. count_w 10 and bl_w 1 give 5 - 0.5 = 4.5, the
		// outermost centre centralPosPlayer can produce.
		maxPos_w = gen_Level.count_w/2*gen_Level.bl_w - gen_Level.bl_w/2;
		maxPos_h = gen_Level.count_h/2*gen_Level.bl_w - gen_Level.bl_w/2;
		
		resetPlayer();
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// menu or escape pause
		if(Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown (KeyCode.Escape))
			gen_Level.Pause();
		
		// Movement input only counts in Game state; the pause keys above work in any state.
		if(gen_Level.stateGame == TypeStateGame.Game)
		{
			Vector2 delta = new Vector2(0,0);
			// Only a moving first touch counts; its delta picks the direction by the larger axis,
			// e.g. delta (3,-10) means down.
			if(Input.touchCount>0)
				if (Input.GetTouch(0).phase == TouchPhase.Moved)
					delta = Input.GetTouch(0).deltaPosition;
		
			// A direction is accepted only if the player is not already moving that way and no
			// wall flag blocks it; the player is snapped to its cell centre first.
			if((Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow) || delta.y > 0 && Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) && speed.y <= 0 && !arWalls[0]) {
				transform.position = centralPosPlayer();
				// While a trail exists, the direction opposite to the current motion leaves speed
				// unchanged, so the player cannot reverse onto its trail; with no trail, reversing
				// is allowed.
				if(path.Count <= 0 || speed.x != 0 || speed.y != -constSpeed)
					speed = new Vector2(0,constSpeed);
			}else if((Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow) || delta.y < 0 && Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) && speed.y >= 0 && !arWalls[2]) {
				transform.position = centralPosPlayer();
				if(path.Count <= 0 || speed.x != 0 || speed.y != constSpeed)
					speed = new Vector2(0,-constSpeed);
			}else if((Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow) || delta.x > 0 && Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) && speed.x <= 0 && !arWalls[1]) {
				transform.position = centralPosPlayer(); 			// along the central line only works the turn
				if(path.Count <= 0 || speed.y != 0 || speed.x != -constSpeed)
					speed = new Vector2(constSpeed,0);
			}else if((Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow) || delta.x < 0 && Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) && speed.x >= 0 && !arWalls[3]) {
				transform.position = centralPosPlayer();
				if(path.Count <= 0 || speed.y != 0 || speed.x != constSpeed)
					speed = new Vector2(-constSpeed,0);
			}
			
			rigidbody2D.velocity = speed; // movement
		}
	}
	/**
	 * Player central position
	 */
	public Vector3 centralPosPlayer()
	{
		// Snaps each axis to the centre of the bl_w cell containing it; C# % keeps the dividend's
		// sign, hence two branches. With bl_w 1, x 2.3 gives 2.3-0.3+0.5=2.5 and x -2.3 gives
		// -2.3+0.3-0.5=-2.5.
		Vector3 p = new Vector3(0,0,transform.position.z);
		if(transform.position.x >= 0)
			p.x = transform.position.x + ( -(transform.position.x%gen_Level.bl_w) + gen_Level.bl_w/2 );
		else
			p.x = transform.position.x + ( -(transform.position.x%gen_Level.bl_w) - gen_Level.bl_w/2 );
		
		if(transform.position.y >= 0)
			p.y = transform.position.y + ( -(transform.position.y%gen_Level.bl_w) + gen_Level.bl_w/2 );
		else
			p.y = transform.position.y + ( -(transform.position.y%gen_Level.bl_w) - gen_Level.bl_w/2 );
		
		// Clamps so a snap at the border stays inside the outermost cell.
		if (p.y >= maxPos_h)
			p.y = maxPos_h;
		else if (p.y <= -maxPos_h)
			p.y = -maxPos_h;
		
		if (p.x >= maxPos_w)
			p.x = maxPos_w;
		else if (p.x <= -maxPos_w)
			p.x = -maxPos_w;
		return p;
	}
	/**
	 * hit water or track by the player 
	 */
	public void OnTriggerEnter2D (Collider2D col)
	{
		// wall
		if(col.gameObject.tag == "wall") {
			// Stops both the stored speed and the body immediately rather than waiting for the
			// next Update.
			speed.x = 0;
			speed.y = 0;
			rigidbody2D.velocity = new Vector2(0,rigidbody2D.velocity.y);
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x,0);
			// Only these four names set a flag; any other wall just stops and snaps the player.
			if(col.gameObject.name == "top_wall") { 	arWalls[0] = true; }
			else if (col.gameObject.name == "right_wall") { arWalls[1] = true; }
			else if (col.gameObject.name == "bottom_wall") { arWalls[2] = true; }
			else if(col.gameObject.name == "left_wall") { arWalls[3] = true; }
			transform.position = centralPosPlayer();
		}
		// water
		else if (col.gameObject.tag == "water") {
			// Water is handled on every physics step in OnTriggerStay2D, not on entry.
			return;
		}
		// earth
		else if (col.gameObject.tag == "earth") {
			// Reaching earth with a trail closes it: every object tagged path becomes hidden
			// earth, and the number of those cells is passed to calcFill.
			if(path.Count > 0) {
				GameObject[] pathBlocks = GameObject.FindGameObjectsWithTag("path");
				foreach(GameObject pathBlock in pathBlocks) {
					pathBlock.tag = "earth";
					((SpriteRenderer)pathBlock.GetComponent(typeof(SpriteRenderer))).enabled = false;
					((WaterBlock)pathBlock.GetComponent(typeof(WaterBlock))).isWater = false;
				}
				path.Clear();
				path_type = PathType.None;
				if(gen_Level.audioOn) {
					audio.clip = AudioCalcFillClip;
					audio.Play();
				}
				gen_Level.calcFill(pathBlocks.Length);
			}
		}
		// path
		else if (col.gameObject.tag == "path") {
			triggerPath(col);
		}
		else if (col.gameObject.tag == "enemy") {
			Loser();
		}
	}
	public void OnTriggerStay2D (Collider2D col)
	{
		if(col.gameObject.tag == "water") {
			triggerWater(col);
		}
	}
	/**
	 * Handler track
	 */
	public void triggerWater(Collider2D col)
	{
		// Both are cell centres, so comparing them against koef decides whether the player is in
		// the collider's cell.
		Vector3 tmpCPosPlayer = centralPosPlayer();
		Vector3 tmpCPosCollider = gen_Level.centralPosBlock(col.transform.position);
		
		// With a trail and the player outside the collider's cell, when the row (moving
		// horizontally) or column (moving vertically) differs from lastWater, the cell one bl_w
		// behind the player is added.
		if(path.Count > 0 && (Mathf.Abs(tmpCPosPlayer.x - tmpCPosCollider.x) >= gen_Level.koef || Mathf.Abs(tmpCPosPlayer.y - tmpCPosCollider.y) >= gen_Level.koef)) {
			GameObject blPath = null;
			if(speed.x != 0 && Mathf.Abs(tmpCPosPlayer.y - lastWater.y) >= gen_Level.koef) {
				if(speed.x > 0) {
					// FindBlockByPos receives the probed point plus flags for its y >= 0 and x <
					// 0.
					blPath = gen_Level.FindBlockByPos(new Vector3(tmpCPosPlayer.x-gen_Level.bl_w, tmpCPosPlayer.y, 0), (tmpCPosPlayer.y >= 0), (tmpCPosPlayer.x-gen_Level.bl_w < 0)); // 0 - left
				} else {
					blPath = gen_Level.FindBlockByPos(new Vector3(tmpCPosPlayer.x+gen_Level.bl_w, tmpCPosPlayer.y, 0), (tmpCPosPlayer.y >= 0), (tmpCPosPlayer.x+gen_Level.bl_w < 0)); // 1 - right
				}
			} else if(speed.y != 0 && Mathf.Abs(tmpCPosPlayer.x - lastWater.x) >= gen_Level.koef) {
				if(speed.y > 0) {
					blPath = gen_Level.FindBlockByPos(new Vector3(tmpCPosPlayer.x, tmpCPosPlayer.y - gen_Level.bl_w, 0), (tmpCPosPlayer.y - gen_Level.bl_w >= 0), (tmpCPosPlayer.x < 0)); // 2 - bot
				}else {
					blPath = gen_Level.FindBlockByPos(new Vector3(tmpCPosPlayer.x, tmpCPosPlayer.y + gen_Level.bl_w, 0), (tmpCPosPlayer.y + gen_Level.bl_w >= 0), (tmpCPosPlayer.x < 0)); // 3 - top
				}
			}
			// FindBlockByPos may return null, in which case nothing is added.
			if(blPath!=null) {
				Vector3 posBlPath = blPath.transform.position;
				path.Add(new Vector2(posBlPath.x, posBlPath.y));
				blPath.tag = "path";
				((SpriteRenderer)blPath.GetComponent(typeof(SpriteRenderer))).color = new Color(0.5F, 0.5F, 0.5F);
				
				lastWater = posBlPath;
			}
		}
		// Adds the collider's cell once, when the player's centre lies in it and differs from
		// lastWater; grey marks trail cells, and Loser restores white.
		if(tmpCPosPlayer != lastWater && Mathf.Abs(tmpCPosPlayer.x - tmpCPosCollider.x) < gen_Level.koef && Mathf.Abs(tmpCPosPlayer.y - tmpCPosCollider.y) < gen_Level.koef)
		{
			path.Add(new Vector2(tmpCPosCollider.x, tmpCPosCollider.y));
			col.gameObject.tag = "path";
			((SpriteRenderer)col.gameObject.GetComponent(typeof(SpriteRenderer))).color = new Color(0.5F, 0.5F, 0.5F);
			lastWater = tmpCPosPlayer;
		}
	}
	
	/**
	 * Handler track
	 */
	public void triggerPath(Collider2D col)
	{
		// Loses if the player's own cell is this trail cell, or if the next cell in the direction
		// of speed is.
		Vector3 tmpCPosPlayer = centralPosPlayer();
		if(Mathf.Abs(tmpCPosPlayer.x - col.transform.position.x) < gen_Level.koef && Mathf.Abs(tmpCPosPlayer.y - col.transform.position.y) < gen_Level.koef) {
			Loser();
		} else {
			// E.g. moving right from centre (2.5,1.5) with bl_w 1 probes (3.5,1.5).
			if(speed.x > 0) {
				tmpCPosPlayer.x += gen_Level.bl_w;
			}else if(speed.x < 0) {
				tmpCPosPlayer.x -= gen_Level.bl_w;
			}else if(speed.y > 0) {
				tmpCPosPlayer.y += gen_Level.bl_w;
			}else if(speed.y < 0) {
				tmpCPosPlayer.y -= gen_Level.bl_w;
			}
			Debug.Log("Path: "+speed+" | "+tmpCPosPlayer+" | "+col.transform.position);
			if(Mathf.Abs(tmpCPosPlayer.x - col.transform.position.x) < gen_Level.koef && Mathf.Abs(tmpCPosPlayer.y - col.transform.position.y) < gen_Level.koef) {
				Loser();
			}
		}
	}
	/**
	 * Handler for exit trigger
	 */
	public void OnTriggerExit2D (Collider2D col)
	{
		// Clears the flag set on entry so moves toward that wall are allowed again.
		if(col.gameObject.tag == "wall")
		{
			if(col.gameObject.name == "top_wall") { 	arWalls[0] = false; }
			else if (col.gameObject.name == "right_wall") { arWalls[1] = false; }
			else if (col.gameObject.name == "bottom_wall") { arWalls[2] = false; }
			else if(col.gameObject.name == "left_wall") { arWalls[3] = false; }
		}
	}
	
	/**
	 * Player restart
	 */
	public void resetPlayer()
	{
		// Keeps z; velocity follows the zeroed speed at the next Update in Game state.
		transform.position = new Vector3(posPlayer.x, transform.position.y, transform.position.z);
		transform.position = new Vector3(transform.position.x, posPlayer.y, transform.position.z);
		speed.x = 0;
		speed.y = 0;
	}
	
	/**
	 * Loser - run away enemy
	 */
	public void Loser()
	{
		// Lives do not go below zero; a player with 1 life drops to 0 and the else branch below
		// ends the game.
		if(gen_Level.lives > 0)
			gen_Level.lives -= 1;
		
		// Discards the trail: cells go back to water and white so they can be drawn again.
		if(path.Count > 0) {
			GameObject[] pathBlocks = GameObject.FindGameObjectsWithTag("path");
			foreach(GameObject pathBlock in pathBlocks) {
				pathBlock.tag = "water";
				((SpriteRenderer)pathBlock.GetComponent(typeof(SpriteRenderer))).color = new Color(1, 1, 1);
			}
			path.Clear();
			path_type = PathType.None;
		}
		if(gen_Level.lives > 0) {
			if(gen_Level.audioOn) {
				audio.clip = AudioLooserClip;
				audio.Play();
			}
			// Stores remaining lives under GameLives.
			PlayerPrefs.SetInt("GameLives", gen_Level.lives);
			PlayerPrefs.Save();
			resetPlayer();
		} else {
			speed.x = 0;
			speed.y = 0;
			StartCoroutine(gen_Level.gameOver());
		}
	}
}
