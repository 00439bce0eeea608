/*
 * Draws frames for party members and for one NPC party member, stacked vertically, using the data
 * held by the group manager that Start looks up. Update watches the NPC member's type and looks up
 * its table row and name string only when that type changes. OnOwnGUI skips the local player,
 * draws one window per other member 50 pixels apart starting 100 below WindowRect, and places the
 * NPC window after them. LoadAssets has to run before a member with a nano is drawn, because
 * DoWindow reads the nano name from the cached nanoscript.
 */
using UnityEngine;

public class CnGuiGroup_info : MonoBehaviour {
	public GUISkin pMenuSkin;
	public Texture	backTexture;
	public Texture	barTexture;
	public Texture	nanobackTexture;
	public Texture	npcBackTexture;
    public Transform GroupNpc;
    public Texture FreeChatTexture;

    /// <summary>
    /// 0 means no NPC type is loaded, and it is reset to 0 when the group has no NPC, so the same
    /// type rejoining loads its table again.
    /// </summary>
    private int iGroupNpcType = 0;
    private NpcTableElement npcTable = null;
    private StringTableElement npcStringTable = null;

    public Rect FreeChatRect;
    public Rect WindowRect;
	public Rect	character_nameRect;
	public Rect	character_level_textRect;
	public Rect	character_hpRect;
	public Rect	nano_nameRect;
	public Rect	nano_hpFameRect;
	public Rect	nano_hpRect;
	public Rect	Nano_IconRect;
    public Rect Window2Rect;
    public Rect npcHPRect;
    public Rect npcNameRect;
    public cnGroupManager GroupManager;
    private NanoTableScript nanoscript;
void Awake()
{
}

    void Start()
    {
        GameObject GroupManagerObject = GlobalManager.GetManager((int)cnEvent.ManagerType.Group);
        GroupManager = GroupManagerObject.GetComponent(typeof(cnGroupManager)) as cnGroupManager;
    }

    public void LoadAssets()
    {
        // Fetched only once. The event carries the table id in slot 0 and returns the table in
        // that same slot.
        if (nanoscript == null)
        {
            cnEvent e = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
            e[0] = (int)TableContainer.TableObject.NanoTable;
            cnEvent.SendEvent(e);
            nanoscript = (NanoTableScript)e[0];
        }
    }


    void Update()
    {
        if (GroupManager.m_iNpcGroupSize > 0)
        {
           // Table lookups happen only when the type changes; otherwise the cached row and name
           // are kept from earlier frames.
           if (GroupManager.m_NpcGroupInfo.iNPC_Type != iGroupNpcType)
           {
               npcTable = null;
               npcStringTable = null;
               iGroupNpcType = GroupManager.m_NpcGroupInfo.iNPC_Type;
               cnEvent e = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
               e[0] = (int)TableContainer.TableObject.NpcTable;
               cnEvent.SendEvent(e);
               NpcTableScript script = (NpcTableScript)e[0];
               // The row comes from sub-table 0 by NPC type, and the name from sub-table 1 by the
               // row's name index. If no row is found, npcStringTable stays null and DoNpcWindow
               // draws nothing.
               npcTable = (NpcTableElement)script.GetAt(0, iGroupNpcType);
               if (npcTable != null)
               {
                   npcStringTable = (StringTableElement)script.GetAt(1, npcTable.m_iNpcName);
               }
           }
        }
        else
        {
            iGroupNpcType = 0;
        }

    }

    void SetGroupNpc(Transform npc)
    {

    }

    public void OnOwnGUI()
	{
        if (cnSystemMessageManager.IsSysPopUp())
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }
        GUI.skin = pMenuSkin;
		GUI.depth=11;


        // nUserCount counts only the windows actually drawn, so skipping the local player leaves
        // no gap: for members [A, self, B], A is offset by 100 and B by 150.
        int nUserCount = 0;
        for (int i = 0; i < GroupManager.m_iGroupSize; i++)
        {
            if (GroupManager.mystatus.iUniqueID == (long)GroupManager.m_sGroupInfo[i].iPCUID)
            {
                continue;
            }
            
            RenderRect = WindowRect;
            RenderRect.y += ((nUserCount * 50) + 100);
            this.DoWindow((int)i, RenderRect);
            nUserCount++;
        }

