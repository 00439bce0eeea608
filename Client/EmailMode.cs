/*
 * Runs the mail screen as a Unity component. UI panels send events whose function number picks a
 * handler from arrayCallFunc, and most handlers send a request packet and mark a request as
 * pending. Server replies come back through ReceivePacket, which updates Panel_EmailList,
 * Panel_NewEmail and the inventory tab, then clears the pending flag. The shared state is bSend
 * (the pending flag, copied to every panel by Send), curEmailsucc (the open email that take, taros
 * and delete requests act on) and iCurPage. Awake must build the table before Start, and
 * ReceiveInit must run before any mail arrives, because it sets schecker and ownstatus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

class EmailMode : MonoBehaviour
{
    /// <summary>
    /// Update points this at the Scroll method of whichever panel the pointer is over. It then
    /// calls it with the mouse wheel axis clamped to [-1, 1] and multiplied by 75, so the delta is
    /// always between -75 and 75.
    /// </summary>
    public delegate void delScroll(float fVal);

    /// <summary>
    /// Each value is an index into arrayCallFunc, and Max sets the table size. A new value must
    /// come before Max and must get a handler in Awake. NewEmailClose and NewEmailCancel share one
    /// handler.
    /// </summary>
    public enum FuncType {
        Init = 0,
        ComEmail,           // Updata All Email
        UserEmail,          // Up Date User Email
        NewEmail,           // New Email
        CheckUserEmail,     // Check User Email
        DeleteBuddy,        // Delete Buddy
        ArrangeItem,        // ArrangeItem
        EmailCandy,         // Email to Candy
        DeleteEmail,        // Delete Email
        ReplyEmail,         // ReplyEmail
        NewEmailClose,      // New Email Close
        NewEmailCancel,     // New Email Cancel
        SelectBuddy,        // Select Buddy
        SetMoney,           // Set Money
        SendEmail,           // Send Email
        GetEmailItem,       // Email item
        GetEmailMode,
        Max,
    };

    public delegate void ManagerFunc(cnEvent myevent);

    public delScroll pDelScroll = null;

    /// <summary>
    /// ReceiveEvent indexes this table directly with the event's function number, so that number
    /// must lie in [0, Max) and its entry must be filled.
    /// </summary>
    ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
    
    /// <summary>
    /// The player's avatar status, looked up in ReceiveInit. Its iTaros caps how many taros the
    /// compose panel offers, and the send and taros replies overwrite it with the count the server
    /// reports.
    /// </summary>
    cnOwnAvatarStatus ownstatus;

    /// <summary>
    /// firstName and lastName carry the buddy's name from ReceiveDeleteBuddy, which only asks for
    /// confirmation, to DeleteBuddy, whose name is passed to that yes/no box.
    /// </summary>
    private string firstName = "";
    private string lastName = "";
    /// <summary>
    /// True while a request is pending. Update then disables the GUI and ignores the close keys.
    /// Change it only through Send so that the panels stay in step.
    /// </summary>
    private bool bSend = false;
    /// <summary>
    /// One page of the list, five entries. An entry whose iEmailIndex is 0 counts as empty.
    /// </summary>
    sEmailInfo[] aEmailInfo = new sEmailInfo[5];
    /// <summary>
    /// Found on the GlobalManager object in ReceiveInit. The read and page-list handlers filter
    /// incoming subjects and bodies through it, so they depend on ReceiveInit having run first.
    /// </summary>
    private SlangChecker schecker;

    /// <summary>
    /// Holds the cursor lock state from before the screen opened. ReceiveInit unlocks the cursor
    /// and Exit puts this value back.
    /// </summary>
    private bool bOldLockCursor = false;

    /// <summary>
    /// The page last requested. After a successful delete, the same page is fetched again so the
    /// list reflects the removal.
    /// </summary>
    private int iCurPage = 0;

    /// <summary>
    /// Inventory slot id stored while the delete confirmation box is open, and read by
    /// DeleteItemOk.
    /// </summary>
    private int iDeleteItem = 0;
    /// <summary>
    /// Inventory slot id stored while the disassemble confirmation box is open, and read by
    /// HammerItemOk.
    /// </summary>
    private int iHammerItem = 0;
    private int iCash = 0;

    private Panel_EmailList EmailList = null;
    private Panel_NewEmail NewEmail = null;
    Panel_PCStuffScript inventoryTab;

    /// <summary>
    /// The email from the last successful read. Take-item, take-all, take-taros and delete requests
    /// all use its iEmailIndex. Replies clear its item ids and cash, and the list view is redrawn
    /// from it.
    /// </summary>
    private sP_FE2CL_REP_PC_READ_EMAIL_SUCC curEmailsucc; 
    
    /// <summary>
    /// Loaded in ReceiveInit only when null, drawn behind the panels in OnGUI, and released in
    /// FreeAssets.
    /// </summary>
    public Texture backFillImage;

    /// <summary>
    /// Update reads entry n-1 as the inventory slot that should receive email item slot n.
    /// </summary>
    private ArrayList list;
    /// <summary>
    /// While this is positive and nothing is pending, Update requests the first attached item that
    /// still has an id. It is reset to 0 on the first pass that finds none.
    /// </summary>
    private int iSendEmailItem;

    /// <summary>
    /// Unity runs Awake before Start, so inventoryTab is already assigned here and the inventory
    /// tab is the first scroll target.
    /// </summary>
    void Start()
    {
        pDelScroll = new delScroll(inventoryTab.Scroll);
    }

    void Awake()
    {
        // The table is filled before anything else so that events arriving after Awake always find
        // a handler.
        arrayCallFunc[(int)FuncType.Init] = new ManagerFunc(ReceiveInit);
        arrayCallFunc[(int)FuncType.ComEmail] = new ManagerFunc(ReceiveComEmail);
        arrayCallFunc[(int)FuncType.UserEmail] = new ManagerFunc(ReceiveUserEmail);
        arrayCallFunc[(int)FuncType.NewEmail] = new ManagerFunc(ReceiveNewEmail);
        arrayCallFunc[(int)FuncType.CheckUserEmail] = new ManagerFunc(ReceiveCheckUserEmail);
        arrayCallFunc[(int)FuncType.DeleteBuddy] = new ManagerFunc(ReceiveDeleteBuddy);
        arrayCallFunc[(int)FuncType.ArrangeItem] = new ManagerFunc(ReceiveArrangeItem);
        arrayCallFunc[(int)FuncType.EmailCandy] = new ManagerFunc(ReceiveEmailCnady);
        arrayCallFunc[(int)FuncType.DeleteEmail] = new ManagerFunc(ReceiveDeleteEmail);
        arrayCallFunc[(int)FuncType.ReplyEmail] = new ManagerFunc(ReceiveReplyEmail);
        arrayCallFunc[(int)FuncType.NewEmailClose] = new ManagerFunc(ReceiveNewEmailClose);
        arrayCallFunc[(int)FuncType.NewEmailCancel] = new ManagerFunc(ReceiveNewEmailClose);
        arrayCallFunc[(int)FuncType.SelectBuddy] = new ManagerFunc(ReceiveSelectBuddy);
        arrayCallFunc[(int)FuncType.SetMoney] = new ManagerFunc(ReceiveSetMoney);
        arrayCallFunc[(int)FuncType.SendEmail] = new ManagerFunc(ReceiveSendEmail);
        arrayCallFunc[(int)FuncType.GetEmailItem] = new ManagerFunc(ReceiveGetEmailItem);
        arrayCallFunc[(int)FuncType.GetEmailMode] = new ManagerFunc(ReceiveGetEmailMode);
        // Both mail panels must sit on this same GameObject. Update and most handlers use
        // EmailList and NewEmail without a null check.
        EmailList = GetComponent(typeof(Panel_EmailList)) as Panel_EmailList;
        if (EmailList == null)
        {            
            Logger.Log("EmailList null");
        }
        NewEmail = GetComponent(typeof(Panel_NewEmail)) as Panel_NewEmail;

        inventoryTab = GUIManager.AssignGUIComponent<Panel_PCStuffScript>();

    }

    /// <summary>
    /// The order each frame is: set GUI.enabled, handle the close keys, step the item queue, pick
    /// the scroll target, scroll, then update the list and inventory panels.
    /// </summary>
    void Update()
    {
        // The GUI is disabled while a system popup, a pending request or the help guide is up. The
        // scroll step below also checks GUI.enabled, so the wheel does nothing then.
        if (cnSystemMessageManager.IsSysPopUp() == true || bSend == true || GameFrame.bHelp == true)
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }

        if (bSend == false)
        {
            // The cancel key is always checked. The mailbox key counts only while the compose
            // panel is off, so it never closes the screen from compose.
            if ((ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL) == true) ||
                ((NewEmail.enabled == false) && (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.MAILBOX) == true)))
            {
                if (cnSystemMessageManager.IsSysPopUp() == false)
                {
                    if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL) == true)
                    {
                        // Cancel first asks the main frame to close its own element. Only when
                        // that event comes back with iReturn 1 does the mail screen hide its popup
                        // and consider leaving.
                        cnEvent clear = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
                        cnEvent.SendEvent(clear);
                        if (clear.iReturn == 1)
                        {
                            clear.Clear();
                            // GetEmailMode is the function number of ReceiveGetEmailMode in this
                            // class's table, which writes the current mode into slot 0. Exit runs
                            // only when that mode equals Panel_EmailList.Mode.Init.
                            cnEvent EmailmodeEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)FuncType.GetEmailMode);
                            cnEvent.SendEvent(EmailmodeEvent);
                            NewEmail.HidePopup();
                            if ((int)EmailmodeEvent[0] == (int)Panel_EmailList.Mode.Init)
                            {
                                /// EMAIL MODE(Email List)에서 ESC를 누른 경우
                                Exit();
                            }
                        }
                    }
                    else
                    {
                        /// if (NewEmail.enabled == false) 인경우 : EMAIL MODE(Email List, Email)
                        cnEvent EmailmodeEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)FuncType.GetEmailMode);
                        cnEvent.SendEvent(EmailmodeEvent);
                        NewEmail.HidePopup();
                        if ((int)EmailmodeEvent[0] == (int)Panel_EmailList.Mode.Init)
                        {
                            /// EMAIL MODE(Email List)에서 C를 누른 경우
                            Exit();
                        }
                    }
                }
            }
        }

        // This takes attached items one at a time. Example: items with ids [0, 12, 0, 30]. The
        // first pass requests email slot 2 into list[1] and sets pending. The reply clears slot 2
        // and clears pending. The next pass requests slot 4 into list[3]. After that no id
        // remains, so nothing is sent and the counter returns to 0.
        if (bSend == false && iSendEmailItem > 0)
        {
            int iSlotNum = 1;
            bool iEnd = false;
            foreach (sItemBase it in curEmailsucc.aItem)
            {
                if (it.iID > 0)
                {
                    ArrangeItem(curEmailsucc.iEmailIndex, iSlotNum, (int)list[iSlotNum - 1]);
                    Send(true);

                    iEnd = true;
                    break;
                }
                iSlotNum++;
            }

            // bSend is still false only when no item was found, because Send(true) ran for the one
            // item that was requested.
            if (bSend == false)
            {
                iSendEmailItem = 0;
            }
        }
        
        // The compose panel is checked first, then the list, then the inventory. If the pointer is
        // over none of them, the previous target is kept.
        if (NewEmail.enabled == true && NewEmail.bInArea == true)
        {
            pDelScroll = new delScroll(NewEmail.Scroll);            
        }
        else if (EmailList.enabled == true && EmailList.bInArea == true)
        {            
            pDelScroll = new delScroll(EmailList.Scroll);
        }
        else if (inventoryTab.bInArea == true)
        {
            pDelScroll = new delScroll(inventoryTab.Scroll);
        }

        if (GUI.enabled == true && pDelScroll != null)
        {
            // Example: a wheel value of 0.3 gives 22.5. A value of 2 is clamped to 1 and gives 75.
            float delta = Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseScrollWheel), -1, 1) * 75f;
            pDelScroll(delta);
        }

        // These run every frame, even while the GUI is disabled, so the panels keep their own
        // state moving.
        EmailList.DoUpdate();
        inventoryTab.DoUpdate();
    }

    #region CLOSE DLG
    /// <summary>
    /// Closing is ignored while a request is pending, and outside the list view it only hides the
    /// popup. The close and help handlers are removed before Exit, and only then, so that they keep
    /// working while the screen stays open.
    /// </summary>
    private void CloseDlg()
    {
        if (bSend == false)
        {
            cnEvent EmailmodeEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)FuncType.GetEmailMode);
            cnEvent.SendEvent(EmailmodeEvent);

            NewEmail.HidePopup();

            if ((int)EmailmodeEvent[0] == (int)Panel_EmailList.Mode.Init)
            {
                /// EMAIL MODE(Email List)에서 닫기를 누른 경우
                inventoryTab.closeDialog -= CloseDlg;
                inventoryTab.clickHelp -= ClickHelp;
                Exit();
            }
        }
    }
    #endregion

    public void ReceiveEvent(cnEvent recEvent)
    {
        // The function number is used as an array index without a bounds check. Each handler sets
        // iReturn to 1 to report that it handled the event.
        arrayCallFunc[recEvent.ElementFuncNumber](recEvent);
    }

    /// <summary>
    /// Every reply that ends a pending request calls Send(false) to enable the GUI again. ITEM_MOVE
    /// leaves the pending state unchanged.
    /// </summary>
    public void ReceivePacket(cnEvent myEvent)
    {
        cnEvent send;
        // The packet travels in slot 0. A null packet returns early and leaves iReturn unchanged.
        csSocketData packet = (csSocketData)myEvent[0];
        if (packet == null) return;

        Logger.Log("ReceivePacket " + packet.GetPacketType());
        switch (packet.GetPacketType())
        {
            // Most reply types follow the same pattern: run the matching handler, report the event
            // as handled, and clear the pending flag so the GUI is enabled again.
            case (uint)csDefines.P_FE2CL_REP_PC_NEW_EMAIL:
                funcP_FE2CL_REP_PC_NEW_EMAIL(packet);
                myEvent.iReturn = 1;
                Send(false);
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_READ_EMAIL_SUCC:
                funcP_FE2CL_REP_PC_READ_EMAIL_SUCC(packet);
                myEvent.iReturn = 1;
                Send(false);
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_READ_EMAIL_FAIL:
                funcP_FE2CL_REP_PC_READ_EMAIL_FAIL(packet);
                myEvent.iReturn = 1;
                Send(false);
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC:
                funcP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC(packet);
                myEvent.iReturn = 1;
                Send(false);
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_FAIL:
                funcP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_FAIL(packet);
                myEvent.iReturn = 1;
                Send(false);
                break;
            case (uint)csDefines.P_FE2CL_PC_ITEM_MOVE_SUCC:
                // After an item move, the inventory slots are reloaded and the open email is
                // redrawn from curEmailsucc.
                send = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot);
                cnEvent.SendEvent(send);
                EmailList.UserReadEmail(curEmailsucc);
                myEvent.iReturn = 1;
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_ITEM_MOVE_FAIL:
                myEvent.iReturn = 1;
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_ITEM_DELETE_SUCC:
                myEvent.iReturn = 1;
                Send(false);
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_ITEM_DELETE_FAIL:
                Send(false);
                break;
            // Both disassemble outcomes only end the pending request started by HammerItemOk.
            case (uint)csDefines.P_FE2CL_REP_PC_DISASSEMBLE_ITEM_SUCC:
            case (uint)csDefines.P_FE2CL_REP_PC_DISASSEMBLE_ITEM_FAIL:
                Send(false);
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_DELETE_EMAIL_SUCC:
                funcP_FE2CL_REP_PC_DELETE_EMAIL_SUCC(packet);
                myEvent.iReturn = 1;
                Send(false);
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_DELETE_EMAIL_FAIL:
                funcP_FE2CL_REP_PC_DELETE_EMAIL_FAIL(packet);
                myEvent.iReturn = 1;
                Send(false);
                break;
            // On success the screen returns from compose to the list. bMailSend is cleared, and
            // ComEmail refreshes the list panel.
            case (uint)csDefines.P_FE2CL_REP_PC_SEND_EMAIL_SUCC:
                funcP_FE2CL_REP_PC_SEND_EMAIL_SUCC(packet);
                myEvent.iReturn = 1;
                Send(false);
                EmailList.enabled = true;
                NewEmail.enabled = false;
                NewEmail.bMailSend = false;
                EmailList.ComEmail();
                break;
            // On failure the compose panel stays open with its contents, so the player can correct
            // and send again. Only bMailSend and the pending flag are cleared.
            case (uint)csDefines.P_FE2CL_REP_PC_SEND_EMAIL_FAIL:
                funcP_FE2CL_REP_PC_SEND_EMAIL_FAIL(packet);
                myEvent.iReturn = 1;
                Send(false);
                NewEmail.bMailSend = false;
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_RECV_EMAIL_ITEM_SUCC:
                Logger.Log("item succ");
                funcP_FE2CL_REP_PC_RECV_EMAIL_ITEM_SUCC(packet);
                myEvent.iReturn = 1;
                Send(false);
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_RECV_EMAIL_ITEM_FAIL:
                Logger.Log("item fail");
                funcP_FE2CL_REP_PC_RECV_EMAIL_ITEM_FAIL(packet);
                myEvent.iReturn = 1;
                Send(false);
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_RECV_EMAIL_CANDY_SUCC:
                Logger.Log("candy succ");
                funcP_FE2CL_REP_PC_RECV_EMAIL_CANDY_SUCC(packet);
                myEvent.iReturn = 1;
                Send(false);
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_RECV_EMAIL_CANDY_FAIL:
                funcP_FE2CL_REP_PC_RECV_EMAIL_CANDY_FAIL(packet);
                myEvent.iReturn = 1;
                Send(false);
                break;
            case (uint)csDefines.P_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_FAIL:
                sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_FAIL fail = packet.GetStructT<sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_FAIL>(0);
                Logger.Log("P_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_FAIL " + fail.iErrorCode);
                Send(false);

                /// 아이템을 받을 수 없습니다. 인벤토리가 꽉 차있습니다.
                if (fail.iErrorCode == 1)
                {
                    cnSystemMessageManager.SendSystemMessageBox(gameObject, 175);
                }
                /// 탈론 또는 인첸트 스크롤 보유량을 초과 되었다
                else if (fail.iErrorCode == 5) //eCSS_RS_FAIL_SCROLL_HAVE_MAX
                {
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "You already hold as many of this item as you can.");
                }
                else
                {
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "",
                        "Email item all fail. " + fail.iErrorCode);
                }
                break;

            case (uint)csDefines.P_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_SUCC:
                sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_SUCC succ = packet.GetStructT<sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_SUCC>(0);
                // The reply's contents are not read. All four attachment ids of the open email are
                // cleared locally, then the view is redrawn from it.
                for (int i = 0; i < 4; i++)
                {
                    curEmailsucc.aItem[i].iID = 0;
                }
                EmailList.UserReadEmail(curEmailsucc);
                Send(false);

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// This opens the screen. It saves and releases the cursor lock, clears any pending state,
    /// reloads the inventory slots, caches the avatar status and taros cap, then shows the list
    /// with compose hidden. After that it hooks the inventory tab's close and help buttons, enters
    /// the email GUI mode and loads the background if it is missing.
    /// </summary>
    private void ReceiveInit(cnEvent recEvent)
    {
        SoundUtil.PlayUIModeSound();

        Logger.Log("EmailMode ReceiveInit");
        GameObject objMgr = GameObject.FindGameObjectWithTag("GlobalManager");
        schecker = objMgr.GetComponent(typeof(SlangChecker)) as SlangChecker;
        recEvent.iReturn = 1;
        bOldLockCursor = Screen.lockCursor;
        Screen.lockCursor = false;
        // Pending state is cleared on entry, so a request left unanswered when the screen last
        // closed cannot keep the GUI disabled.
        Send(false);

        cnEvent inven = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot);
        cnEvent.SendEvent(inven);

        Transform pTransform = UserContainer.GetPlayer();
        ownstatus = pTransform.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;

        // The compose panel cannot offer more taros than the avatar holds when the screen opens.
        // Send and taros replies refresh this value later.
        NewEmail.iMaxOptCount = ownstatus.iTaros;

        EmailList.enabled = true;
        NewEmail.enabled = false;
        EmailList.Init();
        NewEmail.Init();

        inventoryTab.ActiveInventoryTab = 0;
        EmailList.ShowWindow();

        // Removing before adding keeps exactly one subscription per handler, even when the screen
        // is opened again after an Exit that did not unhook them. Removing a delegate that is not
        // subscribed does nothing in C#.
        inventoryTab.closeDialog -= CloseDlg;
        inventoryTab.clickHelp -= ClickHelp;
        inventoryTab.closeDialog += CloseDlg;
        inventoryTab.clickHelp += ClickHelp;
        inventoryTab.ShowWindow();

        cnEvent clicktap = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
        cnEvent.SendEvent(clicktap, (int)GUIMode.eGui_Email);

        if (null == backFillImage)
        {
            backFillImage = AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture;
        }
    }


    /// <summary>
    /// Drops this component's reference to the background texture and then asks the loader to
    /// collect, so the texture can be released while the screen is closed.
    /// </summary>
    public void FreeAssets()
    {
        if (null != backFillImage)
        {
            backFillImage = null;
        }
        JalvelorLoader.GabageCollect();
        Logger.Log("EmailMode Gabage Collect");
    }


    /// <summary>
    /// Undoes ReceiveInit. It leaves the email GUI mode, restores the cursor lock, asks the main
    /// frame to change game mode, clears pending state, stops the UI sound and frees the
    /// background.
    /// </summary>
    void Exit()
    {
        cnEvent hide = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
        cnEvent.SendEvent(hide, (int)GUIMode.eGui_Exit);

        Screen.lockCursor = bOldLockCursor;

        cnEvent mode = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
        cnEvent.SendEvent(mode);

        Send(false);
        SoundUtil.StopUIModeSound();

        FreeAssets();
    }



    #region NEW EMAIL

    /// <summary>
    /// Only reloads the inventory slots. It does not touch the list panel.
    /// </summary>
    private void ComEmail()
    {
        cnEvent mode = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot);
        cnEvent.SendEvent(mode);
    }

    private void ReceiveComEmail(cnEvent recEvent)
    {
        ComEmail();
        recEvent.iReturn = 1;
    }

    #endregion

    #region User Email

    private void ReceiveUserEmail(cnEvent recEvent)
    {
        sP_CL2FE_REQ_PC_RECV_EMAIL_PAGE_LIST send = new sP_CL2FE_REQ_PC_RECV_EMAIL_PAGE_LIST();
        // The page number arrives in slot 0 and is narrowed to sbyte for the request. It is also
        // kept in iCurPage so that a later delete refreshes this same page.
        send.iPageNum = (sbyte)recEvent[0];

        iCurPage = send.iPageNum;

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_RECV_EMAIL_PAGE_LIST)),
                  (uint)csDefines.P_CL2FE_REQ_PC_RECV_EMAIL_PAGE_LIST, send);


        // Pending until a PAGE_LIST success or failure reply arrives.
        Send(true);
        recEvent.iReturn = 1;
    }


    /// <summary>
    /// Switches to compose. Init runs before ShowWindow so no earlier draft is shown.
    /// </summary>
    private void ReceiveNewEmail(cnEvent recEvent)
    {
        EmailList.enabled = false;
        NewEmail.enabled = true;

        NewEmail.Init();
        NewEmail.ShowWindow();

        recEvent.iReturn = 1;
    }


    /// <summary>
    ///  EMAIL GUI MODE를 리턴한다. 0:NewEmail 기본, 1:UserEmail 기본, 2:NewEmail Reply
    /// </summary>
    /// 
    /// <param name="recEvent">gui mode</param>
    private void ReceiveGetEmailMode(cnEvent recEvent)
    {
        // An enabled compose panel always reports Create. Only when compose is off does the list's
        // bComEmail choose between Reply and UserEmail.
        if (NewEmail.enabled == true)
        {
            recEvent[0] = (int)Panel_EmailList.Mode.Create;
        }
        else
        {
            if (EmailList.bComEmail == true)
            {
                recEvent[0] = (int)Panel_EmailList.Mode.Reply;
            }
            else
            {
                recEvent[0] = (int)Panel_EmailList.Mode.UserEmail;
            }
        }
        recEvent.iReturn = 1;
    }
    #endregion

    #region CheckUserEmail
	/// <summary>
	/// The email index arrives in slot 0 as a long. A successful reply makes that email the new
	/// curEmailsucc.
	/// </summary>
	private void ReceiveCheckUserEmail(cnEvent recEvent)
	{
		sP_CL2FE_REQ_PC_READ_EMAIL send = new sP_CL2FE_REQ_PC_READ_EMAIL();
		send.iEmailIndex = (long)recEvent[0];

		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_READ_EMAIL)),
						  (uint)csDefines.P_CL2FE_REQ_PC_READ_EMAIL, send);

		Send(true);
		recEvent.iReturn = 1;	
	}

	#endregion

    #region Buddy

    /// <summary>
    /// The names are passed through SendMessage to a GetBuddyID handler on this GameObject. That
    /// handler must overwrite slot 0 with the buddy's id as a long and slot 1 with the slot as an
    /// sbyte, or the casts below throw. This request does not set pending state.
    /// </summary>
    private void DeleteBuddy()
    {
        cnEvent send = new cnEvent();
        send[0] = firstName;
        send[1] = lastName;
        SendMessage("GetBuddyID", send);

        sP_CL2FE_REQ_REMOVE_BUDDY sendBuddy = new sP_CL2FE_REQ_REMOVE_BUDDY();
        sendBuddy.iBuddyPCUID = (long)send[0];
        sendBuddy.iBuddySlot = (sbyte)send[1];

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_REMOVE_BUDDY)),
            (uint)csDefines.P_CL2FE_REQ_REMOVE_BUDDY, sendBuddy);
    }


    /// <summary>
    /// This only stores the name and asks yes or no. The removal request is built in DeleteBuddy.
    /// </summary>
    private void ReceiveDeleteBuddy(cnEvent recEvent)
    {
        firstName = (string)recEvent[0];
        lastName = (string)recEvent[1];

        cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_YesNo, gameObject, "DeleteBuddy", "", "Remove " + firstName + " from your buddy list?");

        recEvent.iReturn = 1;
    }

    #endregion

    #region Arrange Item

    /// <summary>
    /// The email item slot is 1-based: Update counts from 1, and the success handler subtracts 1.
    /// This method does not set pending state, so each caller decides whether to set it.
    /// </summary>
    private void ArrangeItem(long iIndex, int iEmailSlot, int iInvSlot)
    {
        sP_CL2FE_REQ_PC_RECV_EMAIL_ITEM send = new sP_CL2FE_REQ_PC_RECV_EMAIL_ITEM();

        send.iEmailIndex = iIndex;
        send.iEmailItemSlot = iEmailSlot;
        send.iSlotNum = iInvSlot;

        Logger.Log("ArrangeItem " + iIndex + " " + send.iEmailItemSlot + " " + send.iSlotNum);

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_RECV_EMAIL_ITEM)),
             (uint)csDefines.P_CL2FE_REQ_PC_RECV_EMAIL_ITEM, send);
    }


    private void ReceiveArrangeItem(cnEvent recEvent)
    {
        int iEmailSlot = (int)recEvent[0];
        int iInvSlot = (int)recEvent[1];
        // An email slot of -1 means take every attachment of the open email in one request. Any
        // other value takes that single slot into the given inventory slot.
        if (iEmailSlot == -1)
        {
            sP_CL2FE_REQ_PC_RECV_EMAIL_ITEM_ALL sendEmail = new sP_CL2FE_REQ_PC_RECV_EMAIL_ITEM_ALL();
            sendEmail.iEmailIndex = curEmailsucc.iEmailIndex;
            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_RECV_EMAIL_ITEM_ALL)),
                 (uint)csDefines.P_CL2FE_REQ_PC_RECV_EMAIL_ITEM_ALL, sendEmail);
            Send(true);
        }
        else
        {
            ArrangeItem(curEmailsucc.iEmailIndex, iEmailSlot, iInvSlot);
            Send(true);            
        }

        recEvent.iReturn = 1;
    }

    #endregion

    #region EmailItem
    /// <summary>
    /// Asks for the taros attached to the open email. The success reply zeroes its cash and updates
    /// the avatar's taros.
    /// </summary>
    private void ReceiveEmailCnady(cnEvent recEvent)
    {
        sP_CL2FE_REQ_PC_RECV_EMAIL_CANDY send = new sP_CL2FE_REQ_PC_RECV_EMAIL_CANDY();
        send.iEmailIndex = curEmailsucc.iEmailIndex;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_RECV_EMAIL_CANDY)),
             (uint)csDefines.P_CL2FE_REQ_PC_RECV_EMAIL_CANDY, send);
        Send(true);

        recEvent.iReturn = 1;
    }

    #endregion

    #region Delete Eamil

    /// <summary>
    /// The request always carries five indices. Only the first holds the open email; the other four
    /// are 0. It runs after the player confirms the box raised by ReceiveDeleteEmail, whose
    /// callback name matches this method.
    /// </summary>
    private void DeleteEmail()
    {
        sP_CL2FE_REQ_PC_DELETE_EMAIL send = new sP_CL2FE_REQ_PC_DELETE_EMAIL();

        send.iEmailIndexArray = new long[5];

        for (int i = 0; i < 5; i++)
            send.iEmailIndexArray[i] = 0;

        send.iEmailIndexArray[0] = curEmailsucc.iEmailIndex;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_DELETE_EMAIL)),
           (uint)csDefines.P_CL2FE_REQ_PC_DELETE_EMAIL, send);
        Send(true);
    }


    private void ReceiveDeleteEmail(cnEvent recEvent)
    {
        cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_YesNo, gameObject, "DeleteEmail", "", "Delete this email?");
        recEvent.iReturn = 1;
    }

    #endregion

    #region ReplyEmail

    /// <summary>
    /// Same as ReceiveNewEmail, then the compose panel is prefilled with the id from slot 0 and the
    /// string from slot 1.
    /// </summary>
    private void ReceiveReplyEmail(cnEvent recEvent)
    {
        EmailList.enabled = false;
        NewEmail.enabled = true;

        NewEmail.Init();
        NewEmail.ShowWindow();
        NewEmail.ReplyEmail((long)recEvent[0], (string)recEvent[1]);

        recEvent.iReturn = 1;
    }
    #endregion

    #region NewEmailClose

    /// <summary>
    /// Serves both close and cancel. It returns to the list and refreshes it, and any draft is
    /// discarded.
    /// </summary>
    private void ReceiveNewEmailClose(cnEvent recEvent)
    {
        EmailList.enabled = true;
        NewEmail.enabled = false;
        EmailList.ComEmail();
        recEvent.iReturn = 1;
    }
    #endregion

    #region Select Email
    private void ReceiveSelectBuddy(cnEvent recEvent)
    {
        recEvent.iReturn = 1;
    }

    private void ReceiveSetMoney(cnEvent recEvent)
    {
        recEvent.iReturn = 1;
    }


    /// <summary>
    /// Event slots hold: 0 the recipient id, 1 an ArrayList of inventory items, 2 the subject, 3
    /// the body, and 4 the taros to send.
    /// </summary>
    private void ReceiveSendEmail(cnEvent recEvent)
    {
        sP_CL2FE_REQ_PC_SEND_EMAIL send = new sP_CL2FE_REQ_PC_SEND_EMAIL();

        send.iTo_PCUID = (long)recEvent[0];
        send.iCash = (int)recEvent[4];

        InventoryManagerScript.PlayerInventoryItem temp;
        System.Collections.ArrayList aSlotList = (System.Collections.ArrayList)recEvent[1];
	        
		int iCount = 0;
        // The request has exactly four attachment entries, so the list in slot 1 must hold at most
        // four items. Items fill from the front and the rest are zeroed. Example: two items fill
        // entries 0 and 1, and entries 2 and 3 become all zeros.
        send.aItem = new sEmailItemInfoFromCL[4];
        foreach (InventoryManagerScript.PlayerInventoryItem pii in aSlotList)
        {
            temp = (InventoryManagerScript.PlayerInventoryItem)pii;
			send.aItem[iCount].iSlotNum = temp.SlotID;
            send.aItem[iCount].ItemInven.iID = (short)temp.iID;
			send.aItem[iCount].ItemInven.iOpt = temp.iOpt;
			send.aItem[iCount].ItemInven.iType = (short)temp.ItemType;
            iCount++;
        }

        for (; iCount < 4; iCount++)
        {
            send.aItem[iCount].iSlotNum = 0;
            send.aItem[iCount].ItemInven.iID = 0;
            send.aItem[iCount].ItemInven.iOpt = 0;
            send.aItem[iCount].ItemInven.iType = 0;
        }


        send.szSubject = (string)recEvent[2];
        send.szContent = (string)recEvent[3];

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_SEND_EMAIL)),
           (uint)csDefines.P_CL2FE_REQ_PC_SEND_EMAIL, send);

        Send(true);

        // Stays true until a send success or failure reply clears it.
        NewEmail.bMailSend = true;


        recEvent.iReturn = 1;

        SoundUtil.Playsound("Outgoing_chat");
    }

    #endregion

    #region Email item
    /// <summary>
    /// Sends a single-item request for the open email, like the single-slot path of
    /// ReceiveArrangeItem, but it leaves bSend as it is.
    /// </summary>
    private void ReceiveGetEmailItem(cnEvent recEvent)
    {
        int iEmailSlot = (int)recEvent[0];
        int iInvSlot = (int)recEvent[1];
        ArrangeItem(curEmailsucc.iEmailIndex, iEmailSlot, iInvSlot);

        recEvent.iReturn = 1;
    }
    #endregion

    private void funcP_FE2CL_REP_PC_NEW_EMAIL(csSocketData data)
    {
    }


    private void funcP_FE2CL_REP_PC_READ_EMAIL_SUCC(csSocketData data)
    {
        sP_FE2CL_REP_PC_READ_EMAIL_SUCC recv = data.GetStructT<sP_FE2CL_REP_PC_READ_EMAIL_SUCC>(0);

        // The body is filtered before it is stored, so both curEmailsucc and the panel hold the
        // filtered text.
        schecker.CheckStringIgnoreBlank(ref recv.szContent);
        curEmailsucc = recv;
        EmailList.UserReadEmail(recv);
        SoundUtil.Playsound("Email_arrived");
    }

    private void funcP_FE2CL_REP_PC_READ_EMAIL_FAIL(csSocketData data)
    {
        sP_FE2CL_REP_PC_READ_EMAIL_FAIL recv = data.GetStructT<sP_FE2CL_REP_PC_READ_EMAIL_FAIL>(0);

        // Shows the email index and the error code so the failure can be matched to the request.
        cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "The email could not be read. (" + recv.iEmailIndex + ", " + recv.iErrorCode + ")");

    }


    private void funcP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC(csSocketData data)
    {
        sP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC recv = data.GetStructT<sP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC>(0);
        Logger.Log("funcP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC " + recv.iPageNum);

        // Entries with a nonzero index are copied and their subject filtered. An empty entry only
        // has its index set to 0, so stale fields from an earlier page remain but count as empty.
        // Example: a page with three mails fills entries 0 to 2 and blanks 3 and 4.
        for (int i = 0; i < 5; i++)
        {
            if (recv.aEmailInfo[i].iEmailIndex != 0)
            {
                aEmailInfo[i] = recv.aEmailInfo[i];
            }
            else
            {
                aEmailInfo[i].iEmailIndex = 0;
            }

            if (aEmailInfo[i].iEmailIndex != 0)
            {
                schecker.CheckStringIgnoreBlank(ref aEmailInfo[i].szSubject);
            }
        }

        EmailList.SetUserEmail(aEmailInfo, recv.iPageNum);
    }

    private void funcP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_FAIL(csSocketData data)
    {
        sP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_FAIL recv = data.GetStructT<sP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_FAIL>(0);
        Logger.Log("funcP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_FAIL " + recv.iErrorCode + " " + recv.iPageNum);

        // A failed page shows as empty: all five entries are blanked, and the page number from the
        // reply is still passed on.
        for (int i = 0; i < 5; i++)
        {
            aEmailInfo[i].iEmailIndex = 0;
        }

        EmailList.SetUserEmail(aEmailInfo, recv.iPageNum);
    }

    /// <summary>
    /// Requests page n without setting pending state. The delete-success path calls it and then
    /// clears pending right away, so the page reply arrives while the GUI is enabled.
    /// </summary>
    private void PageList(int n)
    {
        Logger.Log("PageList");
        iCurPage = n;
        sP_CL2FE_REQ_PC_RECV_EMAIL_PAGE_LIST send = new sP_CL2FE_REQ_PC_RECV_EMAIL_PAGE_LIST();
        send.iPageNum = (sbyte)iCurPage;

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_RECV_EMAIL_PAGE_LIST)),
                  (uint)csDefines.P_CL2FE_REQ_PC_RECV_EMAIL_PAGE_LIST, send);
    }

    private void funcP_FE2CL_REP_PC_DELETE_EMAIL_SUCC(csSocketData data)
    {
        PageList(iCurPage);
    }

    private void funcP_FE2CL_REP_PC_DELETE_EMAIL_FAIL(csSocketData data)
    {
        cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "The email could not be deleted.");
    }

    private void funcP_FE2CL_REP_PC_SEND_EMAIL_SUCC(csSocketData data)
    {
        cnEvent SendEvent;
        sP_FE2CL_REP_PC_SEND_EMAIL_SUCC recv = data.GetStructT<sP_FE2CL_REP_PC_SEND_EMAIL_SUCC>(0);

        sItemBase NullItem = new sItemBase();
        NullItem.iID = 0;

        // One event object is reused for every attachment. Each SendEvent call supplies its own
        // slot arguments.
        SendEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.SetEntity);

        for (int i = 0; i < 4; i++)
        {
            // Each sent attachment with a nonzero id and a type other than 7 is removed from its
            // inventory slot. Its id is zeroed first, so the slot receives an empty item at the
            // slot number the server returned.
            if (recv.aItem[i].ItemInven.iID != 0 && recv.aItem[i].ItemInven.iType != 7)
            {
                Logger.Log("funcP_FE2CL_REP_PC_SEND_EMAIL_SUCC " + recv.aItem[i].iSlotNum + " " + recv.aItem[i].ItemInven.iID + " " + recv.aItem[i].ItemInven.iOpt);
                recv.aItem[i].ItemInven.iID = 0;
                cnEvent.SendEvent(SendEvent,
                                    (int)eItemLocation.eIL_Inven,//in tab
                                    0,//main slot
                                    recv.aItem[i].iSlotNum,// id item
                                    recv.aItem[i].ItemInven); // data item
            }
        }

        cnEvent inveventpositions =
            new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot);
        cnEvent.SendEvent(inveventpositions);


        EmailList.enabled = true;
        NewEmail.enabled = false;

        // The inventory-reload event object is passed in only as a carrier for iReturn. ComEmail
        // reloads the inventory slots once more.
        ReceiveComEmail(inveventpositions);
        Logger.Log("EMAIL_SUCC sCandy.iCandy " + recv.iCandy);
        // the postage and the taros sent are gone: the player's taros are what the server reports
        ownstatus.iTaros = recv.iCandy;
        NewEmail.iMaxOptCount = ownstatus.iTaros;
        SoundUtil.Playsound("Action_Sucess");
    }

    /// <summary>
    /// The inventory is reloaded on every success. The open email changes only when the reply names
    /// it.
    /// </summary>
    private void funcP_FE2CL_REP_PC_RECV_EMAIL_ITEM_SUCC(csSocketData data)
    {
        cnEvent inveventpositions =
            new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot);
        cnEvent.SendEvent(inveventpositions);

        sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_SUCC recv = data.GetStructT<sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_SUCC>(0);

        Logger.Log("funcP_FE2CL_REP_PC_RECV_EMAIL_ITEM_SUCC " + recv.iEmailIndex + " " + curEmailsucc.iEmailIndex + " " + recv.iEmailItemSlot);

        if (recv.iEmailIndex == curEmailsucc.iEmailIndex)
        {
            // iEmailItemSlot is 1-based: slot 1 clears aItem[0]. Clearing it is what lets the
            // Update queue move on to the next attachment.
            curEmailsucc.aItem[recv.iEmailItemSlot - 1].iID = 0;
            EmailList.UserReadEmail(curEmailsucc);
        }
    }


    private void funcP_FE2CL_REP_PC_RECV_EMAIL_ITEM_FAIL(csSocketData data)
    {
        sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_FAIL recv = data.GetStructT<sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_FAIL>(0);
        Logger.Log("sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_FAIL " + recv.iErrorCode);

        //인벤토리가 꽉 찼다
        if (recv.iErrorCode == 1)
        {
            cnSystemMessageManager.SendSystemMessageBox(gameObject, 175);
        }
        //인턴트 스크롤
        else if (recv.iErrorCode == 5) //eCSS_RS_FAIL_SCROLL_HAVE_MAX
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "You already hold as many of this item as you can.");
        }
        else
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "",
                "Email item fail. " + recv.iErrorCode);
        }
    }


    private void funcP_FE2CL_REP_PC_RECV_EMAIL_CANDY_SUCC(csSocketData data)
    {
        sP_FE2CL_REP_PC_RECV_EMAIL_CANDY_SUCC recv = data.GetStructT<sP_FE2CL_REP_PC_RECV_EMAIL_CANDY_SUCC>(0);
        Logger.Log("CANDY_SUCC sCandy.iCandy " + recv.iCandy);

        // The open email's taros are zeroed so the list shows them as taken. The avatar's count is
        // replaced by the server's total, and the compose cap follows it.
        curEmailsucc.iCash = 0;
        EmailList.UserCandySucc();

        ownstatus.iTaros = recv.iCandy;

        NewEmail.iMaxOptCount = ownstatus.iTaros;
    }


    private void funcP_FE2CL_REP_PC_RECV_EMAIL_CANDY_FAIL(csSocketData data)
    {
        sP_FE2CL_REP_PC_RECV_EMAIL_CANDY_FAIL recv = data.GetStructT<sP_FE2CL_REP_PC_RECV_EMAIL_CANDY_FAIL>(0);
        Logger.Log("sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_FAIL " + recv.iErrorCode);
        // Code 1 reports the taros limit, code 5 the hold-limit notice, and any other code a
        // generic box with the code.
        if (recv.iErrorCode == 1)
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "You cannot hold any more taros.");
        }
        else if (recv.iErrorCode == 5)  //eCSS_RS_FAIL_SCROLL_HAVE_MAX
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "You already hold as many of this item as you can.");
        }
        else
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "",
                "Email taros fail. " + recv.iErrorCode);
        }
    }

    private void funcP_FE2CL_REP_PC_SEND_EMAIL_FAIL(csSocketData data)
    {
        sP_FE2CL_REP_PC_SEND_EMAIL_FAIL recv = data.GetStructT<sP_FE2CL_REP_PC_SEND_EMAIL_FAIL>(0);

        // The checks are separate, and at most one code matches. Codes 1, 2, 3, 6, 7 and 8 show a
        // generic box with the code. Codes 4, 5 and 9 have their own text. Any other code shows
        // nothing.
        if (recv.iErrorCode == 1) //eCSS_RS_FAIL_UNKNOWN
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "",
                "ERROR!\nMail Error. " + recv.iErrorCode);
        }

        if (recv.iErrorCode == 2) //eCSS_RS_FAIL_BAD_CHAR_NAME
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "",
                "ERROR!\nMail Error. " + recv.iErrorCode);
        }

        if (recv.iErrorCode == 3) //eCSS_RS_FAIL_IGNORE_BUDDY
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "",
                "ERROR!\nMail Error. " + recv.iErrorCode);
        }

        if (recv.iErrorCode == 4) //CSToCS_RS_FAIL_SLANG_CHECK
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "",
				"ERROR!\nYour message contains improper language and cannot be sent. Please make corrections and try sending the email again.");
        }

        if (recv.iErrorCode == 5) //eCSS_RS_FAIL_ENOUGH_CANDY
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "You do not have enough taros.");
        }

        if (recv.iErrorCode == 6) //eCSS_RS_FAIL_NOT_FOUND_ITEM
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "",
                "ERROR!\nMail Error. " + recv.iErrorCode);
        }

        if (recv.iErrorCode == 7) //eCSS_RS_FAIL_ENOUGH_ITEM
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "",
                "ERROR!\nMail Error. " + recv.iErrorCode);
        }

        if (recv.iErrorCode == 8) //eCSS_RS_FAIL_INCONSIST_ITEM
        {
            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "",
                "ERROR!\nMail Error. " + recv.iErrorCode);
        }

		if (recv.iErrorCode == 9) //eCSS_RS_FAIL_CANT_ACADEMY_EMAIL
		{
			cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, gameObject, "", "",
				"EMAIL ERROR!\nYou cannot send messages with attachments (items and/or Taros) to or from the Academy. Please remove any attachments and try again. ");
		}
    }

    void OnGUI()
    {
        GUI.depth = 11;

		// The rect is 1920 by 1440 and centred on the screen. Example: on a 1280 by 720 screen it
		// starts at (-320, -360), so the texture is fitted inside a rect that is larger than the
		// screen.
		var r = new Rect((Screen.width - 1920)/2, (Screen.height - 1440)/2, 1920, 1440);
        GUI.DrawTexture(r, backFillImage, ScaleMode.ScaleToFit);

        // The list and the inventory draw here after the background. The compose panel is not
        // drawn by this method.
        EmailList.DoGUI();
        inventoryTab.DoGUI();
    }

    /// <summary>
    /// This is the only place the pending flag is written. It is copied to the list, compose and
    /// inventory panels so they all block input together.
    /// </summary>
    void Send(bool send)
    {
        bSend = send;

        EmailList.bSend = send;
        NewEmail.bSend = send;
        inventoryTab.bSend = send;
    }

    void ClickHelp()
    {
        // Opens the help guide with argument 0. Update keeps the GUI disabled while
        // GameFrame.bHelp is set.
        cnEvent mode = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.INIT_HELP_GUIDE_FIELDOFJUDGEMENT);
        cnEvent.SendEvent(mode, 0);
    }

    #region Delete Item
    /// <summary>
    /// The item arrives in slot 1. Its slot is stored for DeleteItemOk, whose name is given to the
    /// confirmation box (stock message 153). For general items the box also gets the item's iOpt as
    /// iDeleteNums.
    /// </summary>
    public void DeleteItem(cnEvent myevent)
    {
        InventoryManagerScript.PlayerInventoryItem item = (InventoryManagerScript.PlayerInventoryItem)myevent[1];

        iDeleteItem = item.SlotID;

        cnSystemMessageElement element = cnSystemMessageManager.SendSystemMessageBox(gameObject, 153,
            "DeleteItemOk");

        element.IconTexture = item.icon;

        if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
        {
            element.iDeleteNums = item.iOpt;
        }
    }


    /// <summary>
    /// Runs after confirmation and deletes from the inventory slot saved by DeleteItem. Pending
    /// state holds until a delete reply arrives.
    /// </summary>
    void DeleteItemOk()
    {
        sP_CL2FE_REQ_PC_ITEM_DELETE popup;
        popup.iSlotNum = iDeleteItem;
        popup.eIL = eItemLocation.eIL_Inven;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ITEM_DELETE)),
            (uint)csDefines.P_CL2FE_REQ_PC_ITEM_DELETE, popup);
        Send(true);
    }
    #endregion

    #region Hammer Item
    /// <summary>
    /// Stores the item's slot for HammerItemOk, whose name is given to confirmation box 257, and
    /// shows the item's icon in that box.
    /// </summary>
    public void HammerItem(cnEvent myevent)
    {
        InventoryManagerScript.PlayerInventoryItem item = (InventoryManagerScript.PlayerInventoryItem)myevent[1];

        iHammerItem = item.SlotID;

        cnSystemMessageElement element = cnSystemMessageManager.SendSystemMessageBox(gameObject, 257,
            "HammerItemOk");

        element.IconTexture = item.icon;
    }

    /// <summary>
    /// Disassembles the slot saved by HammerItem. Either disassemble reply clears the pending state
    /// it sets.
    /// </summary>
    void HammerItemOk()
    {
        sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM send;
        send.iItemSlot = iHammerItem;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM)),
                    (uint)csDefines.P_CL2FE_REQ_PC_DISASSEMBLE_ITEM, send);
        Send(true);
    }
    #endregion
}
