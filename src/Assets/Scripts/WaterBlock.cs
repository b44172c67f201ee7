/*
 * Cell flags: enemies toggle overEnemy; closed trail cells get isWater false.
 */
using UnityEngine;

[System.Serializable]
public class WaterBlock : MonoBehaviour
{
	public bool overEnemy = false;
	public Vector3 pos = new Vector3(0,0,0);
	public bool isWater = false;
}