        if (GroupManager.m_iNpcGroupSize > 0)
        {
            RenderRect = Window2Rect;
            // The offset uses m_iGroupSize, which also counts the skipped local player, so 3
            // members put the NPC window at +250.
            RenderRect.y += (GroupManager.m_iGroupSize * 50) + 100;
            this.DoNpcWindow(RenderRect);
        }
	}
	/// <summary>
	/// A scratch rect reused for each window's position.
	/// </summary>
	Rect RenderRect;

//group windows borard
void DoWindow(int iwindowID,Rect wRect)
{
	// Everything drawn after BeginGroup is relative to wRect, so the member rects act as offsets
	// inside each window.
	GUI.BeginGroup (wRect);
	int i  = iwindowID;
	
	Rect windowRect = WindowRect;

    GUI.DrawTexture(windowRect, backTexture);

	GUI.Label(character_nameRect,GroupManager.m_sGroupInfo[i].szFirstName+" "+GroupManager.m_sGroupInfo[i].szLastName);
    GUI.Label(character_level_textRect, GroupManager.m_sGroupInfo[i].iLv.ToString());
	
	// character hp bar
	progress = character_hpRect;

    // HP is capped at max HP before dividing, so 120 of 100 draws a full bar.
    float fValue = (GroupManager.m_sGroupInfo[i].iHP > GroupManager.m_sGroupInfo[i].iMaxHP) ? (float)GroupManager.m_sGroupInfo[i].iMaxHP : (float)GroupManager.m_sGroupInfo[i].iHP;

    progress.width *= (fValue / (float)GroupManager.m_sGroupInfo[i].iMaxHP);
    GUI.DrawTexture(progress, barTexture);


    // The nano section is drawn only when the member has a nano flagged and a positive nano ID.
    if (GroupManager.m_sGroupInfo[i].bNano == 1 && GroupManager.m_sGroupInfo[i].Nano.iID > 0)
    {
        // The nano table is fetched through an event on every draw to read the battery maximum,
        // while the name comes from the nanoscript cached by LoadAssets.
        cnEvent e = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        e[0] = (int)TableContainer.TableObject.NanoTable;
        cnEvent.SendEvent(e);
        NanoTableScript nanoTableScript = (NanoTableScript)e[0];
        NanoElement pNano = (NanoElement)nanoTableScript.GetAt(0, (int)GroupManager.m_sGroupInfo[i].Nano.iID);

        GUI.DrawTexture(nano_hpFameRect, nanobackTexture);

        Texture nIcon=AvatarUtil.GetIconTexture(AvatarUtil.GetEquipIconElement(27, GroupManager.m_sGroupInfo[i].Nano.iSkillID,0));

        //nano name
        GUI.Label(nano_nameRect, nanoscript.m_pNanoStringData[nanoscript.m_pNanoData[(int)GroupManager.m_sGroupInfo[i].Nano.iID].m_iNanoName].m_strName);
        //bar
        progress = nano_hpRect;

        // Stamina over battery, clamped at 1.
        progress.width *= Mathf.Min(1.0f, (float)GroupManager.m_sGroupInfo[i].Nano.iStamina / (float)pNano.m_iNanoBattery1);
        GUI.DrawTexture(progress, barTexture);


        GUI.DrawTexture(Nano_IconRect, nIcon);
    }
    GUI.EndGroup ();
}
    Rect progress;
    void DoNpcWindow(Rect npcRect)
    {
        // Nothing is drawn until Update has found both the NPC row and its name.
        if (npcTable == null || npcStringTable == null)
        {
            return;
        }

        GUI.BeginGroup(npcRect);

        GUI.DrawTexture(Window2Rect, npcBackTexture);
        progress = npcHPRect;

        // The bar fraction is the current HP over the table's max HP, clamped at 1.
        progress.width *= Mathf.Min(1.0f, (float)GroupManager.m_NpcGroupInfo.iHP / (float)npcTable.m_iHP);
        GUI.DrawTexture(progress, barTexture);

        GUI.Label(npcNameRect, npcStringTable.m_strName);
        GUI.EndGroup();
    }

//end group
}
