/*
 * Times a round made of a ready period followed by maxTime seconds of play, and draws the score
 * and the remaining time. When the round ends it stores totalScore in PlayerPrefs as
 * "currentScore" and loads nextLevel.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameManager : MonoBehaviour {
	public int totalScore = 0;
	
	public float maxTime;
	public float readyTime;
	
	public GUIStyle scoreStyle;
	public GUIStyle readyStyle;
	public GUIStyle timeStyle;
	
	public string nextLevel;
	
	float startTime;
	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}
	
	void FixedUpdate () {
		// With readyTime 3 and maxTime 60, the level changes once more than 63 seconds have passed
		// since Start.
		if(maxTime + readyTime < Time.time - startTime) {
			Debug.Log(Time.time - startTime);
			PlayerPrefs.SetInt("currentScore", totalScore);
			Application.LoadLevel(nextLevel);
		}
	}
	
	void OnGUI() {
		GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
		GUILayout.Label(string.Format("{0:0}pt", totalScore), scoreStyle);
		GUILayout.FlexibleSpace();
		// The clamp holds the display at maxTime during the ready period and at 0 after the end.
		GUILayout.Label(string.Format("{0:0.00}", Mathf.Clamp(maxTime + readyTime - (Time.time - startTime), 0, maxTime)), timeStyle);
		GUILayout.EndHorizontal();
		
		if(Ready()) {
			GUI.Label(new Rect(0,0,Screen.width,Screen.height), "Ready", readyStyle);
		}
	}
	
	public bool Ready () {
		return Time.time - startTime < readyTime;
	}
}
