/*
 * Shows the info window for the player's current target. With no target it shows only a centred
 * danger banner during combat; otherwise it shows a centred window for a monster, a quest NPC or
 * another player. MobInfo is the entry point: given the target or null, it fills in name, level,
 * HP, style, skill icon and nano data, turns the portrait camera on only for players, and picks
 * displaytype from the Status type (3 for NPCs, 2 for players). OnOwnGUI then sends drawing to one
 * of three window drawers based on displaytype. SetAvatar caches the local player's NanoContainer,
 * which the monster window uses to compare the player's nano style with the monster's.
 */
using UnityEngine;

public class CnGuiMonster_info : MonoBehaviour {
	public GUISkin pMenuSkin;
	public Texture	backNpcTexture;
	public Texture	backMobTexture;
	public Texture	backUserTexture;
	public Texture	backNanoTexture;
	
	public Texture	DiskFrontTexture;
    public Texture FreeChatTexture;
    public Texture DangerTexture;

	public Texture[] ABC_Win;
	public Texture[] ABCIcon;
	public Texture[] ABCEffect;
	public Rect		ABCIcon_Rect;
	public Rect		ABCEffect_Rect;
    public Texture barTexture;

    public Rect WindowUserRect;
    public Rect WindowMobRect;
    public Rect NanoRect;

	/// <summary>
	/// Only the width and height are assigned, from the chosen texture, so the result badge sits at
	/// the group's top-left corner.
	/// </summary>
	private Rect		ABC_Rect;
	
	public Rect		name_Rect;
	public string	name_String;
	public Rect		level_textRect;
	public string	level_textString;
	public Rect		iconRect;
	public Rect		mob_hpRect;
	public Rect		hpRect;

    public Rect FreeChatRect;
	
	public Rect		nanoname_Rect;
	public string	nanoname;
	public Rect		nano_hpRect;
	public Rect		nano_SkillRect;
	public Rect		mop_SkillRect;

	public float	hpValue;
	public float	nano_hpValue;
	
    public Transform InfoAvatar;
    public GameObject UserCamera;

    public Texture Skill_icon;

    /// <summary>
    /// Written by MobInfo; it decides whether the other-player window shows the nano sub-panel.
    /// </summary>
    public bool RenderNano;
    bool bFreeChat;

    public AvatarType displaytype;
	private int iStyle;
	private bool bRender;

    NpcMoveController pViewNpc;

	Transform myuser;

	NanoContainer container;
	int iABC_Type;
	private void SetAvatar(Transform tr)
	{
		myuser = tr;
		container = (NanoContainer)myuser.GetComponent(typeof(NanoContainer));
	}
	
	/// <summary>
	/// Replaces the camera prefab reference with a clone parented to this object; the buff
	/// component is cached for MobInfo.
	/// </summary>
	void Awake() {
		GameObject camera = (GameObject)Instantiate(UserCamera);
        UserCamera = camera;
		UserCamera.transform.parent = transform;
		
		buffIcon = (CnGuiSkillBuffIcon)GetComponent(typeof(CnGuiSkillBuffIcon));
	}
	
	public bool InfoRender
	{
		get
		{
			return bRender;
		}
	}
	
	
	
	public void OnOwnGUI()
	{
		// With no target, only the combat danger banner is drawn, centred horizontally: on a
		// screen 1024 wide with a 200-wide texture, x = 412.
		if(!bRender)
		{
			GUI.skin = pMenuSkin;
			
			if (GameCondition.IsEventCondition(eCondition.eC_Combat))
			{
				if (DangerTexture)
				{
					Rect DangerRect = new Rect(Screen.width/2-DangerTexture.width/2,0,DangerTexture.width,DangerTexture.height);
					GUI.DrawTexture(DangerRect,DangerTexture);
				}				
			}
			return;
		}
		GUI.skin = pMenuSkin;
		GUI.depth = 11;
	
		switch(displaytype)
		{
		case AvatarType.eMOB:
			RenderRect = WindowMobRect;
			// Each window is centred by adding half the free width to its inspector x, and the
			// monster window is also made 10 taller.
			RenderRect.x += Screen.width/2 - WindowMobRect.width /2;
            RenderRect.height += 10;
			DoWindowMob(RenderRect);
			break;
		case AvatarType.eNPC:
			RenderRect = WindowUserRect;
			RenderRect.x += Screen.width/2 - WindowUserRect.width /2;
			DoWindowNpc(RenderRect);
			break;
		case AvatarType.eOTHERUSER:
			RenderRect = WindowUserRect;
			RenderRect.x += Screen.width/2 - WindowUserRect.width /2;
			DoWindowUser(RenderRect);
			break;
		}
	}
    Rect RenderRect;
    Rect progress;
	void DoWindowNpc(Rect nRect)
	{
		
		GUI.BeginGroup (nRect);

		GUI.skin = pMenuSkin;

		GUI.DrawTexture(WindowUserRect,backNpcTexture);
        GUI.Label(name_Rect, name_String);
        if (pViewNpc != null && pViewNpc.pMobIcon != null)
            GUI.Label(iconRect, pViewNpc.pMobIcon);
        

        Rect turbo_shatterRect = new Rect(1, 49, 69, 23);
        GUI.DrawTexture(turbo_shatterRect, DiskFrontTexture);




        GUI.EndGroup();
	}

