/*
 * Runs the character creation screen with Unity's immediate-mode GUI. LoadAssets fills in the
 * colour data, the per-gender item counts, the background and the class strings, and OnGUI then
 * redraws the whole screen from that state on every GUI event. Clicks on arrows, swatches and icon
 * slots go through the Change* methods. Each one steps a selection index with wraparound,
 * refreshes its text or icon strip, and forwards the new value to the CnCharCreationMode component
 * on the same GameObject. The Set* methods store values without forwarding them, and only the
 * clothing ones refresh an icon strip. UpdateIcons builds each five-slot clothing strip by
 * chaining three cnEvent table lookups per slot and reads iGender and the per-gender maxima, so
 * LoadAssets and the gender must be in place before any icon refresh.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class CnGuiCharCreation : MonoBehaviour {

	/// <summary>
	/// OnGUI assigns this to GUI.skin at the start of every pass, and LoadAssets copies its
	/// Transparent and Transparent4 styles, so it must be set before LoadAssets runs.
	/// </summary>
	public GUISkin skinCurSkin = null;
	/// <summary>
	/// Cleared when Continue enters the game directly. While it is false, or while a system popup
	/// is open, OnGUI draws every control after the background as disabled.
	/// </summary>
	public bool bGUIEnabled = true;
	
	/// <summary>
	/// Only x and y are written, in OnGUI on each pass, to centre the background texture on the
	/// screen.
	/// </summary>
	Rect rectFullWindow;
	/// <summary>
	/// OnGUI overwrites x and y on every pass to centre this rect, so only its width and height
	/// come from outside. Every group and control drawn between BeginGroup and EndGroup in OnGUI is
	/// positioned from its top-left corner.
	/// </summary>
	public Rect rectBG;
	
	public Rect rectGenderWindow;
	
	/// <summary>
	/// rectButton1 to rectButton4 are used inside the avatar box group, so their coordinates are
	/// relative to that box and not to rectBG or the screen.
	/// </summary>
	public Rect rectButton1;
	public Rect rectButton2;
	public Rect rectButton3;
	public Rect rectButton4;
	public Rect rectButton5;
	/// <summary>
	/// Used for the Continue button. It is drawn inside the rectBG group, so its position is
	/// relative to rectBG.
	/// </summary>
	public Rect rectButton6;
	public Rect rectButton7;
	
	public Rect rectLabel1;
	public Rect rectLabel2;
	public Rect rectLabel3;
	
	/// <summary>
	/// Loaded once in LoadAssets. OnGUI draws it without a null check, so LoadAssets must run
	/// before the first GUI pass.
	/// </summary>
	Texture texBG;
	
	public string strName;
	/// <summary>
	/// bBoy and bGirl drive the two gender toggles, and OnGUI keeps them as a pair on each pass.
	/// iGender holds the value passed to creationMode and decides which per-gender maxima apply.
	/// </summary>
	public bool bBoy = true;
	public bool bGirl;
	/// <summary>
	/// SetGender treats 1 as boy and 2 as girl. The Change* wraparound and UpdateIcons compare this
	/// value with eGender.MALE and eGender.FEMALE.
	/// </summary>
	public int iGender = 1;
	
	public string[] strTest;
	public string[] strTest2;

	/// <summary>
	/// Shown between the height arrows. It stays empty until SetHeight or ChangeHeight assigns it.
	/// </summary>
	public string strHeightText = "";
	
	// codification
	public int iSkinSelected;
	/// <summary>
	/// SetSkinColor, SetHairColor and SetEyeColor store 0-based values in these fields. The swatch
	/// highlight in DoCreationWindow reads creationMode.sStyle instead.
	/// </summary>
	public int iHairColorSelected;
	public int iEyeColorSelected;
	/// <summary>
	/// ChangeBuild steps the build through 0 to 2 and ChangeHeight steps the height through 0 to 4,
	/// both wrapping at the ends.
	/// </summary>
	public int iBuildSelected;
	public int iHeightSelected;
	
	/// <summary>
	/// When stepped, clothing indices run from 2 up to the current gender's maximum plus 1.
	/// UpdateIcons centres its five-slot strip on these values.
	/// </summary>
	public int iShirtSelected;
	public int iPantsSelected;
	public int iShoesSelected;

	/// <summary>
	/// Hair and face style indices use the same 2 to maximum-plus-1 range as clothing, but they
	/// have no icon strip.
	/// </summary>
	public int iHairStyleSelected;
	public int iFaceStyleSelected;
	
	/// <summary>
	/// Display strings drawn beside the arrows. strBuildText is rewritten by SetBuild and
	/// ChangeBuild.
	/// </summary>
	public string strBuildText = "";
	public string strHairText = "";
	public string strFaceText = "";
	
	
	/// <summary>
	/// Five slots per clothing row, with index 2 as the current selection. A slot that is still
	/// null is not drawn at all, and UpdateIcons overwrites a slot only when it resolves a texture.
	/// </summary>
	public Texture[] arrIconTextureShirts = new Texture[5];
	public Texture[] arrIconTexturePants = new Texture[5];
	public Texture[] arrIconTextureShoes = new Texture[5];
	
	/// <summary>
	/// Scratch style rebuilt by DoAvatarWindow for the Random button and again by DoCreationWindow
	/// for its headings, so its value depends on which of the two ran last.
	/// </summary>
	public GUIStyle style;
	
	/// <summary>
	/// Set by LoadAssets through GetComponent. Every Change* method and most click handlers call
	/// into it, so it must be non-null before the first click.
	/// </summary>
	CnCharCreationMode creationMode = null;
	
	// for static data
	public bsddata bsd = null;
    /// <summary>
    /// Per-gender item counts from creation row 1, loaded in LoadAssets. For each kind the
    /// selectable indices run from 2 to the count plus 1, so a count of 6 gives indices 2 to 7.
    /// </summary>
    public int iShirtMMax;
    public int iShirtFMax;
    public int iPantsMMax;
    public int iPantsFMax;
    public int iShoesMMax;
    public int iShoesFMax;
    public int iHairMMax;
    public int iHairFMax;
    public int iFaceMMax;
    public int iFaceFMax;
		
	/// <summary>
	/// The camera whose image DoAvatarWindow draws into the avatar box.
	/// </summary>
	public Camera cam;
	
	/// <summary>
	/// When true, OnGUI replaces the avatar and creation panels with the class panels. The Continue
	/// handler sets it, and this class never clears it.
	/// </summary>
	public bool bClassSelection;
	public int iClassSelected;
	
	/// <summary>
	/// Slot i holds the name and description of class row i + 2, filled in LoadAssets. A slot whose
	/// row is missing keeps null.
	/// </summary>
	public String[] arrClassName = new String[3];
	public String[] arrClassDesc = new String[3];
	
	/// <summary>
	/// Created in LoadAssets as left-aligned copies of skin styles. DoClassSelectionWindow draws
	/// with them without a null check.
	/// </summary>
	public GUIStyle classnameStyle;
	public GUIStyle classdescStyle;
	
	/// <summary>
	/// Loads the data this screen draws from: the colour asset, the per-gender item counts, the
	/// background texture, and the three class names and descriptions. It must run before OnGUI,
	/// because OnGUI reads bsd, texBG and the class styles without checking them. It also needs
	/// skinCurSkin to be set, since the class styles are copied from it.
	/// </summary>
	public void LoadAssets()
	{
		// If this GameObject has no CnCharCreationMode, the as-cast leaves creationMode null, and
		// later calls made through it fail.
		creationMode = GetComponent(typeof(CnCharCreationMode)) as CnCharCreationMode;
		// The asset is loaded only once; later calls keep the existing reference.
		if (bsd == null)
			bsd = (bsddata)AssetLoader.Load("male.bsd.asset", typeof(bsddata));
		
		
		// Requests creation row 1. Its counts become the per-gender maxima used by every Change*
		// and UpdateIcons call.
		cnEvent evt = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
        // The request layout is also used in UpdateIcons. The table id goes in evt[0], a second
        // value in evt[1] and the row number in evt[2].
        evt[0] = (int)TableContainer.TableObject.CreationItemTable;
        evt[1] = 0;
        evt[2] = 1;

        // The reply is read as soon as SendEvent returns, so the table manager must fill evt[0]
        // during the call.
        cnEvent.SendEvent(evt);
        // The reply is returned in evt[0], replacing the request value.
        CreationItemElement itemElem = (CreationItemElement)evt[0];

        // The counts are copied on every LoadAssets call, while bsd and texBG are kept once
        // loaded. A second call therefore refreshes only the maxima and the class strings.
        iShirtMMax = itemElem.m_iShirtM;
        iShirtFMax = itemElem.m_iShirtF;
        iPantsMMax = itemElem.m_iPantsM;
        iPantsFMax = itemElem.m_iPantsF;
        iShoesMMax = itemElem.m_iShoesM;
        iShoesFMax = itemElem.m_iShoesF;
        iHairMMax = itemElem.m_iHairM;
        iHairFMax = itemElem.m_iHairF;
        iFaceMMax = itemElem.m_iFaceM;
        iFaceFMax = itemElem.m_iFaceF;

		if (texBG == null)
			texBG = AssetLoader.Load("UIAssets/UI_backgrounds/charcreationBG.png", typeof(Texture)) as Texture;
        
        // get strings
        evt = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);

        // This overload passes the table id as a separate argument instead of in evt[0]. The whole
        // class table comes back in evt[0].
        cnEvent.SendEvent(evt, TableContainer.TableObject.ClassTable);
        ClassTableScript classTableClassB = (ClassTableScript)evt[0];

        // Class rows 2 to 4 fill display slots 0 to 2. These are the same ids that
        // DoClassSelectionWindow passes to ClassSelected.
        for (int i = 0; i< 3; i++)
        {
        	// For i = 2 this reads entry 4, so m_pClassTypeData must have at least five entries.
        	ClassTypeElement clsType = classTableClassB.m_pClassTypeData[i+2];
        	// A missing class row leaves that slot's name and description unset.
        	if((object)clsType != null)
        	{
        		// m_iClassName indexes m_pClassString. That one string row supplies the name, and
        		// its m_strComment supplies the description.
        		StringTableElement stringName = classTableClassB.m_pClassString[clsType.m_iClassName];
        		arrClassName[i] = stringName.m_strName;
        		arrClassDesc[i] = stringName.m_strComment;
        	}
        }
        
        // The styles are copied so that changing the alignment does not alter the shared skin
        // styles.
        classnameStyle = new GUIStyle(skinCurSkin.GetStyle("Transparent"));
        classnameStyle.alignment = TextAnchor.MiddleLeft;
        
        classdescStyle = new GUIStyle(skinCurSkin.GetStyle("Transparent4"));
        classdescStyle.alignment = TextAnchor.MiddleLeft;
	}
	
	/// <summary>
	/// Update is empty; all drawing and input handling for this screen happens in OnGUI.
	/// </summary>
	void Update() {
		
	}
	
	
	/// <summary>
	/// Draws the whole screen every GUI event. It shows either the avatar and creation panels or
	/// the class choice, plus the exit and fullscreen buttons that are always present.
	/// </summary>
	void OnGUI() {

		// IMGUI draws lower depth values on top, so other GUI scripts with lower depth, such as
		// popups, draw over this screen.
		GUI.depth = 10;
		
		// The skin is set before any control is drawn, so the named styles used below, such as
		// CCBG and ExitButton, resolve against it.
		GUI.skin = skinCurSkin;
		// Centres a 1920x1440 background on the screen. On smaller screens the offsets are
		// negative and the edges are cropped.
		rectFullWindow.x = (Screen.width - 1920) / 2;
		rectFullWindow.y = (Screen.height - 1440) / 2;
		
		GUI.DrawTexture(rectFullWindow, texBG);
		
		// Disables every control drawn after this point while the screen is locked or a system
		// popup is open. The background has already been drawn, so it is unaffected.
		if(!bGUIEnabled || cnSystemMessageManager.IsSysPopUp())
		{
			
			// GUI.enabled stays in force for the rest of this pass. The disabled state therefore
			// also covers the exit and fullscreen buttons drawn after the group closes. The
			// if/else sets it again on every pass.
			GUI.enabled = false;
		}
		else
		{
			GUI.enabled = true;
		}
		// Centres the main group. All Rects inside it are relative to rectBG.
		rectBG.x = (Screen.width - rectBG.width) / 2.0f;
		rectBG.y = (Screen.height - rectBG.height) / 2.0f;
		
		// Every BeginGroup in this pass, including those in the helper methods, is matched by an
		// EndGroup. An unmatched one would shift the coordinates of everything drawn after it.
		GUI.BeginGroup(rectBG);
		
		// draw background
		Rect rectTemp = new Rect(0, 0, 1020, 638);
		// The panel box has a fixed 1020x638 size in group coordinates. The creation panel, placed
		// at x 450 with width 550, ends at x 1000, inside it.
		GUI.Box(rectTemp, "", "CCBG");
		
		// draw avatar
		if(bClassSelection == false)
		{
			// draw title
			Rect rectTitle = new Rect(10, 10, 240, 20);
			// Labels are drawn through TextManager.GetStr with a key rather than with fixed text.
			GUI.Label(rectTitle, TextManager.GetStr("CHARACTER CREATION"), "Transparent");
			
			// draw avatar box
			Rect rectThreeDWindow = new Rect(77, 44, 307, 498);
			// The avatar box sits at (77, 44) inside rectBG and is 307 wide and 498 tall.
			// DoAvatarWindow opens its own group at this rect.
			DoAvatarWindow(rectThreeDWindow);
			
			// draw creation box
			Rect rectCreationWindow = new Rect(450, 0, 550, 638);
			// The creation panel fills the right side from x 450 to 1000, over the full 638
			// height.
			DoCreationWindow(rectCreationWindow);
			
			// On a dagger-class character, Continue opens the class choice instead of entering the
			// game directly.
			if(GUI.Button(rectButton6, TextManager.GetStr("CONTINUE")))
			{
				SoundUtil.Playsound("Continue_01");
				// Continue leads to the class choice only when localized.weapon equals
				// eJobMatchedWeapon.eUseJob. Any other value enters the game at once, without
				// ClassSelected being called.
				if(localized.weapon == eJobMatchedWeapon.eUseJob)
				{
					// From the next pass on, OnGUI draws the class panels instead of the avatar
					// and creation panels, so this Continue button is no longer drawn.
					bClassSelection = true;
				}
				else
				{
					// Locks the screen before entering, so later frames cannot trigger a second
					// Continue or Exit.
					bGUIEnabled = false;
					creationMode.EnterGame();
				}
			}
		}
		else
		{
			// Entering the game from the class choice happens inside DoClassSelectionWindow.
			DoClassSelectionWindow();
		}
		
		// draw exit
		Rect rectExit = new Rect(22, 600, 68, 28);
		// Exit is drawn in both modes, so it stays available during the class choice as well.
		if(GUI.Button(rectExit, TextManager.GetStr("EXIT"), "ExitButton"))
		{
			SoundUtil.ButtonSound();
			// Exit only opens a confirmation box. Message 197 with the "ExitCharacterCreation"
			// callback is sent to this GameObject.
			cnSystemMessageManager.SendSystemMessageBox(gameObject, 197, "ExitCharacterCreation", "", (string[])null);
		}

		// The group must be closed before the fullscreen button, which uses raw screen
		// coordinates.
		GUI.EndGroup();
		
		// Both branches toggle the mode. Only the button style differs, showing which mode the
		// toggle switches to.
		if(cnOption.graphicOption.bWindow)
		{
			// The button sits 45 pixels from the right edge and 35 from the bottom of the screen,
			// outside every group, so it follows the window size rather than rectBG.
			Rect rectFullScreen = new Rect(Screen.width - 45, Screen.height - 35, 35, 31);
			if(GUI.Button(rectFullScreen, "", "FullscreenToggleF"))
			{
				SoundUtil.ButtonSound();
				// Both buttons call the same ToggleScreen. Which style appears on the next pass
				// depends on cnOption.graphicOption.bWindow at that time.
				cnOption.ToggleScreen();
			}
		}
		else
		{
			Rect rectFullScreen = new Rect(Screen.width - 45, Screen.height - 35, 35, 31);
			if(GUI.Button(rectFullScreen, "", "FullscreenToggleW"))
			{
				SoundUtil.ButtonSound();
				cnOption.ToggleScreen();
			}
		}
	}
	
	// drawing
	void DoAvatarWindow(Rect rectPos)
	{		
		// Opens a group at rectPos, so the inspector-set rectButton1 to rectButton4 and the Random
		// button below are placed relative to the avatar box, not to the screen.
		GUI.BeginGroup(rectPos);
		
		Rect RTBG = new Rect(0, 0, rectPos.width, rectPos.height);
		// The frame box and the camera rect cover the same area, starting at the group origin with
		// the group's full size.
		GUI.Box(RTBG, "", "CharacterRT");

		Rect rectCamera = new Rect(0, 0, rectPos.width, rectPos.height);

		// The camera image is drawn over the frame box so the frame acts as its backing.
		AvatarUtil.DrawCamera(rectCamera, cam);
		
		// A RepeatButton reports true on every frame it is held, so the avatar keeps rotating or
		// zooming while the button is pressed.
		if(GUI.RepeatButton(rectButton1, "", "CharacterRotateLeft"))
		{
			creationMode.RotateLeft();
		}
		
		if(GUI.RepeatButton(rectButton2, "", "CharacterRotateRight"))
		{
			creationMode.RotateRight();
		}
		
		if(GUI.RepeatButton(rectButton3, "", "ZoomIn"))
		{
			creationMode.ZoomIn();
		}
		
		if(GUI.RepeatButton(rectButton4, "", "ZoomOut"))
		{
			creationMode.ZoomOut();
		}
		
		// The shared style field is rebuilt on each call and then reused by DoCreationWindow.
		style = new GUIStyle("Button");
		style.font = GUI.skin.GetStyle("TabButton").font;
		// The Random button sits in the box's top-right area. It starts at x 210 and, with width
		// 90, ends at 300, inside the 307-wide box.
		Rect rectLabelRandom = new Rect(210, 5, 90, 20);
		if(GUI.Button(rectLabelRandom, TextManager.GetStr("RANDOM"), style))
		{
			SoundUtil.Playsound("Randomize");
			// RandomCharacter acts only inside creationMode. This screen's own selection fields,
			// texts and icon strips are not refreshed here.
			creationMode.RandomCharacter();
		}
		
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the three right-hand panels: body, features and clothes. Each nested group resets
	/// coordinates to its own origin.
	/// </summary>
	void DoCreationWindow(Rect rectPos)
	{
		// Opens the panel's outer group. The three section groups below nest inside it, and the
		// final EndGroup of this method closes it.
		GUI.BeginGroup(rectPos);
		
		Rect pos = new Rect(0, 1, rectPos.width, rectPos.height - 1);
		GUI.Box(pos, "", "CCRightBG");
		
		// This style is reused for the section headings and for the SKIN, FACE and EYE COLOR
		// labels. It takes its font from the current skin's TabButton style.
		style = new GUIStyle("Transparent");
		style.font = GUI.skin.GetStyle("TabButton").font;
		// Colour components are clamped to the 0..1 range, so 255 gives full cyan.
		style.normal.textColor = new Color(0, 255, 255);
		
		Rect rectLabelBody = new Rect(53, 15, 140, 15);
		// Section headings are numbered by plain string concatenation, so the prefix is not passed
		// through TextManager.
		GUI.Label(rectLabelBody, "1. " + TextManager.GetStr("CHOOSE BODY"), style);
		
		Rect rectBody = new Rect(45, 33, 466, 113);
		// The body group uses its own origin. The boy toggle at x 25 is therefore at 45 + 25 = 70
		// across the creation panel.
		GUI.BeginGroup(rectBody, "", "CCRight12BG");
		
        Rect rectBoyToggle = new Rect(25, 11, 72, 22);
        // The toggles act as a radio pair. Each frame, one toggle's result sets the other's flag.
        // GenderSelected runs only when iGender actually changes, so clicking the toggle that is
        // already selected does nothing.
        if(GUI.Toggle(rectBoyToggle, bBoy, TextManager.GetStr("BOY")))
		{
			// Clearing bGirl while the boy toggle is on makes the girl toggle draw unchecked in
			// this same pass.
			bGirl = false;
			if(iGender == (int)eGender.FEMALE)
			{
				iGender = (int)eGender.MALE;
				SoundUtil.ButtonSound();
				// GenderSelected receives the new iGender. The clothing, hair and face indices are
				// not reset or wrapped again here, even though the maxima now come from the other
				// gender.
				creationMode.GenderSelected(iGender);
			}
		}
		else
		{
			// Clearing the boy toggle turns girl on, so one of the two always stays selected.
			bGirl = true;
		}
		
        Rect rectGirlToggle = new Rect(108, 11, 72, 22);
        // Tracing a click on girl while boy is set: this Toggle returns true and bBoy is cleared.
        // If iGender was MALE it becomes FEMALE and creationMode is told. On the next pass the boy
        // toggle returns false, and its else branch keeps bGirl set.
        if(GUI.Toggle(rectGirlToggle, bGirl, TextManager.GetStr("GIRL")))
		{
			bBoy = false;
			if(iGender == (int)eGender.MALE)
			{
				iGender = (int)eGender.FEMALE;
				SoundUtil.ButtonSound();
				creationMode.GenderSelected(iGender);
			}
		}
		else
		{
			bBoy = true;
		}

        // The buttons labelled Right decrease the value and those labelled Left increase it; this
        // follows the style names as they stand.
        Rect rectR1 = new Rect(26, 42, 22, 22);
        if (GUI.Button(rectR1, "", "BodyRightButton"))
		{
			SoundUtil.Playsound("Height_Down");
			// ChangeHeight wraps, so pressing down at SHORTEST moves to TALLEST.
			ChangeHeight(-1);
		}
		
        Rect rectHeight = new Rect(47, 42, 114, 23);
        GUI.Label(rectHeight, strHeightText, "BodyText");
		
        Rect rectL1 = new Rect(160, 42, 22, 22);
        if (GUI.Button(rectL1, "", "BodyLeftButton"))
		{
			SoundUtil.Playsound("Height_Up");
			ChangeHeight(1);
		}
		
        Rect rectR2 = new Rect(26, 71, 22, 22);
        if (GUI.Button(rectR2, "", "BodyRightButton"))
		{
			ChangeBuild(-1);
			SoundUtil.Playsound("Girth_Narrow");
		}
		
        Rect rectBuild = new Rect(47, 71, 114, 23);
        GUI.Label(rectBuild, strBuildText, "BodyText");
		
        Rect rectL2 = new Rect(160, 71, 22, 22);
        if (GUI.Button(rectL2, "", "BodyLeftButton"))
		{
			SoundUtil.Playsound("Girth_Wide");
			ChangeBuild(1);
		}

        Rect rectLabelSkin = new Rect(318, 11, 41, 12);
        // The SKIN label sits in the body group's right half, above the swatch box at (250, 27).
        GUI.Label(rectLabelSkin, TextManager.GetStr("SKIN"), style);
		
        Rect rectColors = new Rect(250, 27, 177, 65);
        // The NameDisplay box frames both swatch rows. It is 177 wide, running from x 250 to 427,
        // and covers swatches that end at x 260 + 5 * 27 + 22 = 417.
        GUI.Box(rectColors, "", "NameDisplay");
		
		// Skin colours form a 6x2 grid. Row 0 holds indices 0 to 5 and row 1 holds indices 6 to
		// 11, so skinColor must have at least 12 entries.
		for(int i = 0; i < 6; i++)
		{
			// default frame
			if(creationMode.sStyle.iSkinColor - 1 == i)
			{
				// The selected swatch gets two labels at the same rect, ColorOutline first and
				// then ColorSelected drawn over it. Unselected swatches get only the outline.
				Rect setFrame1 = new Rect(260 + i * 27, 35, 22, 21);
				GUI.Label(setFrame1, "", "ColorOutline");
				
				Rect setFrame2 = new Rect(260 + i * 27, 35, 22, 21);
				GUI.Label(setFrame2, "", "ColorSelected");
			}
			else
			{
				Rect defaultFrame1 = new Rect(260 + i * 27, 35, 22, 21);
				GUI.Label(defaultFrame1, "", "ColorOutline");
			}
			
			// GUI.color tints everything drawn after it, so it is reset to white after each swatch
			// to keep the tint from spreading to the next control.
			GUI.color = bsd.cSkinColor.skinColor[i];
			// The button is one pixel shorter than the 21-pixel frame. The frame ends at y 56 and
			// the button at y 55, so the frame's bottom row stays visible under the colour.
			Rect colBut = new Rect(260 + i * 27, 35, 22, 20);
			if(GUI.Button(colBut, "", "ColorInside"))
			{
				SoundUtil.Playsound("Select_Color");
				// The 0-based swatch index is passed as it is. The highlight above follows only
				// creationMode's sStyle.iSkinColor, which this class does not set itself.
				creationMode.SkinColorSelected(i);
			}
			GUI.color = new Color(1, 1, 1);
			
			// default frame
			if(creationMode.sStyle.iSkinColor - 1 == i + 6)
			{
				Rect setFrame3 = new Rect(260 + i * 27, 63, 22, 21);
				GUI.Label(setFrame3, "", "ColorOutline");
				
				Rect setFrame4 = new Rect(260 + i * 27, 63, 22, 21);
				GUI.Label(setFrame4, "", "ColorSelected");
			}
			else
			{
				Rect defaultFrame2 = new Rect(260 + i * 27, 63, 22, 21);
				GUI.Label(defaultFrame2, "", "ColorOutline");
			}
			
			GUI.color = bsd.cSkinColor.skinColor[i + 6];
			Rect colBut1 = new Rect(260 + i * 27, 63, 22, 20);
			if(GUI.Button(colBut1, "", "ColorInside"))
			{
				SoundUtil.Playsound("Select_Color");
				creationMode.SkinColorSelected(i + 6);
			}
			GUI.color = new Color(1, 1, 1);
		}
		
		GUI.EndGroup();
	
		// FEATURES
		Rect rectLabelFeatures = new Rect(53, 159, 180, 15);
        // The features heading sits at y 159, just above the features group at y 180.
        GUI.Label(rectLabelFeatures, "2. " + TextManager.GetStr("CHOOSE FEATURES"), style);
		
		// The features group is 148 tall, and the controls inside it use coordinates from its own
		// origin.
		Rect rectFeatures = new Rect(45, 180, 466, 148);
		GUI.BeginGroup(rectFeatures, "", "CCRight12BG");
		
        Rect rectR3 = new Rect(40, 14, 22, 22);
        if (GUI.Button(rectR3, "", "BodyRightButton"))
		{
			SoundUtil.ButtonSound();
			// ChangeHair steps iHairStyleSelected within the current gender's range and forwards
			// it. It does not change strHairText.
			ChangeHair(-1);
		}
		
        Rect rectHair = new Rect(61, 14, 125, 23);
        // strHairText is drawn here, and no method in this class assigns it.
        GUI.Label(rectHair, strHairText, "BodyText");
		
        Rect rectL3 = new Rect(185, 14, 22, 22);
        if (GUI.Button(rectL3, "", "BodyLeftButton"))
		{
			SoundUtil.ButtonSound();
			ChangeHair(1);
		}
		
        Rect rectFace = new Rect(315, 17, 48, 17);
        // The FACE label at (315, 17) sits above the face-style arrows in the group's right half.
        GUI.Label(rectFace, TextManager.GetStr("FACE"), style);
		
        Rect rectR4 = new Rect(256, 40, 22, 22);
        if (GUI.Button(rectR4, "", "BodyRightButton"))
		{
			SoundUtil.ButtonSound();
			ChangeFace(-1);
		}
		
        Rect rectFaceStyle = new Rect(277, 40, 130, 23);
        // strFaceText is drawn here. ChangeFace and SetFaceStyle update only the index, not this
        // text.
        GUI.Label(rectFaceStyle, strFaceText, "BodyText");
		
        Rect rectL4 = new Rect(405, 40, 22, 22);
        if (GUI.Button(rectL4, "", "BodyLeftButton"))
		{
			SoundUtil.ButtonSound();
			ChangeFace(1);
		}
		
        Rect rectColors2 = new Rect(36, 46, 177, 89);
        // This box frames the three hair-colour rows at y 52, 79 and 106, running from y 46 to 135
        // within the group.
        GUI.Box(rectColors2, "", "NameDisplay");
		
		// Hair colours form a 6x3 grid with indices 0 to 17, so hairColor must have at least 18
		// entries.
		for(int i = 0; i < 6; i++)
		{
			// default frame
			if(creationMode.sStyle.iHairColor - 1 == i)
			{
				Rect defaultFrame1 = new Rect(45 + i * 27, 52, 22, 21);
				GUI.Label(defaultFrame1, "", "ColorOutline");
				
				Rect defaultFrame2 = new Rect(45 + i * 27, 52, 22, 21);
				GUI.Label(defaultFrame2, "", "ColorSelected");
			}
			else
			{
				Rect defaultFrame1 = new Rect(45 + i * 27, 52, 22, 21);
				GUI.Label(defaultFrame1, "", "ColorOutline");
			}

			GUI.color = bsd.cHairColor.hairColor[i];
			Rect colButton = new Rect(45 + i * 27, 52, 22, 20);
			if(GUI.Button(colButton, "", "ColorInside"))
			{
				SoundUtil.Playsound("Select_Color");
				// HairColorSelected receives the 0-based index, as the skin swatches do.
				creationMode.HairColorSelected(i);
			}
			GUI.color = new Color(1, 1, 1);
			
			// default frame
			if(creationMode.sStyle.iHairColor - 1 == i + 6)
			{
				Rect setFrame3 = new Rect(45 + i * 27, 79, 22, 21);
				GUI.Label(setFrame3, "", "ColorOutline");
				
				Rect setFrame4 = new Rect(45 + i * 27, 79, 22, 21);
				GUI.Label(setFrame4, "", "ColorSelected");
			}
			else
			{
				Rect defaultFrame3 = new Rect(45 + i * 27, 79, 22, 21);
				GUI.Label(defaultFrame3, "", "ColorOutline");
			}
			
			GUI.color = bsd.cHairColor.hairColor[i + 6];
			Rect colButton1 = new Rect(45 + i * 27, 79, 22, 20);
			if(GUI.Button(colButton1, "", "ColorInside"))
			{
				SoundUtil.Playsound("Select_Color");
				creationMode.HairColorSelected(i + 6);
			}
			GUI.color = new Color(1, 1, 1);
			
			// default frame
			if(creationMode.sStyle.iHairColor - 1 == i + 12)
			{
				Rect setFrame3 = new Rect(45 + i * 27, 106, 22, 21);
				GUI.Label(setFrame3, "", "ColorOutline");
				
				Rect setFrame4 = new Rect(45 + i * 27, 106, 22, 21);
				GUI.Label(setFrame4, "", "ColorSelected");
			}
			else
			{
				Rect defaultFrame3 = new Rect(45 + i * 27, 106, 22, 21);
				GUI.Label(defaultFrame3, "", "ColorOutline");
			}
			
			GUI.color = bsd.cHairColor.hairColor[i + 12];
			Rect colButton2 = new Rect(45 + i * 27, 106, 22, 20);
			if(GUI.Button(colButton2, "", "ColorInside"))
			{
				SoundUtil.Playsound("Select_Color");
				creationMode.HairColorSelected(i + 12);
			}
			GUI.color = new Color(1, 1, 1);
		}
				
        Rect rectLabelEyes = new Rect(290, 79, 98, 18);
        // The EYE COLOR label sits above the eye swatch box at (261, 99).
        GUI.Label(rectLabelEyes, TextManager.GetStr("EYE COLOR"), style);
		
        Rect rectEyebox = new Rect(261, 99, 164, 31);
        // The box is 164 wide, running from x 261 to 425. The five swatches start at x 271 and
        // step by 31 pixels, so the last one ends at 395 + 22 = 417.
        GUI.Box(rectEyebox, "", "NameDisplay");
		
		
		
		// The five eye swatches use fixed colours here rather than colours from bsd. Indices 0 to
		// 4 are compared with the 1-based sStyle.iEyeColor.
		if(creationMode.sStyle.iEyeColor - 1 == 0)
		{
			Rect defaultFrame1 = new Rect(271, 105, 22, 21);
			GUI.Label(defaultFrame1, "", "ColorOutline");
			
			Rect defaultFrame2 = new Rect(271, 105, 22, 21);
			GUI.Label(defaultFrame2, "", "ColorSelected");
		}
		else
		{
			Rect defaultFrame1 = new Rect(271, 105, 22, 21);
			GUI.Label(defaultFrame1, "", "ColorOutline");
		}
		
		// GUI.color tints the ColorInside style, so this fixed value becomes the swatch colour for
		// eye index 0.
		GUI.color = new Color(0.78515625f, 0.86328125f, 0.2734375f);
		Rect colButton200 = new Rect(271, 105, 22, 21);
		if(GUI.Button(colButton200, "", "ColorInside"))
		{
			SoundUtil.Playsound("Select_Color");
			// EyeColorSelected receives 0 to 4. The highlight checks expect sStyle.iEyeColor to
			// hold that value plus one.
			creationMode.EyeColorSelected(0);
		}
		GUI.color = new Color(1, 1, 1);
		
		if(creationMode.sStyle.iEyeColor - 1 == 1)
		{
			Rect defaultFrame1 = new Rect(302, 105, 22, 21);
			GUI.Label(defaultFrame1, "", "ColorOutline");
			
			Rect defaultFrame2 = new Rect(302, 105, 22, 21);
			GUI.Label(defaultFrame2, "", "ColorSelected");
		}
		else
		{
			Rect defaultFrame1 = new Rect(302, 105, 22, 21);
			GUI.Label(defaultFrame1, "", "ColorOutline");
		}
		
		GUI.color = new Color(0.03125f, 0.3203125f, 0.79296875f);
		Rect colButton201 = new Rect(302, 105, 22, 20);
		if(GUI.Button(colButton201, "", "ColorInside"))
		{
			SoundUtil.Playsound("Select_Color");
			creationMode.EyeColorSelected(1);
		}
		GUI.color = new Color(1, 1, 1);
		
		
		
		if(creationMode.sStyle.iEyeColor - 1 == 2)
		{
			Rect defaultFrame1 = new Rect(333, 105, 22, 21);
			GUI.Label(defaultFrame1, "", "ColorOutline");
			
			Rect defaultFrame2 = new Rect(333, 105, 22, 21);
			GUI.Label(defaultFrame2, "", "ColorSelected");
		}
		else
		{
			Rect defaultFrame1 = new Rect(333, 105, 22, 21);
			GUI.Label(defaultFrame1, "", "ColorOutline");
		}
		
		GUI.color = new Color(0.05078125f, 0.5546875f, 0.15234375f);
		Rect colButton202 = new Rect(333, 105, 22, 20);
		if(GUI.Button(colButton202, "", "ColorInside"))
		{
			SoundUtil.Playsound("Select_Color");
			creationMode.EyeColorSelected(2);
		}
		GUI.color = new Color(1, 1, 1);
		
		if(creationMode.sStyle.iEyeColor - 1 == 3)
		{
			Rect defaultFrame1 = new Rect(364, 105, 22, 21);
			GUI.Label(defaultFrame1, "", "ColorOutline");
			
			Rect defaultFrame2 = new Rect(364, 105, 22, 21);
			GUI.Label(defaultFrame2, "", "ColorSelected");
		}
		else
		{
			Rect defaultFrame1 = new Rect(364, 105, 22, 21);
			GUI.Label(defaultFrame1, "", "ColorOutline");
		}
		
		GUI.color = new Color(0.49609375f, 0.28125f, 0.12890625f);
		Rect colButton203 = new Rect(364, 105, 22, 20);
		if(GUI.Button(colButton203, "", "ColorInside"))
		{
			SoundUtil.Playsound("Select_Color");
			creationMode.EyeColorSelected(3);
		}
		GUI.color = new Color(1, 1, 1);
		
		if(creationMode.sStyle.iEyeColor - 1 == 4)
		{
			Rect defaultFrame1 = new Rect(395, 105, 22, 21);
			GUI.Label(defaultFrame1, "", "ColorOutline");
			
			Rect defaultFrame2 = new Rect(395, 105, 22, 21);
			GUI.Label(defaultFrame2, "", "ColorSelected");
		}
		else
		{
			Rect defaultFrame1 = new Rect(395, 105, 22, 21);
			GUI.Label(defaultFrame1, "", "ColorOutline");
		}
		
		GUI.color = new Color(0, 0, 0);
		Rect colButton204 = new Rect(395, 105, 22, 20);
		if(GUI.Button(colButton204, "", "ColorInside"))
		{
			SoundUtil.Playsound("Select_Color");
			creationMode.EyeColorSelected(4);
		}
		GUI.color = new Color(1, 1, 1);
		
		// Closes the features group. The clothes section that follows is positioned in the
		// creation panel's coordinates again.
		GUI.EndGroup();
		
		// CLOTHES
		Rect rectLabelClothes = new Rect(53, 342, 170, 15);
        // The clothes heading sits at y 342, above the clothes group at y 362.
        GUI.Label(rectLabelClothes, "3. " + TextManager.GetStr("CHOOSE CLOTHES"), style);
		
		Rect rectClothes = new Rect(45, 362, 466, 267);
		// The clothes group is 267 tall, running from y 362 to 629, the tallest of the three
		// sections.
		GUI.BeginGroup(rectClothes, "", "CCRight3BG");
		
        Rect rectClothesBG = new Rect(40, 15, 387, 239);
        // ClothesBG fills the area between the arrow columns. The arrows at x 18 and x 425 are 23
        // wide, and the background spans x 40 to 427.
        GUI.Box(rectClothesBG, "", "ClothesBG");
		
        Rect rectLTop = new Rect(18, 16, 23, 79);
        // Each row has a pair of 79-pixel-tall arrows. The shirt, pants and shoes rows start at y
        // 16, 95 and 174.
        if (GUI.Button(rectLTop, "", "ClothesLeftTopButton"))
		{
			SoundUtil.ButtonSound();
			// The left arrow steps the shirt back by one. ChangeShirt then wraps, forwards the
			// result and refreshes the strip, so the icons scroll by one slot.
			ChangeShirt(-1);
		}
		
        Rect rectRTop = new Rect(425, 16, 23, 79);
        if (GUI.Button(rectRTop, "", "ClothesRightTopButton"))
		{
			SoundUtil.ButtonSound();
			ChangeShirt(1);
		}
		
        Rect rectL = new Rect(18, 95, 23, 79);
        if (GUI.Button(rectL, "", "ClothesLeftButton"))
		{
			SoundUtil.ButtonSound();
			ChangePants(-1);
		}
		
        Rect rectR = new Rect(425, 95, 23, 79);
        if (GUI.Button(rectR, "", "ClothesRightButton"))
		{
			SoundUtil.ButtonSound();
			ChangePants(1);
		}
		
        Rect rectLBottom = new Rect(18, 174, 23, 79);
        if (GUI.Button(rectLBottom, "", "ClothesLeftBottomButton"))
		{
			SoundUtil.ButtonSound();
			ChangeShoes(-1);
		}

        Rect rectRBottom = new Rect(425, 174, 23, 79);
        if (GUI.Button(rectRBottom, "", "ClothesRightBottomButton"))
		{
			SoundUtil.ButtonSound();
			ChangeShoes(1);
		}
		
		// top left
		Color setColor1 = new Color(1, 1, 1, 0.5f);
		// The five clothing slots fade toward the edges: alpha 0.5 at the ends, 0.75 next to them,
		// and full opacity in the centre.
		GUI.color = setColor1;
		// Slots with no icon loaded yet are skipped entirely, so there is no button to click.
		if(arrIconTextureShirts[0] != null)
		{
			// Slots are 62 pixels square at x 51, 126, 202, 277 and 353. The centre slot's
			// midpoint, 202 + 31 = 233, is almost exactly the background's midpoint of 233.5.
			Rect setTop = new Rect(51, 25, 62, 62);
			// Clicking an outer slot steps twice, so the clicked item becomes the selection. Each
			// step sends its own selection and refreshes the icons.
			if(GUI.Button(setTop, arrIconTextureShirts[0], "ClothesButton"))
			{
				SoundUtil.ButtonSound();
				// Worked example: with the strip showing 2,3,4,5,6 around selection 4, clicking
				// this slot, which shows item 2, steps to 3 and then to 2.
				ChangeShirt(-1);
				ChangeShirt(-1);
			}
		}
	
		// top middle left
		Color setColor2 = new Color(1, 1, 1, 0.75f);
		GUI.color = setColor2;
		if(arrIconTextureShirts[1] != null)
		{
			Rect setTop2 = new Rect(126, 25, 62, 62);
			if(GUI.Button(setTop2, arrIconTextureShirts[1], "ClothesButton"))
			{
				SoundUtil.ButtonSound();
				// One step back makes the left neighbour the selection.
				ChangeShirt(-1);
			}
		}
		
		// top middle
		Color setColor3 = new Color(1, 1, 1, 1);
		GUI.color = setColor3;
		if(arrIconTextureShirts[2] != null)
		{
			Rect setTop3 = new Rect(202, 25, 62, 62);
			// The centre slot is the current selection, so it is a label, not a button.
			GUI.Label(setTop3, arrIconTextureShirts[2]);
		}
		
		// top middle right
		Color setColor4 = new Color(1, 1, 1, 0.75f);
		GUI.color = setColor4;
		if(arrIconTextureShirts[3] != null)
		{
			Rect setTop4 = new Rect(277, 25, 62, 62);
			if(GUI.Button(setTop4, arrIconTextureShirts[3], "ClothesButton"))
			{
				SoundUtil.ButtonSound();
				// One step forward. With selection 4 the strip then recentres on 5.
				ChangeShirt(1);
			}
		}
		
		// top right
		Color setColor5 = new Color(1, 1, 1, 0.5f);
		GUI.color = setColor5;
		if(arrIconTextureShirts[4] != null)
		{
			Rect setTop5 = new Rect(353, 25, 62, 62);
			if(GUI.Button(setTop5, arrIconTextureShirts[4], "ClothesButton"))
			{
				SoundUtil.ButtonSound();
				ChangeShirt(1);
				// Two steps forward. From selection 6 with a maximum of 6, the steps go to 7 and
				// then wrap to 2, which is the item this slot showed.
				ChangeShirt(1);
			}
		}
		
		// middle left
		Color setColor6 = new Color(1, 1, 1, 0.5f);
		GUI.color = setColor6;
		// The pants row repeats the shirt row's layout at y 105, stepping through ChangePants
		// instead.
		if(arrIconTexturePants[0] != null)
		{
			Rect setMiddle6 = new Rect(51, 105, 62, 62);
			if(GUI.Button(setMiddle6, arrIconTexturePants[0], "ClothesButton"))
			{
				SoundUtil.ButtonSound();
				ChangePants(-1);
				ChangePants(-1);
			}
		}
	
		// middle middle left
		Color setColor7 = new Color(1, 1, 1, 0.75f);
		GUI.color = setColor7;
		if(arrIconTexturePants[1] != null)
		{
			Rect setMiddle7 = new Rect(126, 105, 62, 62);
			if(GUI.Button(setMiddle7, arrIconTexturePants[1], "ClothesButton"))
			{
				SoundUtil.ButtonSound();
				ChangePants(-1);
			}
		}
		
		// middle middle
		Color setColor8 = new Color(1, 1, 1, 1);
		GUI.color = setColor8;
		if(arrIconTexturePants[2] != null)
		{
			Rect setMiddle8 = new Rect(202, 105, 62, 62);
			GUI.Label(setMiddle8, arrIconTexturePants[2], "ClothesButton");
		}
		
		// middle middle right
		Color setColor9 = new Color(1, 1, 1, 0.75f);
		GUI.color = setColor9;
		if(arrIconTexturePants[3] != null)
		{
			Rect setMiddle9 = new Rect(277, 105, 62, 62);
			if(GUI.Button(setMiddle9, arrIconTexturePants[3], "ClothesButton"))
			{
				SoundUtil.ButtonSound();
				ChangePants(1);
			}
		}
		
		// middle right
		Color setColor10 = new Color(1, 1, 1, 0.5f);
		GUI.color = setColor10;
		if(arrIconTexturePants[4] != null)
		{
			Rect setMiddle10 = new Rect(353, 105, 62, 62);
			if(GUI.Button(setMiddle10, arrIconTexturePants[4], "ClothesButton"))
			{
				SoundUtil.ButtonSound();
				ChangePants(1);
				ChangePants(1);
			}
		}
		
		// bottom left
		Color setColor11 = new Color(1, 1, 1, 0.5f);
		GUI.color = setColor11;
		// The shoes row uses y 183 and ChangeShoes, with the same fade and stepping rules.
		if(arrIconTextureShoes[0] != null)
		{
			Rect setBottom11 = new Rect(51, 183, 62, 62);
			if(GUI.Button(setBottom11, arrIconTextureShoes[0], "ClothesButton"))
			{
				SoundUtil.ButtonSound();
				ChangeShoes(-1);
				ChangeShoes(-1);
			}
		}
	
		// bottom middle left
		Color setColor12 = new Color(1, 1, 1, 0.75f);
		GUI.color = setColor12;
		if(arrIconTextureShoes[1] != null)
		{
			Rect setBottom12 = new Rect(126, 183, 62, 62);
			if(GUI.Button(setBottom12, arrIconTextureShoes[1], "ClothesButton"))
			{
				SoundUtil.ButtonSound();
				ChangeShoes(-1);
			}
		}
		
		// bottom middle
		Color setColor13 = new Color(1, 1, 1, 1);
		GUI.color = setColor13;
		if(arrIconTextureShoes[2] != null)
		{
			Rect setBottom13 = new Rect(202, 183, 62, 62);
			GUI.Label(setBottom13, arrIconTextureShoes[2]);
		}
		
		// bottom middle right
		Color setColor14 = new Color(1, 1, 1, 0.75f);
		GUI.color = setColor14;
		if(arrIconTextureShoes[3] != null)
		{
			Rect setBottom14 = new Rect(277, 183, 62, 62);
			if(GUI.Button(setBottom14, arrIconTextureShoes[3], "ClothesButton"))
			{
				SoundUtil.ButtonSound();
				ChangeShoes(1);
			}
		}
		
		// bottom right
		Color setColor15 = new Color(1, 1, 1, 0.5f);
		GUI.color = setColor15;
		if(arrIconTextureShoes[4] != null)
		{
			Rect setBottom15 = new Rect(353, 183, 62, 62);
			if(GUI.Button(setBottom15, arrIconTextureShoes[4], "ClothesButton"))
			{
				SoundUtil.ButtonSound();
				ChangeShoes(1);
				ChangeShoes(1);
			}
		}
		// Resets the tint so that later GUI calls are drawn untinted.
		GUI.color = new Color(1, 1, 1, 1);
		
		// This closes the clothes group, and the next call closes the panel group opened at the
		// top of this method. OnGUI is then back in rectBG coordinates.
		GUI.EndGroup();
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Sets the gender. 1 selects boy and 2 selects girl; any other value updates iGender but
	/// leaves the toggle flags unchanged.
	/// </summary>
	public void SetGender(int iG)
	{
		// bGirl is not touched here; the toggle pair rebuilds it from bBoy on the next OnGUI pass.
		// The icon strips are not refreshed, and the selection indices are not clamped to the new
		// gender's range.
		iGender = iG;
		if(iGender == 1)
		{
			bBoy = true;
		}
		else if(iGender == 2)
		{
			bBoy = false;
		}
	}
	
	/// <summary>
	/// The incoming colour is 1-based, while the stored selection is 0-based.
	/// </summary>
	public void SetSkinColor(int iColor)
	{
		// For example, an incoming 3 is stored as 2.
		iSkinSelected = iColor - 1;
	}
	
	public void SetHairColor(int iColor)
	{
		// Uses the same 1-based to 0-based shift as SetSkinColor. Nothing is forwarded to
		// creationMode.
		iHairColorSelected = iColor - 1;
	}
	
	public void SetEyeColor(int iColor)
	{
		// Same shift again: an incoming 5 is stored as 4.
		iEyeColorSelected = iColor - 1;
	}
	
	/// <summary>
	/// 0 is heavy, 1 is medium, and any other value shows as light.
	/// </summary>
	public void SetBuild(int iSelected)
	{
		// The value is stored without a range check, and a later ChangeBuild steps from it. For
		// example, 5 shows LIGHT here, and one step up gives 6, which wraps to 0 (HEAVY).
		iBuildSelected = iSelected;
		if(iBuildSelected == 0)
		{
			strBuildText = TextManager.GetStr("HEAVY");
		}
		else if(iBuildSelected == 1)
		{
			strBuildText = TextManager.GetStr("MEDIUM");
		}
		else
		{
			strBuildText = TextManager.GetStr("LIGHT");
		}
	}
	
	/// <summary>
	/// Valid values are 0 to 4. Any other value keeps the previous height text.
	/// </summary>
	public void SetHeight(int iSelected)
	{
		// The index is stored even when it is out of range. ChangeHeight with +1 from a stored 7
		// gives 8, which wraps to 0.
		iHeightSelected = iSelected;
		if(iHeightSelected == 0)
		{
			strHeightText = TextManager.GetStr("SHORTEST");
		}
		else if(iHeightSelected == 1)
		{
			strHeightText = TextManager.GetStr("SHORT");
		}
		else if(iHeightSelected == 2)
		{
			strHeightText = TextManager.GetStr("MEDIUM");
		}
		else if(iHeightSelected == 3)
		{
			strHeightText = TextManager.GetStr("TALL");
		}
		else if(iHeightSelected == 4)
		{
			strHeightText = TextManager.GetStr("TALLEST");
		}
	}

	public void SetHairStyle(int iSelected)
	{
		// Stores the index only, with no wrap, no text update and no call to creationMode. The
		// next ChangeHair steps from this value.
		iHairStyleSelected = iSelected;
	}
	
	public void SetFaceStyle(int iSelected)
	{
		// As with SetHairStyle, only the index is stored. The next ChangeFace steps from it.
		iFaceStyleSelected = iSelected;
	}
	
	/// <summary>
	/// Refreshes the icon strip for shirts immediately. The Set* methods do not notify
	/// creationMode, unlike the Change* methods.
	/// </summary>
	public void SetShirt(int iSelected)
	{
		// UpdateIcons picks its branch from this value and from iGender, so iGender should already
		// hold the intended gender when this runs.
		iShirtSelected = iSelected;
		UpdateIcons((int)eCreationItemIconType.SHIRT);
	}
	
	public void SetPants(int iSelected)
	{
		// Same as SetShirt, but for the pants strip.
		iPantsSelected = iSelected;
		UpdateIcons((int)eCreationItemIconType.PANTS);
	}
	
	public void SetShoes(int iSelected)
	{
		// Same as SetShirt, but for the shoes strip.
		iShoesSelected = iSelected;
		UpdateIcons((int)eCreationItemIconType.SHOES);
	}
	
	
	/// <summary>
	/// Steps the build through 0..2 with wraparound in both directions. An iChange of 0 leaves the
	/// value unchanged but still resends it.
	/// </summary>
	public void ChangeBuild(int iChange)
	{
		// Only the sign of iChange matters, so ChangeBuild(5) moves one step, just like
		// ChangeBuild(1).
		if(iChange > 0)
		{
			iBuildSelected++;
			// Stepping up from 2 (LIGHT) gives 3, which wraps to 0 (HEAVY).
			if (iBuildSelected >= 3)
				iBuildSelected = 0;
		}
		else if(iChange < 0)
		{
			iBuildSelected--;
			if (iBuildSelected < 0)
				iBuildSelected = 2;
		}
		
		// The text mapping matches SetBuild.
		if(iBuildSelected == 0)
		{
			strBuildText = TextManager.GetStr("HEAVY");
		}
		else if(iBuildSelected == 1)
		{
			strBuildText = TextManager.GetStr("MEDIUM");
		}
		else
		{
			strBuildText = TextManager.GetStr("LIGHT");
		}
		
		// The build is forwarded even when iChange is 0 and nothing changed.
		creationMode.BuildSelected(iBuildSelected);
	}
	
	/// <summary>
	/// Steps the height through 0..4 with wraparound in both directions.
	/// </summary>
	public void ChangeHeight(int iChange)
	{
		// As in ChangeBuild, only the sign of iChange is used.
		if(iChange > 0)
		{
			iHeightSelected++;
			if (iHeightSelected >= 5)
				iHeightSelected = 0;
		}
		else if(iChange < 0)
		{
			// Stepping down from 0 (SHORTEST) gives -1, which wraps to 4 (TALLEST).
			iHeightSelected--;
			if (iHeightSelected < 0)
				iHeightSelected = 4;
		}
		
		if(iHeightSelected == 0)
		{
			strHeightText = TextManager.GetStr("SHORTEST");
		}
		else if(iHeightSelected == 1)
		{
			strHeightText = TextManager.GetStr("SHORT");
		}
		else if(iHeightSelected == 2)
		{
			strHeightText = TextManager.GetStr("MEDIUM");
		}
		else if(iHeightSelected == 3)
		{
			strHeightText = TextManager.GetStr("TALL");
		}
		else if(iHeightSelected == 4)
		{
			strHeightText = TextManager.GetStr("TALLEST");
		}

		// HeightSelected receives the wrapped value, which is 0 to 4 when the previous value was
		// in range.
		creationMode.HeightSelected(iHeightSelected);
	}

	/// <summary>
	/// Steps the hair style by one in the direction of iChange's sign, wraps within 2 to the
	/// gender's maximum plus 1, and forwards the result. strHairText is not changed.
	/// </summary>
	public void ChangeHair(int iChange)
	{
		if(iChange > 0)
		{
			iHairStyleSelected++;
			
			// Valid style indices run from 2 to the per-gender maximum plus 1, so stepping past
			// the top wraps to 2. For example, with iHairMMax = 6 a boy cycles 2,3,4,5,6,7 and
			// then back to 2.
			if((iGender == (int)eGender.MALE && iHairStyleSelected > iHairMMax + 1) ||
				(iGender == (int)eGender.FEMALE && iHairStyleSelected > iHairFMax + 1))
				iHairStyleSelected = 2;
		}
		else if(iChange < 0)
		{
			iHairStyleSelected--;
			
			// Stepping below 2 wraps to the top index for the current gender. For any other gender
			// value the index is left at 1 or below and passed on as it is.
			if(iHairStyleSelected <= 1)
			{
				if(iGender == (int)eGender.MALE)
				{
					iHairStyleSelected = iHairMMax + 1;
				}
				else if(iGender == (int)eGender.FEMALE)
				{
					iHairStyleSelected = iHairFMax + 1;
				}
			}
		}

		// An iChange of 0 forwards the current value unchanged.
		creationMode.HairStyleSelected(iHairStyleSelected);
	}
	
	/// <summary>
	/// Follows the same stepping rules as ChangeHair, using the face maxima.
	/// </summary>
	public void ChangeFace(int iChange)
	{
		if(iChange > 0)
		{
			iFaceStyleSelected++;
			
			// If iGender matches neither MALE nor FEMALE, this test never passes and the index
			// keeps rising.
			if((iGender == (int)eGender.MALE && iFaceStyleSelected > iFaceMMax + 1) ||
				(iGender == (int)eGender.FEMALE && iFaceStyleSelected > iFaceFMax + 1))
				iFaceStyleSelected = 2;
		}
		else if(iChange < 0)
		{
			iFaceStyleSelected--;
			
			// Example for a girl with iFaceFMax = 4: stepping down from 2 gives 1, which wraps to
			// 5.
			if(iFaceStyleSelected <= 1)
			{
				if(iGender == (int)eGender.MALE)
				{
					iFaceStyleSelected = iFaceMMax + 1;
				}
				else if(iGender == (int)eGender.FEMALE)
				{
					iFaceStyleSelected = iFaceFMax + 1;
				}
			}
		}

		creationMode.FaceStyleSelected(iFaceStyleSelected);
	}
	
	/// <summary>
	/// Follows the same stepping rules as ChangeHair, using the shirt maxima, and then refreshes
	/// the icons.
	/// </summary>
	public void ChangeShirt(int iChange)
	{
		if(iChange > 0)
		{
			iShirtSelected++;
			
			if((iGender == (int)eGender.MALE && iShirtSelected > iShirtMMax + 1) ||
				(iGender == (int)eGender.FEMALE && iShirtSelected > iShirtFMax + 1))
				iShirtSelected = 2;
		}
		else if(iChange < 0)
		{
			iShirtSelected--;
			
			// With a maximum of 0 the range collapses: stepping down from 2 gives 1, and stepping
			// up gives 2.
			if(iShirtSelected <= 1)
			{
				if(iGender == (int)eGender.MALE)
				{
					iShirtSelected = iShirtMMax + 1;
				}
				else if(iGender == (int)eGender.FEMALE)
				{
					iShirtSelected = iShirtFMax + 1;
				}
			}
		}

		// The selection is sent before the icons are refreshed. Both use the updated
		// iShirtSelected.
		creationMode.ShirtSelected(iShirtSelected);
		
		// update icon 1, 2, 3, 4, 5
		UpdateIcons((int)eCreationItemIconType.SHIRT);
	}
	
	/// <summary>
	/// Follows the same stepping rules as ChangeShirt, using the pants maxima and refreshing the
	/// pants strip.
	/// </summary>
	public void ChangePants(int iChange)
	{
		if(iChange > 0)
		{
			iPantsSelected++;
			
			if((iGender == (int)eGender.MALE && iPantsSelected > iPantsMMax + 1) ||
				(iGender == (int)eGender.FEMALE && iPantsSelected > iPantsFMax + 1))
				iPantsSelected = 2;
		}
		else if(iChange < 0)
		{
			iPantsSelected--;
			
			if(iPantsSelected <= 1)
			{
				if(iGender == (int)eGender.MALE)
				{
					iPantsSelected = iPantsMMax + 1;
				}
				else if(iGender == (int)eGender.FEMALE)
				{
					iPantsSelected = iPantsFMax + 1;
				}
			}
		}

		creationMode.PantsSelected(iPantsSelected);

		// update icon 1, 2, 3, 4, 5
		UpdateIcons((int)eCreationItemIconType.PANTS);
	}
	
	/// <summary>
	/// Follows the same stepping rules as ChangeShirt, using the shoes maxima and refreshing the
	/// shoes strip.
	/// </summary>
	public void ChangeShoes(int iChange)
	{
		if(iChange > 0)
		{
			iShoesSelected++;
			
			if((iGender == (int)eGender.MALE && iShoesSelected > iShoesMMax + 1) ||
				(iGender == (int)eGender.FEMALE && iShoesSelected > iShoesFMax + 1))
				iShoesSelected = 2;
		}
		else if(iChange < 0)
		{
			iShoesSelected--;
			
			if(iShoesSelected <= 1)
			{
				if(iGender == (int)eGender.MALE)
				{
					iShoesSelected = iShoesMMax + 1;
				}
				else if(iGender == (int)eGender.FEMALE)
				{
					iShoesSelected = iShoesFMax + 1;
				}
			}
		}

		// The refresh after this costs up to 15 table lookups, three per slot. An icon-slot click
		// that steps twice therefore sends up to 30.
		creationMode.ShoesSelected(iShoesSelected);

		// update icon 1, 2, 3, 4, 5
		UpdateIcons((int)eCreationItemIconType.SHOES);
	}
	
	/// <summary>
	/// Refills the five icon slots for one clothing type so they form a strip centred on the
	/// current selection. Slot 2 is the selected item, slots 1 and 3 are its neighbours, and slots
	/// 0 and 4 are two steps away. The strip wraps within 2..max+1. Each slot takes three lookups
	/// in order: the creation row, then the gender's item row, then its icon. Each lookup sends the
	/// request in evt[0..2], and the reply replaces evt[0].
	/// </summary>
	private void UpdateIcons(int iType)
	{
		// Set per gender from the maxima loaded in LoadAssets. The highest selectable index is
		// iMaxCount + 1.
		int iMaxCount = 0;
		// One event object serves every lookup below. Each SendEvent replaces evt[0] with its
		// reply, so evt[0] is set again before each request.
		cnEvent evt = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		
		// An iType other than SHIRT, PANTS or SHOES matches no branch and leaves every strip as it
		// is.
		if(iType == (int)eCreationItemIconType.SHIRT)
		{
			// Any gender other than MALE uses the female maximum here, while ChangeShirt wraps
			// only for MALE or FEMALE.
			if(iGender == (int)eGender.MALE)
			{
				iMaxCount = iShirtMMax;
			}
			else
			{
				iMaxCount = iShirtFMax;
			}
			
			// Selection 3 is one above the lowest index, so slot 0 wraps to the top item (max+1)
			// while slots 1 to 4 show items 2 to 5. For example, with max 6 the slots show
			// 7,2,3,4,5.
			if(iShirtSelected == 3)
			{
				// The cases are tested in the order 3, 2, max+1, max. A selection that matches
				// more than one, such as 3 when max is 2, takes the first.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				// Slot 0 uses creation row max+1, the top item, which comes just before item 2 in
				// the wrapped order.
				evt[2] = iMaxCount + 1;
		
				cnEvent.SendEvent(evt);
				CreationItemElement itemElem = (CreationItemElement)evt[0];
				
				// Second lookup: the per-gender id from the creation row is looked up in
				// ShirtsItemTable with evt[1] = 0.
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				// MALE reads the male column, and every other gender value reads the female
				// column.
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				ItemElement itemElem1 = (ItemElement)evt[0];
	
				// Third lookup: the same table with evt[1] = 2 and the item's m_iIcon returns an
				// IconElement.
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				IconElement iconElem = (IconElement)evt[0];
				// Slots are resolved one at a time, so a texture that fails to resolve leaves only
				// its own slot showing the old icon.
				Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				// A slot whose icon texture cannot be resolved keeps its previous texture instead
				// of being cleared.
				if(iconTex != null)
				{
					arrIconTextureShirts[0] = iconTex;
				}
				
				// Slot 1 uses creation row 2, the lowest index.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 2;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[1] = iconTex;
				}
				
				// Slots 2 to 4 use rows 3, 4 and 5, so the centre slot shows the selection, 3.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 3;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[2] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 4;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[3] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 5;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[4] = iconTex;
				}
			}
			else if(iShirtSelected == 2)
			{
				// Selection 2 is the lowest index, so slots 0 and 1 wrap to max and max+1. With
				// max 6 the strip reads 6,7,2,3,4.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount;
		
				cnEvent.SendEvent(evt);
				CreationItemElement itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				ItemElement itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				IconElement iconElem = (IconElement)evt[0];
				Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[0] = iconTex;
				}
				
				// Slot 1 holds the top item, max+1.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount + 1;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[1] = iconTex;
				}
				
				// Slots 2 to 4 use rows 2, 3 and 4, which centres the selection.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 2;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[2] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 3;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[3] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 4;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[4] = iconTex;
				}
			}
			else if(iShirtSelected == iMaxCount + 1)
			{
				// Selection max+1 is the top index, so slots 3 and 4 wrap to 2 and 3. With max 6
				// the strip reads 5,6,7,2,3.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount - 1;
		
				cnEvent.SendEvent(evt);
				CreationItemElement itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				ItemElement itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				IconElement iconElem = (IconElement)evt[0];
				Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[0] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[1] = iconTex;
				}
				
				// Slot 2 is the selection itself, max+1.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount + 1;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[2] = iconTex;
				}
				
				// Slot 3 wraps to the lowest index, 2.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 2;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[3] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 3;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[4] = iconTex;
				}
			}
			else if(iShirtSelected == iMaxCount)
			{
				// Selection max is one below the top, so only slot 4 wraps. With max 6 the strip
				// reads 4,5,6,7,2.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount - 2;
		
				cnEvent.SendEvent(evt);
				CreationItemElement itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				ItemElement itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				IconElement iconElem = (IconElement)evt[0];
				Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[0] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount - 1;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[1] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[2] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount + 1;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[3] = iconTex;
				}
				
				// Slot 4 holds the wrapped neighbour, item 2.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 2;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShirtM;
				}
				else
				{
					evt[2] = itemElem.m_iShirtF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShirts[4] = iconTex;
				}
			}
			else
			{
				// No wrap is needed when the selection is 4 to max-1. Slot i shows selection - 2 +
				// i, so selection 5 gives 3,4,5,6,7.
				for(int i = 0 ; i < 5 ; i++)
				{
					evt[0] = (int)TableContainer.TableObject.CreationItemTable;
					evt[1] = 0;
					evt[2] = iShirtSelected - 2 + i;
			
					cnEvent.SendEvent(evt);
					CreationItemElement itemElem = (CreationItemElement)evt[0];
					
					evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
					evt[1] = 0;
					if(iGender == (int)eGender.MALE)
					{
						evt[2] = itemElem.m_iShirtM;
					}
					else
					{
						evt[2] = itemElem.m_iShirtF;
					}
				
					cnEvent.SendEvent(evt);
					ItemElement itemElem1 = (ItemElement)evt[0];
		
					evt[0] = (int)TableContainer.TableObject.ShirtsItemTable;
					evt[1] = 2;
					evt[2] = itemElem1.m_iIcon;
				
					cnEvent.SendEvent(evt);
					IconElement iconElem = (IconElement)evt[0];
					Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
					
					if(iconTex != null)
					{
						// Array slot i matches offset i from selection - 2, so slot 2 is always
						// the selection.
						arrIconTextureShirts[i] = iconTex;
					}
				}
			}
		}
		else if(iType == (int)eCreationItemIconType.PANTS)
		{
			// The pants strip follows the shirt strip case for case. It reads m_iPantsM or
			// m_iPantsF and looks items and icons up in PantsItemTable.
			if(iGender == (int)eGender.MALE)
			{
				iMaxCount = iPantsMMax;
			}
			else
			{
				iMaxCount = iPantsFMax;
			}
			
			if(iPantsSelected == 3)
			{
				// Selection 3: slot 0 wraps to max+1, and the other slots show rows from 2 onward.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount + 1;
		
				cnEvent.SendEvent(evt);
				CreationItemElement itemElem = (CreationItemElement)evt[0];
				
				// Pants ids come from the same creation rows as shirts, in the m_iPants columns.
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				ItemElement itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				IconElement iconElem = (IconElement)evt[0];
				Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[0] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 2;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[1] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 3;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[2] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 4;
				evt[2] = 4;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[3] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 5;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[4] = iconTex;
				}
			}
			else if(iPantsSelected == 2)
			{
				// Selection 2: slots 0 and 1 wrap to max and max+1.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount;
		
				cnEvent.SendEvent(evt);
				CreationItemElement itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				ItemElement itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				IconElement iconElem = (IconElement)evt[0];
				Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[0] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount + 1;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[1] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 2;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[2] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 3;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[3] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 4;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[4] = iconTex;
				}
			}
			else if(iPantsSelected == iMaxCount + 1)
			{
				// Selection max+1: slots 3 and 4 wrap to 2 and 3.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount - 1;
		
				cnEvent.SendEvent(evt);
				CreationItemElement itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				ItemElement itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				IconElement iconElem = (IconElement)evt[0];
				Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[0] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[1] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount + 1;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[2] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 2;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[3] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 3;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[4] = iconTex;
				}
			}
			else if(iPantsSelected == iMaxCount)
			{
				// Selection max: only slot 4 wraps, to 2.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount - 2;
		
				cnEvent.SendEvent(evt);
				CreationItemElement itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				ItemElement itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				IconElement iconElem = (IconElement)evt[0];
				Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[0] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount - 1;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[1] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[2] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount + 1;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[3] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 2;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iPantsM;
				}
				else
				{
					evt[2] = itemElem.m_iPantsF;
				}
			
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.PantsItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
			
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTexturePants[4] = iconTex;
				}
			}
			else
			{
				// Unwrapped case: slot i shows pants row selection - 2 + i.
				for(int i = 0 ; i < 5 ; i++)
				{
					evt[0] = (int)TableContainer.TableObject.CreationItemTable;
					evt[1] = 0;
					evt[2] = iPantsSelected - 2 + i;
			
					cnEvent.SendEvent(evt);
					CreationItemElement itemElem = (CreationItemElement)evt[0];
					
					evt[0] = (int)TableContainer.TableObject.PantsItemTable;
					evt[1] = 0;
					if(iGender == (int)eGender.MALE)
					{
						evt[2] = itemElem.m_iPantsM;
					}
					else
					{
						evt[2] = itemElem.m_iPantsF;
					}
				
					cnEvent.SendEvent(evt);
					ItemElement itemElem1 = (ItemElement)evt[0];
		
					evt[0] = (int)TableContainer.TableObject.PantsItemTable;
					evt[1] = 2;
					evt[2] = itemElem1.m_iIcon;
				
					cnEvent.SendEvent(evt);
					IconElement iconElem = (IconElement)evt[0];
					Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
					
					if(iconTex != null)
					{
						arrIconTexturePants[i] = iconTex;
					}
				}
			}
		}
		else if(iType == (int)eCreationItemIconType.SHOES)
		{
			// The shoes strip repeats the same cases with the m_iShoes columns and ShoesItemTable.
			if(iGender == (int)eGender.MALE)
			{
				iMaxCount = iShoesMMax;
			}
			else
			{
				iMaxCount = iShoesFMax;
			}

			if(iShoesSelected == 3)
			{
				// Selection 3: slot 0 wraps to the top item, max+1.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount + 1;
		
				cnEvent.SendEvent(evt);
				CreationItemElement itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				ItemElement itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				IconElement iconElem = (IconElement)evt[0];
				Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[0] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 2;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[1] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 3;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[2] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 4;
				evt[2] = 4;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[3] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 5;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[4] = iconTex;
				}
			}
			else if(iShoesSelected == 2)
			{
				// Selection 2: with max 5 the strip reads 5,6,2,3,4.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount;
		
				cnEvent.SendEvent(evt);
				CreationItemElement itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				ItemElement itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				IconElement iconElem = (IconElement)evt[0];
				Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[0] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount + 1;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[1] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 2;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[2] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 3;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[3] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 4;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[4] = iconTex;
				}
			}
			else if(iShoesSelected == iMaxCount + 1)
			{
				// Selection max+1: with max 5 the strip reads 4,5,6,2,3.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount - 1;
		
				cnEvent.SendEvent(evt);
				CreationItemElement itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				ItemElement itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				IconElement iconElem = (IconElement)evt[0];
				Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[0] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[1] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount + 1;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[2] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 2;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[3] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 3;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[4] = iconTex;
				}
			}
			else if(iShoesSelected == iMaxCount)
			{
				// Selection max: with max 5 the strip reads 3,4,5,6,2.
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount - 2;
		
				cnEvent.SendEvent(evt);
				CreationItemElement itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				ItemElement itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				IconElement iconElem = (IconElement)evt[0];
				Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[0] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount - 1;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[1] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[2] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = iMaxCount + 1;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[3] = iconTex;
				}
				
				evt[0] = (int)TableContainer.TableObject.CreationItemTable;
				evt[1] = 0;
				evt[2] = 2;
		
				cnEvent.SendEvent(evt);
				itemElem = (CreationItemElement)evt[0];
				
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 0;
				if(iGender == (int)eGender.MALE)
				{
					evt[2] = itemElem.m_iShoesM;
				}
				else
				{
					evt[2] = itemElem.m_iShoesF;
				}
				
				cnEvent.SendEvent(evt);
				itemElem1 = (ItemElement)evt[0];
	
				evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
				evt[1] = 2;
				evt[2] = itemElem1.m_iIcon;
				
				cnEvent.SendEvent(evt);
				iconElem = (IconElement)evt[0];
				iconTex = AvatarUtil.GetIconTexture(iconElem);
				
				if(iconTex != null)
				{
					arrIconTextureShoes[4] = iconTex;
				}
			}
			else
			{
				// A selection from 4 to max-1 shows five consecutive rows centred on it.
				for(int i = 0 ; i < 5 ; i++)
				{
					evt[0] = (int)TableContainer.TableObject.CreationItemTable;
					evt[1] = 0;
					evt[2] = iShoesSelected - 2 + i;
			
					cnEvent.SendEvent(evt);
					CreationItemElement itemElem = (CreationItemElement)evt[0];
					
					evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
					evt[1] = 0;
					if(iGender == (int)eGender.MALE)
					{
						evt[2] = itemElem.m_iShoesM;
					}
					else
					{
						evt[2] = itemElem.m_iShoesF;
					}
					
					cnEvent.SendEvent(evt);
					ItemElement itemElem1 = (ItemElement)evt[0];
		
					evt[0] = (int)TableContainer.TableObject.ShoesItemTable;
					evt[1] = 2;
					evt[2] = itemElem1.m_iIcon;
					
					cnEvent.SendEvent(evt);
					IconElement iconElem = (IconElement)evt[0];
					Texture iconTex = AvatarUtil.GetIconTexture(iconElem);
					
					if(iconTex != null)
					{
						arrIconTextureShoes[i] = iconTex;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the three class panels. Each Select button sends class id 2, 3 or 4 and enters the
	/// game in the same click; this screen does not lock itself here.
	/// </summary>
	void DoClassSelectionWindow()
	{
		// A single ClassBG group at (335, 92) inside rectBG holds all three panels. Each panel's
		// name, description and button sit about 135 pixels below those of the panel before.
		Rect rectSel1 = new Rect(335, 92, 349, 453);
		GUI.BeginGroup(rectSel1, "", "ClassBG");

		Rect rectS11 = new Rect(56, 41, 110, 27);
		// Slot 0 shows class row 2, loaded in LoadAssets. The name uses classnameStyle and the
		// description uses classdescStyle.
		GUI.Label(rectS11, arrClassName[0], classnameStyle);
		
		Rect rectS12 = new Rect(19, 72, 313, 53);
		GUI.Label(rectS12, arrClassDesc[0], classdescStyle);
		
		// select button
		Rect rectSelB1 = new Rect(225, 126, 111, 25);
		if(GUI.Button(rectSelB1, TextManager.GetStr("SELECT")))
		{
			SoundUtil.Playsound("Continue_01");
			// ClassSelected is called before EnterGame, so the chosen id is passed on before entry
			// is requested.
			creationMode.ClassSelected(2);
			creationMode.EnterGame();
		}


		Rect rectS21 = new Rect(56, 177, 110, 25);
		GUI.Label(rectS21, arrClassName[1], classnameStyle);
		
		Rect rectS22 = new Rect(19, 207, 313, 53);
		GUI.Label(rectS22, arrClassDesc[1], classdescStyle);
		
		// select button
		Rect rectSelB2 = new Rect(225, 262, 111, 25);
		// The second panel maps to class id 3.
		if(GUI.Button(rectSelB2, TextManager.GetStr("SELECT")))
		{
			SoundUtil.Playsound("Continue_01");
			creationMode.ClassSelected(3);
			creationMode.EnterGame();
		}


		Rect rectS31 = new Rect(56, 310, 110, 27);
		GUI.Label(rectS31, arrClassName[2], classnameStyle);
		
		Rect rectS32 = new Rect(19, 342, 313, 53);
		GUI.Label(rectS32, arrClassDesc[2], classdescStyle);
		
		// select button
		Rect rectSelB3 = new Rect(225, 398, 111, 25);
		// The third panel maps to class id 4, the last of the rows loaded in LoadAssets.
		if(GUI.Button(rectSelB3, TextManager.GetStr("SELECT")))
		{
			SoundUtil.Playsound("Continue_01");
			creationMode.ClassSelected(4);
			creationMode.EnterGame();
		}
		// Closes the ClassBG group. OnGUI then draws Exit and closes rectBG.
		GUI.EndGroup();
	}
}
