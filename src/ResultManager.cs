/*
 * Shows the ranking list. If the game scene left a "currentScore" key, Start moves that score into
 * RankingManager and then deletes the key, so returning to this scene does not add it twice. The
 * row that received the new score is highlighted.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ResultManager : MonoBehaviour {
	public Rect scoreField;
	public int maxRank;
	
	public Rect backRect;
	public string backText;
	public GUISkin skin;
	public GUIStyle alertStyle;
	
	//標準サイズ
	public float width = 1024;
	public float height = 768;
	
	/// <summary>
	/// -1 means no new score. An unranked score returns MAX_RANKINGS, which matches no row as long
	/// as maxRank is at most that.
	/// </summary>
	int current = -1;
	
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("currentScore")) {
			current = RankingManager.AddScore(PlayerPrefs.GetInt("currentScore"));
			PlayerPrefs.DeleteKey("currentScore");
			PlayerPrefs.Save();
		}
	}
	
	void OnGUI() {
		// The GUI is scaled from the width×height design size to the actual screen.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / width, Screen.height / height, 1f));
		GUI.skin = skin;
		GUILayout.BeginArea(scoreField);
		for(int i = 0; i < maxRank; i++) {
			if(current == i) {
				GUILayout.Label(string.Format("{0:0}pt", RankingManager.GetScore(i)), alertStyle);
			}
			else {
				GUILayout.Label(string.Format("{0:0}pt", RankingManager.GetScore(i)));
			}
		}
		GUILayout.EndArea();
		
		if(GUI.Button(backRect, backText)) {
			Application.LoadLevel("Title");
		}
	}
}