    void DoWindowMob(Rect nRect)
    {
		// The monster window needs the player's container from SetAvatar, otherwise nothing is
		// drawn.
		if(container==null)
		{
			return;
		}
        GUI.BeginGroup(nRect);
		GUI.DrawTexture(WindowMobRect,backMobTexture);

//icon
		Rect turbo_shatterRect = new Rect(1,49,69,23);
		GUI.DrawTexture(turbo_shatterRect,DiskFrontTexture);
		
		
		GUI.Label(name_Rect,name_String);
		GUI.Label(level_textRect,level_textString);
		
		GUI.DrawTexture(ABCEffect_Rect,ABCEffect[iStyle]);


        if (pViewNpc != null && pViewNpc.pMobIcon != null)
            GUI.Label(iconRect, pViewNpc.pMobIcon);

		GUI.DrawTexture(ABCEffect_Rect,ABCEffect[iStyle]);
		GUI.Label(ABCIcon_Rect,ABCIcon[iStyle]);
		
		progress = mob_hpRect;	
		
		progress.width *=hpValue;
		GUI.DrawTexture(progress,barTexture);
			
		if(Skill_icon != null)
        {
            GUI.DrawTexture(mop_SkillRect, Skill_icon);
        }
		
		
		if(container.m_pCurNano)
		{
			// Style comparison: equal styles give Tie; a difference of 1 or -2 gives Win; anything
			// else gives Lose. For example, with styles 0 to 2, monster 1 against player 0 gives
			// Win, monster 0 against player 2 gives -2, which is Win, and monster 0 against player
			// 1 gives Lose.
			int iStyleRender = container.GetStyle ();
			if(iStyle == iStyleRender)
			{
				iABC_Type =(int)eABC_WinType.Tie;
			}
			else if((iStyle - iStyleRender == 1) || ( iStyle - iStyleRender == -2))
			{
				iABC_Type = (int)eABC_WinType.Win;
			}
			else
			{
				iABC_Type = (int)eABC_WinType.Lose;
			}
			// The enum value indexes ABC_Win directly, so the array must follow the order Win,
			// Tie, Lose.
			ABC_Rect.width = ABC_Win[iABC_Type].width;
			ABC_Rect.height = ABC_Win[iABC_Type].height;
			GUI.DrawTexture(ABC_Rect,ABC_Win[iABC_Type]);
		}
		
		GUI.EndGroup ();
    }
    void DoWindowUser(Rect nRect)
    {
		
		GUI.BeginGroup (nRect);
		GUI.DrawTexture(WindowUserRect,backUserTexture);
		
		GUI.Label(name_Rect,name_String);
		GUI.Label(level_textRect,level_textString);
		
		progress = hpRect;
	
		progress.width *=hpValue;
		GUI.DrawTexture(progress,barTexture);

        AvatarUtil.DrawCamera(iconRect, UserCamera.camera);

        if (bFreeChat)
        {
            GUI.DrawTexture(FreeChatRect, FreeChatTexture);
        }

        // The nano sub-panel shows Skill_icon, which MobInfo set from the nano's skill whenever
        // this flag was turned on.
        if (RenderNano)
        {
                    GUI.DrawTexture(NanoRect, backNanoTexture);

                    progress = nano_hpRect;
                    progress.width *= nano_hpValue;
                    GUI.DrawTexture(progress, barTexture);

                    GUI.DrawTexture(nano_SkillRect, Skill_icon);

                    GUI.Label(nanoname_Rect, nanoname);
        }
        Rect turbo_shatterRect = new Rect(1, 49, 69, 23);
        GUI.DrawTexture(turbo_shatterRect, DiskFrontTexture);
        
		GUI.EndGroup ();
    }
	
