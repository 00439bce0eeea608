/*
 * Draws the in-game help guide with Unity's immediate-mode GUI and forwards every click to the
 * cnHelpMode on the same object. cnHelpMode fills the title arrays, the scroll heights and
 * arrHelpPageElement; this class only lays them out each GUI pass. The layout is a centred panel
 * with a scrolling list of topics, up to three columns of subtopic buttons and a scrolling content
 * area. The background textures are loaded lazily during drawing and dropped again by FreeAssets.
 */
using UnityEngine;
using System.Collections;

public class cnGuiHelp: MonoBehaviour
{
    //textures for new help screen
    private Texture texBG = null;
    private Texture texSmallBG = null;

    public GUISkin skinCurSkin;
    /// <summary>
    /// Height of the topic scroll view's content. cnHelpMode sets it to entry count times button
    /// height plus 100.
    /// </summary>
    public int iBigTitleHeight = 0;
    public int iNumBigTitle = 0;

    /// <summary>
    /// Content height for the page scroll view. cnHelpMode builds it as the sum of element heights
    /// plus 25 per element, matching the spacing DoHelpPage uses.
    /// </summary>
    public int iScrollHeight = 0;

    /// <summary>
    /// Slot 0 is never drawn, and cnHelpMode never fills it.
    /// </summary>
    public string[] arrBigTitile;
    public string[] arrSmallTitle;
    public Rect rectBigTitleButton;
    public Rect rectSmallTitleButton;
    public Rect rectContent;

    public Vector2 scrollpos = Vector2.zero;
    public Vector2 scrollpos2 = Vector2.zero;

    public cnHelpMode helpMode;

    /// <summary>
    /// Holds sHelpPageElement values. cnHelpMode clears and refills it whenever a subtopic is
    /// selected.
    /// </summary>
    public  ArrayList arrHelpPageElement = new ArrayList();
    void Awake()
    {
        helpMode = GetComponent(typeof(cnHelpMode)) as cnHelpMode;
    }

    // Update is called once per frame
    void Update()
    {


    }

    public void OnHelpGUI()
    {
        // Wheel input is applied before drawing, so the page scroll view uses the updated position
        // in this same pass.
        Scroll();
        GUI.depth = 6;
        GUI.skin = skinCurSkin;

        //draw bg image
        if(texBG)
        {
            // The 1920x1440 image is centred. On a 1920x1080 screen it is placed at (0, -180), so
            // its top and bottom are cropped.
            Rect recRBGLoc = new Rect((Screen.width - 1920) / 2, (Screen.height - 1440) / 2, 1920, 1440);
            //maintain 4:3 ratio independent of the screen resolution
            GUI.DrawTexture(recRBGLoc, texBG, ScaleMode.StretchToFill);

        } else
        {
            // The background is only loaded on this pass, so it first appears on the next GUI
            // pass.
            texBG = AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture;

        }

        if (texSmallBG == null)
        {
            texSmallBG = AssetLoader.Load("UIAssets/UI_backgrounds/HelpSmallBG.png", typeof(Texture)) as Texture;

        }
        DoHelpPage();
    }

    /// <summary>
    /// Dropping the references lets the collector reclaim the textures. The null checks in
    /// OnHelpGUI then reload them on demand.
    /// </summary>
    public void FreeAssets()
    {
        if (texBG != null)
        {
            texBG = null;
        }

        if (texSmallBG != null)
        {
            texSmallBG = null;
        }

        JalvelorLoader.GabageCollect();
        Logger.Log("cnGuiHelp Garbage Collect");

	}

