/*
 * Shows a full-screen background and a window where the player types a first and last name. Cancel
 * asks nameCreationMode to hide the window. Request this Name packs both strings into a cnEvent
 * and passes it to nameCreationMode.SubmitName.
 */
using UnityEngine;

public class CnGuiSubmitName : MonoBehaviour 
{
	public GUISkin thisGUISkin;
	
	public Rect fullWindowPos;
	
	public Texture bgTexture;
	
	public Rect mainWindowPos;
	public bool bGUIEnabled = true;
	
	public string strFirstName; 
	public string strLastName;
	
	public GUIStyle style;
	
	public CnCharNameCreationMode nameCreationMode;

	
	void Update ()
	{
	}
	
	
	void OnGUI () 
	{
		GUI.DrawTexture(fullWindowPos, bgTexture);
		
		GUI.skin = thisGUISkin;
		// Setting bGUIEnabled to false greys out and disables every control drawn after this line.
		GUI.enabled = bGUIEnabled;
		
		GUI.Window(41, mainWindowPos, DoSubmitWindow, "");
		
	}

	
	
	void DoSubmitWindow(int WindowID)
	{
		GUILayout.BeginVertical();
		
		//Type in a Name
		GUILayout.BeginHorizontal();
			
			GUILayout.Space(10);
			GUILayout.Label(TextManager.GetStr("Type in a Name"), style);
			
		GUILayout.EndHorizontal();
		

		GUILayout.Space(30);

			
		//Enter the name you wish to use
		GUILayout.BeginHorizontal();
		
			GUILayout.Space(10);
			GUILayout.Label(TextManager.GetStr("Enter the name you wish to use."), style);

		GUILayout.EndHorizontal();
		
		GUILayout.Space(15);

		//Type in your name here
		GUILayout.BeginHorizontal();
		
			GUILayout.FlexibleSpace();
			
			// The first name is capped at 8 characters and the last name at 16, and the field
			// returns the edited text each frame.
			strFirstName = GUILayout.TextField(strFirstName, 8, GUILayout.Width(100));
			strLastName = GUILayout.TextField(strLastName, 16, GUILayout.Width(150));
		
			GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.Space(20);
		
		//Request Button
		
		GUILayout.BeginHorizontal();

		GUILayout.FlexibleSpace();
		
		
			// Cancel button
			if ( GUILayout.Button(TextManager.GetStr("Cancel"), GUILayout.Width(130)) )
			{
				nameCreationMode.EnableSubmitNameWindow(false);
			}

			//Request this name button
			if (GUILayout.Button(TextManager.GetStr("Request this Name"), GUILayout.Width (200)))
			{
			  	// The first name goes in slot 0 and the last name in slot 1.
			  	cnEvent ev = new cnEvent();
			  	ev[0] = strFirstName;
			  	ev[1] = strLastName;
				nameCreationMode.SubmitName(ev);
			}

		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();

	}

	
	
}
