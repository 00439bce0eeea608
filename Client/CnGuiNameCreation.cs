/*
 * Draws a Unity IMGUI character-creation screen: a background, a centred panel, an Exit and a
 * Continue button, and a window-mode toggle. In the Chinese locale the panel shows three wrapping
 * scroll columns of name parts (first, middle, last) read from the name table, plus a Random
 * button. Continue either sends the assembled name and its three indices to
 * nameCreationMode.FinalNameCheck, or splits a typed name and sends it to SubmitName. In the US
 * locale, Continue only proceeds once bCheckSucc is set and the typed name still matches
 * nameCreationMode.strFinalLastName. The per-column arrays are indexed by eNameType and are shared
 * by SetNameIndex, DoScrollControl and the two scroll coroutines, so InitNameList and SetNameIndex
 * must run before the columns are drawn.
 */
using System;
using System.Collections;
using UnityEngine;

public class CnGuiNameCreation : MonoBehaviour
{
    /// <summary>
    /// Its x and y are recomputed every OnGUI to centre an assumed 1920x1440 background; only the
    /// size set in the inspector is kept.
    /// </summary>
    public Rect rectFullWindow;
    /// <summary>
    /// Stays null until LoadAssets runs, and OnGUI draws it every frame.
    /// </summary>
    private Texture texBG;

    public Rect rectBigWindow;

    public GUISkin skinThis;
    public Rect rectFirstName;
    public Rect rectMiddleName;
    public Rect rectLastName;
    public Rect rectButtonUp1;
    public Rect rectButtonDown1;
    public Rect rectButtonUp2;
    public Rect rectButtonDown2;
    public Rect rectButtonUp3;
    public Rect rectButtonDown3;
    public Rect rectBox1;
    public Rect rectBox2;
    public Rect rectBox3;
    public Rect rectLabel;
    public Rect rectTextField;
    public Rect rectTextField2;
    public Rect rectButtonRand;
    public Rect rectButtonExit;
    public Rect rectButtonTypeIn;
    public Rect rectButtonSave;
    /// <summary>
    /// Name parts per column. A column shows only entries 1..Length-1, and entry 0 is never
    /// displayed or selected by this code.
    /// </summary>
    public string[] arrFirstName;
    public string[] arrMiddleName;
    public string[] arrLastName;
    /// <summary>
    /// Set by SetCompleteName and sent as event slots 0 and 1 when Continue is pressed.
    /// </summary>
    public string strCurFirstName;
    public string strCurLastName;
    public GUIStyle style;
    public GUIStyle style2;
    public CnCharNameCreationMode nameCreationMode;

    /// <summary>
    /// Indices into the name arrays for the middle row of each column. SetNameIndex turns them into
    /// slot values, and the scroll coroutines write them back.
    /// </summary>
    public int iCurFirstNameIndex = 1;
    public int iCurMiddleNameIndex = 1;
    public int iCurLastNameIndex = 1;

    public string strCompleteName = "";
    /// <summary>
    /// The typed name. Continue splits it on single spaces in the Chinese path and compares it
    /// whole in the US path.
    /// </summary>
    public string strOwnCompleteName = "";
    /// <summary>
    /// Combined with the system-popup check to set GUI.enabled. MakeRandomName clears it and
    /// RandomNameSucc sets it again.
    /// </summary>
    public bool bGUIEnabled = true;
    public bool bRandomName = false;
    public bool bGenerate = true;
    public bool bCheckSucc = false;
    public bool bCheckOnly = true;
    public bool bPressed = false;

    /// <summary>
    /// Pixel width of each column's labels and scroll buttons.
    /// </summary>
    private int iWidth = 145;
    /// <summary>
    /// Number of visible rows. The drawing loop walks two more slots, one above and one below, so
    /// rows can slide in during animation.
    /// </summary>
    public int iListItemCount;
    public int iListItemHeight;
    /// <summary>
    /// Together these set the per-frame scroll step in the coroutines: the held time is clamped
    /// between 1 and fMaxScrollSpeed, then multiplied by fScrollSpeed*100 and by deltaTime.
    /// </summary>
    public float fScrollSpeed;
    public float fMaxScrollSpeed;

