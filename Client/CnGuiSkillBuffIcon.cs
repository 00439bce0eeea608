/*
 * Keeps three rows of status icons and draws them: the player's buffs and debuffs, the player's
 * cash-item buffs with countdown timers, and a target NPC's buffs and debuffs. Start fills four
 * parallel lists, so index i of a flag list pairs a condition bit with the buff table ID at index
 * i of its ID list. The Update*List methods test a status bit flag against these pairs, look up
 * each hit's icon through the skill buff and icon tables, and cache the textures in ArrayLists.
 * Update centres the NPC row and counts the cash timers down once per second. OnOwnGUI only draws
 * the cached lists, so icons change only when an Update*List method or SetAvatar runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CnGuiSkillBuffIcon : MonoBehaviour
{
	//public
	public GUISkin								curguiskin;
	public Rect									rectCenter;
	public Rect									rectFirst;
	public Rect									rectCashFirst;
	public ArrayList							arrIconTexture = new ArrayList();						//버프 & 디버프 
	public ArrayList							arrCashIconTexture = new ArrayList();
	/// <summary>
	/// Remaining time per cash icon in milliseconds, stored as ulong at the same index as its
	/// texture in arrCashIconTexture.
	/// </summary>
	public ArrayList							arrCashIconTime = new ArrayList();
	public Transform							myuser;
	public Status								myuserstatus;
	public cnOwnAvatarStatus					myuserownstatus;
	/// <summary>
	/// Start appends to these four lists without creating them, so they must already exist; each
	/// flag list must stay in the same order as its ID list.
	/// </summary>
	public List<uint>							arrBuffFlag;
	public List<uint>							arrDebuffFlag;
	public List<eCharStatusTimeBuffID>			arrBuffID;
	public List<eCharStatusTimeBuffID>			arrDebuffID;
	public ArrayList							arrIconTextureForNPC = new ArrayList();
	public Rect									rectCenterForNPC;
	public Rect									rectFirstForNPC;
	public Texture								texBackPicture;
	
	//private
	private float								fStartTime;
	private Rect								RenderRect;
	
	
	public int dd;
	public int ff;
	public int gg;
	public int hh;
	
	void Start()
	{
		// The order here must match arrBuffID below.
		arrBuffFlag.Add(csDefines.CSB_BIT_UP_MOVE_SPEED);
		arrBuffFlag.Add(csDefines.CSB_BIT_UP_JUMP_HEIGHT);
		arrBuffFlag.Add(csDefines.CSB_BIT_UP_STEALTH);
		arrBuffFlag.Add(csDefines.CSB_BIT_PHOENIX);
		arrBuffFlag.Add(csDefines.CSB_BIT_PROTECT_BATTERY);
		arrBuffFlag.Add(csDefines.CSB_BIT_PROTECT_INFECTION);
		arrBuffFlag.Add(csDefines.CSB_BIT_MINIMAP_ENEMY);
		arrBuffFlag.Add(csDefines.CSB_BIT_MINIMAP_TRESURE);
		arrBuffFlag.Add(csDefines.CSB_BIT_REWARD_BLOB);
		arrBuffFlag.Add(csDefines.CSB_BIT_REWARD_CASH);
		arrBuffFlag.Add(csDefines.CSB_BIT_FREEDOM);
		arrBuffFlag.Add(csDefines.CSB_BIT_INVULNERABLE);
		arrBuffFlag.Add(csDefines.CSB_BIT_HEAL);
		arrBuffFlag.Add(csDefines.CSB_BIT_STIMPAKSLOT1);
		arrBuffFlag.Add(csDefines.CSB_BIT_STIMPAKSLOT2);
		arrBuffFlag.Add(csDefines.CSB_BIT_STIMPAKSLOT3);

		// Pairs by index with arrDebuffID, so CSB_BIT_MEZ maps to eCSTB_Sleep at index 3.
		arrDebuffFlag.Add(csDefines.CSB_BIT_DN_MOVE_SPEED);
		arrDebuffFlag.Add(csDefines.CSB_BIT_DN_ATTACK_SPEED);
		arrDebuffFlag.Add(csDefines.CSB_BIT_STUN);
		arrDebuffFlag.Add(csDefines.CSB_BIT_MEZ);
		arrDebuffFlag.Add(csDefines.CSB_BIT_INFECTION);
		arrDebuffFlag.Add(csDefines.CSB_BIT_BOUNDINGBALL);
		
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_UpMoveSpeed);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_UpJumpHeight);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_UpStealth);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_Phoenix);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_ProtectBattery);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_ProtectInfection);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_MiniMapEnemy);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_MiniMapTresure);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_RewardBlob);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_RewardCash);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_Freedom);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_Invulnerable);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_Heal);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_StimPakSlot1);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_StimPakSlot2);
		arrBuffID.Add(eCharStatusTimeBuffID.eCSTB_StimPakSlot3);

		arrDebuffID.Add(eCharStatusTimeBuffID.eCSTB_DnMoveSpeed);
		arrDebuffID.Add(eCharStatusTimeBuffID.eCSTB_DnAttackSpeed);
		arrDebuffID.Add(eCharStatusTimeBuffID.eCSTB_Stun);
		arrDebuffID.Add(eCharStatusTimeBuffID.eCSTB_Sleep);
		arrDebuffID.Add(eCharStatusTimeBuffID.eCSTB_Infection);
		arrDebuffID.Add(eCharStatusTimeBuffID.eCSTB_BoundingBall);
	}


	public void UpdateCashIconList()
	{
		// The cash flag is tested against the same buff bit list as normal buffs, and the textures
		// and times are rebuilt together so their indices stay aligned.
		int				resultFlag = (int)myuserstatus.iCashSkillconditionBitFlag;
		arrCashIconTexture.Clear();
		arrCashIconTime.Clear();
		
		for(int i=0; i<arrBuffFlag.Count; ++i)
		{
			if((resultFlag & (int)arrBuffFlag[i]) != 0)
			{
				int		 iBuffID = (int)arrBuffID[i];
				// An entry whose buff ID casts to 0 gets no icon and no timer.
				if(iBuffID != 0)
				{
					SkillBuffElement buffSkillInfo = (SkillBuffElement)TableContainer.GetTableData(12, 1, iBuffID);
					IconElement		 tableIconInfo	= (IconElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, (int)SkillTableScript.Type.Icon, buffSkillInfo.m_iBuffCashIcon);
					Texture		pTexIconTable	= AvatarUtil.GetIconTexture(tableIconInfo);
					arrCashIconTexture.Add(pTexIconTable);
					
					// The starting time comes from the player's cash buff entry for this ID;
					// resetting fStartTime makes the first tick land one second after this
					// refresh.
					ulong timeCash = myuserstatus.arrCashTimeBuff[iBuffID].Buff.iTimeLimit;
					arrCashIconTime.Add(timeCash);
					fStartTime = Time.time;
				}
			}
		}
	}

	public void UpdateIconList ()
	{
		int				resultFlag = (int)myuserstatus.iSkillconditionBitFlag;
		arrIconTexture.Clear();

		// This NanoWheelGumBallUpdate event is sent with -1 before any per-slot events with 0, 1
		// or 2 for set stimpak bits below.
		cnEvent SetBuffIconEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.NanoWheelGumBallUpdate);
		SetBuffIconEvent[0] = 6;
		SetBuffIconEvent[1] = -1;
		cnEvent.SendEvent(SetBuffIconEvent);
		
		// Debuffs are added first, so they sit to the left of buffs in the row.
		for(int i = 0; i < arrDebuffFlag.Count; ++i)
		{
			if((resultFlag & (int)arrDebuffFlag[i]) !=0)
			{
				SkillBuffElement skillInfo= (SkillBuffElement)TableContainer.GetTableData(12, 1, (int)arrDebuffID[i]);
				IconElement tableIconInfo = (IconElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, (int)SkillTableScript.Type.Icon, skillInfo.m_iBuffIcon);
				Texture pTexIconTable = AvatarUtil.GetIconTexture(tableIconInfo);
				arrIconTexture.Add(pTexIconTable);
			}		
		}
		
		for(int i=0; i<arrBuffFlag.Count; ++i)
		{
			if((resultFlag & (int)arrBuffFlag[i]) != 0)
			{
				int		 iBuffID = 0;

				// Stimpak bits leave iBuffID at 0, so they only send the slot event and add no
				// icon to the player's row.
				if(arrBuffFlag[i] == csDefines.CSB_BIT_STIMPAKSLOT1)//아치
				{
					cnEvent SetBuffIconEvent2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.NanoWheelGumBallUpdate);
					SetBuffIconEvent2[0] = 6;
					SetBuffIconEvent2[1] = 0;
					cnEvent.SendEvent(SetBuffIconEvent2);
				}
				else if(arrBuffFlag[i] == csDefines.CSB_BIT_STIMPAKSLOT2)//퍼즈		
				{
					cnEvent SetBuffIconEvent2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.NanoWheelGumBallUpdate);
					SetBuffIconEvent2[0] = 6;
					SetBuffIconEvent2[1] = 1;
					cnEvent.SendEvent(SetBuffIconEvent2);
				}
				else if(arrBuffFlag[i] == csDefines.CSB_BIT_STIMPAKSLOT3)//힙
				{
					cnEvent SetBuffIconEvent2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.NanoWheelGumBallUpdate);
					SetBuffIconEvent2[0] = 6;
					SetBuffIconEvent2[1] = 2;
					cnEvent.SendEvent(SetBuffIconEvent2);				
				}
				else//나머지 아무거나 (buff일때)
				{
					iBuffID = (int)arrBuffID[i];

				}
				
				if(iBuffID != 0)
				{
					SkillBuffElement buffSkillInfo = (SkillBuffElement)TableContainer.GetTableData(12, 1, iBuffID);
					IconElement		 tableIconInfo	= (IconElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, (int)SkillTableScript.Type.Icon, buffSkillInfo.m_iBuffIcon);
					Texture		pTexIconTable	= AvatarUtil.GetIconTexture(tableIconInfo);
					arrIconTexture.Add(pTexIconTable);
				}
				
			}		
		}
		
		// Integer half of the count moves the row start left; with 5 icons halfcount is 2 and xMin
		// is 52 left of centre.
		int halfcount = (int)arrIconTexture.Count/2;
		rectFirst.xMin = rectCenter.xMin - (halfcount * 26);		//한 아이콘당 가로사이즈가 26.
	}

	public void UpdateIconListForNPC(Transform tr)
	{
		// A null target empties the NPC row.
		if( tr == null )
		{
			arrIconTextureForNPC.Clear();
			return;
		}
			
		Status npc_status = (Status)tr.GetComponent(typeof(Status));
		int				resultFlag = (int)npc_status.iSkillconditionBitFlag;
		arrIconTextureForNPC.Clear();

		for(int i = 0; i < arrDebuffFlag.Count; ++i)
		{
			if((resultFlag & (int)arrDebuffFlag[i]) !=0)
			{
				SkillBuffElement skillInfo= (SkillBuffElement)TableContainer.GetTableData(12, 1, (int)arrDebuffID[i]);
				
				IconElement tableIconInfo = (IconElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, (int)SkillTableScript.Type.Icon, skillInfo.m_iBuffIcon);

				Texture pTexIconTable = AvatarUtil.GetIconTexture(tableIconInfo);

				arrIconTextureForNPC.Add(pTexIconTable);
			}		
		}
		
		for(int i=0; i<arrBuffFlag.Count; ++i)
		{
			if((resultFlag & (int)arrBuffFlag[i]) != 0)
			{
				int		 iBuffID = 0;
					
				if(arrBuffFlag[i] == csDefines.CSB_BIT_STIMPAKSLOT1)//아치
				{
					// Stimpak bits on the NPC resolve to eCSTB_StimPakSlot1 plus the style of the
					// nano in the matching slot of myuserownstatus.iNanoSlot.
					int NanoID1 = myuserownstatus.iNanoSlot[0];
					NanoElement NanoInfo1 = (NanoElement)TableContainer.GetTableData((int)TableContainer.TableObject.NanoTable, (int)NanoTableScript.Type.Data, NanoID1);
					iBuffID=(int)eCharStatusTimeBuffID.eCSTB_StimPakSlot1+NanoInfo1.m_iStyle;
				}
				else if(arrBuffFlag[i] == csDefines.CSB_BIT_STIMPAKSLOT2)//퍼즈
				{
					int NanoID2 = myuserownstatus.iNanoSlot[1];
					NanoElement NanoInfo2 = (NanoElement)TableContainer.GetTableData((int)TableContainer.TableObject.NanoTable, (int)NanoTableScript.Type.Data, NanoID2);
					iBuffID=(int)eCharStatusTimeBuffID.eCSTB_StimPakSlot1+NanoInfo2.m_iStyle;
				}
				else if(arrBuffFlag[i] == csDefines.CSB_BIT_STIMPAKSLOT3)//힙
				{
					int NanoID3 = myuserownstatus.iNanoSlot[2];
					NanoElement NanoInfo3 = (NanoElement)TableContainer.GetTableData((int)TableContainer.TableObject.NanoTable, (int)NanoTableScript.Type.Data, NanoID3);
					iBuffID=(int)eCharStatusTimeBuffID.eCSTB_StimPakSlot1+NanoInfo3.m_iStyle;
				}
				else//나머지 아무거나 (buff일때)
				{
					iBuffID = (int)arrBuffID[i];
				}
				
				SkillBuffElement buffSkillInfo = (SkillBuffElement)TableContainer.GetTableData(12, 1, iBuffID);
				IconElement		 tableIconInfo	= (IconElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, (int)SkillTableScript.Type.Icon, buffSkillInfo.m_iBuffIcon);
				Texture		pTexIconTable	= AvatarUtil.GetIconTexture(tableIconInfo);

				arrIconTextureForNPC.Add(pTexIconTable);
			}		
		}
		
	}

	/// <summary>
	/// Caches the player's components, clears the player and NPC rows and rebuilds the player row;
	/// the cash row is left as it was.
	/// </summary>
	void SetAvatar(Transform tr)
	{
		myuser = tr;
		myuserstatus = (Status)myuser.GetComponent( typeof(Status) );
		myuserownstatus = (cnOwnAvatarStatus)myuser.GetComponent( typeof(cnOwnAvatarStatus) );
		
		arrIconTexture.Clear();
		arrIconTextureForNPC.Clear();
		
		UpdateIconList();
	}

	void Update ()
	{
		// The NPC row starts 65 pixels right of centre, minus 10.5 per icon; 4 icons start 42
		// pixels further left.
		rectCenterForNPC.x = Screen.width/2+65;
		rectFirstForNPC.x = rectCenterForNPC.x - (10.5f * arrIconTextureForNPC.Count);
		
		//캐쉬 아이템들 타임 체크
		if(Time.time - fStartTime >= 1)
		{
			for(int i=0; i<arrCashIconTime.Count; ++i)
			{
				ulong tempTime = (ulong)arrCashIconTime[i];
				tempTime = tempTime >= 1000 ? tempTime - 1000 : 0;
				arrCashIconTime[i] = tempTime;
			}
			fStartTime = Time.time;
		}
	}
	
	public void OnOwnGUI ()
	{
		GUI.skin = curguiskin;
		GUI.depth = 10;

		for(int i=0; i<arrIconTexture.Count; ++i)
		{
			// Icons step 26 pixels to the right from rectFirst, matching the width used for
			// centring in UpdateIconList.
			RenderRect.x = rectFirst.xMin + (i*26);
			RenderRect.y = rectFirst.yMin;
			
			GUI.Label(RenderRect, texBackPicture);
			GUI.Label(RenderRect, (Texture)arrIconTexture[i]);
		}
		
		for(int i=0; i<arrCashIconTexture.Count; ++i)
		{
			RenderRect.x = rectCashFirst.xMin + (i*26);
			RenderRect.y = rectCashFirst.yMin;//가로만 할껀데.. 그대로 쓰자..
			
			GUI.Label(RenderRect, texBackPicture);
			GUI.Label(RenderRect, (Texture)arrCashIconTexture[i]);
			
			ulong time = (ulong)arrCashIconTime[i];
			string TimeType = "s";
			// Units are cut down with integer division; 5,400,000 ms gives 5400 s, then 90 m, then
			// 1 h; 90,000,000 ms ends as 25 h, then 1 d.
			time /= 1000;
			if(time >= 60)
			{
				time /= 60;
				TimeType = "m";
			}
			
			if(TimeType == "m" && time >= 60)
			{
				time /= 60;
				TimeType = "h";
			}
			if(TimeType == "h" && time >= 24)
			{
				time /= 24;
				TimeType = "d";
			}
			// The time label sits 2 pixels right of and 19 pixels below the icon's top-left
			// corner.
			Rect TimeRenderRect = new Rect(RenderRect.x + 2, RenderRect.y + 19, RenderRect.width, RenderRect.height);
			GUI.Label(TimeRenderRect, time.ToString() + TimeType);
		}
		
		for(int i=0; i<arrIconTextureForNPC.Count; ++i)
		{
			RenderRect.x = rectFirstForNPC.xMin + (i*26);
			// The NPC row is drawn 2 pixels lower than its rect's top.
			RenderRect.y = rectFirstForNPC.yMin+2;
			
			GUI.Label(RenderRect, texBackPicture);
			GUI.Label(RenderRect, (Texture)arrIconTextureForNPC[i]);
		}
	}
}
