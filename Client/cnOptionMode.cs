/*
 * Runs the in-game options screen with Unity's immediate-mode GUI. It has four tabs: graphics and
 * sound, display elements and chat colours, social requests and blocked players, and key mapping.
 * Events reach ReceiveEvent and are dispatched by function number; InitMode snapshots the options
 * and frees the cursor before the screen is used. OnGUI then draws every frame and hands the inner
 * frame to the selected tab's draw method, which writes edits straight into the static cnOption
 * and ConfigurableInput state. The bApply flag records whether the edits on screen have been
 * applied, and it decides whether closing keeps or rolls back the edits. Key rebinding is split
 * between DrawInputLine, which arms a capture, and Update, which polls for the new key.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class cnOptionMode : MonoBehaviour
{
    /// <summary>
    /// Tab identifiers. The order of the first four must match arrayFrameFunc in Awake and the GUI
    /// style names read from Names. Max sizes bTabEnable.
    /// </summary>
    public enum eOptionFrame
    {
        Graphics,
        GameUI,
        Social,
        Controls,
        Max
    }

    /// <summary>
    /// Indexes arrayCallFunc. ReceiveEvent uses an event's ElementFuncNumber directly as this
    /// index, so it must be 0 (InitMode) or 1 (ReceivePacket).
    /// </summary>
    public enum FuncType
    {
        InitMode,
        ReceivePacket,
        Max
    }

    /// <summary>
    /// Draws one tab's contents. It is called inside the inset frame group that OnGUI opens, so its
    /// rects are relative to that group.
    /// </summary>
    private delegate void FrameFunc();

    /// <summary>
    /// Handler shape for events routed through ReceiveEvent.
    /// </summary>
    public delegate void ManagerFunc(cnEvent myevent);

    public Rect ExitButton;

    /// <summary>
    /// Click areas of the four tab toggles, indexed like eOptionFrame.
    /// </summary>
    public Rect[] NameRect;

    /// <summary>
    /// Where the highlighted "_sel" box is drawn over the active tab.
    /// </summary>
    public Rect[] SelRect;

    /// <summary>
    /// Enum names of eOptionFrame, used as GUI style names for the tabs; the selected tab uses the
    /// same name plus "_sel". The trailing "Max" entry is never read, because the tab loops stop at
    /// 4.
    /// </summary>
    private string[] Names;

    /// <summary>
    /// One flag per tab. After any tab click exactly one is true; Awake starts with Graphics.
    /// </summary>
    private bool[] bTabEnable;

    /// <summary>
    /// Index into arrayFrameFunc of the tab drawn each frame. It defaults to 0, which matches
    /// Graphics.
    /// </summary>
    private int iSelectTab;

    public Texture backFillImage;

    public Rect WindowRect;

    public Rect FrameRect;

    public Rect ApplyRect;

    public Rect SaveRect;

    private Rect ResetRect;

    /// <summary>
    /// Button that opens the gamepad list on the key mapping tab; the drop list is positioned from
    /// its x and y.
    /// </summary>
    public Rect PadBox;

    public Rect PadTitle;

    public static string OwnName = "OptionMode";

    /// <summary>
    /// Event handlers indexed by FuncType, filled in Awake.
    /// </summary>
    private cnOptionMode.ManagerFunc[] arrayCallFunc;

    /// <summary>
    /// Tab draw methods indexed by iSelectTab, filled in Awake in eOptionFrame order.
    /// </summary>
    private cnOptionMode.FrameFunc[] arrayFrameFunc;

    public GUISkin pMenuSkin;

    /// <summary>
    /// Cursor lock state captured by InitMode before the cursor is released; Exit puts it back.
    /// </summary>
    private bool bCursor;

    public GameObject mInventoryManager;

    /// <summary>
    /// Found in Start. OnGUI reads FFGuiSkin from it to style the close button, so the screen
    /// cannot draw without it.
    /// </summary>
    private InventoryManagerScript mInventoryManagerScript;

    /// <summary>
    /// Backing field of bApply.
    /// </summary>
    private bool apply;

    /// <summary>
    /// True while the gamepad list is open. OnGUI disables the rest of the screen while it is set.
    /// </summary>
    private bool PadFlag;

    /// <summary>
    /// Localised tab captions, read at indexes 0–3.
    /// </summary>
    public string[] tabName;

    public Texture SkyTex;

    /// <summary>
    /// Unchecked mark drawn by RadioButton on the side that is not selected.
    /// </summary>
    public Texture ChkTex1;

    /// <summary>
    /// Checked mark drawn by RadioButton on the selected side.
    /// </summary>
    public Texture ChkTex2;

    /// <summary>
    /// Slider track drawn under each horizontal slider.
    /// </summary>
    public Texture ProTex;

    public Rect LeftSky;

    public Rect RightSky;

    /// <summary>
    /// Layout rects for the graphics and sound tab, read up to index 33. Box[12] is also copied for
    /// the title on the display and key mapping tabs.
    /// </summary>
    public Rect[] Box;

    public Rect[] LRadioBox;

    public Rect[] LProBox;

    public Rect[] LPDownBox;

    /// <summary>
    /// Open state of the four graphics pull-downs: screen mode, detail level, shadows and texture
    /// quality. Each pull-down button clears all four before setting its own. While any flag is
    /// true, OnGUI disables the screen except the open list.
    /// </summary>
    public bool[] LPDownFlag;

    public Rect[] RProBox;

    public Rect[] RRadioBox;

    public Rect[] SocialBox;

    public Rect[] SocialRRadioBox;

    public Rect[] BlockBox;

    /// <summary>
    /// Slot in the buddy manager's list of the blocked player picked on the social tab, or -1 for
    /// none. Every other tab resets it to -1 when drawn, so leaving the social tab drops the pick.
    /// </summary>
    public int m_iBlockedIndex;

    /// <summary>
    /// Row of the picked entry among the blocked players listed, used to place the highlight.
    /// </summary>
    public int iDraw;

    /// <summary>
    /// Row height of the blocked list; the highlight's y is iDraw times this.
    /// </summary>
    public float fBuddyListHeight;

    public Texture BlkSel;

    public Texture ChatColorBox;

    public Texture ChatColorBox2;

    public Texture ChatColorSel;

    public Rect[] DisplayBox;

    public Rect[] DisplayName;

    public Rect[] DisplayRadioBox;

    public int offset_x;

    public int offset_y;

    public Rect[] ChatBox;

    /// <summary>
    /// Horizontal gap between colour cells in a palette.
    /// </summary>
    public int offset_x2;

    /// <summary>
    /// Vertical gap between palette rows.
    /// </summary>
    public int offset_y2;

    /// <summary>
    /// Horizontal distance from one chat palette to the next; group is one step right of general
    /// and buddy two steps.
    /// </summary>
    public int offset_dist;

    /// <summary>
    /// First cell of the general palette. Every cell and selection marker position is derived from
    /// this rect.
    /// </summary>
    public Rect ColorBox;

    /// <summary>
    /// Position of the chosen cell in each of the three palettes, recomputed every frame from the
    /// stored colour indexes.
    /// </summary>
    public Rect[] CBoxSel;

    /// <summary>
    /// Vertical shift applied to the shared layout rects on the key mapping tab.
    /// </summary>
    public int iDiff;

    public Rect[] InputBox;

    public Rect[] InputBox2;

    public Rect[] KeyMapBox;

    /// <summary>
    /// Prompt prefix. DrawInputLine appends the action name to it when a capture starts.
    /// </summary>
    public string KeyMapStr;

    /// <summary>
    /// Prompt shown in yellow on the key mapping tab. Update clears it whenever no capture is
    /// armed.
    /// </summary>
    public string KeyMapTmp;

    /// <summary>
    /// Space before the "Setting 1" column header in each key section.
    /// </summary>
    public int iDiff2;

    /// <summary>
    /// Space between the column headers.
    /// </summary>
    public int iDiff3;

    /// <summary>
    /// Section backgrounds of the key list; indexes 4–11 are drawn.
    /// </summary>
    public Rect[] KeyWrapBox;

    public Rect[] KeyWrapTitle;

    public string[] KeyWrapTitleStr;

    /// <summary>
    /// Pull-down open flags used only by the layout-based OnGraphic2.
    /// </summary>
    private bool bSelectResolution;

    private bool bSelectDetailSetting;

    private bool bSelectShadowLevel;

    private bool bSelectTextureQuality;

    private bool[] bDel;

    public Rect nRect;

    /// <summary>
    /// Scroll offset of the blocked players list.
    /// </summary>
    public Vector2 scrollpos2;

    private ConfigurableInput.Key curKey;

    private ConfigurableInput.Axis curAxis;

    /// <summary>
    /// Time of the last GUI change seen while drawing the key list. Update abandons a capture 8
    /// seconds after it.
    /// </summary>
    private float changeTime;

    /// <summary>
    /// Capture state: -1 idle, 0 primary key, 1 alternate key, 2 gamepad button. Set by
    /// DrawInputLine and reset by Update.
    /// </summary>
    private int config;

    /// <summary>
    /// Action being rebound while config is not -1; it is set to NOCOMMAND when the capture ends.
    /// </summary>
    private ConfigurableInput.Key selection;

    private ConfigurableInput.Axis selectionA;

    /// <summary>
    /// Scroll offset of the key list. OnGUI and Update both change it.
    /// </summary>
    private Vector2 scrollPos;

    /// <summary>
    /// True when the values on screen have been applied, or nothing has changed since opening or
    /// the last Apply. Any GUI change in OnGUI, a radio switch or a pull-down pick clears it. While
    /// it is true the Apply button is greyed and closing keeps the values. Each assignment is
    /// logged.
    /// </summary>
    private bool bApply
    {
        get
        {
            return this.apply;
        }
        set
        {
            this.apply = value;
            Logger.Log("bApply");
        }
    }

    /// <summary>
    /// Wires the event handlers (FuncType) and the tab frames (eOptionFrame, each tab's style named
    /// after its frame); the first tab is open and no key capture is pending.
    /// </summary>
    private void Awake()
    {
        this.arrayCallFunc = new cnOptionMode.ManagerFunc[(int)cnOptionMode.FuncType.Max];
        this.arrayCallFunc[(int)cnOptionMode.FuncType.InitMode] = new cnOptionMode.ManagerFunc(this.InitMode);
        this.arrayCallFunc[(int)cnOptionMode.FuncType.ReceivePacket] = new cnOptionMode.ManagerFunc(this.ReceivePacket);
        // The order here must follow eOptionFrame: Graphics draws OnGraphic, GameUI draws
        // OnGameUI, Social draws OnSocial and Controls draws OnKeyMapping.
        this.arrayFrameFunc = new cnOptionMode.FrameFunc[] { this.OnGraphic, this.OnGameUI, this.OnSocial, this.OnKeyMapping };
        this.Names = Enum.GetNames(typeof(cnOptionMode.eOptionFrame));
        this.bTabEnable = new bool[(int)cnOptionMode.eOptionFrame.Max];
        this.bTabEnable[(int)cnOptionMode.eOptionFrame.Graphics] = true;
        this.config = -1;
    }

    /// <summary>
    /// Cached here because OnGUI needs the inventory script's skin for the close button on every
    /// frame.
    /// </summary>
    private void Start()
    {
        this.mInventoryManager = GlobalManager.GetManager(11);
        this.mInventoryManagerScript = (InventoryManagerScript)this.mInventoryManager.GetComponent(typeof(InventoryManagerScript));
    }

    /// <summary>
    /// Prepares a fresh visit to the screen. It records the window mode, saves, marks the state as
    /// applied, releases the cursor and pushes the snapshot that OnCancel can pop.
    /// </summary>
    private void InitMode(cnEvent myevent)
    {
        // Windowed mode is recorded as bWindow before the snapshot, so the graphics tab shows
        // "Browser" and a cancel restores the same mode.
        cnOption.graphicOption.bWindow = !Screen.fullScreen;
        cnOption.Save();
        this.bApply = true;
        // Remembered before unlocking so that Exit can restore whatever lock the game had.
        this.bCursor = Screen.lockCursor;
        Screen.lockCursor = false;
        // Pairs with the Pop in OnCancel's rollback branch. OnApply does not push again.
        cnOption.Push();
        // Loaded only when missing. FreeAssets nulls the reference on exit, so each new visit
        // reloads it.
        if (this.backFillImage == null)
        {
            this.backFillImage = (AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture);
        }
    }

    /// <summary>
    /// Drops the backdrop texture and then runs JalvelorLoader.GabageCollect. Exit calls it last,
    /// after the mode change event has been sent.
    /// </summary>
    public void FreeAssets()
    {
        if (this.backFillImage != null)
        {
            this.backFillImage = null;
        }
        JalvelorLoader.GabageCollect();
        Logger.Log("cnOptionMode Gabage Collect");
    }

    /// <summary>
    /// Calls the handler whose FuncType number matches the event: InitMode for 0, ReceivePacket for
    /// 1.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)
    {
        this.arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }

    /// <summary>
    /// Casts the event's first argument to csSocketData; a null value ends the call at once.
    /// </summary>
    public void ReceivePacket(cnEvent myevent)
    {
        csSocketData socketData = (csSocketData)myevent[0];
        if (socketData == null)
        {
            return;
        }
    }

    /// <summary>
    /// Leaves the screen. It restores the saved cursor lock, sends CHANGE_GAMEMODE to the MainFrame
    /// manager and then releases the backdrop.
    /// </summary>
    private void Exit()
    {
        Screen.lockCursor = this.bCursor;
        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
        cnEvent.SendEvent(myevent);
        this.FreeAssets();
    }

    /// <summary>
    /// Handles the close button and the cancel keys. If the current values are applied it saves and
    /// exits with them. Otherwise it pops the snapshot taken in InitMode, applies it, reloads the
    /// key mappings so unsaved rebinds are dropped, and exits.
    /// </summary>
    private void OnCancel()
    {
        if (this.bApply)
        {
            this.OnSave();
        }
        else
        {
            cnOption.Pop();
            // Apply runs after Pop, so the restored values reach the engine and not just the
            // option fields.
            cnOption.Apply();
            ConfigurableInput.LoadMappings();
            this.Exit();
        }
    }

    /// <summary>
    /// Writes the key mappings and applies the options without leaving. Setting bApply greys the
    /// Apply button until the next edit.
    /// </summary>
    private void OnApply()
    {
        this.bApply = true;
        ConfigurableInput.WriteMappings();
        cnOption.Apply();
        SoundUtil.Playsound("Action_Sucess");
    }

    /// <summary>
    /// Same writes as OnApply, then leaves the screen. The success sound plays after Exit.
    /// </summary>
    private void OnSave()
    {
        ConfigurableInput.WriteMappings();
        cnOption.Apply();
        this.Exit();
        SoundUtil.Playsound("Action_Sucess");
    }

    private void OnGUI()
    {
        // The scale can shrink the screen but never enlarge it, since each axis is clamped to at
        // most 1. An 800×600 window gives about (0.784, 0.940), scaled around the screen centre.
        Vector2 scale = new Vector2(Mathf.Clamp01((float)Screen.width / 1020f), Mathf.Clamp01((float)Screen.height / 638f));
        Vector2 screenSize = new Vector2((float)Screen.width, (float)Screen.height);
        Vector2 pivotPoint = screenSize * 0.5f;
        GUIUtility.ScaleAroundPivot(scale, pivotPoint);
        GUI.skin = this.pMenuSkin;
        GUI.depth = 9;
        // Centres a 1920×1440 backdrop using integer division. At 1280×720 the rect starts at
        // (-320, -360).
        Rect backRect = new Rect((float)((Screen.width - 1920) / 2), (float)((Screen.height - 1440) / 2), 1920f, 1440f);
        GUI.DrawTexture(backRect, this.backFillImage, ScaleMode.ScaleToFit);
        // While a system popup, any graphics pull-down, help or the gamepad list is open, every
        // control drawn next is disabled. The tab methods turn GUI.enabled back on just before
        // drawing their open lists, so only the list stays usable.
        if (cnSystemMessageManager.IsSysPopUp() || this.LPDownFlag[0] || this.LPDownFlag[1] || this.LPDownFlag[2] || this.LPDownFlag[3] || GameFrame.bHelp || this.PadFlag)
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }
        GUI.depth = 12;
        GUI.skin = this.pMenuSkin;
        // Only WindowRect's size is used here; the group is recentred on the screen, and the
        // window box is then drawn at WindowRect's own coordinates inside it.
        Rect groupRect = this.WindowRect;
        groupRect.x = ((float)Screen.width - groupRect.width) / 2f;
        groupRect.y = ((float)Screen.height - groupRect.height) / 2f;
        GUI.BeginGroup(groupRect);
        GUI.Box(this.WindowRect, "", GUI.skin.GetStyle("Window"));
        // GUI.Toggle returns true every frame for the tab that is already on, so that tab
        // re-selects itself harmlessly. A click that turns a tab off returns false and changes
        // nothing, so a tab cannot be deselected. Clicking another tab leaves only that tab
        // enabled.
        for (int i = 0; i < 4; i++)
        {
            if (this.GUIToggle(this.NameRect[i], this.bTabEnable[i], this.tabName[i], GUI.skin.GetStyle(this.Names[i])))
            {
                this.iSelectTab = i;
                for (int j = 0; j < 4; j++)
                {
                    this.bTabEnable[j] = false;
                }
                this.bTabEnable[i] = true;
            }
        }
        // Cleared here so tab switches do not count as option edits; only changes made from here
        // on clear bApply.
        GUI.changed = false;
        GUI.Box(this.FrameRect, "");
        // The tab contents get a group inset 10 pixels on every side of FrameRect.
        groupRect = this.FrameRect;
        groupRect.x += 10f;
        groupRect.width -= 20f;
        groupRect.y += 10f;
        groupRect.height -= 20f;
        GUI.BeginGroup(groupRect);
        this.arrayFrameFunc[this.iSelectTab]();
        GUI.EndGroup();
        // Re-evaluated because the tab method may have changed GUI.enabled, for example the key
        // mapping tab during a capture.
        if (cnSystemMessageManager.IsSysPopUp() || this.LPDownFlag[0] || this.LPDownFlag[1] || this.LPDownFlag[2] || this.LPDownFlag[3] || GameFrame.bHelp || this.PadFlag)
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }
        for (int j = 0; j < 4; j++)
        {
            if (this.bTabEnable[j])
            {
                GUI.Box(this.SelRect[j], this.tabName[j], GUI.skin.GetStyle(this.Names[j] + "_sel"));
            }
        }
        // Any control change in the tab or the tab highlights marks the values as unapplied, which
        // enables the Apply button.
        if (GUI.changed && this.bApply)
        {
            this.bApply = false;
        }
        // The close button acts as Cancel, so whether edits survive depends on bApply.
        if (GUI.Button(this.ExitButton, "", this.mInventoryManagerScript.FFGuiSkin.GetStyle("closebut")))
        {
            this.OnCancel();
            SoundUtil.ButtonSound();
        }
        // Apply is greyed only for its own draw; the previous enabled state is restored so Save
        // and Exit stays usable.
        bool wasEnabled = GUI.enabled;
        if (this.bApply)
        {
            GUI.enabled = false;
        }
        if (GUI.Button(this.ApplyRect, TextManager.GetStr("APPLY CHANGE"), "keybutton"))
        {
            this.OnApply();
            SoundUtil.ButtonSound();
        }
        GUI.enabled = wasEnabled;
        if (GUI.Button(this.SaveRect, TextManager.GetStr("SAVE AND EXIT"), "keybutton"))
        {
            this.OnSave();
            SoundUtil.ButtonSound();
        }
        if (this.iSelectTab == 4 && GUI.Button(this.ResetRect, TextManager.GetStr("RESET TO DEFAULT")))
        {
            ConfigurableInput.ResetMappings();
            SoundUtil.ButtonSound();
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Layout toggle that plays the click sound only when the value actually flips.
    /// </summary>
    private bool GUILayoutToggle(bool bFlag, string name)
    {
        bool result = GUILayout.Toggle(bFlag, name, new GUILayoutOption[0]);
        if (result != bFlag)
        {
            SoundUtil.ButtonSound();
        }
        return result;
    }

    private bool GUILayoutToggle(bool bFlag, string name, params GUILayoutOption[] options)
    {
        bool result = GUILayout.Toggle(bFlag, name, options);
        if (result != bFlag)
        {
            SoundUtil.ButtonSound();
        }
        return result;
    }

    /// <summary>
    /// Rect-based toggle with the same sound rule, used for the tab buttons.
    /// </summary>
    private bool GUIToggle(Rect rt, bool bFlag, string str, GUIStyle style)
    {
        bool result = GUI.Toggle(rt, bFlag, str, style);
        if (result != bFlag)
        {
            SoundUtil.ButtonSound();
        }
        return result;
    }

    /// <summary>
    /// Draws a two-choice switch. It returns 1 if the first box was clicked this frame, 0 if the
    /// second was, and -1 for no click; if both were somehow clicked the second wins. The checked
    /// mark follows bFlag, not the click, so a new choice appears once the caller stores the
    /// result. A click on the side not currently shown clears bApply. For example, with bFlag true
    /// a click on r2 returns 0, shown stays 1 and bApply becomes false.
    /// </summary>
    private int RadioButton(Rect r1, Rect r2, bool bFlag, string str1, string str2)
    {
        int shown = -1;
        int clicked = -1;
        if (GUI.Button(r1, "", this.pMenuSkin.GetStyle("toggle")))
        {
            shown = 1;
            clicked = 1;
        }
        if (GUI.Button(r2, "", this.pMenuSkin.GetStyle("toggle")))
        {
            shown = 0;
            clicked = 0;
        }
        // The side drawn as selected is taken from bFlag alone, overriding the values set by the
        // clicks above.
        if (bFlag)
        {
            shown = 1;
        }
        else
        {
            shown = 0;
        }
        // Captions sit 30 pixels right of each box. The selected caption is drawn a second time in
        // "whitelabel" over the plain one.
        Rect label1Rect = r1;
        Rect label2Rect = r2;
        label1Rect.x += 30f;
        GUI.Label(label1Rect, str1);
        label2Rect.x += 30f;
        GUI.Label(label2Rect, str2);
        if (shown == 1)
        {
            GUI.Label(label1Rect, str1, this.pMenuSkin.GetStyle("whitelabel"));
            GUI.DrawTexture(r1, this.ChkTex2);
            GUI.DrawTexture(r2, this.ChkTex1);
        }
        else if (shown == 0)
        {
            GUI.Label(label2Rect, str2, this.pMenuSkin.GetStyle("whitelabel"));
            GUI.DrawTexture(r2, this.ChkTex2);
            GUI.DrawTexture(r1, this.ChkTex1);
        }
        if (clicked > -1 && clicked != shown)
        {
            this.bApply = false;
        }
        return clicked;
    }

    /// <summary>
    /// Same switch with localised On and Off captions.
    /// </summary>
    private int RadioButton(Rect r1, Rect r2, bool bFlag)
    {
        return this.RadioButton(r1, r2, bFlag, TextManager.GetStr("On"), TextManager.GetStr("Off"));
    }

    /// <summary>
    /// Draws the input settings and the scrollable key list. While a capture is armed, everything
    /// up to the end of the key list is disabled.
    /// </summary>
    private void OnKeyMapping()
    {
        // Clears any blocked-player pick, as every tab except Social does.
        this.m_iBlockedIndex = -1;
        if (this.config != -1)
        {
            GUI.enabled = false;
        }
        GUI.DrawTexture(this.DisplayBox[0], this.SkyTex);
        // DisplayBox[1] and [3] are shared with the display tab. They are shortened by iDiff only
        // for this draw and restored below; without the restore they would shrink again every
        // frame.
        for (int i = 1; i < 4; i += 2)
        {
            this.DisplayBox[i].height = this.DisplayBox[i].height - (float)this.iDiff;
        }
        GUI.Label(this.DisplayBox[3], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.DisplayBox[1], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.DisplayBox[2], "", this.pMenuSkin.GetStyle("darkbox2_inter"));
        for (int j = 1; j < 4; j += 2)
        {
            this.DisplayBox[j].height = this.DisplayBox[j].height + (float)this.iDiff;
        }
        // Copy of the graphics title rect with a fixed 200 width, so the shared rect is not
        // altered.
        Rect titleRect = this.Box[12];
        titleRect.width = 200f;
        GUI.Label(titleRect, TextManager.GetStr("INPUT CONTROLS"), this.pMenuSkin.GetStyle("titlefont"));
        if (GUI.Button(this.DisplayBox[7], TextManager.GetStr("DEFAULT INPUT CONTROLS")))
        {
            ConfigurableInput.ResetInputControl();
            SoundUtil.ButtonSound();
        }
        GUI.Label(this.InputBox[0], TextManager.GetStr("INVERT CAMERA Y-AXIS") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.InputBox[1], TextManager.GetStr("CAMERA SENSITIVITY") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.InputBox2[0], TextManager.GetStr("ENABLE ADVANCED MOVEMENT CONTROL") + ":", this.pMenuSkin.GetStyle("smallfont"));
        bool axisFlip = ConfigurableInput.GetAxisFlip(ConfigurableInput.Axis.Vertical);
        // The first box means Yes (1), which turns the vertical axis flip on.
        int choice = this.RadioButton(this.InputBox[2], this.InputBox[3], axisFlip, TextManager.GetStr("Yes"), TextManager.GetStr("No"));
        if (choice != -1)
        {
            ConfigurableInput.SetAxisFlip(ConfigurableInput.Axis.Vertical, choice > 0);
        }
        choice = this.RadioButton(this.InputBox2[1], this.InputBox2[2], cnOption.displayOption.bNewControls, TextManager.GetStr("Yes"), TextManager.GetStr("No"));
        if (choice != -1)
        {
            cnOption.displayOption.bNewControls = (choice == 1);
        }
        GUI.DrawTexture(this.InputBox[4], this.ProTex);
        GUI.Label(this.InputBox[5], TextManager.GetStr("Low"));
        // Camera sensitivity slider ranges from 1 to 10.
        ConfigurableInput.CameraSensitivity = GUI.HorizontalSlider(this.InputBox[6], ConfigurableInput.CameraSensitivity, 1f, 10f);
        GUI.Label(this.InputBox[7], TextManager.GetStr("High"));
        // Works on copies so ChatBox, which the display tab also uses, stays intact. Every rect
        // moves up by iDiff, and indexes 1 and 3 also grow by iDiff so their bottom edge stays
        // put. With iDiff 40, a rect at y 300 with height 100 becomes y 260 with height 140.
        Rect[] keyRects = new Rect[6];
        for (int k = 0; k < 6; k++)
        {
            keyRects[k] = this.ChatBox[k];
            keyRects[k].y = keyRects[k].y - (float)this.iDiff;
            if (k % 2 > 0 && k != 5)
            {
                keyRects[k].height = keyRects[k].height + (float)this.iDiff;
            }
        }
        GUI.DrawTexture(keyRects[0], this.SkyTex);
        // The inner dark box is widened 100 pixels to the left.
        keyRects[3].x = keyRects[3].x - 100f;
        keyRects[3].width = keyRects[3].width + 100f;
        GUI.Label(keyRects[3], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(keyRects[1], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(keyRects[2], "", this.pMenuSkin.GetStyle("darkbox2_inter"));
        GUI.Label(keyRects[4], TextManager.GetStr("KEY MAPPING"), this.pMenuSkin.GetStyle("titlefont"));
        if (GUI.Button(keyRects[5], TextManager.GetStr("DEFAULT KEY MAPPING")))
        {
            ConfigurableInput.ResetMappings();
            SoundUtil.ButtonSound();
        }
        GUI.color = Color.yellow;
        GUI.Label(this.KeyMapBox[0], this.KeyMapTmp, this.pMenuSkin.GetStyle("warnlabel"));
        GUI.color = Color.white;
        GUI.Label(this.KeyMapBox[1], "", this.pMenuSkin.GetStyle("textfield"));
        // Content is inset 5 pixels inside the text-field frame.
        Rect scrollRect = this.KeyMapBox[1];
        scrollRect.x += 5f;
        scrollRect.width -= 10f;
        scrollRect.y += 5f;
        scrollRect.height -= 10f;
        GUILayout.BeginArea(scrollRect);
        // The view is 5 pixels narrower than the area.
        this.scrollPos = GUILayout.BeginScrollView(this.scrollPos, new GUILayoutOption[]
        {
            GUILayout.Width(scrollRect.width - 5f),
            GUILayout.Height(scrollRect.height)
        });
        this.OnKeyMapping2();
        GUILayout.EndScrollView();
        GUILayout.EndArea();
        // Opening the list sets PadFlag, which makes OnGUI disable the screen from the next frame.
        if (GUI.Button(this.PadBox, ConfigurableInput.PadName[ConfigurableInput.iJoyType], this.pMenuSkin.GetStyle("pulldown")))
        {
            this.PadFlag = true;
            SoundUtil.ButtonSound();
        }
        // Re-enabled based only on popups, so the gamepad list below stays clickable while PadFlag
        // disables the rest.
        if (cnSystemMessageManager.IsSysPopUp())
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }
        GUI.Label(this.PadTitle, TextManager.GetStr("Choice Gamepad") + " :", this.pMenuSkin.GetStyle("bigfont14"));
        // Lists the three pad types at 20-pixel steps starting 30 below the button, then redraws
        // the button on top. A pick closes the list in the same frame, which clears bApply and
        // resets the pad mapping for the newly chosen type.
        if (this.PadFlag)
        {
            Rect dropRect = new Rect(this.PadBox.x, this.PadBox.y, 200f, 100f);
            GUI.Box(dropRect, "", this.pMenuSkin.GetStyle("downbox"));
            Rect pad0Rect = new Rect(this.PadBox.x, this.PadBox.y + 30f, 200f, 20f);
            if (GUI.Button(pad0Rect, ConfigurableInput.PadName[0], this.pMenuSkin.GetStyle("itemsel")))
            {
                ConfigurableInput.iJoyType = 0;
                this.PadFlag = false;
            }
            Rect pad1Rect = new Rect(this.PadBox.x, this.PadBox.y + 50f, 200f, 20f);
            if (GUI.Button(pad1Rect, ConfigurableInput.PadName[1], this.pMenuSkin.GetStyle("itemsel")))
            {
                ConfigurableInput.iJoyType = 1;
                this.PadFlag = false;
            }
            Rect pad2Rect = new Rect(this.PadBox.x, this.PadBox.y + 70f, 200f, 20f);
            if (GUI.Button(pad2Rect, ConfigurableInput.PadName[2], this.pMenuSkin.GetStyle("itemsel")))
            {
                ConfigurableInput.iJoyType = 2;
                this.PadFlag = false;
            }
            GUI.Box(this.PadBox, ConfigurableInput.PadName[ConfigurableInput.iJoyType], this.pMenuSkin.GetStyle("pulldown"));
            if (!this.PadFlag)
            {
                this.bApply = false;
                ConfigurableInput.ResetPadMap();
                SoundUtil.ButtonSound();
            }
        }
    }

    /// <summary>
    /// Draws the four key sections inside the scroll view. Each section has a header row for the
    /// three binding slots: primary, alternate and gamepad. The sections are movement with 8 rows,
    /// interface with 6, camera with 6 and actions with 8.
    /// </summary>
    private void OnKeyMapping2()
    {
        for (int i = 0; i < 4; i++)
        {
            // Backgrounds and titles use absolute rects inside the scroll content, so they scroll
            // along with the layout rows.
            GUI.Label(this.KeyWrapBox[i + 4], "", this.pMenuSkin.GetStyle("darkbox_inter"));
            GUI.Label(this.KeyWrapBox[i + 8], "", this.pMenuSkin.GetStyle("darkboxside"));
            Color titleColor = new Color(0.2f, 0.6f, 0.8f);
            GUI.color = titleColor;
            GUI.Label(this.KeyWrapTitle[i], this.KeyWrapTitleStr[i], this.pMenuSkin.GetStyle("titlefont"));
            GUI.color = Color.white;
        }
        // The spacing here must stay in step with the fixed boxes at y 320, 600 and 880 below, or
        // the rows drift off their frames.
        GUILayout.Space(15f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space((float)this.iDiff2);
        GUILayout.Label(TextManager.GetStr("Setting") + " 1", new GUILayoutOption[0]);
        GUILayout.Space((float)this.iDiff3);
        GUILayout.Label(TextManager.GetStr("Setting") + " 2", new GUILayoutOption[0]);
        GUILayout.Space((float)this.iDiff3);
        GUILayout.Label(TextManager.GetStr("Setting") + " 3", new GUILayoutOption[0]);
        GUILayout.EndHorizontal();
        GUILayout.Space(15f);
        this.DrawInputLine(TextManager.GetStr("Forward"), ConfigurableInput.Key.FORWARD);
        this.DrawInputLine(TextManager.GetStr("Backward"), ConfigurableInput.Key.BACKWARD);
        this.DrawInputLine(TextManager.GetStr("Turn Right"), ConfigurableInput.Key.RIGHTTURN);
        this.DrawInputLine(TextManager.GetStr("Turn Left"), ConfigurableInput.Key.LEFTTURN);
        this.DrawInputLine(TextManager.GetStr("Sidestep Right"), ConfigurableInput.Key.RIGHTSTRAFE);
        this.DrawInputLine(TextManager.GetStr("Sidestep Left"), ConfigurableInput.Key.LEFTSTRAFE);
        this.DrawInputLine(TextManager.GetStr("Jump"), ConfigurableInput.Key.JUMP);
        this.DrawInputLine(TextManager.GetStr("Autorun"), ConfigurableInput.Key.AUTORUN);
        GUILayout.Space(25f);
        // Box width follows WindowRect, less 70 pixels.
        Rect interfaceBox = new Rect(0f, 320f, this.WindowRect.width - 70f, 240f);
        GUI.Box(interfaceBox, "", GUI.skin.GetStyle("Window"));
        GUILayout.Space(15f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space((float)this.iDiff2);
        GUILayout.Label(TextManager.GetStr("Setting") + " 1", new GUILayoutOption[0]);
        GUILayout.Space((float)this.iDiff3);
        GUILayout.Label(TextManager.GetStr("Setting") + " 2", new GUILayoutOption[0]);
        GUILayout.Space((float)this.iDiff3);
        GUILayout.Label(TextManager.GetStr("Setting") + " 3", new GUILayoutOption[0]);
        GUILayout.EndHorizontal();
        GUILayout.Space(15f);
        this.DrawInputLine(TextManager.GetStr("Nano Com"), ConfigurableInput.Key.INGAMEWINDOW);
        this.DrawInputLine(TextManager.GetStr("My Stuff"), ConfigurableInput.Key.INVENTORY);
        this.DrawInputLine(TextManager.GetStr("Journal"), ConfigurableInput.Key.TASKLIST);
        this.DrawInputLine(TextManager.GetStr("E-Mail"), ConfigurableInput.Key.MAILBOX);
        this.DrawInputLine(TextManager.GetStr("Map"), ConfigurableInput.Key.MAPWINDOW);
        this.DrawInputLine(TextManager.GetStr("Nano Book"), ConfigurableInput.Key.HELPWINDOW);
        GUILayout.Space(25f);
        Rect cameraBox = new Rect(0f, 600f, this.WindowRect.width - 70f, 260f);
        GUI.Box(cameraBox, "", GUI.skin.GetStyle("Window"));
        GUILayout.Space(15f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space((float)this.iDiff2);
        GUILayout.Label(TextManager.GetStr("Setting") + " 1", new GUILayoutOption[0]);
        GUILayout.Space((float)this.iDiff3);
        GUILayout.Label(TextManager.GetStr("Setting") + " 2", new GUILayoutOption[0]);
        GUILayout.Space((float)this.iDiff3);
        GUILayout.Label(TextManager.GetStr("Setting") + " 3", new GUILayoutOption[0]);
        GUILayout.EndHorizontal();
        GUILayout.Space(15f);
        this.DrawInputLine(TextManager.GetStr("Camera Up"), ConfigurableInput.Key.CAMERAUP);
        this.DrawInputLine(TextManager.GetStr("Camera Down"), ConfigurableInput.Key.CAMERADOWN);
        this.DrawInputLine(TextManager.GetStr("Camera Left"), ConfigurableInput.Key.CAMERALEFT);
        this.DrawInputLine(TextManager.GetStr("Camera Right"), ConfigurableInput.Key.CAMERARIGHT);
        this.DrawInputLine(TextManager.GetStr("Zoom In"), ConfigurableInput.Key.ZOOMIN);
        this.DrawInputLine(TextManager.GetStr("Zoom Out"), ConfigurableInput.Key.ZOOMOUT);
        GUILayout.Space(25f);
        Rect actionBox = new Rect(0f, 880f, this.WindowRect.width - 70f, 260f);
        GUI.Box(actionBox, "", GUI.skin.GetStyle("Window"));
        GUILayout.Space(15f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space((float)this.iDiff2);
        GUILayout.Label(TextManager.GetStr("Setting") + " 1", new GUILayoutOption[0]);
        GUILayout.Space((float)this.iDiff3);
        GUILayout.Label(TextManager.GetStr("Setting") + " 2", new GUILayoutOption[0]);
        GUILayout.Space((float)this.iDiff3);
        GUILayout.Label(TextManager.GetStr("Setting") + " 3", new GUILayoutOption[0]);
        GUILayout.EndHorizontal();
        GUILayout.Space(15f);
        this.DrawInputLine(TextManager.GetStr("Attack/Use Target"), ConfigurableInput.Key.ATTACK);
        this.DrawInputLine(TextManager.GetStr("Switch Weapon"), ConfigurableInput.Key.WEAPONMODE);
        this.DrawInputLine(TextManager.GetStr("Nano Power"), ConfigurableInput.Key.ABIL1);
        this.DrawInputLine(TextManager.GetStr("Nano Boost"), ConfigurableInput.Key.BOOSTER);
        this.DrawInputLine(TextManager.GetStr("Summon Nano") + " #1", ConfigurableInput.Key.SUMNANO0);
        this.DrawInputLine(TextManager.GetStr("Summon Nano") + " #2", ConfigurableInput.Key.SUMNANO1);
        this.DrawInputLine(TextManager.GetStr("Summon Nano") + " #3", ConfigurableInput.Key.SUMNANO2);
        this.DrawInputLine(TextManager.GetStr("Vehicle"), ConfigurableInput.Key.VEHICLE);
        GUILayout.Space(25f);
        // A click on a key button sets GUI.changed, so this records when a capture started;
        // Update's timeout counts from it.
        if (GUI.changed)
        {
            this.changeTime = Time.time;
        }
        // Undoes the disabling that OnKeyMapping applied at its start during a capture, so the
        // controls drawn after the list can be used.
        if (this.config != -1)
        {
            GUI.enabled = true;
        }
    }

    /// <summary>
    /// Draws twelve on/off display options and the three chat colour palettes. Radio pair 2n and
    /// 2n+1 in DisplayRadioBox belongs to label n in DisplayName.
    /// </summary>
    private void OnGameUI()
    {
        this.m_iBlockedIndex = -1;
        GUI.DrawTexture(this.DisplayBox[0], this.SkyTex);
        GUI.Label(this.DisplayBox[3], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.DisplayBox[1], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.DisplayBox[2], "", this.pMenuSkin.GetStyle("darkbox2_inter"));
        GUI.Label(this.DisplayBox[5], "", this.pMenuSkin.GetStyle("darkbox_inter"));
        GUI.Label(this.DisplayBox[6], "", this.pMenuSkin.GetStyle("darkboxside"));
        Rect titleRect = this.Box[12];
        titleRect.width = 200f;
        GUI.Label(titleRect, TextManager.GetStr("DISPLAY ELEMENTS"), this.pMenuSkin.GetStyle("titlefont"));
        int choice = this.RadioButton(this.DisplayRadioBox[0], this.DisplayRadioBox[1], cnOption.displayOption.bMyName);
        if (choice != -1)
        {
            cnOption.displayOption.bMyName = (choice > 0);
        }
        choice = this.RadioButton(this.DisplayRadioBox[2], this.DisplayRadioBox[3], cnOption.displayOption.bOtherName);
        if (choice != -1)
        {
            cnOption.displayOption.bOtherName = (choice > 0);
        }
        choice = this.RadioButton(this.DisplayRadioBox[4], this.DisplayRadioBox[5], cnOption.displayOption.bGroupName);
        if (choice != -1)
        {
            cnOption.displayOption.bGroupName = (choice > 0);
        }
        choice = this.RadioButton(this.DisplayRadioBox[6], this.DisplayRadioBox[7], cnOption.displayOption.bNpcName);
        if (choice != -1)
        {
            cnOption.displayOption.bNpcName = (choice > 0);
        }
        choice = this.RadioButton(this.DisplayRadioBox[8], this.DisplayRadioBox[9], cnOption.displayOption.bMonsterName);
        if (choice != -1)
        {
            cnOption.displayOption.bMonsterName = (choice > 0);
        }
        choice = this.RadioButton(this.DisplayRadioBox[10], this.DisplayRadioBox[11], cnOption.displayOption.bFloatNumber);
        if (choice != -1)
        {
            cnOption.displayOption.bFloatNumber = (choice > 0);
        }
        choice = this.RadioButton(this.DisplayRadioBox[12], this.DisplayRadioBox[13], cnOption.displayOption.bBaloonChat);
        if (choice != -1)
        {
            cnOption.displayOption.bBaloonChat = (choice > 0);
        }
        choice = this.RadioButton(this.DisplayRadioBox[14], this.DisplayRadioBox[15], cnOption.displayOption.bCurrentObjective);
        if (choice != -1)
        {
            cnOption.displayOption.bCurrentObjective = (choice > 0);
        }
        choice = this.RadioButton(this.DisplayRadioBox[16], this.DisplayRadioBox[17], cnOption.displayOption.bWayPoint);
        if (choice != -1)
        {
            cnOption.displayOption.bWayPoint = (choice > 0);
        }
        choice = this.RadioButton(this.DisplayRadioBox[18], this.DisplayRadioBox[19], cnOption.displayOption.bGameHint);
        if (choice != -1)
        {
            cnOption.displayOption.bGameHint = (choice > 0);
        }
        choice = this.RadioButton(this.DisplayRadioBox[20], this.DisplayRadioBox[21], cnOption.displayOption.bEventMessage1);
        if (choice != -1)
        {
            cnOption.displayOption.bEventMessage1 = (choice > 0);
        }
        choice = this.RadioButton(this.DisplayRadioBox[22], this.DisplayRadioBox[23], cnOption.displayOption.bEventMessage2);
        if (choice != -1)
        {
            cnOption.displayOption.bEventMessage2 = (choice > 0);
        }
        GUI.Label(this.DisplayName[0], TextManager.GetStr("MY NAME") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.DisplayName[1], TextManager.GetStr("OTHER PLAYER NAMES") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.DisplayName[2], TextManager.GetStr("GROUP MEMBER NAMES") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.DisplayName[3], TextManager.GetStr("NPC NAMES") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.DisplayName[4], TextManager.GetStr("MONSTER NAMES") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.DisplayName[5], TextManager.GetStr("DAMAGE NUMBERS") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.DisplayName[6], TextManager.GetStr("BALLOON CHAT") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.DisplayName[7], TextManager.GetStr("CURRENT TASK DISPLAY") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.DisplayName[8], TextManager.GetStr("IN-GAME WAYPOINTS") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.DisplayName[9], TextManager.GetStr("IN-GAME HINTS") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.DisplayName[10], TextManager.GetStr("NPC MESSAGES IN CHAT WINDOW") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.DisplayName[11], TextManager.GetStr("COMBAT IN CHAT WINDOW") + ":", this.pMenuSkin.GetStyle("smallfont"));
        if (GUI.Button(this.DisplayBox[7], TextManager.GetStr("DEFAULT DISPLAY ELEMENTS")))
        {
            cnOption.displayOption.Default();
            SoundUtil.ButtonSound();
        }
        GUI.Label(this.DisplayBox[8], TextManager.GetStr("FLOATING DISPLAY"), this.pMenuSkin.GetStyle("smallcyan"));
        GUI.DrawTexture(this.ChatBox[0], this.SkyTex);
        GUI.Label(this.ChatBox[3], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.ChatBox[1], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.ChatBox[2], "", this.pMenuSkin.GetStyle("darkbox2_inter"));
        GUI.Label(this.ChatBox[4], TextManager.GetStr("CHAT TEXT COLORS"), this.pMenuSkin.GetStyle("titlefont"));
        if (GUI.Button(this.ChatBox[5], TextManager.GetStr("DEFAULT TEXT COLORS")))
        {
            cnOption.textOption.Default();
            SoundUtil.ButtonSound();
        }
        GUI.DrawTexture(this.ChatBox[6], this.ChatColorBox);
        GUI.DrawTexture(this.ChatBox[7], this.ChatColorBox);
        GUI.DrawTexture(this.ChatBox[8], this.ChatColorBox);
        GUI.Label(this.ChatBox[9], TextManager.GetStr("GENERAL CHAT"), this.pMenuSkin.GetStyle("smallcyan"));
        GUI.Label(this.ChatBox[10], TextManager.GetStr("GROUP CHAT"), this.pMenuSkin.GetStyle("smallcyan"));
        GUI.Label(this.ChatBox[11], TextManager.GetStr("BUDDY CHAT"), this.pMenuSkin.GetStyle("smallcyan"));
        // Three palettes (general, group and buddy), each with 3 rows of 6 cells showing
        // cnOption.arrayColor[row*6+col]. A click stores that index as the channel's colour. The
        // cell x is ColorBox.x plus palette times offset_dist plus col times (width + offset_x2).
        // With width 20 and offset_x2 4, col 2 sits 48 pixels right.
        for (int i = 0; i < 3; i++)
        {
            Rect rowRect = this.ColorBox;
            rowRect.y += (rowRect.height + (float)this.offset_y2) * (float)i;
            for (int j = 0; j < 6; j++)
            {
                Rect cellRect = rowRect;
                cellRect.x += (cellRect.width + (float)this.offset_x2) * (float)j;
                // GUI.color tints the swatch texture. It is reset to white after the palettes so
                // later draws are not tinted.
                GUI.color = cnOption.arrayColor[i * 6 + j];
                GUI.DrawTexture(cellRect, this.ChatColorBox2);
                // The "Aa" button is nudged 3 pixels right and 3 up from its swatch.
                Rect buttonRect = new Rect(cellRect.x + 3f, cellRect.y - 3f, cellRect.width, cellRect.height);
                if (GUI.Button(buttonRect, "Aa", "whitelabel"))
                {
                    cnOption.textOption.iGeneral = i * 6 + j;
                }
            }
        }
        for (int i = 0; i < 3; i++)
        {
            Rect rowRect = this.ColorBox;
            rowRect.x += (float)this.offset_dist;
            rowRect.y += (rowRect.height + (float)this.offset_y2) * (float)i;
            for (int j = 0; j < 6; j++)
            {
                Rect cellRect = rowRect;
                cellRect.x += (cellRect.width + (float)this.offset_x2) * (float)j;
                GUI.color = cnOption.arrayColor[i * 6 + j];
                GUI.DrawTexture(cellRect, this.ChatColorBox2);
                Rect buttonRect = new Rect(cellRect.x + 3f, cellRect.y - 3f, cellRect.width, cellRect.height);
                if (GUI.Button(buttonRect, "Aa", "whitelabel"))
                {
                    cnOption.textOption.iGroup = i * 6 + j;
                }
            }
        }
        for (int i = 0; i < 3; i++)
        {
            Rect rowRect = this.ColorBox;
            rowRect.x += (float)this.offset_dist * 2f;
            rowRect.y += (rowRect.height + (float)this.offset_y2) * (float)i;
            for (int j = 0; j < 6; j++)
            {
                Rect cellRect = rowRect;
                cellRect.x += (cellRect.width + (float)this.offset_x2) * (float)j;
                GUI.color = cnOption.arrayColor[i * 6 + j];
                GUI.DrawTexture(cellRect, this.ChatColorBox2);
                Rect buttonRect = new Rect(cellRect.x + 3f, cellRect.y - 3f, cellRect.width, cellRect.height);
                if (GUI.Button(buttonRect, "Aa", "whitelabel"))
                {
                    cnOption.textOption.iBuddy = i * 6 + j;
                }
            }
        }
        GUI.color = Color.white;
        // Reverses the index formula: index 13 gives row 2 and column 1. Group and buddy add one
        // or two offset_dist steps to x.
        int generalRow = cnOption.textOption.iGeneral / 6;
        int generalCol = cnOption.textOption.iGeneral % 6;
        Rect generalRowRect = this.ColorBox;
        generalRowRect.y += (generalRowRect.height + (float)this.offset_y2) * (float)generalRow;
        Rect generalCell = generalRowRect;
        generalCell.x += (generalCell.width + (float)this.offset_x2) * (float)generalCol;
        this.CBoxSel[0] = generalCell;
        int groupRow = cnOption.textOption.iGroup / 6;
        int groupCol = cnOption.textOption.iGroup % 6;
        Rect groupRowRect = this.ColorBox;
        groupRowRect.x += (float)this.offset_dist;
        groupRowRect.y += (groupRowRect.height + (float)this.offset_y2) * (float)groupRow;
        Rect groupCell = groupRowRect;
        groupCell.x += (groupCell.width + (float)this.offset_x2) * (float)groupCol;
        this.CBoxSel[1] = groupCell;
        int buddyRow = cnOption.textOption.iBuddy / 6;
        int buddyCol = cnOption.textOption.iBuddy % 6;
        Rect buddyRowRect = this.ColorBox;
        buddyRowRect.x += (float)this.offset_dist * 2f;
        buddyRowRect.y += (buddyRowRect.height + (float)this.offset_y2) * (float)buddyRow;
        Rect buddyCell = buddyRowRect;
        buddyCell.x += (buddyCell.width + (float)this.offset_x2) * (float)buddyCol;
        this.CBoxSel[2] = buddyCell;
        // Draws a 24×24 marker, shifted 2 pixels up and left, over each palette's chosen cell.
        for (int i = 0; i < 3; i++)
        {
            Rect selRect = this.CBoxSel[i];
            float selSize = 24f;
            selRect.height = selSize;
            selRect.width = selSize;
            selRect.x -= 2f;
            selRect.y -= 2f;
            GUI.DrawTexture(selRect, this.ChatColorSel);
        }
    }

    /// <summary>
    /// Draws the graphics options on the left and the sound options on the right. The four
    /// pull-down lists are drawn last so they cover the panels.
    /// </summary>
    private void OnGraphic()
    {
        this.m_iBlockedIndex = -1;
        bool changed = GUI.changed;
        GUI.changed = false;
        GUI.DrawTexture(this.LeftSky, this.SkyTex);
        GUI.Label(this.Box[5], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.Box[3], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.Box[4], "", this.pMenuSkin.GetStyle("darkbox2_inter"));
        GUI.Label(this.Box[1], "", this.pMenuSkin.GetStyle("darkbox_inter"));
        GUI.Label(this.Box[2], "", this.pMenuSkin.GetStyle("darkboxside"));
        GUI.Label(this.Box[12], TextManager.GetStr("GRAPHICS"), this.pMenuSkin.GetStyle("titlefont"));
        GUI.Label(this.Box[16], TextManager.GetStr("SCREEN MODE") + ":", this.pMenuSkin.GetStyle("bigfont14"));
        GUI.Label(this.Box[17], TextManager.GetStr("DETAIL LEVEL") + ":", this.pMenuSkin.GetStyle("bigfont14"));
        GUI.Label(this.Box[18], TextManager.GetStr("VISIBILITY") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.Box[19], TextManager.GetStr("PARTICLE EFFECT DENSITY") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.LProBox[0], TextManager.GetStr("Near"));
        GUI.DrawTexture(this.LProBox[1], this.ProTex);
        // Visibility slider runs from 0 to 1 and is passed through SetVisibility every frame.
        cnOption.graphicOption.SetVisibility(GUI.HorizontalSlider(this.LProBox[2], cnOption.graphicOption.fVisibility, 0f, 1f));
        GUI.Label(this.LProBox[3], TextManager.GetStr("Far"));
        GUI.Label(this.LProBox[4], TextManager.GetStr("Low"));
        GUI.DrawTexture(this.LProBox[5], this.ProTex);
        // Rounded to an integer, so the slider snaps to the levels 0–3; a drag to 1.6 stores 2.
        cnOption.graphicOption.SetParticleEffectDensity(Mathf.RoundToInt(GUI.HorizontalSlider(this.LProBox[6], (float)cnOption.graphicOption.iParticleEffect, 0f, 3f)));
        GUI.Label(this.LProBox[7], TextManager.GetStr("High"));
        GUI.Label(this.Box[20], TextManager.GetStr("TOON SHADING") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.Box[21], TextManager.GetStr("GLOW") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.Box[22], TextManager.GetStr("ANISOTROPIC FILTERING") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.Box[23], TextManager.GetStr("SOFT VEGETATION") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.Box[24], TextManager.GetStr("OBJECT FADING") + ":", this.pMenuSkin.GetStyle("smallfont"));
        int choice = this.RadioButton(this.LRadioBox[0], this.LRadioBox[1], cnOption.graphicOption.bToonShading);
        if (choice != -1)
        {
            cnOption.graphicOption.SetToonShading(choice > 0);
        }
        choice = this.RadioButton(this.LRadioBox[2], this.LRadioBox[3], cnOption.graphicOption.bGlow);
        if (choice != -1)
        {
            cnOption.graphicOption.SetGlow(choice > 0);
        }
        choice = this.RadioButton(this.LRadioBox[4], this.LRadioBox[5], cnOption.graphicOption.bAnisotropicFiltering);
        if (choice != -1)
        {
            cnOption.graphicOption.SetAnisotropicFiltering(choice > 0);
        }
        choice = this.RadioButton(this.LRadioBox[6], this.LRadioBox[7], cnOption.graphicOption.bSoftVegetation);
        if (choice != -1)
        {
            cnOption.graphicOption.SetSoftVegetation(choice > 0);
        }
        choice = this.RadioButton(this.LRadioBox[8], this.LRadioBox[9], cnOption.graphicOption.bFade);
        if (choice != -1)
        {
            cnOption.graphicOption.SetFade(choice > 0);
        }
        GUI.Label(this.Box[25], TextManager.GetStr("SHADOWS") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.Box[26], TextManager.GetStr("TEXTURE QUALITY") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.Box[32], TextManager.GetStr("CUSTOM DETAIL LEVEL"), this.pMenuSkin.GetStyle("smallcyan"));
        if (GUI.Button(this.Box[14], TextManager.GetStr("DEFAULT GRAPHICS")))
        {
            cnOption.graphicOption.Default();
            SoundUtil.ButtonSound();
        }
        // Shows "Browser" when windowed, otherwise width and height such as "1280X720".
        string screenText;
        if (cnOption.graphicOption.bWindow)
        {
            screenText = TextManager.GetStr("Browser");
        }
        else
        {
            screenText = cnOption.graphicOption.iScreenWidth + "X" + cnOption.graphicOption.iScreenHeight;
        }
        // Each pull-down button closes the others before opening its own.
        if (GUI.Button(this.LPDownBox[0], screenText, this.pMenuSkin.GetStyle("pulldown")))
        {
            for (int i = 0; i < 4; i++)
            {
                this.LPDownFlag[i] = false;
            }
            this.LPDownFlag[0] = true;
            SoundUtil.ButtonSound();
        }
        if (GUI.Button(this.LPDownBox[1], cnOption.graphicOption.eDetailLevel.ToString(), this.pMenuSkin.GetStyle("pulldown")))
        {
            for (int i = 0; i < 4; i++)
            {
                this.LPDownFlag[i] = false;
            }
            this.LPDownFlag[1] = true;
            SoundUtil.ButtonSound();
        }
        if (GUI.Button(this.LPDownBox[2], cnOption.graphicOption.eShadowDetail.ToString(), this.pMenuSkin.GetStyle("pulldown")))
        {
            for (int i = 0; i < 4; i++)
            {
                this.LPDownFlag[i] = false;
            }
            this.LPDownFlag[2] = true;
            SoundUtil.ButtonSound();
        }
        if (GUI.Button(this.LPDownBox[3], cnOption.graphicOption.eTextureQuality.ToString(), this.pMenuSkin.GetStyle("pulldown")))
        {
            for (int i = 0; i < 4; i++)
            {
                this.LPDownFlag[i] = false;
            }
            this.LPDownFlag[3] = true;
            SoundUtil.ButtonSound();
        }
        GUI.DrawTexture(this.RightSky, this.SkyTex);
        GUI.Label(this.Box[11], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.Box[9], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.Box[10], "", this.pMenuSkin.GetStyle("darkbox2_inter"));
        GUI.Label(this.Box[7], "", this.pMenuSkin.GetStyle("darkbox_inter"));
        GUI.Label(this.Box[8], "", this.pMenuSkin.GetStyle("darkboxside"));
        GUI.Label(this.Box[13], TextManager.GetStr("SOUND"), this.pMenuSkin.GetStyle("titlefont"));
        GUI.Label(this.Box[27], TextManager.GetStr("MASTER VOLUME") + ":", this.pMenuSkin.GetStyle("bigfont14"));
        GUI.Label(this.Box[28], TextManager.GetStr("SOUND EFFECT VOLUME") + ":", this.pMenuSkin.GetStyle("bigfont14"));
        GUI.Label(this.Box[29], TextManager.GetStr("VOICE VOLUME") + ":", this.pMenuSkin.GetStyle("bigfont14"));
        GUI.Label(this.Box[30], TextManager.GetStr("AMBIENT VOLUME") + ":", this.pMenuSkin.GetStyle("bigfont14"));
        GUI.Label(this.Box[31], TextManager.GetStr("MUSIC VOLUME") + ":", this.pMenuSkin.GetStyle("bigfont14"));
        GUI.Label(this.Box[33], TextManager.GetStr("CUSTOM VOLUME"), this.pMenuSkin.GetStyle("smallcyan"));
        if (GUI.Button(this.Box[15], TextManager.GetStr("DEFAULT SOUND")))
        {
            cnOption.soundOption.Default();
            SoundUtil.ButtonSound();
        }
        choice = this.RadioButton(this.RRadioBox[0], this.RRadioBox[1], cnOption.soundOption.bMasterVolume);
        if (choice != -1)
        {
            cnOption.soundOption.bMasterVolume = (choice > 0);
        }
        choice = this.RadioButton(this.RRadioBox[2], this.RRadioBox[3], cnOption.soundOption.bSFXVolume);
        if (choice != -1)
        {
            cnOption.soundOption.bSFXVolume = (choice > 0);
        }
        choice = this.RadioButton(this.RRadioBox[4], this.RRadioBox[5], cnOption.soundOption.bVOVolume);
        if (choice != -1)
        {
            cnOption.soundOption.bVOVolume = (choice > 0);
        }
        choice = this.RadioButton(this.RRadioBox[6], this.RRadioBox[7], cnOption.soundOption.bAmbientVolume);
        if (choice != -1)
        {
            cnOption.soundOption.bAmbientVolume = (choice > 0);
        }
        choice = this.RadioButton(this.RRadioBox[8], this.RRadioBox[9], cnOption.soundOption.bMusicVolume);
        if (choice != -1)
        {
            cnOption.soundOption.bMusicVolume = (choice > 0);
        }
        GUI.Label(this.RProBox[0], TextManager.GetStr("Low"));
        GUI.DrawTexture(this.RProBox[1], this.ProTex);
        cnOption.soundOption.fMasterVolume = GUI.HorizontalSlider(this.RProBox[2], cnOption.soundOption.fMasterVolume, 0f, 1f);
        GUI.Label(this.RProBox[3], TextManager.GetStr("High"));
        GUI.DrawTexture(this.RProBox[4], this.ProTex);
        GUI.Label(this.RProBox[5], TextManager.GetStr("Low"));
        cnOption.soundOption.fSFXVolume = GUI.HorizontalSlider(this.RProBox[6], cnOption.soundOption.fSFXVolume, 0f, 1f);
        GUI.Label(this.RProBox[7], TextManager.GetStr("High"));
        GUI.DrawTexture(this.RProBox[8], this.ProTex);
        GUI.Label(this.RProBox[9], TextManager.GetStr("Low"));
        cnOption.soundOption.fVOVolume = GUI.HorizontalSlider(this.RProBox[10], cnOption.soundOption.fVOVolume, 0f, 1f);
        GUI.Label(this.RProBox[11], TextManager.GetStr("High"));
        GUI.DrawTexture(this.RProBox[12], this.ProTex);
        GUI.Label(this.RProBox[13], TextManager.GetStr("Low"));
        cnOption.soundOption.fAmbientVolume = GUI.HorizontalSlider(this.RProBox[14], cnOption.soundOption.fAmbientVolume, 0f, 1f);
        GUI.Label(this.RProBox[15], TextManager.GetStr("High"));
        GUI.DrawTexture(this.RProBox[16], this.ProTex);
        GUI.Label(this.RProBox[17], TextManager.GetStr("Low"));
        cnOption.soundOption.fMusicVolume = GUI.HorizontalSlider(this.RProBox[18], cnOption.soundOption.fMusicVolume, 0f, 1f);
        GUI.Label(this.RProBox[19], TextManager.GetStr("High"));
        // Lists are re-enabled here even though OnGUI disabled everything because a flag is set;
        // only a system popup keeps them off.
        if (cnSystemMessageManager.IsSysPopUp())
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }
        if (this.LPDownFlag[0])
        {
            // The list height leaves 30 pixels of header, 20 per resolution and 20 for the Browser
            // row. Five resolutions give 150. Items start 20 below the button and step by 20.
            Resolution[] resolutions = Screen.resolutions;
            int extraRows = 1;
            Rect dropRect = new Rect(this.LPDownBox[0].x, this.LPDownBox[0].y, 200f, (float)(30 + resolutions.Length * 20 + 20 * extraRows));
            GUI.Box(dropRect, "", this.pMenuSkin.GetStyle("downbox"));
            int row = 0;
            for (int j = 0; j < resolutions.Length; j++)
            {
                Resolution resolution = resolutions[j];
                Rect itemRect = new Rect(this.LPDownBox[0].x, this.LPDownBox[0].y + 20f + (float)(row * 20), 200f, 20f);
                if (GUI.Button(itemRect, resolution.width + "X" + resolution.height, this.pMenuSkin.GetStyle("itemsel")))
                {
                    this.LPDownFlag[0] = false;
                    cnOption.graphicOption.SetResolution(resolution, false);
                }
                row++;
            }
            Rect browserRect = new Rect(this.LPDownBox[0].x, this.LPDownBox[0].y + 20f + (float)(row * 20), 200f, 20f);
            if (GUI.Button(browserRect, TextManager.GetStr("Browser"), this.pMenuSkin.GetStyle("itemsel")))
            {
                this.LPDownFlag[0] = false;
                // The Browser choice passes a fixed 1024×768 with the windowed flag set.
                Resolution browserResolution = default(Resolution);
                browserResolution.width = 1024;
                browserResolution.height = 768;
                cnOption.graphicOption.SetResolution(browserResolution, true);
            }
            // The pull-down button is redrawn over the top of its list.
            GUI.Box(this.LPDownBox[0], screenText, this.pMenuSkin.GetStyle("pulldown"));
            // A pick that closes the list clears bApply and plays the click sound in that same
            // frame.
            if (!this.LPDownFlag[0])
            {
                this.bApply = false;
                SoundUtil.ButtonSound();
            }
        }
        if (this.LPDownFlag[1])
        {
            Rect dropRect = new Rect(this.LPDownBox[1].x, this.LPDownBox[1].y, 200f, 150f);
            GUI.Box(dropRect, "", this.pMenuSkin.GetStyle("downbox"));
            Rect bestQualityRect = new Rect(this.LPDownBox[1].x, this.LPDownBox[1].y + 30f, 200f, 20f);
            if (GUI.Button(bestQualityRect, TextManager.GetStr("BEST QUALITY"), this.pMenuSkin.GetStyle("itemsel")))
            {
                cnOption.graphicOption.SetDetailLevel(cnOption.DetailLevel.BestQuality);
                this.LPDownFlag[1] = false;
            }
            Rect goodQualityRect = new Rect(this.LPDownBox[1].x, this.LPDownBox[1].y + 50f, 200f, 20f);
            if (GUI.Button(goodQualityRect, TextManager.GetStr("GOOD QUALITY"), this.pMenuSkin.GetStyle("itemsel")))
            {
                cnOption.graphicOption.SetDetailLevel(cnOption.DetailLevel.GoodQuality);
                this.LPDownFlag[1] = false;
            }
            Rect balancedRect = new Rect(this.LPDownBox[1].x, this.LPDownBox[1].y + 70f, 200f, 20f);
            if (GUI.Button(balancedRect, TextManager.GetStr("BALANCED"), this.pMenuSkin.GetStyle("itemsel")))
            {
                cnOption.graphicOption.SetDetailLevel(cnOption.DetailLevel.Balanced);
                this.LPDownFlag[1] = false;
            }
            Rect goodPerformanceRect = new Rect(this.LPDownBox[1].x, this.LPDownBox[1].y + 90f, 200f, 20f);
            if (GUI.Button(goodPerformanceRect, TextManager.GetStr("GOOD PERFORMANCE"), this.pMenuSkin.GetStyle("itemsel")))
            {
                cnOption.graphicOption.SetDetailLevel(cnOption.DetailLevel.GoodPerformance);
                this.LPDownFlag[1] = false;
            }
            Rect bestPerformanceRect = new Rect(this.LPDownBox[1].x, this.LPDownBox[1].y + 110f, 200f, 20f);
            if (GUI.Button(bestPerformanceRect, TextManager.GetStr("BEST PERFORMANCE"), this.pMenuSkin.GetStyle("itemsel")))
            {
                cnOption.graphicOption.SetDetailLevel(cnOption.DetailLevel.BestPerformance);
                this.LPDownFlag[1] = false;
            }
            GUI.Box(this.LPDownBox[1], cnOption.graphicOption.eDetailLevel.ToString(), this.pMenuSkin.GetStyle("pulldown"));
            if (!this.LPDownFlag[1])
            {
                this.bApply = false;
                SoundUtil.ButtonSound();
            }
        }
        if (this.LPDownFlag[2])
        {
            Rect dropRect = new Rect(this.LPDownBox[2].x, this.LPDownBox[2].y, 200f, 80f);
            GUI.Box(dropRect, "", this.pMenuSkin.GetStyle("downbox"));
            Rect allRect = new Rect(this.LPDownBox[2].x, this.LPDownBox[2].y + 30f, 200f, 20f);
            if (GUI.Button(allRect, TextManager.GetStr("All Characters"), this.pMenuSkin.GetStyle("itemsel")))
            {
                cnOption.graphicOption.SetShadowLevel(cnOption.ShadowDetail.AllCharacters);
                this.LPDownFlag[2] = false;
            }
            Rect ownRect = new Rect(this.LPDownBox[2].x, this.LPDownBox[2].y + 50f, 200f, 20f);
            if (GUI.Button(ownRect, TextManager.GetStr("Own Player Only"), this.pMenuSkin.GetStyle("itemsel")))
            {
                cnOption.graphicOption.SetShadowLevel(cnOption.ShadowDetail.PlayerOnly);
                this.LPDownFlag[2] = false;
            }
            GUI.Box(this.LPDownBox[2], cnOption.graphicOption.eShadowDetail.ToString(), this.pMenuSkin.GetStyle("pulldown"));
            if (!this.LPDownFlag[2])
            {
                this.bApply = false;
                SoundUtil.ButtonSound();
            }
        }
        if (this.LPDownFlag[3])
        {
            // The texture list opens upward, from 78 pixels above the button.
            Rect dropRect = new Rect(this.LPDownBox[3].x, this.LPDownBox[3].y - 78f, 200f, 100f);
            GUI.Box(dropRect, "", this.pMenuSkin.GetStyle("downbox"));
            Rect highRect = new Rect(this.LPDownBox[3].x, this.LPDownBox[3].y - 70f, 200f, 20f);
            if (GUI.Button(highRect, TextManager.GetStr("High"), this.pMenuSkin.GetStyle("itemsel")))
            {
                cnOption.graphicOption.SetTextureQuality(cnOption.TextureQuality.High);
                this.LPDownFlag[3] = false;
            }
            Rect mediumRect = new Rect(this.LPDownBox[3].x, this.LPDownBox[3].y - 50f, 200f, 20f);
            if (GUI.Button(mediumRect, TextManager.GetStr("Medium"), this.pMenuSkin.GetStyle("itemsel")))
            {
                cnOption.graphicOption.SetTextureQuality(cnOption.TextureQuality.Medium);
                this.LPDownFlag[3] = false;
            }
            Rect lowRect = new Rect(this.LPDownBox[3].x, this.LPDownBox[3].y - 30f, 200f, 20f);
            if (GUI.Button(lowRect, TextManager.GetStr("Low"), this.pMenuSkin.GetStyle("itemsel")))
            {
                cnOption.graphicOption.SetTextureQuality(cnOption.TextureQuality.Low);
                this.LPDownFlag[3] = false;
            }
            GUI.Box(this.LPDownBox[3], cnOption.graphicOption.eTextureQuality.ToString(), this.pMenuSkin.GetStyle("pulldown"));
            if (!this.LPDownFlag[3])
            {
                this.bApply = false;
                SoundUtil.ButtonSound();
            }
        }
    }

    /// <summary>
    /// Draws the request permissions and the blocked players list, and sends an unblock request for
    /// the picked player.
    /// </summary>
    private void OnSocial()
    {
        GUI.DrawTexture(this.SocialBox[0], this.SkyTex);
        GUI.Label(this.SocialBox[3], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.SocialBox[1], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.SocialBox[2], "", this.pMenuSkin.GetStyle("darkbox2_inter"));
        GUI.Label(this.SocialBox[4], "", this.pMenuSkin.GetStyle("darkbox"));
        GUI.Label(this.SocialBox[5], "", this.pMenuSkin.GetStyle("darkbox"));
        GUI.Label(this.SocialBox[6], "", this.pMenuSkin.GetStyle("darkbox"));
        GUI.Label(this.SocialBox[7], TextManager.GetStr("GROUP REQUESTS") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.SocialBox[8], TextManager.GetStr("BUDDY REQUESTS") + ":", this.pMenuSkin.GetStyle("smallfont"));
        GUI.Label(this.SocialBox[9], TextManager.GetStr("TRADE REQUESTS") + ":", this.pMenuSkin.GetStyle("smallfont"));
        // Yes (1) allows group requests.
        int choice = this.RadioButton(this.SocialRRadioBox[0], this.SocialRRadioBox[1], cnOption.socialOption.bGroup, TextManager.GetStr("Yes"), TextManager.GetStr("No"));
        if (choice != -1)
        {
            cnOption.socialOption.bGroup = (choice > 0);
        }
        choice = this.RadioButton(this.SocialRRadioBox[2], this.SocialRRadioBox[3], cnOption.socialOption.bBuddy, TextManager.GetStr("Yes"), TextManager.GetStr("No"));
        if (choice != -1)
        {
            cnOption.socialOption.bBuddy = (choice > 0);
        }
        choice = this.RadioButton(this.SocialRRadioBox[4], this.SocialRRadioBox[5], cnOption.socialOption.bTrade, TextManager.GetStr("Yes"), TextManager.GetStr("No"));
        if (choice != -1)
        {
            cnOption.socialOption.bTrade = (choice > 0);
        }
        GUI.Label(this.SocialBox[10], TextManager.GetStr("ALLOW REQUESTS"), this.pMenuSkin.GetStyle("titlefont"));
        if (GUI.Button(this.SocialBox[11], TextManager.GetStr("DEFAULT REQUESTS")))
        {
            cnOption.socialOption.Default();
            SoundUtil.ButtonSound();
        }
        GUI.DrawTexture(this.BlockBox[0], this.SkyTex);
        GUI.Label(this.BlockBox[1], "", this.pMenuSkin.GetStyle("darkbox2"));
        GUI.Label(this.BlockBox[2], TextManager.GetStr("BLOCKED PLAYERS"), this.pMenuSkin.GetStyle("titlefont"));
        GUI.Label(this.BlockBox[3], TextManager.GetStr("Select a name below to remove it from your Blocked Players list. Reminder: Unblocked players can send you requests and chat messages."), this.pMenuSkin.GetStyle("whitelabel"));
        GUI.Label(this.BlockBox[4], "", this.pMenuSkin.GetStyle("textfield"));
        Rect listRect = this.BlockBox[4];
        listRect.x += 5f;
        listRect.width -= 10f;
        listRect.y += 5f;
        listRect.height -= 10f;
        GUILayout.BeginArea(listRect);
        // The buddy manager is looked up every frame. The loop reads slots 0–49, so the manager
        // must exist and its list must hold at least 50 entries.
        cnBuddySystemManager buddyManager = UnityEngine.Object.FindObjectOfType(typeof(cnBuddySystemManager)) as cnBuddySystemManager;
        this.scrollpos2 = GUILayout.BeginScrollView(this.scrollpos2, new GUILayoutOption[]
        {
            GUILayout.Width(listRect.width),
            GUILayout.Height(listRect.height)
        });
        // Counts the blocked entries listed so far, which gives each entry its row number.
        int blockedCount = 0;
        for (int i = 0; i < 50; i++)
        {
            // The highlight is drawn only when the picked row lies fully inside the visible part
            // of the list. With row height 20 and iDraw 3 the row spans 60–80; at scroll 50 with a
            // 100-high view it is drawn, because 60 ≥ 50 and 80 ≤ 150.
            if (this.m_iBlockedIndex != -1 && buddyManager.m_sBuddyList[this.m_iBlockedIndex].iPCUID > 0L && (float)this.iDraw * this.fBuddyListHeight >= this.scrollpos2.y && (float)this.iDraw * this.fBuddyListHeight + this.fBuddyListHeight <= this.scrollpos2.y + listRect.height)
            {
                Rect selRect = new Rect(0f, (float)this.iDraw * this.fBuddyListHeight, listRect.width, this.fBuddyListHeight - 0.5f);
                GUI.DrawTexture(selRect, this.BlkSel);
                string selName = buddyManager.m_sBuddyList[this.m_iBlockedIndex].szFirstName + " " + buddyManager.m_sBuddyList[this.m_iBlockedIndex].szLastName;
                // Unless the name check flag is 1, the entry shows "Player" and its PCUID instead
                // of a name.
                if (buddyManager.m_sBuddyList[this.m_iBlockedIndex].iNameCheckFlag != 1)
                {
                    selName = TextManager.GetStr("Player") + " " + buddyManager.m_sBuddyList[this.m_iBlockedIndex].iPCUID;
                }
                GUI.color = Color.black;
                Rect selLabelRect = new Rect(0f, (float)this.iDraw * this.fBuddyListHeight - 3f, listRect.width, this.fBuddyListHeight - 0.5f);
                GUI.Label(selLabelRect, selName, "whitelabel");
                GUI.color = Color.white;
            }
            // Lists slots that hold a player (nonzero PCUID) and are marked blocked.
            if (buddyManager.m_sBuddyList[i].iPCUID != 0L && buddyManager.m_sBuddyList[i].bBlocked != 0)
            {
                string name = buddyManager.m_sBuddyList[i].szFirstName + " " + buddyManager.m_sBuddyList[i].szLastName;
                if (buddyManager.m_sBuddyList[i].iNameCheckFlag != 1)
                {
                    name = TextManager.GetStr("Player") + " " + buddyManager.m_sBuddyList[i].iPCUID;
                }
                GUI.color = Color.yellow;
                if (GUILayout.Button(name, "whitelabel", new GUILayoutOption[0]))
                {
                    // Keeps both the list slot, for the request, and the display row, for the
                    // highlight.
                    this.m_iBlockedIndex = i;
                    this.iDraw = blockedCount;
                }
                blockedCount++;
            }
        }
        GUILayout.EndScrollView();
        GUILayout.EndArea();
        GUI.color = Color.white;
        // The button is drawn regardless, but it acts only when a player is picked. The request
        // carries the player's PCUID and slot, and the pick is kept after sending.
        if (GUI.Button(this.BlockBox[5], TextManager.GetStr("UNIGNORE")) && this.m_iBlockedIndex != -1)
        {
            sP_CL2FE_REQ_REMOVE_BUDDY removeBuddy = default(sP_CL2FE_REQ_REMOVE_BUDDY);
            removeBuddy.iBuddyPCUID = buddyManager.m_sBuddyList[this.m_iBlockedIndex].iPCUID;
            removeBuddy.iBuddySlot = (sbyte)this.m_iBlockedIndex;
            // The slot comes from the 0–49 loop, so it fits in a signed byte and passes this test.
            if (removeBuddy.iBuddySlot >= 0)
            {
                cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_REMOVE_BUDDY)), 318767163, removeBuddy);
            }
            SoundUtil.ButtonSound();
        }
    }

    /// <summary>
    /// Layout-based graphics panel with its own pull-down flags and lists at fixed positions. Each
    /// list closes on a pick, which clears bApply.
    /// </summary>
    private void OnGraphic2()
    {
        bool changed = GUI.changed;
        GUI.changed = false;
        GUILayout.BeginVertical(new GUILayoutOption[0]);
        GUILayout.Box(TextManager.GetStr("Graphics"), GUI.skin.GetStyle("BigLabel"), new GUILayoutOption[0]);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Label(TextManager.GetStr("Resolution"), GUI.skin.GetStyle("BigFont14"), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        if (cnOption.graphicOption.bWindow)
        {
            if (GUILayout.Button(TextManager.GetStr("Browser mode"), new GUILayoutOption[]
            {
                GUILayout.Width(200f)
            }))
            {
                this.bSelectResolution = true;
                SoundUtil.ButtonSound();
            }
        }
        else if (GUILayout.Button(cnOption.graphicOption.iScreenWidth + "X" + cnOption.graphicOption.iScreenHeight, new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        }))
        {
            this.bSelectResolution = true;
            SoundUtil.ButtonSound();
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Label(TextManager.GetStr("Detail Level"), GUI.skin.GetStyle("BigFont14"), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        if (GUILayout.Button(cnOption.graphicOption.eDetailLevel.ToString(), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        }))
        {
            this.bSelectDetailSetting = true;
            SoundUtil.ButtonSound();
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(35f);
        GUILayout.Box(TextManager.GetStr("Advanced"), GUI.skin.GetStyle("BigLabel"), new GUILayoutOption[0]);
        Rect advancedRect = new Rect(0f, 150f, 960f, 370f);
        GUI.Box(advancedRect, "", GUI.skin.GetStyle("Window"));
        GUILayout.Space(25f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space(35f);
        GUILayout.BeginVertical(new GUILayoutOption[0]);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Label(TextManager.GetStr("Visibility"), GUI.skin.GetStyle("BigFont14"), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        GUILayout.Label(TextManager.GetStr("Near"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        cnOption.graphicOption.SetVisibility(GUILayout.HorizontalSlider(cnOption.graphicOption.fVisibility, 0f, 1f, new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        }));
        GUILayout.Label(TextManager.GetStr("Far"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Label(TextManager.GetStr("Particle Effect Density"), GUI.skin.GetStyle("BigFont14"), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        GUILayout.Label(TextManager.GetStr("low"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        cnOption.graphicOption.SetParticleEffectDensity(Mathf.RoundToInt(GUILayout.HorizontalSlider((float)cnOption.graphicOption.iParticleEffect, 0f, 3f, new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        })));
        GUILayout.Label(TextManager.GetStr("high"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        GUILayout.EndHorizontal();
        GUILayout.Space(25f);
        // Each setter is called every frame with the toggle's current value, not only when it
        // flips.
        cnOption.graphicOption.SetToonShading(this.GUILayoutToggle(cnOption.graphicOption.bToonShading, TextManager.GetStr("Toon Shading")));
        cnOption.graphicOption.SetGlow(this.GUILayoutToggle(cnOption.graphicOption.bGlow, TextManager.GetStr("Glow")));
        cnOption.graphicOption.SetAnisotropicFiltering(this.GUILayoutToggle(cnOption.graphicOption.bAnisotropicFiltering, TextManager.GetStr("Anisotropic Filtering")));
        cnOption.graphicOption.SetSoftVegetation(this.GUILayoutToggle(cnOption.graphicOption.bSoftVegetation, TextManager.GetStr("Soft vegetation")));
        cnOption.graphicOption.SetFade(this.GUILayoutToggle(cnOption.graphicOption.bFade, TextManager.GetStr("Object fading")));
        GUILayout.Space(25f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Label(TextManager.GetStr("Shadows"), GUI.skin.GetStyle("BigFont14"), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        if (GUILayout.Button(cnOption.graphicOption.eShadowDetail.ToString(), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        }))
        {
            this.bSelectShadowLevel = true;
            SoundUtil.ButtonSound();
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Label(TextManager.GetStr("Texture Quality"), GUI.skin.GetStyle("BigFont14"), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        if (GUILayout.Button(cnOption.graphicOption.eTextureQuality.ToString(), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        }))
        {
            this.bSelectTextureQuality = true;
            SoundUtil.ButtonSound();
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.Space(20f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space(500f);
        GUILayout.EndHorizontal();
        if (cnSystemMessageManager.IsSysPopUp())
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }
        if (this.bSelectResolution)
        {
            Resolution[] resolutions = Screen.resolutions;
            int extraRows = 1;
            // Same sizing rule as OnGraphic with an 80-pixel header. The Browser row sits one
            // empty row below the last resolution.
            Rect dropRect = new Rect(200f, 53f, 200f, (float)(80 + resolutions.Length * 20 + 20 * extraRows));
            GUI.Box(dropRect, "");
            int row = 0;
            for (int i = 0; i < resolutions.Length; i++)
            {
                Resolution resolution = resolutions[i];
                Rect itemRect = new Rect(200f, (float)(80 + row * 20), 200f, 20f);
                if (GUI.Button(itemRect, resolution.width + "X" + resolution.height))
                {
                    this.bSelectResolution = false;
                    cnOption.graphicOption.SetResolution(resolution, false);
                }
                row++;
            }
            Rect browserRect = new Rect(200f, (float)(80 + row * 20 + 20), 200f, 20f);
            if (GUI.Button(browserRect, TextManager.GetStr("Browser mode")))
            {
                this.bSelectResolution = false;
                Resolution browserResolution = default(Resolution);
                browserResolution.width = 1024;
                browserResolution.height = 768;
                cnOption.graphicOption.SetResolution(browserResolution, true);
            }
            if (!this.bSelectResolution)
            {
                this.bApply = false;
                SoundUtil.ButtonSound();
            }
        }
        if (this.bSelectDetailSetting)
        {
            Rect dropRect = new Rect(200f, 80f, 200f, 140f);
            GUI.Box(dropRect, "");
            Rect bestQualityRect = new Rect(200f, 100f, 200f, 20f);
            if (GUI.Button(bestQualityRect, TextManager.GetStr("BEST QUALITY")))
            {
                cnOption.graphicOption.SetDetailLevel(cnOption.DetailLevel.BestQuality);
                this.bSelectDetailSetting = false;
            }
            Rect goodQualityRect = new Rect(200f, 120f, 200f, 20f);
            if (GUI.Button(goodQualityRect, TextManager.GetStr("GOOD QUALITY")))
            {
                cnOption.graphicOption.SetDetailLevel(cnOption.DetailLevel.GoodQuality);
                this.bSelectDetailSetting = false;
            }
            Rect balancedRect = new Rect(200f, 140f, 200f, 20f);
            if (GUI.Button(balancedRect, TextManager.GetStr("BALANCED")))
            {
                cnOption.graphicOption.SetDetailLevel(cnOption.DetailLevel.Balanced);
                this.bSelectDetailSetting = false;
            }
            Rect goodPerformanceRect = new Rect(200f, 160f, 200f, 20f);
            if (GUI.Button(goodPerformanceRect, TextManager.GetStr("GOOD Performance")))
            {
                cnOption.graphicOption.SetDetailLevel(cnOption.DetailLevel.GoodPerformance);
                this.bSelectDetailSetting = false;
            }
            Rect bestPerformanceRect = new Rect(200f, 180f, 200f, 20f);
            if (GUI.Button(bestPerformanceRect, TextManager.GetStr("BEST Performance")))
            {
                cnOption.graphicOption.SetDetailLevel(cnOption.DetailLevel.BestPerformance);
                this.bSelectDetailSetting = false;
            }
            if (!this.bSelectDetailSetting)
            {
                this.bApply = false;
                SoundUtil.ButtonSound();
            }
        }
        if (this.bSelectShadowLevel)
        {
            Rect dropRect = new Rect(240f, 355f, 200f, 80f);
            GUI.Box(dropRect, "");
            Rect allRect = new Rect(240f, 375f, 200f, 20f);
            if (GUI.Button(allRect, TextManager.GetStr("All Characters")))
            {
                cnOption.graphicOption.SetShadowLevel(cnOption.ShadowDetail.AllCharacters);
                this.bSelectShadowLevel = false;
            }
            Rect ownRect = new Rect(240f, 395f, 200f, 20f);
            if (GUI.Button(ownRect, TextManager.GetStr("Own Player Only")))
            {
                cnOption.graphicOption.SetShadowLevel(cnOption.ShadowDetail.PlayerOnly);
                this.bSelectShadowLevel = false;
            }
            if (!this.bSelectShadowLevel)
            {
                this.bApply = false;
                SoundUtil.ButtonSound();
            }
        }
        if (this.bSelectTextureQuality)
        {
            Rect dropRect = new Rect(240f, 380f, 200f, 100f);
            GUI.Box(dropRect, "");
            Rect highRect = new Rect(240f, 400f, 200f, 20f);
            if (GUI.Button(highRect, TextManager.GetStr("High")))
            {
                cnOption.graphicOption.SetTextureQuality(cnOption.TextureQuality.High);
                this.bSelectTextureQuality = false;
            }
            Rect mediumRect = new Rect(240f, 420f, 200f, 20f);
            if (GUI.Button(mediumRect, TextManager.GetStr("Medium")))
            {
                cnOption.graphicOption.SetTextureQuality(cnOption.TextureQuality.Medium);
                this.bSelectTextureQuality = false;
            }
            Rect lowRect = new Rect(240f, 440f, 200f, 20f);
            if (GUI.Button(lowRect, TextManager.GetStr("Low")))
            {
                cnOption.graphicOption.SetTextureQuality(cnOption.TextureQuality.Low);
                this.bSelectTextureQuality = false;
            }
            if (!this.bSelectTextureQuality)
            {
                this.bApply = false;
                SoundUtil.ButtonSound();
            }
        }
    }

    /// <summary>
    /// Layout-based sound panel with a toggle and a slider per channel. Changes made here are saved
    /// and applied to sound at once.
    /// </summary>
    private void OnSound()
    {
        GUILayout.Box("Sound", GUI.skin.GetStyle("BigLabel"), new GUILayoutOption[0]);
        // The earlier GUI.changed is saved and cleared so this panel can tell whether its own
        // controls changed.
        bool changed = GUI.changed;
        GUI.changed = false;
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        cnOption.soundOption.bMasterVolume = this.GUILayoutToggle(cnOption.soundOption.bMasterVolume, TextManager.GetStr("Master Volume"), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        GUILayout.Label(TextManager.GetStr("Low"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        cnOption.soundOption.fMasterVolume = GUILayout.HorizontalSlider(cnOption.soundOption.fMasterVolume, 0f, 1f, new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        GUILayout.Label(TextManager.GetStr("High"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        cnOption.soundOption.bSFXVolume = this.GUILayoutToggle(cnOption.soundOption.bSFXVolume, TextManager.GetStr("SFX Volume"), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        GUILayout.Label(TextManager.GetStr("Low"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        cnOption.soundOption.fSFXVolume = GUILayout.HorizontalSlider(cnOption.soundOption.fSFXVolume, 0f, 1f, new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        GUILayout.Label(TextManager.GetStr("High"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        cnOption.soundOption.bVOVolume = this.GUILayoutToggle(cnOption.soundOption.bVOVolume, TextManager.GetStr("Voice Volume"), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        GUILayout.Label(TextManager.GetStr("Low"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        cnOption.soundOption.fVOVolume = GUILayout.HorizontalSlider(cnOption.soundOption.fVOVolume, 0f, 1f, new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        GUILayout.Label(TextManager.GetStr("High"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        cnOption.soundOption.bAmbientVolume = this.GUILayoutToggle(cnOption.soundOption.bAmbientVolume, TextManager.GetStr("Ambient Volume"), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        GUILayout.Label(TextManager.GetStr("Low"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        cnOption.soundOption.fAmbientVolume = GUILayout.HorizontalSlider(cnOption.soundOption.fAmbientVolume, 0f, 1f, new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        GUILayout.Label(TextManager.GetStr("High"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        cnOption.soundOption.bMusicVolume = this.GUILayoutToggle(cnOption.soundOption.bMusicVolume, TextManager.GetStr("Music Volume"), new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        GUILayout.Label(TextManager.GetStr("Low"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        cnOption.soundOption.fMusicVolume = GUILayout.HorizontalSlider(cnOption.soundOption.fMusicVolume, 0f, 1f, new GUILayoutOption[]
        {
            GUILayout.Width(200f)
        });
        GUILayout.Label(TextManager.GetStr("High"), new GUILayoutOption[]
        {
            GUILayout.Width(30f)
        });
        GUILayout.EndHorizontal();
        // If nothing here changed, the earlier flag is restored, so changes made before this panel
        // still count.
        if (GUI.changed)
        {
            cnOption.soundOption.Save();
            cnOption.soundOption.Apply();
        }
        else
        {
            GUI.changed = changed;
        }
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space(500f);
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Draws one action row with a toggle for each binding slot: primary (config 0), alternate (1)
    /// and gamepad (2). A toggle appears pressed only while that slot of this action is being
    /// captured. Turning one on arms a capture and sets the prompt text. While a slot is armed its
    /// toggle returns true each frame and simply re-arms the same values.
    /// </summary>
    private void DrawInputLine(string sName, ConfigurableInput.Key key)
    {
        GUILayout.Space(5f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space(10f);
        GUILayout.Label(sName, GUI.skin.GetStyle("smallfont"), new GUILayoutOption[]
        {
            GUILayout.Width(150f),
            GUILayout.Height(20f)
        });
        GUILayout.Space(20f);
        if (GUILayout.Toggle(this.config == 0 && this.selection == key, "" + ConfigurableInput.GetKeyName(key), GUI.skin.GetStyle("keybutton"), new GUILayoutOption[]
        {
            GUILayout.Width(180f)
        }))
        {
            this.config = 0;
            this.selection = key;
            this.KeyMapTmp = this.KeyMapStr + " " + sName;
        }
        GUILayout.Space(40f);
        if (GUILayout.Toggle(this.config == 1 && this.selection == key, "" + ConfigurableInput.GetAltKeyName(key), GUI.skin.GetStyle("keybutton"), new GUILayoutOption[]
        {
            GUILayout.Width(180f)
        }))
        {
            this.config = 1;
            this.selection = key;
            this.KeyMapTmp = this.KeyMapStr + " " + sName;
        }
        GUILayout.Space(40f);
        if (GUILayout.Toggle(this.config == 2 && this.selection == key, "" + ConfigurableInput.GetPadKeyName(key), GUI.skin.GetStyle("keybutton"), new GUILayoutOption[]
        {
            GUILayout.Width(180f)
        }))
        {
            this.config = 2;
            this.selection = key;
            this.KeyMapTmp = this.KeyMapStr + " " + sName;
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Polls an armed capture each frame. It also scrolls the key list when idle and handles the
    /// cancel and option keys.
    /// </summary>
    private void Update()
    {
        if (this.config != -1)
        {
            if (this.config == 0)
            {
                // RemapKey returns true once a new key is bound, which ends the capture. If it
                // reports a key already in use through bSameKey instead, the flag is cleared, the
                // capture ends and system message 224 is shown.
                if (ConfigurableInput.RemapKey(this.selection))
                {
                    this.selection = ConfigurableInput.Key.NOCOMMAND;
                    this.config = -1;
                }
                else if (ConfigurableInput.bSameKey)
                {
                    ConfigurableInput.bSameKey = false;
                    this.config = -1;
                    this.selection = ConfigurableInput.Key.NOCOMMAND;
                    cnSystemMessageManager.SendSystemMessageBox(null, 224, "", "", null);
                }
            }
            else if (this.config == 1)
            {
                if (ConfigurableInput.RemapAltKey(this.selection))
                {
                    this.selection = ConfigurableInput.Key.NOCOMMAND;
                    this.config = -1;
                }
                else if (ConfigurableInput.bSameKey)
                {
                    ConfigurableInput.bSameKey = false;
                    this.config = -1;
                    this.selection = ConfigurableInput.Key.NOCOMMAND;
                    cnSystemMessageManager.SendSystemMessageBox(null, 224, "", "", null);
                }
            }
            else if (this.config == 2)
            {
                if (ConfigurableInput.RemapPadKey(this.selection))
                {
                    this.selection = ConfigurableInput.Key.NOCOMMAND;
                    this.config = -1;
                }
                else if (ConfigurableInput.bSameKey)
                {
                    ConfigurableInput.bSameKey = false;
                    this.config = -1;
                    this.selection = ConfigurableInput.Key.NOCOMMAND;
                    cnSystemMessageManager.SendSystemMessageBox(null, 224, "", "", null);
                }
            }
            // Abandons a capture 8 seconds after changeTime. With changeTime 100.0 it ends on the
            // first frame after 108.0.
            if (this.changeTime + 8f < Time.time)
            {
                this.selection = ConfigurableInput.Key.NOCOMMAND;
                this.config = -1;
            }
        }
        else
        {
            // When idle, the prompt is cleared and the JUMP axis scrolls the key list by up to 75
            // pixels per frame. A positive axis scrolls up.
            this.KeyMapTmp = "";
            this.scrollPos.y = this.scrollPos.y - Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.JUMP), -1f, 1f) * 75f;
        }
        // Both keys are ignored while a system popup is up. If both are pressed in the same frame,
        // the CANCEL path is taken.
        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL) || ConfigurableInput.GetKeyDown(ConfigurableInput.Key.INGAMEOPTION))
        {
            if (!cnSystemMessageManager.IsSysPopUp())
            {
                if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL))
                {
                    // For CANCEL, the MainFrame manager is asked first, and the screen closes only
                    // if the event comes back with iReturn 1.
                    cnEvent confirmEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
                    cnEvent.SendEvent(confirmEvent);
                    if (confirmEvent.iReturn == 1)
                    {
                        this.OnCancel();
                    }
                }
                else
                {
                    this.OnCancel();
                }
            }
        }
    }
}
