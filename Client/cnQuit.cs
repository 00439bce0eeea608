
/*
 * Shows a quit menu with four buttons: change character, quit, quit and log out, and cancel.
 * Events are dispatched through arrayCallFunc by ElementFuncNumber. Init saves and then releases
 * the cursor lock. Update keeps the cursor free, greys the GUI under system popups and lets the
 * cancel key close the menu. Each choice first closes the menu through Exit and then raises a
 * confirmation box carrying the main-game event.
 */
using UnityEngine;
using System.Collections;

internal partial class cnQuit : MonoBehaviour
{

    /// <summary>
    /// Max sizes the dispatch array. A new handler needs an entry before Max and an assignment in
    /// Awake.
    /// </summary>
    public enum FuncType : int
    {
        Init = 0,
        Max
    };

    public delegate void ManagerFunc(cnEvent myevent);

    private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    public GUISkin pSkin;
    Rect back;
    Rect rectDlg;
    Rect rectButtonBox;
    public Rect rectButton = new Rect(30, 5, 154, 34);

    ArrayList ButtonName = new ArrayList();

    bool bOldLockCursor;

    void Awake()
    {
        // Filled in Awake so the table is ready before any ReceiveEvent call.
        arrayCallFunc[(int)FuncType.Init] = new ManagerFunc(ReceiveInit);
    }

    void Start()
    {
        // The order matters: the three action methods read ButtonName[0..2], and OnGUI stacks
        // buttons in this order.
        ButtonName.Add(TextManager.GetStr("CHANGE CHARACTER"));
        ButtonName.Add(TextManager.GetStr("QUIT GAME"));
        ButtonName.Add(TextManager.GetStr("QUIT GAME AND LOG OUT"));
        ButtonName.Add(TextManager.GetStr("CANCEL"));
    }

    public void ReceiveEvent(cnEvent myevent)
    {
        // ElementFuncNumber indexes the array directly, so any value but 0 throws.
        arrayCallFunc[(int)myevent.ElementFuncNumber](myevent);
    }

    public void ReceivePacket(cnEvent myEvent)
    {
        csSocketData SocketData = (csSocketData)myEvent[0];

        if (SocketData != null)
        {
            uint iType = SocketData.GetPacketType();
        }
    }

    public bool bHasFocus = false;

    void ReceiveInit(cnEvent myevent)
    {
        // Saved before clearing, so Exit can put the previous lock state back.
        bOldLockCursor = Screen.lockCursor;

        Screen.lockCursor = false;
    }

    void Update()
    {
        // Reapplied every frame while the menu exists, so the cursor stays usable.
        Screen.lockCursor = false;
        if (cnSystemMessageManager.IsSysPopUp() == true)
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }

        if (bHasFocus)
        {
            if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL))
            {
                cnEvent uiEvent;
                uiEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
                cnEvent.SendEvent(uiEvent);

                // A return value of 1 (no first-use tip took the key) closes the menu when the top-window key
                // is pressed.
                if (uiEvent.iReturn == 1)
                {
                    Exit();
                    return;
                }
            }
        }
    }

    public Texture backText;

    void OnGUI()
    {
        ScrollWindow();

        GUISkin saveSkin = GUI.skin;

        GUI.skin = pSkin;

        GUI.depth = 9;

        GUI.BeginGroup(back, pSkin.GetStyle("back"));

        if (bHasFocus == true)
        {
            GUI.BeginGroup(rectDlg, pSkin.GetStyle("dlg"));

            GUIStyle btnStyle = GUI.skin.GetStyle("Button");

            int curIndex = 0;
            foreach (string str in ButtonName)
            {
                bool bPushButton = false;
                if (str == TextManager.GetStr("CANCEL"))
                {
                    // Buttons stack with an 8-pixel gap: with the default rectangle, their tops
                    // are at y 5, 47, 89 and 131.
                    Rect rect = new Rect(rectButton.x, rectButton.y + (rectButton.height + 8) * curIndex, rectButton.width, rectButton.height);
                    bPushButton = GUI.Button(rect, str, pSkin.GetStyle("CancelButton"));
                }
                else
                {
                    Rect rect = new Rect(rectButton.x, rectButton.y + (rectButton.height + 8) * curIndex, rectButton.width, rectButton.height);
                    bPushButton = GUI.Button(rect, str, btnStyle);
                }

                if (bPushButton == true)
                {
                    SoundUtil.ButtonSound();
                    
                    // Buttons are matched by localized text. If two labels translate to the same
                    // string, the earlier branch wins.
                    if(str == TextManager.GetStr("CHANGE CHARACTER"))
                    {
                        GoToCharacter();
                    }
                    else if(str == TextManager.GetStr("QUIT GAME"))
                    {
                        OnQuit();
                    }
                    else if(str == TextManager.GetStr("QUIT GAME AND LOG OUT"))
                    {
                        OnQuitLogOut();
                    }
                    else if(str == TextManager.GetStr("CANCEL"))
                    {
                        Exit();
                    }
                }

                curIndex++;
            }

            GUI.EndGroup();
        }

        GUI.EndGroup();

        GUI.skin = saveSkin;
    }

    void GoToCharacter()
    {
        // Closes the menu and restores the cursor before the confirmation box appears. OnQuit and
        // OnQuitLogOut follow the same order.
        Exit();

        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
                                      (int)cnGameModeEvent.SEND_TO_MODE,
                                      (int)cnMainGame.FuncType.ToCharacter);
        ConfirmBox(myevent, (string)ButtonName[0]);    // OK/No box: OK sends this to the main game (cnQuit.Window.cs)
    }

    void OnQuit()
    {
        Exit();

        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
                                      (int)cnGameModeEvent.SEND_TO_MODE,
                                      (int)cnMainGame.FuncType.ToQuit);
        ConfirmBox(myevent, (string)ButtonName[1]);    // OK/No box: OK sends this to the main game (cnQuit.Window.cs)
    }

    void OnQuitLogOut()
    {
        Exit();

        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
                                      (int)cnGameModeEvent.SEND_TO_MODE,
                                      (int)cnMainGame.FuncType.ToQuitLogOut);
        ConfirmBox(myevent, (string)ButtonName[2]);    // OK/No box: OK sends this to the main game (cnQuit.Window.cs)
    }

    void Exit()
    {
        // If ReceiveInit never ran, this restores false.
        Screen.lockCursor = bOldLockCursor;

        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);

        cnEvent.SendEvent(myevent);
    }
}
