/*
 * Handles GameFrame's event-driven traffic. Group, buddy and trade prompts become request structs
 * sent through cnEvent.SendPacket, and incoming mode events are dispatched to the current and
 * linked mode callbacks. Login values are stored and read back through event slots, and OnGUI
 * draws the loading, combat flash, fade, help and first-use overlays. Skill-result packets are
 * decoded into a header plus iTargetNum packed per-target records; each record goes to the
 * target's Status and then to MakeSkillBullet for the visual. The help handlers share bHelp with
 * OnGUI and toggle avatar input on the MainGame mode object.
 */
using UnityEngine;
using System.Collections;

using System.Runtime.InteropServices;  // Marshal

using System.Xml.Serialization;


public partial class GameFrame : MonoBehaviour
{	
	/// <summary>
	/// obj must be a boxed sP_CL2FE_REQ_PC_GROUP_JOIN; any other type makes the unboxing cast throw
	/// InvalidCastException. The length comes from Marshal.SizeOf, so it matches the marshalled
	/// struct layout rather than the managed size.
	/// </summary>
	void GroupAccept(object obj)
	{
		sP_CL2FE_REQ_PC_GROUP_JOIN structSend;

		structSend = (sP_CL2FE_REQ_PC_GROUP_JOIN)obj;

		int iSize = Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_GROUP_JOIN));

		cnEvent.SendPacket(iSize, (int)csDefines.P_CL2FE_REQ_PC_GROUP_JOIN, structSend);
	}

	/// <summary>
	/// Same pattern as GroupAccept: unbox the prepared request, measure it with Marshal.SizeOf and
	/// send it under the buddy-accept packet code.
	/// </summary>
	void BuddyAccept(object obj)
	{
		sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY structSend;

		structSend = (sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY)obj;

		int iSize = Marshal.SizeOf(typeof(sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY));

		cnEvent.SendPacket(iSize, (int)csDefines.P_CL2FE_REQ_ACCEPT_MAKE_BUDDY, structSend);
	}

	// trade
	void TradeOffer_OK(object obj)
	{
		Logger.Log("TradeOffer_OK");

		// A pending confirm-cancel swallows this one answer and clears itself, so exactly one OK
		// or Refusal callback is ignored per cancel.
		if(bTradeComnfirmCancel)
		{
			bTradeComnfirmCancel = false;
			return;
		}

		sP_FE2CL_REP_PC_TRADE_OFFER rep = (sP_FE2CL_REP_PC_TRADE_OFFER)obj;

		Transform tPlayer = UserContainer.GetPlayer();
		Status s = tPlayer.GetComponent(typeof(Status)) as Status;

		// If the offering player is no longer in UserContainer, the offer is aborted instead of
		// accepted. In both requests iID_Request is the local player's ID, while From and To are
		// copied unchanged from the offer.
		Transform tPeer = UserContainer.SearchPlayer(rep.iID_From);

		if(tPeer == null)
		{
			// 거래 제의가 오고 확답을 하는 중에 떠났음
			sP_CL2FE_REQ_PC_TRADE_OFFER_ABORT structSend = new sP_CL2FE_REQ_PC_TRADE_OFFER_ABORT();
			structSend.iID_From = rep.iID_From;
			structSend.iID_To = rep.iID_To;
			structSend.iID_Request = s.iID;
			
			cnEvent.SendPacket (Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_OFFER_ABORT)), (int)csDefines.P_CL2FE_REQ_PC_TRADE_OFFER_ABORT, structSend);
		}
		else
		{
			// Declared without new, which C# allows here only because all three fields are
			// assigned before the struct is passed on.
			sP_CL2FE_REQ_PC_TRADE_OFFER_ACCEPT structSend;
			structSend.iID_From = rep.iID_From;
			structSend.iID_To = rep.iID_To;
			structSend.iID_Request = s.iID;
			
			cnEvent.SendPacket (Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_OFFER_ACCEPT)), (int)csDefines.P_CL2FE_REQ_PC_TRADE_OFFER_ACCEPT, structSend);
		

			// After the accept packet, MainFrame is asked to create the Pc2pc game mode; the mode
			// kind travels in slot 0.
			cnEvent cnevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			cnevent[0] = (int)eGameMode.Pc2pc;
			
			cnEvent.SendEvent(cnevent);
			
			// chatting gui 를 trading gui로 바꿈			
			cnevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnTrade.FuncType.Init);
			// Sent after the CREATE_GAMEMODE event; the Init call carries the original offer
			// packet rep, so the trade element receives both participant IDs.
			cnEvent.SendEvent(cnevent, (int)csDefines.P_FE2CL_REP_PC_TRADE_OFFER, rep);
		}
		
	}

	void TradeOffer_Refusal(object obj)
	{
		// Same one-shot cancel check as TradeOffer_OK.
		if(bTradeComnfirmCancel)
		{
			bTradeComnfirmCancel = false;
			return;
		}

		sP_FE2CL_REP_PC_TRADE_OFFER rep = (sP_FE2CL_REP_PC_TRADE_OFFER)obj;
		
		// The player is fetched through a User manager event; the handler writes the Transform
		// into slot 0, which is read back once SendEvent returns.
		cnEvent cnevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
		cnEvent.SendEvent(cnevent);
		
		Transform tPlayer = (Transform)cnevent[0];
		Status s = tPlayer.GetComponent(typeof(Status)) as Status;
		
		sP_CL2FE_REQ_PC_TRADE_OFFER_REFUSAL structSend;

		structSend.iID_From = rep.iID_From;
		structSend.iID_To = rep.iID_To;
		structSend.iID_Request = s.iID;

		cnEvent.SendPacket (Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_OFFER_REFUSAL)), (int)csDefines.P_CL2FE_REQ_PC_TRADE_OFFER_REFUSAL, structSend);

		Logger.Log("TradeOffer_Refusal");
	}

	// 새로운 방식의 메시지 교환

	private void ReceivePacketToMode(cnEvent myEvent)
	{
		// Both indices are copied on entry, so the linked dispatch uses the values from before the
		// first handler ran, even if that handler changes iCurMode or iLinkMode.
		int iCurrentModeIdx = iCurMode;
		int iLinkedModeIdx = iLinkMode;
		
		if(arrayReceiveCallFunc[iCurrentModeIdx] != null)
			arrayReceiveCallFunc[iCurrentModeIdx](myEvent);

		// The linked mode sees the event only if the current mode's handler left iReturn at 0 and
		// the linked index is above 0. For example, with iCurMode 3 and iLinkMode 5, a handler
		// that sets iReturn to FAIL keeps mode 5 from being called.
		if(myEvent.iReturn == 0)
		if(iLinkedModeIdx > 0 && arrayReceiveCallFunc[iLinkedModeIdx] != null)
			arrayReceiveCallFunc[iLinkedModeIdx](myEvent);
	}

	// Mode 에 대해 무관하게 다른 클래스들이랑 GameFrame을 연결

	private void SetId(cnEvent myEvent)
	{
		// Setters unbox slot 0 directly, so the sender must box exactly the field's type.
		strID = (string)myEvent[0];
	}
	
	private void SetSerialKey(cnEvent myEvent)
	{
		// Slot 0 must hold a boxed long; a boxed int here throws InvalidCastException on unboxing.
		iSerialKey = (long)myEvent[0];
	}

	private void SetServerPortNum(cnEvent myEvent)
	{
		iServerPortNum = (int)myEvent[0];
	}

	private void GetId(cnEvent myEvent)
	{
		// Getters answer through the same event object: the caller reads slot 0 after SendEvent
		// returns.
		myEvent[0] = strID;
	}
	
	private void GetSerialKey(cnEvent myEvent)
	{
		myEvent[0] = iSerialKey;
	}

	private void GetServerPortNum(cnEvent myEvent)
	{
		myEvent[0] = iServerPortNum;
	}
	
	private void GetIdSerialkeyPortnum(cnEvent myEvent)
	{
		// Fills slots 0 to 2 in one call, so a caller gets all three values from a single event.
		myEvent[0] = strID;
		myEvent[1] = iSerialKey;
		myEvent[2] = iServerPortNum;
	}

	// load screen 지연 회피
	
	private void LoadScreen(cnEvent myevent)
	{
		// Loading turns on the loading branch in OnGUI; the texture is loaded on first use only
		// and then kept.
		Loading = true;

		if(LoadTexture == null)
		{
			LoadTexture = AssetLoader.Load("UIAssets/UI_backgrounds/load.png", typeof(Texture)) as Texture;
		}
	}

	void OnGUI()
	{
		// While loading and play is not yet ready, only the AssetLoader flag is set and the combat
		// flash is skipped.
		if(Loading && !IsReadyForPlay())
		{
			AssetLoader.bLoadingFromGameframe = true;
		}
		else if(GameCondition.IsEventCondition(eCondition.eC_Combat) && !cntutorialscript.IsEvent())
		{
			if(localized.alarmtype == eAlarm.eFullScreen || (localized.alarmtype == eAlarm.eFullScreen && iCurMode != (int)eGameMode.Loading))
			{
				GUI.depth = 2;

				Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);

				Color alpha = Color.white;
				// flash = (sin(2πt) + 1) / 2 swings between 0 and 1 once per second. At t = 0.25
				// s, sin(π/2) = 1, so flash is 1 (opaque); at t = 0.75 s it is 0 (invisible).
				float flash = ( Mathf.Sin(Time.time * Mathf.PI * 2) + 1) * 0.5f;
				alpha.a = alpha.a * flash;
				GUI.color = alpha;

				GUI.DrawTexture(screenRect, CombatTexture);
				// Color is restored so the draws that follow are not tinted by the flash alpha.
				GUI.color = Color.white;
			}

			AssetLoader.bLoadingFromGameframe = false;
		}else
		{
			AssetLoader.bLoadingFromGameframe = false;
		}

		// fFadeTimer is used as the alpha as it stands. The In and Out fades draw BackTexture; any
		// other non-None fade type draws WhiteTexture.
		if ( FadeType != eFadeType.None )
		{
			GUI.depth = 2;
			Color color = Color.white;
			color.a = fFadeTimer;

			GUI.color = color;
			Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);
			if ( FadeType == eFadeType.In || FadeType == eFadeType.Out )
				GUI.DrawTexture(screenRect, BackTexture);
			else 
				GUI.DrawTexture( screenRect, WhiteTexture );
			GUI.color = Color.white;
		}

		if(bHelp == true)
		{
			// The cursor is unlocked every frame while help is open so the help GUI can be
			// clicked.
			Screen.lockCursor = false;
			helpMode.OnHelpGUI();
		}

		if(guiFirstUse != null)
		{
			// The first-use overlay is kept off login, loading and option modes, before play is
			// ready, and during the tutorial.
			if(iCurMode != (int)eGameMode.Login  &&
			   iCurMode != (int)eGameMode.Loading   &&
			   iCurMode != (int)eGameMode.Option    &&
			   iCurMode != (int)eGameMode.Loading  &&
			   iCurMode != (int)eGameMode.Loading &&
			   IsReadyForPlay()  && cntutorialscript.bTutorial == false )
			{
				guiFirstUse.OnFirstUseGUI();
			}
		}

        // GUI state is reset before the slide messages draw last, so earlier overlays cannot leave
        // them disabled or tinted.
        GUI.enabled = true;
		GUI.color = Color.white;

        GUI.enabled = true;
        GUI.color = Color.white;

		// Slide message
		cnSystemMessageManager.OnOwnGUI();
	}
	
	/// <summary>
	/// The first branch chosen by iPacketType reads the header struct and sets offset to its size,
	/// plus the skill ID, target count, formula, caster ID and iStyle. iStyle is 0 when the local
	/// player cast the skill, 2 otherwise, and stays 1 if no packet branch matched. The formula
	/// then picks a decoding loop over iTargetNum records; src, target and tTarget start as
	/// this.transform so they are never null before a lookup.
	/// </summary>
	void SkillResultDistributor(int iPacketType, csSocketData data)
	{
		int offset = 0;
		int iSkillID=0, iFormula=0, iTargetNum=0, iUserID=0;
		// One event object is reused for every target, and each result clears it first. Slot 0
		// holds the result, slot 1 the caster and slot 2 the formula.
		cnEvent evt = new cnEvent();
		Transform src = this.transform;
		Transform target = this.transform;
		Transform tTarget = this.transform;
		int iUserCharType = 0;
		int iStyle = 1;

		if(iPacketType == (int)csDefines.P_FE2CL_NANO_SKILL_USE_SUCC || iPacketType == (int)csDefines.P_FE2CL_NANO_SKILL_USE) // 주로 자나노의 기본공격 스킬이 사용된 거. 
		{
			sP_FE2CL_NANO_SKILL_USE_SUCC resp = data.GetStructT<sP_FE2CL_NANO_SKILL_USE_SUCC>(0);
			offset = Marshal.SizeOf(typeof(sP_FE2CL_NANO_SKILL_USE_SUCC));
			iSkillID = resp.iSkillID;
			iTargetNum = resp.iTargetCnt;
			iFormula = (int)resp.eST;
			iUserID = resp.iPC_ID;
			if (mystatus.iID == resp.iPC_ID) //나일 때
				iStyle = 0; //동쪽(나에게) 발사
			else
				iStyle = 2; //서쪽(남에게) 발사
			iUserCharType = (int)eCharType.eCT_PC;

			// For the caster's own nano skill, the bullet origin (target) becomes the caster's
			// current nano when there is one; otherwise it stays GameFrame's transform.
			src = UserContainer.SearchPlayer(iUserID);
			if (src)
			{
				NanoContainer nc = src.GetComponent(typeof(NanoContainer)) as NanoContainer;
				if (nc.m_pCurNano != null)
					target = nc.m_pCurNano.transform;
			}
			

		}
		else if(iPacketType == (int)csDefines.P_FE2CL_NPC_SKILL_HIT) // 데미지 스킬을 날리는 것. 여기서 src는 type이 NPC.
		{
			// 이것은 MOB가 스킬을 사용한 경우(FE2CL_NPC_SKILL_USE) + 미사일 서버간 사용 => FE2CL_NPC_SKILL_HIT
			sP_FE2CL_NPC_SKILL_HIT resp = data.GetStructT<sP_FE2CL_NPC_SKILL_HIT>(0);
			offset = Marshal.SizeOf(typeof(sP_FE2CL_NPC_SKILL_HIT));
			iSkillID = resp.iSkillID;
			iTargetNum = resp.iTargetCnt;
			iFormula = (int)resp.eST;
			iUserID = resp.iNPC_ID;
			iStyle = 2; //남에게 발사
			iUserCharType = (int)eCharType.eCT_MOB;

			src = NpcContainer.SearchNpc(iUserID);			
			// When the NPC is not loaded, GameFrame's own transform is moved to the packet
			// coordinates in iValue1..3, converted by CoordUtil.ClientToServer, so the effect
			// still has an origin.
			if (src == null)
			{
				src = transform;
				Vector3 vCoord = Vector3.zero;
				CoordUtil.ClientToServer(ref resp.iValue1, ref resp.iValue2, ref resp.iValue3, ref vCoord);
				src.position = vCoord;
			}
			
			target = src;

		}
		else if(iPacketType == (int)csDefines.P_FE2CL_NPC_BULLET_STYLE_HIT) //운맘보 파란 악취 독구름 쏘는 거...
		{
			sP_FE2CL_NPC_BULLET_STYLE_HIT resp = data.GetStructT<sP_FE2CL_NPC_BULLET_STYLE_HIT>(0);
			offset = Marshal.SizeOf(typeof(sP_FE2CL_NPC_BULLET_STYLE_HIT));
			iSkillID = resp.Bullet.iID;
			iTargetNum = resp.iTargetCnt;
			iFormula = (int)resp.Bullet.eST;
			iUserID = resp.iNPC_ID;
			iStyle = 2; //남에게 발사
			iUserCharType = (int)eCharType.eCT_MOB;
			
			src = NpcContainer.SearchNpc(iUserID);
			target = src;

		}
		else if( iPacketType == (int)csDefines.P_FE2CL_REP_PC_ITEM_USE_SUCC ) //자나노가 회복약 먹는 거 .
		{
			sP_FE2CL_REP_PC_ITEM_USE_SUCC resp = data.GetStructT<sP_FE2CL_REP_PC_ITEM_USE_SUCC>(0);
			offset = Marshal.SizeOf(typeof(sP_FE2CL_REP_PC_ITEM_USE_SUCC));
			iSkillID = resp.iSkillID;
			iTargetNum = resp.iTargetCnt;
			iFormula = (int)resp.eST;
			iUserID = resp.iPC_ID;
			if (mystatus.iID == resp.iPC_ID) //player의 iID...
				iStyle = 0; //동쪽(나에게) 발사
			else
				iStyle = 2; //서쪽(남에게) 발사
			iUserCharType = (int)eCharType.eCT_PC;

			src = UserContainer.SearchPlayer(iUserID);
			target = src;
		}
		else if( iPacketType == (int)csDefines.P_FE2CL_PC_ITEM_USE ) //아이템 사용 결과가 다른 유저에게 온 거.
		{	
			sP_FE2CL_PC_ITEM_USE resp = data.GetStructT<sP_FE2CL_PC_ITEM_USE>(0);
			offset = Marshal.SizeOf(typeof(sP_FE2CL_PC_ITEM_USE));
			iSkillID = resp.iSkillID;
			iTargetNum = resp.iTargetCnt;
			iFormula = (int)resp.eST;
			iUserID = resp.iPC_ID;
			if (mystatus.iID == resp.iPC_ID)
				iStyle = 0; //동쪽(나에게) 발사
			else
				iStyle = 2; //서쪽(남에게) 발사
			iUserCharType = (int)eCharType.eCT_PC;
			
			// The caster is found through a Search event; slot 0 holds the ID going in and the
			// Transform coming out. evt is then reused by the result loops below.
			evt = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.Search);
			evt[0] = iUserID;
			cnEvent.SendEvent(evt);
			src = (Transform)evt[0];
			target = src;
		}

		// Per-target records follow the header back to back: record i sits at offset + i × record
		// size. For example, with a 40-byte header and 16-byte records, target 2 starts at 40 + 32
		// = 72.
		if(iFormula == (int)eSkillType.eST_Damage)
		{	
			// 데미지 받음
			for(int i=0; i<iTargetNum; i++)
			{
				sSkillResult_Damage structSSR = data.GetStructT<sSkillResult_Damage>(offset + i*Marshal.SizeOf(typeof(sSkillResult_Damage)));
								
				evt.Clear();
				evt[0] = structSSR;
				evt[1] = src;
				evt[2] = iFormula;
				
				if(structSSR.eCT == (int)eCharType.eCT_PC)
				{
					// iStyle is never reset inside the loop, so once a record hits the local
					// player every later bullet in this packet also uses 0.
					if(mystatus.iID == structSSR.iID)
						iStyle = 0; //나의 iD와 스킬을 맞은 놈과 ID가 같으면 나에게 쏘고 있어. 
											
					tTarget = UserContainer.SearchPlayer(structSSR.iID);
					if(tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
				}
				else if(structSSR.eCT == (int)eCharType.eCT_MOB || structSSR.eCT == (int)eCharType.eCT_NPC)
				{
					tTarget = NpcContainer.SearchNpc(structSSR.iID);
					if(tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
				}
				// If the lookup fails, tTarget is the null result. For a character type that is
				// neither PC, MOB nor NPC, tTarget keeps the previous target's value.
				MakeSkillBullet(target, tTarget, iSkillID, iFormula, structSSR.eCT, iUserID, structSSR.iID, structSSR.iDamage, iStyle);
			}
		}
		else if(iFormula == (int)eSkillType.eST_Heal_HP || iFormula == (int)eSkillType.eST_ReturnHomeHeal)
		{	
			//체력 보조 받음
			for(int i=0; i<iTargetNum; i++)
			{
				// Heal and return-home heal share this record type; the healed amount becomes the
				// number shown by the bullet.
				sSkillResult_Heal_HP structSSR = data.GetStructT<sSkillResult_Heal_HP>(offset + i*Marshal.SizeOf(typeof(sSkillResult_Heal_HP)));
				
				evt.Clear();
				evt[0] = structSSR;
				evt[1] = src;
				evt[2] = iFormula;
				
				if(structSSR.eCT == (int)eCharType.eCT_PC)
				{	
					tTarget = UserContainer.SearchPlayer(structSSR.iID);
					if(tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
		
					if(mystatus.iID == structSSR.iID)
						iStyle = 0;
				}
				else if(structSSR.eCT == (int)eCharType.eCT_MOB || structSSR.eCT == (int)eCharType.eCT_NPC)
				{
					tTarget = NpcContainer.SearchNpc(structSSR.iID);
					if(tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
				}
				MakeSkillBullet(target, tTarget, iSkillID, iFormula, structSSR.eCT, iUserID, structSSR.iID, structSSR.iHealHP, iStyle);		
			}	
			
		}
		else if(iFormula == (int)eSkillType.eST_Heal_Stamina)
		{	
			// 나노 스태미너 회복(나노 회복 물약)
			for(int i=0; i<iTargetNum; i++)
			{
				// Only PC targets update a Status here. For other types, tTarget still holds the
				// previous value when the bullet is made.
				sSkillResult_Heal_Stamina structSSR = data.GetStructT<sSkillResult_Heal_Stamina>(offset + i*Marshal.SizeOf(typeof(sSkillResult_Heal_Stamina)));
				
				evt.Clear();
				evt[0] = structSSR;
				evt[1] = src;
				evt[2] = iFormula;
				
				if(structSSR.eCT == (int)eCharType.eCT_PC)
				{
					tTarget = UserContainer.SearchPlayer(structSSR.iID);
					if(tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
		
					if(mystatus.iID == structSSR.iID)
						iStyle = 0;
				}
	
				MakeSkillBullet(target, tTarget, iSkillID, iFormula, structSSR.eCT, iUserID, structSSR.iID, structSSR.iHealNanoStamina, iStyle);		
			}	
			
		}
		else if(iFormula == (int)eSkillType.eST_InfectionDamage || iFormula == (int)eSkillType.eST_CorruptionAttack
				|| iFormula == (int)eSkillType.eST_DirectDamage || iFormula == (int)eSkillType.eST_KnockDown)
		{
			// 중독 데미지, 디버프 나노 스킬 데미지
			for(int i=0; i<iTargetNum; i++)
			{
				// Infection, corruption, direct damage and knockdown all decode as
				// damage-plus-debuff records, and iDamage is the number shown.
				sSkillResult_Damage_N_Debuff structSSR = data.GetStructT<sSkillResult_Damage_N_Debuff>(offset + i*Marshal.SizeOf(typeof(sSkillResult_Damage_N_Debuff)));
								
				evt.Clear();
				evt[0] = structSSR;
				evt[1] = src;
				evt[2] = iFormula;
				
				if(structSSR.eCT == (int)eCharType.eCT_PC)
				{
					tTarget = UserContainer.SearchPlayer(structSSR.iID);
					if(tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
		
					if(mystatus.iID == structSSR.iID)
						iStyle = 0;
				}
				else if(structSSR.eCT == (int)eCharType.eCT_MOB || structSSR.eCT == (int)eCharType.eCT_NPC)
				{
					tTarget = NpcContainer.SearchNpc(structSSR.iID);
					if(tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
				}
				MakeSkillBullet(target, tTarget, iSkillID, iFormula, structSSR.eCT, iUserID, structSSR.iID, structSSR.iDamage, iStyle);
					
			}

			
		}
		else if(iFormula == (int)eSkillType.eST_Snare || iFormula == (int)eSkillType.eST_Stun || iFormula == (int)eSkillType.eST_BuffHeal || iFormula == (int)eSkillType.eST_Recall_Group
					|| iFormula == (int)eSkillType.eST_IncreaseHP || iFormula == (int)eSkillType.eST_Stamina_Self || iFormula == (int)eSkillType.eST_Jump || iFormula == (int)eSkillType.eST_Invulnerable
					|| iFormula == (int)eSkillType.eST_BoundingBall || iFormula == (int)eSkillType.eST_NanoStimPak || iFormula == (int)eSkillType.eST_NanoCurse || iFormula == (int)eSkillType.eST_NanoCurse_BoundingAttack
					|| iFormula == (int)eSkillType.eST_NanoCurse_Carry || iFormula == (int)eSkillType.eST_NanoCurse_Time || iFormula == (int)eSkillType.eST_Recall || iFormula == (int)eSkillType.eST_ShockAndAwe)
		{
			for(int i=0; i<iTargetNum; i++)
			{
				// The buff-like formulas share one record layout; their bullets carry the number
				// 0.
				sSkillResult_Buff structSSR = data.GetStructT<sSkillResult_Buff>(offset + i*Marshal.SizeOf(typeof(sSkillResult_Buff)));				
				
				evt.Clear();
				evt[0] = structSSR;
				evt[1] = src;
				evt[2] = iFormula;
				
				if(structSSR.eCT == (int)eCharType.eCT_PC)
				{
					tTarget = UserContainer.SearchPlayer(structSSR.iID);
					if(tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
		
					if(mystatus.iID == structSSR.iID)
						iStyle = 0;
				}
				else if(structSSR.eCT == (int)eCharType.eCT_MOB || structSSR.eCT == (int)eCharType.eCT_NPC)
				{
					tTarget = NpcContainer.SearchNpc(structSSR.iID);
					if(tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
				}
					
				MakeSkillBullet(target, tTarget, iSkillID, iFormula, structSSR.eCT, iUserID, structSSR.iID, 0, iStyle);
			}
			
		}
		else if(iFormula == (int)eSkillType.eST_BloodSucking)	//힐이면서 데미지인 위험함..
		{
			// For this formula the caster's heal record comes first and is applied to src
			// directly. Offset then moves past it, and the damage records follow.
			sSkillResult_Heal_HP healResult = data.GetStructT<sSkillResult_Heal_HP>(offset);
			evt.Clear();
			evt[0] = healResult;
			evt[1] = src;
			evt[2] = iFormula;
			Status t = src.GetComponent(typeof(Status)) as Status;
			t.ProcessSkillResult(evt);
			// The caster's heal visual uses the FEMALE_HEAL_HP shape with eST_None, so
			// MakeSkillBullet takes its category -1 path.
			MakeSkillBullet(target, src, (int)eAvatarBullet.FEMALE_HEAL_HP, (int)eSkillType.eST_None, iUserCharType, iUserID, iUserID, healResult.iHealHP, iStyle);
			
			offset += Marshal.SizeOf(typeof(sSkillResult_Heal_HP));
			
			for(int i=0; i<iTargetNum; i++)
			{
				sSkillResult_Damage structSSR = data.GetStructT<sSkillResult_Damage>(offset + i*Marshal.SizeOf(typeof(sSkillResult_Damage)));
								
				evt.Clear();
				evt[0] = structSSR;
				evt[1] = src;
				evt[2] = iFormula;
				
				if(structSSR.eCT == (int)eCharType.eCT_PC)
				{
					tTarget = UserContainer.SearchPlayer(structSSR.iID);
					if(tTarget)
					{
						t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
		
					if(mystatus.iID == structSSR.iID)
						iStyle = 0;
				}
				else if(structSSR.eCT == (int)eCharType.eCT_MOB || structSSR.eCT == (int)eCharType.eCT_NPC)
				{
					tTarget = NpcContainer.SearchNpc(structSSR.iID);
					if(tTarget)
					{
						t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
				
					}
				}
				MakeSkillBullet(target, tTarget, iSkillID, iFormula, structSSR.eCT, iUserID, structSSR.iID, structSSR.iDamage, iStyle);
					
			}
			
		}
		else if(iFormula == (int)eSkillType.eST_KnockBack)
		{
			// 운반 스킬
			evt.Clear();
			// Knockback reads no per-target records: only the caster's Status receives the event,
			// with 0 in slot 0.
			evt[0] = 0;
			evt[1] = src;
			evt[2] = iFormula;
			Status t = src.GetComponent(typeof(Status)) as Status;
			t.ProcessSkillResult(evt);
			MakeSkillBullet(target, src, iSkillID, iFormula, iUserCharType, iUserID, iUserID, 0, iStyle);
		}
		else if(iFormula == (int)eSkillType.eST_RetroRocket_Self)
		{
			// 이동 스킬
			for(int i=0; i<iTargetNum; i++)
			{
				// For move results, a bullet is drawn only when the moved PC is the local player.
				sSkillResult_Move structSSR = data.GetStructT<sSkillResult_Move>(offset + i*Marshal.SizeOf(typeof(sSkillResult_Move)));				
				
				evt.Clear();
				evt[0] = structSSR;
				evt[1] = src;
				evt[2] = iFormula;
				
				if(structSSR.eCT == (int)eCharType.eCT_PC)
				{
					tTarget = UserContainer.SearchPlayer(structSSR.iID);
					if(tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
		
					if(mystatus.iID == structSSR.iID)
					{
						iStyle = 0;
						
						MakeSkillBullet(target, tTarget, iSkillID, iFormula, structSSR.eCT, iUserID, structSSR.iID, 0, iStyle);
					}
				}
			}

			
		}
		else if(iFormula == (int)eSkillType.eST_Freedom)
		{
			for(int i=0; i<iTargetNum; i++)
			{
				sSkillResult_Move structSSR = data.GetStructT<sSkillResult_Move>(offset + i*Marshal.SizeOf(typeof(sSkillResult_Move)));				
				
				evt.Clear();
				evt[0] = structSSR;
				evt[1] = src;
				evt[2] = iFormula;
				// Freedom also passes the caster ID in slot 3, which the other formulas leave
				// unset.
				evt[3] = iUserID;
				
				if(structSSR.eCT == (int)eCharType.eCT_PC)
				{
					tTarget = UserContainer.SearchPlayer(structSSR.iID);
					if(tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
		
					if(mystatus.iID == structSSR.iID)
					{
						iStyle = 0;
						
						MakeSkillBullet(target, tTarget, iSkillID, iFormula, structSSR.eCT, iUserID, structSSR.iID, 0, iStyle);
					}
				}
			}

			
		}
		else if(iFormula == (int)eSkillType.eST_RewardBlob)
		{
			// 부활 스킬
			for(int i=0; i<iTargetNum; i++)
			{
				// Reward-blob results update Status but create no bullet.
				sSkillResult_Resurrect structSSR = data.GetStructT<sSkillResult_Resurrect>(offset + i*Marshal.SizeOf(typeof(sSkillResult_Resurrect)));				
				
				evt.Clear();
				evt[0] = structSSR;
				evt[1] = src;
				evt[2] = iFormula;
				
				if(structSSR.eCT == (int)eCharType.eCT_PC)
				{
					tTarget = UserContainer.SearchPlayer(structSSR.iID);
					if(tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}
		
					if(mystatus.iID == structSSR.iID)
					{
						iStyle = 0;
					}
				}
			}
			
		}
		// Dark Blob Skill
		else if (iFormula == (int)eSkillType.eST_BatteryDrain)
		{
			// Battery Drain Skill
			for (int i = 0; i < iTargetNum; i++)
			{
				// Battery-drain records update PC targets only, and iDrainN is the number shown by
				// the bullet.
				sSkillResult_BatteryDrain structSSR = data.GetStructT<sSkillResult_BatteryDrain>(offset + i * Marshal.SizeOf(typeof(sSkillResult_BatteryDrain)));

				evt.Clear();
				evt[0] = structSSR;
				evt[1] = src;
				evt[2] = iFormula;

				if (structSSR.eCT == (int)eCharType.eCT_PC)
				{
					tTarget = UserContainer.SearchPlayer(structSSR.iID);
					if (tTarget)
					{
						Status t = tTarget.GetComponent(typeof(Status)) as Status;
						t.ProcessSkillResult(evt);
					}

					if (mystatus.iID == structSSR.iID)
					{
						iStyle = 0;
					}
				}
				MakeSkillBullet(target, tTarget, iSkillID, iFormula, structSSR.eCT, iUserID, structSSR.iID, structSSR.iDrainN, iStyle);

			}
		}
		
		return;
	}

	/// <summary>
	/// The skill table row for iSkillID gives the effect shape. The skill type picks a category: 3
	/// for damage-like types, 2 for heals and buffs, 3, 4 or 5 for the three curse effects, and -1
	/// otherwise. priority carries iStyle from SkillResultDistributor.
	/// </summary>
	void MakeSkillBullet(Transform src, Transform target, int iSkillID, int iSkillType, int iCharType, int iUserID, int iTargetID, int iNum, int priority)
	{
		SkillElement bullet = (SkillElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, iSkillID);
		Transform player = UserContainer.GetPlayer();
		Status pstatus = player.GetComponent(typeof(Status)) as Status;
		int iUserSelfID = pstatus.iID;

		int shapeID = bullet.m_iTargetEffect;
		int iNanoID = -1;

		if(iSkillType == (int)eSkillType.eST_Damage || iSkillType == (int)eSkillType.eST_KnockDown || iSkillType == (int)eSkillType.eST_InfectionDamage
			|| iSkillType == (int)eSkillType.eST_CorruptionAttack || iSkillType == (int)eSkillType.eST_DirectDamage || iSkillType == (int)eSkillType.eST_BloodSucking
			|| iSkillType == (int)eSkillType.eST_BatteryDrain)
		{
			iNanoID = 3;
		}
		else if(iSkillType == (int)eSkillType.eST_Heal_HP || iSkillType == (int)eSkillType.eST_BoundingBall || iSkillType == (int)eSkillType.eST_Snare
			|| iSkillType == (int)eSkillType.eST_Stun || iSkillType == (int)eSkillType.eST_Invulnerable || iSkillType == (int)eSkillType.eST_Jump
			|| iSkillType == (int)eSkillType.eST_IncreaseHP || iSkillType == (int)eSkillType.eST_Stamina_Self || iSkillType == (int)eSkillType.eST_NanoCurse_Carry
			|| iSkillType == (int)eSkillType.eST_NanoStimPak || iSkillType == (int)eSkillType.eST_Recall_Group || iSkillType == (int)eSkillType.eST_NanoCurse
			|| iSkillType == (int)eSkillType.eST_NanoCurse_BoundingAttack || iSkillType == (int)eSkillType.eST_ShockAndAwe)
		{
			iNanoID = 2;
		}
		else if(iSkillType == (int)eSkillType.eST_NanoCurseEff_BoundingAttack)
		{
			iNanoID = 3;
		}
		else if(iSkillType == (int)eSkillType.eST_NanoCurseEff_Carry)
		{
			iNanoID = 4;
		}
		else if(iSkillType == (int)eSkillType.eST_NanoCurseEff_Time)
		{
			iNanoID = 5;
		}

		// The visual starts from src's active nano when src has a NanoContainer with a current
		// nano.
		if(src)
		{
			NanoContainer nc = src.GetComponent(typeof(NanoContainer)) as NanoContainer;
			if(nc && nc.m_pCurNano)
				src = nc.m_pCurNano.transform;
		}

		// The richer overload, which passes category and number, is used only when the local
		// player is the caster or a targeted PC and the category is known. Every other case gets
		// the plain shape-only bullet.
		if ( (iCharType == (int)eCharType.eCT_PC && iTargetID == iUserSelfID) || iUserSelfID == iUserID) //사용자 자신이다... 스킬을 사용한 유저는 iUserID이고, 스킬당하는 유저가 iTargetID. 
		{
			if(iNanoID != -1)
			{
				AvatarUtil.MakeBullet(src, target, shapeID, iNanoID, iNum,  priority);

				if(src)
				{
					// The NpcMoveController on the source, if any, records which skill it used.
					NpcMoveController npcMove = src.GetComponent(typeof(NpcMoveController)) as NpcMoveController;					
					if(npcMove)
					{
						npcMove.iUseSkill = iSkillID;
					}
				}
				
			}
			else
			{
				AvatarUtil.MakeBullet(src, target, shapeID, priority);
			}
		}
		else
		{
			AvatarUtil.MakeBullet(src, target, shapeID, priority);
		}

		// The chat line is added only when the local player cast at a non-PC target and the
		// category is not 2. Uncategorised skills (-1) still log.
		if(iUserSelfID == iUserID && iCharType != (int)eCharType.eCT_PC && iNanoID != 2)
		{
			NanoContainer t = player.GetComponent(typeof(NanoContainer)) as NanoContainer;
			CnGuiChat.AddEventString((int)CnGuiChat.eChatType.Attack, "You have attacked MOB with <" + t.SkillName + ">.");
		}

	}

	/// <summary>
	/// Same flow as MakeSkillBullet, but the shape is offset by iStyle (effect 100 with iStyle 2
	/// gives shape 102). Only the three curse-effect types get a category, and no chat line is
	/// added.
	/// </summary>
	void MakeCorruptionSkillBullet(Transform src, Transform target, int iSkillID, int iSkillType, int iCharType, int iUserID, int iTargetID, int iNum, int priority, int iStyle)
	{
		SkillElement bullet = (SkillElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, iSkillID);
		int shapeID = bullet.m_iTargetEffect + iStyle;

		Transform player = UserContainer.GetPlayer();
		Status pstatus = player.GetComponent(typeof(Status)) as Status;
		int iUserSelfID = pstatus.iID;
		int iNanoID = -1;

		if( iSkillType == (int)eSkillType.eST_NanoCurseEff_BoundingAttack )
		{
			iNanoID = 3;
		}
		else if( iSkillType == (int)eSkillType.eST_NanoCurseEff_Carry )
		{
			iNanoID = 4;
		}
		else if( iSkillType == (int)eSkillType.eST_NanoCurseEff_Time )
		{
			iNanoID = 5;
		}

		if(src)
		{
			NanoContainer nc = src.GetComponent(typeof(NanoContainer)) as NanoContainer;
			if(nc && nc.m_pCurNano)
				src = nc.m_pCurNano.transform;
		}

		if ( (iCharType == (int)eCharType.eCT_PC && iTargetID == iUserSelfID) || iUserSelfID == iUserID)
		{
	
			if(iNanoID != -1)
			{
				AvatarUtil.MakeBullet(src, target, shapeID, iNanoID, iNum,  priority);
				
				if(src)
				{
					NpcMoveController npcMove = src.GetComponent(typeof(NpcMoveController)) as NpcMoveController;					
					if(npcMove)
					{
						npcMove.iUseSkill = iSkillID;
					}
				}
			}
			else
			{
				AvatarUtil.MakeBullet(src, target, shapeID, priority);
			}
		}
		else
		{
			AvatarUtil.MakeBullet(src, target, shapeID, priority);
		}

	}

	// 외부 참조에 대한 인터페이스

	public GameObject GetGameObject(int iGameMode)
	{
		// Indexes GameModes by an eGameMode value; an index outside the array throws.
		return GameModes[iGameMode];
	}

	// 진행한 흔적 인터페이스

	// 진행할 메뉴 버튼 추가.
	public void ReceiveAddFirstUse(cnEvent myevent)
	{
		if(guiFirstUse != null)
		{
			// Slot 0 holds the menu number to add as a first-use icon.
			int iMenuNum = (int)myevent[0];
			guiFirstUse.AddToIconArray(iMenuNum);
		}
	}

	// 진행 중 항목 모두 지우기
	public void ReceiveClearFirstUse(cnEvent myevent)
	{
		if(guiFirstUse != null)
		{
			guiFirstUse.ClearFirstUse();
		}
	}

	// 게임가이드 메뉴를 누른 것으로 기록
	public void ReceiveGameGuidePressed(cnEvent myevent)
	{
		if(guiFirstUse != null)
		{
			guiFirstUse.OnGameGuidePressed();
		}
	}

	// 도움말 시스템

	// 도움말 초기화
	public void ReceiveInitHelp(cnEvent myevent)
	{
		// Opens help and disables avatar input only when the current mode is the MainGame object.
		// Since bHelp is set, OnGUI draws help from the next frame.
		helpMode.InitMode(myevent);
		bHelp = true;
		
		if(CurrentMode == GameModes[(int)eGameMode.MainGame])
			CurrentMode.SendMessage("SetAvatarInputEnable", false);
	}
	public void ReceiveInitHelp2(cnEvent myevent)
	{
		helpMode.InitMode2(myevent);
		if(CurrentMode == GameModes[(int)eGameMode.MainGame])
			CurrentMode.SendMessage("SetAvatarInputEnable", false);
		bHelp = true;
	}
	
	public void ReceiveInitHelp3(cnEvent myevent)
	{
		helpMode.InitMode3(myevent);
		bHelp = true;
		if(CurrentMode == GameModes[(int)eGameMode.MainGame])
			CurrentMode.SendMessage("SetAvatarInputEnable", false);
	}
	// 도움말 끄기
	public void ReceiveDisableHelp(cnEvent myevent)
	{
		// Slot 0 must hold a boxed int; the value 20 marks a close by ESC through bHelpKeyDown.
		if( (int)myevent[0] == 20 ) //ESC 눌리면 창 닫힘...
			bHelpKeyDown = true;

		bHelp = false;

		if(CurrentMode == GameModes[(int)eGameMode.MainGame])
			CurrentMode.SendMessage("SetAvatarInputEnable", true);
	}

	// 도움말 표시 여부
	public void ReceiveGetHelpOnOff(cnEvent myevent)
	{
		// Appends the flag with Add instead of writing slot 0, so the caller reads the next free
		// slot.
		myevent.Add(bHelp);
	}

	// clear up first use computress
	public void RecieveCloseFirstUseComputress(cnEvent myevent)
	{
		// FAIL goes back in iReturn when the first-use GUI refuses to exit; success sets 0.
		if(!guiFirstUse.OnExitPressed())
		{
			myevent.iReturn = (int)eEvent_Return.FAIL;
		}
		else
		{
			myevent.iReturn = 0;
		}
	}

	private void RecieveNanoUP(cnEvent myevent)
	{
		// Runs NanoUP as a coroutine; it yields once, which Unity treats as waiting one frame, and
		// then ends.
		StartCoroutine(NanoUP());
	}

	private void RecieveGetExitType(cnEvent myevent)
	{
		// Exit type travels in slot 0 in both directions; the setter requires a boxed int.
		myevent[0] = iExitType;
	}

	private void RecieveSetExitType(cnEvent myevent)
	{
		iExitType = (int)myevent[0];
	}

	private IEnumerator NanoUP()
	{
		yield return 0;
	}

	private void ReceiveSendToElementCallFunc(cnEvent myevent)
	{
		// Slot 0 names the method to call on the current mode, which receives the whole event.
		// Nothing happens while CurrentMode is null or destroyed.
		if ( CurrentMode )
			CurrentMode.SendMessage((string)myevent[0], myevent);
	}
}