    /// <summary>
    /// Indexed by [column, slot]. It holds seven slot values per column, and slot value v displays
    /// namelist[v+1]. Values form a ring 0..N-1, where N is the array length minus one.
    /// </summary>
    public int[,] arrButtonItem;
    /// <summary>
    /// The slot value of the topmost (hidden) row in each column. Decremented on an up step and
    /// incremented on a down step, wrapping around the ring.
    /// </summary>
    public int[] iListOffset;
    /// <summary>
    /// Pixel offset added to every row of a column while a step animates. It returns to 0 at the
    /// end of each full row step.
    /// </summary>
    public float[] fScrollAmount;
    /// <summary>
    /// Rewritten from GUI.RepeatButton on every OnGUI call. The coroutines keep stepping while the
    /// value stays true.
    /// </summary>
    public bool[] bButtonUp;
    public bool[] bButtonDown;
    /// <summary>
    /// Set while a scroll coroutine runs for that column, so holding the button does not start a
    /// second coroutine.
    /// </summary>
    public bool[] bAnimScrollDown;
    public bool[] bAnimScrollUp;

    /// <summary>
    /// Ring slot rewritten on the last step: it holds the top row after an up step and the bottom
    /// row after a down step.
    /// </summary>
    public int[] iReplaceIndex;
    /// <summary>
    /// Direction of the last step: 1 for up, 0 for down, -1 for none since SetNameIndex. It decides
    /// whether iReplaceIndex must move before the next slot is rewritten.
    /// </summary>
    public int[] iFlipped;

    /// <summary>
    /// The numeric values double as the column index into every per-column array and as the group
    /// argument of the name table's GetAt.
    /// </summary>
    public enum eNameType
    {
        eFirstName = 0,
        eMiddleName = 1,
        eLastName = 2
    }

    /// <summary>
    /// Loads the background only once; later calls keep the loaded texture.
    /// </summary>
    public void LoadAssets()
    {
        if (texBG == null)
        {
            texBG = AssetLoader.Load("UIAssets/UI_backgrounds/charcreationBG.png", typeof(Texture)) as Texture;
        }
    }


    void Update()
    {
    }

    void OnGUI()
    {
        GUI.skin = skinThis;

        // A 1280-wide screen gives (1280-1920)/2 = -320, so the oversized background is cropped
        // equally on both sides.
        rectFullWindow.x = (Screen.width - 1920) / 2;
        rectFullWindow.y = (Screen.height - 1440) / 2;

        GUI.DrawTexture(rectFullWindow, texBG);
        GUI.depth = 8;

        // Widgets drawn after this point are disabled while a random name check is pending or
        // while a system popup is open.
        if (bGUIEnabled == true && !(cnSystemMessageManager.IsSysPopUp()))
        {
            GUI.enabled = true;
        }
        else
        {
            GUI.enabled = false;
        }
        rectBigWindow.x = (Screen.width - rectBigWindow.width) / 2;
        rectBigWindow.y = (Screen.height - rectBigWindow.height) / 2;

        GUI.BeginGroup(rectBigWindow, "", "CCNameBG");

        // This local hides the rectLabel field inside OnGUI; the field's value is not used here.
        Rect rectLabel = new Rect(5, 5, 250, 20);

        GUI.Label(rectLabel, TextManager.GetStr("CHARACTER CREATION"));

        if (localized.local == eLocal.chinese)//中文版
        {
            bCheckOnly = false;
            // The tab button appears only when bGenerate is false, and pressing it switches back
            // to the generator.
            if (!bGenerate)
            {
                Rect rectNameGenTab = new Rect(90, 33, 231, 26);
                if (GUI.Button(rectNameGenTab, TextManager.GetStr("GENERATE A NAME"), "TabButton"))
                {
                    bGenerate = true;
                    SoundUtil.Playsound("Tab_Click01");
                }
            }
            if (bGenerate)
            {
                DoNameGenerateTab();
            }

            if (bGenerate)
            {
                Rect rectCaption2 = new Rect(200, 316, 270, 40);
                GUI.Label(rectCaption2, TextManager.GetStr("Names must have at least two parts.") + "\n" + TextManager.GetStr("Single-word names will not be accepted."), "Transparent4");
            }
        }
        else if (localized.local == eLocal.US)
        {

        }

        if (GUI.Button(rectButtonExit, TextManager.GetStr("EXIT"), "ExitButton"))
        {
            // Opens a confirmation box whose callback name is ExitNameCreation; leaving happens
            // only through that box.
            cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageCodeTable.Code.msg_charactercreat_confirm_modeselect, "ExitNameCreation", "", null);
        }


