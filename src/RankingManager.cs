/*
 * Keeps a table of MAX_RANKINGS float scores in PlayerPrefs under keys built from format, with
 * index 0 holding the highest score.
 */
using UnityEngine;

public class RankingManager {
	private RankingManager () {}
	
	public static string format = "Player{0:0}";
	
	public static int MAX_RANKINGS = 10;
	
	public static int AddScore(float score) {
		int ret = MAX_RANKINGS;
		
		float temp = score;
		bool flg = true;
		for(int i = 0; i < MAX_RANKINGS; i++) {
			float score_ = PlayerPrefs.GetFloat(string.Format(format, i));
			// The new score takes the first slot it beats, and each displaced score moves down one
			// slot. With 50,30,10 in the table, adding 40 gives 50,40,30,10 and returns 1.
			if(score_ < temp) {
				PlayerPrefs.SetFloat(string.Format(format, i), temp);
				temp = score_;
				if(flg) {
					flg = false;
					ret = i;
				}
			}
		}
		
		return ret;
	}
	
	public static float GetScore(int i) {
		return PlayerPrefs.GetFloat(string.Format(format, i));
	}
}
