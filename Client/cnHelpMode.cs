using System;
using UnityEngine;



//helper mode.
//Two stages. First collect information from game managers. (big titles and small titles)
//Big titles will bring small titles. Small titles will bring data from StringTableScript
//into UI Event. UIEvent will be received back from UI class.
//Use UIEvent.ElementEvent() to return msg and bring data to game. Be cafeful that elementEvent() will 
//trigger recursively.

//helpmode
public class cnHelpMode: MonoBehaviour
{
    /// <summary>
    /// Starts at 1 because big title 0 is the subject entry, not a selectable topic.
    /// </summary>
    public int iSelectedBigTitle = 1;
    public int iSelectedSmallTitle = 0;
    public int iSmallTitleMax = 0;
    public int iBigTitleMax = 0;

    public cnGuiHelp guiHelp = null;


    /// <summary>
    /// InitMode, InitMode2 and InitMode3 look up guiHelp again themselves, so they work even if
    /// they run before Start.
    /// </summary>
    void Start()
    {
        guiHelp = GetComponent(typeof(cnGuiHelp)) as cnGuiHelp;
    }


    // Update is called once per frame
    public void UpdateHelp()
    {
        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL)
            || ConfigurableInput.GetKeyDown(ConfigurableInput.Key.Pause_Game))
        {

            if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.Pause_Game))
            {
                EndMode(ConfigurableInput.Key.Pause_Game);
            }
            else
            {
                EndMode(ConfigurableInput.Key.CANCEL);
            }
        }
    }

    public void OnHelpGUI()
    {
        if (guiHelp)
        {
            guiHelp.OnHelpGUI();
        }
    }


    public void ReceivePacket(cnEvent myevent)
    {
    }

    public delegate void ManagerFunc(cnEvent myevent);

    /// <summary>
    /// Handlers are indexed by FuncType; ReceiveEvent dispatches through this array. No entries are
    /// assigned here, so an unfilled slot is null when invoked.
    /// </summary>
    private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    public enum FuncType
    {
        InitMode,
        InitMode2,
        ReceivePacket,
        ReceiveEvent,
        Max
    };

    /// <summary>
    /// ElementFuncNumber must be below FuncType.Max, or the array index throws.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)
    {
        arrayCallFunc[myevent.ElementFuncNumber](myevent);

    }

    /// <summary>
    /// Opens the guide from a big-title index and a small-title index, both relative to that topic,
    /// read from myevent[0] and myevent[1].
    /// </summary>
    public void InitMode(cnEvent myevent)
    {

        guiHelp = GetComponent(typeof(cnGuiHelp)) as cnGuiHelp;
        guiHelp.helpMode = GetComponent(typeof(cnHelpMode)) as cnHelpMode;

        //get big title number
        cnEvent helpTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        cnEvent.SendEvent(helpTableEvent, 33);
        HelpTableScript helpTable = (HelpTableScript)helpTableEvent[0];
        if (helpTable == null)
        {
        }

        //allocate array
        guiHelp.iBigTitleHeight = helpTable.m_pHelpData.Length * (int)guiHelp.rectBigTitleButton.height + 100;//setting for scrolling
        guiHelp.iNumBigTitle = helpTable.m_pHelpData.Length;
        guiHelp.arrBigTitile = new string[guiHelp.iNumBigTitle];

        //init event
        helpTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
        // Skips index 0, which is the subject entry; arrBigTitile[0] stays null.
        for (int i = 1; i < guiHelp.iNumBigTitle; i++)
        {
            // The event is reused on every pass, so all three arguments are rewritten before each
            // send because the reply overwrites slot 0.
            helpTableEvent[0] = 33;//help
            helpTableEvent[1] = 4;//get string
            helpTableEvent[2] = helpTable.m_pHelpData[i].m_iTitleStartString;//request where the title start to make list at big game title button
            cnEvent.SendEvent(helpTableEvent);

            //return val event now store String
            StringTableElement strEle = (StringTableElement)helpTableEvent[0];
            //eventOut is the out args of InitEvent() from UIEvent.ElementEvent. corrently at least first.
            //convert to and store
            guiHelp.arrBigTitile[i] = "  " + strEle.m_strName;

        }

        iSelectedBigTitle = (int)myevent[0];
        iSelectedSmallTitle = (int)myevent[1];
        iBigTitleMax = guiHelp.iNumBigTitle;


        // BigTitleSelected must run first, because it fills arrSmallTitle and iSmallTitleMax, and
        // SmallTitleSelected reads iSelectedBigTitle.
        BigTitleSelected(iSelectedBigTitle);
        SmallTitleSelected(iSelectedSmallTitle);


        helpTableEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);
        cnEvent.SendEvent(helpTableEvent);
        int eventOutInt = (int)helpTableEvent[0];
        // Only when the query returns 6 are the two music events sent, both tagged with 6 and the
        // second also with false.
        if (eventOutInt == 6)
        {
            //music!
            helpTableEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 1);
            helpTableEvent[0] = 6;
            cnEvent.SendEvent(helpTableEvent);

            helpTableEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 23);
            helpTableEvent[0] = 6;
            helpTableEvent[1] = false;
            cnEvent.SendEvent(helpTableEvent);
        }

    }

    /// <summary>
    /// Same as InitMode, except myevent[1] is an absolute string index. It is turned into an offset
    /// from the topic's first title index. With a start of 40 and an index of 43 that is sub-topic
    /// 3.
    /// </summary>
    public void InitMode2(cnEvent myevent)
    {

        guiHelp = GetComponent(typeof(cnGuiHelp)) as cnGuiHelp;
        guiHelp.helpMode = GetComponent(typeof(cnHelpMode)) as cnHelpMode;

        //get big title number
        cnEvent helpTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        cnEvent.SendEvent(helpTableEvent, 33);
        HelpTableScript helpTable = (HelpTableScript)helpTableEvent[0];
        if (helpTable == null)
        {
        }

        //allocate array
        guiHelp.iBigTitleHeight = helpTable.m_pHelpData.Length * (int)guiHelp.rectBigTitleButton.height + 100;//setting for scrolling
        guiHelp.iNumBigTitle = helpTable.m_pHelpData.Length;
        guiHelp.arrBigTitile = new string[guiHelp.iNumBigTitle];

        //init event
        helpTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
        for (int i = 1; i < guiHelp.iNumBigTitle; i++)
        {
            helpTableEvent[0] = 33;//help
            helpTableEvent[1] = 4;//get string
            helpTableEvent[2] = helpTable.m_pHelpData[i].m_iTitleStartString;//request where the title start to make list at big game title button
            cnEvent.SendEvent(helpTableEvent);

            //return val event now store String
            StringTableElement strEle = (StringTableElement)helpTableEvent[0];
            //eventOut is the out args of InitEvent() from UIEvent.ElementEvent. corrently at least first.
            //convert to and store
            guiHelp.arrBigTitile[i] = "  " + strEle.m_strName;

        }

        iSelectedBigTitle = (int)myevent[0];
        int titleIndex = (int)myevent[1];
        iSelectedSmallTitle = titleIndex - helpTable.m_pHelpData[iSelectedBigTitle].m_iTitleStartString;
        iBigTitleMax = guiHelp.iNumBigTitle;


        BigTitleSelected(iSelectedBigTitle);
        SmallTitleSelected(iSelectedSmallTitle);


        helpTableEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);
        cnEvent.SendEvent(helpTableEvent);
        int eventOutInt = (int)helpTableEvent[0];
        if (eventOutInt == 6)
        {
            //music!
            helpTableEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 1);
            helpTableEvent[0] = 6;
            cnEvent.SendEvent(helpTableEvent);

            helpTableEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 23);
            helpTableEvent[0] = 6;
            helpTableEvent[1] = false;
            cnEvent.SendEvent(helpTableEvent);
        }

    }

    /// <summary>
    /// Opens the guide from a first-use table entry, whose m_iHelpMain and m_iHelpSub give the
    /// topic and absolute title index.
    /// </summary>
    public void InitMode3(cnEvent myevent)
    {
        guiHelp = GetComponent(typeof(cnGuiHelp)) as cnGuiHelp;
        guiHelp.helpMode = GetComponent(typeof(cnHelpMode)) as cnHelpMode;

        //get first use entry
        cnEvent helpTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
        helpTableEvent[0] = 31;
        helpTableEvent[1] = 0;
        helpTableEvent[2] = (int)myevent[0];

        cnEvent.SendEvent(helpTableEvent);
        FirstUseTableElement firstUseEle = (FirstUseTableElement)helpTableEvent[0];
        //big title
        iSelectedBigTitle = firstUseEle.m_iHelpMain;
        int titleIndex = firstUseEle.m_iHelpSub;

        // The first-use element is read out before the event is cleared and replaced.
        helpTableEvent.Clear();

        helpTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        cnEvent.SendEvent(helpTableEvent, 33);
        HelpTableScript helpTable = (HelpTableScript)helpTableEvent[0];
        if (helpTable == null)
        {
        }

        //allocate array
        guiHelp.iBigTitleHeight = helpTable.m_pHelpData.Length * (int)guiHelp.rectBigTitleButton.height + 100;//setting for scrolling
        guiHelp.iNumBigTitle = helpTable.m_pHelpData.Length;
        guiHelp.arrBigTitile = new string[guiHelp.iNumBigTitle];

        //init event
        helpTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
        for (int i = 1; i < guiHelp.iNumBigTitle; i++)
        {
            helpTableEvent[0] = 33;//help
            helpTableEvent[1] = 4;//get string
            helpTableEvent[2] = helpTable.m_pHelpData[i].m_iTitleStartString;//request where the title start to make list at big game title button
            cnEvent.SendEvent(helpTableEvent);

            //return val event now store String
            StringTableElement strEle = (StringTableElement)helpTableEvent[0];
            //eventOut is the out args of InitEvent() from UIEvent.ElementEvent. corrently at least first.
            //convert to and store
            guiHelp.arrBigTitile[i] = "  " + strEle.m_strName;

        }

        // Converts the absolute title index to an offset within the topic, as in InitMode2.
        iSelectedSmallTitle = titleIndex - helpTable.m_pHelpData[iSelectedBigTitle].m_iTitleStartString;
        iBigTitleMax = guiHelp.iNumBigTitle;

        BigTitleSelected(iSelectedBigTitle);
        SmallTitleSelected(iSelectedSmallTitle);


        helpTableEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);
        cnEvent.SendEvent(helpTableEvent);
        int eventOutInt = (int)helpTableEvent[0];
        if (eventOutInt == 6)
        {
            //music!
            helpTableEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 1);
            helpTableEvent[0] = 6;
            cnEvent.SendEvent(helpTableEvent);

            helpTableEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 23);
            helpTableEvent[0] = 6;
            helpTableEvent[1] = false;
            cnEvent.SendEvent(helpTableEvent);
        }
    }

    //end
    public void EndMode(ConfigurableInput.Key keyVal)
    {
        //second stage of new UI
        cnEvent helpTableEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.DISABLE_HELP_GUIDE);
        // The key is passed along so the receiver can tell Escape from pause.
        cnEvent.SendEvent(helpTableEvent, (int)keyVal);
    }

    //selected title changed
    public void BigTitleSelected(int iBigTitle)
    {
        cnEvent helpTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
        helpTableEvent[0] = 33;//help
        helpTableEvent[1] = 0;//get HelpTableElement by requesting big title
        helpTableEvent[2] = iBigTitle;//request where the title start to make list at big game title button

        cnEvent.SendEvent(helpTableEvent);

        HelpTableElement helpTableEle = (HelpTableElement)(helpTableEvent[0]);
        // Sub-topic count is inclusive of both ends. A topic spanning string indices 40 to 44 has
        // 5 sub-topics.
        int iOldSmallTitleMax = helpTableEle.m_iSubEndString - helpTableEle.m_iTitleStartString + 1;
        //when title end is not equal to small ui box size
        guiHelp.arrSmallTitle = new string[iOldSmallTitleMax];
        iSmallTitleMax = iOldSmallTitleMax;
        iSelectedBigTitle = iBigTitle;
        
        //need to clear because scroll position is same on even though other texts.
        guiHelp.scrollpos = Vector2.zero;

        for (int i = 0; i < iOldSmallTitleMax; i++)
        {

            helpTableEvent[0] = 33;//help
            helpTableEvent[1] = 4;//get string
            helpTableEvent[2] = helpTableEle.m_iTitleStartString + i;//request where the title start to make list at big game title button
            cnEvent.SendEvent(helpTableEvent);

            //return val event now store String
            StringTableElement strEle = (StringTableElement)helpTableEvent[0];
            //eventOut is the out args of InitEvent() from UIEvent.ElementEvent. corrently at least first.
            //convert to and store
            guiHelp.arrSmallTitle[i] = "  " + strEle.m_strComment;
        }

    }

    //when small title is selected
    public void SmallTitleSelected(int iSmallTitle)
    {
        // Set before the lookup because the page index below is built from it.
        iSelectedSmallTitle = iSmallTitle;

        //get what small title button is pointing
        cnEvent helpTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
        helpTableEvent[0] = 33;//help
        helpTableEvent[1] = 0;//get HelpTableElement by requesting big title
        helpTableEvent[2] = iSelectedBigTitle;//request where the title start to make list at big game title button

        cnEvent.SendEvent(helpTableEvent);
        HelpTableElement helpTableEle = (HelpTableElement)(helpTableEvent[0]);

        //second request with
        helpTableEvent[0] = 33;//help
        helpTableEvent[1] = 1;//get HelpPageTableElement by titleIndex
        // The page index is the topic's first title index plus the sub-topic offset. It must fall
        // inside the topic's range, or the lookup goes past it.
        helpTableEvent[2] = helpTableEle.m_iTitleStartString + iSelectedSmallTitle;
        cnEvent.SendEvent(helpTableEvent);
        HelpPageTableElement helpPageTableEle = (HelpPageTableElement)helpTableEvent[0];
        // Content range is inclusive, as with the sub-topic count.
        int iELementLength = helpPageTableEle.m_iEndContent - helpPageTableEle.m_iStartContent + 1;


        //clear
        guiHelp.iScrollHeight = 0;
        // Content scroll and height are reset before the rebuild so a new page opens at the top.
        guiHelp.scrollpos2 = Vector2.zero;
        guiHelp.arrHelpPageElement.Clear();


        for (int i = 0; i < iELementLength; i++)
        {
            helpTableEvent[0] = 33;//help
            helpTableEvent[1] = 2;//get HelpPageDescTableElement by string
            helpTableEvent[2] = helpPageTableEle.m_iStartContent + i;
            cnEvent.SendEvent(helpTableEvent);
            HelpPageDescTableElement helpPageDesc = (HelpPageDescTableElement)helpTableEvent[0];

            //convert to help gui data
            sHelpPageElement element;
            element = new sHelpPageElement();


            //and one more string request
            //get real string
            helpTableEvent[0] = 33;//help
            helpTableEvent[1] = 3;
            helpTableEvent[2] = helpPageDesc.m_iString;
            cnEvent.SendEvent(helpTableEvent);

            StringTableElement strEle = (StringTableElement)helpTableEvent[0];

            // Only types 1 to 4 are filled in. Any other type is still added with default fields
            // and only the 25px spacing; the draw loop skips it.
            if (helpPageDesc.m_iType == 3)
            {
                element.iType = 3;
                element.strDescOrFilename = "  " + strEle.m_strName;
                element.strStylename = "Title";
                guiHelp.iScrollHeight += 22;


            }
            else if (helpPageDesc.m_iType == 4)
            {
                element.iType = 4;
                element.strDescOrFilename = "  " + strEle.m_strName;
                element.strStylename = "Title2";
                guiHelp.iScrollHeight += 22;
            }
            else if (helpPageDesc.m_iType == 1)
            {
                element.iType = 1;
                element.strDescOrFilename = strEle.m_strName;

                // The text style is chosen for sizes 1 and 4. Other sizes keep the left-aligned
                // small style.
                element.strStylename = "HelpTextLeftSmall";
                if (helpPageDesc.m_iSize == 1)
                {
                    element.strStylename = "HelpTextLeftSmall";
                }
                else if (helpPageDesc.m_iSize == 4)
                {
                    element.strStylename = "HelpTextMiddleSmall";
                }


                GUIStyle ststTemp = new GUIStyle(guiHelp.skinCurSkin.FindStyle(element.strStylename));
                // Height is measured at 795px, just above the 790px content width, so wrapping
                // here should match drawing.
                element.iUIHeight = (int)ststTemp.CalcHeight(new GUIContent(element.strDescOrFilename), 795.0f);
                guiHelp.iScrollHeight += element.iUIHeight;

            }
            else if (helpPageDesc.m_iType == 2)
            {
                element.iType = 2;
                element.strDescOrFilename = strEle.m_strComment;
                //get picture by loading through Resource prefab
                element.texScreenShot = (Texture)AssetLoader.Load("Help/" + element.strDescOrFilename, typeof(Texture));
                guiHelp.iScrollHeight += 262;

            }
            // The 25px per element matches the y step in DoHelpPage, keeping scroll height and
            // drawn content in step.
            guiHelp.iScrollHeight += 25;
            guiHelp.arrHelpPageElement.Add(element);
        }
    }


    public void PrevSection()
    {
        iSelectedSmallTitle--;
        if (iSelectedSmallTitle < 0)
        {
            iSelectedBigTitle--;
            // Moving back past topic 1 wraps to the last topic, since topic 0 is skipped.
            if (iSelectedBigTitle == 0)
            {
                iSelectedBigTitle = iBigTitleMax - 1;

                //need to get max of small title
                cnEvent helpTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
                helpTableEvent[0] = 33;//help
                helpTableEvent[1] = 0;
                helpTableEvent[2] = iSelectedBigTitle;//request where the title start to make list at big game title button

                cnEvent.SendEvent(helpTableEvent);

                HelpTableElement helpTableEle = (HelpTableElement)(helpTableEvent[0]);
                // This count is computed ahead of time but BigTitleSelected below sets
                // iSmallTitleMax again.
                int iOldSmallTitleMax = helpTableEle.m_iSubEndString - helpTableEle.m_iTitleStartString + 1;
                iSmallTitleMax = iOldSmallTitleMax;

            }
            BigTitleSelected(iSelectedBigTitle);
            //because index is 0 - iSmallTitleMax -1
            iSelectedSmallTitle = iSmallTitleMax - 1;
        }

        SmallTitleSelected(iSelectedSmallTitle);
    }

    public void NextSection()
    {
        iSelectedSmallTitle++;
        if (iSelectedSmallTitle == iSmallTitleMax)
        {
            iSelectedBigTitle++;
            // Moving past the last topic wraps to topic 1, never to topic 0.
            if (iSelectedBigTitle == iBigTitleMax)
            {
                iSelectedBigTitle = 1;

            }
            iSelectedSmallTitle = 0;
            BigTitleSelected(iSelectedBigTitle);

        }

        SmallTitleSelected(iSelectedSmallTitle);

    }

}