        if (GUI.Button(rectButtonSave, TextManager.GetStr("CONTINUE")))
        {
            SoundUtil.Playsound("Continue_01");
            if (localized.local == eLocal.chinese)//中文版
            {
                if (bGenerate)
                {
                    Logger.Log(strCurLastName);
                    // Once SetCompleteName has run, strCompleteName always holds at least the
                    // separating space, so this branch fires only when no name has been built yet.
                    if (strCompleteName == "")
                    {
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageCodeTable.Code.msg_charactercreat_confirm_name, "", "", null);
                    }
                    else if (strCurLastName == "")
                    {
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageCodeTable.Code.msg_charactercreat_confirm_random, "", "", null);
                    }
                    else
                    {
                        // Slots 0 and 1 carry the name parts, and slots 2 to 4 carry the first,
                        // middle and last indices.
                        cnEvent nameEvent = new cnEvent();
                        nameEvent[0] = strCurFirstName;
                        nameEvent[1] = strCurLastName;
                        nameEvent[2] = iCurFirstNameIndex;
                        nameEvent[3] = iCurMiddleNameIndex;
                        nameEvent[4] = iCurLastNameIndex;
                        nameCreationMode.FinalNameCheck(nameEvent);
                    }
                }
                else
                {
                    string pFirstName = "";
                    string pLastName = "";

                    // Splitting on single spaces: "ab cd ef" gives three parts; an empty string
                    // gives one empty part, but the empty check below comes first.
                    string[] infos = strOwnCompleteName.Split(' ');

                    if (strOwnCompleteName == "")
                    {
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageCodeTable.Code.msg_charactercreat_confirm_name, "", "", null);
                    }
                    else if (infos.Length == 1)
                    {
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageCodeTable.Code.msg_charactercreat_confirm_inputname_single, "", "", null);
                    }
                    else if (infos[0].Length > 8)
                    {
                        cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "Custom first names cannot exceed eight characters.");
                    }
                    else if (infos[1].Length > 16)
                    {
                        cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "Custom last names cannot exceed sixteen characters.");
                    }
                    else
                    {
                        pFirstName = infos[0];

                        // Every part after the first is rejoined with single spaces, so "ab cd ef"
                        // is sent as first "ab" and last "cd ef".
                        for (int i = 1; i < infos.Length; ++i)
                        {
                            pLastName += infos[i];

                            if (i != infos.Length - 1)
                            {
                                pLastName += " ";
                            }
                        }

                        Logger.Log(pFirstName + " " + pLastName);

                        cnEvent nameEvent = new cnEvent();
                        nameEvent[0] = pFirstName;
                        nameEvent[1] = pLastName;
                        nameCreationMode.SubmitName(nameEvent);
                    }
                }
            }
            else if (localized.local == eLocal.US)
            {
                // bCheckSucc is set outside this code. A name edited after a successful check
                // clears it and forces a new check.
                if (bCheckSucc)
                {
                    if (nameCreationMode.strFinalLastName != strOwnCompleteName)
                    {
                        bCheckSucc = false;
                        cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "Name changed.Name Check First!!");
                    }
                    else
                    {
                        cnEvent nameEvent = new cnEvent();
                        // In this locale the whole typed name goes in the last-name slot, with an
                        // empty first name and zero indices.
                        nameEvent[0] = "";
                        nameEvent[1] = strOwnCompleteName;
                        nameEvent[2] = 0;
                        nameEvent[3] = 0;
                        nameEvent[4] = 0;
                        nameCreationMode.FinalNameCheck(nameEvent);
                    }
                }
                else
                {
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "Name Check First!!");
                }
            }
        }

        GUI.EndGroup();

        // The && and || short-circuit, so each frame draws only one of the two toggle buttons: the
        // F style when windowed and the W style otherwise.
        if (cnOption.graphicOption.bWindow && GUI.Button(new Rect(Screen.width - 45, Screen.height - 35, 35, 31), "", "FullscreenToggleF") || !cnOption.graphicOption.bWindow && GUI.Button(new Rect(Screen.width - 45, Screen.height - 35, 35, 31), "", "FullscreenToggleW"))
        {
            cnOption.ToggleScreen();
        }
    }

    /// <summary>
    /// Draws the generator tab. The three 146-wide columns are placed 144 pixels apart, so
    /// neighbouring columns overlap by two pixels.
    /// </summary>
    void DoNameGenerateTab()
    {
        Rect rectFirstWindow = new Rect(0, 32, 671, 285);
        GUI.Box(rectFirstWindow, "", "TabArea1");


        Rect rectNameGenTab = new Rect(90, 31, 231, 26);
        GUI.Label(rectNameGenTab, TextManager.GetStr("GENERATE A NAME"), "TabText");

        Rect BoxNameBG = new Rect(76, 65, 524, 30);
        GUI.Label(BoxNameBG, strCompleteName, "NameDisplay");


        Rect rectScrollBox = new Rect(119, 124, 435, 156);
        GUI.Box(rectScrollBox, "", "ScrollBG");

        Rect rect0 = new Rect(120, 112, 146, 180);
        DoScrollControl(rect0, eNameType.eFirstName);

        Rect rect1 = new Rect(264, 112, 146, 180);
        DoScrollControl(rect1, eNameType.eMiddleName);

        Rect rect2 = new Rect(408, 112, 146, 180);
        DoScrollControl(rect2, eNameType.eLastName);


        // Drawn after the columns, so the shade image lies on top of the name rows.
        Rect shadowArea = new Rect(121, 127, 432, 150);
        GUI.Box(shadowArea, "", "NameShade");

        // Rebuilt on every OnGUI call, taking the TabButton font from the current skin, which
        // OnGUI set just before.
        style2 = new GUIStyle("Button");
        style2.font = GUI.skin.GetStyle("TabButton").font;
        if (GUI.Button(rectButtonRand, TextManager.GetStr("RANDOM"), style2))
        {
            MakeRandomName();
            SoundUtil.Playsound("Randomize");
        }
    }
    /// <summary>
    /// Fills the three name arrays from the name table. The same event carries the table id in slot
    /// 0 and comes back with the table object in slot 0. This must run before SetNameIndex,
    /// DoScrollControl or MakeRandomName read the arrays.
    /// </summary>
    void InitNameList()
    {
        cnEvent nameEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        nameEvent[0] = (int)TableContainer.TableObject.NameTable;
        cnEvent.SendEvent(nameEvent);
        NameTableScript nameTable = (NameTableScript)nameEvent[0];
        int nCount = nameTable.m_pFirstName.Length;
        arrFirstName = new string[nCount];
        for (int i = 0; i < nCount; ++i)
        {
            arrFirstName[i] = ((NameStringElement)nameTable.GetAt(0, i)).m_pstrNameString;
        }
        nCount = nameTable.m_pMiddleName.Length;
        arrMiddleName = new string[nCount];
        for (int i = 0; i < nCount; ++i)
        {
            arrMiddleName[i] = ((NameStringElement)nameTable.GetAt(1, i)).m_pstrNameString;
        }
        nCount = nameTable.m_pLastName.Length;
        arrLastName = new string[nCount];
        for (int i = 0; i < nCount; ++i)
        {
            arrLastName[i] = ((NameStringElement)nameTable.GetAt(2, i)).m_pstrNameString;
        }
    }

    /// <summary>
    /// Rebuilds one column's seven slots so that the current index lands in slot 3, the middle
    /// visible row, then resets that column's animation state. Example: with 20 entries (L = 20)
    /// and index 1, the slots are 16,17,18,0,1,2,3, and slot 3 (value 0) shows namelist[1].
    /// </summary>
    void SetNameIndex(eNameType iType)
    {
        int iCurIndex;
        int iDataLength;
        int iType2 = (int)iType;
        if (iType == eNameType.eFirstName)
        {
            iCurIndex = iCurFirstNameIndex;
            iDataLength = arrFirstName.Length;
        }
        else if (iType == eNameType.eMiddleName)
        {
            iCurIndex = iCurMiddleNameIndex;
            iDataLength = arrMiddleName.Length;
        }
        else
        {
            iCurIndex = iCurLastNameIndex;
            iDataLength = arrLastName.Length;
        }


        // The six special cases cover indices whose window of three rows above and three below
        // crosses the ring's end. Their values wrap to the start or end, and slot 0 still holds
        // iListOffset.
        if (iCurIndex == iDataLength - 3)
        {
            iListOffset[iType2] = iDataLength - 7;

            arrButtonItem[iType2, 0] = iListOffset[iType2];
            arrButtonItem[iType2, 1] = iListOffset[iType2] + 1;
            arrButtonItem[iType2, 2] = iListOffset[iType2] + 2;
            arrButtonItem[iType2, 3] = iListOffset[iType2] + 3;
            arrButtonItem[iType2, 4] = iListOffset[iType2] + 4;
            arrButtonItem[iType2, 5] = iListOffset[iType2] + 5;
            arrButtonItem[iType2, 6] = 0;
        }
        else if (iCurIndex == iDataLength - 2)
        {

            iListOffset[iType2] = iDataLength - 6;
            arrButtonItem[iType2, 0] = iListOffset[iType2];
            arrButtonItem[iType2, 1] = iListOffset[iType2] + 1;
            arrButtonItem[iType2, 2] = iListOffset[iType2] + 2;
            arrButtonItem[iType2, 3] = iListOffset[iType2] + 3;
            arrButtonItem[iType2, 4] = iListOffset[iType2] + 4;
            arrButtonItem[iType2, 5] = 0;
            arrButtonItem[iType2, 6] = 1;
        }
        else if (iCurIndex == iDataLength - 1)
        {

            iListOffset[iType2] = iDataLength - 5;
            arrButtonItem[iType2, 0] = iListOffset[iType2];
            arrButtonItem[iType2, 1] = iListOffset[iType2] + 1;
            arrButtonItem[iType2, 2] = iListOffset[iType2] + 2;
            arrButtonItem[iType2, 3] = iListOffset[iType2] + 3;
            arrButtonItem[iType2, 4] = 0;
            arrButtonItem[iType2, 5] = 1;
            arrButtonItem[iType2, 6] = 2;
        }
        else if (iCurIndex == 1)
        {
            iListOffset[iType2] = iDataLength - 4;
            arrButtonItem[iType2, 0] = iListOffset[iType2];
            arrButtonItem[iType2, 1] = iListOffset[iType2] + 1;
            arrButtonItem[iType2, 2] = iListOffset[iType2] + 2;
            arrButtonItem[iType2, 3] = 0;
            arrButtonItem[iType2, 4] = 1;
            arrButtonItem[iType2, 5] = 2;
            arrButtonItem[iType2, 6] = 3;
        }
        else if (iCurIndex == 2)
        {
            iListOffset[iType2] = iDataLength - 3;
            arrButtonItem[iType2, 0] = iListOffset[iType2];
            arrButtonItem[iType2, 1] = iListOffset[iType2] + 1;
            arrButtonItem[iType2, 2] = 0;
            arrButtonItem[iType2, 3] = 1;
            arrButtonItem[iType2, 4] = 2;
            arrButtonItem[iType2, 5] = 3;
            arrButtonItem[iType2, 6] = 4;
        }
        else if (iCurIndex == 3)
        {
            iListOffset[iType2] = iDataLength - 2;
            arrButtonItem[iType2, 0] = iListOffset[iType2];
            arrButtonItem[iType2, 1] = 0;
            arrButtonItem[iType2, 2] = 1;
            arrButtonItem[iType2, 3] = 2;
            arrButtonItem[iType2, 4] = 3;
            arrButtonItem[iType2, 5] = 4;
            arrButtonItem[iType2, 6] = 5;
        }
        else
        {
            // General case: the slots hold index-4 to index+2. With index 10 they hold 6..12, and
            // slot 3 (value 9) shows namelist[10].
            iListOffset[iType2] = iCurIndex - 4;
            arrButtonItem[iType2, 0] = iListOffset[iType2];
            arrButtonItem[iType2, 1] = iCurIndex - 3;
            arrButtonItem[iType2, 2] = iCurIndex - 2;
            arrButtonItem[iType2, 3] = iCurIndex - 1;
            arrButtonItem[iType2, 4] = iCurIndex;
            arrButtonItem[iType2, 5] = iCurIndex + 1;
            arrButtonItem[iType2, 6] = iCurIndex + 2;
        }

        fScrollAmount[iType2] = 0;
        bButtonUp[iType2] = false;
        bButtonDown[iType2] = false;
        bAnimScrollDown[iType2] = false;
        bAnimScrollUp[iType2] = false;
        // Works as a sentinel: the first up step decrements it to the last slot, and the first
        // down step wraps it to slot 0.
        iReplaceIndex[iType2] = iListItemCount + 2;
        iFlipped[iType2] = -1;

    }

    /// <summary>
    /// Rebuilds the displayed name from all three current indices; the argument is not read. A
    /// middle part of " " or a last part of " " counts as empty.
    /// </summary>
    public void SetCompleteName(eNameType iType)
    {
        strCurFirstName = arrFirstName[iCurFirstNameIndex];

        string pMiddlename = arrMiddleName[iCurMiddleNameIndex];
        if (pMiddlename == " ")
        {
            pMiddlename = "";
        }

        string pLastName = arrLastName[iCurLastNameIndex];
        if (pLastName == " ")
        {
            pLastName = "";
        }

        string pNameModify;
        // A middle part that is empty or contains a space keeps the last part separate and
        // capitalises it: "ab " + "cd" gives "ab Cd". Otherwise the last part is lower-cased and
        // joined directly: "ab" + "Cd" gives "abcd".
        if (pMiddlename.Contains(" ") || pMiddlename == "")
        {
            if (pLastName.Length > 0)
            {
                char[] chArrModify = pLastName.ToCharArray();
                char chFirst = chArrModify[0];
                chArrModify[0] = char.ToUpper(chFirst);
                pNameModify = new string(chArrModify);
            }
            else
            {
                pNameModify = "";
            }

            strCurLastName = pMiddlename + pNameModify;
        }
        else
        {
            if (pLastName.Length > 0)
            {
                char[] chArrModify = pLastName.ToCharArray();
                char chFirst = chArrModify[0];

                chArrModify[0] = char.ToLower(chFirst);
                pNameModify = new string(chArrModify);
            }
            else
            {
                pNameModify = "";
            }

            strCurLastName = pMiddlename + pNameModify;
        }

        strCompleteName = strCurFirstName + " " + strCurLastName;
    }

    /// <summary>
    /// Re-enables the GUI, re-centres all three columns on the current indices, and then rebuilds
    /// the name. SetNameIndex must come before SetCompleteName so the columns match the name shown.
    /// </summary>
    public void RandomNameSucc()
    {
        bGUIEnabled = true;
        SetNameIndex(eNameType.eFirstName);
        SetNameIndex(eNameType.eMiddleName);
        SetNameIndex(eNameType.eLastName);
        SetCompleteName(eNameType.eFirstName);
        bRandomName = false;
    }
    /// <summary>
    /// Picks random indices and sends the combined name for checking with the GUI disabled. The
    /// columns are not updated here; RandomNameSucc does that.
    /// </summary>
    public void MakeRandomName()
    {
        bGUIEnabled = false;
        bRandomName = true;

        // Unity's integer Random.Range excludes its upper bound. First-name indices therefore fall
        // in 1..Length-2, and middle and last indices in 2..Length-2.
        iCurFirstNameIndex = UnityEngine.Random.Range(1, arrFirstName.Length - 1);
        iCurMiddleNameIndex = UnityEngine.Random.Range(2, arrMiddleName.Length - 1);//middle name 姓+名
        iCurLastNameIndex = UnityEngine.Random.Range(2, arrLastName.Length - 1);

        string pFirstName = arrFirstName[iCurFirstNameIndex];
        string pMiddlename = arrMiddleName[iCurMiddleNameIndex];
        string pLastName = arrLastName[iCurLastNameIndex];

        // The same join rule as SetCompleteName, except that " " entries are not treated as empty.
        // Any empty part skips the check entirely.
        if (pFirstName.Length > 0 && pMiddlename.Length > 0 && pLastName.Length > 0)
        {
            string pNameModify;
            if (pMiddlename.Contains(" "))
            {
                char[] chArrModify = pLastName.ToCharArray();
                char chFirst = chArrModify[0];
                chArrModify[0] = char.ToUpper(chFirst);
                pNameModify = new string(chArrModify);
                pLastName = pMiddlename + pNameModify;
            }
            else
            {
                char[] chArrModify = pLastName.ToCharArray();
                char chFirst = chArrModify[0];
                chArrModify[0] = char.ToLower(chFirst);
                pNameModify = new string(chArrModify);
                pLastName = pMiddlename + pNameModify;
            }

            cnEvent nameEvent = new cnEvent();
            nameEvent[0] = pFirstName;
            nameEvent[1] = pLastName;
            nameEvent[2] = iCurFirstNameIndex;
            nameEvent[3] = iCurMiddleNameIndex;
            nameEvent[4] = iCurLastNameIndex;
            nameCreationMode.FinalNameCheck(nameEvent);
        }
    }

    /// <summary>
    /// Draws one column: an up button, the slot rows offset by fScrollAmount, and a down button. A
    /// held button starts a coroutine unless one is already running for that column.
    /// </summary>
    void DoScrollControl(Rect rectPos, eNameType nameType)
    {
        string[] namelist;
        int order = (int)nameType;
        if (order == 0)
        {
            namelist = arrFirstName;
        }
        else if (order == 1)
        {
            namelist = arrMiddleName;
        }
        else
        {
            namelist = arrLastName;
        }

        // Ring size N, the number of displayable entries (array length minus one).
        int listOffset = namelist.Length - 1;
        const int listOrigOffset = 7;

        GUI.BeginGroup(rectPos);
        {
            bButtonUp[order] = GUI.RepeatButton(new Rect(0, 0, iWidth + 2, 16), "", "ScrollUpButton");

            if (!bAnimScrollUp[order] && bButtonUp[order])
            {
                StartCoroutine(DoScrollUp(nameType));
            }

            // The group is iListItemCount rows tall. Rows are placed one row higher than their
            // position, so position 0 sits above the group and the last slot sits below it. Both
            // are clipped until fScrollAmount slides them in.
            GUI.BeginGroup(new Rect(0, listOrigOffset + 9, iWidth + 1, iListItemCount * iListItemHeight));
            {
                for (int i = 0; i < iListItemCount + 2; i++)
                {
                    // Position relative to the top slot, from 0 to 6 when no wrap occurs.
                    int itemIndex = arrButtonItem[order, i] - iListOffset[order];
                    string itemText = namelist[arrButtonItem[order, i] + 1];
                    if (itemText == " ")
                    {
                        itemText = "<" + TextManager.GetStr("BLANK") + ">";
                    }
                    // Handles a window that wraps past the ring's end. With N = 20 and top value
                    // 18, value 0 gives -18, which is not below 14, so it is drawn at position 20
                    // + (-18) = 2.
                    if (Math.Abs(itemIndex) < listOffset - 6)
                    {
                        GUI.Label(new Rect(0, itemIndex * iListItemHeight + fScrollAmount[order] - iListItemHeight, iWidth + 1, iListItemHeight), itemText, "Transparent");
                    }
                    else
                    {
                        if (itemIndex < 0)
                        {
                            GUI.Label(new Rect(0, (listOffset + itemIndex) * iListItemHeight + fScrollAmount[order] - iListItemHeight, iWidth + 1, iListItemHeight), itemText, "Transparent");
                        }
                        else
                        {
                            GUI.Label(new Rect(0, (listOffset - itemIndex) * iListItemHeight + fScrollAmount[order] - iListItemHeight, iWidth + 1, iListItemHeight), itemText, "Transparent");
                        }
                    }
                }
            }
            GUI.EndGroup();

            bButtonDown[order] = GUI.RepeatButton(new Rect(0, 164, iWidth + 2, 16), "", "ScrollDownButton");
            if (!bAnimScrollDown[order] && bButtonDown[order])
            {
                StartCoroutine(DoScrollDown(nameType));
            }
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// While the up button is held, animates one row at a time. Each completed row moves the top
    /// value back by one and reuses the bottom slot for it. When released, the coroutine reads the
    /// middle row into the current index and rebuilds the name.
    /// </summary>
    IEnumerator DoScrollUp(eNameType nameType)
    {
        int iType = (int)nameType;
        int iDataLength;

        if (iType == (int)eNameType.eFirstName)
        {
            iDataLength = arrFirstName.Length - 1;
        }
        else if (iType == (int)eNameType.eMiddleName)
        {
            iDataLength = arrMiddleName.Length - 1;
        }
        else
        {
            iDataLength = arrLastName.Length - 1;
        }

        bAnimScrollUp[iType] = true;
        // Taken once per press, so the clamp in the step formula lets speed grow after one second,
        // up to fMaxScrollSpeed.
        float startTime = Time.realtimeSinceStartup;
        while (bButtonUp[iType])
        {
            while (fScrollAmount[iType] < iListItemHeight)
            {
                // Example: deltaTime 0.016, one second held, fScrollSpeed 5 gives 0.016*1*500 = 8
                // pixels per frame. The inner loop finishes the current row even if the button is
                // released.
                fScrollAmount[iType] += Mathf.RoundToInt(Time.deltaTime * Mathf.Clamp((Time.realtimeSinceStartup - startTime), 1f, fMaxScrollSpeed) * (fScrollSpeed * 100));
                yield return new WaitForEndOfFrame();
            }

            fScrollAmount[iType] = 0;

            iListOffset[iType]--;
            if (iListOffset[iType] < 0)
            {
                iListOffset[iType] = iDataLength - 1;
            }

            // After a down step, iReplaceIndex already points at the bottom slot, so a change of
            // direction reuses it without moving.
            if (iFlipped[iType] == 1 || iFlipped[iType] == -1)
            {
                iReplaceIndex[iType]--;
                if (iReplaceIndex[iType] < 0)
                {
                    iReplaceIndex[iType] = iListItemCount + 1;
                }
            }
            arrButtonItem[iType, iReplaceIndex[iType]] = iListOffset[iType];
            iFlipped[iType] = 1;
        }

        bAnimScrollUp[iType] = false;

        // After an up step iReplaceIndex is the top slot, so the middle row is three slots further
        // round the seven-slot ring.
        int iMiddleIndex = iReplaceIndex[iType] + 3;
        iMiddleIndex = iMiddleIndex % 7;

        if (iType == (int)eNameType.eFirstName)
        {
            iCurFirstNameIndex = arrButtonItem[iType, iMiddleIndex] + 1;
        }
        else if (iType == (int)eNameType.eMiddleName)
        {
            iCurMiddleNameIndex = arrButtonItem[iType, iMiddleIndex] + 1;
        }
        else if (iType == (int)eNameType.eLastName)
        {
            iCurLastNameIndex = arrButtonItem[iType, iMiddleIndex] + 1;
        }
        SetCompleteName(nameType);
    }

    /// <summary>
    /// Mirror of DoScrollUp. Each completed row advances the top value by one and overwrites the
    /// old top slot with the value that becomes the new bottom.
    /// </summary>
    IEnumerator DoScrollDown(eNameType nameType)
    {
        int iType = (int)nameType;
        int iDataLength;

        if (iType == (int)eNameType.eFirstName)
        {
            iDataLength = arrFirstName.Length - 1;
        }
        else if (iType == (int)eNameType.eMiddleName)
        {
            iDataLength = arrMiddleName.Length - 1;
        }
        else
        {
            iDataLength = arrLastName.Length - 1;
        }

        bAnimScrollDown[iType] = true;
        float startTime = Time.realtimeSinceStartup;
        while (bButtonDown[iType])
        {
            while (fScrollAmount[iType] > -iListItemHeight)
            {
                fScrollAmount[iType] -= Mathf.RoundToInt(Time.deltaTime * Mathf.Clamp((Time.realtimeSinceStartup - startTime), 1f, fMaxScrollSpeed) * (fScrollSpeed * 100));
                yield return new WaitForEndOfFrame();
            }

            fScrollAmount[iType] = 0;

            iListOffset[iType]++;
            if (iListOffset[iType] == iDataLength)
            {
                iListOffset[iType] = 0;
            }

            // After an up step, iReplaceIndex already points at the old top slot, which is the one
            // to overwrite, so it is not moved.
            if (iFlipped[iType] == 0 || iFlipped[iType] == -1)
            {
                iReplaceIndex[iType]++;
                if (iReplaceIndex[iType] >= iListItemCount + 2)
                {
                    iReplaceIndex[iType] = 0;
                }
            }
            iFlipped[iType] = 0;

            int iEndOffset;
            // New bottom value, six past the top and wrapped: with N = 20 and top 16, 22 becomes
            // 2.
            iEndOffset = iListOffset[iType] + 6;
            if (iEndOffset >= iDataLength)
            {
                iEndOffset = iEndOffset - iDataLength;
            }
            arrButtonItem[iType, iReplaceIndex[iType]] = iEndOffset;
        }

        bAnimScrollDown[iType] = false;

        // After a down step iReplaceIndex is the bottom slot, so the middle row is four slots
        // further round the ring, three rows above the bottom.
        int iMiddleIndex = iReplaceIndex[iType] + 4;
        iMiddleIndex = iMiddleIndex % 7;

        if (iType == (int)eNameType.eFirstName)
        {
            iCurFirstNameIndex = arrButtonItem[iType, iMiddleIndex] + 1;
        }
        else if (iType == (int)eNameType.eMiddleName)
        {
            iCurMiddleNameIndex = arrButtonItem[iType, iMiddleIndex] + 1;
        }
        else if (iType == (int)eNameType.eLastName)
        {
            iCurLastNameIndex = arrButtonItem[iType, iMiddleIndex] + 1;
        }
        SetCompleteName(nameType);
    }

}
