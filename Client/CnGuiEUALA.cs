/*
 * Draws a full-screen background and, over it, a window showing the agreement text in a scroll
 * view, a notice that acceptance is needed, and Decline and Accept buttons. OnGUI sets the skin
 * and opens the window, and DoEUALAWindow lays out its contents; the two buttons only play a
 * sound.
 */
using UnityEngine;

public class CnGuiEUALA : MonoBehaviour
{
	Rect rectFullWindow;

	public Texture texBGTexture;
	public TextAsset taEUALA;

	public Rect rectBox;
	public Rect rectBox2;

	public GUISkin skinCurSkin;

	public Vector2 vecScrollPos = Vector2.zero;
	
	void Update() {
	}

	void OnGUI() {
		GUI.skin = skinCurSkin;
		
		GUI.DrawTexture(rectFullWindow, texBGTexture);
	
		GUI.Window(10, rectBox, DoEUALAWindow, "", GUI.skin.GetStyle("Imagewindow"));
	}

	void DoEUALAWindow(int WindowID) {
		GUILayout.BeginVertical();

		GUILayout.Label(TextManager.GetStr("End User Access and License Agreement and Code of Conduct"));
		
		// vecScrollPos is fed back in on every OnGUI pass, so the scroll offset carries over from
		// frame to frame.
		vecScrollPos = GUILayout.BeginScrollView(vecScrollPos, GUILayout.Width(600), GUILayout.Height(300));

		// With no text asset assigned, the scroll view stays empty.
		if(taEUALA != null) {
			GUILayout.TextArea(taEUALA.text);
		}

		GUILayout.EndScrollView();
		
		
		GUILayout.Label(TextManager.GetStr("EUALA acceptance is required to log in to the game"));
		
		GUILayout.BeginHorizontal();

		GUILayout.FlexibleSpace();

		if(GUILayout.Button(TextManager.GetStr("Decline"), GUILayout.Width(100), GUILayout.Height(30))) {
			SoundUtil.Playsound("No_Button");
		}

		GUILayout.Space(30);

		if (GUILayout.Button(TextManager.GetStr("Accept"), GUILayout.Width(100), GUILayout.Height(30))) {
			SoundUtil.Playsound("Yes_Button");
		}
		
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
}
