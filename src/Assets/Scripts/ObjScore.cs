/*
 * Holds one high-score row as four strings, stored exactly as the constructor receives them.
 */
using UnityEngine;

[System.Serializable]
public class ObjScore
{
	public string Pos;
	public string Name;
	public string Score;
	public string Level;
	
	public ObjScore (string pos, string name, string score, string level)
	{
		Pos = pos;
		Name = name;
		Score = score;
		Level = level;
	}
}