	public void MobInfo(Transform obj)
	{
        // A null target turns off rendering and the portrait camera, forgets the target and clears
        // the NPC buff icons.
        if (obj == null)
        {
			bRender=false;
            UserCamera.active = false;
            InfoAvatar = null;
            buffIcon.UpdateIconListForNPC(null);
            return;
        }
		
        bRender = true;
		Status status_component =  (Status)obj.GetComponent(typeof(Status));
		// Buff icons and HP are refreshed on every call, before the check for an unchanged target
		// further down.
		if(status_component.iType == 3)
		{// npc
			buffIcon.UpdateIconListForNPC(obj);
		}
		hpValue = Mathf.Min(1.0f,status_component.iCurHP/(float)status_component.iMaxHP);	
		level_textString =  status_component.iLevel.ToString("00");
		
		
		// For a player target whose nano exists while RenderNano is off, InfoAvatar is cleared so
		// that the full setup below runs again and turns the nano panel on; otherwise only the
		// nano HP is refreshed.
		if(status_component.iType == 2)
		{// genos
			NanoContainer container = (NanoContainer)obj.GetComponent(typeof(NanoContainer));
			if(container.m_pCurNano!=null)
			{
                if (!RenderNano)
                {
                    InfoAvatar = null;
                }
                else
                {
				Status nanostatus = (Status)container.m_pCurNano.GetComponent(typeof(Status));
				nano_hpValue = Mathf.Min(1.0f,nanostatus.iCurHP/(float)nanostatus.iMaxHP);
                }
			}
            else{
                RenderNano = false;
            }
		}
  
        // Everything below runs only when the target changes, or when the nano case above forced
        // it.
        if (InfoAvatar == obj)
            return;

        // The skill icon above the previous target's name is switched off before the new target
        // takes its place.
        if (InfoAvatar != null)
        {
            PrintName preName = (PrintName)InfoAvatar.GetComponent(typeof(PrintName));
            if (preName)
            {
                preName.SetSkillIcon(false);
            }
        }
        
		InfoAvatar = obj;
		if(status_component.iType == 3)
        {
			UserCamera.active=false;
			name_String = ((PrintName)obj.GetComponent(typeof(PrintName))).GetName();
            pViewNpc = obj.GetComponent(typeof(NpcMoveController)) as NpcMoveController;

            // An NPC type of 1 or higher gets the quest NPC window; any other type is treated as a
            // monster, which gets a style and the icon of its first active skill.
            if (pViewNpc.pTable.m_iNpcType>=1)// quest npc
			{
				displaytype = AvatarType.eNPC;
			}
			else // monster
			{			
				iStyle = (int)status_component.iStyle;
				displaytype = AvatarType.eMOB;

                if (pViewNpc.pTable.m_iActiveSkill1 > 0)
                {
                    // The skill row is looked up in sub-table 0 by skill id, then its icon in
                    // sub-table 2 by icon id.
                    SkillElement pSkill = (SkillElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, (int)pViewNpc.pTable.m_iActiveSkill1);
                    IconElement icon = (IconElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 2, (int)pSkill.m_iIcon);
                    Skill_icon = AvatarUtil.GetIconTexture(icon);
                }
                else
                {
                    Skill_icon = null;
                }
			}
        }
        //User
        else if (status_component.iType == 2)
        {
			
            // The portrait camera runs only for player targets and is pointed at the target.
            UserCamera.active = true;

            cnCharRenderCamera characterRenderCamera = (cnCharRenderCamera)UserCamera.GetComponent(typeof(cnCharRenderCamera));
            characterRenderCamera.SetAvatar(obj);

            cnAvatarStatus name_string = (cnAvatarStatus)obj.GetComponent(typeof(cnAvatarStatus));
            name_String = name_string.szFirstName +" "+ name_string.szLastName;
            displaytype = AvatarType.eOTHERUSER;
            bFreeChat = !status_component.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT);

            NanoContainer container = (NanoContainer)obj.GetComponent(typeof(NanoContainer));
            // Skill_icon is shared with the monster path, so here it is overwritten with the icon
            // of the container's nano skill.
            if (container.m_pCurNano)
            {
                RenderNano = true;
                NanoMoveController NpcData = (NanoMoveController)container.m_pCurNano.GetComponent(typeof(NanoMoveController));
                nanoname = NpcData.m_pStringData.m_strName;
                Status nanostatus = (Status)container.m_pCurNano.GetComponent(typeof(Status));
                nano_hpValue = Mathf.Min(1.0f, nanostatus.iCurHP / (float)nanostatus.iMaxHP);

                SkillElement pSkill = (SkillElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, (int)container.m_iNanoSkill);
                IconElement icon = (IconElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 2, (int)pSkill.m_iIcon);
                Skill_icon = AvatarUtil.GetIconTexture(icon);
             }
            else
            {
                RenderNano = false;
            }

        }
	}
	
	CnGuiSkillBuffIcon buffIcon;
	
	/// <summary>
	/// Values are used as indices into ABC_Win: Win is 0, Tie is 1 and Lose is 2.
	/// </summary>
	enum eABC_WinType{
		Win,
		Tie,
		Lose,
		Max,
	}
}
