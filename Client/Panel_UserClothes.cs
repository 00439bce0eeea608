/*
 * Draws the character panel with Unity's immediate-mode GUI, in one of two layouts. In clothes
 * mode it shows the avatar render, attack and defense ratings, three nano slots, the vehicle slot
 * with a hop on/off button, and an info box with HP, fusion matter, guide or class. In nano
 * machine mode it swaps the avatar for the nano machine camera views. Every mode ends with a strip
 * of timed booster icons and their hover popups. ShowWindow must run before DoUpdate and DoGUI,
 * since it binds the InventoryManagerScript they read; SetNanoInfo, run at Start, caches the
 * per-slot nano and vehicle data that the draw helpers read. DoGUI drives one pass through
 * RenderClothes, the slot helpers, DrawUserInfo and RenderMouseOver, while FreeAssets and
 * LoadTextures release and reload the background images.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
/// <summary>
/// Unity calls Start on this MonoBehaviour, but drawing and bar refresh happen only when an owner
/// calls DoUpdate and DoGUI, which are not Unity message names.
/// </summary>
public class Panel_UserClothes : MonoBehaviour {
	private const int HOUR = 3600; // time in seconds for an hour
	private const int DAY = 86400; // time in seconds for a day
	/// <summary>
	/// When true, DoGUI sets GUI.enabled to false before drawing, so the panel is visible but its
	/// controls ignore input until RenderClothes assigns GUI.enabled again.
	/// </summary>
	public bool bSend = false;
	public GameObject mInventoryManager;
	public Texture barTexture;
	public Texture fmbarTexture;
	public Texture panelBackText;


	private Texture userBackText;
	public Texture userStText;
	public Texture nanowinText;
	public Texture vehiclewinText;
	/// <summary>
	/// Indexed by a slot's cached style value in DrawNanoType, so a nano style must fall in 0..9
	/// for this array.
	/// </summary>
	public Texture[] nanoTypeText = new Texture[10];

	public Texture backFillImage;
	public Texture backImage;
	public Texture backImage2;
	
	public Texture OneText;
	public Texture ManyText;
	public Texture DefenseText;
	
	public Texture GuideBoxText;
	
	public Texture DexIconText;
	public Texture MojojoIconText;
	public Texture BenIconText;
	public Texture EddIconText;
	public Texture ComIconText;
	
	/// <summary>
	/// Indexed by guide id minus one in DrawUserInfo, so iGuide must be 1..5.
	/// </summary>
	public Texture[] GuideIconText = new Texture[5];
	/// <summary>
	/// Indexed by class id minus one in DrawUserInfo, so iClass must be 1..4.
	/// </summary>
	public Texture[] ClassIconText = new Texture[4];
	
	public Texture infoHpBackText;
	
	public Texture[] ClassIcon = new Texture[6];
	
	/// <summary>
	/// Fill fractions for the HP and fusion matter bars, written by DoUpdate and capped at 1 there.
	/// </summary>
	float character_hpValue;
	float character_fmValue;

	/// <summary>
	/// Layout rects are authored in reference pixels, multiplied by FFDefines.mf_RateX or mf_RateY
	/// and truncated to int; with both rates at 0.5 this 1920x1440 panel becomes 960x720.
	/// </summary>
	public Rect panelBack  = new Rect( 0, 0, (int)(1920.0f*FFDefines.mf_RateX), (int)(1440.0f*FFDefines.mf_RateY) );
	public Rect userBack	= new Rect( (int)(475.0f*FFDefines.mf_RateX), (int)(25.0f*FFDefines.mf_RateY), (int)(449.0f*FFDefines.mf_RateX), (int)(581.0f*FFDefines.mf_RateY) );
	public Rect UserClothesRect = new Rect( (int)(85.0f*FFDefines.mf_RateX), (int)(55.0f*FFDefines.mf_RateY), (int)(390.0f*FFDefines.mf_RateX), (int)(517.0f*FFDefines.mf_RateY) );
	public Rect ownuser = new Rect( (int)(45.0f*FFDefines.mf_RateX), (int)(90.0f*FFDefines.mf_RateY), (int)(300.0f*FFDefines.mf_RateX), (int)(500.0f*FFDefines.mf_RateY) );
	/// <summary>
	/// One rect per nano slot; the unsuffixed arrays are used in clothes mode and the arrays ending
	/// in 2 when InvenMode is eGui_NanoMachine.
	/// </summary>
	public Rect[] nano = new Rect[3];
	public Rect[] nano2 = new Rect[3];
	public Rect[] nanowin = new Rect[3];
	public Rect[] nanowin2 = new Rect[3];
	public Rect[] nanotype = new Rect[3];
	public Rect[] nanotype2 = new Rect[3];
	public Rect vehicle = new Rect( (int)(38.0f*FFDefines.mf_RateX), (int)(389.0f*FFDefines.mf_RateY), (int)(208.0f*FFDefines.mf_RateX), (int)(27.0f*FFDefines.mf_RateY) );
	public Rect vehiclewin = new Rect( (int)(47.0f*FFDefines.mf_RateX), (int)(397.0f*FFDefines.mf_RateY), (int)(125.0f*FFDefines.mf_RateX), (int)(22.0f*FFDefines.mf_RateY) );
	public Rect nanoName = new Rect( (int)(10.0f*FFDefines.mf_RateX), (int)(-1.0f*FFDefines.mf_RateY), (int)(237.0f*FFDefines.mf_RateX), (int)(29.0f*FFDefines.mf_RateY) );
	public Rect nanoSlotNum = new Rect( (int)(10.0f*FFDefines.mf_RateX), (int)(18.0f*FFDefines.mf_RateY), (int)(100.0f*FFDefines.mf_RateX), (int)(29.0f*FFDefines.mf_RateY) );
	public Rect nanoTypeRect = new Rect( (int)(10.0f*FFDefines.mf_RateX), (int)(45.0f*FFDefines.mf_RateY), (int)(125.0f*FFDefines.mf_RateX), (int)(22.0f*FFDefines.mf_RateY) );
	public Rect nanoSkillIcon = new Rect( (int)(243.0f*FFDefines.mf_RateX), (int)(-1.0f*FFDefines.mf_RateY), (int)(26.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	/// <summary>
	/// Full-width stamina bar inside a nano window; DrawNanoWin shrinks a copy of it by the slot's
	/// stamina ratio.
	/// </summary>
	public Rect nanoBarStart = new Rect( (int)(2.0f*FFDefines.mf_RateX), (int)(3.0f*FFDefines.mf_RateY), (int)(267.0f*FFDefines.mf_RateX), (int)(25.0f*FFDefines.mf_RateY) );
	public Rect nanoAtri = new Rect( (int)(1.0f*FFDefines.mf_RateX), (int)(-1.0f*FFDefines.mf_RateY), (int)(267.0f*FFDefines.mf_RateX), (int)(27.0f*FFDefines.mf_RateY) );
	public Rect Vehicle = new Rect( (int)( 0.0f*FFDefines.mf_RateX), (int)( 0.0f*FFDefines.mf_RateY), (int)( 128.0f*FFDefines.mf_RateX), (int)( 73.0f*FFDefines.mf_RateY) );
	public Rect Vehiclewin = new Rect( (int)( 46.0f*FFDefines.mf_RateX), (int)0.0f*FFDefines.mf_RateY, (int)( 125.0f*FFDefines.mf_RateX), (int)( 27.0f*FFDefines.mf_RateY) );
	public Rect rectUserInfo = new Rect( (int)(45.0f*FFDefines.mf_RateX), (int)(433.0f*FFDefines.mf_RateY), (int)(396.0f*FFDefines.mf_RateX), (int)(108.0f*FFDefines.mf_RateY) );
	public Rect rectUserInfo2 = new Rect( (int)(45.0f*FFDefines.mf_RateX), (int)(543.0f*FFDefines.mf_RateY), (int)(396.0f*FFDefines.mf_RateX), (int)(108.0f*FFDefines.mf_RateY) );
	public Rect rectName = new Rect( (int)(0.0f*FFDefines.mf_RateX), (int)(-1.0f*FFDefines.mf_RateY), (int)(200.0f*FFDefines.mf_RateX), (int)(24.0f*FFDefines.mf_RateY) );
	public Rect rectGuide = new Rect( (int)(98.0f*FFDefines.mf_RateX), (int)(30.0f*FFDefines.mf_RateY), (int)(100.0f*FFDefines.mf_RateX), (int)(24.0f*FFDefines.mf_RateY) );
	public Rect rectLevel = new Rect( (int)(80.0f*FFDefines.mf_RateX), (int)(15.0f*FFDefines.mf_RateY), (int)(100.0f*FFDefines.mf_RateX), (int)(24.0f*FFDefines.mf_RateY) );
	public Rect rectLevel2 = new Rect( (int)(98.0f*FFDefines.mf_RateX), (int)(15.0f*FFDefines.mf_RateY), (int)(100.0f*FFDefines.mf_RateX), (int)(24.0f*FFDefines.mf_RateY) );
	public Rect rectSt = new Rect( (int)(152.0f*FFDefines.mf_RateX), (int)(15.0f*FFDefines.mf_RateY), (int)(232.0f*FFDefines.mf_RateX), (int)(24.0f*FFDefines.mf_RateY) );
	/// <summary>
	/// Full-width HP bar; DrawUserInfo scales a copy by character_hpValue and reuses a copy 22
	/// pixels lower for the fusion matter bar.
	/// </summary>
	public Rect rectHpBar = new Rect( (int)(0.0f*FFDefines.mf_RateX), (int)(2.0f*FFDefines.mf_RateY), (int)(130.0f*FFDefines.mf_RateX), (int)(31.0f*FFDefines.mf_RateY) );
	public Rect rectHpBar2 = new Rect( (int)(0.0f*FFDefines.mf_RateX), (int)(2.0f*FFDefines.mf_RateY), (int)(130.0f*FFDefines.mf_RateX), (int)(31.0f*FFDefines.mf_RateY) );
	public Rect rectGuideBox = new Rect( (int)(92.0f*FFDefines.mf_RateX), (int)(29.0f*FFDefines.mf_RateY), (int)(305.0f*FFDefines.mf_RateX), (int)(80.0f*FFDefines.mf_RateY) );
	public Rect rectGuideName = new Rect( (int)(138.0f*FFDefines.mf_RateX), (int)(0.0f*FFDefines.mf_RateY), (int)(150.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectGuideIcon = new Rect( (int)(105.0f*FFDefines.mf_RateX), (int)(3.0f*FFDefines.mf_RateY), (int)(26.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectHpBarBack = new Rect( (int)(-5.0f*FFDefines.mf_RateX), (int)(-5.0f*FFDefines.mf_RateY), (int)(150.0f*FFDefines.mf_RateX), (int)(40.0f*FFDefines.mf_RateY) );
	public Rect rectHpBarBack2 = new Rect( (int)(-5.0f*FFDefines.mf_RateX), (int)(-5.0f*FFDefines.mf_RateY), (int)(150.0f*FFDefines.mf_RateX), (int)(40.0f*FFDefines.mf_RateY) );
	public Rect rectHpBarName = new Rect( (int)(15.0f*FFDefines.mf_RateX), (int)(0.0f*FFDefines.mf_RateY), (int)(100.0f*FFDefines.mf_RateX), (int)(30.0f*FFDefines.mf_RateY) );
	public Rect rectHpString = new Rect( (int)(15.0f*FFDefines.mf_RateX), (int)(0.0f*FFDefines.mf_RateY), (int)(100.0f*FFDefines.mf_RateX), (int)(30.0f*FFDefines.mf_RateY) );
	public Rect rectOneIcon = new Rect( (int)(84.0f*FFDefines.mf_RateX), (int)(114.0f*FFDefines.mf_RateY), (int)(26.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectManyIcon = new Rect( (int)(93.0f*FFDefines.mf_RateX), (int)(114.0f*FFDefines.mf_RateY), (int)(26.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectDefenseIcon = new Rect( (int)(101.0f*FFDefines.mf_RateX), (int)(114.0f*FFDefines.mf_RateY), (int)(26.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectOneLabel = new Rect( (int)(87.0f*FFDefines.mf_RateX), (int)(135.0f*FFDefines.mf_RateY), (int)(26.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectManyLabel = new Rect( (int)(96.0f*FFDefines.mf_RateX), (int)(135.0f*FFDefines.mf_RateY), (int)(26.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectDefenseLabel = new Rect( (int)(104.0f*FFDefines.mf_RateX), (int)(135.0f*FFDefines.mf_RateY), (int)(26.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectAccuracy = new Rect( (int)(142.0f*FFDefines.mf_RateX), (int)(114.0f*FFDefines.mf_RateY), (int)(60.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectPower = new Rect( (int)(204.0f*FFDefines.mf_RateX), (int)(114.0f*FFDefines.mf_RateY), (int)(60.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectDefense = new Rect( (int)(143.0f*FFDefines.mf_RateX), (int)(134.0f*FFDefines.mf_RateY), (int)(60.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectDodge = new Rect( (int)(205.0f*FFDefines.mf_RateX), (int)(134.0f*FFDefines.mf_RateY), (int)(60.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectAccuracyVal = new Rect( (int)(142.0f*FFDefines.mf_RateX), (int)(114.0f*FFDefines.mf_RateY), (int)(45.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectPowerVal = new Rect( (int)(204.0f*FFDefines.mf_RateX), (int)(114.0f*FFDefines.mf_RateY), (int)(45.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectDefenseVal = new Rect( (int)(143.0f*FFDefines.mf_RateX), (int)(134.0f*FFDefines.mf_RateY), (int)(45.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectDodgeVal = new Rect( (int)(205.0f*FFDefines.mf_RateX), (int)(134.0f*FFDefines.mf_RateY), (int)(45.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	public Rect rectLeftTurn = new Rect( (int)(55.0f*FFDefines.mf_RateX), (int)(284.0f*FFDefines.mf_RateY), (int)(20.0f*FFDefines.mf_RateX), (int)(20.0f*FFDefines.mf_RateY) );
	public Rect rectRightTurn = new Rect( (int)(327.0f*FFDefines.mf_RateX), (int)(284.0f*FFDefines.mf_RateY), (int)(20.0f*FFDefines.mf_RateX), (int)(20.0f*FFDefines.mf_RateY) );

	/// <summary>
	/// Four states per booster, chosen by the GetBoost...Texture methods: Full with more than a day
	/// left, 1Day with more than an hour, 1Hour with more than zero seconds, and Empty otherwise.
	/// </summary>
	private Texture boostQuestFull;
    private Texture boostQuest1Day;
    private Texture boostQuest1Hour;
    private Texture boostQuestEmpty;
    private Texture boostCombatFull;
    private Texture boostCombat1Day;
    private Texture boostCombat1Hour;
    private Texture boostCombatEmpty;
    private Texture boostRaceFull;
    private Texture boostRace1Day;
    private Texture boostRace1Hour;
    private Texture boostRaceEmpty;
    private Texture boostBackground;
	/// <summary>
	/// Holds the most recent hover popup; RenderMouseOver replaces it with a new one on each pass
	/// where the pointer is over an active booster.
	/// </summary>
	public FMBoosterMouseOver pop;
	public GUISkin boosterSkin;
    public Texture boostInactiveMouseOver;
    public Texture boostActiveMouseOver;

	/// <summary>
	/// Assigned only in ShowWindow; DoUpdate, DoGUI, RenderClothes and DrawUserInfo all dereference
	/// it, so ShowWindow must run first.
	/// </summary>
	InventoryManagerScript mInventoryManagerScript;
	public cnOwnAvatarStatus ownStatus;
	public cnAvatarStatus avStatus;
	
	private float fWindowScroll = 0.0f;
	
	public float fScrollFos = 5000.0f;
	
	private GUIStyle infoStyle;
	private GUIStyle rightLable;
	private GUIStyle centerLable;
	private GUIStyle whitesmalllabel;
	private GUIStyle lightbluesmalllabel;
	private GUIStyle bluesmalllabel;
	private GUIStyle redsmalllabel;
	private GUIStyle yellowsmalllabel;
	private GUIStyle leftTurn;
	private GUIStyle rightTurn;
	
	/// <summary>
	/// Per-slot cache written by SetNanoInfo and read by DrawNanoWin and DrawNanoType; SetNanoInfo
	/// writes names, types, styles and ratios only for slots with a valid nano id, so other entries
	/// keep their last values.
	/// </summary>
	private string[] strNanoName = new string[3];
	private string[] strNanoType = new string[3];
	private string strVehicleName;
	
	private float[] fNanoStminaRatio = new float[3];
	private int[] iNanoType = new int[3];
	
	private Texture[] texSkillIcon = new Texture[3];
	
	private bool bLoadTexture = false;

	/// <summary>
	/// Both arrays are indexed by id minus one; ClassName is filled from the class table in
	/// ShowWindow, entry i holding class id i+1.
	/// </summary>
	private string[] GuideName = new string[5];
	private string[] ClassName = new string[4];
	
	/// <summary>
	/// Guide and class layout used only by the eNone branch of DrawUserInfo.
	/// </summary>
	private Rect rectGuideBox2	= new Rect( (int)(92.0f*FFDefines.mf_RateX), (int)(29.0f*FFDefines.mf_RateY), (int)(305.0f*FFDefines.mf_RateX), (int)(80.0f*FFDefines.mf_RateY) );
	private Rect rectGuide2		= new Rect( (int)(98.0f*FFDefines.mf_RateX), (int)(30.0f*FFDefines.mf_RateY), (int)(100.0f*FFDefines.mf_RateX), (int)(24.0f*FFDefines.mf_RateY) );
	private Rect rectGuideName2	= new Rect( (int)(138.0f*FFDefines.mf_RateX), (int)(0.0f*FFDefines.mf_RateY), (int)(150.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	private Rect rectGuideIcon2	= new Rect( (int)(105.0f*FFDefines.mf_RateX), (int)(3.0f*FFDefines.mf_RateY), (int)(26.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );

	private Rect rectClassBox	= new Rect( (int)(92.0f*FFDefines.mf_RateX), (int)(0.0f*FFDefines.mf_RateY), (int)(305.0f*FFDefines.mf_RateX), (int)(80.0f*FFDefines.mf_RateY) );
	private Rect rectClassLabel = new Rect( (int)(98.0f*FFDefines.mf_RateX), (int)(1.0f*FFDefines.mf_RateY), (int)(100.0f*FFDefines.mf_RateX), (int)(24.0f*FFDefines.mf_RateY) );
	private Rect rectClassName	= new Rect( (int)(138.0f*FFDefines.mf_RateX), (int)(0.0f*FFDefines.mf_RateY), (int)(150.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );
	private Rect rectClassIcon	= new Rect( (int)(105.0f*FFDefines.mf_RateX), (int)(4.0f*FFDefines.mf_RateY), (int)(26.0f*FFDefines.mf_RateX), (int)(26.0f*FFDefines.mf_RateY) );

	/// <summary>
	/// The nano machine camera is given the avatar in ShowWindow and drawn into the panel in nano
	/// machine mode.
	/// </summary>
	public Camera cmNanoMachine;
	public Camera cmNanoTuningAnimation;
	private Texture PMButton;

	/// <summary>
	/// When set, RenderClothes also draws cmNanoTuningAnimation over the nano machine view in a
	/// 500x330 rect, 30 pixels taller than the machine view.
	/// </summary>
	public bool bNanoTuningAnimation;
	
	/// <summary>
	/// Vehicle slot group, its caption rect and the hop on/off button rect, all positioned inside
	/// the UserClothesRect group.
	/// </summary>
	public Rect vrect 	= new Rect( (int)( 0.0f*FFDefines.mf_RateX), (int)( 0.0f*FFDefines.mf_RateY), (int)( 128.0f*FFDefines.mf_RateX), (int)( 73.0f*FFDefines.mf_RateY) );
	public Rect vSlot 	= new Rect( (int)( 46.0f*FFDefines.mf_RateX), (int)0.0f*FFDefines.mf_RateY, (int)( 125.0f*FFDefines.mf_RateX), (int)( 27.0f*FFDefines.mf_RateY) );
	public Rect vButRect = new Rect( (int)95.0f*FFDefines.mf_RateX, (int)0.0f*FFDefines.mf_RateY, (int)(100.0f*FFDefines.mf_RateX), (int)(25.0f*FFDefines.mf_RateY) );
	
	/// <summary>
	/// Recomputes both bar fractions from current and max values; values above max are clamped, so
	/// 150 of 100 HP gives 1.0, while 40 of 100 gives 0.4. Call it each frame before DoGUI so the
	/// bars track the status.
	/// </summary>
	public void DoUpdate()
	{
		character_hpValue = Mathf.Min( 1.0f, ((float)mInventoryManagerScript.baseStatus.iCurHP/(float)mInventoryManagerScript.baseStatus.iMaxHP));	
		character_fmValue = Mathf.Min( 1.0f, ((float)mInventoryManagerScript.ownstatus.iFusionMatter/(float)mInventoryManagerScript.ownstatus.iMaxFusionMatter));	
	}

	void LoadTextures()
    {
        // PMButton guards the whole booster set: once it is loaded, none of the booster textures
        // is fetched again.
        if (null == PMButton)
        {
            PMButton = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_PM.png", typeof(Texture)) as Texture;
            boostQuestFull = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_quest_full.png", typeof(Texture)) as Texture;
            boostQuest1Day = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_quest_1day.png", typeof(Texture)) as Texture;
            boostQuest1Hour = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_quest_1hour.png", typeof(Texture)) as Texture;
            boostQuestEmpty = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_quest_empty.png", typeof(Texture)) as Texture;

            boostCombatFull = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_combat_full.png", typeof(Texture)) as Texture;
            boostCombat1Day = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_combat_1day.png", typeof(Texture)) as Texture;
            boostCombat1Hour = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_combat_1hour.png", typeof(Texture)) as Texture;
            boostCombatEmpty = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_combat_empty.png", typeof(Texture)) as Texture;

            boostRaceFull = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_race_full.png", typeof(Texture)) as Texture;
            boostRace1Day = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_race_1day.png", typeof(Texture)) as Texture;
            boostRace1Hour = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_race_1hour.png", typeof(Texture)) as Texture;
            boostRaceEmpty = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_race_empty.png", typeof(Texture)) as Texture;

            boostBackground = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_boost_background.png", typeof(Texture)) as Texture;
        }

        // The backgrounds are checked one by one because FreeAssets clears exactly these three,
        // and the next ShowWindow reloads them here.
        if (null == backFillImage)
        {
            backFillImage	= AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof( Texture ) ) as Texture;
        }

        if (null == backImage)
        {
            backImage	= AssetLoader.Load("UIAssets/UI_backgrounds/colthback.png", typeof( Texture ) ) as Texture;
        }
        if (null == backImage2)
        {
            backImage2 = AssetLoader.Load("UIAssets/UI_backgrounds/colthback2.png", typeof( Texture ) ) as Texture;
        }
        bLoadTexture = true;

    }

	public void ShowWindow()
	{
		// Manager index 11 is taken as the object holding InventoryManagerScript; if GetManager
		// returns null, the GetComponent call throws before the null check below.
		mInventoryManager = GlobalManager.GetManager(11);
		mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent(typeof(InventoryManagerScript));
		if( mInventoryManagerScript != null )
		{
			// The statuses are cached here; DoGUI fetches them from the player only while they are
			// still null.
			ownStatus = mInventoryManagerScript.ownstatus;
			avStatus = mInventoryManagerScript.status;
		}

		fWindowScroll = 0.0f;

        bLoadTexture = false;
        LoadTextures();

		int i = 0;

        // Class names are read at most once per component, and an empty first entry marks the
        // array as unfilled. Each row is looked up by class id 1..4, then its name by the string
        // id stored in that row.
        if (string.IsNullOrEmpty(ClassName[0]))
        {
            for (i = 0; i < 4; i++)
            {
                ClassTypeElement cte = (ClassTypeElement)TableContainer.GetTableData((int)TableContainer.TableObject.ClassTable, (int)ClassTableScript.Type.ClassTypeData, i + 1);
                StringTableElement ste = (StringTableElement)TableContainer.GetTableData((int)TableContainer.TableObject.ClassTable, (int)ClassTableScript.Type.ClassString, cte.m_iClassName);
                ClassName[i] = ste.m_strName;
            }
        }

		// Hands the avatar target of the scene's NpcIconMode to the nano machine camera via
		// SendMessage; with no NpcIconMode in the scene, npciM is null and this line throws.
		NpcIconMode npciM = FindObjectOfType(typeof (NpcIconMode)) as NpcIconMode;
		cmNanoMachine.SendMessage("SetAvatar", npciM.pTarget);
	}
	
	/// <summary>
	/// Drops the references to the three background textures and asks JalvelorLoader to collect.
	/// Booster textures and userBackText stay loaded, and LoadTextures in the next ShowWindow
	/// restores the backgrounds.
	/// </summary>
	public void FreeAssets()
	{
		if( null != backFillImage )
		{
			backFillImage = null;
		}
		if( null != backImage )
		{
			backImage = null;
		}
		if( null != backImage2 )
		{
			backImage2 = null;
		}

        JalvelorLoader.GabageCollect();
        Logger.Log("Panel_UserClothes Gabage Collect");

	}	


	
	public void DoGUI()
	{
		// GUI.enabled is global IMGUI state; turning it off here greys out what is drawn until
		// RenderClothes assigns it again for the hop button.
		if( bSend || GameFrame.bHelp )
			GUI.enabled = false;
		
		// GUI.depth orders GUI scripts against each other, lower values drawing on top; DrawBack
		// uses 10 and 7 around it.
		GUI.depth = 9;

		GUISkin oldSkin;

        // The caller's skin is saved and restored at the end, so the inventory skin applies only
        // while this panel draws.
        oldSkin = GUI.skin;
		GUI.skin = mInventoryManagerScript.FFGuiSkin;

		// Centres the fixed 1920x1440 fill image on screen without the rate scaling; on a 1280x960
		// screen it starts at (-320, -240), and integer division truncates odd differences.
		Rect backFillRect  = new Rect(
			(Screen.width - 1920  )/2,  
			(Screen.height - 1440  )/2,  
			1920, 
			1440);
		
		GUI.DrawTexture(backFillRect, backFillImage, ScaleMode.ScaleToFit);

		// The back panel is 585 wide but centred on a width of 1036, so it sits left of centre; on
		// a 1920-wide screen x is (1920-1036)/2 = 442.
		Rect backRect = new Rect(  ( Screen.width- 1036 )/2,  
		                         ( Screen.height - 653)/2,  
		                         585.0f,  
		                         653.0f );
		
		// Nano machine mode uses the second back image; every other mode uses the clothes back
		// image.
		if( mInventoryManagerScript.InvenMode == GUIMode.eGui_NanoMachine )
		{
			GUI.DrawTexture(backRect, backImage2, ScaleMode.ScaleToFit);
		}
		else
		{
			GUI.DrawTexture(backRect, backImage, ScaleMode.ScaleToFit);
		}

		
		// Fallback for when ShowWindow could not take the statuses from the inventory manager; it
		// reads the components straight from the player.
		if( ownStatus == null )
		{
			Transform player = UserContainer.GetPlayer();
			ownStatus = player.GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;
		}
		
		if( avStatus == null )
		{
			Transform player = UserContainer.GetPlayer();
			avStatus = player.GetComponent( typeof( cnAvatarStatus ) ) as cnAvatarStatus;
		}
		
		ScrollWindow();

		// Modal inventory popups, system popups and other popups all disable input for the part of
		// RenderClothes drawn before it reassigns GUI.enabled.
		if( mInventoryManagerScript.PopupWindowIsModal )
		{
			GUI.enabled = false;
		}
		
		if( cnSystemMessageManager.IsSysPopUp() || PopupControll.IsShowPopup() )
		{
			GUI.enabled = false;
		}

		RenderClothes();
		
		GUI.skin = oldSkin;
	}
	
	/// <summary>
	/// Draws the full-panel backdrop at depth 10, loads userBackText on first use, and leaves the
	/// depth at 7 for what follows. The if on userBackText uses Unity's Object-to-bool conversion,
	/// which is false for null.
	/// </summary>
	void DrawBack()
	{
		GUI.depth = 10;
		
		GUI.DrawTexture( panelBack, panelBackText );

		
		if( userBackText == null )
		{
			userBackText		= AssetLoader.Load("UIAssets/UI_backgrounds/userequipback.png", typeof( Texture ) ) as Texture;
		}
		
		if( userBackText )
		{
			GUI.DrawTexture( userBack,  userBackText );
		}
		
	    GUI.depth = 7;
	}
	
	/// <summary>
	/// Draws one nano slot as a GUI group backed by nanowinText, so nanoBarStart, nanoSlotNum and
	/// the other rects are relative to rect. A filled slot shows its stamina bar, a number from
	/// iIndex+1 ("nano 1" for index 0), the name, the style-coloured type and the skill icon; an
	/// empty slot shows only the localized EMPTY text.
	/// </summary>
	void DrawNanoWin( Rect rect,  int iIndex, bool empty )
	{
		GUI.BeginGroup( rect, nanowinText );
		
		if( empty == false )
		{
			Rect barRect = nanoBarStart;
			// At rate 1 a ratio of 0.5 halves the bar, 267 pixels becoming 133.5.
			barRect.width *= fNanoStminaRatio[iIndex];
			
			GUI.DrawTexture( barRect, barTexture );
			
			string str = string.Format("nano {0}", iIndex+1 );
			GUI.Label( nanoSlotNum, str, whitesmalllabel );
			GUI.Label( nanoName, strNanoName[iIndex], lightbluesmalllabel );
			// Styles 0, 1 and 2 map to blue, red and yellow labels; any other style draws no type
			// text.
			if( iNanoType[iIndex] == 0 )
			{
				GUI.Label( nanoTypeRect, strNanoType[iIndex], bluesmalllabel );
			}
			else if( iNanoType[iIndex] == 1 )
			{
				GUI.Label( nanoTypeRect, strNanoType[iIndex], redsmalllabel );
			}
			else if( iNanoType[iIndex] == 2 )
			{
				GUI.Label( nanoTypeRect, strNanoType[iIndex], yellowsmalllabel );
			}
			
			if( texSkillIcon[ iIndex ] != null )
			{
				GUI.DrawTexture( nanoSkillIcon, texSkillIcon[ iIndex ] );	
			}
	
		}
		else
		{
			GUI.Label( nanoName, TextManager.GetStr("EMPTY"), lightbluesmalllabel );
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the vehicle slot group with its caption and, below it, the vehicle name looked up in
	/// TextManager as a key. The name rect is a copy of nanoSlotNum widened by 110 unscaled pixels
	/// and moved down 6.
	/// </summary>
	void DrawVehicle( bool empty )
	{
		GUI.BeginGroup( vrect, vehiclewinText );
		
		GUI.Label( vSlot, TextManager.GetStr("vehicle"), whitesmalllabel );
		
		Rect text = nanoSlotNum;
		text.width += 110.0f;
		text.y += 6.0f;
		
		if( empty == false )
		{
			GUI.Label( text, TextManager.GetStr(strVehicleName), lightbluesmalllabel );
		}
		else
		{
			GUI.Label( text, TextManager.GetStr("EMPTY"), lightbluesmalllabel );
		}

		GUI.EndGroup();
	}
	
	/// <summary>
	/// Overlays the style texture of a filled slot across the whole rect; nothing is drawn for an
	/// empty slot. The texture is picked by the style that SetNanoInfo cached for this index.
	/// </summary>
	void DrawNanoType( Rect rect,  int iIndex, bool empty )
	{
		GUI.BeginGroup( rect );
		
		if( empty == false )
		{
			Rect backrRect = new Rect( 0.0f, 0.0f, rect.width, rect.height );
			
			GUI.DrawTexture( backrRect, nanoTypeText[ iNanoType[iIndex] ] );
		}
		
		GUI.EndGroup();
	}
	
    /// <summary>
    /// Picks the quest booster icon from the time left on the item in slot 9. Server time is
    /// divided by 1000 and cut to its low 32 bits to compare with the item's int time limit. For
    /// example, 7200 seconds left is above HOUR but not above DAY, so 1Day is shown; exactly 86400
    /// also gives 1Day, and 0 or less gives Empty.
    /// </summary>
    public Texture GetBoostQuestTexture()
    {
        ulong server_unixtime = GameFrame.uiServerTime / 1000;
        int server_unixtime32 = (int)(server_unixtime & 0xFFFFFFFF);
		
        // Asks the user container for the entity in the given slot; a null e[0] is treated as no
        // booster and leaves the Empty texture.
        cnEvent e = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);

        cnEvent.SendEvent
        (
            e,
            0,0,9
        );

        Texture tex = boostQuestEmpty;
        if (e[0]!=null)
        {
            OCSlotEntity item = (OCSlotEntity)e[0];
            int timelimit = item.Item.iItemTimeLimit;
            int remain = timelimit - server_unixtime32;
            if (DAY < remain) // greater than a day
            {
                tex = boostQuestFull;
            }
            else if (HOUR < remain) // greater than an hour
            {
                tex = boostQuest1Day;
            }
            else if (0 < remain) // greater than 0
            {
                tex = boostQuest1Hour;
            }
        }
        
        return tex;
    }

    /// <summary>
    /// Same thresholds as the quest booster, applied to the item in slot 11.
    /// </summary>
    public Texture GetBoostRaceTexture()
    {
        ulong server_unixtime = GameFrame.uiServerTime / 1000;
        int server_unixtime32 = (int)(server_unixtime & 0xFFFFFFFF);
		
        cnEvent e = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
        cnEvent.SendEvent
        (
            e,
            0,0,11
        );

        Texture tex = boostRaceEmpty;
        if (e[0] != null)
        {
            OCSlotEntity item = (OCSlotEntity)e[0];
            int timelimit = item.Item.iItemTimeLimit;
            int remain = timelimit - server_unixtime32;
            if (DAY < remain) // greater than a day
            {
                tex = boostRaceFull;
            }
            else if (HOUR < remain) // greater than an hour
            {
                tex = boostRace1Day;
            }
            else if (0 < remain) // greater than 0
            {
                tex = boostRace1Hour;
            }
        }

        return tex;
    }

    /// <summary>
    /// Same thresholds as the quest booster, applied to the item in slot 10.
    /// </summary>
    public Texture GetBoostCombatTexture()
    {
        ulong server_unixtime = GameFrame.uiServerTime / 1000;
        int server_unixtime32 = (int)(server_unixtime & 0xFFFFFFFF);
		
        cnEvent e = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
        cnEvent.SendEvent
        (
            e,
            0,0,10
        );

        Texture tex = boostCombatEmpty;
        if (e[0] != null)
        {
            OCSlotEntity item = (OCSlotEntity)e[0];
            int timelimit = item.Item.iItemTimeLimit;
            int remain = timelimit - server_unixtime32;
            if ( DAY < remain ) // greater than a day
            {
                tex = boostCombatFull;
            }
            else if ( HOUR < remain ) // greater than an hour
            {
                tex = boostCombat1Day;
            }
            else if ( 0 < remain ) // greater than 0
            {
                tex = boostCombat1Hour;
            }
        }

        return tex;
    }

    /// <summary>
    /// Returns l moved by r's position and given r's size, logging the inputs and the result; l at
    /// (10,20) with r (5,5,30,30) gives (15,25,30,30).
    /// </summary>
    Rect OffsetRects(Rect l, Rect r)
    {
        Logger.Log(l.ToString());
        Logger.Log(r.ToString());
        Rect v1 = l;
        v1.x += r.x;
        v1.y += r.y;
        v1.width = r.width;
        v1.height = r.height;
        Logger.Log(v1.ToString());
        return v1;
    }

   /// <summary>
   /// Tests the current mouse position, truncated to whole pixels, against r. The two Screen.height
   /// subtractions cancel, so the test runs in IMGUI coordinates, which inside a GUI group are
   /// relative to that group.
   /// </summary>
   bool MouseInRect(Rect r)
    {
        int x, y;
        Vector2 v;
        Vector2 raw = Event.current.mousePosition;
        x = (int) raw.x;
        y = (int) Event.current.mousePosition.y;

        y = Screen.height - y;

        y = Screen.height - y;
        v.x = x;
        v.y = y;
        if (r.Contains(v))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Seconds until the entity's time limit, from GameFrame.ServerTime divided by 1000 and cut to
    /// 32 bits; a null entity gives 0, and zero or negative values are treated as inactive by
    /// RenderMouseOver.
    /// </summary>
    int GetTimeRemaining(OCSlotEntity entity)
    {
        if (null != entity)
        {
            ulong server_unixtime = GameFrame.ServerTime / 1000;
            int server_unixtime32 = (int)(server_unixtime & 0xFFFFFFFF);
            int timelimit = entity.Item.iItemTimeLimit;
            int remain = timelimit - server_unixtime32;
            return remain;
        }
        return 0;
    }

    /// <summary>
    /// Fetches the entity in slot type through the same user-container event as the boost texture
    /// getters, returning null when e[0] is empty.
    /// </summary>
    OCSlotEntity GetItem(uint type)
    {
        cnEvent e = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
        cnEvent.SendEvent(e, 0, 0, (int)type);
        if (e[0] != null)
        {
            OCSlotEntity entity = (OCSlotEntity)e[0];
            return entity;
        }
        return null;
    }
    /// <summary>
    /// Hover boxes are 30x30, start at (35,114) and step 30 right, matching the icon strip in
    /// DrawUserInfo: Super at 35, Quest (slot 9) at 65, Hunter (slot 10) at 95, Race (slot 11) at
    /// 125. An active booster opens a popup with its remaining time; an inactive one draws the
    /// inactive highlight texture instead.
    /// </summary>
    void RenderMouseOver()
    {
        Rect drawpos;
        drawpos = new Rect();
        drawpos.width = 249;
        drawpos.height = 97;

        Rect popuppos;
        popuppos = new Rect();
        popuppos.width = 224;
        popuppos.height = 114;

        Rect hitpos;
        Rect mouse = new Rect(35, 114, 30, 30);

        Rect box3 = mouse;
        hitpos = box3;
        hitpos = box3;

        // Super Booster render
        if (UserContainer.ms_userContainer.AreAllBoostsActive())
        {
            // The Super box is tested only while every boost is active, matching the Super icon's
            // visibility.
            if (MouseInRect(hitpos))
            {
                // The popup is centred on the box, shifted right 76 and placed so its bottom
                // touches the box top; for the Super box that gives x = 35 - 112 + 76 = -1 and y =
                // 114 - 114 = 0.
                popuppos.x = hitpos.x - (popuppos.width / 2) + 76;
                popuppos.y = hitpos.y - (popuppos.height);
                // A new popup object is built and drawn on every GUI pass for as long as the
                // pointer stays over the box.
                pop = new FMBoosterMouseOver();
                pop.Init(0, popuppos, "Super", true, boosterSkin); 
                pop.Draw();
            }
        }

        // Quest Booster render
        hitpos.x += 30;
        // hitpos now starts at x 65, over the quest icon.
        if (MouseInRect(hitpos))
        {
            OCSlotEntity questbooster = GetItem(9);
            int remaintime = GetTimeRemaining(questbooster);
            if (0 < remaintime)
            {
                popuppos.x = hitpos.x - (popuppos.width / 2) + 76;
                popuppos.y = hitpos.y - (popuppos.height);
                pop = new FMBoosterMouseOver();
                Logger.Log("Quest booster created");
                pop.Init(remaintime, popuppos, "Quest", true, boosterSkin);
                pop.Draw();
            }
            else
            {
                //draw the no boosty hilite
                drawpos.x = hitpos.x - (drawpos.width / 2) + 84;
                drawpos.y = hitpos.y - (drawpos.height);
                GUI.DrawTexture(drawpos, boostInactiveMouseOver);
            }
        }
        // Hunter Booster render
        hitpos.x += 30;
        // hitpos now starts at x 95, over the icon drawn from slot 10.
        if (MouseInRect(hitpos))
        {
            Logger.Log("Mouse in Hunter booster created");
            OCSlotEntity hunterbooster = GetItem(10);
            int remaintime = GetTimeRemaining(hunterbooster);
            if (0 < remaintime)
            {
                popuppos.x = hitpos.x - (popuppos.width / 2) + 76;
                popuppos.y = hitpos.y - (popuppos.height);
                pop = new FMBoosterMouseOver();
                Logger.Log("Hunter booster created");
                pop.Init(remaintime, popuppos, "Hunter", true, boosterSkin);
                pop.Draw();
            }
            else
            {
                //draw the no boosty highlight
                drawpos.x = hitpos.x - (drawpos.width / 2) + 84;
                drawpos.y = hitpos.y - (drawpos.height);
                GUI.DrawTexture(drawpos, boostInactiveMouseOver);
            }
        }
        // Combat booster render
        hitpos.x += 30;
        // hitpos now starts at x 125, over the icon drawn from slot 11.
        if (MouseInRect(hitpos))
        {
            OCSlotEntity combatbooster = GetItem(11);
            int remaintime = GetTimeRemaining(combatbooster);
            if (0 < remaintime)
            {
                popuppos.x = hitpos.x - (popuppos.width / 2) + 76;
                popuppos.y = hitpos.y - (popuppos.height);
                pop = new FMBoosterMouseOver();
                Logger.Log("Race booster created");
                pop.Init(remaintime, popuppos, "Race", true, boosterSkin);
                pop.Draw();
            Logger.Log(popuppos.ToString());
            }
            else
            {
                //draw the no boosty highlight
                drawpos.x = hitpos.x - (drawpos.width / 2) + 84;
                drawpos.y = hitpos.y - (drawpos.height);
                GUI.DrawTexture(drawpos, boostInactiveMouseOver);
            }
        }
    }
	/// <summary>
	/// The layout depends on localized.newInv: eUse shows name, level, HP and fusion matter bars
	/// and guide, while eNone shows name, level, HP bar, guide and class. Any other value skips the
	/// info box, but the booster strip below is always drawn.
	/// </summary>
	void DrawUserInfo()
	{
        // The caller's colour is saved because both branches tint their labels; it is restored
        // before the booster strip.
        Color oldColor = GUI.color;

		if(localized.newInv == eNewInv.eUse)
		{
			GUI.BeginGroup( rectUserInfo, infoStyle );
			
            Color newColor = new Color(.8f, 1f, 1f);
            GUI.color = newColor;

			string name = mInventoryManagerScript.status.szFirstName + " ";		
			name += mInventoryManagerScript.status.szLastName;
			GUIStyle styleName = new GUIStyle(GUI.skin.GetStyle("label"));
			styleName.alignment = TextAnchor.UpperLeft;
			GUI.Label( rectName, name, styleName);

			// LEVEL
			GUILayout.BeginArea(rectLevel);
			GUILayout.BeginHorizontal();
            Color tempColor;
            tempColor = GUI.color;
            GUI.color = Color.yellow;
			GUILayout.Label ( TextManager.GetStr("LEVEL") + " : ", mInventoryManagerScript.FFGuiSkin.GetStyle("label"));
			GUILayout.Label ( mInventoryManagerScript.baseStatus.iLevel.ToString(), mInventoryManagerScript.FFGuiSkin.GetStyle("label"));
            GUI.color = tempColor;
			GUILayout.EndHorizontal();
			GUILayout.EndArea();

            GUI.color = Color.white;

			// At rate 1, a 130-wide bar at 40% HP fills 52 pixels.
			GUI.DrawTexture( rectHpBarBack, infoHpBackText );
			
			Rect rect = rectHpBar;
			rect.width *= character_hpValue;
			GUI.DrawTexture( rect, barTexture );
			
			GUIStyle styleHp = new GUIStyle( whitesmalllabel );
			styleHp.alignment = TextAnchor.MiddleLeft;
			GUI.Label( rectHpBarName, "health", styleHp );
			
			styleHp.alignment = TextAnchor.MiddleRight;
			GUI.Label( rectHpString, mInventoryManagerScript.baseStatus.iCurHP+"/"+mInventoryManagerScript.baseStatus.iMaxHP, styleHp );
			
			// The fusion matter row is the HP row copied 22 pixels lower; the 22 is not scaled by
			// the rate.
			Rect r3 = new Rect( rectHpBarBack );
			r3.y += 22;
			GUI.DrawTexture( r3, infoHpBackText );
			
			Rect r4 = new Rect( rectHpBar );
			r4.y += 22;
			rect = r4;
			rect.width *= character_fmValue;
			GUI.DrawTexture( rect, fmbarTexture );
			
			Rect r5 = new Rect( rectHpBarName );
			r5.y += 22;
			styleHp.alignment = TextAnchor.MiddleLeft;
			GUI.Label( r5, "fusion matter", styleHp );
			
			Rect r6 = new Rect( rectHpString );
			r6.y += 22;
			styleHp.alignment = TextAnchor.MiddleRight;
			GUI.Label( r6, mInventoryManagerScript.ownstatus.iFusionMatter+"/"+mInventoryManagerScript.ownstatus.iMaxFusionMatter, styleHp );
			
			GUI.DrawTexture( rectGuideBox, GuideBoxText );
			
			GUI.Label( rectGuide, TextManager.GetStr("GUIDE")+":", lightbluesmalllabel );
            newColor = new Color(.8f, 1f, 1f);
            GUI.color = newColor;
			// iGuide is 1-based, so it must be 1..5 to index GuideName and GuideIconText.
			GUI.Label( rectGuideName, GuideName[ownStatus.iGuide-1], lightbluesmalllabel );
            GUI.color = Color.white;
			GUI.DrawTexture( rectGuideIcon, GuideIconText[ownStatus.iGuide-1] );

			GUI.EndGroup();
		}
		else if(localized.newInv == eNewInv.eNone)
		{
			GUI.BeginGroup( rectUserInfo2, infoStyle );

            Color newColor = new Color(.8f, 1f, 1f);
            GUI.color = newColor;
			string name = mInventoryManagerScript.status.szFirstName + " ";		
			name += mInventoryManagerScript.status.szLastName;
			GUIStyle styleName = new GUIStyle(GUI.skin.GetStyle("label"));
			styleName.alignment = TextAnchor.UpperLeft;
			GUI.Label( rectName, name, styleName);

			// LEVEL
			GUILayout.BeginArea(rectLevel2);
			GUILayout.BeginHorizontal();
			GUILayout.Label ( TextManager.GetStr("LEVEL") + " : ", mInventoryManagerScript.FFGuiSkin.GetStyle("label"));
			GUILayout.Label ( mInventoryManagerScript.baseStatus.iLevel.ToString(), mInventoryManagerScript.FFGuiSkin.GetStyle("label"));
			GUILayout.EndHorizontal();
			GUILayout.EndArea();

            GUI.color = Color.white;
			GUI.DrawTexture( rectHpBarBack2, infoHpBackText );
			
			Rect rect = rectHpBar2;
			rect.width *= character_hpValue;
			GUI.DrawTexture( rect, barTexture );
			
			GUI.DrawTexture( rectGuideBox2, GuideBoxText );
			
			GUI.Label( rectGuide2, TextManager.GetStr("GUIDE")+":", lightbluesmalllabel );
            newColor = new Color(.8f, 1f, 1f);
            GUI.color = newColor;
			GUI.Label( rectGuideName2, GuideName[ownStatus.iGuide-1], lightbluesmalllabel );
            GUI.color = Color.white;
			GUI.DrawTexture( rectGuideIcon2, GuideIconText[ownStatus.iGuide-1] );
			
			GUI.DrawTexture( rectClassBox, GuideBoxText );
			GUI.Label( rectClassLabel, TextManager.GetStr("CLASS")+":", lightbluesmalllabel );
            newColor = new Color(.8f, 1f, 1f);
            GUI.color = newColor;

			// iClass is 1-based, so it must be 1..4 to index ClassName and ClassIconText.
			GUI.Label( rectClassName, ClassName[avStatus.iClass-1], lightbluesmalllabel );
            GUI.color = Color.white;
			GUI.DrawTexture( rectClassIcon, ClassIconText[avStatus.iClass-1] );
						
			GUI.EndGroup();
		}

        GUI.color = oldColor;

        // The booster strip uses unscaled coordinates and, because DrawUserInfo runs inside the
        // RenderClothes group, is placed relative to UserClothesRect.
        Rect BoostRect = new Rect(80, 444, 388, 115);
        GUI.BeginGroup(BoostRect);
        // Each icon is 21x21 inside a 31x31 highlight that reaches 5 pixels past it on every side,
        // and both move 30 right per booster. The Super slot at x 35 is drawn only while every
        // boost is active, but its space is always kept.
        Rect r2 = new Rect( 35, 114, 21, 21);
        Rect hilite = new Rect(30, 109, 31, 31);
        if (UserContainer.ms_userContainer.AreAllBoostsActive())
        {
            GUI.DrawTexture(hilite, boostBackground);
            GUI.DrawTexture(r2, PMButton);
        }
		r2.x += 30;
		hilite.x += 30;

        GUI.DrawTexture(hilite, boostBackground);
        // Drawing order quest, combat, race matches slots 9, 10 and 11 and the hover boxes in
        // RenderMouseOver.
        GUI.DrawTexture(r2, GetBoostQuestTexture());
        r2.x += 30;
		 hilite.x += 30;

        GUI.DrawTexture(hilite, boostBackground);
        GUI.DrawTexture(r2, GetBoostCombatTexture());
        r2.x += 30;
		 hilite.x += 30;

        GUI.DrawTexture(hilite, boostBackground);
        GUI.DrawTexture(r2, GetBoostRaceTexture());

        // Called inside the group so that MouseInRect works in group-relative coordinates, as the
        // hit boxes assume.
        RenderMouseOver();

        GUI.EndGroup();

	}

    /// <summary>
    /// Draws the panel body inside UserClothesRect. In clothes mode it renders the avatar, ratings,
    /// nano windows, vehicle slot, hop button, type overlays and turn buttons; in nano machine mode
    /// it draws the camera views and the nano windows and overlays from the second rect set. The
    /// drag target and DrawUserInfo come last in every mode.
    /// </summary>
    void RenderClothes()
    {
        bool bTrue = true;
        GUI.BeginGroup(UserClothesRect);

        Transform player = UserContainer.GetPlayer();
        cnAvatarAnimation aniControl = player.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;

        if (mInventoryManagerScript.InvenMode != GUIMode.eGui_NanoMachine)
        {
            Rect r = ownuser;
            // While riding a vehicle, the avatar render moves down 100 unscaled pixels.
            if (aniControl.iVehicle > 0)
            {
                r.y += 100.0f;
            }
            mInventoryManagerScript.RenderCharactor(r);
        }

		GUIStyle centerstyle = new GUIStyle(GUI.skin.GetStyle("label"));
		centerstyle.alignment = TextAnchor.MiddleCenter;
		
		if( mInventoryManagerScript.InvenMode != GUIMode.eGui_NanoMachine )
		{
			GUI.Label( rectOneIcon, OneText);
			GUI.Label( rectManyIcon, ManyText);
			GUI.Label( rectDefenseIcon, DefenseText);
	
            Color oldColor;
            oldColor = GUI.color;
            Color newColor = new Color(.8f, 1f, 1f);
            GUI.color = newColor;
			GUI.Label( rectOneLabel, mInventoryManagerScript.status.CurAttrib.iPointRat.ToString(), centerstyle );
			GUI.Label( rectManyLabel, mInventoryManagerScript.status.CurAttrib.iGroupRat.ToString(), centerstyle );
			GUI.Label( rectDefenseLabel, mInventoryManagerScript.status.CurAttrib.iDefenseRat.ToString(), centerstyle );
			GUI.color = oldColor;
		}
		
		// Slot ids above 0 draw a filled window from the SetNanoInfo cache; any other value draws
		// the EMPTY window.
		for(int i=0; i<3; i++)
		{
			if( mInventoryManagerScript.InvenMode == GUIMode.eGui_NanoMachine )
			{
				if( ownStatus.iNanoSlot[i] > 0 )
				{
					DrawNanoWin( nanowin2[i], i, false );
				}
				else
				{
					DrawNanoWin( nanowin2[i], i, true );
				}	
			}
			else
			{
				if( ownStatus.iNanoSlot[i] > 0 )
				{
					DrawNanoWin( nanowin[i], i, false );
				}
				else
				{
					DrawNanoWin( nanowin[i], i, true );
				}	
			}
		}

        cnAvatarThirdPersonMove Movement = (cnAvatarThirdPersonMove)player.GetComponent(typeof(cnAvatarThirdPersonMove));
        cnOwnAvatarStatus Cos = (cnOwnAvatarStatus)player.GetComponent(typeof(cnOwnAvatarStatus));

        // The player counts as boarded when the animation component reports a vehicle id above 0;
        // this picks the button text and which packet a click sends.
        bool bBoard = aniControl.iVehicle > 0;

        if( mInventoryManagerScript.InvenMode != GUIMode.eGui_NanoMachine )
		{
			if( strVehicleName != null )
			{
				DrawVehicle( false );
			}
			else
			{
				DrawVehicle( true );
			}
		}
		
		bool bEventLock = GameCondition.IsEventCondition( eCondition.eC_Combat );
        string strButtonText = (bBoard) ? "HOP OFF" : "HOP ON";

        // The hop button is enabled only outside the combat event condition, with a vehicle
        // equipped, outside an instance map and without a special animation. The single &
        // evaluates every operand, so Cos and aniControl are read even when an earlier term is
        // false. This assignment also replaces any disabled state set by DoGUI.
        GUI.enabled = !bEventLock & strVehicleName != null & Cos.bInsMap !=  bTrue & !aniControl.IsSpecialAnimation();
		
		if( mInventoryManagerScript.InvenMode != GUIMode.eGui_NanoMachine )
		{
			if( strVehicleName != null && GUI.Button( vButRect, strButtonText ) )
			{
				// Focus is set before the request; when no request is sent because of the cool
				// time, it is set back to false.
				cnSystemMessageManager.SetFocusOUt( true );
				
				if(  bBoard )
				{
					cnEvent.SendPacket( 
				                   	Marshal.SizeOf( typeof( sP_CL2FE_REQ_PC_VEHICLE_OFF ) ), 
				                   	(int) csDefines.P_CL2FE_REQ_PC_VEHICLE_OFF, 
				                   	new sP_CL2FE_REQ_PC_VEHICLE_OFF()
				                   	);
				}
				else
				{
					// Boarding is requested only when cool time 10 is not running.
					if( GameCondition.IsCoolTime( 10 ) == false )
					{
						cnEvent.SendPacket( 
						                   	Marshal.SizeOf( typeof( sP_CL2FE_REQ_PC_VEHICLE_ON ) ), 
						                   	(int) csDefines.P_CL2FE_REQ_PC_VEHICLE_ON, 
						                   	new sP_CL2FE_REQ_PC_VEHICLE_ON()
						                   );
					}
					else
					{
						cnSystemMessageManager.SetFocusOUt( false );
					}
				}
			}
		}
		
		// Everything drawn after this point, including the camera views, type overlays and turn
		// buttons, stays enabled even while a popup or bSend is active.
		GUI.enabled = true;

		if( mInventoryManagerScript.InvenMode == GUIMode.eGui_NanoMachine )
		{
			
			// The camera views are drawn at fixed, unscaled 500x300 and 500x330 rects at the group
			// origin.
			Rect camRect = new Rect( 0.0f, 0.0f, 500.0f, 300.0f );
			AvatarUtil.DrawCamera( camRect, cmNanoMachine );
			mInventoryManagerScript.RenderNanoMachine( nano2[0], nano2[1], nano2[2]);

			if( bNanoTuningAnimation )
			{
				Rect camRect2 = new Rect( 0.0f, 0.0f, 500.0f, 330.0f );
				AvatarUtil.DrawCamera( camRect2, cmNanoTuningAnimation );
			}
		}
		else
		{
			mInventoryManagerScript.RenderClothes( nano[0], nano[1], nano[2]);
		}
		
		// Type overlays are drawn after the inventory render so that they appear on top of it.
		for(int i=0; i<3; i++)
		{
			if( mInventoryManagerScript.InvenMode == GUIMode.eGui_NanoMachine )
			{
				if( ownStatus.iNanoSlot[i] > 0 )
				{
					DrawNanoType( nanotype2[i], i, false );
				}
				else
				{
					DrawNanoType( nanotype2[i], i, true );
				}
			}
			else
			{
				if( ownStatus.iNanoSlot[i] > 0 )
				{
					DrawNanoType( nanotype[i], i, false );
				}
				else
				{
					DrawNanoType( nanotype[i], i, true );
				}
			}
		}

		if( mInventoryManagerScript.InvenMode != GUIMode.eGui_NanoMachine )
		{
			// RepeatButton returns true on each GUI pass while held, so the avatar turns one
			// degree per pass; the button at the left rect uses the rightTurn style and turns by
			// +1.
			if( GUI.RepeatButton( rectLeftTurn, "", rightTurn ) )
			{
				mInventoryManagerScript.OwnAvatar.transform.Rotate( 0.0f, 1f, 0.0f );
			}
			if( GUI.RepeatButton( rectRightTurn, "", leftTurn ) )
			{
				mInventoryManagerScript.OwnAvatar.transform.Rotate( 0.0f, -1f, 0.0f );
			}
		}

		// The drop target covers the middle 60% of the group; with UserClothesRect 390x517 at rate
		// 1 it starts at (78, 103.4) and is 234 by 310.2.
		mInventoryManagerScript.DragButton(new Rect(UserClothesRect.width * 0.2f, UserClothesRect.height * 0.2f, UserClothesRect.width * 0.6f, UserClothesRect.height * 0.6f),
			new GUIContent(""),  null,
			new InventoryManagerScript.PlayerInventoryItem(0,4,"",0,0,0,InventoryManagerScript.sItemType.eItemType_Hand,false),
			false, true, InventoryManagerScript.sItemType.eItemType_Head
		);

		DrawUserInfo();
		
		GUI.EndGroup();
    }

	/// <summary>
	/// Rebuilds the per-slot nano cache and the vehicle name from the player's components and the
	/// data tables; the draw helpers show only what this method last stored.
	/// </summary>
	public void SetNanoInfo()
	{
		Transform player = UserContainer.GetPlayer();
		ownStatus = player.GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;
		// This local avStatus is separate from the field of the same name; the field is not
		// changed here.
		cnAvatarStatus avStatus = player.GetComponent( typeof( cnAvatarStatus ) ) as cnAvatarStatus;
		cnAvatarAnimation aniControl = player.GetComponent( typeof( cnAvatarAnimation ) ) as cnAvatarAnimation;
		
		for(int i=0; i<3; i++ )
		{
			// Each slot's icon reference is replaced on every call before the skill lookup.
			texSkillIcon[i] = new Texture();
			
			// Only ids from 1 to SIZEOF_NANO_BANK_SLOT minus 1 are looked up; for other values the
			// slot's cached name, type, style and ratio stay as they were.
			if( ownStatus.iNanoSlot[i] > 0 && ownStatus.iNanoSlot[i] < csDefines.SIZEOF_NANO_BANK_SLOT )
			{
				int iSkillCosume = 1;
				int iBetteryUsed = 0;
				
				NanoElement nete = (NanoElement)TableContainer.GetTableData((int)TableContainer.TableObject.NanoTable, 0, ownStatus.iNanoSlot[i]);
				StringTableElement stete = (StringTableElement)TableContainer.GetTableData((int)TableContainer.TableObject.NanoTable, (int)NanoTableScript.Type.String, nete.m_iNanoName);
				iBetteryUsed = nete.m_iNanoBattery1;
				
				sNano n = ownStatus.aNanoBank[ ownStatus.iNanoSlot[i] ];
				
				// Stamina over the nano's first battery value, capped at 1: stamina 75 with
				// battery 150 gives 0.5.
				fNanoStminaRatio[i] = Mathf.Min( 1.0f, ((float)n.iStamina/(float)iBetteryUsed));

				strNanoName[i] = stete.m_strName;
				strNanoType[i] = stete.m_strComment1;
				iNanoType[i] = nete.m_iStyle;
				
				SkillElement skte = (SkillElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, n.iSkillID );
				// A nano whose skill id has no table row keeps the reset icon reference.
				if( skte != null )
				{
					IconElement ite = (IconElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, (int)SkillTableScript.Type.Icon, skte.m_iIcon );
					texSkillIcon[i] = AvatarUtil.GetIconTexture( ite );
				}
			}
		}
		
		// With a vehicle equipped, its name string comes from the vehicle item table; otherwise
		// strVehicleName becomes null, which RenderClothes treats as no vehicle.
		if( avStatus.iEquipSlot[ (int)csDefines.EQUIP_SLOT_VEHICLE ] > 0 )
		{
			ItemElement ite = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, avStatus.iEquipSlot[ (int)csDefines.EQUIP_SLOT_VEHICLE ]);
			StringTableElement stete = (StringTableElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, (int)EquipmentItemTableScript.Type.String, ite.m_iItemName);
			
			strVehicleName = stete.m_strName;
		}
		else
		{
			strVehicleName = null;
		}
	}
	
	void ScrollWindow()
	{
	}
	
	/// <summary>
	/// Fills the nano and vehicle cache once at startup; later changes appear only when SetNanoInfo
	/// is called again.
	/// </summary>
	void Start () {
		SetNanoInfo();
	}
	
}
