/*
 * Keeps the client's copy of the buddy list and handles server replies about buddies, buddy and
 * group chat, blocking and warping to a buddy. Awake fills arrayCallFunc, a table indexed by
 * FuncType. ReceiveEvent then sends each incoming cnEvent to the handler at its FuncNumber. Most
 * handlers read a csSocketData from event slot 0, decode a packet struct, and then either update
 * m_sBuddyList, pass the data to the chat GUI in pGUIChat, or send a reply packet. Update polls
 * buddy state every ten seconds while the buddy chat tab is open, and ticks the warp cooldown down
 * once a second. The flags bRemoveBuddy and bBuddyWarpToGroup are set by one event and read by a
 * later handler, so those events must arrive in that order.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using UnityEngine;

[System.Serializable]
public class cnBuddySystemManager : MonoBehaviour
{
    public static string OwnName = "BuddyManager";

    /// <summary>
    /// Written by the other-shard warp handler from the reply's channel number; no other code in
    /// this class reads it.
    /// </summary>
    public int m_iChannelNum = 0;

    /// <summary>
    /// Buddy_Number_Max sizes m_sBuddyList and sets the bound for every slot check and for the
    /// loops over the list.
    /// </summary>
    public enum NumDef
    {
        Buddy_Number_Max =  50,                
    };

    /// <summary>
    /// Each value is an index into arrayCallFunc, and Max gives the table length. The last three
    /// entries go to handlers that read no packet; they only set a flag or answer a query.
    /// </summary>
    public  enum FuncType
	{   
        FE2CL_PC_BUDDY_WARP_OTHER_SHARD_SUCC,
        FE2CL_PC_BUDDYLIST_INFO_SUCC, 
        FE2CL_SEND_BUDDY_MENUCHAT_MESSAGE_SUCC,   
        FE2CL_SEND_BUDDY_FREECHAT_MESSAGE_SUCC,   
        FE2CL_SEND_BUDDY_FREECHAT_MESSAGE_FAIL, 
        FE2CL_SET_BUDDY_BLOCK_SUCC,
        FE2CL_REMOVE_BUDDY_SUCC,
        FE2CL_GET_BUDDY_STYLE_SUCC,   
        FE2CL_GET_BUDDY_STATE_SUCC,
        FE2CL_REQUEST_MAKE_BUDDY_SUCC,
        FE2CL_ACCEPT_MAKE_BUDDY_SUCC, 
        FE2CL_ACCEPT_MAKE_BUDDY_FAIL, 
        FE2CL_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER, 
        FE2CL_REQUEST_MAKE_BUDDY_FAIL,  
        FE2CL_GET_BUDDY_STATE_FAIL, 
        FE2CL_REMOVE_BUDDY_FAIL, 
        FE2CL_SET_PC_BLOCK_SUCC, 
        FE2CL_PC_BUDDY_WARP_FAIL, 

        FE2CL_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC, 
        FE2CL_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC, 
        FE2CL_SEND_ALL_GROUP_MENUCHAT_MESSAGE_FAIL, 
        FE2CL_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL, 

        FE2CL_SEND_ANY_GROUP_MENUCHAT_MESSAGE_SUCC, 
        FE2CL_SEND_ANY_GROUP_FREECHAT_MESSAGE_SUCC, 
        FE2CL_SEND_ANY_GROUP_MENUCHAT_MESSAGE_FAIL, 
        FE2CL_SEND_ANY_GROUP_FREECHAT_MESSAGE_FAIL, 

        P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC,
        P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL,
        P_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL, 

        P_FE2CL_REP_PC_BUDDY_WARP_SAME_SHARD_SUCC, 

        OnBuddyWarpToGroup,
        SetRemoveBuddy,        
        GetBlockInform,

        Max,
	}

    /// <summary>
    /// Every entry below Max is assigned in Awake, so ReceiveEvent must not run before Awake.
    /// </summary>
    private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];    

    //BuddyList
    public sBuddyBaseInfo[] m_sBuddyList = new sBuddyBaseInfo[(int)NumDef.Buddy_Number_Max];
    /// <summary>
    /// Number of filled buddy slots. The list-info and accept handlers raise it, Awake and InitList
    /// reset it, and Update polls state only while it is above zero.
    /// </summary>
    public int m_iBuddyListNum = 0;    

    /// <summary>
    /// Assigned through SetChatClass. Most handlers and the cooldown tick in Update call into it
    /// directly, so it must be set before those events arrive.
    /// </summary>
    public CnGuiChat pGUIChat;
    /// <summary>
    /// Found in the scene in Awake and checked again after an other-shard warp; stays null if the
    /// scene had none.
    /// </summary>
    private CnCharSelectionMode charSelectionMode;
    
    /// <summary>
    /// Set by the SetRemoveBuddy event. The next block-success reply reads it, turns it into a
    /// remove request and clears it.
    /// </summary>
    private bool bRemoveBuddy = false;

    /// <summary>
    /// Signature shared by every entry in arrayCallFunc; each handler gets the whole event and
    /// reads what it needs by slot.
    /// </summary>
    public delegate void ManagerFunc(cnEvent myevent);

    /// <summary>
    /// Seconds of warp cooldown left. Update lowers it by one per elapsed second and copies each
    /// new value into pGUIChat.m_iBuddyWarpCoolTime.
    /// </summary>
    public int m_iBuddyWarpCooltime;
    /// <summary>
    /// Real time of the last buddy-state poll; ResetReFreshTime moves it to now, which pushes the
    /// next poll a full ten seconds away.
    /// </summary>
    private float fRefreshTime = 0;

    /// <summary>
    /// Sampled from Time.realtimeSinceStartup at the top of each Update, so pausing through
    /// Time.timeScale does not stop the timers.
    /// </summary>
    private float fTime;
    /// <summary>
    /// Time of the last cooldown tick. It is public, so code that starts a cooldown can set it; if
    /// it is stale, the first tick comes on the next frame.
    /// </summary>
    public float fCooltimeChk = 0;

    public bool bBuddyWarpToGroup = false;
    /// <summary>
    /// Public value copied into a slot's iID when a block reply arrives outside the remove flow.
    /// </summary>
    public int saveIDforIgnoreNew;

    public void SetChatClass(CnGuiChat pClass)
    {
        pGUIChat = pClass;
    }

    /// <summary>
    /// Takes a long so that slot fields of any integer width can be checked. With the limit of 50,
    /// slot 49 passes, while -1 and 50 fail.
    /// </summary>
    private bool IsValidSlot(long iSlot)
    {
        return iSlot >= 0 && iSlot < (int)NumDef.Buddy_Number_Max;
    }

    /// <summary>
    /// Registers the handlers before any event can be dispatched, then resets the list count and
    /// the group-warp flag.
    /// </summary>
    void Awake()
    {
        arrayCallFunc[(int)FuncType.FE2CL_PC_BUDDY_WARP_OTHER_SHARD_SUCC] =              new ManagerFunc(func_FE2CL_PC_BUDDY_WARP_OTHER_SHARD_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_PC_BUDDYLIST_INFO_SUCC] =                      new ManagerFunc(func_FE2CL_PC_BUDDYLIST_INFO_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_SEND_BUDDY_MENUCHAT_MESSAGE_SUCC] =            new ManagerFunc(func_FE2CL_SEND_BUDDY_MENUCHAT_MESSAGE_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_SEND_BUDDY_FREECHAT_MESSAGE_SUCC] =            new ManagerFunc(func_FE2CL_SEND_BUDDY_FREECHAT_MESSAGE_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_SEND_BUDDY_FREECHAT_MESSAGE_FAIL] =            new ManagerFunc(func_FE2CL_SEND_BUDDY_FREECHAT_MESSAGE_FAIL);
        arrayCallFunc[(int)FuncType.FE2CL_SET_BUDDY_BLOCK_SUCC] =                        new ManagerFunc(func_FE2CL_SET_BUDDY_BLOCK_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_REMOVE_BUDDY_SUCC] =                           new ManagerFunc(func_FE2CL_REMOVE_BUDDY_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_GET_BUDDY_STYLE_SUCC] =                        new ManagerFunc(func_FE2CL_GET_BUDDY_STYLE_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_GET_BUDDY_STATE_SUCC] =                        new ManagerFunc(func_FE2CL_GET_BUDDY_STATE_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_REQUEST_MAKE_BUDDY_SUCC] =                     new ManagerFunc(func_FE2CL_REQUEST_MAKE_BUDDY_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_ACCEPT_MAKE_BUDDY_SUCC] =                      new ManagerFunc(func_FE2CL_ACCEPT_MAKE_BUDDY_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_ACCEPT_MAKE_BUDDY_FAIL] =                      new ManagerFunc(func_FE2CL_ACCEPT_MAKE_BUDDY_FAIL);
        arrayCallFunc[(int)FuncType.FE2CL_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER] =         new ManagerFunc(func_FE2CL_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER);
        arrayCallFunc[(int)FuncType.FE2CL_REQUEST_MAKE_BUDDY_FAIL]=                      new ManagerFunc(func_FE2CL_REQUEST_MAKE_BUDDY_FAIL);
        arrayCallFunc[(int)FuncType.FE2CL_GET_BUDDY_STATE_FAIL] =                        new ManagerFunc(func_FE2CL_GET_BUDDY_STATE_FAIL);
        arrayCallFunc[(int)FuncType.FE2CL_REMOVE_BUDDY_FAIL] =                           new ManagerFunc(func_FE2CL_REMOVE_BUDDY_FAIL);
        arrayCallFunc[(int)FuncType.FE2CL_SET_PC_BLOCK_SUCC]=                            new ManagerFunc(func_FE2CL_SET_PC_BLOCK_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_PC_BUDDY_WARP_FAIL]=                           new ManagerFunc(func_FE2CL_PC_BUDDY_WARP_FAIL);

        arrayCallFunc[(int)FuncType.FE2CL_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC] = new ManagerFunc(func_FE2CL_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC] = new ManagerFunc(func_FE2CL_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_SEND_ALL_GROUP_MENUCHAT_MESSAGE_FAIL] = new ManagerFunc(func_FE2CL_SEND_ALL_GROUP_MENUCHAT_MESSAGE_FAIL);
        arrayCallFunc[(int)FuncType.FE2CL_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL] = new ManagerFunc(func_FE2CL_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL);

        arrayCallFunc[(int)FuncType.FE2CL_SEND_ANY_GROUP_MENUCHAT_MESSAGE_SUCC] = new ManagerFunc(func_FE2CL_SEND_ANY_GROUP_MENUCHAT_MESSAGE_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_SEND_ANY_GROUP_FREECHAT_MESSAGE_SUCC] = new ManagerFunc(func_FE2CL_SEND_ANY_GROUP_FREECHAT_MESSAGE_SUCC);
        arrayCallFunc[(int)FuncType.FE2CL_SEND_ANY_GROUP_MENUCHAT_MESSAGE_FAIL] = new ManagerFunc(func_FE2CL_SEND_ANY_GROUP_MENUCHAT_MESSAGE_FAIL);
        arrayCallFunc[(int)FuncType.FE2CL_SEND_ANY_GROUP_FREECHAT_MESSAGE_FAIL] = new ManagerFunc(func_FE2CL_SEND_ANY_GROUP_FREECHAT_MESSAGE_FAIL);

        arrayCallFunc[(int)FuncType.P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC] = new ManagerFunc(func_P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC);
        arrayCallFunc[(int)FuncType.P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL] = new ManagerFunc(func_P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL);
        arrayCallFunc[(int)FuncType.P_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL] = new ManagerFunc(func_P_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL);

        arrayCallFunc[(int)FuncType.P_FE2CL_REP_PC_BUDDY_WARP_SAME_SHARD_SUCC] = new ManagerFunc(func_P_FE2CL_REP_PC_BUDDY_WARP_SAME_SHARD_SUCC);
        arrayCallFunc[(int)FuncType.SetRemoveBuddy] = new ManagerFunc(func_SetRemoveBuddy);
        arrayCallFunc[(int)FuncType.OnBuddyWarpToGroup] = new ManagerFunc(func_OnBuddyWarpToGroup);
        arrayCallFunc[(int)FuncType.GetBlockInform] = new ManagerFunc(func_GetBlockInform);

        m_iBuddyListNum = 0;

        // May return null when no character-selection mode object exists yet; the warp handler
        // allows for that.
        charSelectionMode = FindObjectOfType(typeof(CnCharSelectionMode)) as CnCharSelectionMode;

        bBuddyWarpToGroup = false;
    }

    /// <summary>
    /// Only marks that a warp to a group member is under way; the same-shard warp reply reads this
    /// flag and clears it.
    /// </summary>
    private void func_OnBuddyWarpToGroup(cnEvent myevent)
    {
        bBuddyWarpToGroup = true;
    }

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
        fTime = Time.realtimeSinceStartup;

        // Polling runs only while chat exists, is enabled, and its send filter equals the third
        // tab name.
        if (pGUIChat && pGUIChat.bChatEnable == true)
        {
            if (pGUIChat.SendFilter == pGUIChat.TabName[2])
            {
                // Example: with fRefreshTime at 0, a frame at 9.5 s sends nothing, a frame at 10.2
                // s sends and stores 10.2, and the next poll needs a frame after 20.2 s.
                if (fTime - fRefreshTime > 10.0f)
                {
                    fRefreshTime = fTime;

                    // An empty list skips the request but still moves the timer, so the next check
                    // waits another ten seconds.
                    if (m_iBuddyListNum > 0)
                    {                        
                        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_GET_BUDDY_STATE)), (int)csDefines.P_CL2FE_REQ_GET_BUDDY_STATE, new sP_CL2FE_REQ_GET_BUDDY_STATE());
                    }
                }
            }
        }

        // Ticks happen per frame, so each takes slightly more than one second. Example: a value of
        // 3 ticks at about 1.0x, 2.0x and 3.0x seconds and then stops at 0.
        if (m_iBuddyWarpCooltime > 0)
        {
            if (fTime - fCooltimeChk > 1.0f)
            {
                m_iBuddyWarpCooltime--;
                fCooltimeChk = fTime;

                pGUIChat.m_iBuddyWarpCoolTime = m_iBuddyWarpCooltime;
            }
        }
    }

    /// <summary>
    /// Called from outside to delay the next automatic state poll by a full ten seconds from now.
    /// </summary>
    public void ResetReFreshTime()
    {
        fRefreshTime = Time.realtimeSinceStartup;
    }

    //Call Event In Manager
    public void ReceiveEvent(cnEvent myevent)
    {
        // FuncNumber must be a valid FuncType index; any value outside 0 to Max-1 throws
        // IndexOutOfRangeException on the array.
        arrayCallFunc[myevent.FuncNumber](myevent);
    }


    /// <summary>
    /// On a same-shard warp, either swallows the reply for a group warp or shows the load screen
    /// and leaves the current group.
    /// </summary>
    public void func_P_FE2CL_REP_PC_BUDDY_WARP_SAME_SHARD_SUCC(cnEvent myEvent)
    {
        //이동하기전에 이미 그룹리스트에 있는-_-- 
        if (bBuddyWarpToGroup)
        {
            // Clears the flag so that only this one reply is skipped; the next same-shard warp
            // goes through the leave path.
            bBuddyWarpToGroup = false;
            return;
        }

        bBuddyWarpToGroup = false;

        //그룹없애고  
        Logger.Log("CL2FE_GROUP_LEAVE");
        // The load-screen event is sent before the group-leave packet.
        cnEvent newevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.LOAD_SCREEN);
        cnEvent.SendEvent(newevent);     
               
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_GROUP_LEAVE)), (int)csDefines.P_CL2FE_REQ_PC_GROUP_LEAVE, new sP_CL2FE_REQ_PC_GROUP_LEAVE());
    }

    /// <summary>
    /// Handles an incoming buddy request that came from a search by name. It prepares the accept
    /// packet, ignores requests that carry the local player's own PC UID, and then either declines
    /// at once or asks the player.
    /// </summary>
    public void func_P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC>(0);
        sP_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY g_SENDPKT = new sP_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY();

        // The reply names the requester by PC UID, taken from the request.
        g_SENDPKT.iBuddyPCUID = g_RECVPKT.iPCUID;

        Transform tmpPlayer = UserContainer.GetPlayer();
        Status tmpStatus = tmpPlayer.GetComponent(typeof(Status)) as Status;

        if (g_RECVPKT.iPCUID == tmpStatus.iUniqueID)
        {
            return;
        }

        // Without a checked name, a requester with PC UID 12345 is shown and sent as "Player" /
        // "12345".
        if (g_RECVPKT.iNameCheckFlag != 1)
        {
            g_RECVPKT.szFirstName = "Player";
            g_RECVPKT.szLastName = g_RECVPKT.iPCUID.ToString();
        }

        g_SENDPKT.szFirstName = g_RECVPKT.szFirstName;
        g_SENDPKT.szLastName = g_RECVPKT.szLastName;

        // With the buddy option off, the request is declined at once with iAcceptFlag 0 and no
        // prompt appears.
        if (cnOption.socialOption.bBuddy == false)
        {
            g_SENDPKT.iAcceptFlag = 0;

            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY)), (int)csDefines.P_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY, g_SENDPKT);
            return;
        }

        // The two strings match the names of the accept and reject methods below, and the prompt
        // hands them g_SENDPKT as their argument.
        cnGUINanocom.SendMessageBox(gameObject, 0, (int)cnMessageCodeTable.Code.MSG_REQUEST_ADD_BUDDY, (int)cnNanoMessage.NanoComType.eBtn_Buddy, g_SENDPKT, "func_P_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY", "func_P_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY_REJECT", g_RECVPKT.szFirstName + " " + g_RECVPKT.szLastName);
    }
    
    /// <summary>
    /// Accept path of the name-search prompt: sets iAcceptFlag to 1 and sends the prepared packet.
    /// </summary>
    private void func_P_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY(System.Object obj)
    {
        sP_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY g_SENDPKT = (sP_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY)obj;
        g_SENDPKT.iAcceptFlag = 1;

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY)), (int)csDefines.P_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY, g_SENDPKT);
    }

    /// <summary>
    /// Reject path of the same prompt: sends the same packet with iAcceptFlag 0.
    /// </summary>
    private void func_P_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY_REJECT(System.Object obj)
    {
        sP_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY g_SENDPKT = (sP_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY)obj;
        g_SENDPKT.iAcceptFlag = 0;

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY)), (int)csDefines.P_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY, g_SENDPKT);
    }
    
    /// <summary>
    /// Maps the accept-fail error code to a message. Codes 1 to 6 are handled, and 3 and 6 both
    /// give the busy message. Any other code leaves StrID at 0, so no box appears.
    /// </summary>
    public void func_P_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL>(0);
        int StrID = 0;

        if (g_RECVPKT.iErrorCode == 1)
        {
            StrID = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_SELF;
        }
        if (g_RECVPKT.iErrorCode == 2)
        {
            StrID = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_NOT_FOUND;
        }
        if (g_RECVPKT.iErrorCode == 3)
        {
            StrID = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_BUSY;
        }
        if (g_RECVPKT.iErrorCode == 4)
        {
            StrID = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_ALREADY_EXISTANCE;
        }
        if (g_RECVPKT.iErrorCode == 5)
        {
            StrID = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_INITVALUE_01;
        }
        if (g_RECVPKT.iErrorCode == 6)
        {
            StrID = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_BUSY;
        }

        Transform tmpPlayer = UserContainer.GetPlayer();
        Status tmpStatus = tmpPlayer.GetComponent(typeof(Status)) as Status;

        // A failure that names the local player's own PC UID is dropped without a message.
        if (tmpStatus.iUniqueID == g_RECVPKT.iPCUID)
        {
            return;
        }

        if (StrID > 0)
        {            
            // Applies the same "Player" plus PC UID name fallback as the request handler before
            // the name is shown.
            if (g_RECVPKT.iNameCheckFlag != 1)
            {
                g_RECVPKT.szFirstName = "Player";
                g_RECVPKT.szLastName = g_RECVPKT.iPCUID.ToString();
            }

            cnGUINanocom.SendMessageBox(gameObject, 0, StrID, (int)cnNanoMessage.NanoComType.eBtn_OK, null, "", "", g_RECVPKT.szFirstName + " " + g_RECVPKT.szLastName);
        }
    }

    /// <summary>
    /// Uses its own error numbering, separate from the accept-fail handler: 1 offline, 2 self, 3
    /// already a buddy, 4 init value, 5 not found. The name from the packet is shown as sent, with
    /// no fallback.
    /// </summary>
    public void func_P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL(cnEvent myEvent)
    {    
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL>(0);
        int StrID = 0;

        if (g_RECVPKT.iErrorCode == 1)
        {
            StrID = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_OFF_LINE;
        }
        if (g_RECVPKT.iErrorCode == 2)
        {
            StrID = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_SELF;
        }
        if (g_RECVPKT.iErrorCode == 3)
        {
            StrID = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_ALREADY_EXISTANCE;
        }
        if (g_RECVPKT.iErrorCode == 4)
        {
            StrID = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_INITVALUE_01;
        }
        if (g_RECVPKT.iErrorCode == 5)
        {
            StrID = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_NOT_FOUND;
        }

        Logger.Log("func_P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL ------ iErrorCode : " + g_RECVPKT.iErrorCode );
        if (StrID > 0)
        {
            cnGUINanocom.SendMessageBox(gameObject, 0, StrID, (int)cnNanoMessage.NanoComType.eBtn_OK, null, "", "", g_RECVPKT.szFirstName + " " + g_RECVPKT.szLastName);
        }
        
    }
    
    /// <summary>
    /// Marks every slot as empty by setting iPCUID to 0, the value IsBlockedU skips. Names, block
    /// flags and states stay until the slot is overwritten.
    /// </summary>
    public void InitList()
    {
        m_iBuddyListNum = 0;
        for (int i = 0; i < (int)NumDef.Buddy_Number_Max; ++i)
        {
            m_sBuddyList[i].iPCUID = 0;
        }
    }    

    /// <summary>
    /// Accept path of the in-world request prompt. The packet already carries iAcceptFlag 1 from
    /// the handler that built it, so it is sent unchanged.
    /// </summary>
    private void func_P_CL2FE_REQ_ACCEPT_MAKE_BUDDY(System.Object obj)
    {
        sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY g_SENDPKT = (sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY)obj;

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY)), (int)csDefines.P_CL2FE_REQ_ACCEPT_MAKE_BUDDY, g_SENDPKT);
    }

    /// <summary>
    /// Reject path of the in-world request prompt: sends the prepared packet with iAcceptFlag 0.
    /// </summary>
    private void func_P_CL2FE_REQ_ACCEPT_MAKE_BUDDY_REJECT(System.Object obj)
    {
        sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY g_SENDPKT = (sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY)obj;
        g_SENDPKT.iAcceptFlag = 0;

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY)), (int)csDefines.P_CL2FE_REQ_ACCEPT_MAKE_BUDDY, g_SENDPKT);
    }

    /// <summary>
    /// Starts a warp to a buddy on another shard by moving the client back through login with the
    /// new shard chosen. The events go out in this order: select the shard in login and server
    /// selection, return the main game to character, clear, warp shard, hide menu, load screen,
    /// clear missions and shinies, reset music and play the shard's lobby music, and check the
    /// group.
    /// </summary>
    public void func_FE2CL_PC_BUDDY_WARP_OTHER_SHARD_SUCC(cnEvent myEvent)
    {
        cnSystemMessageManager.SetFocusOUt(false);

        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_PC_BUDDY_WARP_OTHER_SHARD_SUCC g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_PC_BUDDY_WARP_OTHER_SHARD_SUCC>(0);

        m_iChannelNum = g_RECVPKT.iChannelNum;

        cnEvent newevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)CnLoginMode.FuncType.SetSelectedServer);
        // The login mode gets the shard as sbyte and the server selection mode gets it as int;
        // each cast matches what that mode's event is given here.
        cnEvent.SendEvent(newevent, (int)eGameMode.Login, (sbyte)g_RECVPKT.iShardNum);

        newevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)CnServerSelectionMode.FuncType.SetSelectedServer);
        cnEvent.SendEvent(newevent, (int)eGameMode.ServerSelection, (int)g_RECVPKT.iShardNum);

        newevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.ToCharacter);
        cnEvent.SendEvent(newevent, (int)eGameMode.MainGame);

        newevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FIRST_USE_CLEAR);
        cnEvent.SendEvent(newevent);

        newevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)CnLoginMode.FuncType.WarpShard);
        cnEvent.SendEvent(newevent, (int)eGameMode.Login);

        newevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.HideMenu);
        cnEvent.SendEvent(newevent, (int)eGameMode.MainGame);

        newevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.LOAD_SCREEN);
        cnEvent.SendEvent(newevent);

        newevent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.RemoveAll);
        cnEvent.SendEvent(newevent);

        newevent = new cnEvent((int)cnEvent.ManagerType.Shiny, (int)cnShinyContainer.FuncType.RemoveAll);
        // Slot 0 is set to 1 for the shiny RemoveAll event, and that is the only parameter it gets
        // here.
        newevent[0] = 1;
        cnEvent.SendEvent(newevent);

        newevent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
        cnEvent.SendEvent(newevent);

        newevent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.PlayLobbyMusic);
        newevent[0] = g_RECVPKT.iShardNum;
        cnEvent.SendEvent(newevent);

        newevent = new cnEvent((int)cnEvent.ManagerType.Group, (int)cnGroupManager.FuncType.CheckGroup);
        cnEvent.SendEvent(newevent);

        // The search runs again only when a cached instance exists. A destroyed Unity object tests
        // false, and the new search picks up a replacement before Play is called.
        if (charSelectionMode)
        {
            charSelectionMode = FindObjectOfType(typeof(CnCharSelectionMode)) as CnCharSelectionMode;
            if (charSelectionMode)
            {
                charSelectionMode.Play();
            }
        }
               

        cnSystemMessageManager.SetFocusOUt(false);
    }

    /// <summary>
    /// Fills buddy slots from a list packet. iListNum is the first slot and iBuddyCnt entries
    /// follow the header, so the list can come in several packets.
    /// </summary>
    public void func_FE2CL_PC_BUDDYLIST_INFO_SUCC(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];        

        Logger.Log("BuddyList info succ");

        sP_FE2CL_REP_PC_BUDDYLIST_INFO_SUCC g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_PC_BUDDYLIST_INFO_SUCC>(0);

        for (int i = 0; i < g_RECVPKT.iBuddyCnt; ++i )
        {
            // Stops at the first slot past the end. Example: iListNum 40 with iBuddyCnt 15 fills
            // slots 40 to 49 and stops when i reaches 10.
            if (!IsValidSlot(i + g_RECVPKT.iListNum))
            {
                break;
            }

            // Entry i starts after the header at SizeOf(header) + SizeOf(sBuddyBaseInfo) * i; for
            // i = 2 that is the header size plus two entry sizes.
            sBuddyBaseInfo sBuddyInfo = RecvData.GetStructT<sBuddyBaseInfo>(Marshal.SizeOf(typeof(sP_FE2CL_REP_PC_BUDDYLIST_INFO_SUCC)) + Marshal.SizeOf(typeof(sBuddyBaseInfo)) * i);
            m_sBuddyList[g_RECVPKT.iListNum + i] = sBuddyInfo;            
            // Each loaded buddy gets a new empty chat history list keyed by PC UID.
            pGUIChat.m_sBuddyChatStrings[sBuddyInfo.iPCUID] = new ArrayList();
        }

        m_iBuddyListNum += g_RECVPKT.iBuddyCnt;

        return;
    }


    /// <summary>
    /// Menu chat from a buddy is passed straight to the chat GUI for display.
    /// </summary>
    public void func_FE2CL_SEND_BUDDY_MENUCHAT_MESSAGE_SUCC(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_SEND_BUDDY_MENUCHAT_MESSAGE_SUCC g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_SEND_BUDDY_MENUCHAT_MESSAGE_SUCC>(0);

        pGUIChat.ReceiveBuddyMenuChat(g_RECVPKT);
    }

    /// <summary>
    /// Maps free-chat failure codes 5, 3 and 2 to block messages. Any other code shows nothing, but
    /// the failure is still passed to the GUI.
    /// </summary>
    public void func_FE2CL_SEND_BUDDY_FREECHAT_MESSAGE_FAIL(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_FAIL g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_FAIL>(0);

        int nStrnum = 0;

        if (g_RECVPKT.iErrorCode == 5)
        {
            nStrnum = (int)cnMessageCodeTable.Code.MSG_BUDDY_CHAT_FAIL_BUDDY_STATEBLOCK;
        }
        else if (g_RECVPKT.iErrorCode == 3)
        {
            nStrnum = (int)cnMessageCodeTable.Code.MSG_BUDDY_CHAT_FAIL_DEFUALTBLOCK;
        }
        else if (g_RECVPKT.iErrorCode == 2)
        {
            nStrnum = (int)cnMessageCodeTable.Code.MSG_BUDDY_CHAT_FAIL_IGNOREBLOCK;
        }    

        if (nStrnum > 0)
        {
            // The name comes from the slot in pGUIChat.iSendIndex, the buddy the chat was sent to.
            // An unchecked name falls back to the localized "Player" plus the PC UID.
            if (m_sBuddyList[pGUIChat.iSendIndex].iNameCheckFlag != 1)
            {
                cnGUINanocom.SendMessageBox(gameObject, 0, nStrnum, (int)cnNanoMessage.NanoComType.eBtn_OK, null, "", "", TextManager.GetStr("Player") + " " + m_sBuddyList[pGUIChat.iSendIndex].iPCUID);
            }
            else
            {
                cnGUINanocom.SendMessageBox(gameObject, 0, nStrnum, (int)cnNanoMessage.NanoComType.eBtn_OK, null, "", "", m_sBuddyList[pGUIChat.iSendIndex].szFirstName + " " + m_sBuddyList[pGUIChat.iSendIndex].szLastName);
            }
        }

        pGUIChat.ReceiveBuddyChatFail(g_RECVPKT);
    }

    public void func_FE2CL_SEND_BUDDY_FREECHAT_MESSAGE_SUCC(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_SUCC g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_SUCC>(0);

        pGUIChat.ReceiveBuddyChat(g_RECVPKT);
    }
    

    /// <summary>
    /// Handles a block reply in one of two modes. During a removal it sends the remove request;
    /// otherwise it marks the matching slot as blocked.
    /// </summary>
    public void func_FE2CL_SET_BUDDY_BLOCK_SUCC(cnEvent myEvent)
    {        
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_SET_BUDDY_BLOCK_SUCC g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_SET_BUDDY_BLOCK_SUCC>(0);

        // The SetRemoveBuddy event must come before this reply. The flag turns this block reply
        // into the remove packet for the same PC UID and slot, and it is cleared in both cases.
        if (bRemoveBuddy)
        {
            sP_CL2FE_REQ_REMOVE_BUDDY g_SENDPKT = new sP_CL2FE_REQ_REMOVE_BUDDY();

            g_SENDPKT.iBuddyPCUID = g_RECVPKT.iBuddyPCUID;
            g_SENDPKT.iBuddySlot = g_RECVPKT.iBuddySlot;

            // A negative slot sends no remove request, but the flag is still cleared.
            if (g_SENDPKT.iBuddySlot >= 0)
            {
                cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_REMOVE_BUDDY)), (int)csDefines.P_CL2FE_REQ_REMOVE_BUDDY, g_SENDPKT);
            }

            bRemoveBuddy = false;
        }
        else if (IsValidSlot(g_RECVPKT.iBuddySlot) && g_RECVPKT.iBuddyPCUID == m_sBuddyList[g_RECVPKT.iBuddySlot].iPCUID)
        {
            m_sBuddyList[g_RECVPKT.iBuddySlot].iPCUID = g_RECVPKT.iBuddyPCUID;
            m_sBuddyList[g_RECVPKT.iBuddySlot].bBlocked = 1;
            // The stored ID comes from saveIDforIgnoreNew and not from the packet.
            m_sBuddyList[g_RECVPKT.iBuddySlot].iID = saveIDforIgnoreNew;

            if (pGUIChat.m_sBuddyChatStrings.ContainsKey(g_RECVPKT.iBuddyPCUID))
            {
                pGUIChat.m_sBuddyChatStrings[g_RECVPKT.iBuddyPCUID].Clear();
            }
            

            // Asks for fresh buddy states so that the list reflects the block.
            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_GET_BUDDY_STATE)), (int)csDefines.P_CL2FE_REQ_GET_BUDDY_STATE, new sP_CL2FE_REQ_GET_BUDDY_STATE());
        }
    }

    /// <summary>
    /// Empties the slot named in the reply if its PC UID still matches, clears that buddy's chat
    /// history, and asks for fresh states.
    /// </summary>
    public void func_FE2CL_REMOVE_BUDDY_SUCC(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_REMOVE_BUDDY_SUCC g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_REMOVE_BUDDY_SUCC>(0);

        if (IsValidSlot(g_RECVPKT.iBuddySlot) && g_RECVPKT.iBuddyPCUID == m_sBuddyList[g_RECVPKT.iBuddySlot].iPCUID)
        {
            m_sBuddyList[g_RECVPKT.iBuddySlot].bBlocked = 0;
            // Setting iPCUID to 0 marks the slot as empty for IsBlockedU and for later PC UID
            // matches.
            m_sBuddyList[g_RECVPKT.iBuddySlot].iPCUID = 0;
            m_sBuddyList[g_RECVPKT.iBuddySlot].iNameCheckFlag = 0;

            if (pGUIChat.m_sBuddyChatStrings.ContainsKey(g_RECVPKT.iBuddyPCUID))
            {
                pGUIChat.m_sBuddyChatStrings[g_RECVPKT.iBuddyPCUID].Clear();
            }

            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_GET_BUDDY_STATE)), (int)csDefines.P_CL2FE_REQ_GET_BUDDY_STATE, new sP_CL2FE_REQ_GET_BUDDY_STATE());
        }        
    }
    

    /// <summary>
    /// Extracts the socket data and nothing more; the style reply changes no state.
    /// </summary>
    public void func_FE2CL_GET_BUDDY_STYLE_SUCC(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];
    }
    

    /// <summary>
    /// Copies IDs and states for all 50 slots, including empty ones, straight from the reply's
    /// parallel arrays.
    /// </summary>
    public void func_FE2CL_GET_BUDDY_STATE_SUCC(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_GET_BUDDY_STATE_SUCC g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_GET_BUDDY_STATE_SUCC>(0);

        for (int i = 0; i < (int)NumDef.Buddy_Number_Max; ++i)
        {
            m_sBuddyList[i].iID = g_RECVPKT.aBuddyID[i];

            // Any change of state resets the chat GUI's buddy index to -1.
            if (m_sBuddyList[i].iPCState != g_RECVPKT.aBuddyState[i])
            {
                pGUIChat.m_iBuddyIndex = -1;
            }
            m_sBuddyList[i].iPCState = g_RECVPKT.aBuddyState[i];
        }
    }   
    

    /// <summary>
    /// Success of the request itself changes nothing here; the accept reply that follows fills the
    /// slot.
    /// </summary>
    public void func_FE2CL_REQUEST_MAKE_BUDDY_SUCC(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];
    }

    /// <summary>
    /// Stores the new buddy at the slot given by the server, adds one to the count, prepares an
    /// empty chat history, and announces the result with a message and a sound.
    /// </summary>
    public void func_FE2CL_ACCEPT_MAKE_BUDDY_SUCC(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_ACCEPT_MAKE_BUDDY_SUCC g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_ACCEPT_MAKE_BUDDY_SUCC>(0);

        // An out-of-range slot ends the handler before the list, the count or the GUI is touched.
        if (!IsValidSlot(g_RECVPKT.iBuddySlot))
        {
            return;
        }

        m_sBuddyList[g_RECVPKT.iBuddySlot] = g_RECVPKT.BuddyInfo;
        m_iBuddyListNum++;

        string Tmp = m_sBuddyList[g_RECVPKT.iBuddySlot].szFirstName + " " + m_sBuddyList[g_RECVPKT.iBuddySlot].szLastName;
        // An unchecked name is shown as "Player " plus the PC UID, for example "Player 12345".
        if (m_sBuddyList[g_RECVPKT.iBuddySlot].iNameCheckFlag != 1)
        {
            Tmp = "Player " + m_sBuddyList[g_RECVPKT.iBuddySlot].iPCUID;
        }

        // A buddy who was added before keeps the same history list, which is emptied; a new buddy
        // gets a fresh list.
        if (!pGUIChat.m_sBuddyChatStrings.ContainsKey(g_RECVPKT.BuddyInfo.iPCUID))
        {
            pGUIChat.m_sBuddyChatStrings[g_RECVPKT.BuddyInfo.iPCUID] = new ArrayList();
        }
        else
        {
            pGUIChat.m_sBuddyChatStrings[g_RECVPKT.BuddyInfo.iPCUID].Clear();
        }

        cnGUINanocom.SendMessageBox(gameObject, 0, (int)cnMessageCodeTable.Code.MSG_BUDDY_SUCCESS, (int)cnNanoMessage.NanoComType.eBtn_OK, null, "", "", Tmp);

        SoundUtil.Playsound("Action_Sucess");
    }

    /// <summary>
    /// Reports a rejected buddy request. Only error code 6 produces a message, and only when the
    /// other player's avatar is found in the scene.
    /// </summary>
    public void func_FE2CL_ACCEPT_MAKE_BUDDY_FAIL(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_ACCEPT_MAKE_BUDDY_FAIL g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_ACCEPT_MAKE_BUDDY_FAIL>(0);

        Transform tmpPlayer = UserContainer.GetPlayer();
        Status tmpStatus = tmpPlayer.GetComponent(typeof(Status)) as Status;

        Logger.Log("eBtn_BuddyDecline : " + g_RECVPKT.iBuddyPCUID + " , " + tmpStatus.iUniqueID);

        // A reply that names the local player's own PC UID is dropped.
        if (g_RECVPKT.iBuddyPCUID == tmpStatus.iUniqueID)
        {
            return;
        }

        int message = 0;

        if (g_RECVPKT.iErrorCode == 6)
        {
            message = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_BUSY;
        }

        if (message > 0)
        {
            Transform FindUser = UserContainer.SearchPlayer((int)g_RECVPKT.iBuddyID);
            string playername = "none";
            if (FindUser != null)
            {
                cnAvatarStatus avatarstat = FindUser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
                //만약에 이름리스트가 체크되어 있지 않은 경우
                if (avatarstat.iNameCheck != 1)
                {
                    // These lines overwrite the name fields on the other avatar's status component
                    // itself, not on a local copy.
                    avatarstat.szFirstName = "Player";
                    avatarstat.szLastName = g_RECVPKT.iBuddyPCUID.ToString();
                }
                playername = avatarstat.szFirstName + " " + avatarstat.szLastName;

                Logger.Log("eBtn_BuddyDecline : " + g_RECVPKT.iBuddyID + " " + g_RECVPKT.iBuddyPCUID + " " + playername + "  , " + tmpStatus.iUniqueID);

                cnGUINanocom.SendMessageBox(gameObject, 0, message, (int)cnNanoMessage.NanoComType.eBtn_OK, null, "", "", playername);

                SoundUtil.Playsound("Action_Failure01");
            }
        }
    }

    /// <summary>
    /// Slot 0: a PC UID (long). Slot 1 answers true when that player is blocked, null otherwise.
    /// </summary>
    private void func_GetBlockInform(cnEvent myEvent)
    {
        // Slot 0 must hold a boxed long; an int there makes the unboxing cast throw
        // InvalidCastException.
        myEvent[1] = IsBlockedU((long)myEvent[0]) ? (object)true : null;
    }

    /// <summary>
    /// Finds the Buddy manager through GlobalManager and scans its list, skipping empty slots. The
    /// first slot with a matching PC UID decides the result. Example: a PC UID held in slot 7 with
    /// bBlocked 1 returns true, and a PC UID found in no slot returns false.
    /// </summary>
    private bool IsBlockedU(long iTargetUID)
    {
        GameObject managerBuddy = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy) as GameObject;
        cnBuddySystemManager BuddyMgr = managerBuddy.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;
        for (int i = 0; i < (int)NumDef.Buddy_Number_Max; ++i)
        {
            if (0 == BuddyMgr.m_sBuddyList[i].iPCUID)
                continue;

            if (iTargetUID == BuddyMgr.m_sBuddyList[i].iPCUID)
                return (0 != BuddyMgr.m_sBuddyList[i].bBlocked);
        }

        return false;
    }


    /// <summary>
    /// Handles a buddy request aimed at the local player by in-world ID. It sends a User Search
    /// event for the requester, then looks up the requester's avatar and acts only if it is found.
    /// </summary>
    public void func_FE2CL_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];
        sP_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER>(0);

        Transform tmpPlayer = UserContainer.GetPlayer();
        Status tmpStatus = tmpPlayer.GetComponent(typeof(Status)) as Status;

        if (g_RECVPKT.iBuddyID == tmpStatus.iID)
        {
            cnEvent newevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.Search);
            newevent[0] = (int)g_RECVPKT.iRequestID;
            cnEvent.SendEvent(newevent);

            Transform FindUser = UserContainer.SearchPlayer((int)g_RECVPKT.iRequestID);
            if (FindUser != null)
            {
                sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY g_SENDPKT = new sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY();
                g_SENDPKT.iAcceptFlag = 1;
                g_SENDPKT.iBuddyID = (int)g_RECVPKT.iRequestID;

                cnAvatarStatus avatarstat = FindUser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
                Status statid = FindUser.GetComponent(typeof(Status)) as Status;
                g_SENDPKT.iBuddyPCUID = statid.iUniqueID;

                // When the requester is blocked, the handler returns without sending any reply or
                // prompt.
                if( IsBlockedU(statid.iUniqueID) == true)
                {
                    return;
                }
                
                // With the buddy option off, the handler declines at once with iAcceptFlag 0.
                if (cnOption.socialOption.bBuddy == false)
                {
                    g_SENDPKT.iAcceptFlag = 0;

                    cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY)), (int)csDefines.P_CL2FE_REQ_ACCEPT_MAKE_BUDDY, g_SENDPKT);
                    return;
                }
                
                // The callback strings match the names of the in-world accept and reject methods
                // above, and each receives g_SENDPKT.
                cnGUINanocom.SendMessageBox(gameObject, 0, (int)cnMessageCodeTable.Code.MSG_REQUEST_ADD_BUDDY, (int)cnNanoMessage.NanoComType.eBtn_Buddy, g_SENDPKT, "func_P_CL2FE_REQ_ACCEPT_MAKE_BUDDY", "func_P_CL2FE_REQ_ACCEPT_MAKE_BUDDY_REJECT", avatarstat.szFirstName + " " + avatarstat.szLastName);
            }
        }
    }
    
    /// <summary>
    /// Starts from the generic request-fail message and replaces it for codes 3, 4 and 5. The box
    /// appears only if the target avatar is in the scene, and it shows the first name only.
    /// </summary>
    public void func_FE2CL_REQUEST_MAKE_BUDDY_FAIL(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_REQUEST_MAKE_BUDDY_FAIL g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_REQUEST_MAKE_BUDDY_FAIL>(0);

        Transform FindUser = UserContainer.SearchPlayer((int)g_RECVPKT.iBuddyID);
        if (FindUser != null)
        {
            cnAvatarStatus avatarstat = FindUser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

            int message = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_REQUEST_FAIL;
            
            if (g_RECVPKT.iErrorCode == 3)
            {
                message = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_ALREADY_EXISTANCE;
            }
            
            if( g_RECVPKT.iErrorCode == 4)
            {
                message = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_WAITING;
            }

            if (g_RECVPKT.iErrorCode == 5)
            {
                message = (int)cnMessageCodeTable.Code.MSG_BUDDY_ERROR_INITVALUE_01;
            }

            Logger.Log("func_FE2CL_REQUEST_MAKE_BUDDY_FAIL ---- iErrorCode : " + g_RECVPKT.iErrorCode );
            cnGUINanocom.SendMessageBox(gameObject, 0, message, (int)cnNanoMessage.NanoComType.eBtn_OK, null, "", "", avatarstat.szFirstName);

            SoundUtil.Playsound("Action_Failure01");
        }
    }

    public void func_FE2CL_GET_BUDDY_STATE_FAIL(cnEvent myEvent)
    {
    }

    /// <summary>
    /// Removal failure only plays a sound; the list is left as it is.
    /// </summary>
    public void func_FE2CL_REMOVE_BUDDY_FAIL(cnEvent myEvent)
    {
        SoundUtil.Playsound("Action_Failure01");
    }

    /// <summary>
    /// Records a newly blocked player in the given slot, with names and the name-check flag copied
    /// from that player's avatar. The avatar with iBlock_ID must be present in the scene, because
    /// its lookup result is used directly.
    /// </summary>
    public void func_FE2CL_SET_PC_BLOCK_SUCC(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_SET_PC_BLOCK_SUCC g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_SET_PC_BLOCK_SUCC>(0);

        if (!IsValidSlot(g_RECVPKT.iBuddySlot))
        {
            return;
        }

        Transform FindUser = UserContainer.SearchPlayer(g_RECVPKT.iBlock_ID);
        cnAvatarStatus avatarstat = FindUser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

        m_sBuddyList[g_RECVPKT.iBuddySlot].szFirstName = avatarstat.szFirstName;
        m_sBuddyList[g_RECVPKT.iBuddySlot].szLastName = avatarstat.szLastName;
        m_sBuddyList[g_RECVPKT.iBuddySlot].iPCUID = g_RECVPKT.iBlock_PCUID;
        m_sBuddyList[g_RECVPKT.iBuddySlot].iID = g_RECVPKT.iBlock_ID;
        m_sBuddyList[g_RECVPKT.iBuddySlot].bBlocked = 1;
        m_sBuddyList[g_RECVPKT.iBuddySlot].iNameCheckFlag = avatarstat.iNameCheck;
    }

    /// <summary>
    /// Releases the focus, plays a failure sound and passes the error code to the chat GUI when one
    /// is set.
    /// </summary>
    public void func_FE2CL_PC_BUDDY_WARP_FAIL(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_PC_BUDDY_WARP_FAIL g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_PC_BUDDY_WARP_FAIL>(0);

        cnSystemMessageManager.SetFocusOUt(false);

        SoundUtil.Playsound("Action_Failure01");
        if (pGUIChat != null)
        {
            pGUIChat.WarpFail(g_RECVPKT.iErrorCode);
        }
    }

    /// <summary>
    /// Group menu chat is passed straight to the chat GUI.
    /// </summary>
    public void func_FE2CL_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC>(0);
     
        pGUIChat.ReceiveGroupMenuChat(g_RECVPKT);
    }

    /// <summary>
    /// Group free chat is passed straight to the chat GUI.
    /// </summary>
    public void func_FE2CL_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC>(0);        
        pGUIChat.ReceiveGroupChat(g_RECVPKT);
    }

    public void func_FE2CL_SEND_ALL_GROUP_MENUCHAT_MESSAGE_FAIL(cnEvent myEvent)
    {

    }

    /// <summary>
    /// The decoded packet is not read further; the GUI gets a call with no arguments.
    /// </summary>
    public void func_FE2CL_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL>(0);

        pGUIChat.ReceiveGroupChatFail();
    }

    public void func_FE2CL_SEND_ANY_GROUP_MENUCHAT_MESSAGE_SUCC(cnEvent myEvent)
    {

    }

    public void func_FE2CL_SEND_ANY_GROUP_FREECHAT_MESSAGE_SUCC(cnEvent myEvent)
    {

    }

    /// <summary>
    /// The decoded packet's fields are not used; the GUI gets the same call as for the group
    /// free-chat failure.
    /// </summary>
    public void func_FE2CL_SEND_ANY_GROUP_MENUCHAT_MESSAGE_FAIL(cnEvent myEvent)
    {
        csSocketData RecvData = (csSocketData)myEvent[0];

        sP_FE2CL_REP_SEND_ANY_GROUP_FREECHAT_MESSAGE_FAIL g_RECVPKT = RecvData.GetStructT<sP_FE2CL_REP_SEND_ANY_GROUP_FREECHAT_MESSAGE_FAIL>(0);

        pGUIChat.ReceiveGroupChatFail();
    }

    public void func_FE2CL_SEND_ANY_GROUP_FREECHAT_MESSAGE_FAIL(cnEvent myEvent)
    {

    }

    /// <summary>
    /// Arms the remove flow: the next block-success reply sends a remove request and clears the
    /// flag.
    /// </summary>
    public void func_SetRemoveBuddy(cnEvent myEvent)
    {
        bRemoveBuddy = true;
    }
};
