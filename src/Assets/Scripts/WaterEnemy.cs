/*
 * Bounces an enemy off earth cells and reacts to the player's trail and to water cells. On
 * entering earth it reflects its rigidbody velocity using IsWaterBlockByPos probes one bl_w away,
 * and latches inTriggerEarth until it leaves earth so further earth entries meanwhile are ignored.
 * Touching a path cell makes the player lose through PlayerControll.Loser. Overlapping water sets
 * that cell's overEnemy flag until exit.
 */
using UnityEngine;

[System.Serializable]
public class WaterEnemy : MonoBehaviour
{
	public bool inTriggerEarth = false;
	
	public Vector3 PathVel = new Vector3(0,0,0);
	
	private PlayerControll playerControl;
	private GenLevel gen_Level;
	
	// Use this for initialization
	public void Awake ()
	{
		playerControl = (PlayerControll)GameObject.FindGameObjectWithTag("player").GetComponent(typeof(PlayerControll));
		gen_Level = (GenLevel)GameObject.FindGameObjectWithTag("pole").GetComponent(typeof(GenLevel));
	}
	
	public void OnTriggerEnter2D (Collider2D col)
	{
		if(col.gameObject.tag == "earth" && !inTriggerEarth) {
			inTriggerEarth = true;
			
			Vector2 vel = rigidbody2D.velocity;
			
			// Quadrant flags for every IsWaterBlockByPos call here come from the enemy's own
			// position, not from the probed one.
			bool top = transform.position.y >= 0;
			bool left = transform.position.x < 0;
			
			// If neither neighbour in the direction of motion along x or along y is water, both
			// components reverse, e.g. (2,3) becomes (-2,-3).
			if(vel.x > 0 && vel.y > 0 && !gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x+gen_Level.bl_w, transform.position.y, transform.position.z), top, left) && !gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x, transform.position.y+gen_Level.bl_w, transform.position.z), top, left)) {
				vel.x = Mathf.Abs(vel.x) * -1;
				vel.y = Mathf.Abs(vel.y) * -1;
			} else if(vel.x > 0 && vel.y < 0 && !gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x+gen_Level.bl_w, transform.position.y, transform.position.z), top, left) && !gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x, transform.position.y-gen_Level.bl_w, transform.position.z), top, left)) {
				vel.x = Mathf.Abs(vel.x) * -1;
				vel.y = Mathf.Abs(vel.y);
			} else if(vel.x < 0 && vel.y > 0 && !gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x-gen_Level.bl_w, transform.position.y, transform.position.z), top, left) && !gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x, transform.position.y+gen_Level.bl_w, transform.position.z), top, left)) {
				vel.x = Mathf.Abs(vel.x);
				vel.y = Mathf.Abs(vel.y) * -1;
			} else if(vel.x < 0 && vel.y < 0 && !gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x-gen_Level.bl_w, transform.position.y, transform.position.z), top, left) && !gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x, transform.position.y-gen_Level.bl_w, transform.position.z), top, left)) {
				vel.x = Mathf.Abs(vel.x);
				vel.y = Mathf.Abs(vel.y);
			}
			else {
				// Otherwise the larger offset to the earth block picks which axis faces it.
				float sign = 1;
				// Earth mostly above or below: y turns away from it, and x also reverses when the
				// cell one step ahead in x and one step back in y is not water. If the enemy
				// already moves away from the block, vel is kept.
				if(Mathf.Abs(col.transform.position.x - transform.position.x) < Mathf.Abs(col.transform.position.y - transform.position.y)) {
					if(vel.x < 0) sign = -1;
					if(vel.y > 0 && col.transform.position.y - transform.position.y > 0) {
						if(!gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x+gen_Level.bl_w*sign, transform.position.y-gen_Level.bl_w, transform.position.z), top, left))
							vel.x = Mathf.Abs(vel.x) * -1 * sign;
						vel.y = Mathf.Abs(vel.y) * -1;
					} else if(vel.y < 0 && col.transform.position.y - transform.position.y < 0) {
						if(!gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x+gen_Level.bl_w*sign, transform.position.y+gen_Level.bl_w, transform.position.z), top, left))
							vel.x = Mathf.Abs(vel.x) * -1 * sign;
						vel.y = Mathf.Abs(vel.y);
					}
				} else {
					// Earth mostly left or right: mirror of the branch above with axes swapped,
					// probing one step back in x and ahead in y.
					if(vel.y < 0) sign = -1;
					if(vel.x > 0 && col.transform.position.x - transform.position.x > 0) {
						if(!gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x-gen_Level.bl_w, transform.position.y+gen_Level.bl_w*sign, transform.position.z), top, left))
							vel.y = Mathf.Abs(vel.y) * -1 * sign;
						vel.x = Mathf.Abs(vel.x) * -1;
					} else if(vel.x < 0 && col.transform.position.x - transform.position.x < 0) {
						if(!gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x+gen_Level.bl_w, transform.position.y+gen_Level.bl_w*sign, transform.position.z), top, left))
							vel.y = Mathf.Abs(vel.y) * -1 * sign;
						vel.x = Mathf.Abs(vel.x);
					}
				}
			}
			// Written back once, so only the chosen reflection applies.
			rigidbody2D.velocity = vel;
		} else if(col.gameObject.tag == "path") {
			// An enemy touching the trail costs the player a life, just as the player touching an
			// enemy does.
			playerControl.Loser();
		} else if(col.gameObject.tag == "water") {
			((WaterBlock)col.gameObject.GetComponent(typeof(WaterBlock))).overEnemy = true;
		}
	}
	
	public void OnTriggerExit2D (Collider2D col)
	{
		if(col.gameObject.tag == "earth") {
			// Any earth exit clears the latch, so the next earth entry can bounce again.
			if(inTriggerEarth) inTriggerEarth = false;
		} else if(col.gameObject.tag == "water") {
			((WaterBlock)col.gameObject.GetComponent(typeof(WaterBlock))).overEnemy = false;
		}
	}
}
