/*
 * Runs the local avatar's class-skill combos and nano-skill targeting, and sends the matching
 * skill-use requests to the network manager. Start must run first: it caches the sibling
 * components, the user and NPC containers, the monster-info GUI and the class-skill table rows in
 * mgList. When ForceUpdate is called, it reads one of three skill keys. CacuSkillReady then picks
 * the highest-priority matching table row and either casts it at once through CallSkill or stores
 * it as the next skill. UpdateSkill later casts that stored skill, or clears the current one when
 * its timer runs out. CallSkill fills targetList through SkillUse, and CallSkill and MoveSkill
 * both read it to write the target block of their packets.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections;

public class cnOwnAvatarSkill : MonoBehaviour {

	public const int Max_Skill = 32;
	/// <summary>
	/// Number of the skill now running; 0 means no skill, and CacuSkillReady then searches only
	/// rows that start a combo.
	/// </summary>
	int iCurSkill;
	/// <summary>
	/// Skill queued to follow the current one; 0 means nothing is queued. While it is non-zero,
	/// CacuSkillReady queues nothing new.
	/// </summary>
	int iNextSkill;
	/// <summary>
	/// One slot per skill index, sized by Max_Skill to 32 entries.
	/// </summary>
	float[] SkillCoolTime = new float[Max_Skill];

	cnAvatarThirdPersonMove move;
	cnAvatarAnimation ani;
	cnAvatarAttack att;
	cnAvatarStatus avstatus;
	
	/// <summary>
	/// Stays null until Start loads the table; the null check there means only the first Start
	/// fills mgList.
	/// </summary>
	ClassSkillTableScript classSkillScript = null;
	Status status;
	cnOwnAvatarStatus ownstatus;

	NpcContainer pNpcContainer = null;
	UserContainer pUserContainer = null;
	CnGuiMonster_info mobinfo = null;
	/// <summary>
	/// Copy of the table's manager rows; CacuSkillReady filters it by button, preceding skill and
	/// time window.
	/// </summary>
	System.Collections.Generic.List<ClassSkillManagerElement> mgList = new System.Collections.Generic.List<ClassSkillManagerElement>();

	//Area search list
	SearchList targetList = new SearchList();
	/// <summary>
	/// Row of the running skill. MoveSkill and UpdateSkill dereference it, so CacuSkillReady must
	/// have set it before they run.
	/// </summary>
	ClassSkillManagerElement curSkillMannager;
	ClassSkillManagerElement nextSkillManager;
	ClassSkilElement SkillEle;
	/// <summary>
	/// Last key read by GetSkillButton (1 to 3, or 0 for none); CacuSkillReady filters rows with
	/// it.
	/// </summary>
	int iSkillButton;
	/// <summary>
	/// The value of GameCondition.IsClassSkillTime for the current skill, times 10 and truncated
	/// (0.75 gives 7), so it compares with the table's integer thresholds.
	/// </summary>
	int time;

	/// <summary>
	/// Setting this directly changes only iCurSkill; iNextSkill and the stored manager rows are
	/// left as they were.
	/// </summary>
	public int CurSkill
	{
		get
		{
			return iCurSkill;
		}
		set
		{
			iCurSkill = value;
		}
	}
	public void Start ()
	{
		ani = GetComponent(typeof(cnAvatarAnimation))as cnAvatarAnimation;
		move = GetComponent(typeof(cnAvatarThirdPersonMove))as cnAvatarThirdPersonMove;
		att = GetComponent(typeof(cnAvatarAttack))as cnAvatarAttack;
		avstatus = GetComponent(typeof(cnAvatarStatus))as cnAvatarStatus;
		status = GetComponent(typeof(Status))as Status;
		ownstatus = GetComponent(typeof(cnOwnAvatarStatus))as cnOwnAvatarStatus;

		// The same local go is reused to fetch the NPC manager next.
		GameObject go = GlobalManager.GetManager((int)cnEvent.ManagerType.User);
		pUserContainer = go.GetComponent(typeof(UserContainer))as UserContainer;

		go = GlobalManager.GetManager((int)cnEvent.ManagerType.Npc);
		pNpcContainer = go.GetComponent(typeof(NpcContainer))as NpcContainer;

		mobinfo = FindObjectOfType(typeof(CnGuiMonster_info))as CnGuiMonster_info;

		if(null == classSkillScript)
		{
			// The table manager returns its result in slot 0 of the event, which is cast to the
			// class-skill table.
			cnEvent e = new cnEvent((int)cnEvent.ManagerType.TableManager,(int)TableContainer.FuncType.GetTable);
			cnEvent.SendEvent(e, TableContainer.TableObject.ClassSkillTable);
			classSkillScript = (ClassSkillTableScript)e[0];

			mgList.Clear();

			foreach(ClassSkillManagerElement el in classSkillScript.m_pSkillManagerData)
			{
				mgList.Add(el);
			}
		}


	}
	
	public void SetAvatar(Transform t)
	{
	}

	void OnGUI ()
	{
		if(iCurSkill == 1 || iCurSkill == 3)
		{
			Rect rect = new Rect(0,0,Screen.width, Screen.height);
		}
	}

	void SkillUse()
	{
		// Builds targets only for a positive skill number; SkillEle is the field CallSkill sets
		// just before it calls this method.
		int iSkillType = SkillEle.m_iSkillNumber;

		if(0 < iSkillType)
		{
			ClassSkilElement e = SkillEle;

			if(e != null)
			{
				cnEvent oe2 = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
				sP_CL2FE_REQ_NANO_SKILL_USE data;
				data = new sP_CL2FE_REQ_NANO_SKILL_USE();
				csSocketData sock = new csSocketData();

				// Defaults: no targets, bullet ID -1 and iArg1 0, until a branch sets iArg1 to the
				// main target's ID.
				data.iTargetCnt = 0;
				data.iBulletID = -1;
				data.iArg1 = 0;

				// Emptied so that only this use's targets are left in the list; CallSkill and
				// later MoveSkill read it.
				targetList.Clear();

				//타겟 설정
				if(e.m_iEffectType == (int)eSkillBulletType.eSBT_Target)
				{
					if(e.m_iEffectTarget == (int)eSkillTargetType.eSTT_Target)
					{
						if(e.m_iTargetType == (int)eSkillTarget.Enemy)
						{
							// Single-target skills act on the transform held in the monster-info
							// GUI's InfoAvatar. It must be within the effect range, converted to
							// client units, and on a team above 1 to count as an enemy.
							if(null != mobinfo.InfoAvatar)
							{
								Status mobStatus = mobinfo.InfoAvatar.GetComponent(typeof(Status))as Status;

								if(mobStatus.fDistance <= CoordUtil.Distance_SToC(e.m_iEffectRange) &&
								   mobStatus.iTeam > 1)
								{
									data.iArg1 = mobStatus.iID;
									targetList.Add(mobinfo.InfoAvatar);
								}
							}
						}
						else if (e.m_iTargetType == (int)eSkillTarget.Ally)
						{
							if(null != mobinfo.InfoAvatar)
							{
								Status mobStatus = mobinfo.InfoAvatar.GetComponent(typeof(Status))as Status;

								// Allies are recognised here by team 1.
								if(mobStatus.fDistance <= CoordUtil.Distance_SToC(e.m_iEffectRange) && 
								   mobStatus.iTeam == 1)
								{
									data.iArg1 = mobStatus.iID;
									targetList.Add(mobinfo.InfoAvatar);
								}
							}
						}
						else if(e.m_iTargetType == (int)eSkillTarget.Self)
						{
							// A Self target with the Target effect is rejected with a log entry,
							// and the list stays empty.
							Logger.Log("Error!! Not valid skill target type");
						}
					}
					else if(e.m_iEffectTarget == (int)eSkillTargetType.eSTT_Self)
					{
						if(e.m_iSkillType == (int)eSkillType.eST_Jump)
						{
							cnAvatarThirdPersonMove move = GetComponent(typeof(cnAvatarThirdPersonMove))as cnAvatarThirdPersonMove;

							// A jump fires only when the nano-special cooldown for the active nano
							// slot is not running and JumpFlag is set.
							if(GameCondition.IsCoolTime((int)eCoolTime.eCoolTime_NanoSpecial_1 + avstatus.iCurActiveNanoSlot) ==false && move.JumpFlag)
							{
								data.iArg1 = status.iID;
								targetList.Add(transform);
								
								// The buff bit is 21 plus the active nano slot. For slot 1 that is
								// bit 22, a mask of 4194304. When the bit is set, the buff value
								// picks which m_iValueA entry adds extra height; otherwise entry 0
								// is used.
								int iBuff = (1 << (21 + avstatus.iCurActiveNanoSlot));

								if((status.iSkillconditionBitFlag & iBuff) > 0)
								{
									int iMul = status.arrSkillTimeBuff[(21 + avstatus.iCurActiveNanoSlot)].Buff.iValue;
									move.Jump(CoordUtil.Distance_SToC(avstatus.CurAttrib.iJumpHeight) +
									          CoordUtil.Distance_SToC(e.m_iValueA[iMul]));
								}else{
									move.Jump(CoordUtil.Distance_SToC(avstatus.CurAttrib.iJumpHeight) +
									          CoordUtil.Distance_SToC(e.m_iValueA[0]));
								}
							}
						}
						else if(e.m_iSkillType == (int)eCn_skillType.Nskt_Spring_Top ||
								e.m_iSkillType == (int)eCn_skillType.Nskt_Spring_East)
						{
							// Spring skills need bInsMap and a non-zero iRXCom. When they pass,
							// the target is self and move.bEnableSendPacket is turned off.
							if(ownstatus.bInsMap && ownstatus.iRXCom != 0 &&
							   GameCondition.IsCoolTime((int)eCoolTime.eCoolTime_NanoSpecial_1 + avstatus.iCurActiveNanoSlot) == false)
							{
								data.iArg1 = status.iID;
								targetList.Add(transform);
								
								cnAvatarThirdPersonMove move = GetComponent(typeof(cnAvatarThirdPersonMove))as cnAvatarThirdPersonMove;
								move.bEnableSendPacket = false;
							}else if(GameCondition.IsCoolTime((int)eCoolTime.eCoolTime_NanoSpecial_1 + avstatus.iCurActiveNanoSlot) == false){
								if(ownstatus.bInsMap == false)
								{
									cnSystemMessageManager.SendSystemMessageBox(gameObject,217,"","",null);
								}
								else if(ownstatus.iRXCom == 0)
								{
									cnSystemMessageManager.SendSystemMessageBox(gameObject,218,"","",null);
								}
							}
						}else{
							// Any other self-effect skill targets only the avatar itself.
							data.iArg1 = status.iID;
							targetList.Add(transform);
						}
					}
					else if(e.m_iEffectTarget == (int)eSkillTargetType.eSTT_Cone)
					{
						if(e.m_iTargetType == (int)eSkillTarget.Enemy)
						{
							if(null != mobinfo.InfoAvatar)
							{
								Status mobStatus = mobinfo.InfoAvatar.GetComponent(typeof(Status))as Status;

								if(mobStatus.iTeam > 1)
								{
									// Collects NPCs inside a cone of m_iEffectAngle and the
									// converted effect range around this transform. The skill
									// keeps targets only if the selected target is among them;
									// otherwise the list is cleared.
									pNpcContainer.GetSkillConeList(targetList, (float)e.m_iEffectAngle, CoordUtil.Distance_SToC(e.m_iEffectRange), transform);

									if(targetList.IsMember(mobinfo.InfoAvatar) == true)
									{
										data.iArg1 = mobStatus.iID;
										targetList.Insert(mobinfo.InfoAvatar);
									}
									else
									{
										targetList.Clear();
									}
								}
							}
						}
						else if (e.m_iTargetType == (int)eSkillTarget.Ally)
						{
							if(null != mobinfo.InfoAvatar)
							{
								Status mobStatus = mobinfo.InfoAvatar.GetComponent(typeof(Status))as Status;

								// Unlike the enemy case, this checks the caster's own team, not
								// the selected target's.
								if(status.iTeam == 1)
								{
									pUserContainer.GetSkillConeList(targetList, (float)e.m_iEffectAngle, CoordUtil.Distance_SToC(e.m_iEffectRange), transform);
									if(targetList.IsMember(mobinfo.InfoAvatar) == true)
									{
										data.iArg1 = mobStatus.iID;
										targetList.Insert(mobinfo.InfoAvatar);
									}
									else
									{
										targetList.Clear();
									}
								}
							}
						}
						else if(e.m_iTargetType == (int)eSkillTarget.Self)
						{
							Logger.Log("Error!! not a valid skill target type");
						}
					}
					else if(e.m_iEffectTarget == (int)eSkillTargetType.eSTT_Area)
					{
						Logger.Log("Something wrong!!! Not a valid skill target type!!!");
					}
					else if(e.m_iEffectTarget == (int)eSkillTargetType.eSTT_SelfArea)
					{
						// The caster's ID is the main argument. Enemies are nearby mob-team NPCs,
						// allies are self plus nearby users, and Self is only the caster.
						data.iArg1 = status.iID;

						if(e.m_iTargetType == (int)eSkillTarget.Enemy)
						{
							//주위에 몬스터 찾기.
							pNpcContainer.GetNearListMobTeam(targetList, transform.position, CoordUtil.Distance_SToC(e.m_iEffectArea));
						}
						else if (e.m_iTargetType == (int)eSkillTarget.Ally)
						{
							targetList.Add(transform);
							//주위에 유져 찾기.
							pUserContainer.GetNearListAnyTeam(targetList, transform.position, CoordUtil.Distance_SToC(e.m_iEffectArea));
						}
						else if(e.m_iTargetType == (int)eSkillTarget.Self)
						{
							targetList.Add(transform);
						}

					}
					else if(e.m_iEffectTarget == (int)eSkillTargetType.eSTT_TargetArea)
					{
						// Same as the self-area case, but centred on the selected target's
						// position, which is then added with Insert.
						if(e.m_iTargetType == (int)eSkillTarget.Enemy)
						{
							if(null != mobinfo.InfoAvatar)
							{
								Status mobStatus = mobinfo.InfoAvatar.GetComponent(typeof(Status))as Status;

								if(mobStatus.iTeam > 1)
								{
									//주위에 몬스터 찾기.
									pNpcContainer.GetNearListMobTeam(targetList, mobinfo.InfoAvatar.position, CoordUtil.Distance_SToC(e.m_iEffectArea));

									targetList.Insert(mobinfo.InfoAvatar);
									data.iArg1 = mobStatus.iID;
								}
							}
						}
						else if (e.m_iTargetType == (int)eSkillTarget.Ally)
						{
							if(null != mobinfo.InfoAvatar)
							{
								Status mobStatus = mobinfo.InfoAvatar.GetComponent(typeof(Status))as Status;

								if(status.iTeam == 1)
								{
									//주위에 유져 찾기.
									pUserContainer.GetNearListAnyTeam(targetList, mobinfo.InfoAvatar.position, CoordUtil.Distance_SToC(e.m_iEffectArea));
									
									targetList.Insert(mobinfo.InfoAvatar);
									data.iArg1 = mobStatus.iID;
								}
							}
						}
						else if(e.m_iTargetType == (int)eSkillTarget.Self)
						{
							Logger.Log("Error!! Not a valid skill target type");
						}
					}


					if(targetList.iCount > 0)
					{
						// Clamps the count to the skill's maximum: 5 found with m_iTargetNumber 3
						// gives 3, and only the first 3 SearchedList entries are written.
						if(targetList.iCount > e.m_iTargetNumber)
						{
							data.iTargetCnt = e.m_iTargetNumber;
						}else{
							data.iTargetCnt = targetList.iCount;
						}

						// Packet size is the struct plus 4 bytes per target; target i's ID goes at
						// the struct size plus 4×i.
						sock.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_SKILL_USE)) + 4 * data.iTargetCnt, 0x13000011);
						sock.SetStruct(data,0);

						for(int i = 0; i < data.iTargetCnt; i ++)
						{
							Transform t = targetList.SearchedList[i];
							Status s = t.GetComponent(typeof(Status))as Status;
							sock.SetStruct(s.iID, Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_SKILL_USE)) + (4 * i));
						}
					}
				}else{
					Logger.Log("Something wrong!! Nano skill is not a type of Target.");
				}
			}
		}
	}

	/// <summary>
	/// Casts el. It sets SkillEle before SkillUse reads it, builds a PC skill-use request from
	/// SkillEle and targetList, sends it through the network manager and plays the skill animation.
	/// </summary>
	void CallSkill(ClassSkillManagerElement el)
	{
		System.Collections.ArrayList OtherTargetList = new System.Collections.ArrayList();

		//캐릭터 움직임 멈춤
		move.MoveTYPE = cnAvatarStatus.MoveType.Skill;
		SkillEle = classSkillScript.m_pSkillData[el.m_iSkillNumber];

		//통신
		sP_CL2FE_REQ_PC_SKILL_USE data;
		data = new sP_CL2FE_REQ_PC_SKILL_USE();
		data.iSkillSlotNum = 0;
		data.iSkillID = SkillEle.m_iSkillNumber;    // 아바타 스킬 번호
		data.iMoveFlag = SkillEle.m_iMoveType;     // 움직이는 스킬
		data.iMainTargetType = SkillEle.m_iTargetType; //타겟타입

		// Table times are in tenths and are passed as seconds: an animation time of 15 becomes
		// 1.5.
		GameCondition.IsClassSkillCallCoolTime(iCurSkill,SkillEle.m_iAnimationTime * 0.1f, SkillEle.m_iCoolType, SkillEle.m_iCoolTime * 0.1f);

		//타겟 설정
		SkillUse();

		// The first list entry becomes the main target. iTargetCount is the full list count, not
		// the clamp that SkillUse applies.
		if(targetList.iCount > 0)
		{
			Status Sttatus;

			Sttatus = targetList.SearchedList[0].GetComponent(typeof(Status))as Status;
			data.iMainTargetID = Sttatus.iID;
			data.iTargetCount = targetList.iCount;

			for(int i= 0; i < targetList.iCount; i ++)
			{
				Status pStatus = targetList.SearchedList[i].GetComponent(typeof(Status))as Status;

				// Each target adds two ints, its type then its ID. Three targets give 6 ints,
				// which is 24 bytes after the struct.
				OtherTargetList.Add(data.iMainTargetType);//타겟타입
				OtherTargetList.Add(pStatus.iID); //target id
			}
		}

		// The To point is the current position. vTo is then zeroed, so From is the converted
		// origin.
		Vector3 vTo = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		
		CoordUtil.ClientToServer(ref data.iToX,ref data.iToY,ref data.iToZ, ref vTo);
		vTo = default(Vector3);
		CoordUtil.ClientToServer(ref data.iFromX, ref data.iFromY, ref data.iFromZ, ref vTo);
		
		
		csSocketData sock = new csSocketData();
		sock.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_SKILL_USE))+ 4 * OtherTargetList.Count,0x1300009C);
		sock.SetStruct(data, 0);
		
		//A 캐릭터를 타격해 타입 4byte, A 캐릭터의 ID 4byte 양식으로 NPC 개수 만큼 sock.SetStruct();
		int k = 0;
		foreach(int e in OtherTargetList)
		{
			// The offsets start after sP_CL2FE_REQ_PC_SKILL_USE, the struct the packet was sized
			// and filled from.
			sock.SetStruct(e, Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_SKILL_USE)) + (4 * k));
			// k counts the ints already written, so each value lands 4 bytes after the one before.
			k++;
		}

		cnEvent oe2 = new cnEvent((int)cnEvent.ManagerType.Network,(int)cnNetworkManager.FuncType.SendPacket);
		// The finished packet rides in slot 0 of the SendPacket event.
		oe2[0] = sock;
		
		cnEvent.SendEvent(oe2);

		// The animation name comes from the string table by the manager row's skill number, and
		// its duration is converted from tenths to seconds.
		ClassSkillString sString = (ClassSkillString)classSkillScript.GetAt((int)ClassSkillTableScript.Type.ClassSkillString,el.m_iSkillNumber);
		ani.AvatarSkill(sString.m_animationName, (float)SkillEle.m_iAnimationTime * 0.1f);
	}

	/// <summary>
	/// Moves the avatar for the skill in curSkillMannager and replays its animation; it returns
	/// true on every path. With bSend it also resends the request, using whatever targetList the
	/// last SkillUse left.
	/// </summary>
	public bool MoveSkill(bool bSend, CharacterController controller)
	{
		System.Collections.ArrayList OtherTargetList = new System.Collections.ArrayList();
		//spring skill update
		SkillEle = classSkillScript.m_pSkillData[curSkillMannager.m_iSkillNumber];

		Vector3 v = Vector3.zero;
		v.z = 1;
		// Local forward (+z) is turned into a world direction and normalised before it is scaled.
		Vector3 vDeir = transform.TransformDirection(v);
		vDeir.Normalize();


		//sp datas
		if(curSkillMannager.m_iSkillNumber == 5 || curSkillMannager.m_iSkillNumber == 9)
		{
			vDeir *= SkillEle.m_iMoveSpeed * -0.01f;

		}else{
			vDeir *= SkillEle.m_iMoveSpeed * 0.01f;
		}

		if(bSend)
		{
			//통신
			sP_CL2FE_REQ_PC_SKILL_USE data;
			data = new sP_CL2FE_REQ_PC_SKILL_USE();
			data.iSkillSlotNum = 0;
			data.iSkillID = SkillEle.m_iSkillNumber;    // 아바타 스킬 번호
			data.iMoveFlag = SkillEle.m_iMoveType;     // 움직이는 스킬
			data.iMainTargetType = SkillEle.m_iTargetType; //타겟타입

			if(targetList.iCount > 0)
			{
				Status Sttatus;
				
				Sttatus = targetList.SearchedList[0].GetComponent(typeof(Status))as Status;
				data.iMainTargetID = Sttatus.iID;
				data.iTargetCount = targetList.iCount;
				
				for(int i= 0; i < targetList.iCount; i ++)
				{
					Status pStatus = targetList.SearchedList[i].GetComponent(typeof(Status))as Status;
					
					OtherTargetList.Add(data.iMainTargetType);//타겟타입
					OtherTargetList.Add(pStatus.iID); //target id
				}
			}

			Vector3 vTo = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			
			CoordUtil.ClientToServer(ref data.iToX,ref data.iToY,ref data.iToZ, ref vTo);
			vTo = default(Vector3);
			CoordUtil.ClientToServer(ref data.iFromX, ref data.iFromY, ref data.iFromZ, ref vTo);


			csSocketData sock = new csSocketData();
			sock.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_SKILL_USE))+ 4 * OtherTargetList.Count,0x1300009C);
			sock.SetStruct(data, 0);
			
			//A 캐릭터를 타격해 타입 4byte, A 캐릭터의 ID 4byte 양식으로 NPC 개수 만큼 sock.SetStruct();
			int k = 0;
			foreach(int e in OtherTargetList)
			{
				sock.SetStruct(e, Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_SKILL_USE)) + (4 * k));
				k++;
			}
			
			cnEvent oe2 = new cnEvent((int)cnEvent.ManagerType.Network,(int)cnNetworkManager.FuncType.SendPacket);
			oe2[0] = sock;
			
			cnEvent.SendEvent(oe2);
		}//send

		Logger.Log("el.m_iSkillNmber " + curSkillMannager.m_iSkillNumber);
		ClassSkillString sString = (ClassSkillString)classSkillScript.GetAt((int)ClassSkillTableScript.Type.ClassSkillString,curSkillMannager.m_iSkillNumber);
		// The per-frame step is speed times deltaTime, with 0.000001 taken off each axis.
		controller.Move(vDeir * Time.deltaTime - Vector3.one * Mathf.Pow(10, -6));
		ani.AvatarSkill(sString.m_animationName, (float)SkillEle.m_iAnimationTime * 0.1f);
		return true;
	}

	void GetSkillContinueTime()
	{
		

	}

	/// <summary>
	/// Keys are checked in order and a later one overwrites an earlier one: pressing SUMNANO0 and
	/// SUMNANO2 in the same frame gives 3. The result is also stored in iSkillButton for
	/// CacuSkillReady.
	/// </summary>
	int GetSkillButton()
	{
		iSkillButton = 0;

		if(ConfigurableInput.GetKeyDown(ConfigurableInput.Key.SUMNANO0))
		{
			iSkillButton = 1;
		}

		if(ConfigurableInput.GetKeyDown(ConfigurableInput.Key.SUMNANO1))
		{
			iSkillButton = 2;
		}

		if(ConfigurableInput.GetKeyDown(ConfigurableInput.Key.SUMNANO2))
		{
			iSkillButton = 3;
		}

		if(iSkillButton > 0)
		{
			Logger.Log("GetSkillButton " + iSkillButton);
		}

		return iSkillButton;
	}

	/// <summary>
	/// 0 allows the skill always, 1 only in combat and 2 only out of combat; any other value allows
	/// it.
	/// </summary>
	bool IsBattleCondition(ClassSkillConditionElement el)
	{
		if(el.m_iBattleCondition == 0)
		{
			return true;

		}else if(el.m_iBattleCondition == 1)
		{
			if(GameCondition.IsEventCondition(eCondition.eC_Combat))
			{
				return true;

			}else{
				return false;
			}
		}else if(el.m_iBattleCondition == 2)
		{
			if(GameCondition.IsEventCondition(eCondition.eC_Combat))
			{
				return false;
				
			}else{
				return true;
			}
		}

		return true;
	}

	/// <summary>
	/// Conditions map to the required iMoveDirNum: 1→0, 2→1, 3→5, 4→3 or 7, 5→3 and 6→7. Condition
	/// 0 and unknown values pass, so condition 4 with direction 7 passes.
	/// </summary>
	bool IsMoveCondition(ClassSkillConditionElement el)
	{
		if(el.m_iMoveCondition == 0)
		{
			return true;
		}else if(el.m_iMoveCondition == 1 && move.iMoveDirNum != 0)
		{
			return false;
		}else if(el.m_iMoveCondition == 2 && move.iMoveDirNum != 1)
		{
			return false;
		}else if(el.m_iMoveCondition == 3 && move.iMoveDirNum != 5)
		{
			return false;
		}else if(el.m_iMoveCondition == 4 && (move.iMoveDirNum != 3 && move.iMoveDirNum != 7))
		{
			return false;
		}else if(el.m_iMoveCondition == 5 && move.iMoveDirNum != 3)
		{
			return false;
		}else if(el.m_iMoveCondition == 6 && move.iMoveDirNum != 7)
		{
			return false;

		}else{
			return true;
		}
	}

	/// <summary>
	/// Only condition 1 can fail, and it fails while JumpFlag is false; every other value returns
	/// true.
	/// </summary>
	bool IsJumpCondition(ClassSkillConditionElement el)
	{
		if(el.m_iJumpCondition == 0)
		{
			return true;

		}else if(el.m_iJumpCondition == 1)
		{
			if(move.JumpFlag == false)
			{
				return false;
			}

		}else if(el.m_iJumpCondition == 2)
		{
			if(move.JumpFlag == true)
			{
				return true;
			}
		}

		return true;
	}

	bool IsCheckCondition(ClassSkillConditionElement el)
	{
		if(IsBattleCondition(el) && IsMoveCondition(el) && IsJumpCondition(el))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Tries to start or queue a skill for iSkillButton. It returns true only when CallSkill ran,
	/// and false when nothing matched or a skill was only queued.
	/// </summary>
	bool CacuSkillReady()
	{
		// No skill starts while the animation reports the avatar in water.
		if(ani.bWater)
			return false;

		if(iCurSkill != 0)
		{
			time = (int)(GameCondition.IsClassSkillTime(iCurSkill) * 10);

			//지금 실행중인스킬이 있고, 다음  스킬 예약이 있기 부르지 않음.
			if(iNextSkill > 0)
			{
				return false;
			}
			
			//예약이 없다면 . 조건 검색해 예약
			System.Collections.Generic.List<ClassSkillManagerElement> findSkillList = mgList.FindAll(el=>
				el.m_iSkillbutton == iSkillButton && el.m_iConditionSkill == iCurSkill && 
				el.m_iKeyMaxtime < time && el.m_iKeyMintime > time);

			//예약검색후 조건 검색.	
			if(null != findSkillList && findSkillList.Count > 0)
			{	
				System.Collections.Generic.List<ClassSkillManagerElement> overLapList = new System.Collections.Generic.List<ClassSkillManagerElement>();

				foreach(ClassSkillManagerElement el in findSkillList)
				{
					// Condition rows are indexed by m_iConditionChar, and null rows are skipped.
					ClassSkillConditionElement CondEle = classSkillScript.m_pClassSkillCondition[el.m_iConditionChar];

					if(null != CondEle)
					{
						// This local SkillEle hides the field, so checking candidates does not
						// change the skill SkillUse will read.
						ClassSkilElement SkillEle = classSkillScript.m_pSkillData[el.m_iSkillNumber];

						//스킬이 사용중이 아니고 쿨인 아닐때 사용 가능
						if(GameCondition.IsClassSkillTime(el.m_iSkillNumber) <= 0 && GameCondition.IsClassSkillCoolTime(SkillEle.m_iCoolType) <= 0)
						{
							Logger.Log("CacuSkillReady Check " + el.m_iSkillNumber);

							if(IsCheckCondition (CondEle))
							{
								Logger.Log("CacuSkillReady Add " );
								overLapList.Add(el);
							}
						}
					}
				}
				Logger.Log("CacuSkillReady Go " );
				ClassSkillManagerElement pSkillManager = null;
				// The highest m_iPriority wins; on a tie the earlier row in mgList order stays.
				foreach(ClassSkillManagerElement e in overLapList)
				{	
					if(null != pSkillManager)
					{
						if(pSkillManager.m_iPriority < e.m_iPriority)
						{
							pSkillManager = e;
						}
					}else{
						pSkillManager = e;
					}
				}
				
				if(null != pSkillManager)
				{
					// When time has already dropped below m_iMotionSkipTime, the skill is cast
					// now. Otherwise it is queued: with skip time 4, time 3 casts and time 6
					// queues.
					if(pSkillManager.m_iMotionSkipTime > time)
					{
						iCurSkill = pSkillManager.m_iSkillNumber;
						iNextSkill = 0;
						nextSkillManager = null;
						curSkillMannager = pSkillManager;

						CallSkill(pSkillManager);
						return true;
					}else{
						iNextSkill = pSkillManager.m_iSkillNumber;
						Logger.Log("Next skill " + iNextSkill);
						nextSkillManager = pSkillManager;
						return false;
					}
				}
			}
			
		}else{
			
			// With no current skill, rows whose m_iConditionSkill is 0 start a combo, and no time
			// window applies.
			System.Collections.Generic.List<ClassSkillManagerElement> findSkillList = mgList.FindAll(el=>
				el.m_iSkillbutton == iSkillButton && el.m_iConditionSkill == iCurSkill);

			if(null != findSkillList)
			{
				System.Collections.Generic.List<ClassSkillManagerElement> overLapList = new System.Collections.Generic.List<ClassSkillManagerElement>();
				
				foreach(ClassSkillManagerElement el in findSkillList)
				{
					ClassSkillConditionElement CondEle = classSkillScript.m_pClassSkillCondition[el.m_iConditionChar];
					
					if(null != CondEle)
					{
						ClassSkilElement SkillEle = classSkillScript.m_pSkillData[el.m_iSkillNumber];
						
						if(GameCondition.IsClassSkillTime(el.m_iSkillNumber) <= 0 && GameCondition.IsClassSkillCoolTime(SkillEle.m_iCoolType) <= 0)
						{
							if(IsCheckCondition (CondEle))
							{
								overLapList.Add(el);
							}
						}
					}
				}
				
				ClassSkillManagerElement pSkillManager = null;
				foreach(ClassSkillManagerElement e in overLapList)
				{	
					if(null != pSkillManager)
					{
						if(pSkillManager.m_iPriority < e.m_iPriority)
						{
							pSkillManager = e;
						}
					}else{
						pSkillManager = e;
					}
				}
				
				if(null != pSkillManager)
				{
					iCurSkill = pSkillManager.m_iSkillNumber;
					iNextSkill = 0;
					curSkillMannager = pSkillManager;
					CallSkill(pSkillManager);
					
					return true;
				}	
			}
		}

		return false;
	}

	/// <summary>
	/// Casts a queued skill once time drops below the current row's m_iMotionSkipTime. With nothing
	/// queued, a timer at or below 0 ends the skill and returns movement to None.
	/// </summary>
	void UpdateSkill()
	{
		if(iCurSkill > 0)
		{
			time = (int)(GameCondition.IsClassSkillTime(iCurSkill) * 10);
			
			if(iNextSkill > 0)
			{
				if(curSkillMannager.m_iMotionSkipTime > time)
				{
					iCurSkill = iNextSkill;
					Logger.Log("call nextSkill " + iNextSkill);
					
					iNextSkill = 0;
					curSkillMannager = nextSkillManager;
					nextSkillManager = null;
					CallSkill(curSkillMannager);
				}
			}else if(GameCondition.IsClassSkillTime(iCurSkill) <= 0)
			{
				iCurSkill = 0;
				move.MoveTYPE = cnAvatarStatus.MoveType.None;
			}
		} //iCurSkill > 0
	}

	/// <summary>
	/// If a key press casts a skill, UpdateSkill is skipped for this call. It still runs when the
	/// key only queued a skill or matched nothing.
	/// </summary>
	public void ForceUpdate()
	{
		if(GetSkillButton() > 0)
		{
			if(CacuSkillReady())
			{	
				Logger.Log("CacuSkillReady");
				return;
			}
		}
		
		UpdateSkill();
	}
}
