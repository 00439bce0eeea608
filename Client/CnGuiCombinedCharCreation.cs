/*
 * Draws and drives a Unity IMGUI character creation screen. It shows a centred background and a
 * feature window with an avatar view and pickers for gender, hair, face, skin, hair colour and eye
 * colour. It also shows a three-wheel name picker and Exit, Continue and fullscreen buttons. Each
 * OnGUI pass lays the controls out and forwards every choice to creationMode, whose sStyle drives
 * the colour outlines. Start reads the name table, and coroutines animate each wheel as a ring of
 * slots; SetCompleteName joins the chosen parts, and Continue validates the name for the current
 * locale before passing it to creationMode. LoadAssets fills the background, the bsd colour tables
 * and the per-gender maximums that drawing, ChangeHair and ChangeFace read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class CnGuiCombinedCharCreation : MonoBehaviour
{
    /// <summary>
    /// Colour tables for the skin and hair swatches; LoadAssets fills it from "male.bsd.asset" only
    /// when nothing is assigned yet.
    /// </summary>
    public bsddata					bsd;
    /// <summary>
    /// The two toggle states. DoSexSelection keeps them opposite on every pass, and SetGender sets
    /// only bBoy.
    /// </summary>
    public bool						bBoy				= true;
    public bool						bGirl;
    /// <summary>
    /// Per-gender counts copied from the creation item table in LoadAssets. The M fields apply when
    /// iGender is 1 and the F fields when it is 2; the hair and face ones bound ChangeHair and
    /// ChangeFace.
    /// </summary>
    public int						iShirtMMax;
    public int						iShirtFMax;
    public int						iPantsMMax;
    public int						iPantsFMax;
    public int						iShoesMMax;
    public int						iShoesFMax;
    public int						iHairMMax;
    public int						iHairFMax;
    public int						iFaceMMax;
    public int						iFaceFMax;
	/// <summary>
	/// 1 for boy, 2 for girl, as DoSexSelection and SetGender map it. Any other value makes
	/// ChangeHair and ChangeFace skip their wrap-around.
	/// </summary>
	public int						iGender						= 1;

    /// <summary>
    /// The three colour fields hold zero-based copies of one-based colours, written by
    /// SetSkinColor, SetHairColor and SetEyeColor. The swatch outlines are drawn from
    /// creationMode.sStyle instead.
    /// </summary>
    public int						iSkinSelected;
    public int						iHairColorSelected;
	public int						iEyeColorSelected;
    public int						iBuildSelected;
    public int						iHeightSelected;
    public int						iShirtSelected;
    public int						iPantsSelected;
    public int						iShoesSelected;
	public int						iHairStyleSelected;
	public int						iFaceStyleSelected;
	public string					strHairText					= "";
	public string					strFaceText					= "";

	/// <summary>
	/// One-based indices into arrFirstName, arrMiddleName and arrLastName. Entry 0 of each table is
	/// never shown on a wheel, because a slot holding v displays entry v + 1.
	/// </summary>
	public int						iCurFirstNameIndex			= 1;
	public int						iCurMiddleNameIndex			= 1;
	public int						iCurLastNameIndex			= 1;
	/// <summary>
	/// strCompleteName is the wheel-built name shown above the wheels. strOwnCompleteName is the
	/// typed name, used when bGenerate is false and on the KOREA path.
	/// </summary>
	public string					strCompleteName				= "";
	public string					strOwnCompleteName			= "";
	/// <summary>
	/// MakeRandomName clears bGUIEnabled and RandomNameSucc sets it again, so the controls are
	/// drawn disabled in between. bGenerate selects the wheel name path over the typed one.
	/// </summary>
	public bool						bGUIEnabled					= true;
	public bool						bGenerate					= true;
	public bool						bCheckOnly					= true;

	public Camera					cam;
	public Rect						avatarWindow;
	public Rect						randomFeaturesButton;
	public Rect						randomNameButton;
	public Rect						exitButton;
	public Rect						continueButton;
	public Rect						toggleScreenButton;

	/// <summary>
	/// Top-left corners of each picker, relative to the feature window group opened in
	/// DoCharCreationWindow.
	/// </summary>
	public int						_sexXpos;
	public int						_sexYpos;
	public int						_skinColorXpos;
	public int						_skinColorYpos;
	public int						_hairStyleXpos;
	public int						_hairStyleYpos;
	public int						_hairColorXpos;
	public int						_hairColorYpos;
	public int						_faceTypeXpos;
	public int						_faceTypeYpos;
	public int						_eyeColorXpos;
	public int						_eyeColorYpos;
	/// <summary>
	/// Width of one name wheel column; DoNameWheel places the three columns 144 pixels apart.
	/// </summary>
	private	int						iWidth						= 145;
	public int						_nameWheelXpos;
	public int						_nameWheelYpos;

    /// <summary>
    /// Loads the background and the bsd tables only when they are still unset. It then asks the
    /// table manager for the creation item table and reads evt[0] straight after SendEvent, relying
    /// on the handler to have replaced the table id with the element. The element's counts become
    /// the per-gender maximums.
    /// </summary>
    public void LoadAssets ()
    {
        // Load the texture
        if (texBG == null) 			texBG = AssetLoader.Load("UIAssets/UI_backgrounds/charcreationBG.png", typeof(Texture)) as Texture;
		if (null == bsd)
		{
			bsd			= (bsddata)AssetLoader.Load("male.bsd.asset", typeof(bsddata));
		}

		// Create Item Event
		cnEvent	evt				= new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		evt[0]					= (int)TableContainer.TableObject.CreationItemTable;
		evt[1]					= 0;
		evt[2]					= 1;

		cnEvent.SendEvent (evt);
		CreationItemElement element		= (CreationItemElement)evt[0];

		iHairMMax				= element.m_iHairM;
		iHairFMax				= element.m_iHairF;
		iFaceMMax				= element.m_iFaceM;
		iFaceFMax				= element.m_iFaceF;

		iShirtMMax				= element.m_iShirtM;
		iShirtFMax				= element.m_iShirtF;
		iPantsMMax				= element.m_iPantsM;
		iPantsFMax				= element.m_iPantsF;
		iShoesMMax				= element.m_iShoesM;
		iShoesFMax				= element.m_iShoesF;
    }

    // LifeCycle Functions
	void Start ()
	{
		// the name wheel: the names of the name table, and three wheels of iListItemCount + 2 slots set at their current names
		InitNameList();
		// Each array has one entry per wheel, indexed by eNameType. SetNameIndex writes slots 0 to
		// 6 and the scroll coroutines wrap with % 7, so these methods assume iListItemCount + 2 is
		// seven, which means iListItemCount is 5 when Start runs.
		arrButtonItem		= new int[3, iListItemCount + 2];
		iListOffset			= new int[3];
		fScrollAmount		= new float[3];
		bButtonUp			= new bool[3];
		bButtonDown			= new bool[3];
		bAnimScrollDown		= new bool[3];
		bAnimScrollUp		= new bool[3];
		iReplaceIndex		= new int[3];
		iFlipped			= new int[3];
		// Builds all three wheels from the initial indices of 1 and makes the first complete name.
		// InitNameList must already have filled the name arrays.
		RandomNameSucc();
	}

	void Update ()
	{
	}

	/// <summary>
	/// Width and height come from the inspector; OnGUI recomputes x and y on every pass to centre
	/// the rect on screen.
	/// </summary>
	public Rect				rectFullWindow;
	Texture					texBG;
	public Rect				rectBigWindow;
	public GUISkin			skinThis;
	void OnGUI()
	{
		// The skin is set before any control is drawn, so every style name used below is looked up
		// in skinThis.
		GUI.skin	= skinThis;

		rectFullWindow.x	= (Screen.width - rectFullWindow.width) / 2;
		rectFullWindow.y	= (Screen.height - rectFullWindow.height) / 2;
		GUI.DrawTexture	(rectFullWindow, texBG);

		GUI.depth		= 8;

		// Every control below is drawn disabled while a system message box is up or bGUIEnabled is
		// cleared. Otherwise the selection screen's avatar renderer is switched off on every pass.
		if (bGUIEnabled == false || cnSystemMessageManager.IsSysPopUp () == true)
		{
			GUI.enabled	= false;
		}
		else
		{
			GUI.enabled	= true;
			CnCharSelectionMode.SetAvatarRenderer (false);
		}

		rectBigWindow.x	= (Screen.width - rectBigWindow.width) / 2;
		rectBigWindow.y	= (Screen.height - rectBigWindow.height) / 2;

        //Buttons
        // Button BG
		Rect	rectButtonBG	= new Rect (continueButton.x - 20, rectBigWindow.bottom - 50, continueButton.width + 40, continueButton.height + 80);
		GUI.Box(rectButtonBG, "", "CCcontinueBG");

		// Everything up to EndGroup is laid out relative to the centred big window.
		GUI.BeginGroup(rectBigWindow);
		Rect		rectCharWindow;
		
		int			x;
		int			y;

        // big window BG
		rectCharWindow	= new Rect (0, 0 ,rectBigWindow.width, rectBigWindow.height);
		GUI.Box(rectCharWindow, "", "CCBG");

		x	= 25;
		// The feature window is inset 25 pixels from each side of the big window.
		Rect	rectMainCharWindow	= new Rect (x, 0, rectBigWindow.width - x * 2, rectBigWindow.height);

		DoCharCreationWindow(rectMainCharWindow);

		// Only the US locale shows the name wheel. The KOREA branch draws nothing here; its name
		// is checked in CompleteCharCreation against creationMode.strFinalLastName.
		if (localized.local == eLocal.US)
		{
			bCheckOnly	= false;

			// The tab back to the wheel appears only while bGenerate is false, and a click sets it
			// true again.
			if (bGenerate == false)
			{
				Rect		buttonItemSelect	= new Rect (90, 33, 231, 26);
				if (GUI.Button(buttonItemSelect, TextManager.GetStr("SELECT YOUR FEATURES"), "TabButton"))
				{
					bGenerate	= true;
                    SoundUtil.Playsound("Tab_Click01");
				}
			}

			if (bGenerate)
			{
				DoNameWheel(_nameWheelXpos, _nameWheelYpos);
			}
			if (bGenerate)
			{
				Rect	rectNameNotice	= new Rect(_nameWheelXpos + 10, _nameWheelYpos + 212, 500, 40);
				GUI.Label(rectNameNotice, TextManager.GetStr("Names must have at least two parts. Single-word names will not be accepted."), "Transparent4");
			}
		}
		else if (localized.local == eLocal.KOREA)
		{}

		GUI.EndGroup();

		// Exit, Continue and the fullscreen toggle share one row 12 pixels below the big window.
		// They use screen coordinates because the group has ended.
		y	= 12;

		// exit button
		exitButton.x		= rectBigWindow.left;
		exitButton.y		= rectBigWindow.bottom +y;
		if (GUI.Button(exitButton, TextManager.GetStr("EXIT"), "ExitButton"))
		{
			ExitCharCreation ();
		}

		// Continue Button
		continueButton.x		= (Screen.width - continueButton.width)/2;
		continueButton.y		= rectBigWindow.bottom +y;
		if (GUI.Button(continueButton, TextManager.GetStr("CONTINUE")))
		{
			CompleteCharCreation ();
		}

		//Toggle fullscreen Button
		toggleScreenButton.x	= rectBigWindow.right - toggleScreenButton.width;
		toggleScreenButton.y	= rectBigWindow.bottom +y;
		// Short-circuiting means only one of the two buttons is drawn: FullscreenToggleF while
		// windowed, FullscreenToggleW otherwise. Either click switches the screen mode.
		if ( ( cnOption.graphicOption.bWindow && GUI.Button (toggleScreenButton, "", "FullscreenToggleF") )
			|| ( !cnOption.graphicOption.bWindow && GUI.Button (toggleScreenButton, "", "FullscreenToggleW") ) )
		{
			cnOption.ToggleScreen ();
		}
	}

    // Completes the character creation
    private void CompleteCharCreation ()
    {
        SoundUtil.Playsound("Continue_01");

		if (localized.local == eLocal.US)
		{
			// An empty full name gives message 199. An empty last part, meaning middle and last
			// are both blank, gives 200. Otherwise the first name, the built last name and the
			// three indices go to creationMode.FinalNameCheck.
			if(bGenerate) //일반 네임 입력
			{
				Logger.Log(strCurLastName);
				if(strCompleteName == "")
				{
					cnSystemMessageManager.SendSystemMessageBox (gameObject, 199, "", "", null);
				}
				else if(strCurLastName == "")
				{
					cnSystemMessageManager.SendSystemMessageBox (gameObject, 200, "", "", null);	
				}
				else
				{
					cnEvent	evt			= new cnEvent();
					evt[0]				= strCurFirstName;
					evt[1]				= strCurLastName;
					evt[2]				= iCurFirstNameIndex;
					evt[3]				= iCurMiddleNameIndex;
					evt[4]				= iCurLastNameIndex;
					creationMode.FinalNameCheck(evt);
				}
			}
			else //사용자 직접 입력
			{
				string	FirstName			= "";
				string	LastName			= "";
				// Splitting on single spaces keeps empty parts, so two spaces in a row produce an
				// empty entry that is joined back in with a space. An empty string splits into one
				// part, which is why the empty check comes first and gives 199 rather than 202.
				string[] strList			= strOwnCompleteName.Split(' ');

				if(strOwnCompleteName == "")
				{
					cnSystemMessageManager.SendSystemMessageBox (gameObject, 199, "", "", null);
					return;
				}
				else if(strList.Length == 1)
				{
					cnSystemMessageManager.SendSystemMessageBox (gameObject, 202, "", "", null);	
					return;
				}
				else if(strList[0].Length > 8)
				{
					cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject,"","","Custom first names cannot exceed eight characters.");
					return;
				}
				else if(strList[1].Length>16)
				{
					cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject,"","","Custom last names cannot exceed sixteen characters.");
					return;
				}
				else
				{
					// The first part becomes the first name, and every later part joins the last
					// name with single spaces: "ab cd ef" gives "ab" and "cd ef".
					FirstName	= strList[0];
					for(int i=1;i<strList.Length;i++)
					{
						LastName	+= strList[i];
						if(i!= strList.Length-1)
							LastName	+= " ";
					}
				}

				// SubmitName is reached only when none of the messages above was shown.
				Logger.Log(FirstName+" "+LastName);
				cnEvent	evt			= new cnEvent();
				evt[0]				= FirstName;	
				evt[1]				= LastName;
				creationMode.SubmitName(evt);
			}
		}
		else if (localized.local == eLocal.KOREA)
		{
			// The name must have passed a check (bCheckSucc) and still equal
			// creationMode.strFinalLastName. If it was edited after the check, bCheckSucc is
			// cleared and a new check is asked for. The accepted name goes in whole as the last
			// name, with an empty first name and zero indices.
			if(bCheckSucc)
			{
				if(creationMode.strFinalLastName != strOwnCompleteName)
				{
					bCheckSucc	= false;
					cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject,"","","Name changed.Name Check First!!");
				}
				else
				{
					cnEvent	evt			= new cnEvent();
					evt[0]				= "";
					evt[1]				= strOwnCompleteName;	
					evt[2]				= 0;
					evt[3]				= 0;
					evt[4]				= 0;
					creationMode.FinalNameCheck(evt);
				}
			}
			else
			{
				cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject,"","","Name Check First!!");
			}
		}
    }

    /// <summary>
    /// Only asks for confirmation with message 198, passing "ExitNameCreation" along; this method
    /// does not leave the screen.
    /// </summary>
    void ExitCharCreation ()
    {
        cnSystemMessageManager.SendSystemMessageBox (gameObject, 198, "ExitNameCreation", "", null);
    }

    public Rect				rectFirstName;
    public Rect				rectMiddleName;
    public Rect				rectLastName;
    public Rect				rectButtonUp1;
    public Rect				rectButtonDown1;
    public Rect				rectButtonUp2;
    public Rect				rectButtonDown2;
    public Rect				rectButtonUp3;
    public Rect				rectButtonDown3;
    public Rect				rectBox1;
    public Rect				rectBox2;
    public Rect				rectBox3;
    public Rect				rectLabel;
    public Rect				rectTextField;
    public Rect				rectTextField2;
    public Rect				rectButtonRand;
    public Rect				rectButtonTypeIn;
    /// <summary>
    /// Name strings per column, filled by InitNameList. A wheel shows entries 1 to Length - 1.
    /// </summary>
    public string[]			arrFirstName;
    public string[]			arrMiddleName;
    public string[]			arrLastName;
    /// <summary>
    /// Parts built by SetCompleteName and sent by CompleteCharCreation on the wheel path.
    /// </summary>
    public string			strCurFirstName;
    public string			strCurLastName;
    public GUIStyle			style;
    public GUIStyle			style2;

    /// <summary>
    /// Draws the inner feature window. In order it draws the title labels, the two random buttons,
    /// three panel backgrounds, then the avatar and every picker at its inspector-set position. All
    /// rects are relative to rectPos through the group.
    /// </summary>
    void DoCharCreationWindow ( Rect rectPos )
    {
        GUI.BeginGroup(rectPos);
        {
			GUIStyle		styleText;
			GUIStyle		styleText2;

			Rect	rectCharOutlineWindow		= new Rect(0, 1, rectPos.width, rectPos.height-2);			
			
			GUI.Box(rectCharOutlineWindow, "", "CCRightBG");

			// #1 Name features
			styleText					= new GUIStyle("Transparent");
			// The label and button styles are rebuilt on every pass from the skin, borrowing the
			// TabButton font.
			styleText.font				= GUI.skin.GetStyle("TabButton").font;
			styleText.normal.textColor	= new Color(0, 255, 255);
			Rect	rectSelectName		= new Rect(235, 25, 140, 15);
			GUI.Label(rectSelectName, "1. " + TextManager.GetStr("Select a name"), styleText);

			styleText2					= new GUIStyle("Button");
			styleText2.font				= GUI.skin.GetStyle("TabButton").font;
			if(GUI.Button(randomFeaturesButton, TextManager.GetStr("RANDOM FEATURES"), styleText2))
			{
                SoundUtil.Playsound("Randomize");
				// creationMode chooses the random features itself; the colour outlines follow them
				// through creationMode.sStyle.
				creationMode.RandomCharacter();
			}

			style2						= new GUIStyle("Button");
			style2.font					= GUI.skin.GetStyle("TabButton").font;
			if(GUI.Button(randomNameButton, TextManager.GetStr("RANDOM NAME"), style2))
			{
				// MakeRandomName disables the GUI until RandomNameSucc enables it again.
				MakeRandomName();
                SoundUtil.Playsound("Randomize");
			}

			// #2 Face Features
			Rect	rectLeftPanelTitle			= new Rect(50, 290, 180, 15);
			GUI.Label(rectLeftPanelTitle, "2. " + TextManager.GetStr("SELECT YOUR FEATURES"), styleText);

			//left panel
			Rect	rectLeftPanelMain			= new Rect(28, 320, 200, 190);
			GUI.Box(rectLeftPanelMain, "", "CCRight3BG");

			//middle panel
			Rect	rectMiddlePanelMain			= new Rect(260, 320, 200, 190);
			GUI.Box(rectMiddlePanelMain, "", "CCRight3BG");
			
			//right panel
			Rect	rectRightPanelMain			= new Rect(486, 320, 200, 190);
			GUI.Box(rectRightPanelMain, "", "CCRight3BG");

			

			// The pickers are drawn after the panel boxes so they sit on top of them.
			DoAvatarWindow(avatarWindow);
			DoSexSelection(_sexXpos, _sexYpos);
			DoHairStyleSelection(_hairStyleXpos, _hairStyleYpos, styleText);
			DoFaceTypeSelection(_faceTypeXpos, _faceTypeYpos, styleText);
			DoSkinColorSelection(_skinColorXpos, _skinColorYpos, styleText);
			DoHairColorSelection(_hairColorXpos, _hairColorYpos, styleText);			
			DoEyeColorSelection(_eyeColorXpos, _eyeColorYpos, styleText);
		}
        GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the frame, then the avatar camera's view inset 4 pixels from the top, then two rotate
	/// buttons. RepeatButton returns true on every pass while held, so the avatar keeps turning as
	/// long as the button is down.
	/// </summary>
	void DoAvatarWindow(Rect	rectPos)
	{
		Rect rectCharView = new Rect(rectPos.x, rectPos.y, rectPos.width, rectPos.height);
		GUI.Box(rectCharView, "", "CharacterRT");
		
		Rect rectCameraView = new Rect(rectPos.x, rectPos.y + 4, rectPos.width, rectPos.height - 5);
		AvatarUtil.DrawCamera(rectCameraView, cam);

		Rect		rotateLeft			= new Rect(rectPos.x + 5, rectPos.y + 185, 40, 40);
		if(GUI.RepeatButton(rotateLeft, "", "CharacterRotateLeft"))
		{		
			creationMode.RotateLeft();
		}
		
		Rect		rotateRight		= new Rect(rectPos.x + 160, rectPos.y + 185, 40, 40);
		if(GUI.RepeatButton(rotateRight, "", "CharacterRotateRight"))
		{
			creationMode.RotateRight();
		}
	}

	/// <summary>
	/// The left and right arrows step the hair style by one through ChangeHair, which wraps the
	/// value and reports it. The label between them shows strHairText.
	/// </summary>
	void DoHairStyleSelection(int _x, int _y, GUIStyle style)
	{
		Rect		rectLabel		= new Rect (_x + 59, _y, 48, 17);
		GUI.Label(rectLabel, TextManager.GetStr("HAIR:"), style);

		Rect		rectButtonLeft	= new Rect (_x, _y + 20, 22, 22);
		if (GUI.Button(rectButtonLeft, "", "BodyRightButton"))
		{
            SoundUtil.ButtonSound();
			ChangeHair(-1);
		}

		Rect		rectTxtBox		= new Rect (_x + 21, _y + 20, 130, 23);
		GUI.Label(rectTxtBox, strHairText, "BodyText");
						
		Rect		rectButtonRight	= new Rect (_x + 149, _y + 20, 22, 22);
		if (GUI.Button(rectButtonRight, "", "BodyLeftButton"))
		{
            SoundUtil.ButtonSound();
			ChangeHair(1);
		}
	}

	/// <summary>
	/// Same layout as the hair picker, but the arrows step the face type through ChangeFace.
	/// </summary>
	void DoFaceTypeSelection(int _x, int _y, GUIStyle style)
	{
		Rect		rectLabel		= new Rect (_x + 59, _y, 48, 17);
		GUI.Label(rectLabel, TextManager.GetStr("FACE:"), style);

		Rect		rectButtonLeft		= new Rect (_x, _y + 20, 22, 22);
		if (GUI.Button(rectButtonLeft, "", "BodyRightButton"))
		{
            SoundUtil.ButtonSound();
			ChangeFace(-1);
		}

		Rect		rectTxtBox			= new Rect (_x + 21, _y + 20, 130, 23);
		GUI.Label(rectTxtBox, strFaceText, "BodyText");
						
		Rect		rectButtonRight	= new Rect (_x + 149, _y + 20, 22, 22);
		if (GUI.Button(rectButtonRight, "", "BodyLeftButton"))
		{
            SoundUtil.ButtonSound();
			ChangeFace(1);
		}
	}
	
	/// <summary>
	/// Each toggle's result drives the other's flag. If the Boy toggle comes back true, bGirl is
	/// cleared; otherwise bGirl is set, and the Girl toggle then does the same to bBoy.
	/// creationMode is told only when iGender actually changes. Clicking the already-checked Boy
	/// toggle returns false, which sets bGirl, so the Girl toggle returns true on the same pass and
	/// the gender switches to 2.
	/// </summary>
	void DoSexSelection(int _x, int _y)
	{
		Rect	rectBoy	= new Rect (_x, _y, 72, 22);
		if (GUI.Toggle(rectBoy, bBoy, TextManager.GetStr("BOY")))
		{
			bGirl	= false;
			if (iGender == 2)
			{
				iGender = 1;
                SoundUtil.ButtonSound();
				creationMode.GenderSelected(iGender);
			}
		}
		else
		{
			bGirl	= true;
		}

		Rect	rectGirl	= new Rect (_x + 85, _y, 72, 22);
		if (GUI.Toggle(rectGirl, bGirl, TextManager.GetStr("GIRL")))
		{
			bBoy	= false;
			if (iGender == 1)
			{
				iGender = 2;
                SoundUtil.ButtonSound();
				creationMode.GenderSelected(iGender);
			}
		}
		else
		{
			bBoy	= true;
		}
	}


	
	/// <summary>
	/// Draws 12 skin swatches in two rows of six, 27 pixels apart. Each is tinted through GUI.color
	/// with its bsd colour and reports its zero-based index. The column is i % 6, so i = 7 lands in
	/// the second row at iColorX + 27.
	/// </summary>
	void DoSkinColorSelection(int _x, int _y, GUIStyle style)
	{
		Rect	rectBG			= new Rect (_x, _y, 177, 65);
		
        //Label
        Rect	rectSubTitle	= new Rect (rectBG.x + 64, rectBG.y, 41, 12);
		GUI.Label(rectSubTitle, TextManager.GetStr("SKIN"), style);
		
        // color bg
		Rect	rectWindow		= new Rect (rectBG.x, rectBG.y + 16, rectBG.width, rectBG.height);
		GUI.Box(rectWindow, "", "NameDisplay");

		int		iColorX			= (int)rectBG.x + 10;
		int		iRow1Y			= (int)rectBG.y + 24;
		int		iRow2Y			= (int)rectBG.y + 52;
		int		i;
		Color	cWhite;
		Rect	rectColorBGTop;
		Rect	rectColorTop;
        

		Rect	rectColorBGBottom;
		Rect	rectColorBottom;

		Color	cRed;
		Rect	rectBTop;
		Rect	rectBBottom;
		
		for (i = 0; i < 12; i++)
		{
			cWhite	= new Color (255f / 255f, 255f / 255f, 255f / 255f);
			GUI.color	= cWhite;
			if (i < 6)
			{
				rectColorBGTop	= new Rect (iColorX + (i * 27), iRow1Y, 22, 21);
				GUI.Label(rectColorBGTop, "", "ColorOutline");
				
				// bsd.cSkinColor.skinColor is read at indices 0 to 11, so it must hold at least 12
				// colours.
				GUI.color	= bsd.cSkinColor.skinColor[i];
				rectColorTop	= new Rect (iColorX + (i * 27), iRow1Y, 22, 20);
				if (GUI.Button(rectColorTop, "", "ColorInside"))
				{
                    SoundUtil.Playsound("Select_Color");
					creationMode.SkinColorSelected (i);
				}
			}
			else
			{
				rectColorBGBottom	= new Rect (iColorX + (i % 6 * 27), iRow2Y, 22, 21);
				GUI.Label(rectColorBGBottom, "", "ColorOutline");
				
				GUI.color	= bsd.cSkinColor.skinColor[i];
				rectColorBottom	= new Rect (iColorX + (i % 6 * 27), iRow2Y, 22, 20);
				if (GUI.Button(rectColorBottom, "", "ColorInside"))
				{
                    SoundUtil.Playsound("Select_Color");
					creationMode.SkinColorSelected (i);
				}
			}
			
			// The tint is reset to opaque white so the selection outline is not coloured by the
			// swatch.
			cRed	= new Color (1, 1, 1, 1);
			GUI.color	= cRed;
			
			// sStyle.iSkinColor is one-based, so a stored 8 marks swatch 7.
			if (creationMode.sStyle.iSkinColor - 1 == i)
			{
				if (i < 6)
				{
					rectBTop	= new Rect(iColorX + (i * 27), iRow1Y, 22, 21);
					GUI.Label(rectBTop, "", "ColorSelected");
				}
				else
				{
					rectBBottom	= new Rect(iColorX + (i % 6 * 27), iRow2Y, 22, 21);
					GUI.Label(rectBBottom, "", "ColorSelected");
				}
			}
		}
		// Restoring white keeps the last swatch tint from colouring controls drawn after this one.
		cWhite	= new Color (255f / 255f, 255f / 255f, 255f / 255f);
		GUI.color	= cWhite;
	}

	// The five eye colours, the same fixed swatches as CnGuiCharCreation's.
	static Color[] eyeColors = {
		new Color(0.78515625f, 0.86328125f, 0.2734375f), new Color(0.03125f, 0.3203125f, 0.79296875f),
		new Color(0.05078125f, 0.5546875f, 0.15234375f), new Color(0.49609375f, 0.28125f, 0.12890625f),
		new Color(0, 0, 0) };

	/// <summary>
	/// One row of swatches from the static eyeColors array, with the same 27-pixel spacing as the
	/// skin rows.
	/// </summary>
	void DoEyeColorSelection(int _x, int _y, GUIStyle style)
	{
		Rect	rectBG			= new Rect (_x, _y, 177, 37);
		GUI.Label(new Rect (rectBG.x + 64, rectBG.y, 41, 12), TextManager.GetStr("EYE COLOR"), style);
		GUI.Box(new Rect (rectBG.x, rectBG.y + 16, rectBG.width, rectBG.height), "", "NameDisplay");

		int		iColorX			= (int)rectBG.x + 10;
		int		iRowY			= (int)rectBG.y + 24;
		for (int i = 0; i < eyeColors.Length; i++)
		{
			Rect rectColor = new Rect (iColorX + (i * 27), iRowY, 22, 21);
			GUI.color	= Color.white;
			GUI.Label(rectColor, "", "ColorOutline");
			GUI.color	= eyeColors[i];
			if (GUI.Button(new Rect (rectColor.x, rectColor.y, 22, 20), "", "ColorInside"))
			{
				SoundUtil.Playsound("Select_Color");
				creationMode.EyeColorSelected (i);
			}
			// The stored eye colour starts at 1 while swatches start at 0.
			GUI.color	= Color.white;
			if (creationMode.sStyle.iEyeColor - 1 == i)
				GUI.Label(rectColor, "", "ColorSelected");
		}
	}

	/// <summary>
	/// Eighteen swatches in three rows of six, 27 pixels apart. i &lt; 6 is the top row, i &lt; 12
	/// the middle and the rest the bottom, each at column i % 6, so i = 13 draws in the bottom row
	/// at iColorX + 27. bsd.cHairColor.hairColor must hold at least 18 colours.
	/// </summary>
	void DoHairColorSelection(int _x, int _y, GUIStyle style)
	{
		Rect	rectBG			= new Rect (_x, _y, 177, 89);
		
        //Label
        Rect	rectSubTitle	= new Rect (rectBG.x + 64, rectBG.y, 41, 12);
		GUI.Label(rectSubTitle, TextManager.GetStr("HAIR COLOR"), style);
		
        // color bg
		Rect	rectWindow		= new Rect (rectBG.x, rectBG.y + 16, rectBG.width, rectBG.height);
		GUI.Box(rectWindow, "", "NameDisplay");

		int		iColorX			= (int)rectBG.x + 9;
		int		iRow1Y			= (int)rectBG.y + 22;
		int		iRow2Y			= (int)rectBG.y + 49;
		int		iRow3Y			= (int)rectBG.y + 76;
		int		i;
		Color	cWhite;
		Rect	rectColorBGTop;
		Rect	rectColorTop;
		
		Rect	rectColorBGMiddle;
		Rect	rectColorMiddle;
		
		Rect	rectColorBGBottom;
		Rect	rectColorBottom;
		
		Color	cRed;
		Rect	rectBTop;
		Rect	rectBMiddle;
		Rect	rectBBottom;
		
		for (i = 0; i < 18; i++)
		{
			cWhite	= new Color (255f / 255f, 255f / 255f, 255f / 255f);
			GUI.color	= cWhite;
			if (i < 6)
			{
				rectColorBGTop	= new Rect (iColorX + (i * 27), iRow1Y, 22, 21);
				GUI.Label(rectColorBGTop, "", "ColorOutline");
				
				GUI.color	= bsd.cHairColor.hairColor[i];
				rectColorTop	= new Rect (iColorX + (i * 27), iRow1Y, 22, 20);
				if (GUI.Button(rectColorTop, "", "ColorInside"))
				{
                    SoundUtil.Playsound("Select_Color");
					creationMode.HairColorSelected (i);
				}
			}
			else if (i < 12)
			{
				rectColorBGMiddle	= new Rect (iColorX + (i % 6 * 27), iRow2Y, 22, 21);
				GUI.Label(rectColorBGMiddle, "", "ColorOutline");
				
				GUI.color	= bsd.cHairColor.hairColor[i];
				rectColorMiddle	= new Rect (iColorX + (i % 6 * 27), iRow2Y, 22, 20);
				if (GUI.Button(rectColorMiddle, "", "ColorInside"))
				{
                    SoundUtil.Playsound("Select_Color");
					creationMode.HairColorSelected (i);
				}
			}
			else
			{
				rectColorBGBottom	= new Rect (iColorX + (i % 6 * 27), iRow3Y, 22, 21);
				GUI.Label(rectColorBGBottom, "", "ColorOutline");
				
				GUI.color	= bsd.cHairColor.hairColor[i];
				rectColorBottom	= new Rect (iColorX + (i % 6 * 27), iRow3Y, 22, 20);
				if (GUI.Button(rectColorBottom, "", "ColorInside"))
				{
                    SoundUtil.Playsound("Select_Color");
					creationMode.HairColorSelected (i);
				}
			}
			
			cRed	= new Color (1, 1, 1, 1);
			GUI.color	= cRed;
			
			// sStyle.iHairColor is one-based, like the skin index.
			if (creationMode.sStyle.iHairColor - 1 == i)
			{
				if (i < 6)
				{
					rectBTop	= new Rect(iColorX + (i * 27), iRow1Y, 22, 21);
					GUI.Label(rectBTop, "", "ColorSelected");
				}
				else if (i < 12)
				{
					rectBMiddle	= new Rect(iColorX + (i % 6 * 27), iRow2Y, 22, 21);
					GUI.Label(rectBMiddle, "", "ColorSelected");
				}
				else
				{
					rectBBottom	= new Rect(iColorX + (i % 6 * 27), iRow3Y, 22, 21);
					GUI.Label(rectBBottom, "", "ColorSelected");
				}
			}
		}
		cWhite	= new Color (255f / 255f, 255f / 255f, 255f / 255f);
		GUI.color	= cWhite;
	}


	/// <summary>
	/// Shows strCompleteName above three wheel columns for the first, middle and last parts. The
	/// NameShade box is drawn last so it lies over the scrolling names.
	/// </summary>
	void DoNameWheel(int _x, int _y)
    {
		Rect		rectBio			= new Rect (_x + 43, _y + 22, 435, 30);
		GUI.Label(rectBio, strCompleteName, "NameDisplay");

		Rect		rectWindow		= new Rect (_x + 43, _y + 59, 435, 156);
		GUI.Box(rectWindow, "", "ScrollBG");


		Rect		rectNameFirstPanel	= new Rect (_x + 44, _y + 47, iWidth+1, 180);
		DoScrollControl (rectNameFirstPanel, eNameType.eFirstName);
		
		Rect		rectNameMiddlePanel	= new Rect (_x + 188, _y + 47, iWidth+1, 180);
		DoScrollControl (rectNameMiddlePanel, eNameType.eMiddleName);
		
		Rect		rectNameLastPanel	= new Rect (_x + 332, _y + 47, iWidth+1, 180);
		DoScrollControl (rectNameLastPanel, eNameType.eLastName);

		Rect		rectNameWindow		= new Rect (_x + 45, _y + 62, 432, 150);
		GUI.Box(rectNameWindow, "", "NameShade");
	}

	/// <summary>
	/// Asks the table manager for the name table and reads evt[0] back as the table right after the
	/// send. It then copies columns 0, 1 and 2 into the three arrays, each sized from the matching
	/// table array.
	/// </summary>
	void	InitNameList()
	{
		cnEvent	evt				= new cnEvent (1, 0);
		evt[0]					= (int)TableContainer.TableObject.NameTable;
		cnEvent.SendEvent (evt);
		NameTableScript	tempTable	= (NameTableScript)evt[0];
		
		int				i;
		int				tableSize;
		tableSize	= tempTable.m_pFirstName.Length;
		arrFirstName	= new string[tableSize];
		for(i=0;i<tableSize;i++)
		{
			arrFirstName[i]		= ((NameStringElement)tempTable.GetAt(0, i)).m_pstrNameString;
		}
		
		tableSize	= tempTable.m_pMiddleName.Length;
		arrMiddleName	= new string[tableSize];
		for(i=0;i<tableSize;i++)
		{
			arrMiddleName[i]		= ((NameStringElement)tempTable.GetAt(1, i)).m_pstrNameString;
		}
		
		tableSize	= tempTable.m_pLastName.Length;
		arrLastName	= new string[tableSize];
		for(i=0;i<tableSize;i++)
		{
			arrLastName[i]		= ((NameStringElement)tempTable.GetAt(2, i)).m_pstrNameString;
		}
	}

	/// <summary>
	/// Fills one wheel's seven slots so the current name sits in slot 3. A slot holding v shows
	/// entry v + 1, slot values run from 0 to Length - 2 and wrap at the ends, and slot 0 holds
	/// iListOffset. The five special cases handle that wrap for an index from 1 to Length - 1. With
	/// Length 20 and index 2, the slots become 17, 18, 0, 1, 2, 3, 4, showing entries 18, 19, 1, 2,
	/// 3, 4, 5 with entry 2 in slot 3.
	/// </summary>
	void	SetNameIndex(eNameType	iType)
	{
		int 	iCalcIndex;
		int		iTempTableLength;
		int		i	= (int) iType;

		if(iType == eNameType.eFirstName)
		{
			iCalcIndex			= iCurFirstNameIndex;
			iTempTableLength	= arrFirstName.Length;
		}
		else if(iType == eNameType.eMiddleName)
		{
			iCalcIndex			= iCurMiddleNameIndex;
			iTempTableLength	= arrMiddleName.Length;
		}
		else
		{
			iCalcIndex			= iCurLastNameIndex;
			iTempTableLength	= arrLastName.Length;
		}

		if(iCalcIndex == iTempTableLength - 3)
		{
			iListOffset[i]				= iTempTableLength - 7;
			arrButtonItem[i, 0]		= iListOffset[i];
			arrButtonItem[i, 1]		= iListOffset[i]+1;
			arrButtonItem[i, 2]		= iListOffset[i]+2;
			arrButtonItem[i, 3]		= iListOffset[i]+3;
			arrButtonItem[i, 4]		= iListOffset[i]+4;
			arrButtonItem[i, 5]		= iListOffset[i]+5;
			arrButtonItem[i, 6]		= 0;

		}
		else if(iCalcIndex == iTempTableLength - 2)
		{
			iListOffset[i]				= iTempTableLength - 6;
			arrButtonItem[i, 0]		= iListOffset[i];
			arrButtonItem[i, 1]		= iListOffset[i]+1;
			arrButtonItem[i, 2]		= iListOffset[i]+2;
			arrButtonItem[i, 3]		= iListOffset[i]+3;
			arrButtonItem[i, 4]		= iListOffset[i]+4;
			arrButtonItem[i, 5]		= 0;
			arrButtonItem[i, 6]		= 1;

		}
		else if(iCalcIndex == iTempTableLength - 1)
		{
			iListOffset[i]				= iTempTableLength - 5;
			arrButtonItem[i, 0]		= iListOffset[i];
			arrButtonItem[i, 1]		= iListOffset[i]+1;
			arrButtonItem[i, 2]		= iListOffset[i]+2;
			arrButtonItem[i, 3]		= iListOffset[i]+3;
			arrButtonItem[i, 4]		= 0;
			arrButtonItem[i, 5]		= 1;
			arrButtonItem[i, 6]		= 2;
		}
		else if(iCalcIndex == 1)
		{
			iListOffset[i]				= iTempTableLength - 4;
			arrButtonItem[i, 0]		= iListOffset[i];
			arrButtonItem[i, 1]		= iListOffset[i]+1;
			arrButtonItem[i, 2]		= iListOffset[i]+2;
			arrButtonItem[i, 3]		= 0;
			arrButtonItem[i, 4]		= 1;
			arrButtonItem[i, 5]		= 2;
			arrButtonItem[i, 6]		= 3;
		}
		else if(iCalcIndex == 2)
		{
			iListOffset[i]				= iTempTableLength - 3;
			arrButtonItem[i, 0]		= iListOffset[i];
			arrButtonItem[i, 1]		= iListOffset[i]+1;
			arrButtonItem[i, 2]		= 0;
			arrButtonItem[i, 3]		= 1;
			arrButtonItem[i, 4]		= 2;
			arrButtonItem[i, 5]		= 3;
			arrButtonItem[i, 6]		= 4;

		}
		else if(iCalcIndex == 3)
		{
			iListOffset[i]				= iTempTableLength - 2;
			arrButtonItem[i, 0]		= iListOffset[i];
			arrButtonItem[i, 1]		= 0;
			arrButtonItem[i, 2]		= 1;
			arrButtonItem[i, 3]		= 2;
			arrButtonItem[i, 4]		= 3;
			arrButtonItem[i, 5]		= 4;
			arrButtonItem[i, 6]		= 5;
		}
		else
		{
			iListOffset[i]				= iCalcIndex - 4;
			arrButtonItem[i, 0]		= iListOffset[i];
			arrButtonItem[i, 1]		= iCalcIndex - 3;
			arrButtonItem[i, 2]		= iCalcIndex - 2;
			arrButtonItem[i, 3]		= iCalcIndex - 1;
			arrButtonItem[i, 4]		= iCalcIndex;
			arrButtonItem[i, 5]		= iCalcIndex + 1;
			arrButtonItem[i, 6]		= iCalcIndex + 2;
		}

		// Clears any partial scroll and running-animation flags. iReplaceIndex goes to its start
		// value of iListItemCount + 2, and iFlipped goes to -1, meaning no direction has been
		// taken yet.
		fScrollAmount[i]	= 0;
		bButtonUp[i]		= false;
		bButtonDown[i]		= false;
		bAnimScrollDown[i]	= false;
		bAnimScrollUp[i]	= false;
		iReplaceIndex[i]	= iListItemCount + 2;
		iFlipped[i]			= -1;
	}
	
	/// <summary>
	/// A part that is a single space counts as blank. When the middle part is blank or contains a
	/// space, the last part's first letter is upper-cased; otherwise it is lower-cased. Either way
	/// the last part is appended to the middle one, so "ab" and "Cd" give "abcd", while "ab " and
	/// "cd" give "ab Cd". The full name is the first part, a space, and that result.
	/// </summary>
	public void SetCompleteName(eNameType	iType)
	{
		string	str;
		string	strUpper;
		string	strLower;

		char[]	chrTemp;
		strCurFirstName	= arrFirstName[iCurFirstNameIndex];

		strLower		= arrMiddleName[iCurMiddleNameIndex];
		if(strLower == " ")
		{
			strLower	= "";
		}

		strUpper		= arrLastName[iCurLastNameIndex];
		if(strUpper == " ")
		{
			strUpper	= "";
		}

		if (strLower.Contains(" ") || strLower == "")
		{
			if(strUpper.Length > 0)
			{
				chrTemp			= strUpper.ToCharArray();
				chrTemp[0]		= Char.ToUpper (chrTemp[0]);
				str				= new string(chrTemp);
			}
			else
			{
				str				= "";
			}
			strCurLastName		= strLower + str;
		}
		else
		{
			if(strUpper.Length > 0)
			{
				chrTemp			= strUpper.ToCharArray();
				chrTemp[0]		= Char.ToLower (chrTemp[0]);
				str				= new string(chrTemp);
			}
			else
			{
				str				= "";
			}
			strCurLastName		= strLower + str;
		}
		
		strCompleteName		= strCurFirstName + " " + strCurLastName;
	}
	
	/// <summary>
	/// Enables the GUI again and rebuilds all three wheels and the full name from the current
	/// indices. Start uses it for the initial wheels, and it also ends the disabled period begun by
	/// MakeRandomName.
	/// </summary>
	public void	RandomNameSucc()
	{
		bGUIEnabled	= true;

		SetNameIndex(eNameType.eFirstName);
		SetNameIndex(eNameType.eMiddleName);
		SetNameIndex(eNameType.eLastName);
		
		SetCompleteName(eNameType.eFirstName);
		
		bRandomName	= false;
	}

	/// <summary>
	/// The values double as the wheel index into the per-wheel arrays and as the column passed to
	/// GetAt.
	/// </summary>
	public enum eNameType
	{
		eFirstName		= 0,
		eMiddleName		= 1,
		eLastName		= 2,
	};

	public bool				bRandomName					= false;
	/// <summary>
	/// bCheckSucc must be true before the KOREA path submits a name; CompleteCharCreation clears it
	/// when the name changed after the check.
	/// </summary>
	public bool				bCheckSucc					= false;
	public bool				bPressed					= false;
	/// <summary>
	/// Receives every selection and the name checks; OnGUI and Continue call it without a null
	/// check.
	/// </summary>
	public CnCombinedCharCreationMode	creationMode;
	
	
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so the first index is drawn from 1 to
	/// Length - 2 and the middle and last from 2 to Length - 2. The wheels are not moved here; the
	/// GUI stays disabled until RandomNameSucc rebuilds them. The last name follows
	/// SetCompleteName's capital rule but does not treat a single space as blank. A check is sent
	/// only when all three strings are non-empty.
	/// </summary>
	public void	MakeRandomName()
	{
		bGUIEnabled				= false;
		bRandomName				= true;
		
		iCurFirstNameIndex		= UnityEngine.Random.Range(1, arrFirstName.Length - 1);
		iCurMiddleNameIndex		= UnityEngine.Random.Range(2, arrMiddleName.Length - 1);
		iCurLastNameIndex		= UnityEngine.Random.Range(2, arrLastName.Length - 1);

		string					strFirst;
		string					strMiddle;
		string					strLast;
		
		strFirst				= arrFirstName[iCurFirstNameIndex];
		strMiddle				= arrMiddleName[iCurMiddleNameIndex];
		strLast					= arrLastName[iCurLastNameIndex];
		
		if(strFirst.Length > 0 && strMiddle.Length > 0 && strLast.Length > 0)
		{
			char[] chrTemp;
			if(strMiddle.Contains(" "))
			{
				chrTemp			= strLast.ToCharArray();
				chrTemp[0]		= Char.ToUpper (chrTemp[0]);
				string		str				= new string(chrTemp);
				strLast			= strMiddle + str;
			}
			else
			{
				chrTemp			= strLast.ToCharArray();
				chrTemp[0]		= Char.ToLower (chrTemp[0]);
				string		str				= new string(chrTemp);
				strLast			= strMiddle + str;
			}

			cnEvent	evt			= new cnEvent();
			evt[0]				= strFirst;	
			evt[1]				= strLast;
			evt[2]				= iCurFirstNameIndex;
			evt[3]				= iCurMiddleNameIndex;
			evt[4]				= iCurLastNameIndex;
			creationMode.FinalNameCheck(evt);
		}
	}
	
	/// <summary>
	/// Draws one wheel as an up button, a clipped list of iListItemCount rows and a down button.
	/// Holding a button starts the matching coroutine once, because bAnimScrollUp or
	/// bAnimScrollDown stays true while it runs. Later passes only refresh bButtonUp and
	/// bButtonDown, which the coroutine polls.
	/// </summary>
	void DoScrollControl(Rect rectPos, eNameType nameType)
	{
		string[] arrNames;
		if(nameType == eNameType.eFirstName)
		{
			arrNames			= arrFirstName;
		}
		else if(nameType == eNameType.eMiddleName)
		{
			arrNames			= arrMiddleName;
		}
		else
		{
			arrNames			= arrLastName;
		}

		int	iTotal	= arrNames.Length - 1;

		GUI.BeginGroup(rectPos);

		int j		= (int) nameType;

		//scroll top button
		bButtonUp[j]	= GUI.RepeatButton (new Rect (0, 0, iWidth+2, 16), "", "ScrollUpButton");
		if(!bAnimScrollUp[j] && bButtonUp[j])
			StartCoroutine(DoScrollUp(nameType));

		GUI.BeginGroup(new Rect(0, 16, iWidth+1, iListItemCount * iListItemHeight));
		{
			int			i;
			int			listNum;
			string		name;
			for(i = 0; i < iListItemCount + 2; i++)
			{
				// listNum is a slot's distance below the offset. Rows sit one height higher, so
				// distance 0 is hidden above the clip and distance 3 is the middle of five visible
				// rows, all shifted by fScrollAmount while animating.
				listNum 		= arrButtonItem[j, i] - iListOffset[j];
				// A slot value v shows entry v + 1, and an entry that is a single space is shown
				// as the localised BLANK marker.
				name			= arrNames[arrButtonItem[j, i] + 1];
				
				if(name == " ")
				{
					name		= "<" + TextManager.GetStr("BLANK") + ">";
				}
				
				// A slot whose value is far from the offset has wrapped past the table end, so its
				// row is computed from iTotal instead. With iTotal 19 and offset 17, value 0 gives
				// listNum -17 and row 19 - 17 = 2.
				if(Math.Abs(listNum) < iTotal - 6)
				{
					GUI.Label(new Rect(0, (listNum * iListItemHeight) + (fScrollAmount[j]) - (iListItemHeight), iWidth+1, iListItemHeight), name, "Transparent");
				}
				else
				{
					if(listNum < 0)
					{
						GUI.Label(new Rect(0, ((iTotal) + listNum) * iListItemHeight + (fScrollAmount[j]) - (iListItemHeight), iWidth+1, iListItemHeight), name, "Transparent");
					}
					else
					{
						GUI.Label(new Rect(0, ((iTotal) - listNum) * iListItemHeight + (fScrollAmount[j]) - (iListItemHeight), iWidth+1, iListItemHeight), name, "Transparent");
					}
				}
			}
		}
		GUI.EndGroup();

		//scroll bottom button
		bButtonDown[j]	= GUI.RepeatButton (new Rect (0, 180 - 16, iWidth+2, 16), "", "ScrollDownButton");
		if(!bAnimScrollDown[j] && bButtonDown[j])
			StartCoroutine(DoScrollDown(nameType));

		GUI.EndGroup();
	}
	
	
	
	//scroll animations
	public int[,]		arrButtonItem;
	public int[]		iListOffset;
	public int 			iListItemCount;
	public int			iListItemHeight;
	/// <summary>
	/// Pixel shift of a wheel while it animates, up to one row height either way. It is reset to 0
	/// whenever a row has fully moved.
	/// </summary>
	public float[]		fScrollAmount;
	public float		fScrollSpeed;
	public float		fMaxScrollSpeed;
	public bool[] 		bButtonUp;
	public bool[]		bButtonDown;
	public bool[]		bAnimScrollDown;
	public bool[]		bAnimScrollUp;
	/// <summary>
	/// iReplaceIndex is the slot last overwritten: the top of the ring after scrolling up, the
	/// bottom after scrolling down. iFlipped records the last direction: 1 up, 0 down, -1 none.
	/// </summary>
	public int[]		iReplaceIndex;
	public int[]		iFlipped;
	
	/// <summary>
	/// Runs while the up button is held. Each pass slides the list down one full row, moves the
	/// offset back by one (wrapping from below 0 to iTotal - 1) and writes the new top value into
	/// one slot.
	/// </summary>
	IEnumerator DoScrollUp(eNameType	nameType)
	{
		int iType		= (int) nameType;
		int	iTotal;
		if(iType == 0)
		{
			iTotal		= arrFirstName.Length - 1;
		}
		else if(iType == 1)
		{
			iTotal		= arrMiddleName.Length - 1;
		}
		else
		{
			iTotal		= arrLastName.Length - 1;
		}

		bAnimScrollUp[iType]	= true;

		float		fStartTime		= Time.realtimeSinceStartup;
		while(bButtonUp[iType])
		{
			// A row always finishes moving even if the button is released, so a short click still
			// moves one whole entry. Each frame's step is deltaTime × hold time clamped to
			// 1..fMaxScrollSpeed × fScrollSpeed × 100, rounded: 0.016 s at fScrollSpeed 5 under a
			// second held gives 8 pixels. A product under 0.5 moves nothing that frame.
			while(fScrollAmount[iType] < iListItemHeight)
			{
				fScrollAmount[iType]	+= Mathf.RoundToInt(Time.deltaTime*Mathf.Clamp(Time.realtimeSinceStartup-fStartTime, 1, fMaxScrollSpeed)*(fScrollSpeed*100));

				yield return new WaitForEndOfFrame();
			}

			fScrollAmount[iType]	= 0;
			iListOffset[iType]--;
			if(iListOffset[iType] < 0)
			{
				iListOffset[iType]	= iTotal - 1;
			}
			
			// After a scroll down, the slot just written at the bottom is reused as the new top.
			// The index therefore moves only when the last step was also up or no step was made
			// yet: from its start value 7 it drops to 6, and slot 6 becomes the top.
			if(iFlipped[iType] == 1 || iFlipped[iType] == -1)
			{
				iReplaceIndex[iType]--;
				if(iReplaceIndex[iType] < 0)
				{
					iReplaceIndex[iType]	= iListItemCount + 1;
				}
			}

			arrButtonItem[iType, iReplaceIndex[iType]]	= iListOffset[iType];
			iFlipped[iType]			= 1;
		}

		//change selected item label
		bAnimScrollUp[iType]	= false;
		int	iItemIndex;
		// The top of the ring is iReplaceIndex, so the middle row is three slots on, modulo seven;
		// its value plus one becomes the new name index.
		iItemIndex	= iReplaceIndex[iType] + 3;
		iItemIndex	= iItemIndex % 7;
		if(iType == 0)
		{
			iCurFirstNameIndex	= arrButtonItem[iType, iItemIndex] + 1;
		}
		else if(iType == 1)
		{
			iCurMiddleNameIndex	= arrButtonItem[iType, iItemIndex] + 1;
		}
		else if(iType == 2)
		{
			iCurLastNameIndex	= arrButtonItem[iType, iItemIndex] + 1;
		}

		SetCompleteName(nameType);
	}
	
	/// <summary>
	/// Mirror of DoScrollUp. The list slides up, the offset moves forward (wrapping from iTotal to
	/// 0), and the next slot after the last one written receives the entry six past the new offset.
	/// </summary>
	IEnumerator DoScrollDown(eNameType	nameType)
	{
		int iType		= (int) nameType;
		int	iTotal;
		if(iType == 0)
		{
			iTotal		= arrFirstName.Length - 1;
		}
		else if(iType == 1)
		{
			iTotal		= arrMiddleName.Length - 1;
		}
		else
		{
			iTotal		= arrLastName.Length - 1;
		}
		
		bAnimScrollDown[iType]	= true;
		
		int itemIndex;
		float		fStartTime		= Time.realtimeSinceStartup;
		while(bButtonDown[iType])
		{
			while(fScrollAmount[iType] > -iListItemHeight)
			{
				fScrollAmount[iType]		-= Mathf.RoundToInt(Time.deltaTime*Mathf.Clamp(Time.realtimeSinceStartup-fStartTime, 1, fMaxScrollSpeed)*(fScrollSpeed*100));

				yield return new WaitForEndOfFrame();
			}
			
			fScrollAmount[iType]	= 0;
			iListOffset[iType]++;
			if(iListOffset[iType] == iTotal)
			{
				iListOffset[iType]	= 0;
			}

			if(iFlipped[iType] == 0 || iFlipped[iType] == -1)
			{
				iReplaceIndex[iType]++;						// this index will already be one above done flipping because it flipped on both sides
				if(iReplaceIndex[iType] >= (iListItemCount + 2))
				{
					iReplaceIndex[iType]	= 0;
				}
			}
			
			iFlipped[iType]			= 0;

			// The new bottom value is six past the offset, wrapped into 0..iTotal - 1: an offset
			// of 15 with iTotal 19 gives 21 - 19 = 2.
			itemIndex	= iListOffset[iType] + 6;
			if(itemIndex >= iTotal)
			{
				itemIndex	= itemIndex - iTotal;
			}

			arrButtonItem[iType, iReplaceIndex[iType]]	= itemIndex;
		}

		//change selected item label
		bAnimScrollDown[iType]	= false;
		int	iItemIndex;
		// Here iReplaceIndex is the bottom of the ring, so the top is the next slot and the middle
		// row is four slots on, modulo seven.
		iItemIndex	= iReplaceIndex[iType] + 4;
		iItemIndex	= iItemIndex % 7;
		if(iType == 0)
		{
			iCurFirstNameIndex	= arrButtonItem[iType, iItemIndex] + 1;
		}
		else if(iType == 1)
		{
			iCurMiddleNameIndex	= arrButtonItem[iType, iItemIndex] + 1;
		}
		else if(iType == 2)
		{
			iCurLastNameIndex	= arrButtonItem[iType, iItemIndex] + 1;
		}
		SetCompleteName(nameType);
	}
	
	
	
#region ChangeHair
	/// <summary>
	/// Steps iHairStyleSelected within 2 to max + 1 for the current gender, wrapping at both ends,
	/// then reports it. With iHairMMax 5 the values run 2 to 6: 6 + 1 wraps to 2 and 2 - 1 wraps to
	/// 6. A zero step reports the value unchanged.
	/// </summary>
	public void ChangeHair(int iChange)
	{
		if(iChange > 0)
		{
			iHairStyleSelected++;

			if((iGender == 1 && iHairStyleSelected > (iHairMMax+1)) || (iGender == 2 && iHairStyleSelected > (iHairFMax+1)))
			{
				iHairStyleSelected	= 2;
			}
		}
		else if(iChange < 0)
		{
			iHairStyleSelected--;

			if(iHairStyleSelected <= 1)
			{
				if(iGender == 1)
				{
					iHairStyleSelected	= iHairMMax+1;
				}
				else if(iGender == 2)
				{
					iHairStyleSelected	= iHairFMax+1;
				}
			}
		}
		creationMode.HairStyleSelected (iHairStyleSelected);
	}
#endregion ChangeHair

	/// <summary>
	/// Same stepping and wrapping as ChangeHair, bounded by iFaceMMax or iFaceFMax.
	/// </summary>
	public void ChangeFace(int iChange)
	{
		if(iChange > 0)
		{
			iFaceStyleSelected++;
			if((iGender == 1 && iFaceStyleSelected > (iFaceMMax+1)) || (iGender == 2 && iFaceStyleSelected > (iFaceFMax+1)))
			{
				iFaceStyleSelected	= 2;
			}
		}
		else if(iChange < 0)
		{
			iFaceStyleSelected--;

			if(iFaceStyleSelected <= 1)
			{
				if(iGender == 1)
				{
					iFaceStyleSelected	= iFaceMMax+1;
				}
				else if(iGender == 2)
				{
					iFaceStyleSelected	= iFaceFMax+1;
				}
			}
		}

		creationMode.FaceStyleSelected	(iFaceStyleSelected);
	}

	#region setters
	/// <summary>
	/// Only bBoy is set here; DoSexSelection derives bGirl from the Boy toggle on the next OnGUI
	/// pass.
	/// </summary>
	public void	SetGender(int	iG)
	{
		iGender			= iG;

		if(iGender == 1)
		{
			bBoy		= true;
		}
		else if(iGender ==2)
		{
			bBoy		= false;
		}
	}


	/// <summary>
	/// Stores the one-based colour as a zero-based index, so 1 becomes 0; the hair and eye colour
	/// setters do the same.
	/// </summary>
	public void	SetSkinColor(int iColor)
	{
		iSkinSelected		= iColor-1;
	}

	public void	SetHairColor(int iColor)
	{
		iHairColorSelected	= iColor-1;
	}

	public void	SetEyeColor(int	iColor)
	{
		iEyeColorSelected	= iColor-1;
	}

	public void	SetHairStyle(int iSelected)
	{
		iHairStyleSelected	= iSelected;
	}
	
	public void	SetFaceStyle(int iSelected)
	{
		iFaceStyleSelected	= iSelected;
	}

	public void	SetBuild(int iSelected)
	{
		iBuildSelected		= iSelected;
	}
	
	public void	SetHeight(int iSelected)
	{
		iHeightSelected		= iSelected;
	}
	
	public void	SetShirt(int iSelected)
	{
		iShirtSelected		= iSelected;
	}

	public void	SetPants(int iSelected)
	{
		iPantsSelected		= iSelected;
	}
	
	public void	SetShoes(int iSelected)
	{
		iShoesSelected		= iSelected;
	}
	#endregion setters

}
