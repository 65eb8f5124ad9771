/*
 * Draws the title menu in design-size coordinates. It has a mouse sensitivity slider and buttons
 * that load "Game" or "Result" or quit the application; the quit button is hidden in the web
 * player. The title texture is drawn last.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TitleManager : MonoBehaviour {
	
	//標準サイズ
	public float width = 1024;
	public float height = 768;
	
	//コマンド類の置き場
	public Rect commandRect;
	//タイトルの置き場
	public Rect titleRect;
	//タイトルエリア
	public Texture titleTexture;
	
	//テキストとかスタイルとか
	public string startText;
	public string quitText;
	public string rankingText;
	public GUISkin skin;
	
	//感度クソ汚いので修正
	public static float sweet = 40;
	
	void OnGUI() {
		// On a 2048×1536 screen with the default 1024×768 design size, every rect is drawn at
		// twice its size.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / width, Screen.height / height, 1f));
		GUI.skin = skin;
		GUILayout.BeginArea(commandRect);
		
		//感度の調節
		GUILayout.BeginHorizontal();
		GUILayout.Label(string.Format("Mouse Sensiblity:{0:000}", Spin.sensiblity));
		// The int cast snaps the slider to whole values from 1 to 100. Because the field is
		// static, the value carries into the Game scene's Spin components.
		Spin.sensiblity = (int)GUILayout.HorizontalSlider(Spin.sensiblity, 1f, 100f);
		GUILayout.EndHorizontal();
		
		//残りの
		GUILayout.BeginHorizontal();
		if(GUILayout.Button(startText, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true))) {
			Application.LoadLevel("Game");
		}
		// The quit button is skipped in the web player.
		if(!Application.isWebPlayer && GUILayout.Button(quitText, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true))) {
			Application.Quit();
		}
		if(GUILayout.Button(rankingText, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true))) {
			Application.LoadLevel("Result");
		}
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		
		// The texture is drawn outside the layout area, at titleRect in design coordinates.
		GUI.DrawTexture(titleRect, titleTexture);
	}

}
