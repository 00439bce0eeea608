/*
 * Draws a vertical launcher power gauge with four backing panels, an optional crosshair, a "POWER"
 * label and a hold-space tip. fPower, set from outside through SetPower, positions the gauge bar.
 * Repos runs at the start of every GUI pass, before any rect is used, and the caller's skin is
 * saved and put back afterwards.
 */
using UnityEngine;

public partial class CnGuiLauncher : MonoBehaviour {

	private float fPower=0;
	public GUISkin	skin;
	public GUIStyle back;
	public GUIStyle gage;
	public GUIStyle bar;
    public GUIStyle smalllabel;

	public Rect rectBack1;
	public Rect rectBack2;
	public Rect rectBack3;
	public Rect rectBack4;
    public Rect rectCross;
	public Rect rectPower;
	public Rect rectGage;
	public Rect rectGageArea;
	public Rect rectGageBar;
    public Rect rectTip;
    public Rect winBack;
    private Texture CrossTexture;

	bool bDown = false;
	
	public void SetPower(float f)
	{
		fPower=f;
	}
	public void Down()
	{
		bDown=true;
	}
  
	void OnGUI()
	{
		GUISkin bSkin = GUI.skin;
		GUI.skin = skin;
		GUI.depth = 9;
		Repos ();
		
		GUI.color = Color.white;

        GUI.BeginGroup(winBack);
		GUI.Label(rectBack1,"",back);
		GUI.Label(rectBack2,"",back);
		GUI.Label(rectBack3,"",back);
		GUI.Label(rectBack4,"",back);

        if(CrossTexture)
            GUI.DrawTexture(rectCross, CrossTexture);
		
		GUI.Label(rectPower,TextManager.GetStr("POWER"));
		
		GUI.BeginGroup(rectGage,gage);

        GUI.Label(rectTip, TextManager.GetStr("HOLD SPACE BAR TO SET POWER AND RELEASE TO FIRE"), smalllabel);
		GUI.BeginGroup(rectGageArea);
		
		Rect rectArea = rectGageArea;
		// fPower 0 places the bar at the bottom and 1 at the top; with an area 200 high, a bar 20
		// high and power 0.25, y = 180 × 0.75 = 135.
		rectGageBar.y = (rectArea.height- rectGageBar.height)*(1.0f-fPower);
		GUI.Label(rectGageBar,"",bar);
		
		GUI.EndGroup();
		
		GUI.EndGroup();
		GUI.EndGroup();
		GUI.skin = bSkin;
	}
}
