/*
 * Draws and runs the character-selection screen with Unity's immediate-mode GUI: a full-screen
 * backdrop, a chain of ten scrolling strips, a camera view of the current character with rotate
 * buttons, four character slots with their action buttons, and a modal delete window. The
 * CnCharSelectionMode component on the same object, fetched in Awake, supplies the slot data and
 * flags and receives the select, rotate, create, delete and play actions. SetCharNames turns that
 * component's character list into display strings, and SetCurCharNameNLevel then picks which of
 * the five strip sets scrolls. The strips appear only after LoadAssets has filled those sets.
 * Update moves the strips and OnGUI draws them, and the two share rectBGFirst.
 */
using UnityEngine;
using System;

public class CnGuiCharSelection : MonoBehaviour
{
	/// <summary>
	/// Shown under the character view by DoAvatarWindow; SetCurCharNameNLevel copies it from
	/// arrNames and SetCharNames blanks it when no characters are counted.
	/// </summary>
	public string		strCurName;
	/// <summary>
	/// Formatted as "Level N" by SetCurCharNameNLevel; no code in this class draws it.
	/// </summary>
	public string		strLevel;
	public string		strLocation;

	//---------------//
	public GUISkin		skinCurSkin;

	/// <summary>
	/// Recomputed at the start of every OnGUI so it follows screen resizes; UpdateRotateBackground
	/// reads only its y, which is 0.
	/// </summary>
	Rect	rectFullScreen;
	public Rect 		rectCharRT, rectSelButton, rectEtcButton;
	Rect[]	rectBGFirst = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Repeat(new Rect(0, 0, 542, 350), 10));	// ten 542-wide strips from 418 to the foot of a 768-high screen
	public Rect 		rectButton0, rectButton1, rectButton2, rectButton3;
	public Rect 		rectLabel2;

	Texture			texBGBG;
	/// <summary>
	/// Refers to one of the arrays texBG0 to texBG4 itself, not a copy. It stays null until
	/// LoadAssets runs, and OnGUI draws no strips while it is null.
	/// </summary>
	Texture[]		texBGFirst;
	Texture[]		texBG0 = new Texture[10];	// each area's ten backdrop strips (LoadAssets)
	Texture[]		texBG1 = new Texture[10];
	Texture[]		texBG2 = new Texture[10];
	Texture[]		texBG3 = new Texture[10];
	Texture[]		texBG4 = new Texture[10];

	/// <summary>
	/// texDelBG is tinted dark to cover the screen and texDelWin is the dialog background;
	/// DoDelWindow draws both.
	/// </summary>
	public Texture	texDelBG;
	public Texture	texDelWin;
	/// <summary>
	/// While true, OnGUI disables the slot and avatar controls and opens the delete window; the
	/// delete buttons set it and only the window's Cancel clears it here.
	/// </summary>
	public bool		bDeletePressed = false;
	public bool		bDeleteButton = false;
	public bool		bDeleteUIEnabled = true;

	public Rect rectDelWindow;

	public string	strFirstName;

	/// <summary>
	/// Each flag gates one of the create, enter and delete buttons in DoSelWindow and DoSelWindow2;
	/// nothing in this class sets them.
	/// </summary>
	public bool	bCreateButtonEnable = false;
	public bool	bEnterButtonEnabled = false;
	public bool	bDeleteButtonEnable = false;
	
	string[]	arrNames = new string[4];	// the four character slots (SetCharNames)
	/// <summary>
	/// Parallel to arrNames by slot: the location prefix, the zone and the level.
	/// SetCurCharNameNLevel uses the zone entry to pick the backdrop set.
	/// </summary>
	string[]	arrZoneNames = new string[4];
	string[]	arrJalvelorNames = new string[4];
	int[]		arrLevels = new int[4];

	/// <summary>
	/// Input switch: Create, Enter and the subscription message turn it off, and SubscriptionOK and
	/// the delete window's Cancel turn it back on.
	/// </summary>
	public bool			bGUIEnabled = true;

	public Camera		cam;
	/// <summary>
	/// One camera per slot, indexed 0 to 3; a slot's entry is read whenever that slot holds a
	/// character.
	/// </summary>
	public Camera[]		camMyAvatars;

	CnCharSelectionMode	charSelectionMode;

	public bool bMusic;
	
	public Texture		bgTexture;

	public bool			bWarpShard = false;
	bool				bDoCutscene = false;

	/// <summary>
	/// Strip scroll speed in pixels per second; each Update moves the strips by
	/// Time.smoothDeltaTime * fSpeed, e.g. 80 * 0.0167 is about 1.3 pixels at 60 frames per second.
	/// </summary>
	public float	fSpeed = 80.0f;

	/// <summary>
	/// Loads the backdrop and five sets of ten strips, one set per area, and fetches only entries
	/// that are still null, so repeated calls reuse loaded textures. File suffixes run _1 to _10
	/// while indices run 0 to 9. It finishes by pointing the scroller at the training-ground set.
	/// </summary>
	public void LoadAssets()
	{
		if (texBGBG == null)
			texBGBG = AssetLoader.Load("UIAssets/UI_csBGs/CSBG.png", typeof(Texture)) as Texture;
			
		for (int i=0; i<10; i++)
		{
			if (texBG0[i] == null)
				texBG0[i] = AssetLoader.Load("UIAssets/UI_csBGs/CSTrainingGroundsBG_" + (i+1) + ".png", typeof(Texture)) as Texture;
			if (texBG1[i] == null)
				texBG1[i] = AssetLoader.Load("UIAssets/UI_csBGs/CSSuburbsBG_" + (i+1) + ".png", typeof(Texture)) as Texture;
			if (texBG2[i] == null)
				texBG2[i] = AssetLoader.Load("UIAssets/UI_csBGs/CSDowntownBG_" + (i+1) + ".png", typeof(Texture)) as Texture;
			if (texBG3[i] == null)
				texBG3[i] = AssetLoader.Load("UIAssets/UI_csBGs/CSWildsBG_" + (i+1) + ".png", typeof(Texture)) as Texture;
			if (texBG4[i] == null)
				texBG4[i] = AssetLoader.Load("UIAssets/UI_csBGs/CSDarklandsBG_" + (i+1) + ".png", typeof(Texture)) as Texture;
		}
		
		texBGFirst = texBG0;
		
	}
	
	/// <summary>
	/// Drops every texture reference and points the scroller back at texBG0, whose entries are now
	/// null. OnGUIRotateBackground skips null entries, so OnGUI keeps running and draws no strips
	/// until LoadAssets runs again.
	/// </summary>
	public void FreeAssets()
	{
		texBGBG		= null;
		
		for (int i=0; i<10; i++)
		{
			texBG0[i] = null;
			texBG1[i] = null;
			texBG2[i] = null;
			texBG3[i] = null;
			texBG4[i] = null;
		}
		
		texBGFirst = texBG0;
		
		// The references are cleared before this call, so this component no longer holds the
		// textures when it runs.
		JalvelorLoader.GabageCollect();
		Logger.Log("Lobby Gabage Collect");
	}

	// The selection mode on the same object, whose character list this screen draws (nothing else
	// sets it).
	void Awake()
	{
		charSelectionMode = GetComponent(typeof(CnCharSelectionMode)) as CnCharSelectionMode;
	}

	// Update is called once per frame
	void Update () 
	{
		// The strips move here rather than in OnGUI, which Unity calls several times per frame for
		// layout, repaint and input; here they advance once per frame.
		UpdateRotateBackground();
	}

	// Draws the screen (nothing else drew it): the backdrop and its scrolling strips, the chosen
	// character's view (rectCharRT), the slots and buttons (rectSelButton), and the delete window
	// over them while it is open. Clicks are off while bGUIEnabled is false or a message box is up.
	void OnGUI()
	{
		// A higher depth draws this GUI behind the OnGUI output of components with a lower depth.
		GUI.depth = 10;
		GUI.skin = skinCurSkin;
		rectFullScreen = new Rect(0, 0, Screen.width, Screen.height);
		if (texBGBG)
			GUI.DrawTexture(rectFullScreen, texBGBG);
		if (texBGFirst != null)
			OnGUIRotateBackground();

		// GUI.enabled is restored before GUI.Window because the delete dialog has to take clicks
		// while bDeletePressed disables everything under it.
		GUI.enabled = bGUIEnabled && !bDeletePressed && !cnSystemMessageManager.IsSysPopUp();
		DoAvatarWindow(rectCharRT);
		DoSelWindow(rectSelButton);
		GUI.enabled = true;

		if (bDeletePressed)
			GUI.Window(0, rectFullScreen, DoDelWindow, "", GUIStyle.none);
	}

	/// <summary>
	/// Draws the four slots inside rectPos, then the delete, create, enter and music controls. All
	/// rects are relative to the group, and so is Event.current.mousePosition. Each slot sits about
	/// 97 pixels below the one before: the name rows are at 52, 148, 244 and 341. A filled slot 0
	/// is always selectable. Slot 1 needs iOpenBeta 0. Slots 2 and 3 also need a nonzero
	/// iPaymentFlag. When these checks fail, a locked overlay is drawn over the slot.
	/// </summary>
	void DoSelWindow(Rect rectPos)
	{
		GUI.BeginGroup(rectPos);

		Rect rectTitle = new Rect(134, 2, 217, 25);
		GUI.Label(rectTitle, TextManager.GetStr("SELECT A CHARACTER"), "Transparent2");

		// An empty slot shows a frame, a label and the disk pair, but no avatar camera.
		if(charSelectionMode.arrCharacterInfo[0].bEmpty)	
		{			
			// if this slot is empty
			GUI.Label(rectButton0, "", "CharButtonEmpty");
			Rect rectNew = new Rect(220, 71, 63, 15);
			GUI.Label(rectNew, TextManager.GetStr("EMPTY"), "Transparent3");

			Rect rectDiskBack1 = new Rect(23, 93, 69, 23);
			GUI.Label(rectDiskBack1, "", "DiskBack");
			Rect rectDiskFront1 = new Rect(23, 106, 69, 23);
			GUI.Label(rectDiskFront1, "", "DiskFront");
		}
		else
		{
			if(charSelectionMode.iCurCharacterIndex == 0)//if it's already selected, just show without button
			{	
				GUI.Label(rectButton0, "", "CharButtonOver");
			}
			else
			{
				if(GUI.Button(rectButton0, "", "CharButton"))
				{
               				SoundUtil.ButtonSound();
					charSelectionMode.SetCurCharacter(0);
				}
			}
			
			// Layering follows draw order: disk back first, then the slot's camera view, then disk
			// front, because later IMGUI draws land on top.
			Rect rectDiskBack1 = new Rect(23, 93, 69, 23);
			GUI.Label(rectDiskBack1, "", "DiskBack");

			Rect rectAvatar0 = new Rect(26, 31, 63, 85);
			AvatarUtil.DrawCamera(rectAvatar0, camMyAvatars[0]);

			Rect rectDiskFront1 = new Rect(23, 106, 69, 23);
			GUI.Label(rectDiskFront1, "", "DiskFront");
					
			// A hovered or current slot uses the "Down" styles. With input off, only the "Up"
			// styles appear, even for the current slot.
			if((rectButton0.Contains(Event.current.mousePosition) || charSelectionMode.iCurCharacterIndex == 0) && bGUIEnabled)
			{
				Rect rectName1 = new Rect(85, 52, 370, 16);
				GUI.Label(rectName1, arrNames[0], "CharNameDown");
				Rect rectLevel = new Rect(98, 70, 97, 16);
				GUI.Label(rectLevel, TextManager.GetStr("LEVEL") + " " + arrLevels[0], "CharNameDown");

				// A slot still in character creation has an empty zone, so its parts are joined by
				// spaces only. Other slots join a prefix P and a zone Z as "P - Z".
				if (arrJalvelorNames[0] == TextManager.GetStr("CHARACTER CREATION"))
				{
					Rect rectLocation = new Rect(98, 87, 250, 16);
					GUI.Label(rectLocation,  arrJalvelorNames[0]+ "  " + arrZoneNames[0], "CharNameDown");
				}
				else
				{
					Rect rectLocation = new Rect(98, 87, 250, 16);
					GUI.Label(rectLocation,  arrJalvelorNames[0]+ " - " + arrZoneNames[0], "CharNameDown");
				}
			}
			else
			{
				Rect rectName1 = new Rect(85, 52, 370, 16);
				GUI.Label(rectName1, arrNames[0], "CharNameUp");
				Rect rectLevel = new Rect(98, 70, 97, 16);
				GUI.Label(rectLevel, TextManager.GetStr("LEVEL") + " " + arrLevels[0], "CharLevelUp");
				
				if (arrJalvelorNames[0] == TextManager.GetStr("CHARACTER CREATION"))
				{
					Rect rectLocation = new Rect(98, 87, 250, 16);
					GUI.Label(rectLocation,  arrJalvelorNames[0]+ "  " + arrZoneNames[0], "CharLevelUp");
				}
				else
				{
					Rect rectLocation = new Rect(98, 87, 250, 16);
					GUI.Label(rectLocation,  arrJalvelorNames[0]+ " - " + arrZoneNames[0], "CharLevelUp");
				}
			}
		}

		if(charSelectionMode.arrCharacterInfo[1].bEmpty)
		{
			// In open beta, an empty slot 1 shows as locked instead of empty.
			if (charSelectionMode.iOpenBeta == 1) // OPENBETA: hack
			{
				Rect rectSlot1 = new Rect(rectButton1);
				GUI.Label(rectSlot1, "", "CharButtonSubscription");

				Rect rectNew1 = new Rect(165, 162, 172, 16);
				GUI.Label(rectNew1, TextManager.GetStr("PREMIUM ACCESS ONLY"), "Transparent3");

				Rect rectLockBut = new Rect(42, 176, 32, 36);
				GUI.Label(rectLockBut, "", "CharLock");
			}
			else
			{
				// if this slot is empty
				Rect rectSlot1 = new Rect(rectButton1);
				GUI.Label(rectSlot1, "", "CharButtonEmpty");
				Rect rectNew = new Rect(220, 169, 63, 15);
				GUI.Label(rectNew, TextManager.GetStr("EMPTY"), "Transparent3");

				Rect rectDiskBack1 = new Rect(23, 190, 69, 23);
				GUI.Label(rectDiskBack1, "", "DiskBack");
				Rect rectDiskFront1 = new Rect(23, 203, 69, 23);
				GUI.Label(rectDiskFront1, "", "DiskFront");
			}
		}
		else
		{
			// Slot 1 gets a select button only outside open beta; in open beta the overlay further
			// down covers it.
			if (charSelectionMode.iOpenBeta == 0)
			{
				if(charSelectionMode.iCurCharacterIndex == 1)//if it's already selected, just show without button
				{	
					GUI.Label(rectButton1, "", "CharButtonOver");
				}
				else
				{
					if(GUI.Button(rectButton1, "", "CharButton"))
					{
               		                        SoundUtil.ButtonSound();	
						charSelectionMode.SetCurCharacter(1);
					}
				}
			}
			
			// Unlike slot 0, this slot draws its avatar inside both text branches.
			if((rectButton1.Contains(Event.current.mousePosition) || charSelectionMode.iCurCharacterIndex == 1) && bGUIEnabled && charSelectionMode.iOpenBeta == 0)
			{
				Rect rectName2 = new Rect(85, 148, 370, 16);
				GUI.Label(rectName2, arrNames[1], "CharNameDown");
				Rect rectLevel1 = new Rect(98, 166, 97, 16);
				GUI.Label(rectLevel1, TextManager.GetStr("LEVEL") + " " + arrLevels[1], "CharNameDown");

				if (arrJalvelorNames[1] == TextManager.GetStr("CHARACTER CREATION"))
				{
					Rect rectLocation2 = new Rect(98, 184, 250, 16);
					GUI.Label(rectLocation2,  arrJalvelorNames[1]+ "  " + arrZoneNames[1], "CharNameDown");
				}
				else
				{
					Rect rectLocation2 = new Rect(98, 184, 250, 16);
					GUI.Label(rectLocation2,  arrJalvelorNames[1]+ " - " + arrZoneNames[1], "CharNameDown");
				}

				Rect rectDiskBack2 = new Rect(23, 190, 69, 23);
				GUI.Label(rectDiskBack2, "", "DiskBack");

				Rect rectAvatar1 = new Rect(26, 128, 63, 85);
				AvatarUtil.DrawCamera(rectAvatar1, camMyAvatars[1]);

				Rect rectDiskFront2 = new Rect(23, 203, 69, 23);
				GUI.Label(rectDiskFront2, "", "DiskFront");
			}
			else
			{
				Rect rectName2 = new Rect(85, 148, 370, 16);
				GUI.Label(rectName2, arrNames[1], "CharNameUp");
				Rect rectLevel1 = new Rect(98, 166, 97, 16);
				GUI.Label(rectLevel1, TextManager.GetStr("LEVEL") + " " + arrLevels[1], "CharLevelUp");
				
				if (arrJalvelorNames[1] == TextManager.GetStr("CHARACTER CREATION"))
				{
					Rect rectLocation2 = new Rect(98, 184, 250, 16);
					GUI.Label(rectLocation2,  arrJalvelorNames[1]+ "  " + arrZoneNames[1], "CharLevelUp");
				}
				else
				{
					Rect rectLocation2 = new Rect(98, 184, 250, 16);
					GUI.Label(rectLocation2,  arrJalvelorNames[1]+ " - " + arrZoneNames[1], "CharLevelUp");
				}

				Rect rectDiskBack2 = new Rect(23, 190, 69, 23);
				GUI.Label(rectDiskBack2, "", "DiskBack");

				Rect rectAvatar1 = new Rect(26, 128, 63, 85);
				AvatarUtil.DrawCamera(rectAvatar1, camMyAvatars[1]);

				Rect rectDiskFront2 = new Rect(23, 203, 69, 23);
				GUI.Label(rectDiskFront2, "", "DiskFront");
			}

			// OPENBETA: hack - make sure players can't select their character if it's open beta
			if (charSelectionMode.iOpenBeta == 1)
			{
				Rect rectSlot1 = new Rect(rectButton1);
				GUI.Label(rectSlot1, "", "CharButtonSubscription");
				Rect rectNew1 = new Rect(165, 162, 172, 16);
				GUI.Label(rectNew1, TextManager.GetStr("PREMIUM ACCESS ONLY"), "Transparent3");

				Rect rectDiskBack2 = new Rect(23, 190, 69, 23);
				GUI.Label(rectDiskBack2, "", "DiskBack");

				Rect rectAvatar1 = new Rect(26, 128, 63, 85);
				AvatarUtil.DrawCamera(rectAvatar1, camMyAvatars[1]);

				Rect rectDiskFront2 = new Rect(23, 203, 69, 23);
				GUI.Label(rectDiskFront2, "", "DiskFront");

				Rect rectLockBut1 = new Rect(42, 176, 32, 36);
				GUI.Label(rectLockBut1, "", "CharLock");
			}
		}
			

		if(charSelectionMode.arrCharacterInfo[2].bEmpty)
		{
			// iPaymentFlag is static on CnCharSelectionMode, so every instance shares it. A zero
			// value, or open beta, locks slots 2 and 3.
			if( CnCharSelectionMode.iPaymentFlag == 0 || charSelectionMode.iOpenBeta == 1 /* OPENBETA: hack */ )
			{
				Rect rectSlot2 = new Rect(rectButton2);
				GUI.Label(rectSlot2, "", "CharButtonSubscription");
				
				Rect rectNew2 = new Rect(165, 264, 172, 16);
				GUI.Label(rectNew2, TextManager.GetStr("PREMIUM ACCESS ONLY"), "Transparent3");

				Rect rectLockBut1 = new Rect(42, 273, 32, 36);
				GUI.Label(rectLockBut1, "", "CharLock");
			}
			else
			{
				// if this slot is empty
				Rect rectSlot2 = new Rect(rectButton2);
				GUI.Label(rectSlot2, "", "CharButtonEmpty");
				Rect rectNew = new Rect(220, 265, 63, 15);
				GUI.Label(rectNew, TextManager.GetStr("EMPTY"), "Transparent3");

				Rect rectDiskBack1 = new Rect(23, 287, 69, 23);
				GUI.Label(rectDiskBack1, "", "DiskBack");
				Rect rectDiskFront1 = new Rect(23, 300, 69, 23);
				GUI.Label(rectDiskFront1, "", "DiskFront");
			}
		}
		else
		{
			// The same two conditions, inverted, gate both the select button and the "Down" text
			// styles for slots 2 and 3.
			if (CnCharSelectionMode.iPaymentFlag != 0 && charSelectionMode.iOpenBeta == 0)
			{
				if(charSelectionMode.iCurCharacterIndex == 2)//if it's already selected, just show without button
				{	
					GUI.Label(rectButton2, "", "CharButtonOver");
				}
				else
				{
		        		if(GUI.Button(rectButton2, "", "CharButton"))
		        		{
                    					SoundUtil.ButtonSound();
							charSelectionMode.SetCurCharacter(2);
		        		}
				}
			}
			if((rectButton2.Contains(Event.current.mousePosition) || charSelectionMode.iCurCharacterIndex == 2) && bGUIEnabled && CnCharSelectionMode.iPaymentFlag != 0 && charSelectionMode.iOpenBeta == 0)
			{
				Rect rectName1 = new Rect(85, 244, 370, 16);
				GUI.Label(rectName1, arrNames[2], "CharNameDown");
				Rect rectLevel = new Rect(98, 262, 97, 16);
				GUI.Label(rectLevel, TextManager.GetStr("LEVEL") + " " + arrLevels[2], "CharNameDown");

				if (arrJalvelorNames[2] == TextManager.GetStr("CHARACTER CREATION"))
				{
					Rect rectLocation = new Rect(98, 280, 250, 16);
					GUI.Label(rectLocation,  arrJalvelorNames[2]+ "  " + arrZoneNames[2], "CharNameDown");
				}
				else
				{
					Rect rectLocation = new Rect(98, 280, 250, 16);
					GUI.Label(rectLocation,  arrJalvelorNames[2]+ " - " + arrZoneNames[2], "CharNameDown");
				}

				Rect rectDiskBack1 = new Rect(23, 287, 69, 23);
				GUI.Label(rectDiskBack1, "", "DiskBack");

				Rect rectAvatar0 = new Rect(26, 225, 63, 85);
				AvatarUtil.DrawCamera(rectAvatar0, camMyAvatars[2]);

				Rect rectDiskFront1 = new Rect(23, 300, 69, 23);
				GUI.Label(rectDiskFront1, "", "DiskFront");
			}
			else
			{
				Rect rectName3 = new Rect(85, 244, 370, 16);
				GUI.Label(rectName3, arrNames[2], "CharNameUp");
				Rect rectLevel = new Rect(98, 262, 97, 16);
				GUI.Label(rectLevel, TextManager.GetStr("LEVEL") + " " + arrLevels[2], "CharLevelUp");

				if (arrJalvelorNames[2] == TextManager.GetStr("CHARACTER CREATION"))
				{
					Rect rectLocation = new Rect(98, 280, 250, 16);
					GUI.Label(rectLocation,  arrJalvelorNames[2]+ "  " + arrZoneNames[2], "CharLevelUp");
				}
				else
				{
					Rect rectLocation = new Rect(98, 280, 250, 16);
					GUI.Label(rectLocation,  arrJalvelorNames[2]+ " - " + arrZoneNames[2], "CharLevelUp");
				}

				Rect rectDiskBack1 = new Rect(23, 287, 69, 23);
				GUI.Label(rectDiskBack1, "", "DiskBack");

				Rect rectAvatar0 = new Rect(26, 225, 63, 85);
				AvatarUtil.DrawCamera(rectAvatar0, camMyAvatars[2]);

				Rect rectDiskFront1 = new Rect(23, 300, 69, 23);
				GUI.Label(rectDiskFront1, "", "DiskFront");
			}

			// OPENBETA: hack - make sure players can't select their character if it's open beta
			if (CnCharSelectionMode.iPaymentFlag == 0 || charSelectionMode.iOpenBeta == 1)
			{
				Rect rectSlot2 = new Rect(rectButton2);
				GUI.Label(rectSlot2, "", "CharButtonSubscription");
				Rect rectNew1 = new Rect(165, 264, 172, 16);
				GUI.Label(rectNew1, TextManager.GetStr("PREMIUM ACCESS ONLY"), "Transparent3");

				Rect rectDiskBack1 = new Rect(23, 287, 69, 23);
				GUI.Label(rectDiskBack1, "", "DiskBack");

				Rect rectAvatar0 = new Rect(26, 225, 63, 85);
				AvatarUtil.DrawCamera(rectAvatar0, camMyAvatars[2]);

				Rect rectDiskFront1 = new Rect(23, 300, 69, 23);
				GUI.Label(rectDiskFront1, "", "DiskFront");

				Rect rectLockBut1 = new Rect(42, 273, 32, 36);
				GUI.Label(rectLockBut1, "", "CharLock");
			}
		}
			
		// Slot 3 follows the rules of slot 2, one row, about 97 pixels, lower.
		if(charSelectionMode.arrCharacterInfo[3].bEmpty)
		{
			if ( CnCharSelectionMode.iPaymentFlag == 0 || charSelectionMode.iOpenBeta == 1 /* OPENBETA: hack */)
			{
				Rect rectSlot3 = new Rect(rectButton3);
				GUI.Label(rectSlot3, "", "CharButtonSubscription");
				
				Rect rectNew3 = new Rect(165, 361, 172, 16);
				GUI.Label(rectNew3, TextManager.GetStr("PREMIUM ACCESS ONLY"), "Transparent3");

				Rect rectLockBut2 = new Rect(42, 370, 32, 36);
				GUI.Label(rectLockBut2, "", "CharLock");	
			}
			else
			{
				// if this slot is empty
				Rect rectSlot3 = new Rect(rectButton3);
				GUI.Label(rectSlot3, "", "CharButtonEmpty");
				Rect rectNew = new Rect(220, 362, 63, 15);
				GUI.Label(rectNew, TextManager.GetStr("EMPTY"), "Transparent3");

				Rect rectDiskBack1 = new Rect(23, 383, 69, 23);
				GUI.Label(rectDiskBack1, "", "DiskBack");
				Rect rectDiskFront1 = new Rect(23, 396, 69, 23);
				GUI.Label(rectDiskFront1, "", "DiskFront");
			}
		}
		else
		{
			if(CnCharSelectionMode.iPaymentFlag != 0 && charSelectionMode.iOpenBeta == 0)
			{
				if(charSelectionMode.iCurCharacterIndex == 3)//if it's already selected, just show without button
				{	
					GUI.Label(rectButton3, "", "CharButtonOver");
				}
				else
				{
        					if(GUI.Button(rectButton3, "", "CharButton"))
        					{
                       				SoundUtil.ButtonSound();
							charSelectionMode.SetCurCharacter(3);
						}
				}
			}
			if((rectButton3.Contains(Event.current.mousePosition) || charSelectionMode.iCurCharacterIndex == 3) && CnCharSelectionMode.iPaymentFlag != 0 && bGUIEnabled && charSelectionMode.iOpenBeta == 0)
			{
				Rect rectName1 = new Rect(85, 341, 370, 16);
				GUI.Label(rectName1, arrNames[3], "CharNameDown");
				Rect rectLevel = new Rect(98, 359, 97, 16);
				GUI.Label(rectLevel, TextManager.GetStr("LEVEL") + " " + arrLevels[3], "CharNameDown");

				if (arrJalvelorNames[3] == TextManager.GetStr("CHARACTER CREATION"))
				{
					Rect rectLocation = new Rect(98, 377, 250, 16);
					GUI.Label(rectLocation,  arrJalvelorNames[3]+ "  " + arrZoneNames[3], "CharNameDown");
				}
				else
				{
					Rect rectLocation = new Rect(98, 377, 250, 16);
					GUI.Label(rectLocation,  arrJalvelorNames[3]+ " - " + arrZoneNames[3], "CharNameDown");
				}

				Rect rectDiskBack1 = new Rect(23, 383, 69, 23);
				GUI.Label(rectDiskBack1, "", "DiskBack");

				Rect rectAvatar0 = new Rect(26, 321, 63, 85);
				AvatarUtil.DrawCamera(rectAvatar0, camMyAvatars[3]);

				Rect rectDiskFront1 = new Rect(23, 396, 69, 23);
				GUI.Label(rectDiskFront1, "", "DiskFront");
			}
			else
			{
				Rect rectName1 = new Rect(85, 341, 370, 16);
				GUI.Label(rectName1, arrNames[3], "CharNameUp");
				Rect rectLevel = new Rect(98, 359, 97, 16);
				GUI.Label(rectLevel, TextManager.GetStr("LEVEL") + " " + arrLevels[3], "CharLevelUp");

				if (arrJalvelorNames[3] == TextManager.GetStr("CHARACTER CREATION"))
				{
					Rect rectLocation = new Rect(98, 377, 250, 16);
					GUI.Label(rectLocation,  arrJalvelorNames[3]+ "  " + arrZoneNames[3], "CharLevelUp");
				}
				else
				{
					Rect rectLocation = new Rect(98, 377, 250, 16);
					GUI.Label(rectLocation,  arrJalvelorNames[3]+ " - " + arrZoneNames[3], "CharLevelUp");
				}

				Rect rectDiskBack1 = new Rect(23, 383, 69, 23);
				GUI.Label(rectDiskBack1, "", "DiskBack");

				Rect rectAvatar0 = new Rect(26, 321, 63, 85);
				AvatarUtil.DrawCamera(rectAvatar0, camMyAvatars[3]);

				Rect rectDiskFront1 = new Rect(23, 396, 69, 23);
				GUI.Label(rectDiskFront1, "", "DiskFront");
			}

			// OPENBETA: hack - make sure players can't select their character if it's open beta
			if (CnCharSelectionMode.iPaymentFlag == 0 || charSelectionMode.iOpenBeta == 1)
			{
				Rect rectSlot3 = new Rect(rectButton3);
				GUI.Label(rectSlot3, "", "CharButtonSubscription");
				Rect rectNew1 = new Rect(165, 361, 172, 16);
				GUI.Label(rectNew1, TextManager.GetStr("PREMIUM ACCESS ONLY"), "Transparent3");

				Rect rectDiskBack1 = new Rect(23, 383, 69, 23);
				GUI.Label(rectDiskBack1, "", "DiskBack");

				Rect rectAvatar0 = new Rect(26, 321, 63, 85);
				AvatarUtil.DrawCamera(rectAvatar0, camMyAvatars[3]);

				Rect rectDiskFront1 = new Rect(23, 396, 69, 23);
				GUI.Label(rectDiskFront1, "", "DiskFront");

				Rect rectLockBut2 = new Rect(42, 370, 32, 36);
				GUI.Label(rectLockBut2, "", "CharLock");
			}
		}

		// With iPaymentFlag 0, releasing the mouse over slot 2 or 3 opens an OK message box. A raw
		// MouseUp check is used because locked slots have no button. bGUIEnabled goes false first,
		// so later passes cannot open a second box.
		if(CnCharSelectionMode.iPaymentFlag == 0)
		{
			if(rectButton3.Contains(Event.current.mousePosition) || rectButton2.Contains(Event.current.mousePosition))
			{
				// show subscription message
				if (Event.current.type == EventType.MouseUp && bGUIEnabled)
				{
					bGUIEnabled = false;
					// The string "SubscriptionOK" matches the method at the end of this class,
					// which sets bGUIEnabled back to true.
					cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, this.gameObject, "SubscriptionOK", "", "Subscription only");
				}
			}
		}

		if (bDeleteButtonEnable)
		{
			Rect rectDelButton = new Rect(47, 449, 188, 25);
			if(GUI.Button(rectDelButton, TextManager.GetStr("DELETE CHARACTER"), "QuitButton"))
			{  
                    		SoundUtil.ButtonSound();
				// This only opens the window; the deletion itself waits for a name to be typed in
				// DoDelWindow.
				bDeletePressed = true;
			}
		}

		if (bCreateButtonEnable)
		{
			Rect rectCreateButton = new Rect(244, 449, 188, 25);
			if(GUI.Button(rectCreateButton, TextManager.GetStr("CREATE CHARACTER"), "CreateButton"))
			{  
				// clicking here should launch a scene where the logger can choose the appearance of their character
                    		SoundUtil.ButtonSound();
				// Input goes off before control passes to the mode object, and nothing in this
				// class turns it back on after Create or Enter.
				bGUIEnabled = false;
				charSelectionMode.CreateCharacter();
			}
		}
		
		if (bEnterButtonEnabled)
		{
			Rect rectEnterButton = new Rect(83, 503, 325, 57);
			if(GUI.Button(rectEnterButton, TextManager.GetStr("ENTER THE GAME"), "EnterGame"))
			{
                   		SoundUtil.ButtonSound();
				bGUIEnabled = false;
				charSelectionMode.Play();
			}
		}
		
		Rect rectMusicButton = new Rect(225, 567, 86, 30);
		// GUI.Toggle returns the new state. Comparing it with bMusic detects a click, so
		// ResetMusicOff runs once per change rather than every pass.
		bool bMusicCheck =  GUI.Toggle(rectMusicButton, bMusic, "", "MusicToggle");
		if(bMusicCheck != bMusic) 
		{
			bMusic = bMusicCheck;
			ResetMusicOff();
		}

	// Pairs with the BeginGroup at the top; DoSelWindow has no early return, so every pass reaches
	// it.
	GUI.EndGroup();
	}

	/// <summary>
	/// A layout-based version of the three action buttons. Each row starts with FlexibleSpace,
	/// which pushes its button to the right edge of rectPos. A press has the same effect as the
	/// matching button in DoSelWindow. The last row holds only space.
	/// </summary>
	void DoSelWindow2(Rect rectPos)
	{
		 GUILayout.BeginArea(rectPos);
		 GUILayout.BeginVertical();
		 GUILayout.BeginHorizontal();
		
		 GUILayout.FlexibleSpace();
		 // Because of short-circuit evaluation, the Enter button is not even laid out while
		 // bEnterButtonEnabled is false.
		 if( bEnterButtonEnabled && GUILayout.Button( TextManager.GetStr("Enter the Game"), GUILayout.Width(310), GUILayout.Height(60) ) ) 
		 {
				SoundUtil.ButtonSound();
				bGUIEnabled = false;
				charSelectionMode.Play();
		 }
		GUILayout.EndHorizontal();
		GUILayout.Space(5);

		GUILayout.BeginHorizontal();
		 GUILayout.FlexibleSpace();
		if(bCreateButtonEnable) 
		{
			if( GUILayout.Button( TextManager.GetStr("Create Character"), GUILayout.Width(250), GUILayout.Height(40) ) )  
			{
             			SoundUtil.ButtonSound();
				bGUIEnabled = false;
				// clicking here should launch a scene where the logger can choose the appearance of their character
				charSelectionMode.CreateCharacter();
			}
		 }
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		 GUILayout.FlexibleSpace();
		if(bDeleteButtonEnable) 
		{
			if( GUILayout.Button( TextManager.GetStr("Delete Character"), GUILayout.Width(250), GUILayout.Height(40) ) )  
			{
             			SoundUtil.ButtonSound();

	        			bDeletePressed = true;			
			}
		 }
		GUILayout.EndHorizontal();

		GUILayout.Space(5);
		
		GUILayout.BeginHorizontal();
		 GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

 		GUILayout.EndVertical();
		GUILayout.EndArea();
		
	}



	// draws delete character window
	void DoDelWindow(int WindowID)
	{
		if(!bDeletePressed)
			return;

		// A black tint at 75% alpha over texDelBG darkens the screen. GUI.color is reset to opaque
		// white before the dialog so its texture and text keep their colours.
		Color color = new Color(0.0f, 0.0f, 0.0f, 0.75f);
		GUI.color = color;
		Rect rectBGDarken = new Rect(0,0, Screen.width, Screen.height);
		GUI.DrawTexture(rectBGDarken, texDelBG);

		Color color2 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		GUI.color = color2;
		// Centres a 526x164 dialog using integer halving: a 1024x768 screen gives x = 512 - 263 =
		// 249 and y = 384 - 82 = 302. This local hides the public rectDelWindow field.
		Rect rectDelWindow = new Rect((Screen.width/2)-(526/2), (Screen.height/2)-(164/2), 526, 164);
		GUI.BeginGroup(rectDelWindow, texDelWin);
		{
			Rect rectTitle = new Rect(176, 15, 173, 17);
			GUI.Label(rectTitle, TextManager.GetStr("DELETE CHARACTER"), "Transparent3");

			Rect rectLabel = new Rect(118, 36, 288, 17);
			GUI.Label(rectLabel, TextManager.GetStr("Please enter your character's first name to delete"), "DeleteText");
			// Naming the field lets the FocusControl call after the group keep the keyboard caret
			// in it on every pass.
			GUI.SetNextControlName("delname");
			Rect rectNameField = new Rect(75, 73, 378, 24);
			// GUI.TextField enforces the 32-character cap, and GUI.changed limits the StringSplit
			// pass to passes where the text was edited.
			strFirstName = GUI.TextField(rectNameField, strFirstName, 32, "DeleteText");	
			if(GUI.changed)
				strFirstName = CoordUtil.StringSplit(strFirstName, '\n');

			Rect rectCancelButton = new Rect(40, 125, 152, 27);
			if(GUI.Button(rectCancelButton, TextManager.GetStr("CANCEL"), "cancel"))
			{
				SoundUtil.Playsound("No_Button");

				// The window closes on the next OnGUI pass; strFirstName keeps its text, so it is
				// still there when the window opens again.
				bGUIEnabled = true;
				bDeletePressed = false;
				bDeleteUIEnabled = true;	
			}
			Rect rectDelButton = new Rect(335, 125, 152, 27);
			if(GUI.Button(rectDelButton, TextManager.GetStr("DELETE"), "QuitButton"))
			{  
				SoundUtil.Playsound("Yes_Button");

				// Nothing here clears bDeletePressed after Delete, so the window stays open unless
				// that flag changes elsewhere or Cancel is pressed.
				charSelectionMode.DeleteCharacter(strFirstName);			
			}				
		}
		GUI.EndGroup();
		GUI.FocusControl("delname");	
	}

	#region CharNames
	/// <summary>
	/// Rebuilds the four slot displays from charSelectionMode.arrCharacterInfo. With no characters
	/// counted, every slot plus the current name and level is blanked. Otherwise each filled slot
	/// gets a name, a location prefix, a zone and a level, and each empty slot is blanked.
	/// </summary>
	public void SetCharNames()
	{
		string strName;

		if (charSelectionMode.iCharsInArrCharacterInfo == 0)
		{
			for (int i=0; i<4; i++)
			{
				arrNames[i] = "";
				arrZoneNames[i] = "";
				arrJalvelorNames[i] = "";
				arrLevels[i] = 0;
			}
			
			strCurName = "";
			strLevel = "";
		}
		else
		{
			for (int i=0; i<4; i++)
			{
				sCharacterInfo charInfo = charSelectionMode.arrCharacterInfo[i];
				if (!charInfo.bEmpty)
				{
					// With iNameCheck 1 the name is the first and last name joined by a space; any
					// other value gives "Player <uid>", e.g. "Player 42" for uid 42.
					if (charInfo.sStyle.iNameCheck == 1)
						strName = charInfo.sStyle.szFirstName+" "+charInfo.sStyle.szLastName;
					else
						strName = string.Format("Player {0}", charInfo.sStyle.iPC_UID);
	
					arrNames[i] = strName;
					
					// There are three location cases. iAppearanceFlag 0 gives the creation label
					// and no zone. iTutorialFlag 0 gives the tech-square label and the upper-cased
					// local name of "The Future". Otherwise an event asks the world data.
					if (charInfo.sStyle2.iAppearanceFlag == 0)
					{
						arrJalvelorNames[i] = TextManager.GetStr("CHARACTER CREATION");
						arrZoneNames[i] = "";
					}
					else if (charInfo.sStyle2.iTutorialFlag == 0)
					{
						arrJalvelorNames[i] = TextManager.GetStr("TECH SQUARE");
						arrZoneNames[i] = WorldDataContainer.GetLocalZoneName("The Future").ToUpper();
					}
					else
					{
						// The server position is converted to client space, and its x and z become
						// the 2D point sent with the event. The event handler is expected to write
						// the jalvelor name into slot 0 and the zone name into slot 1, replacing the
						// input vector.
						cnEvent	pEvent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.GetPtJalvelorName);
						Vector3	vec3ordinate = new Vector3();
						CoordUtil.ServerToClient(ref charInfo.iX, ref charInfo.iY, ref charInfo.iZ, ref vec3ordinate);
						Vector2	vec2ordinate = new Vector2();
						vec2ordinate.x = vec3ordinate.x;
						vec2ordinate.y = vec3ordinate.z;
	
						pEvent[0] = vec2ordinate;
						
						cnEvent.SendEvent(pEvent);
						
						arrJalvelorNames[i] = (string)pEvent[0];
						arrZoneNames[i] = (string)pEvent[1];						
						
						// Both results are upper-cased character by character with Char.ToUpper in
						// the current culture, matching the upper-cased names SetCurCharNameNLevel
						// compares against; empty strings stay as they are.
						if (arrJalvelorNames[i].Length > 0)
						{
							char[] cJalvelorNameArr = arrJalvelorNames[i].ToCharArray();
							
                     		for (int jj = 0; jj < cJalvelorNameArr.Length; jj++)
                     		{
                         			char c = cJalvelorNameArr[jj];
                         			cJalvelorNameArr[jj] = Char.ToUpper(c);                         				
                     		}
                     		
                     	arrJalvelorNames[i] = new string(cJalvelorNameArr);
						}
						
						if (arrZoneNames[i].Length > 0)
						{
							char[] cZoneNameArr = arrZoneNames[i].ToCharArray();
							
                     		for (int jj = 0; jj < cZoneNameArr.Length; jj++)
                     		{
                         			char c = cZoneNameArr[jj];
                         			cZoneNameArr[jj] = Char.ToUpper(c);                         				
                     		}
                     		
                     	arrZoneNames[i] = new string(cZoneNameArr);
						}
					}

					arrLevels[i] = charInfo.iLevel;
				}	
				else
				{
					arrNames[i] = "";
					arrZoneNames[i] = "";
					arrJalvelorNames[i] = "";
					arrLevels[i] = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the name shown under the character view. It picks the strip set whose upper-cased local
	/// zone name equals the slot's zone, and a zone matching none of the five, such as the empty
	/// zone of a slot in creation, keeps the current set. The level text uses iLevel as passed,
	/// e.g. 7 gives "Level 7".
	/// </summary>
	public void SetCurCharNameNLevel(int iIndex, int iLevel)
	{
		strCurName = arrNames[iIndex];
		strLevel = string.Format("Level {0}", iLevel);
		
		// Upper-casing here mirrors SetCharNames, which stores zones upper-cased; without it no
		// comparison could match.
		if (arrZoneNames[iIndex] == WorldDataContainer.GetLocalZoneName("TRAINING").ToUpper())
		{
			texBGFirst = texBG0;
		}
		else if (arrZoneNames[iIndex] == WorldDataContainer.GetLocalZoneName("The Suburbs").ToUpper())
		{
			texBGFirst = texBG1;
		}
		else if (arrZoneNames[iIndex] == WorldDataContainer.GetLocalZoneName("Downtown").ToUpper())
		{
			texBGFirst = texBG2;
		}
		else if (arrZoneNames[iIndex] == WorldDataContainer.GetLocalZoneName("The Wilds").ToUpper())
		{
			texBGFirst = texBG3;
		}
		else if (arrZoneNames[iIndex] == WorldDataContainer.GetLocalZoneName("The Darklands").ToUpper())
		{
			texBGFirst = texBG4;
		}
	}
	
	/// <summary>
	/// Replaces the four arrays with new ones, so names and zones become null rather than the empty
	/// strings SetCharNames writes, and levels become 0; strCurName and strLevel are left
	/// unchanged.
	/// </summary>
	public void ClearCharNames()
	{
		arrNames = new string[4];
		arrJalvelorNames = new string[4];
		arrLevels = new int[4];
		arrZoneNames = new string[4];
	}

	#endregion

	/// <summary>
	/// Draws the current character's camera view inside rectPos, with rotate buttons near its lower
	/// corners and the current name near the top.
	/// </summary>
	public void DoAvatarWindow(Rect rectPos)
	{
		GUI.BeginGroup(rectPos);
		
		Rect rectAvatar = new Rect(0, 0, 550, 583);
		AvatarUtil.DrawCamera(rectAvatar, cam);
		
		Rect rectCenteradLeft = new Rect(50, 480, 66, 110);
		// RepeatButton reports true on each pass while it is held, so the character keeps turning
		// for as long as the button stays pressed.
		if(GUI.RepeatButton(rectCenteradLeft, "", "CharacterRotateLeft"))
			charSelectionMode.RotateLeft();
		
		Rect rectCenteradRight = new Rect(440, 480, 66, 110);
		if(GUI.RepeatButton(rectCenteradRight, "", "CharacterRotateRight"))
			charSelectionMode.RotateRight();
		
		Rect rectLabel = new Rect(0, 23, rectPos.width-50, 15);
		GUI.Label(rectLabel, strCurName, "AvatarName");
			
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the ten strips of the chosen set at the positions Update left in rectBGFirst, skipping
	/// null textures (before LoadAssets or after FreeAssets) one at a time.
	/// </summary>
	void OnGUIRotateBackground()
	{
		for (int i=0; i<10; i++)
		{
			if (texBGFirst[i])
				GUI.DrawTexture(rectBGFirst[i], texBGFirst[i]);
		}
		
	}
	
	/// <summary>
	/// Moves the strips left like a conveyor. The step each frame is Time.smoothDeltaTime * fSpeed,
	/// and strips are spaced 542 pixels apart, their width, in a chain led by strip 0. While strip
	/// 9's right edge is not on screen, the else branch moves strip 0 and re-chains all ten behind
	/// it.
	/// </summary>
	void UpdateRotateBackground()
	{
		// Once strip 9's right edge is on screen, strip 0 jumps to just right of strip 9 so no gap
		// shows, and any strip whose right edge is off screen is re-placed at strip 0's x + 542*i.
		// E.g. strip 9 at x = 300 with a 1.3 step puts strip 0 at 840.7, and an off-screen strip 2
		// at 1924.7.
		if(rectBGFirst[9].x+542 >= 0 && rectBGFirst[9].x+542 <= Screen.width)
		{
			rectBGFirst[0].x = rectBGFirst[9].x+542 - Time.smoothDeltaTime*fSpeed;
			rectBGFirst[0].y = rectFullScreen.y+418;
			for (int i=1; i<10; i++)
			{
				rectBGFirst[i].y = rectFullScreen.y+418;
				
				if (rectBGFirst[i].x+542 >= 0 && rectBGFirst[i].x+542 < Screen.width)
					rectBGFirst[i].x -= Time.smoothDeltaTime*fSpeed;
				else
					rectBGFirst[i].x = rectBGFirst[0].x+542*i;
			}
		}
		else
		{
			rectBGFirst[0].x -= Time.smoothDeltaTime*fSpeed;
			rectBGFirst[0].y = rectFullScreen.y+418;
			// Re-chaining from i = 0 leaves strip 0 where it is and spaces the rest 542 pixels
			// apart, e.g. strip 0 at -100 puts strip 9 at -100 + 4878 = 4778.
			for (int i=0; i<10; i++)
			{
				rectBGFirst[i].x = rectBGFirst[0].x+542*i;
				rectBGFirst[i].y = rectFullScreen.y+418;
			}
		}
	}
	
	/// <summary>
	/// Applies bMusic to the first MusicController found: half music volume when on, silence when
	/// off, and ambient silent either way. Does nothing if no controller exists.
	/// </summary>
	public void ResetMusicOff()
	{
		if( bMusic == true ) 
		{
			MusicController musicController = (MusicController)FindObjectOfType( typeof(MusicController) );
			if( musicController )
			{
				musicController.SetMusicVolume( 0.5f );
				musicController.SetAmbientVolume( 0.0f );
			}
		}
		else 
		{
			MusicController musicController = (MusicController)FindObjectOfType( typeof(MusicController) );
			if( musicController )
			{
				musicController.SetMusicVolume( 0.0f );
				musicController.SetAmbientVolume( 0.0f );
			}
		}	
	}
	
// message funcs
	void SubscriptionOK()
	{
		// Re-enables the input that DoSelWindow turned off when it showed the subscription
		// message; this method's name is the string sent with that box.
		bGUIEnabled = true;
	}
}
