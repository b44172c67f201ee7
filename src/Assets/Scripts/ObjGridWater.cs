/*
 * Pairs one grid block object with two flags that start false.
 */
using UnityEngine;

[System.Serializable]
public class ObjGridWater
{
	public GameObject block;
	public bool calc;
	public bool overEnemy;
	
	public ObjGridWater (GameObject bl)
	{
		block = bl;	
		calc = false;
		overEnemy = false;
	}
}
