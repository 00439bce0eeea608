/*
 * Holds one character's shared status (HP, team, IDs, special-state bits and two time-buff
 * bitmasks) and turns server results into visible effects, animations, events and attribute
 * changes. Packets reach it through the UpdateSkillBuff and UpdateCashSkillBuff overloads,
 * BuffTimeTick, ProcessSkillResult and ProcessCorruptionSkillResult. These write HP or a bitmask
 * and then call the parameterless UpdateSkillBuff or UpdateCashSkillBuff, which keep one effect
 * object per buff slot in step with the bits. Nearly every handler branches on whether a
 * cnOwnAvatarStatus sits on the same GameObject: with it, HP goes through pOwner.SetHP and a Hit
 * event; without it, iCurHP is written here and death motions play at zero. Run speed and jump
 * height are always rebuilt from cnAvatarStatus.BaseCopy plus the remembered buff amounts, and
 * Update retries effect creation that returned null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// scaleform 등에서 캐릭터의 상태 데이터를 공유하려고 만든건데 현재 일부만 사용하고 있습니다
/// </summary>
public class Status : MonoBehaviour
{
	public int iType; //< enum eU_TYPE
	public int iTeam;
	/// <summary>
	/// Current hit points; IsLive treats any value above zero as alive. Handlers write it directly
	/// only when no cnOwnAvatarStatus is attached, and that path triggers death motions once it
	/// drops to zero or below.
	/// </summary>
	public int iCurHP;
	public int iMaxHP;
	public int iLevel;
	public int iTableID;
	public int iID;
	public int iBarkerType;
	public Int64 iUniqueID;
	/// <summary>
	/// Bitmask of special states, tested by CheckSpecialState and replaced as a whole by
	/// ProcessSpecialState and SetSpecialState.
	/// </summary>
	public sbyte iSpecialState;
	/// <summary>
	/// Skill time-buff bits: bit (i - 1) marks slot i of arrSkillTimeBuff as active, so slot 3 is
	/// tested with 1 &lt;&lt; 2 = 4. The pass in UpdateSkillBuff() creates or destroys effects to
	/// match these bits.
	/// </summary>
	public int iSkillconditionBitFlag;
	/// <summary>
	/// Cash-item counterpart of iSkillconditionBitFlag, with the same bit-to-slot rule, driving
	/// arrCashTimeBuff through UpdateCashSkillBuff().
	/// </summary>
	public int iCashSkillconditionBitFlag;
	/// <summary>
	/// Reset to 0 at the start of each effect pass and set to Stun or Sleep only on the pass that
	/// creates that slot's effect.
	/// </summary>
	public int iTimeBuffCondition;
	/// <summary>
	/// Speed and jump buff amounts last received, kept so that any later rebuild from BaseCopy can
	/// reapply them; UpdateVehicleSpd, for example, adds iPositiveSpdBuff and subtracts
	/// iNegativeSpdBuff.
	/// </summary>
	private int iPositiveSpdBuff = 0;
	private int iNegativeSpdBuff = 0;
	private int iJumpBuff = 0;

	public int iStyle = -1;
	/// <summary>
	/// Effect table IDs handed to EffectController.InstantiateEffect by the protection, heal and
	/// poison feedback paths in BuffTimeTick and ProcessSkillResult.
	/// </summary>
	private int iFreedomEffect = 806;
	private int iHealEffect = 54;
	private int iPoisonEffect = 385;
	public int iRecallEffectBullet = 93;
	private int iProtectionBatteryProtectedEffect = 803;
	private int iProtectionInfectionProtectedEffect = 804;

	/// <summary>
	/// Effect spawned for the invisible special state; ProcessSpecialState destroys it and nulls
	/// the field when that bit clears.
	/// </summary>
	public GameObject pGmEffect = null;
	/// <summary>
	/// Model root set through SetModel. The special-state paths search it for a "state" child and
	/// fall back to it as the effect parent, reading its position, so it must be set before those
	/// paths run.
	/// </summary>
	Transform pModel = null;

	/// <summary>
	/// Raised when an effect instantiate returns null during an effect pass; Update sees it on the
	/// next frame and reruns UpdateSkillBuff(), which clears it before trying again.
	/// </summary>
	private bool bReLoadBuffIcon = false;

	public float fDistance = 0;

	/// <summary>
	/// One entry per time-buff ID. The effect loops visit indexes 1 through eCSTB__End - 1, so
	/// index 0 is never given an effect; the packet handlers index these arrays by update.eCSTB.
	/// </summary>
	public sTimeBuffData[] arrSkillTimeBuff = new sTimeBuffData[(int)eCharStatusTimeBuffID.eCSTB__End];
	public sTimeBuffData[] arrCashTimeBuff = new sTimeBuffData[(int)eCharStatusTimeBuffID.eCSTB__End];

	/// <summary>
	/// Street-store state; within this class only SetStreetStore writes it, and it forwards the
	/// value to PrintName.
	/// </summary>
	public eStoreState storeState = eStoreState.eStoreNone;

	void Start()
	{
	}

	public void SetModel(Transform tr)
	{
	    pModel = tr;
	}

	/// <summary>
	/// Polled every frame so that a buff effect which failed to instantiate is retried; only the
	/// skill-buff pass is rerun here, not the cash one.
	/// </summary>
	void Update() {
		// Buffer Icon을 올바르게 다시 로드하자!.
		if (bReLoadBuffIcon)
			UpdateSkillBuff();
	}

	public void SetDistance(float fR)
	{
		fDistance = fR;
	}

	/// <summary>
	/// Zero and negative HP both count as dead.
	/// </summary>
	public bool IsLive()
	{
		return iCurHP > 0;
	}

	/// <summary>
	/// True when any bit of flag is set in iSpecialState: with state 0b0101 and flag 0b0100 the AND
	/// gives 4, so true; with flag 0b0010 it gives 0, so false.
	/// </summary>
	public bool CheckSpecialState(sbyte flag)
	{
		return (iSpecialState & flag) == 0 ? false : true;
	}

	/// <summary>
	/// Same any-bit test against the skill time-buff bits; pass 1 &lt;&lt; (slot - 1) to test a
	/// single slot.
	/// </summary>
	public bool CheckSkillBitFlag(int iFlag)
	{
		return (iSkillconditionBitFlag & iFlag) == 0 ? false : true;
	}

	/// <summary>
	/// Answers a query in place: slot 0 arrives holding the flag and is overwritten with the bool
	/// result, so the sender reads the answer from the same event.
	/// </summary>
	void ReceiveSpecialState(cnEvent myevent)
	{
		sbyte flag = (sbyte)myevent[0];
		myevent[0] = CheckSpecialState(flag);
	}

	//< 해당 캐릭터의 수정된 값을 싱크한다, GU2 StatusBar
	//< 이펙트도 동기화 한다.
	public void ProcessSpecialState(sbyte iState, sbyte Flag)
	{
		// Flag names the one bit being changed and iState is the whole new state; the branch is
		// chosen by whether that bit is set in the new state. Turning invisibility on spawns its
		// effect and passes true to SetEnableAttackPC, and turning it off destroys the effect and
		// passes false. The light bit toggles SetVisible the opposite way, and the invulnerable
		// bit has no client action in either direction.
		if ((iState & Flag) != 0)
		{
			if (Flag == (int)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE)
			{
				Quaternion quat = Quaternion.identity;
				// If the model has a "state" child the effect is parented there and turned 90
				// degrees about local X; otherwise it sits on pModel with identity local rotation.
				Transform _trans = AvatarUtil.FindObjectByName(pModel, "state");
				if (_trans != null)
				{
					quat = Quaternion.Euler(90f, 0f, 0f);
				}
				else
					_trans = pModel;
				//Instantiate invisible effect
				pGmEffect = EffectController.InstantiateEffect(392, _trans.position, _trans.rotation);
				if (pGmEffect)
				{
					pGmEffect.transform.parent = _trans;
					pGmEffect.transform.localRotation = quat;
				}

				// The flag travels in slot 0 of a fresh event; without a cnAvatarAttack component
				// nothing is sent.
				cnEvent pEvent = new cnEvent();
				cnAvatarAttack pAttacker = GetComponent(typeof(cnAvatarAttack)) as cnAvatarAttack;
				if (pAttacker)
				{
					pEvent[0] = true;
					pAttacker.SetEnableAttackPC(pEvent);
				}
			}
			else if (Flag == (int)ePC_STATE_FLAG.ePC_STATE_FLAG__LIGHT)
			{
				SendMessage("SetVisible", false);
			}
			else if (Flag == (int)csDefines.CN_SPECIAL_STATE_FLAG__INVULNERABLE)
			{
			}
		}
		else
		{
			if (Flag == (int)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE)
			{
				Destroy(pGmEffect);
				pGmEffect = null;

				cnEvent pEvent = new cnEvent();
				cnAvatarAttack pAttacker = GetComponent(typeof(cnAvatarAttack)) as cnAvatarAttack;
				if (pAttacker)
				{
					pEvent[0] = false;
					pAttacker.SetEnableAttackPC(pEvent);
				}
			}
			else if (Flag == (int)ePC_STATE_FLAG.ePC_STATE_FLAG__LIGHT)
			{
				SendMessage("SetVisible", true);
			}
			else if (Flag == (int)csDefines.CN_SPECIAL_STATE_FLAG__INVULNERABLE)
			{
			}
		}

		// Stored after the side effects, so anything reached from the SendMessage calls above that
		// reads CheckSpecialState still sees the previous state.
		iSpecialState = iState;
	}

	/// <summary>
	/// Applies a full state at once. The else-if chain acts on only the first set bit among
	/// invisible, light and street stall, in that order: a state carrying both the light and
	/// street-stall bits only hides the model. Bits that are clear undo nothing here.
	/// </summary>
	public void SetSpecialState(sbyte iState)
	{
		iSpecialState = iState;

		if ((iState & (int)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE) != 0)
		{
			// Same parenting rule as ProcessSpecialState, but no SetEnableAttackPC call is made on
			// this path.
			Quaternion quat = Quaternion.identity;
			Transform _trans = AvatarUtil.FindObjectByName(pModel, "state");
			if (_trans != null)
			{
				quat = Quaternion.Euler(90f, 0f, 0f);
			}
			else
				_trans = pModel;

			pGmEffect = EffectController.InstantiateEffect(392, _trans.position, _trans.rotation);
			if (pGmEffect)
			{
				pGmEffect.transform.parent = _trans;
				pGmEffect.transform.localRotation = quat;	// look up
			}
		}
		else if ((iState & (int)ePC_STATE_FLAG.ePC_STATE_FLAG__LIGHT) != 0)
		{
			SendMessage("SetVisible", false);
		}
		else if ((iState & (int)csDefines.CN_SPECIAL_STATE_FLAG__STREETSTALL) != 0)
		{
			// SendMessage calls SetInvenMode with true on every component of this GameObject that
			// defines it.
			SendMessage("SetInvenMode", true);
		}
	}

	//< 자가치유 시간제 버프, 캐쉬아이템 버프에 대해, 시간제 버프 상태를 갱신하고 화면에 이펙트나 UI를 출력합니다.
	public void UpdateCashSkillBuff(sP_FE2CL_PC_CASH_BUFF_UPDATE update)
	{
		// Stored before the component check below, so the bits are kept even when the method
		// returns early.
		iCashSkillconditionBitFlag = update.iConditionBitFlag;

		cnOwnAvatarStatus pOwner = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		cnAvatarStatus pStatus = GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

		// Both status components are required; without them no effect pass, timer update or UI
		// event happens for this packet.
		if (pOwner == null || pStatus == null) {
			return;
		}

		// Cash effects are brought in line with the new bits before the timer and minimap updates
		// below.
		UpdateCashSkillBuff();//< 스킬이 표시될때 도 - 캐쉬아이템 버프 표시

		if (update.eTBU == eTimeBuffUpdate.eTBU_Add || update.eTBU == eTimeBuffUpdate.eTBU_Change)
		{
			// The cash path takes its limit from TimeBuff.iTimeDuration, while
			// UpdateSkillBuff(update) takes TimeBuff.iTimeLimit.
			arrCashTimeBuff[(int)update.eCSTB].Buff.iTimeLimit = update.TimeBuff.iTimeDuration;
			Logger.Log("arrCashTimeBuff : " + update.TimeBuff.iTimeDuration + " " + update.eCSTB);

			// Only the two minimap buffs have a client action: each sends a MainGame mode event
			// that turns the mob or shiny minimap view on, with true in slot 1.
			switch (update.eCSTB)
			{
				case eCharStatusTimeBuffID.eCSTB_MiniMapEnemy:
				{
					cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.MiniMapViewMob);
					pEvent[0] = (int)eGameMode.MainGame;
					pEvent[1] = true;
					cnEvent.SendEvent(pEvent);
					break;
				}
				case eCharStatusTimeBuffID.eCSTB_MiniMapTresure:
				{
					cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.MiniMapViewShiny);
					pEvent[0] = (int)eGameMode.MainGame;
					pEvent[1] = true;
					cnEvent.SendEvent(pEvent);
					break;
				}
				default:
					break;
			}

		}
		else if (update.eTBU == eTimeBuffUpdate.eTBU_Del)
		{
			// Removal zeroes the limit and sends the same minimap events with false, turning the
			// view off.
			arrCashTimeBuff[(int)update.eCSTB].Buff.iTimeLimit = 0;

			switch (update.eCSTB) {
				case eCharStatusTimeBuffID.eCSTB_MiniMapEnemy: {
					cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.MiniMapViewMob);
					pEvent[0] = (int)eGameMode.MainGame;
					pEvent[1] = false;
					cnEvent.SendEvent(pEvent);
					break;
				}
				case eCharStatusTimeBuffID.eCSTB_MiniMapTresure: {
					cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.MiniMapViewShiny);
					pEvent[0] = (int)eGameMode.MainGame;
					pEvent[1] = false;
					cnEvent.SendEvent(pEvent);
					break;
				}
				default:
					break;
			}
		}

		// Sent for every update kind, including values other than add, change and delete, so the
		// cash icon UI refreshes after each packet.
		cnEvent _event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.UpdateSkillCashBuffIcon);
		_event[0] = (int)eGameMode.MainGame;
		cnEvent.SendEvent(_event);
	}

	//< 007 Vehicle

	public void UpdateVehicleSpd()
	{
		// Requires cnAvatarStatus and cnAvatarAnimation on this object, since both are
		// dereferenced without a null check; cnOwnAvatarStatus is optional and only gates the
		// final attribute push.
		cnOwnAvatarStatus pOwner = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		cnAvatarStatus pStatus = GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		cnAvatarAnimation pMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;

		// Rebuilt from BaseCopy rather than from the current value, so repeated calls do not stack
		// buffs. Example: base 100 plus positive 20 gives 120; on a vehicle with table speed 150
		// it is raised to 150; minus a debuff of 30 it ends at 120.
		pStatus.BaseAttrib.iRunSpeed = pStatus.BaseCopy.iRunSpeed;
		pStatus.BaseAttrib.iRunSpeed += iPositiveSpdBuff;
		// On a vehicle, the table speed of the equipped vehicle slot acts as a floor, and jump
		// height stays at base, so iJumpBuff has no effect until the character dismounts.
		if (pMotion.iVehicle > 0)
		{
			ItemElement pElement = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, pStatus.iEquipSlot[(int)csDefines.EQUIP_SLOT_VEHICLE]);
			if (pElement.m_iUp_runSpeed > pStatus.BaseAttrib.iRunSpeed)
			{
				pStatus.BaseAttrib.iRunSpeed = pElement.m_iUp_runSpeed;
			}
			pStatus.BaseAttrib.iJumpHeight = pStatus.BaseCopy.iJumpHeight;
		}
		else
		{
			pStatus.BaseAttrib.iJumpHeight = pStatus.BaseCopy.iJumpHeight + iJumpBuff;
		}
		// The debuff is subtracted after the vehicle floor and the result is clamped at zero: base
		// 10 with a debuff of 25 ends at 0, not -15.
		pStatus.BaseAttrib.iRunSpeed -= iNegativeSpdBuff;
		if (pStatus.BaseAttrib.iRunSpeed < 0)
		{
			pStatus.BaseAttrib.iRunSpeed = 0;
		}

		// Pushes the recomputed attributes; without cnOwnAvatarStatus the values stay in
		// BaseAttrib and only a log line is written.
		if (pOwner != null)
		{
			pOwner.UpdateAttrib(null);
		}
		else
		{
			Logger.Log("owstatus is null");
		}
	}


	//< 자가치유 시간제 버프, 캐쉬아이템 버프에 대해, 시간제 버프 상태를 갱신하고 화면에 이펙트나 UI를 출력합니다.
	//< 시간제 타이머는 여기서 관리하지 않습니다, MainGame에서 지속적으로 받아옵니다.
	public void UpdateSkillBuff(sP_FE2CL_PC_BUFF_UPDATE update)
	{
		// As in the cash path, the bits are kept even when the component check returns early.
		iSkillconditionBitFlag = update.iConditionBitFlag;

		cnOwnAvatarStatus pOwner = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		cnAvatarStatus pStatus = GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		cnAvatarAnimation pMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;

		// The speed and jump cases below also dereference pMotion without a null check, so they
		// need cnAvatarAnimation as well.
		if (pOwner == null || pStatus == null)
		{
			return;
		}

		UpdateSkillBuff();//< 스킬이 표시될때 도 -  버프 표시

		// Refreshes the skill buff icons of the main game mode on every packet, whatever the
		// update kind.
		cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.UpdateSkillBuffIcon);
		pEvent[0] = (int)eGameMode.MainGame;
		cnEvent.SendEvent(pEvent);

		if (update.eTBU == eTimeBuffUpdate.eTBU_Add || update.eTBU == eTimeBuffUpdate.eTBU_Change)
		{
			// Slot values mirror the packet here; the delete branch zeroes both.
			arrSkillTimeBuff[(int)update.eCSTB].Buff.iTimeLimit = update.TimeBuff.iTimeLimit;
			arrSkillTimeBuff[(int)update.eCSTB].Buff.iValue = update.TimeBuff.iValue;

			switch(update.eCSTB)
			{
			// Positive speed is base plus the new value, floored by vehicle speed when mounted,
			// minus the current debuff, and clamped at zero. For example, base 100, value 30, not
			// mounted and debuff 10 give 120. The value is kept in iPositiveSpdBuff so that
			// UpdateVehicleSpd and the debuff case can reapply it.
			case eCharStatusTimeBuffID.eCSTB_UpMoveSpeed:
				// Add avatar stuff
				pStatus.BaseAttrib.iRunSpeed = pStatus.BaseCopy.iRunSpeed;
				pStatus.BaseAttrib.iRunSpeed += update.TimeBuff.iValue;
				if (pMotion.iVehicle > 0)
				{
					ItemElement pElement = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, pStatus.iEquipSlot[(int)csDefines.EQUIP_SLOT_VEHICLE]);
					if (pElement.m_iUp_runSpeed > pStatus.BaseAttrib.iRunSpeed)
					{
						pStatus.BaseAttrib.iRunSpeed = pElement.m_iUp_runSpeed;
					}
				}
				pStatus.BaseAttrib.iRunSpeed -= iNegativeSpdBuff;
				if (pStatus.BaseAttrib.iRunSpeed < 0)
				{
					pStatus.BaseAttrib.iRunSpeed = 0;
				}
				iPositiveSpdBuff = update.TimeBuff.iValue;
				pOwner.UpdateAttrib(null);
				break;
			case eCharStatusTimeBuffID.eCSTB_UpJumpHeight:
				// The jump buff is applied now only when not mounted. It is stored regardless, so
				// UpdateVehicleSpd adds it once the vehicle is gone.
				if (pMotion.iVehicle == 0)
				{
					pStatus.BaseAttrib.iJumpHeight = pStatus.BaseCopy.iJumpHeight;
					pStatus.BaseAttrib.iJumpHeight += update.TimeBuff.iValue;
					pOwner.UpdateAttrib(null);
				}
				iJumpBuff = update.TimeBuff.iValue;
				break;

			// Minimap cases mirror the cash path and show the mob or shiny markers.
			case eCharStatusTimeBuffID.eCSTB_MiniMapEnemy:
				{
					cnEvent _event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.MiniMapViewMob);
					_event[0] = (int)eGameMode.MainGame;
					_event[1] = true;
					cnEvent.SendEvent(_event);
					break;
				}
			case eCharStatusTimeBuffID.eCSTB_MiniMapTresure:
				{
					cnEvent _event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.MiniMapViewShiny);
					_event[0] = (int)eGameMode.MainGame;
					_event[1] = true;
					cnEvent.SendEvent(_event);
					break;
				}
			// The debuff is base plus the positive buff minus the new value, clamped at zero,
			// then, on a vehicle, floored at vehicle speed minus the debuff. Example: base 100,
			// positive 0, debuff 30 and vehicle 150 give 70, then 150 - 30 = 120 is larger, so the
			// result is 120. The clamp runs before the vehicle floor, the reverse of the positive
			// case.
			case eCharStatusTimeBuffID.eCSTB_DnMoveSpeed:
				// Add avatar stuff
				pStatus.BaseAttrib.iRunSpeed = pStatus.BaseCopy.iRunSpeed;
				pStatus.BaseAttrib.iRunSpeed += iPositiveSpdBuff;
				pStatus.BaseAttrib.iRunSpeed -= update.TimeBuff.iValue;
				if (pStatus.BaseAttrib.iRunSpeed < 0)
				{
					pStatus.BaseAttrib.iRunSpeed = 0;
				}
				if (pMotion.iVehicle > 0)
				{
					ItemElement pElement = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, pStatus.iEquipSlot[(int)csDefines.EQUIP_SLOT_VEHICLE]);
					if (pElement.m_iUp_runSpeed - update.TimeBuff.iValue > pStatus.BaseAttrib.iRunSpeed)
					{
						pStatus.BaseAttrib.iRunSpeed = pElement.m_iUp_runSpeed - update.TimeBuff.iValue;
					}
				}
				iNegativeSpdBuff = update.TimeBuff.iValue;
				pOwner.UpdateAttrib(null);
				break;

			default:
				break;
			}
		}
		else if (update.eTBU == eTimeBuffUpdate.eTBU_Del)
		{
			// Removal zeroes both slot numbers before each case restores its stat.
			arrSkillTimeBuff[(int)update.eCSTB].Buff.iTimeLimit = 0;
			arrSkillTimeBuff[(int)update.eCSTB].Buff.iValue = 0;

			switch (update.eCSTB)
			{
				// Speed is rebuilt without any positive buff but still minus the active debuff and
				// clamped, then iPositiveSpdBuff is zeroed.
				case eCharStatusTimeBuffID.eCSTB_UpMoveSpeed:
					pStatus.BaseAttrib.iRunSpeed = pStatus.BaseCopy.iRunSpeed;
					if (pMotion.iVehicle > 0)
					{
						ItemElement pElement = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, pStatus.iEquipSlot[(int)csDefines.EQUIP_SLOT_VEHICLE]);
						if (pElement.m_iUp_runSpeed > pStatus.BaseAttrib.iRunSpeed)
						{
							pStatus.BaseAttrib.iRunSpeed = pElement.m_iUp_runSpeed;
						}
					}
					pStatus.BaseAttrib.iRunSpeed -= iNegativeSpdBuff;
					if (pStatus.BaseAttrib.iRunSpeed < 0)
					{
						pStatus.BaseAttrib.iRunSpeed = 0;
					}
					iPositiveSpdBuff = 0;
					pOwner.UpdateAttrib(null);
					break;
				// Jump returns to base whether or not the character is mounted.
				case eCharStatusTimeBuffID.eCSTB_UpJumpHeight:
					pStatus.BaseAttrib.iJumpHeight = pStatus.BaseCopy.iJumpHeight;
					pOwner.UpdateAttrib(null);
					iJumpBuff = 0;
					break;
				case eCharStatusTimeBuffID.eCSTB_MiniMapEnemy:
					{
						cnEvent _event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.MiniMapViewMob);
						_event[0] = (int)eGameMode.MainGame;
						_event[1] = false;
						cnEvent.SendEvent(_event);
						break;
					}
				case eCharStatusTimeBuffID.eCSTB_MiniMapTresure:
					{
						cnEvent _event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.MiniMapViewShiny);
						_event[0] = (int)eGameMode.MainGame;
						_event[1] = false;
						cnEvent.SendEvent(_event);
						break;
					}
				// Speed is rebuilt with the remaining positive buff and the vehicle floor but no
				// debuff, and no clamp step follows.
				case eCharStatusTimeBuffID.eCSTB_DnMoveSpeed:
					// Remove avatar stuff
					pStatus.BaseAttrib.iRunSpeed = pStatus.BaseCopy.iRunSpeed;
					pStatus.BaseAttrib.iRunSpeed += iPositiveSpdBuff;
					if (pMotion.iVehicle > 0)
					{
						ItemElement pElement = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, pStatus.iEquipSlot[(int)csDefines.EQUIP_SLOT_VEHICLE]);
						if (pElement.m_iUp_runSpeed > pStatus.BaseAttrib.iRunSpeed)
						{
							pStatus.BaseAttrib.iRunSpeed = pElement.m_iUp_runSpeed;
						}
					}
					iNegativeSpdBuff = 0;
					pOwner.UpdateAttrib(null);
					break;

				default:
					break;
			}
		}
	}

	//< 시간제 버프, 캐쉬아이템 이펙트 적용시 스택형 이펙트 적용, 버프 아이콘, 스킬 아이콘
	public void UpdateCashSkillBuff()
	{
		// Cleared first, so the flag stays down unless an instantiate in this pass fails.
		bReLoadBuffIcon = false;
		iTimeBuffCondition = 0;
		cnEvent pEvent = new cnEvent();
		cnAvatarStatus pStatus = GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

		// Effect option passed to InstantiateEffect: 0 when cnOwnAvatarStatus is present, 2
		// otherwise.
		int iRes = 0;
		cnOwnAvatarStatus pOwner = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		if (pOwner == null)//< 다른 플레이어라면
		{
			iRes = 2; //< GU2
		}

		// Walks slots 1 to eCSTB__End - 1, with slot i mapped to bit i - 1, so slot 1 tests 1 and
		// slot 5 tests 16. A set bit creates the slot's effect once, and a clear bit destroys any
		// effect left from earlier passes, so repeated calls settle on the current bits.
		for (int i = 1; i < (int)eCharStatusTimeBuffID.eCSTB__End; i++)
		{
			int iFlag = 1 << (i - 1);
			if ((iCashSkillconditionBitFlag & iFlag) != 0)
			{
				// An existing effect means the slot was already handled, and nothing, including
				// the stun or sleep animation, is redone for it. While the table gives effect 0
				// the slot stays empty, so later passes run the animation step again.
				if (arrCashTimeBuff[i].pEffect == null)
				{
					// Row i of the buff table supplies the looping effect ID; 0 means no effect,
					// though the attach-point switch and its animations still run.
					SkillBuffElement pElement = (SkillBuffElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, (int)SkillTableScript.Type.Buff, i);
					int iEffect = pElement.m_iBuffEffect;
					Transform _trans = null;
					Quaternion quat = Quaternion.identity;
					// Picks the bone the effect follows: "state" for the speed-up, jump and
					// protection buffs and for stun; "Bip01 Footsteps" for the speed debuff; the
					// first of "center", "Bip01 spine" and "Bip01 spine1" found for the GRU state;
					// and none for sleep or any other slot.
					switch (i)
					{
					case (int)eCharStatusTimeBuffID.eCSTB_UpMoveSpeed:
					case (int)eCharStatusTimeBuffID.eCSTB_UpJumpHeight:
					case (int)eCharStatusTimeBuffID.eCSTB_ProtectBattery:
					case (int)eCharStatusTimeBuffID.eCSTB_ProtectInfection:
						_trans = AvatarUtil.FindObjectByName(transform, "state");
						break;
					default:
						if (i == (int)eCharStatusTimeBuffID.eCSTB_DnMoveSpeed)
						{
							_trans = AvatarUtil.FindObjectByName(transform, "Bip01 Footsteps");
						}
						else if (i == (int)eCharStatusTimeBuffID.eCSTB_Stun)
						{
							// Stun and sleep also force NpcAnimation back to standing and play the
							// matching clip on cnAvatarAnimation, for whichever of the two is
							// attached.
							iTimeBuffCondition = (int)eBuffCondition.Stun;
							_trans = AvatarUtil.FindObjectByName(transform, "state");
							NpcAnimation NAnimation2 = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
							if (NAnimation2)
							{
								NAnimation2.StandMotion();
							}
							cnAvatarAnimation pMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
							if (pMotion)
							{
								pMotion.Play("stun");
							}
						}
						else if (i == (int)eCharStatusTimeBuffID.eCSTB_UpGruState)
						{
							//GRU 형체 효과 
							_trans = AvatarUtil.FindObjectByName(transform, "center");
							if (_trans == null)
							{
								_trans = AvatarUtil.FindObjectByName(transform, "Bip01 spine");
								if (_trans == null)
								{
									_trans = AvatarUtil.FindObjectByName(transform, "Bip01 spine1");
								}
							}
						}
						else if (i == (int)eCharStatusTimeBuffID.eCSTB_Sleep)
						{
							iTimeBuffCondition = (int)eBuffCondition.Sleep;
							NpcAnimation NAnimation2 = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
							if (NAnimation2)
							{
								NAnimation2.StandMotion();
							}
							cnAvatarAnimation pMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
							if (pMotion)
							{
								pMotion.Play("sleep");
							}
						}
						break;
					}
					// A missing bone parents the effect to this transform with identity local
					// rotation; a found bone gets a 90 degree local X rotation.
					if (iEffect != 0)
					{
						if (_trans == null)
						{
							_trans = transform;
						}
						else
						{
							quat = Quaternion.Euler(90f, 0f, 0f);
						}
						// The created effect is kept in the slot so that a later pass can destroy
						// it; a null result sets bReLoadBuffIcon and leaves the slot empty so that
						// the next pass tries again.
						arrCashTimeBuff[i].pEffect = EffectController.InstantiateEffect(iEffect, _trans.position, _trans.rotation, iRes);
						if (arrCashTimeBuff[i].pEffect)
						{
							arrCashTimeBuff[i].pEffect.transform.parent = _trans;
							arrCashTimeBuff[i].pEffect.transform.localRotation = quat;	// look up
							// Objects without cnAvatarStatus but with NpcMoveController get their
							// particles scaled to twice the move radius, so a radius of 1.5 gives
							// scale 3.0. The effect must carry an EffectEmitterController, since
							// it is used without a null check.
							if (pStatus == null)
							{
								NpcMoveController pController = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
								if (pController)
								{
									EffectEmitterController pEmitterController = arrCashTimeBuff[i].pEffect.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController;
									pEmitterController.SetParticleScale(pController.fRadius * 2.0f);
								}
							}
						}
						else
							bReLoadBuffIcon = true;
					}

				}
			}
			else
			{

				// Bit cleared: the effect is destroyed and the slot emptied, so a later activation
				// creates a fresh one.
				if (arrCashTimeBuff[i].pEffect != null)
				{
					Destroy(arrCashTimeBuff[i].pEffect);
					arrCashTimeBuff[i].pEffect = null;
				}
			}
		}
	}

	//< 시간제 버프, 캐쉬아이템 이펙트 적용시 스택형 이펙트 적용, 버프 아이콘, 스킬 아이콘
	public void UpdateSkillBuff()
	{
		// Same pass as UpdateCashSkillBuff(), but over iSkillconditionBitFlag and
		// arrSkillTimeBuff, plus an NPC icon event.
		bReLoadBuffIcon = false;
		iTimeBuffCondition = 0;
		cnEvent pEvent = new cnEvent();
		//< 몬스터가 속했을때 스폰 매니저에 중에 몬스터가 확장몬스터 인지 검사후 HP UI를 보이게한다
		cnAvatarStatus pStatus = GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

        // Objects without cnAvatarStatus get their buff icons refreshed through an event carrying
        // this transform in slot 1.
        if (pStatus == null && transform)
        {
            pEvent.iManager = (int)cnEvent.ManagerType.MainFrame;
            pEvent.FuncNumber = (int)cnGameModeEvent.SEND_TO_MODE;
            pEvent.ElementFuncNumber = (int)cnMainGame.FuncType.UpdateSkillBuffIconForNPC;
            pEvent[0] = (int)eGameMode.MainGame;	// eU_TYPE
            pEvent[1] = transform;
            cnEvent.SendEvent(pEvent);
        }
		

		int iRes = 0;
		cnOwnAvatarStatus pOwner = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		if (pOwner == null)//< 다른 플레이어라면
		{
			iRes = 2; //< GU2
		}

		// Same slot-to-bit mapping, bone choice, parenting and retry rules as the cash pass above.
		for (int i = 1; i < (int)eCharStatusTimeBuffID.eCSTB__End; i++)
		{
			int iFlag = 1 << (i - 1);
			if ((iSkillconditionBitFlag & iFlag) != 0)
			{
				if (arrSkillTimeBuff[i].pEffect == null)
				{
					SkillBuffElement pElement = (SkillBuffElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, (int)SkillTableScript.Type.Buff, i);
					int iEffect = pElement.m_iBuffEffect;
					Transform _trans = null;
					Quaternion quat = Quaternion.identity;
					switch (i)
					{
					case (int)eCharStatusTimeBuffID.eCSTB_UpMoveSpeed:
					case (int)eCharStatusTimeBuffID.eCSTB_UpJumpHeight:
					case (int)eCharStatusTimeBuffID.eCSTB_ProtectBattery:
					case (int)eCharStatusTimeBuffID.eCSTB_ProtectInfection:
						_trans = AvatarUtil.FindObjectByName(transform, "state");
						break;
					default:
						if (i == (int)eCharStatusTimeBuffID.eCSTB_DnMoveSpeed)
						{
							_trans = AvatarUtil.FindObjectByName(transform, "Bip01 Footsteps");
						}
						else if (i == (int)eCharStatusTimeBuffID.eCSTB_Stun)
						{
							// On the skill side, stun also sets iTimeBuffCondition, again only on
							// the pass that creates the effect.
							iTimeBuffCondition = (int)eBuffCondition.Stun;
							_trans = AvatarUtil.FindObjectByName(transform, "state");
							NpcAnimation NAnimation2 = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
							if (NAnimation2)
							{
								NAnimation2.StandMotion();
							}
							cnAvatarAnimation pMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
							if (pMotion)
							{
								pMotion.Play("stun");
							}
						}
						else if (i == (int)eCharStatusTimeBuffID.eCSTB_UpGruState)
						{
							//GRU 형체 효과 
							_trans = AvatarUtil.FindObjectByName(transform, "center");
							if (_trans == null)
							{
								_trans = AvatarUtil.FindObjectByName(transform, "Bip01 spine");
								if (_trans == null)
								{
									_trans = AvatarUtil.FindObjectByName(transform, "Bip01 spine1");
								}
							}
						}
						else if (i == (int)eCharStatusTimeBuffID.eCSTB_Sleep)
						{
							iTimeBuffCondition = (int)eBuffCondition.Sleep;
							NpcAnimation NAnimation2 = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
							if (NAnimation2)
							{
								NAnimation2.StandMotion();
							}
							cnAvatarAnimation pMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
							if (pMotion)
							{
								pMotion.Play("sleep");
							}
						}
						break;
					}
					if (iEffect != 0)
					{
						if (_trans == null)
						{
							_trans = transform;
						}
						else
						{
							quat = Quaternion.Euler(90f, 0f, 0f);
						}
						// A null instantiate raises bReLoadBuffIcon, which Update turns into a
						// rerun of this method on the next frame.
						arrSkillTimeBuff[i].pEffect = EffectController.InstantiateEffect(iEffect, _trans.position, _trans.rotation, iRes);
						if (arrSkillTimeBuff[i].pEffect)
						{
							arrSkillTimeBuff[i].pEffect.transform.parent = _trans;
							arrSkillTimeBuff[i].pEffect.transform.localRotation = quat;	// look up
							if (pStatus == null)
							{
								NpcMoveController pController = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
								if (pController)
								{
									EffectEmitterController pEmitterController = arrSkillTimeBuff[i].pEffect.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController;
									pEmitterController.SetParticleScale(pController.fRadius * 2.0f);
								}
							}
						}
						else
							bReLoadBuffIcon = true;
					}

				}
			}
			else
			{

				if (arrSkillTimeBuff[i].pEffect != null)
				{
					Destroy(arrSkillTimeBuff[i].pEffect);
					arrSkillTimeBuff[i].pEffect = null;
				}
			}
		}
	}


	//< 매번 지속적으로 들어오는 지속형 버프 상태 처리
	public void BuffTimeTick(cnEvent myevent)
	{
		// Handles one periodic tick of a running time buff. tick.iTB_ID selects the case, and slot
		// DFUNC1 must hold the matching result type: sSkillResult_Damage for bounding ball,
		// sSkillResult_DotDamage for infection, sSkillResult_Heal_HP for heal. Any other ID does
		// nothing.
		cnOwnAvatarStatus pOwner = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		cnAvatarStatus pStatus = GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		// Effects for characters without cnOwnAvatarStatus are created at EFXPT_VLOW priority, and
		// otherwise with option 0.
		int iRes = 0;
		if (pOwner == null)
		{
			iRes = (int)EFFECT_PRIORITY.EFXPT_VLOW;
		}
		sP_FE2CL_CHAR_TIME_BUFF_TIME_TICK tick = (sP_FE2CL_CHAR_TIME_BUFF_TIME_TICK)myevent[(byte)eCDS.SERVERPACKET];
		if (tick.iTB_ID == (int)eCharStatusTimeBuffID.eCSTB_BoundingBall)
		{
			sSkillResult_Damage BuffData = (sSkillResult_Damage)myevent[(byte)eCDS.DFUNC1];

			// The owner path plays the sound only inside an instance map, then sets HP, shows the
			// damage number, sends Hit, and calls Damage on this object's components with 1 in
			// slot 0.
			if (pOwner != null)
			{
				// Poison damage stuff.
				if (pOwner.bInsMap == true)
				{
					SoundUtil.Playsound("Poision_Damager");
				}

				//< 자신에 대한 처리
				pOwner.SetHP(BuffData.iHP);

				// 데미지 수치효과 표시
				cnEvent pDamageEvent = new cnEvent((int)cnEvent.ManagerType.Bullet, (int)BulletContainer.FuncType.AddFloatingPt);
				pDamageEvent[0] = this.transform;
				pDamageEvent[1] = (int)FloatingPoint.Type.eDotDamage; //1 : Attack, 2 : Heal(Heal:GU2)
				pDamageEvent[2] = BuffData.iDamage;
				cnEvent.SendEvent(pDamageEvent);

				pDamageEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.Hit);
				pDamageEvent[0] = this.transform;
				cnEvent.SendEvent(pDamageEvent);

				cnEvent newEvent = new cnEvent();
				newEvent[0] = 1;

				SendMessage("Damage", newEvent);
			}
			else
			{
				// Other characters take HP from the tick; at zero or below, each attached death
				// handler (DeadMotion, NpcAnimation, cnAvatarAnimation) runs.
				iCurHP = BuffData.iHP;
				if (iCurHP <= 0)
				{
					DeadMotion pMotion = GetComponent(typeof(DeadMotion)) as DeadMotion;
					if (pMotion)
					{
						pMotion.Dead(transform);
					}
					NpcAnimation pAnimation = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
					if (pAnimation)
					{
						pAnimation.DeadMotion();
					}
					cnAvatarAnimation pAvtMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
					if (pAvtMotion)
					{
						pAvtMotion.AvatarDead();
					}
				}
			}

			// Protected ticks show the protection effect scaled by 2 at body centre; unprotected
			// ones show the poison effect there.
			if (BuffData.bProtected != 0)
			{
				// Body centre is the pivot plus CharacterController.center, or, without one, the
				// pivot raised by half the NpcMoveController height along transform.up, so a
				// height of 2 lifts it by 1; with neither component it is the pivot itself.
				CharacterController pController = GetComponent(typeof(CharacterController)) as CharacterController;
				Vector3 postion = transform.position;
				if (pController)
				{
					postion += pController.center;
				}
				else
				{
					NpcMoveController NcAValue1 = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
					if (NcAValue1)
					{
						postion += transform.up * NcAValue1.fHeight * 0.5f;
					}
				}

				GameObject effect = EffectController.InstantiateEffect(iFreedomEffect, postion, Quaternion.identity, iRes);
				if (effect)
				{
					EffectEmitterController pEmitterController = effect.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController;
					pEmitterController.SetParticleScale(2.0f);
				}
			}
			else
			{
				CharacterController pController = GetComponent(typeof(CharacterController)) as CharacterController;
				Vector3 postion = transform.position;
				if (pController)
				{
					postion += pController.center;
				}
				else
				{
					NpcMoveController NcAValue1 = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
					if (NcAValue1)
					{
						postion += transform.up * NcAValue1.fHeight * 0.5f;
					}
				}

				EffectController.InstantiateEffect(iPoisonEffect, postion, Quaternion.identity, iRes);
			}

		}
		else if (tick.iTB_ID == (int)eCharStatusTimeBuffID.eCSTB_Infection)
		{
			sSkillResult_DotDamage BuffData = (sSkillResult_DotDamage)myevent[(byte)eCDS.DFUNC1];

			if (pOwner != null)
			{
				// Infection on the owner also reports the infected first-use condition, and its
				// sound plays in any map, not only in instance maps.
				cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.InfectedPatch);

				//< 자신에 대한 처리
				pOwner.SetHP(BuffData.iHP);

				// 데미지 수치효과 표시
				cnEvent pDamageEvent = new cnEvent((int)cnEvent.ManagerType.Bullet, (int)BulletContainer.FuncType.AddFloatingPt);
				pDamageEvent[0] = this.transform;
				pDamageEvent[1] = (int)FloatingPoint.Type.eDotDamage; //1 : Attack, 2 : Heal(Heal:GU2)
				pDamageEvent[2] = BuffData.iDamage;
				cnEvent.SendEvent(pDamageEvent);

				pDamageEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.Hit);
				pDamageEvent[0] = this.transform;
				cnEvent.SendEvent(pDamageEvent);

				cnEvent newEvent = new cnEvent();
				newEvent[0] = 1;
				SendMessage("Damage", newEvent);

				SoundUtil.Playsound("SFX_PoisonDamage");
			}
			else
			{
				iCurHP = BuffData.iHP;
				if (iCurHP <= 0)
				{
					DeadMotion pMotion = GetComponent(typeof(DeadMotion)) as DeadMotion;
					if (pMotion)
					{
						pMotion.Dead(transform);
					}
					NpcAnimation pAnimation = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
					if (pAnimation)
					{
						pAnimation.DeadMotion();
					}
					cnAvatarAnimation pAvtMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
					if (pAvtMotion)
					{
						pAvtMotion.AvatarDead();
					}
				}
			}

			// A blocked infection spawns the protection effect at the pivot rather than at body
			// centre, and the packet also carries nano stamina and condition bits.
			if (BuffData.bProtected != 0)
			{
				GameObject effect = EffectController.InstantiateEffect(iProtectionInfectionProtectedEffect, transform.position, Quaternion.identity, iRes);

				if (pOwner != null)
				{
					// Update stamina.
					NanoContainer pAvatarNano = GetComponent(typeof(NanoContainer)) as NanoContainer;
					// On the owner, cnAvatarStatus is used without a null check, and NanoContainer
					// must exist when a slot is active. Stamina goes into the owner's bank entry
					// for the active slot and into the nano container.
					if (pStatus.iCurActiveNanoSlot >= 0)
					{
						pOwner.aNanoBank[pStatus.iCurActiveNanoSlot].iStamina = BuffData.iStamina;
						pAvatarNano.SetCurrentStamina((int)(pOwner.aNanoBank[pStatus.iCurActiveNanoSlot].iStamina));
					}
					// Deactivation marks no active slot (-1) and loads an empty nano with ID -1
					// into the container before pushing attributes.
					if (BuffData.bNanoDeactive != 0)
					{
						pStatus.iCurActiveNanoSlot = -1;
						sNanoInfo EmptyNano = new sNanoInfo();
						EmptyNano.iNanoID = -1;
						if (pAvatarNano != null)
						{
							pAvatarNano.AddNano(EmptyNano);
						}
						else
						{
							Logger.LogError("NanoContainer is null. Something is wrong here..");
						}
						pOwner.UpdateAttrib(null);
					}

					// The owner only stores the new bits; other characters also rerun the skill
					// effect pass so that their buff effects follow.
					iSkillconditionBitFlag = BuffData.iConditionBitFlag;
				}
				else
				{
					if (pStatus != null)
					{
						if (BuffData.bNanoDeactive != 0)
						{
							pStatus.iCurActiveNanoSlot = -1;
							sNanoInfo EmptyNano = new sNanoInfo();
							EmptyNano.iNanoID = -1;
							NanoContainer pAvatarNano = GetComponent(typeof(NanoContainer)) as NanoContainer;
							if (pAvatarNano != null)
							{
								pAvatarNano.AddNano(EmptyNano);
							}
							else
							{
								Logger.LogError("NanoContainer is null. Something is wrong here..");
							}
							pStatus.UpdateAttribute();
						}
					}
					iSkillconditionBitFlag = BuffData.iConditionBitFlag;
					UpdateSkillBuff();
				}
			}
			else
			{
				// Unprotected infection ticks show the poison effect at body centre.
				CharacterController pController = GetComponent(typeof(CharacterController)) as CharacterController;
				Vector3 postion = transform.position;
				if (pController)
				{
					postion += pController.center;
				}
				else
				{
					NpcMoveController NcAValue1 = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
					if (NcAValue1)
					{
						postion += transform.up * NcAValue1.fHeight * 0.5f;
					}
				}

				EffectController.InstantiateEffect(iPoisonEffect, postion, Quaternion.identity, iRes);
			}
		}
		else if (tick.iTB_ID == (int)eCharStatusTimeBuffID.eCSTB_Heal)
		{
			// Heal tick: no death check is made, and the heal effect spawns at body centre for
			// every character.
			sSkillResult_Heal_HP BuffData = (sSkillResult_Heal_HP)myevent[(byte)eCDS.DFUNC1];

			if (pOwner != null)
			{
				if (pOwner.bInsMap == true)
				{
					SoundUtil.Playsound("Healing_Pool");
				}

				pOwner.SetHP(BuffData.iHP);

				//<심플 이펙트 시스템에 추가 //< 체력 회복 시 hp가 주인공 머리위에 띄워짐, 중복해서 치유효과가 뜰 수 있으니 주의
				cnEvent HealEvent = new cnEvent((int)cnEvent.ManagerType.Bullet, (int)BulletContainer.FuncType.AddFloatingPt);
				HealEvent[0] = this.transform;
				HealEvent[1] = (int)FloatingPoint.Type.eHeal; //1 : Attack, 2 : Heal(Heal:GU2)
				HealEvent[2] = BuffData.iHealHP;
				cnEvent.SendEvent(HealEvent);
			}
			else
			{
				iCurHP = BuffData.iHP;
			}

			// Add heal effect
			CharacterController pController = GetComponent(typeof(CharacterController)) as CharacterController;
			Vector3 postion = transform.position;
			if (pController)
			{
				postion += pController.center;
			}
			else
			{
				NpcMoveController NcAValue1 = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
				if (NcAValue1)
				{
					postion += transform.up * NcAValue1.fHeight * 0.5f;
				}
			}

			EffectController.InstantiateEffect(iHealEffect, postion, Quaternion.identity, iRes);
		}
	}

	/// <summary>
	/// Applies one skill result to this character. RESULT holds the skill type, SERVERPACKET holds
	/// a packet whose struct type depends on it, and DFUNC1 holds a transform whose Status supplies
	/// iTargetId, or 0 when there is none. A packet of the wrong type for the skill makes the cast
	/// throw, and types that match no branch are ignored.
	/// </summary>
	public void ProcessSkillResult(cnEvent myevent)
	{
		// The skill type selects the branch; the debuff, buff and drain branches also pass it on
		// to ProcessInstantBuffEffect.
		int iRes = (int)myevent[(byte)eCDS.RESULT];
		Status pTargetStatus;
		int iTargetId = 0;
		// DFUNC1 must hold a Transform or null; any other content makes the cast throw.
		Transform TransStatus = (Transform)myevent[(byte)eCDS.DFUNC1];
		if (TransStatus != null)
		{
			pTargetStatus = TransStatus.GetComponent(typeof(Status)) as Status;
			if (pTargetStatus != null)
			{
				iTargetId = pTargetStatus.iID;
			}
		}

		cnOwnAvatarStatus pOwner = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		cnAvatarStatus pStatus = GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

		cnEvent pTargetEvent = new cnEvent();
		if ((int)eSkillType.eST_Damage == iRes)
		{
			// In NTF_CL, the target can be ourselves.
			sSkillResult_Damage BuffData = (sSkillResult_Damage)myevent[(byte)eCDS.SERVERPACKET];

			// The owner sends Hit before setting HP here; the damage-and-debuff branch below does
			// the reverse.
			if (pOwner != null)
			{
				pTargetEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.Hit);
				pTargetEvent[0] = transform;
				cnEvent.SendEvent(pTargetEvent);

				pOwner.SetHP(BuffData.iHP);
			}
			else
			{
				iCurHP = BuffData.iHP;
				if (iCurHP <= 0)
				{
					DeadMotion pMotion = GetComponent(typeof(DeadMotion)) as DeadMotion;
					if (pMotion)
					{
						pMotion.Dead(transform);
					}
					NpcAnimation pAnimation = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
					if (pAnimation)
					{
						pAnimation.DeadMotion();
					}
					cnAvatarAnimation pAvtMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
					if (pAvtMotion)
					{
						pAvtMotion.AvatarDead();
					}
				}
			}

			// Protection shows the protection effect at body centre, scaled by 2, with
			// InstantiateEffect's default priority.
			if (BuffData.bProtected > 0)
			{
				CharacterController pController = GetComponent(typeof(CharacterController)) as CharacterController;
				Vector3 postion = transform.position;
				if (pController)
				{
					postion += pController.center;
				}
				else
				{
					NpcMoveController NcAValue1 = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
					if (NcAValue1)
					{
						postion += transform.up * NcAValue1.fHeight * 0.5f;
					}
				}

				GameObject effect = EffectController.InstantiateEffect(iFreedomEffect, postion, Quaternion.identity);
				if (effect)
				{
					EffectEmitterController pEmitterController = effect.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController;
					pEmitterController.SetParticleScale(2.0f);
				}
			}
		}
		else if (iRes == (int)eSkillType.eST_Heal_HP || iRes == (int)eSkillType.eST_ReturnHomeHeal)
		{
			// Heal-type results only set HP; no number or effect appears here.
			sSkillResult_Heal_HP BuffData = (sSkillResult_Heal_HP)myevent[(byte)eCDS.SERVERPACKET];
			if (pOwner != null)
			{
				pOwner.SetHP(BuffData.iHP);
			}
			else
			{
				iCurHP = BuffData.iHP;
			}
		}
		else if (iRes == (int)eSkillType.eST_Heal_Stamina)
		{
			sSkillResult_Heal_Stamina BuffData = (sSkillResult_Heal_Stamina)myevent[(byte)eCDS.SERVERPACKET];
			if (pOwner != null)
			{
				// A stamina heal replaces the owner's bank entry at the nano's own ID, then the
				// container's stamina is updated for any character that has a NanoContainer.
				pOwner.aNanoBank[(int)BuffData.Nano.iID] = BuffData.Nano;
			}
			NanoContainer pAvatarNano = GetComponent(typeof(NanoContainer)) as NanoContainer;
			if (pAvatarNano != null)
			{
				pAvatarNano.SetCurrentStamina((int)(BuffData.Nano.iStamina));
			}
		}
		else if (iRes == (int)eSkillType.eST_InfectionDamage || iRes == (int)eSkillType.eST_DirectDamage || iRes == (int)eSkillType.eST_KnockDown || iRes == (int)eSkillType.eST_CorruptionAttack)
		{
			// In NTF_CL, the target can be ourselves.
			sSkillResult_Damage_N_Debuff BuffData = (sSkillResult_Damage_N_Debuff)myevent[(byte)eCDS.SERVERPACKET];

			// Infection damage, direct damage, knockdown and corruption attack share one packet
			// layout with HP, condition bits, stamina and protection fields.
			if (pOwner != null)
			{
				pOwner.SetHP(BuffData.iHP);

				pTargetEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.Hit);
				pTargetEvent[0] = transform;
				cnEvent.SendEvent(pTargetEvent);

                if (iRes == (int)eSkillType.eST_CorruptionAttack)
                {
                    cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.CorruptionAttack);
                }
			}
			else
			{
				// A surviving non-owner takes the new condition bits and reruns the effect pass; a
				// dead one only plays death motions.
				iCurHP = BuffData.iHP;
				if (iCurHP <= 0)
				{
					DeadMotion pMotion = GetComponent(typeof(DeadMotion)) as DeadMotion;
					if (pMotion)
					{
						pMotion.Dead(transform);
					}
					NpcAnimation pAnimation = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
					if (pAnimation)
					{
						pAnimation.DeadMotion();
					}
					cnAvatarAnimation pAvtMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
					if (pAvtMotion)
					{
						pAvtMotion.AvatarDead();
					}
				}
				else
				{
					iSkillconditionBitFlag = BuffData.iConditionBitFlag;
					UpdateSkillBuff();
				}
			}

			// The protection effect here spawns at the pivot, with no centre offset.
			if (BuffData.bProtected > 0)
			{
				GameObject effect = EffectController.InstantiateEffect(iFreedomEffect, transform.position, Quaternion.identity);

				if (pOwner != null)
				{
					//nanite stamina
					NanoContainer pAvatarNano = GetComponent(typeof(NanoContainer)) as NanoContainer;
					// On the owner, pStatus must exist because it is read without a null check;
					// stamina is written only when a slot is active and the container exists.
					if (pStatus.iCurActiveNanoSlot >= 0 && pAvatarNano)
					{
						pOwner.aNanoBank[pStatus.iCurActiveNanoSlot].iStamina = BuffData.iStamina;
						pAvatarNano.SetCurrentStamina((int)(pOwner.aNanoBank[pStatus.iCurActiveNanoSlot].iStamina));
					}
					if (BuffData.bNanoDeactive != 0)
					{
						pStatus.iCurActiveNanoSlot = -1;
						sNanoInfo EmptyNano = new sNanoInfo();
						EmptyNano.iNanoID = -1;
						if (pAvatarNano != null)
						{
							pAvatarNano.AddNano(EmptyNano);
						}
						else
						{
							Logger.LogError("NanoContainer is null. Something is wrong here..");
						}
						pOwner.UpdateAttrib(null);
					}

					iSkillconditionBitFlag = BuffData.iConditionBitFlag;
				}
				else
				{
					if (pStatus != null)
					{
						if (BuffData.bNanoDeactive != 0)
						{
							pStatus.iCurActiveNanoSlot = -1;
							sNanoInfo EmptyNano = new sNanoInfo();
							EmptyNano.iNanoID = -1;
							NanoContainer pAvatarNano = GetComponent(typeof(NanoContainer)) as NanoContainer;
							if (pAvatarNano != null)
							{
								pAvatarNano.AddNano(EmptyNano);
							}
							else
							{
								Logger.LogError("NanoContainer is null. Something is wrong here..");
							}
							pStatus.UpdateAttribute();
						}
					}

					iSkillconditionBitFlag = BuffData.iConditionBitFlag;
					UpdateSkillBuff();
				}
			}
			else
			{
				// Unprotected hits play the instant effect for the buff slot that GetSkillBuff
				// maps this skill type to.
				ProcessInstantBuffEffect(iRes);
			}
		}
		else if (iRes == (int)eSkillType.eST_BuffHeal || iRes == (int)eSkillType.eST_Stamina_Self || iRes == (int)eSkillType.eST_Invulnerable || iRes == (int)eSkillType.eST_Recall || iRes == (int)eSkillType.eST_Snare || iRes == (int)eSkillType.eST_Recall_Group || iRes == (int)eSkillType.eST_Jump || iRes == (int)eSkillType.eST_NanoStimPak || iRes == (int)eSkillType.eST_BoundingBall || iRes == (int)eSkillType.eST_Stun || iRes == (int)eSkillType.eST_IncreaseHP || iRes == (int)eSkillType.eST_ShockAndAwe)
		{
			// Buff-type skills share one packet layout, read here only for the protection flag and
			// the condition bits.
			sSkillResult_Buff BuffData = (sSkillResult_Buff)myevent[(byte)eCDS.SERVERPACKET];

			if (BuffData.bProtected > 0)
			{
				CharacterController pController = GetComponent(typeof(CharacterController)) as CharacterController;
				Vector3 postion = transform.position;
				// Without a CharacterController, this branch needs an NpcMoveController, which is
				// read without a null check.
				if (pController == null)
				{
					NpcMoveController NcAValue1 = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
					postion += transform.up * NcAValue1.fHeight * 0.5f;
				}
				else
				{
					postion += pController.center;
				}

				GameObject effect = EffectController.InstantiateEffect(iFreedomEffect, postion, Quaternion.identity);
				if (effect)
				{
					EffectEmitterController pEmitterController = effect.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController;
					pEmitterController.SetParticleScale(2.0f);
				}
			}
			else
			{
				ProcessInstantBuffEffect(iRes);
			}

			// Only other characters apply the bits from this packet and rerun their effect pass.
			if (pOwner == null) // Update only if it is not me. 
			{
				iSkillconditionBitFlag = BuffData.iConditionBitFlag;
				UpdateSkillBuff();
			}
		}
		else if (iRes == (int)eSkillType.eST_BloodSucking)
		{
			// The packet type depends on whether this character's iID equals the ID of the Status
			// on the DFUNC1 transform: a match reads a heal packet, otherwise a damage packet is
			// read. Both paths send Hit on the owner.
			if (iID == iTargetId)
			{
				// eSkillResult_Heal_HP
				sSkillResult_Heal_HP BuffData = (sSkillResult_Heal_HP)myevent[(byte)eCDS.SERVERPACKET];
				if (pOwner != null)
				{
					pOwner.SetHP(BuffData.iHP);
					pTargetEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.Hit);
					pTargetEvent[0] = transform;
					cnEvent.SendEvent(pTargetEvent);
				}
				else
				{
					iCurHP = BuffData.iHP;
				}
			}
			else
			{
				// eSkillResult_Damage
				sSkillResult_Damage BuffData = (sSkillResult_Damage)myevent[(byte)eCDS.SERVERPACKET];
				if (pOwner != null)
				{
					pOwner.SetHP(BuffData.iHP);
					pTargetEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.Hit);
					pTargetEvent[0] = transform;
					cnEvent.SendEvent(pTargetEvent);
				}
				else
				{
					iCurHP = BuffData.iHP;
					if (iCurHP <= 0)
					{
						DeadMotion pMotion = GetComponent(typeof(DeadMotion)) as DeadMotion;
						if (pMotion)
						{
							pMotion.Dead(transform);
						}
						NpcAnimation pAnimation = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
						if (pAnimation)
						{
							pAnimation.DeadMotion();
						}
						cnAvatarAnimation pAvtMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
						if (pAvtMotion)
						{
							pAvtMotion.AvatarDead();
						}
					}
				}
				// Only the damage side can show protection, at body centre, and it needs
				// NpcMoveController when no CharacterController exists.
				if (BuffData.bProtected > 0)
				{
					CharacterController pController = GetComponent(typeof(CharacterController)) as CharacterController;
					Vector3 postion = transform.position;
					if (pController == null)
					{
						NpcMoveController NcAValue1 = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
						postion += transform.up * NcAValue1.fHeight * 0.5f;
					}
					else
					{
						postion += pController.center;
					}

					GameObject effect = EffectController.InstantiateEffect(iFreedomEffect, postion, Quaternion.identity);
					if (effect)
					{
						EffectEmitterController pEmitterController = effect.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController;
						pEmitterController.SetParticleScale(2.0f);
					}
				}
			}
		}
		else if (iRes == (int)eSkillType.eST_KnockBack)
		{
			// Knockback only plays the jump animation, and only when the IDs match.
			if (iID == iTargetId)
			{
				cnAvatarAnimation pAvatarMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
				if (pAvatarMotion)
				{
					pAvatarMotion.AvatarJump();
				}
			}
		}
		else if (iRes == (int)eSkillType.eST_Freedom)
		{
			// Freedom reads the requester's ID from the DFUNC slot, replacing the value taken from
			// DFUNC1.
			iTargetId = (int)myevent[(byte)eCDS.DFUNC];
			// Acts only on the owner, only for requests from someone else, and only while no
			// recall prompt is already open.
			if (iTargetId != iID && pOwner != null)
			{
				if (!pOwner.bRecallLock)
				{
					sSkillResult_Move BuffData = (sSkillResult_Move)myevent[(byte)eCDS.SERVERPACKET];
					GameObject objRecallMessage = GameObject.Find("MainGame");

					// Getting the name of the person who asked to recall.
					cnEvent FindFirstPcNameEvent = new cnEvent((int)cnEvent.ManagerType.Group, (int)cnGroupManager.FuncType.FindPcName);
					// The group manager answers in place: slot 0 goes in holding the ID and comes
					// back holding a sPCGroupMemberInfo.
					FindFirstPcNameEvent[0] = iTargetId;
					cnEvent.SendEvent(FindFirstPcNameEvent);
					sPCGroupMemberInfo FindFirstPcNameResult = (sPCGroupMemberInfo)FindFirstPcNameEvent[0];
					// Without a first name, no prompt opens and bRecallLock stays clear, so a
					// later request can try again.
					if (FindFirstPcNameResult.szFirstName != null)
					{
						string sMessage = String.Format("{0} {1} is trying to recall you. Accept?", FindFirstPcNameResult.szFirstName, FindFirstPcNameResult.szLastName);

						// Pop a window that says "Are you going to accept a recall from ABC?"
						cnGUINanocom.SendMessageBox(objRecallMessage, 0, sMessage, (int)cnNanoMessage.NanoComType.eBtn_YesNo, iTargetId,
												 "RecallOk", "RecallNo", null);

						// Blocks further recall prompts until bRecallLock is cleared elsewhere.
						pOwner.bRecallLock = true;

						// Disabling Player Control, so that they cannot move the character anymore
						Transform player = UserContainer.GetPlayer();
						// Needs cnAvatarThirdPersonMove on the player transform, since it is used
						// without a null check.
						if (player)
						{
							cnAvatarThirdPersonMove playerCont = player.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
							playerCont.bEnableSendPacket = false;
						}
					}
				}
			}
		}
		else if (iRes == (int)eSkillType.eST_Phoenix)
		{
			// Sets the phoenix flag only on a dead owner whose own ID differs from the target ID.
			if (pOwner != null && iTargetId != iID && iCurHP <= 0)
			{
				pOwner.bPhoenixSkill = true;
			}
		}
		else if (iRes == (int)eSkillType.eST_BatteryDrain)
		{
			//eFeCommand Battery Drain
			sSkillResult_BatteryDrain BuffData = (sSkillResult_BatteryDrain)myevent[(byte)eCDS.SERVERPACKET];

			// Adding the feedback system
			cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.MonsterBoostDrainAttacks);

			// The owner's nano and weapon battery values are replaced with the packet's values,
			// not reduced, and Hit is sent.
			if (pOwner)
			{
				pOwner.iBatteryNano = BuffData.iBatteryN;
				pOwner.iBatteryWpn = BuffData.iBatteryW;

				pTargetEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.Hit);
				pTargetEvent[0] = transform;
				cnEvent.SendEvent(pTargetEvent);
			}

			// Blocked drains show the battery protection effect at the pivot, and their stamina
			// and condition bits are handled as in the infection tick.
			if (BuffData.bProtected > 0)
			{
				GameObject effect = EffectController.InstantiateEffect(iProtectionBatteryProtectedEffect, transform.position, Quaternion.identity);

				if (pOwner != null)
				{
					// Update stamina.	
					NanoContainer pAvatarNano = GetComponent(typeof(NanoContainer)) as NanoContainer;
					if (pStatus.iCurActiveNanoSlot >= 0)
					{
						pOwner.aNanoBank[pStatus.iCurActiveNanoSlot].iStamina = BuffData.iStamina;
						pAvatarNano.SetCurrentStamina((int)(pOwner.aNanoBank[pStatus.iCurActiveNanoSlot].iStamina));
					}
					if (BuffData.bNanoDeactive != 0)
					{
						pStatus.iCurActiveNanoSlot = -1;
						sNanoInfo EmptyNano = new sNanoInfo();
						EmptyNano.iNanoID = -1;
						if (pAvatarNano != null)
						{
							pAvatarNano.AddNano(EmptyNano);
						}
						else
						{
							Logger.LogError("NanoContainer is null. Something is wrong here..");
						}
						pOwner.UpdateAttrib(null);
					}

					iSkillconditionBitFlag = BuffData.iConditionBitFlag;
				}
				else
				{
					if (pStatus != null)
					{
						if (BuffData.bNanoDeactive != 0)
						{
							pStatus.iCurActiveNanoSlot = -1;
							sNanoInfo EmptyNano = new sNanoInfo();
							EmptyNano.iNanoID = -1;
							NanoContainer pAvatarNano = GetComponent(typeof(NanoContainer)) as NanoContainer;
							if (pAvatarNano != null)
							{
								pAvatarNano.AddNano(EmptyNano);
							}
							else
							{
								Logger.LogError("NanoContainer is null. Something is wrong here..");
							}
							pStatus.UpdateAttribute();
						}
					}
					iSkillconditionBitFlag = BuffData.iConditionBitFlag;
					UpdateSkillBuff();
				}

			}
			else
			{
				// Unblocked drains play the instant effect of the battery drain slot.
				ProcessInstantBuffEffect(iRes);
			}
		}
	}

	//< 패킷의 팩터 값에 의존성이 들어가지 않고 통일성 있는 방식이 필요. 코러션 배틀러스트의 결과
	public void ProcessCorruptionSkillResult(cnEvent myevent)
	{
		// Applies one corruption-attack result from an sCAttackResult. The active nano slot and
		// condition bits are written first, then nano stamina, deactivation and the block, dodge
		// or parry reaction, then HP with the owner or non-owner reaction, and last the protection
		// effect.
		sCAttackResult Result = (sCAttackResult)myevent[(byte)eCDS.SERVERPACKET];

		cnOwnAvatarStatus pOwner = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		cnAvatarStatus pStatus = GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

		cnEvent pTargetEvent = new cnEvent();

		// The packet's active slot replaces the local one for any character with cnAvatarStatus.
		if (pStatus)
		{
			pStatus.iCurActiveNanoSlot = (int)Result.iActiveNanoSlotNum;
		}

		//< 디버프/버프 정보를 갱신
		iSkillconditionBitFlag = Result.iConditionBitFlag;

		// Nano handling needs both cnAvatarStatus and NanoContainer; without the container it is
		// skipped.
		if (pStatus != null)
		{

			NanoContainer pAvatarNano = GetComponent(typeof(NanoContainer)) as NanoContainer;
			if (pAvatarNano != null)
			{
				if (Result.iActiveNanoSlotNum >= 0)
				{
					pAvatarNano.SetCurrentStamina((int)(Result.iNanoStamina));
				}

				// Only the value 1 deactivates. The empty nano has ID -1, and attributes are
				// pushed through the owner if present, otherwise through cnAvatarStatus.
				if (Result.bNanoDeactive == 1)
				{
					pStatus.iCurActiveNanoSlot = -1;
					sNanoInfo EmptyNano = new sNanoInfo();
					EmptyNano.iNanoID = -1;
					pAvatarNano.AddNano(EmptyNano);
					if (pOwner)
					{
						pOwner.UpdateAttrib(null);
					}
					else
					{
						pStatus.UpdateAttribute();
					}
				}

				// The flags are checked in this order, so a result with both block and dodge bits
				// reports block only; the numbers passed to RPSDamage are taken as given.
				if ((Result.iHitFlag & (int)csDefines.AttackResOpt.ATTACK_RESOPT_BLOCK) != 0)
				{
					pAvatarNano.RPSDamage(2);
				}
				else if ((Result.iHitFlag & (int)csDefines.AttackResOpt.ATTACK_RESOPT_DODGE) != 0)
				{
					pAvatarNano.RPSDamage(1);
				}
				else if ((Result.iHitFlag & (int)csDefines.AttackResOpt.ATTACK_RESOPT_PARRYING) != 0)
				{
					pAvatarNano.RPSDamage(3);
				}
			}

			// Other characters rerun the effect pass only when the packet reports deleted buffs
			// (eCSTB___Del above zero); the bits were already stored above.
			if (pOwner == null && Result.eCSTB___Del > 0)
			{
				UpdateSkillBuff();
			}
		}

		// Owner: Hit, HP, and the stamina of the bank entry at iNanoID. NanoContainer is used here
		// without a null check.
		if (pOwner != null)
		{
			pTargetEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.Hit);
			pTargetEvent[0] = transform;
			cnEvent.SendEvent(pTargetEvent);

			pOwner.SetHP(Result.iHP);
			pOwner.aNanoBank[(int)Result.iNanoID].iStamina = Result.iNanoStamina;
			NanoContainer pAvatarNano = GetComponent(typeof(NanoContainer)) as NanoContainer;
			pAvatarNano.SetCurrentStamina((int)(pOwner.aNanoBank[(int)Result.iNanoID].iStamina));
		}
		else
		{
			iCurHP = Result.iHP;
			if (iCurHP <= 0)
			{
				DeadMotion pMotion = GetComponent(typeof(DeadMotion)) as DeadMotion;
				if (pMotion)
				{
					pMotion.Dead(transform);
				}
				NpcAnimation pAnimation = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
				if (pAnimation)
				{
					pAnimation.DeadMotion();
				}
				cnAvatarAnimation pAvtMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
				if (pAvtMotion)
				{
					pAvtMotion.AvatarDead();
				}

			}
			else
			{
				// Survivors that have NpcAnimation play a damage reaction.
				NpcAnimation pAnimation = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
				if (pAnimation)
				{
					pAnimation.DamageMotion();
				}
			}
		}

		// Protected results show the protection effect at body centre; NpcMoveController is
		// required when no CharacterController exists.
		if (Result.bProtected > 0)
		{
			CharacterController pController = GetComponent(typeof(CharacterController)) as CharacterController;
			Vector3 postion = transform.position;
			if (pController == null)
			{
				NpcMoveController NcAValue1 = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
				postion += transform.up * NcAValue1.fHeight * 0.5f;
			}
			else
			{
				postion += pController.center;
			}

			GameObject effect = EffectController.InstantiateEffect(iFreedomEffect, postion, Quaternion.identity);
			if (effect)
			{
				EffectEmitterController pEmitterController = effect.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController;
				pEmitterController.SetParticleScale(2.0f);
			}
		}
	}

	/// <summary>
	/// Maps a skill type, using values from both eSkillType and eSKT, to the time-buff slot whose
	/// table row holds its instant effect. The poison potion, infection damage and the toxic, fire,
	/// cold and electric damage-over-time types share the infection slot, and snare shares the
	/// speed-debuff slot with DN_MOVE.
	/// </summary>
	public int GetSkillBuff(int iSkillType)
	{
		int iIndex = 0;

		switch (iSkillType)
		{
		case (int)eSkillType.eST_Heal_HP:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_Heal;
			break;
		case (int)eSKT.POT_POISON:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_Infection;
			break;
		case (int)eSkillType.eST_Jump:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_UpJumpHeight;
			break;
		case (int)eSkillType.eST_ProtectBattery:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_ProtectBattery;
			break;
		case (int)eSkillType.eST_ProtectInfection:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_ProtectInfection;
			break;
		case (int)eSkillType.eST_Run: //< 도망쳐!!
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_UpMoveSpeed;
			break;
		case (int)eSkillType.eST_InfectionDamage: //< DOT 데미지의 타임틱
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_Infection;
			break;
		case (int)eSKT.DN_MOVE:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_DnMoveSpeed;
			break;

		case (int)eSKT.DOT_TOXIC:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_Infection;
			break;
		case (int)eSKT.DOT_FIRE:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_Infection;
			break;
		case (int)eSKT.DOT_COLD:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_Infection;
			break;
		case (int)eSKT.DOT_ELEC:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_Infection;
			break;
		case (int)eSkillType.eST_Sleep:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_Sleep;
			break;
		case (int)eSKT.P2P_UP_GRU_STATE:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_UpGruState;
			break;
		case (int)eSkillType.eST_BoundingBall:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_BoundingBall;
			break;
		case (int)eSkillType.eST_Snare:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_DnMoveSpeed;
			break;
		case (int)eSkillType.eST_Freedom:
            iIndex = (int)eCharStatusTimeBuffID.eCSTB_Freedom;
			break;
		case (int)eSkillType.eST_BatteryDrain:
			iIndex = (int)eCharStatusTimeBuffID.eCSTB_Bdrain_H;
			break;
		}

		// For example, eST_Run returns eCSTB_UpMoveSpeed, and an unlisted type returns 0.
		return iIndex;
	}

	/// <summary>
	/// Plays the one-shot effect of a skill: GetSkillBuff finds the slot, row m_iBuffEffectInstant
	/// of the buff table gives the effect, and a coroutine loads and places it. An unmapped type
	/// reads row 0.
	/// </summary>
	public void ProcessInstantBuffEffect(int iSkillType)
	{
		// Buff Type File에 버프별로 인스턴트 우선 버프 이펙트 숫자를 넣음. 이 함수에서는 버프 타입에서 이펙트 번호를 가져오는 일만 함.
		int iBuffNumber = 0;
		iBuffNumber = GetSkillBuff(iSkillType);

		SkillBuffElement pElement = (SkillBuffElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, (int)SkillTableScript.Type.Buff, iBuffNumber);
		int instantEffectNumber = pElement.m_iBuffEffectInstant;

		// Zero means the buff has no instant effect, so nothing is loaded.
		if (instantEffectNumber == 0)
			return;

		// Buff Effect 로딩.
		// 우리 주인공인가?
		cnOwnAvatarStatus pOwner = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		// Characters without cnOwnAvatarStatus load at EFXPT_VLOW priority and the owner at
		// EFXPT_STATE.
		if (pOwner == null) // 다른 플레이어라면?
		{
			// eFXPT_VLOW
			StartCoroutine(LoadBuffEffectPriority(instantEffectNumber, iBuffNumber, (int)EFFECT_PRIORITY.EFXPT_VLOW));
		}
		else
		{
			// eFXPT_STATE
			StartCoroutine(LoadBuffEffectPriority(instantEffectNumber, iBuffNumber, (int)EFFECT_PRIORITY.EFXPT_STATE));
		}
	}

	/// <summary>
	/// Coroutine that waits for the effect's asset to preload, then places the effect once. The
	/// result is not kept in any slot array, so the effect passes never destroy it.
	/// </summary>
	private IEnumerator LoadBuffEffectPriority(int iNum, int iBuffNumber, int iPriority)
	{
		AssetBundleRequest loadEffect = EffectController.PreloadEffect(iNum);

		// A null request is treated as nothing to wait for; otherwise the coroutine yields one
		// frame per check until isDone.
		if (loadEffect != null)
		{
			while (!loadEffect.isDone)
			{
				yield return 0;
			}
		}

		Transform _trans = null;
		Quaternion quat = Quaternion.identity;


		// bHasEffect 변수는 해당 버프가 이펙트 정보가 있을때만 값이 이미 있을때 true.
		// 도박 스킬 때문에 다시 지울수 있도록 bool 체크하지 않도록 수정함.
		switch (iBuffNumber)
		{
		// The bone choice differs from the effect passes: here the speed debuff uses "state", and
		// Freedom uses "Bip01 Footsteps".
		case (int)eCharStatusTimeBuffID.eCSTB_UpMoveSpeed:
		case (int)eCharStatusTimeBuffID.eCSTB_UpJumpHeight:
		case (int)eCharStatusTimeBuffID.eCSTB_ProtectBattery:
		case (int)eCharStatusTimeBuffID.eCSTB_ProtectInfection:
		case (int)eCharStatusTimeBuffID.eCSTB_DnMoveSpeed:
			_trans = AvatarUtil.FindObjectByName(transform, "state");
			break;
		default:
			if (iBuffNumber == (int)eCharStatusTimeBuffID.eCSTB_Freedom)
			{
				_trans = AvatarUtil.FindObjectByName(transform, "Bip01 Footsteps");
			}
			else if (iBuffNumber == (int)eCharStatusTimeBuffID.eCSTB_Stun)
			{
				// Stun and sleep reset NpcAnimation to standing and play the clip on
				// cnAvatarAnimation; iTimeBuffCondition is left unchanged on this path.
				_trans = AvatarUtil.FindObjectByName(transform, "state");

				cnAvatarAnimation pMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;

				NpcAnimation NAnimation2 = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
				if (NAnimation2)
				{
					NAnimation2.StandMotion();
				}

				if (pMotion)
				{
					pMotion.Play("stun");
				}

			}
			else if (iBuffNumber == (int)eCharStatusTimeBuffID.eCSTB_UpGruState)
			{
				//GRU 형체 효과 
				_trans = AvatarUtil.FindObjectByName(transform, "center");
				if (_trans == null)
				{
					_trans = AvatarUtil.FindObjectByName(transform, "Bip01 spine");
					if (_trans == null)
					{
						_trans = AvatarUtil.FindObjectByName(transform, "Bip01 spine1");
					}
				}
			}
			else if (iBuffNumber == (int)eCharStatusTimeBuffID.eCSTB_Sleep)
			{
				cnAvatarAnimation pMotion = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
				NpcAnimation NAnimation2 = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
				if (NAnimation2)
				{
					NAnimation2.StandMotion();
				}

				if (pMotion)
				{
					pMotion.Play("sleep");
				}
			}
			break;
		}
		// Same parenting rule as the effect passes: no bone means this transform with identity
		// local rotation, and a found bone means 90 degrees about local X.
		if (iNum != 0)
		{
			if (_trans == null)
			{
				_trans = transform;
			}
			else
			{
				quat = Quaternion.Euler(90f, 0f, 0f);
			}
			// A null result is dropped, with no retry.
			GameObject effect = EffectController.InstantiateEffect(iNum, _trans.position, _trans.rotation, iPriority);
			if (effect)
			{
				effect.transform.parent = _trans;
				effect.transform.localRotation = quat;
			}
		}
	}

	/// <summary>
	/// Maps flag 6 to ready, 7 to open and 0 to none, then stores the state and forwards it to
	/// PrintName when one is attached. Any other value changes nothing.
	/// </summary>
	public void SetStreetStore(int flag)
	{
		PrintName pPrintName = GetComponent(typeof(PrintName)) as PrintName;
		if (flag == 6)
		{
			storeState = eStoreState.eStoreReady;
			if (pPrintName != null)
			{
				pPrintName.SetStoreFlag((int)storeState);
			}
		}
		else if (flag == 7)
		{
			storeState = eStoreState.eStoreOpen;
			if (pPrintName != null)
			{
				pPrintName.SetStoreFlag((int)storeState);
			}
		}
		else if (flag == 0)
		{
			storeState = eStoreState.eStoreNone;
			if (pPrintName != null)
			{
				pPrintName.SetStoreFlag((int)storeState);
			}

		}
	}
}
