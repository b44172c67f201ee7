/*
 * Bundles one level's settings: two counts, a target percentage, a color and a path string, stored
 * as given.
 */
using UnityEngine;

[System.Serializable]
public class ObjLevel
{
	public int countEE;
	public int countWE;
	public int targetPrcnt;
	public Color colPole;
	public string pathPole;
	
	public ObjLevel (int cEE, int cWE, int tPrcnt, Color tColPole, string path)
	{
		countEE = cEE;
		countWE = cWE;
		targetPrcnt = tPrcnt;
		colPole = tColPole;
		pathPole = path;
	}
}