    private void DoHelpPage()
    {
        //init
        Rect rectBGLoc = new Rect((Screen.width - 1036) / 2, (Screen.height - 654) / 2, 1036, 654);
        GUI.BeginGroup(rectBGLoc);
        //bg
        Rect rectSmallBGLoc = new Rect(0, 0, 1036, 654);
        GUI.DrawTexture(rectSmallBGLoc, texSmallBG);
        //title text
        Rect rectTitle = new Rect(18, 15, 150, 20);
        GUI.Label(rectTitle, TextManager.GetStr("GAME GUIDE"));
        //choose a topic text
        Rect rectText = new Rect(8, 52, 90, 10);
        GUI.Label(rectText, TextManager.GetStr("CHOOSE A TOPIC") + ":", "SmallJeffFont");

        //big Title  buttons
        this.scrollpos = GUI.BeginScrollView(new Rect(13, 70, 158, 321), this.scrollpos, new Rect(10, 70, 142, (float)iBigTitleHeight));

        //first one is not title but subject. means that data allocated index 1
        Rect rectButton;
        // Starting at 1 skips the subject entry in slot 0, so button i sits (i - 1) slots down.
        // With a button height of 30, i = 3 lands at rectBigTitleButton.y + 70.
        for (int i = 1; i < iNumBigTitle; i++)
        {
            rectButton = new Rect(rectBigTitleButton.x, rectBigTitleButton.y + (i - 1) * (rectBigTitleButton.height + 5),
                                  rectBigTitleButton.width, rectBigTitleButton.height);
            if (GUI.Button(rectButton, arrBigTitile[i], "HelpButton"))
            {
                helpMode.BigTitleSelected(i);

            }

        }
        GUI.EndScrollView();

        //selected big title
        Rect rectBigTitle = new Rect(195, 48, 250, 20);
        // This needs helpMode to be set (by Awake or by cnHelpMode's init) and its selected index
        // to fall within arrBigTitile.
        GUI.Label(rectBigTitle, arrBigTitile[helpMode.iSelectedBigTitle], "BigChaletBookFont");

        //small Title buttons
        for (int i = 0; i < arrSmallTitle.Length; i++)
        {
            // Subtopics fill columns of five. Items 0-4 go in the first column, 5-9 are offset by
            // width + 10, and 10 onward by 2*width + 20. With width 150 and height 30, i = 7 sits
            // at x + 160, y + 70.
            if (i < 5)
            {
                Rect rectButton2 = new Rect(this.rectSmallTitleButton.x, this.rectSmallTitleButton.y + (rectSmallTitleButton.height + 5) * i,
                                            rectSmallTitleButton.width, rectSmallTitleButton.height);
                if (GUI.Button(rectButton2, arrSmallTitle[i], "HelpButton"))
                {
                    helpMode.SmallTitleSelected(i);

                }
            } else if (i < 10)
            {
                //---------------------------
                Rect rectButton3 = new Rect(this.rectSmallTitleButton.x + this.rectSmallTitleButton.width 
                                            + 10, this.rectSmallTitleButton.y + (rectSmallTitleButton.height + 5) * (i - 5),
                                            rectSmallTitleButton.width, rectSmallTitleButton.height);
                if (GUI.Button(rectButton3, arrSmallTitle[i], "HelpButton"))
                {
                    helpMode.SmallTitleSelected(i);

                }
            } else {

                //---------------------------
                Rect rectButton4 = new Rect(this.rectSmallTitleButton.x + this.rectSmallTitleButton.width 
                                            + 20 + rectSmallTitleButton.width, this.rectSmallTitleButton.y + (rectSmallTitleButton.height + 5) * (i - 10),
                                            rectSmallTitleButton.width, rectSmallTitleButton.height);
                if (GUI.Button(rectButton4, arrSmallTitle[i], "HelpButton"))
                {
                    helpMode.SmallTitleSelected(i);

                }

            }
        }
        //content box
        scrollpos2 = GUI.BeginScrollView(new Rect(199, 200, 810, 380), scrollpos2, new Rect(199, 200, 790, iScrollHeight));
        // This local copy tracks the running y. Each element advances it by its own height plus
        // 25, which is the same 25 that cnHelpMode adds to iScrollHeight.
        Rect rectContent = this.rectContent;
        for (int i = 0; i < arrHelpPageElement.Count; i++)
        {
            sHelpPageElement element = (sHelpPageElement)arrHelpPageElement[i];
            //title
            if (element.iType == 3)
            {

                // A type 3 title resets to the configured rectangle, so its y goes back to the
                // starting position rather than continuing below earlier elements.
                rectContent = this.rectContent;
                GUI.Label(rectContent, element.strDescOrFilename, element.strStylename);
                rectContent.y += rectContent.height + 25;
                //title2
            } else if (element.iType == 4)
            {

                rectContent.x = this.rectContent.x;
                rectContent.width = this.rectContent.width;
                rectContent.height = 20;
                GUI.Label(rectContent, element.strDescOrFilename, element.strStylename);
                rectContent.y += rectContent.height + 25;
                //text
            } else if (element.iType == 1)
            {
                rectContent.x = this.rectContent.x;
                rectContent.width = this.rectContent.width;
                // This height was computed by cnHelpMode with GUIStyle.CalcHeight at a width of
                // 795, so wrapped text gets enough room.
                rectContent.height = (float)element.iUIHeight;
                GUI.Label(rectContent, element.strDescOrFilename, element.strStylename);
                rectContent.y += rectContent.height + 25;
                //screen shot
            } else if (element.iType == 2)
            {

                // Screenshots are always 350x262 at x = 420. cnHelpMode adds 262 to the scroll
                // height for each one.
                rectContent.x = 420;
                rectContent.width = 350;
                rectContent.height = 262;
                GUI.Box(rectContent, element.texScreenShot);
                rectContent.y += rectContent.height + 25;
            }
        }
        GUI.EndScrollView();
        
        //exit button
        Rect rectExitButton = new Rect(980, 12, 30, 30);
        // The close button sends the same CANCEL key that cnHelpMode.UpdateHelp sends when the
        // cancel key is pressed.
        if (GUI.Button(rectExitButton, "", "ExitButton"))
        {
            helpMode.EndMode(ConfigurableInput.Key.CANCEL);
        }

        Rect rectPrevButton = new Rect(192, 607, 187, 27);
        if (GUI.Button(rectPrevButton, "< " + TextManager.GetStr("PREVIOUS SECTION")))
        {
            helpMode.PrevSection();

        }

        Rect rectNextButton = new Rect(815, 607, 187, 27);
        if (GUI.Button(rectNextButton, TextManager.GetStr("NEXT SECTION") + " >"))
        {
            helpMode.NextSection();
        }
        GUI.EndGroup();
    }

    private void Scroll()
    {
        // The wheel axis is clamped to [-1, 1] and scaled by 75, so a reading of 1 moves the page
        // 75 pixels toward the top. Subtracting makes a positive reading scroll up.
        float zoom = Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseScrollWheel), -1, 1) * 75f;
        scrollpos2.y -= zoom;

    }


}
