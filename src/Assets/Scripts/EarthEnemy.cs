/*
 * Bounces a 2D rigidbody off wall, water and path triggers by flipping velocity components, and
 * asks the GenLevel on the object tagged pole whether nearby positions are water blocks. Awake
 * must run before any trigger so that the GenLevel reference is set. inTriggerWater lets the first
 * water or path overlap steer the enemy, and ignores further ones until an exit clears it.
 */
using UnityEngine;

[System.Serializable]
public class EarthEnemy : MonoBehaviour
{
	public bool inTriggerWater;
	
	private GenLevel gen_Level;
 
	public void Awake ()
	{
		// This fails if no object has the pole tag. Every grid probe below depends on this
		// reference.
		gen_Level = (GenLevel)GameObject.FindGameObjectWithTag("pole").GetComponent (typeof(GenLevel));
	}
	
	public void OnTriggerEnter2D (Collider2D col)
	{
		if(col.gameObject.tag == "wall")
		{
			Vector2 vel = rigidbody2D.velocity;			
			// When moving right, only right_wall flips x, and any other wall flips y. For example,
			// velocity (3,2) hitting another wall becomes (3,-2).
			if (vel.x > 0) {
				if (col.gameObject.name == "right_wall")
					vel.x *= -1;
				else
					vel.y *= -1;
			} else {
				if (col.gameObject.name == "left_wall")
					vel.x *= -1;
				else
					vel.y *= -1;
			}
			rigidbody2D.velocity = vel;
		}
		if(col.gameObject.tag == "water" || col.gameObject.tag == "path")
		{
			// Overlapping water colliders each fire an enter. The flag stops a second one from
			// flipping the velocity back.
			if(!inTriggerWater)
			{
				inTriggerWater = true;
				Vector2 vel = rigidbody2D.velocity;
				bool tUp = transform.position.y < 0;
				bool tLeft = transform.position.x < 0;
							
				// At an inner corner, the blocks one bl_w ahead on both axes are water, so both
				// components reverse. A zero component matches none of these four quadrant checks.
				if(vel.x > 0 && vel.y > 0)
				{
					if(gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x+gen_Level.bl_w, transform.position.y, transform.position.z), tUp, tLeft))
						if(gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x, transform.position.y+gen_Level.bl_w, transform.position.z), tUp, tLeft))
						{
							vel.x = Mathf.Abs(vel.x)*-1;
							vel.y = Mathf.Abs(vel.y)*-1;
							rigidbody2D.velocity = vel;		
							return;
						}
				}
				
				if(vel.x > 0 && vel.y < 0)
				{
					if(gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x+gen_Level.bl_w, transform.position.y, transform.position.z), tUp, tLeft))
						if(gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x, transform.position.y-gen_Level.bl_w, transform.position.z), tUp, tLeft))
						{
							vel.x = Mathf.Abs(vel.x)*-1;
							vel.y = Mathf.Abs(vel.y);
							rigidbody2D.velocity = vel;		
							return;
						}			
				}

				if(vel.x < 0 && vel.y > 0)
				{
					if(gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x-gen_Level.bl_w, transform.position.y, transform.position.z), tUp, tLeft))
						if(gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x, transform.position.y+gen_Level.bl_w, transform.position.z), tUp, tLeft))
						{
							vel.x = Mathf.Abs(vel.x);
							vel.y = Mathf.Abs(vel.y)*-1;
							rigidbody2D.velocity = vel;		
							return;
						}
				}
				
				if(vel.x < 0 && vel.y < 0)
				{
					if(gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x-gen_Level.bl_w, transform.position.y, transform.position.z), tUp, tLeft))
						if(gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x, transform.position.y-gen_Level.bl_w, transform.position.z), tUp, tLeft))
						{
							vel.x = Mathf.Abs(vel.x);
							vel.y = Mathf.Abs(vel.y);
							rigidbody2D.velocity = vel;		
							return;
						}
				}

				float sign = 1;

				// When the collider is offset more vertically than horizontally, it is treated as
				// a top or bottom face: y flips, and x flips too if the diagonal block on the
				// x-travel side is water. For example, with (2,3), a collider above, and water at
				// (x+bl_w, y-bl_w), the velocity becomes (-2,-3), otherwise (2,-3).
				if(Mathf.Abs(col.transform.position.x - transform.position.x) < Mathf.Abs(col.transform.position.y - transform.position.y))
				{
					if(vel.x < 0)
						sign = -1;
					
					if(vel.y > 0)
					{
						if(col.transform.position.y - transform.position.y > 0)
						{
							if(gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x + gen_Level.bl_w*sign, transform.position.y - gen_Level.bl_w, transform.position.z), tUp, tLeft))
								vel.x = Mathf.Abs(vel.x)*-1*sign;
							vel.y = Mathf.Abs(vel.y)*-1;
							rigidbody2D.velocity = vel;		
							return;
						}
					}
						
					// Unlike the upward branch, this one does not return. The new velocity is
					// applied at the end of the method.
					if(vel.y < 0)
					{
						if(col.transform.position.y - transform.position.y < 0)
						{
							if(gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x + gen_Level.bl_w*sign, transform.position.y + gen_Level.bl_w, transform.position.z), tUp, tLeft))
								vel.x = Mathf.Abs(vel.x)*-1*sign;
							vel.y = Mathf.Abs(vel.y);							
						}
					}					
				}else{
					// This is a left or right face: x reverses away from the collider, and y also
					// flips when the probed diagonal block is water.
					if(vel.y < 0)
						sign = -1;
					
					if(vel.x > 0)
					{
						if(col.transform.position.x - transform.position.x > 0)
						{						
							if(gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x - gen_Level.bl_w, transform.position.y + gen_Level.bl_w*sign, transform.position.z), tUp, tLeft))
								vel.y = Mathf.Abs(vel.y)*-1*sign;
							vel.x = Mathf.Abs(vel.x)*-1;
							rigidbody2D.velocity = vel;		
							return;
						}
					}
					
					if(vel.x < 0)
					{
						if(col.transform.position.x - transform.position.x < 0)
						{						
						if(gen_Level.IsWaterBlockByPos(new Vector3(transform.position.x + gen_Level.bl_w, transform.position.y + gen_Level.bl_w*sign, transform.position.z), tUp, tLeft))
							vel.y = Mathf.Abs(vel.y)*-1*sign;
						vel.x = Mathf.Abs(vel.x);
						}
					}
				}
				// This is reached when no face branch returned. If the collider lies behind the
				// direction of travel, vel is unchanged.
				rigidbody2D.velocity = vel;	
			}
		}
	}
	
	public void OnTriggerExit2D (Collider2D col)
	{
		// Any water or path exit clears the flag, even if another such collider still overlaps.
		if(col.gameObject.tag == "water" || col.gameObject.tag == "path")
		{
			if(inTriggerWater)
				inTriggerWater = false;
		}
	}
}
