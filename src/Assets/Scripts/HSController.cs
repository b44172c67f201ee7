using UnityEngine;
using System.Collections;

using Array = UnityScript.Lang.Array;

[System.Serializable]
public class HSController : MonoBehaviour
{
	public string url;
	public Array arScores = new Array();
	public ObjScore curScore;
	public bool loadScores = false;
	
	/**
	 * Posts the player's best score of the difficulty; with show, reads the player's row and the top rows back
	 */
	public IEnumerator postScore(string diff, bool show)
	{
		WWWForm form = new WWWForm();
		form.AddField("id", SystemInfo.deviceUniqueIdentifier);
		form.AddField("name", PlayerPrefs.GetString("Name", "Player"));
		form.AddField("score", PlayerPrefs.GetInt("HiScore" + diff, 0).ToString());
		form.AddField("level", PlayerPrefs.GetInt("HiLevel" + diff, 0).ToString());
		form.AddField("diff", diff);
		if (show) loadScores = true;
		WWW www = new WWW(url, form);
		yield return www;
		if (show) {
			loadScores = false;
			if (www.error == null) {
				// first line: the player's own row, then the table; a row is position, name, score, level
				string[] rows = www.text.Split('\n');
				arScores.Clear();
				for (int i = 0; i < rows.Length; i++) {
					string[] col = rows[i].Split('\t');
					if (col.Length < 4) continue;
					ObjScore row = new ObjScore(col[0], col[1], col[2], col[3]);
					if (i == 0) curScore = row; else arScores.push(row);
				}
			} else Debug.Log("High scores: " + www.error);
		}
	}
}
