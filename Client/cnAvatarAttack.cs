/*
 * Runs the local avatar's combat every frame. It fills cone and proximity lists of NPCs, players
 * and pickups from the three global containers, decides which single NPC or player the target
 * panel shows, and marks up to the avatar's target cap with combat icons. It then turns attack,
 * weapon-swap, vehicle, nano-charge and nano-skill input into request packets. EquipItems keeps
 * pMainWpn, pSubWpn, their overheat rows and cooldown slots 0, 1, 17 and 18 in step with equip
 * slots 0 and 7, and the attack paths read those fields. Inside Update the order matters:
 * targeting fills npc, user, pcnpcTarget and bCheckAttackTarget, UpdateTargetUI then raises the
 * talk flags, and only after that does input use them. Main-weapon heat grows per shot and is
 * shown by tinting the weapon model from colours that ChangeWpn snapshots and ClearColor restores.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Awake fetches the sibling components Status, cnOwnAvatarStatus, cnAvatarStatus,
/// cnWarHeadContainer, cnAvatarThirdPersonMove and PrintName, and later code dereferences them
/// directly, so each one must be on this GameObject.
/// </summary>
public class cnAvatarAttack : MonoBehaviour
{
	
	/// <summary>
	/// The user, NPC and pickup containers come from GlobalManager in Awake and are queried every
	/// frame by GetConeList and the nano skill searches.
	/// </summary>
	UserContainer pUserContainer = null;
	NpcContainer pNpcContainer = null;
	cnShinyContainer pShinyContainer = null;
    /// <summary>
    /// GetConeList clears and refills these five lists on every call. The view lists feed the panel
    /// focus, the attack lists feed the attack packet, and the pickup list feeds CheckShiny.
    /// </summary>
    private SearchList SearchViewNpcList = new SearchList();
	private SearchList SearchAttackNpcList = new SearchList();
	private SearchList SearchViewUserList = new SearchList();
	private SearchList SearchAttackUserList = new SearchList();
	private SearchList SearchShinyList = new SearchList();
	
	private Status status;
	private cnOwnAvatarStatus ownstatus;
	private cnAvatarStatus avstatus;
	private cnWarHeadContainer hcontainer;
	private cnAvatarThirdPersonMove movecontroller= null;
	PrintName myname = null;
	/// <summary>
	/// Distance handicap, in client units, taken off the NPC's distance before it is compared with
	/// a player's in UpdateTargetUI. When both are present that method rewrites it: 0 with PvP
	/// attacking on, 4 otherwise.
	/// </summary>
	float Npc_Penalty = 4.0f;
	/// <summary>
	/// Bonus factor for a weapon whose target mode matches the class. A table delay of 12 becomes
	/// 12*0.1*0.75 = 0.9 instead of 1.2, and each shot adds 75% of the weapon's overheat use.
	/// </summary>
	float MatchJobAdv = 0.75f;
	/// <summary>
	/// When true, GetConeList searches players even in combat, Update merges players into the
	/// attack list, and attacks use the character packet that carries a type per target.
	/// </summary>
	public bool bEnableAttackPC= false;
	ItemElement pMainWpn = null;
	ItemElement pSubWpn = null;
	/// <summary>
	/// Class weapon-type rows looked up by each weapon's target mode. They hold the overheat
	/// maximum, the heat per shot and the cooldown used for slots 17 and 18.
	/// </summary>
	public ClassWpnTypeElement pMainWpnOverheat;
	public ClassWpnTypeElement pSubWpnOverheat;
	/// <summary>
	/// WeaponChange sets this when overheat is on: 1 means slots 0 and 7 were both filled, 2 only
	/// slot 0, 3 only slot 7. EquipItems reads it to move the heat values along with the weapons
	/// and then resets it to 0.
	/// </summary>
	public int iWeaponSwitched = 0;
	CnGuiMonster_info mobinfo= null;
	/// <summary>
	/// Set through SetInputEnable. While false, Update still tracks targets and the panel but
	/// returns before reading any key or axis.
	/// </summary>
	bool bInputEnable = true;
	/// <summary>
	/// Raised when WeaponChange sends a move request and cleared at the end of EquipItems. While it
	/// is set, both attack senders return without doing anything.
	/// </summary>
	bool bChangeWpn = false;
	
	/// <summary>
	/// Axis states from the previous frame, compared with the current ones so that a held axis
	/// counts as a press only on the frame it becomes active.
	/// </summary>
	bool bOldAttack = false;
	bool bOldNanoAttack = false;
	
	/// <summary>
	/// Blink period in milliseconds for the overheat tint. Once the colour factor falls below 0.5,
	/// it is held at 0.5 for the first 250 ms of every 500 ms.
	/// </summary>
	int iOverHitLoop = 500;
	/// <summary>
	/// Original _Color of every weapon-model material, in the order ChangeWpn visits them. Update,
	/// ClearColor and CheckHit walk the renderers in the same order and index this list by
	/// position, so it has to be retaken whenever the model's renderers change.
	/// </summary>
	System.Collections.ArrayList ColorList = new System.Collections.ArrayList();
	
	/// <summary>
	/// Heat of the main and sub weapons in the same units as m_iOverheatMax. AttackTarget adds to
	/// the main value per shot, and EquipItems swaps or moves the values when weapons change slots.
	/// </summary>
	public float fMainWpnOverheat = 0.0f;
	public float fOldMainWpnOverheat = 0.0f;
	public float fSubWpnOverheat = 0.0f;
	
	
	/// <summary>
	/// Latch that keeps a held Switch axis from toggling the vehicle on every frame. It is set when
	/// the toggle fires and cleared once the axis drops to zero or below.
	/// </summary>
	private bool bVehicleAxisToggle = false;
	
	/// <summary>
	/// Model root set through SetModel. Its ActorSkinCombiner entry 3 is the object whose renderers
	/// get tinted, so it must be set before overheat tinting, ChangeWpn, ClearColor or CheckHit
	/// run.
	/// </summary>
	Transform pModel = null;
	
	/// <summary>
	/// Cleared at the start of each targeting pass and raised by UpdateTargetUI. The attack-press
	/// branch of Update reads them to decide whether to talk instead of attack.
	/// </summary>
	bool bNpcTalkEnable = false;
	bool bUserTalkEnable = false;
	/// <summary>
	/// Becomes false when the focused NPC is a Friend outside combat, when a trigger drops the NPC
	/// in combat, or, in the non-PvP path, when no NPC was accepted. False lets an attack press
	/// open talk instead.
	/// </summary>
	bool bCheckAttackTarget = true;
	
	/// <summary>
	/// Focus of the current frame: first taken from the view lists, then possibly replaced by the
	/// first accepted attack target in combat, or dropped by the friend and trigger rules.
	/// </summary>
	Transform npc = null;
	Transform user = null;
	
	/// <summary>
	/// Targets that the next attack packet carries. It is rebuilt each frame by Update or by
	/// UserSkillAttack and capped at CurAttrib.iTargetNumber.
	/// </summary>
	SearchList pcnpcTarget = new SearchList();

	/// <summary>
	/// Countdown that starts at 0.6 s when an attack packet with targets is sent. Update calls
	/// AttackDelayMotion once it passes below zero and then clears the flag.
	/// </summary>
	private bool bAttackDelay = false;
	private float fAttackHideTime;
	
	/// <summary>
	/// Scratch list shared by SearchNanoSkillTarget and NanoSkillUse; each clears it before use.
	/// </summary>
	SearchList targetList = new SearchList();
	
	public void SetEnableAttackPC(cnEvent myevent)
	{
		// The first event argument must be a boxed bool, since the cast throws for any other type.
		bEnableAttackPC = (bool)myevent[0];
	}
	
	void SetInputEnable(cnEvent myevent)
	{
		bInputEnable = (bool)myevent[0];
	}
	
	public void SetModel(Transform tr)
	{
		// Update, ChangeWpn, ClearColor and CheckHit read the ActorSkinCombiner from this
		// transform.
		pModel = tr;
	}
	
	// Use this for initialization
	void Awake () {
		// Sibling components are cached once here and used without null checks later.
		status = GetComponent(typeof(Status)) as Status;
		ownstatus = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		avstatus = GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		hcontainer = GetComponent(typeof(cnWarHeadContainer)) as cnWarHeadContainer;
		movecontroller = GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
		myname = GetComponent(typeof(PrintName)) as PrintName;
		// The monster-info panel is found anywhere in the scene; Update and UpdateTargetUI call
		// MobInfo on it every frame.
		mobinfo = FindObjectOfType(typeof(CnGuiMonster_info)) as CnGuiMonster_info;
		
		// Each manager object must exist by the time Awake runs, because its GetComponent result
		// is used directly.
		GameObject uc = GlobalManager.GetManager((int)cnEvent.ManagerType.User);
		pUserContainer = uc.GetComponent(typeof(UserContainer)) as UserContainer;
		
		GameObject pc = GlobalManager.GetManager((int)cnEvent.ManagerType.Npc);
		pNpcContainer = pc.GetComponent(typeof(NpcContainer)) as NpcContainer;
		
		GameObject Sc = GlobalManager.GetManager((int)cnEvent.ManagerType.Shiny);
		pShinyContainer = Sc.GetComponent(typeof(cnShinyContainer)) as cnShinyContainer;
	}
	
	/// <summary>
	/// Compares the item's target mode with the two weapon types of the avatar's class row. A null
	/// item, a class below 1, a missing table or a missing row all give false. AttackTarget calls
	/// it on every shot, so each shot also sends one table event.
	/// </summary>
	bool IsMatchJob(ItemElement pItem)
	{
		if (pItem == null)
			return false;
		
		// Class 0 or below is never looked up in the table.
		if(avstatus.iClass < 1)
			return false;

		// 클래스정보 읽기
		cnEvent clsEvent = new cnEvent((int)cnEvent.ManagerType.TableManager,(int)TableContainer.FuncType.GetTable);
		cnEvent.SendEvent(clsEvent, new object[] { TableContainer.TableObject.ClassTable});
		ClassTableScript pClassTable = (ClassTableScript)clsEvent[0];
		
		if (pClassTable == null)
			return false;

		// Rows are indexed directly by iClass, so iClass must be inside the array.
		ClassTypeElement pCharClass = pClassTable.m_pClassTypeData[avstatus.iClass];
		if(pCharClass != null)
		{
			if (pCharClass.m_iWpnType1 == pItem.m_iTargetMode)
				return true;
			if (pCharClass.m_iWpnType2 == pItem.m_iTargetMode)
				return true;
		}
		return false;
		
	}
	
	/// <summary>
	/// Rebuilds weapon state from equip slots 0 (main) and 7 (sub). It reads each weapon's table
	/// row, sets the cooldown maxima, then compares the new pair with the cached pair to handle no
	/// change, a swap or a new set, and finally moves the heat values as iWeaponSwitched says.
	/// </summary>
	public void EquipItems()
	{
		ItemElement pMainWpnItem = null;	// 주무기
		ItemElement pSubWpnItem = null;		// 부무기

		
		// 1.0 remains as the delay of an empty slot; the new-set branch backdates that slot's
		// cooldown by this much.
		float handmaindelay = 1.0f;
		float handsubdelay = 1.0f;
		
		// 무기 과열관련
		ClassWpnTypeElement pMainWpnOveheatTemp = null;
		// Rows stay null when overheat is off, and the branches below only copy them into the
		// fields when it is on.
		ClassWpnTypeElement pSubWpnOveheatTemp = null;
		
		// Cooldown 0 first takes the avatar's own delay, so with slot 0 empty the maximum stays at
		// CurAttrib.iDelayTime*0.1, for example 8 gives 0.8.
		GameCondition.SetCoolTimeMax(0, avstatus.CurAttrib.iDelayTime*0.1f);
		
		// A positive iEquipAttri entry is the test for a filled slot; iEquipSlot at the same index
		// holds the item id.
		if(avstatus.iEquipAttri[0] > 0)
		{
			pMainWpnItem = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.WeaponItemTable, 0, avstatus.iEquipSlot[0]);
			// The class-matched speed bonus only applies when the localized weapon option is
			// eUseJob.
			if(localized.weapon == eJobMatchedWeapon.eUseJob)
	        {
	            // 공격속도 개선 전직무기 
	            if (IsMatchJob(pMainWpnItem))
	            {
	                // With m_iDelayTime 10 and a class match this gives 10*0.1*0.75 = 0.75 instead
	                // of 1.0.
	                handmaindelay = pMainWpnItem.m_iDelayTime * 0.1f * MatchJobAdv;
	                Logger.Log("Main Weapon Delay time : " + handmaindelay);
	            }
	            else
	            {
	                handmaindelay = pMainWpnItem.m_iDelayTime * 0.1f;
	            }
	        }
	        else
	        {
	            handmaindelay = pMainWpnItem.m_iDelayTime * 0.1f;
	        }
			// This overwrites the avatar delay set above whenever a main weapon is equipped.
			GameCondition.SetCoolTimeMax(0, handmaindelay);
			
			Logger.Log("Main Weapon Delay time : " + GameCondition.GetCoolTimeMax(0) + "  SubWeapon Delay time :" + handmaindelay);
			
			if(localized.WpnOverheat == eWpnOverheat.eUse)
			{
				// The overheat row is keyed by the weapon's target mode, so weapons of one mode
				// share the same limits.
				pMainWpnOveheatTemp = (ClassWpnTypeElement)TableContainer.GetTableData((int)TableContainer.TableObject.ClassTable, (int)ClassTableScript.Type.ClassWpnTypeData, pMainWpnItem.m_iTargetMode);
				
				// Cooldown 17 gets the main weapon's overheat cool time, scaled by 0.1 like the
				// delays.
				GameCondition.SetCoolTimeMax(17, pMainWpnOveheatTemp.m_iCoolTime*0.1f);
				
			}
		}
		
		// Slot 7 goes through the same steps as slot 0 but writes cooldowns 1 and 18.
		if(avstatus.iEquipAttri[7] > 0)
		{
			pSubWpnItem = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.WeaponItemTable, 0, avstatus.iEquipSlot[7]);
			
			if(localized.weapon == eJobMatchedWeapon.eUseJob)
	        {
	            // 공격속도 개선 전직무기 
	            if (IsMatchJob(pSubWpnItem))
	            {
	                handsubdelay = pSubWpnItem.m_iDelayTime * 0.1f * MatchJobAdv;
	            }
	            else
	            {
	                handsubdelay = pSubWpnItem.m_iDelayTime * 0.1f * 1.0f;
	            }
	        }
	        else
	        {
	            handsubdelay = pSubWpnItem.m_iDelayTime * 0.1f;
	        }
			
			// Cooldown 1 is set even when the job option is off, the same as the main weapon.
			GameCondition.SetCoolTimeMax(1, handsubdelay);
			if(localized.WpnOverheat == eWpnOverheat.eUse)
			{
				pSubWpnOveheatTemp = (ClassWpnTypeElement)TableContainer.GetTableData((int)TableContainer.TableObject.ClassTable, (int)ClassTableScript.Type.ClassWpnTypeData, pSubWpnItem.m_iTargetMode);
				GameCondition.SetCoolTimeMax(18, pSubWpnOveheatTemp.m_iCoolTime*0.1f);
			}
		}
		
		// The comparison is by reference against the rows cached last time. Identical rows leave
		// the running cooldowns and overheat rows as they are.
		if(pMainWpn == pMainWpnItem && pSubWpn == pSubWpnItem)// 변화 없음.
		{
		}
		else if(pMainWpn == pSubWpnItem && pSubWpn == pMainWpnItem)
		{
			// The two items traded slots, so cooldowns 0 and 1 are swapped and each weapon keeps
			// its own remaining time.
			float fabc = GameCondition.GetCoolTime(0);
			GameCondition.SetCoolTime(0, GameCondition.GetCoolTime(1));
			GameCondition.SetCoolTime(1, fabc);
			pMainWpn = pMainWpnItem;
			pSubWpn = pSubWpnItem;
			if(localized.WpnOverheat == eWpnOverheat.eUse)
			{
				pMainWpnOverheat = pMainWpnOveheatTemp;
				pSubWpnOverheat = pSubWpnOveheatTemp;
			}
		}
		else
		{
			// A new pair backdates the start of cooldowns 0 and 1 by each weapon's full delay, the
			// same value set as their maximum above.
			pMainWpn = pMainWpnItem;
			pSubWpn = pSubWpnItem;
			GameCondition.SetCoolTime(0, Time.time-handmaindelay);
			GameCondition.SetCoolTime(1, Time.time-handsubdelay);
			if(localized.WpnOverheat == eWpnOverheat.eUse)
			{
				// The overheat rows are replaced here and in the swap branch above.
				pMainWpnOverheat = pMainWpnOveheatTemp;
				pSubWpnOverheat = pSubWpnOveheatTemp;
			}
		}
		

		// Both bullet effects of the main weapon are preloaded; MakeBullet may pick either one
		// depending on weapon battery.
		if(pMainWpn != null)
		{
			
			cnEvent build1 = new cnEvent((int)cnEvent.ManagerType.Bullet, (int)BulletContainer.FuncType.LoadBulletParticle);
			build1[0]=pMainWpn.m_iEffect1;
			cnEvent.SendEvent(build1);
			// The event object is reused, so its argument slot is cleared before the second effect
			// id is written.
			build1.Clear();
			build1[0]=pMainWpn.m_iEffect2;
			cnEvent.SendEvent(build1);
		}

		// The move request that WeaponChange sent ends here, which unblocks AttackTarget.
		bChangeWpn = false;
		if(localized.WpnOverheat == eWpnOverheat.eUse)
		{
			// Both slots were filled, so the two heat values trade places with their weapons.
			if(iWeaponSwitched == 1)
			{
				float fOldTemp = fMainWpnOverheat;
				fMainWpnOverheat = fSubWpnOverheat;
				fSubWpnOverheat = fOldTemp;
				iWeaponSwitched = 0;
			}
			else if(iWeaponSwitched == 2)
			{
				// The weapon moved from slot 0 to 7: it keeps its heat and the empty main slot
				// starts at 0.
				fSubWpnOverheat = fMainWpnOverheat;
				fMainWpnOverheat = 0.0f;
				iWeaponSwitched = 0;
			}
			else if(iWeaponSwitched == 3)
			{
				// The weapon moved from slot 7 to 0: its heat moves to main and the sub slot
				// starts at 0.
				fMainWpnOverheat = fSubWpnOverheat;
				fSubWpnOverheat = 0.0f;
				iWeaponSwitched = 0;
			}
			
		}

	}
	
	/// <summary>
	/// Clears all five lists and refills them around this transform. bFlag is the combat flag:
	/// players are only searched outside combat or when PvP attacking is on. NPCs are always
	/// searched unless riding a broomstick, and pickups only while HP is above 0.
	/// </summary>
	void GetConeList(bool bFlag)
	{
		// Clearing before the early returns guarantees that no entries from an earlier frame
		// survive a skipped search.
		SearchViewNpcList.Clear();
		SearchAttackNpcList.Clear();
		SearchViewUserList.Clear();
		SearchAttackUserList.Clear();
		SearchShinyList.Clear();
		
		// On a broomstick every list stays empty, so no focus or target can be found.
		if (movecontroller.MoveTYPE == cnAvatarStatus.MoveType.BroomStick)
			return;
		
		if (!bFlag || bEnableAttackPC)
			pUserContainer.GetConeList(SearchViewUserList, SearchAttackUserList, transform);
		pNpcContainer.GetConeList(SearchViewNpcList, SearchAttackNpcList, transform);	// Server system changed.
		
		// A dead avatar still gets NPC and player lists for the panel but no pickups.
		if (status.iCurHP <= 0)
			return;
		
		// Pickups of any team within 2.0 units are listed; CheckShiny then applies its own radius
		// test.
		pShinyContainer.GetNearListAnyTeam(SearchShinyList, transform.position, 2.0f);
	}
	
	/// <summary>
	/// For each listed pickup within twice the container's pickup radius, it plays the row's pickup
	/// effect (or effect 397 when the row gives none) and a sound, sends a pickup request with the
	/// pickup id, and deletes the pickup from the container straight away.
	/// </summary>
	void CheckShiny()
	{
		if (status.iCurHP <= 0) {
			return;
		}
		
		// Deleting inside the loop does not change this loop, which runs over SearchShinyList
		// filled earlier in the frame.
		for (int i = 0; i < SearchShinyList.iCount; i++) {
			Transform target = SearchShinyList.SearchedList[i];
			// With fShinyRadius 0.8 the pickup must be within 1.6 units; anything farther stays
			// for a later frame.
			if ((target.position - transform.position).magnitude <= pShinyContainer.fShinyRadius*2.0f) {
                sP_CL2FE_REQ_SHINY_PICKUP pak;
				pak = new sP_CL2FE_REQ_SHINY_PICKUP();
				cnShinyController cntrlr = (cnShinyController)target.GetComponent(typeof(cnShinyController));
				pak.iShinyID = cntrlr.iD;
                
				cnFirstUseSysManager.CheckCondition(25);
				
				// A table effect id of 0 or below falls back to effect 397.
				if(cntrlr.pTableData.m_iGetEffect > 0)
					pShinyContainer.ShinyEffect(cntrlr.pTableData.m_iGetEffect, target.position, target.rotation) ;
				else
					pShinyContainer.ShinyEffect(397, target.position, target.rotation);
				
				SoundUtil.Playsound("Egg_Pickup");
                cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_SHINY_PICKUP)), (int)csDefines.P_CL2FE_REQ_SHINY_PICKUP, pak);
				// The local copy is removed right after the request, without waiting for a reply.
				pShinyContainer.Delete(pak.iShinyID);
			}
		}
	}
	
	/// <summary>
	/// Builds the attack target list the way Update does in PvP mode and passes it to
	/// AttackTargetUserSkill. The first accepted NPC or player replaces npc or user, and the list
	/// is sent even when it is empty, in which case a single bullet flies forward.
	/// </summary>
	public void UserSkillAttack(int n){
			
		int cnt = 0;
		bool bForce = true;
		
		// The shared target list is reset, so any list Update left this frame is replaced.
		pcnpcTarget.Clear();
				
		// Passing true means players are searched only when PvP attacking is on.
		GetConeList(true);
		
		// bCheckAttackTarget is the value the last Update left; false there means no targets are
		// collected and an empty list is sent.
		if(bCheckAttackTarget && !cntutorialscript.IsLock(cntutorialscript.eLock.Attack))
		{
			Logger.Log("target attackable@");
			// NPC and player attack lists are merged and sorted with SearchList.Sort before the
			// cap is applied, so the cap keeps the first entries in that order.
			SearchList AttackTarget = new SearchList();
			
			for (int i = 0; i < SearchAttackNpcList.iCount; i++)
			{
				Transform transnpc = SearchAttackNpcList.SearchedList[i];
				AttackTarget.Add(transnpc);
			}
			for (int i = 0; i < SearchAttackUserList.iCount; i++)
			{
				Transform transnpc = SearchAttackUserList.SearchedList[i];
				AttackTarget.Add(transnpc);
			}
			AttackTarget.Sort();

			for (int i = 0; i < AttackTarget.iCount; i++)
			{
				Transform transnpc = AttackTarget.SearchedList[i];
				// An NpcMoveController marks the entry as an NPC; an entry without one is handled
				// as a player.
				NpcMoveController cntrlr = (NpcMoveController) transnpc.GetComponent(typeof(NpcMoveController));
				if(cntrlr){
					//1.2.16 대화중 추가하지 않도록
					if(cntrlr.pTable.m_iTeam !=1)
					{
						// NPCs whose table team is 1 are skipped and do not count toward the cap.
						pcnpcTarget.Add(transnpc);
						PrintName pname = (PrintName)transnpc.GetComponent(typeof(PrintName));
						
						// The first accepted target gets the attack icon and later ones
						// attack_other. Instant-kill and grenade weapons clear the icon, because
						// those attacks fire toward the facing direction rather than at listed
						// targets.
						if(cnt == 0 )
						{
							if(bForce == true)
								npc = transnpc;
							
							if(pMainWpn != null)
							{
								if(pMainWpn.m_iTargetMode == (int)eFIREMODE.INSTANTKILLSHOOT || 
									pMainWpn.m_iTargetMode == (int)eFIREMODE.GRENADETHROW)
									pname.SetCombatIcon((int)PrintName.CombatIconType.clear);
								else
									pname.SetCombatIcon((int)PrintName.CombatIconType.attack);
							}
							else
								pname.SetCombatIcon((int)PrintName.CombatIconType.attack);
							
						}
						else
						{
							if(pMainWpn != null)
							{
								if(pMainWpn.m_iTargetMode == (int)eFIREMODE.INSTANTKILLSHOOT || 
									pMainWpn.m_iTargetMode == (int)eFIREMODE.GRENADETHROW)
									pname.SetCombatIcon((int)PrintName.CombatIconType.clear);
								else
									pname.SetCombatIcon((int)PrintName.CombatIconType.attack_other);
								
							}
							else
								pname.SetCombatIcon((int)PrintName.CombatIconType.attack_other);
						}
						// Only accepted entries are counted, which drives both the icon choice and
						// the cap.
						cnt++;
					}
					
				}
				else{
					// Players are never filtered by team here; every listed player is accepted.
					pcnpcTarget.Add(transnpc);
					PrintName pname = (PrintName)transnpc.GetComponent(typeof(PrintName));
					if(cnt == 0 )
					{
						if(bForce == true)
							user = transnpc;
						
						if(pMainWpn != null)
						{
							if(pMainWpn.m_iTargetMode == (int)eFIREMODE.INSTANTKILLSHOOT || 
								pMainWpn.m_iTargetMode == (int)eFIREMODE.GRENADETHROW)
								pname.SetCombatIcon((int)PrintName.CombatIconType.clear);
							else
								pname.SetCombatIcon((int)PrintName.CombatIconType.attack);
						}
						else
							pname.SetCombatIcon((int)PrintName.CombatIconType.attack);
						
					}
					else
					{
						if(pMainWpn != null)
						{
							if(pMainWpn.m_iTargetMode == (int)eFIREMODE.INSTANTKILLSHOOT || 
								pMainWpn.m_iTargetMode == (int)eFIREMODE.GRENADETHROW)
								pname.SetCombatIcon((int)PrintName.CombatIconType.clear);
							else
								pname.SetCombatIcon((int)PrintName.CombatIconType.attack_other);
							
						}
						else
							pname.SetCombatIcon((int)PrintName.CombatIconType.attack_other);
					}
					cnt++;
				}
				
				// The cap is checked after an entry is accepted. With iTargetNumber 3 and a sorted
				// list [team-1 NPC, A, B, C, D], the result is A, B, C. A cap of 0 or less still
				// lets one target through.
				if (cnt >= avstatus.CurAttrib.iTargetNumber)
				{
					break;
				}
			}
		}
		
		// Sent even when empty; the sender then fires one untargeted bullet.
		AttackTargetUserSkill(pcnpcTarget);
	}
		
	// Update is called once per frame
	void Update () {
		
		// Nothing runs, not even the overheat tint, until the frame manager says play is ready.
		if(!GameFrame.IsReadyForPlay()) return;
		
		// The overheat tint is refreshed only while the main weapon has an overheat row and heat
		// above 0.
		if(localized.WpnOverheat == eWpnOverheat.eUse)
		{
			// Without a main overheat row there is nothing to measure the heat against, so the
			// tint is left as it is.
			if(pMainWpnOverheat != null)
			{
				if (fMainWpnOverheat > 0.0f )
				{
					fOldMainWpnOverheat = fMainWpnOverheat;
					// The factor is the share of heat still left. With max 100: heat 30 gives 0.7,
					// heat 70 gives 0.3, and heat 120 gives -0.2, which is clamped to 0 below.
					float facolerc = (float)(pMainWpnOverheat.m_iOverheatMax - fMainWpnOverheat) / (float)pMainWpnOverheat.m_iOverheatMax;
					
					// Below half the headroom the colour blinks: for the first 250 ms of each 500
					// ms the factor is lifted to 0.5.
					if(facolerc < 0.5f)
					{
						int tp = (int)(Time.time*1000f);
						if((tp%iOverHitLoop)<(iOverHitLoop/2) )
							facolerc = 0.5f;
					}
					
					// The clamp comes after the blink, so an overheated weapon alternates between
					// factors 0.5 and 0.
					if(facolerc < 0.0f)
						facolerc = 0.0f;
					
					int ibcode = 0;
					// pModel must have an ActorSkinCombiner, because its result is dereferenced
					// here.
					ActorSkinCombiner pmodel = (ActorSkinCombiner)pModel.GetComponent(typeof(ActorSkinCombiner));
					// Tinting needs both the weapon object and a colour snapshot; without the
					// snapshot the else branch takes one, and tinting starts on the next frame.
					if(pmodel.Objcontain[3] != null && ColorList.Count > 0)
					{
						Component[] comp = pmodel.Objcontain[3].GetComponentsInChildren(typeof(Renderer));
						
						foreach(Renderer _renderer in comp)
						{
							if (_renderer.material.HasProperty("_Color")) {
								// ibcode walks ColorList in the exact order ChangeWpn filled it,
								// the instance material first and then each shared material. A
								// different renderer set from the snapshot would misalign the
								// index.
								Color nomalcolor = (Color)ColorList[ibcode++];
								
								Color hitcolor = nomalcolor;
								
								// Green and blue fade with the factor while red rises by r*(1-f),
								// capped at 1. For r 0.6, g 0.8 and f 0.3 this gives r 1.0 and g
								// 0.24.
								hitcolor.g = nomalcolor.g*facolerc;
								hitcolor.b = nomalcolor.b*facolerc;
								hitcolor.r = Mathf.Min(nomalcolor.r+nomalcolor.r*(1-facolerc), 1.0f);
									
								_renderer.material.SetColor("_Color", hitcolor);
							}
							// Shared materials are written directly, so the tint reaches every
							// object that uses those material assets.
							Material[] sharedMaterials = _renderer.sharedMaterials;
							foreach(Material _material in sharedMaterials) {
								if (_material.HasProperty("_Color")) {
									Color nomalcolor = (Color)ColorList[ibcode++];
									
									Color hitcolor = nomalcolor;
										
									hitcolor.g = nomalcolor.g*facolerc;
									hitcolor.b = nomalcolor.b*facolerc;
									hitcolor.r = Mathf.Min(nomalcolor.r+nomalcolor.r*(1-facolerc), 1.0f);
										
									_material.SetColor("_Color", hitcolor);
								}
							}
						}
					}
					else if(pmodel.Objcontain[3] != null)
					{
						// The first overheated frame only snapshots the original colours.
						ChangeWpn();
					}
				}
			}
		}
		
		// This countdown runs before the move-type returns below, so the delay motion can still
		// fire while a skill or other move is in progress.
		if(bAttackDelay)
		{
			// The timer is 0.6 at the start, so AttackDelayMotion runs about 0.6 s after the
			// targeted shot.
			fAttackHideTime -= Time.deltaTime;
			if(fAttackHideTime < 0f)
			{
				AttackDelayMotion();
				bAttackDelay = false;
			}
		}
		
		//skill movetype-> attack return
		if(movecontroller.MoveTYPE == cnAvatarStatus.MoveType.Skill)
			return;
								
		// Any move type other than None, for example riding or a broomstick, clears this avatar's
		// icon and the panel, and skips targeting and input.
		if(movecontroller.MoveTYPE != cnAvatarStatus.MoveType.None)
		{
			// The avatar's own icon is cleared here because the targeting below, which would set
			// it, is skipped.
			myname.SetCombatIcon((int)PrintName.CombatIconType.clear);
			mobinfo.MobInfo(null);
			return;
		}
		
		// Everything that follows is rebuilt from scratch each frame, which is why the focus and
		// flags are reset before the search.
		pcnpcTarget.Clear();
		
		// The combat flag decides whether players are searched and whether the first attack target
		// takes over the focus.
		bool bCombat = GameCondition.IsEventCondition(eCondition.eC_Combat);
		GetConeList(bCombat);
		npc = null;
		user = null;
		
		bNpcTalkEnable = false;
		bUserTalkEnable = false;
		bCheckAttackTarget = true;

		// Only the first trigger the move controller holds is considered.
		EpTrigger trig = null;
		if(movecontroller.triggers.Count > 0)
			trig= (EpTrigger)movecontroller.triggers[0];
		
		// The avatar's own icon is reset each frame; the trigger block may set it to target_execpt
		// again.
		myname.SetCombatIcon((int)PrintName.CombatIconType.clear);
		
		// The first entry of each view list becomes the starting focus.
		if(SearchViewNpcList.iCount > 0)
			npc = SearchViewNpcList.SearchedList[0];
		
		if(SearchViewUserList.iCount > 0)
			user = SearchViewUserList.SearchedList[0];
		
		// cnt counts accepted attack targets for the icon choice and the cap.
		int cnt = 0;
		if (bEnableAttackPC)	// PvP 플레이어 시스템 적용.
		{
			// A player alone needs no friend check here; UpdateTargetUI decides what happens to
			// it.
			if(npc == null && user != null )
			{
			}
			else if(npc != null && user == null )
			{
				// A Friend-team NPC is never attacked. In combat it loses the focus; outside
				// combat it keeps the focus but stops being an attack target, which allows
				// talking.
				NpcMoveController cntrlr = (NpcMoveController) npc.GetComponent(typeof(NpcMoveController));
				if(cntrlr.pTable.m_iTeam == (int)eRelationType.Friend){
					if(bCombat == true)
						npc = null;
					else
						bCheckAttackTarget = false;
				}
			}
			else if(npc != null && user != null )
			{
				// When both are present, the friend rule only applies if the NPC is no farther
				// away than the player.
				if(((Status)npc.GetComponent(typeof(Status))).fDistance <= ((Status)user.GetComponent(typeof(Status))).fDistance)
				{
					NpcMoveController cntrlr = (NpcMoveController) npc.GetComponent(typeof(NpcMoveController));
					if(cntrlr.pTable.m_iTeam == (int)eRelationType.Friend){
						if(bCombat == true)
							npc = null;
						else
							bCheckAttackTarget = false;
					}
				}
			}
			
			// A tutorial lock on attacking, or a friendly focus outside combat, leaves the attack
			// list empty.
			if(bCheckAttackTarget && !cntutorialscript.IsLock(cntutorialscript.eLock.Attack))
			{
				// The same merged and sorted build as in UserSkillAttack, except that the combat
				// flag decides whether the first target replaces the focus.
				SearchList AttackTarget = new SearchList();
				
				for (int i = 0; i < SearchAttackNpcList.iCount; i++)
				{
					Transform transnpc = SearchAttackNpcList.SearchedList[i];
					AttackTarget.Add(transnpc);
				}
				for (int i = 0; i < SearchAttackUserList.iCount; i++)
				{
					Transform transnpc = SearchAttackUserList.SearchedList[i];
					AttackTarget.Add(transnpc);
				}
				AttackTarget.Sort();
				
				for (int i = 0; i < AttackTarget.iCount; i++)
				{
					Transform transnpc = AttackTarget.SearchedList[i];
					// An entry without an NpcMoveController is a player; it is always accepted and
					// is never checked against team 1.
					NpcMoveController cntrlr = (NpcMoveController) transnpc.GetComponent(typeof(NpcMoveController));
					if(cntrlr){
						//1.2.16 대화중 추가하지 않도록
						if(cntrlr.pTable.m_iTeam !=1) {
							pcnpcTarget.Add(transnpc);
							PrintName pname = (PrintName)transnpc.GetComponent(typeof(PrintName));
							
							if(cnt == 0 ) {
								// In combat the first accepted target replaces the view focus;
								// outside combat the view focus stays, so the panel can differ
								// from the attack target.
								if(bCombat == true)
									npc = transnpc;
								
								if(pMainWpn != null) {
									if(pMainWpn.m_iTargetMode == (int)eFIREMODE.INSTANTKILLSHOOT || 
										pMainWpn.m_iTargetMode == (int)eFIREMODE.GRENADETHROW)
										pname.SetCombatIcon((int)PrintName.CombatIconType.clear);
									else
										pname.SetCombatIcon((int)PrintName.CombatIconType.attack);
								}
								else
									pname.SetCombatIcon((int)PrintName.CombatIconType.attack);
								
							}
							else {
								if(pMainWpn != null) {
									if(pMainWpn.m_iTargetMode == (int)eFIREMODE.INSTANTKILLSHOOT || 
										pMainWpn.m_iTargetMode == (int)eFIREMODE.GRENADETHROW)
										pname.SetCombatIcon((int)PrintName.CombatIconType.clear);
									else
										pname.SetCombatIcon((int)PrintName.CombatIconType.attack_other);
									
								}
								else
									pname.SetCombatIcon((int)PrintName.CombatIconType.attack_other);
							}
							cnt++;
						}
						
					}
					else{
						// A player accepted first becomes user in combat, while npc keeps its
						// earlier value.
						pcnpcTarget.Add(transnpc);
						PrintName pname = (PrintName)transnpc.GetComponent(typeof(PrintName));
						
						if(cnt == 0 ) {
							if(bCombat == true)
								user = transnpc;
							
							if(pMainWpn != null) {
								if(pMainWpn.m_iTargetMode == (int)eFIREMODE.INSTANTKILLSHOOT || 
									pMainWpn.m_iTargetMode == (int)eFIREMODE.GRENADETHROW)
									pname.SetCombatIcon((int)PrintName.CombatIconType.clear);
								else
									pname.SetCombatIcon((int)PrintName.CombatIconType.attack);
							}
							else
								pname.SetCombatIcon((int)PrintName.CombatIconType.attack);
							
						}
						else {
							if(pMainWpn != null) {
								if(pMainWpn.m_iTargetMode == (int)eFIREMODE.INSTANTKILLSHOOT || 
									pMainWpn.m_iTargetMode == (int)eFIREMODE.GRENADETHROW)
									pname.SetCombatIcon((int)PrintName.CombatIconType.clear);
								else
									pname.SetCombatIcon((int)PrintName.CombatIconType.attack_other);
								
							}
							else
								pname.SetCombatIcon((int)PrintName.CombatIconType.attack_other);
						}
						cnt++;
					}
					
					// Same cap as UserSkillAttack; at least one target is accepted even when the
					// cap is 0 or less.
					if (cnt >= avstatus.CurAttrib.iTargetNumber)
					{
						break;
					}
						
				}
			}
		}
		else {
			// NPC
			if(npc != null)
			{
				// Without PvP only NPCs matter: a Friend-team focus is dropped in combat or marked
				// as not attackable outside it.
				NpcMoveController cntrlr = (NpcMoveController) npc.GetComponent(typeof(NpcMoveController));
				if(cntrlr.pTable.m_iTeam == (int)eRelationType.Friend){
					if(bCombat == true)
						npc = null;
					else
						bCheckAttackTarget = false;
				}
			}
			
			// Only the NPC attack list is used on this path, in the order GetConeList left it,
			// without sorting.
			if(bCheckAttackTarget && !cntutorialscript.IsLock(cntutorialscript.eLock.Attack))
			{
				// Each entry is assumed to have an NpcMoveController, because its table is read
				// without a check.
				for (int i = 0; i < SearchAttackNpcList.iCount; i++)
				{
					Transform transnpc = SearchAttackNpcList.SearchedList[i];
					NpcMoveController cntrlr = (NpcMoveController) transnpc.GetComponent(typeof(NpcMoveController));
					
					//1.2.16 대화중 추가하지 않도록
					if(cntrlr.pTable.m_iTeam !=1)
					{
						// NPCs of team 1 are skipped here as well.
						pcnpcTarget.Add(transnpc);
						PrintName pname = (PrintName)transnpc.GetComponent(typeof(PrintName));
						
						if(cnt == 0 )
						{
							// In combat the first accepted NPC becomes the focus, even if the view
							// list put a different NPC first.
							if(bCombat == true)
								npc = transnpc;
							
							if(pMainWpn != null)
							{
								if(pMainWpn.m_iTargetMode == (int)eFIREMODE.INSTANTKILLSHOOT || 
									pMainWpn.m_iTargetMode == (int)eFIREMODE.GRENADETHROW)
									pname.SetCombatIcon((int)PrintName.CombatIconType.clear);
								else
									pname.SetCombatIcon((int)PrintName.CombatIconType.attack);
							}
							else
								pname.SetCombatIcon((int)PrintName.CombatIconType.attack);
							
						}
						else
						{
							if(pMainWpn != null)
							{
								if(pMainWpn.m_iTargetMode == (int)eFIREMODE.INSTANTKILLSHOOT || 
									pMainWpn.m_iTargetMode == (int)eFIREMODE.GRENADETHROW)
									pname.SetCombatIcon((int)PrintName.CombatIconType.clear);
								else
									pname.SetCombatIcon((int)PrintName.CombatIconType.attack_other);
								
							}
							else
								pname.SetCombatIcon((int)PrintName.CombatIconType.attack_other);
						}
						cnt++;
						// The cap check sits inside the accept block, so only accepted NPCs count
						// toward it.
						if (cnt >= avstatus.CurAttrib.iTargetNumber)
						{
							break;
						}
					}
					
					
				}
			}
			
			// If no NPC was accepted, for example all were team 1, the attack flag is cleared so
			// that an attack press may talk instead.
			if(cnt == 0)
				bCheckAttackTarget = false;
			
		}
		
		// A nearby trigger competes with the focus. Whatever lies outside its radius is dropped,
		// and if nothing is left the trigger stays and the next attack press uses it.
		if( trig)
		{
			if(bCombat == true)
			{
				// In combat only the NPC is checked, with a strict greater-than, and dropping it
				// also clears the attack flag.
				if(npc && ((Status)npc.GetComponent(typeof(Status))).fDistance > trig.radius)
				{
					npc = null;
					bCheckAttackTarget = false;
				}
			}
			else
			{
				// Outside combat an NPC at or beyond the radius is dropped, and a player at or
				// beyond radius minus 2. With radius 5, a player at 3.0 is dropped and one at 2.9
				// stays.
				if(npc && ((Status)npc.GetComponent(typeof(Status))).fDistance >= trig.radius)
					npc = null;
				
				if(user && ((Status)user.GetComponent(typeof(Status))).fDistance >= trig.radius-2)
					user = null;
			}
			
			
			// A remaining focus wins: clearing the local trig sends the attack press down the
			// normal attack or talk branches.
			if(npc != null || user != null)
			{
				trig=null;
			}
			else
			{
				// No focus is left, so the avatar shows target_execpt and the trigger branch below
				// will run.
				myname.SetCombatIcon((int)PrintName.CombatIconType.target_execpt);
			}
		}

		//▶유저스킬 타켓 찾기
		if(localized.skilltarget == eSkillTarget.eView)
			SearchNanoSkillTarget();

		// This must run before input handling, because it raises the talk flags that the
		// attack-press branch reads.
		UpdateTargetUI(user,npc, bCheckAttackTarget);
		// Pickups are collected even while input is disabled or a popup is open, because those
		// returns come after this call.
		CheckShiny();
		
		// The returns below skip updating bOldAttack and bOldNanoAttack, so a press that began
		// while input was blocked counts as new once handling resumes.
		if (!bInputEnable)
			return;
		
		if(cnSystemMessageManager.IsSysPopUp() == true)
			return;
		
		// A stunned or sleeping avatar keeps its targeting but takes no actions.
		if(status.iTimeBuffCondition == (int)eBuffCondition.Stun || status.iTimeBuffCondition == (int)eBuffCondition.Sleep)
			return;
		
		bool bImsi = false;
		bool bImsiNano = false;
		
		// On the Windows web player the right horizontal axis counts as attacking when negative;
		// on every other platform it counts when positive.
		if(Application.platform == RuntimePlatform.WindowsWebPlayer) {
			float fAxis = ConfigurableInput.GetAxisOnly(ConfigurableInput.Axis.LR_Right);
			float fAxis2 = ConfigurableInput.GetAxisOnly(ConfigurableInput.Axis.UD_Right);
			bImsi = fAxis < 0.0f ? true : false;
			bImsiNano = fAxis2 > 0.0f ? true : false;
		}
		else {
			float fAxis = ConfigurableInput.GetAxisOnly(ConfigurableInput.Axis.LR_Right);
			float fAxis2 = ConfigurableInput.GetAxisOnly(ConfigurableInput.Axis.UD_Right);
			bImsi = fAxis > 0.0f ? true : false;
			bImsiNano = fAxis2 > 0.0f ? true : false;
		}
		
		// The animation component is taken from the player transform that UserContainer reports,
		// not from this object.
		Transform avatar = UserContainer.GetPlayer();
		cnAvatarAnimation pmoveanim = (cnAvatarAnimation)(avatar.GetComponent(typeof(cnAvatarAnimation)));
		
		// A press is the frame the axis becomes active or the attack key goes down; holding counts
		// only for the continuous-fire branch.
		bool bAttackPressed = (bImsi && bImsi != bOldAttack) || ConfigurableInput.GetKeyDown(ConfigurableInput.Key.ATTACK);
		
		// A trigger in reach takes the press. While riding, the press only requests dismounting;
		// otherwise the trigger is used.
		if (bAttackPressed && !cntutorialscript.IsLock(cntutorialscript.eLock.Attack) && trig)
		{
			if(pmoveanim.iVehicle > 0)
			{
				sP_CL2FE_REQ_PC_VEHICLE_OFF Packetdata = new sP_CL2FE_REQ_PC_VEHICLE_OFF();
				cnEvent.SendPacket(Marshal.SizeOf(Packetdata),  (int)csDefines.P_CL2FE_REQ_PC_VEHICLE_OFF, Packetdata);	
				
				cnFirstUseSysManager.CheckCondition(70);
			}
			else
				trig.Use(gameObject);
		}
		else if (bAttackPressed && !cntutorialscript.IsLock(cntutorialscript.eLock.Attack) && !bCombat && (npc != null || user != null))
		{
			// Outside combat, a press with a focus either dismounts or talks. It never attacks in
			// this branch; an NPC that can be attacked falls through to nothing on that frame.
			if(pmoveanim.iVehicle > 0)
			{
				sP_CL2FE_REQ_PC_VEHICLE_OFF Packetdata = new sP_CL2FE_REQ_PC_VEHICLE_OFF();
				cnEvent.SendPacket(Marshal.SizeOf(Packetdata),  (int)csDefines.P_CL2FE_REQ_PC_VEHICLE_OFF, Packetdata);	
			
				cnFirstUseSysManager.CheckCondition(70);
			}
			else if (npc && bCheckAttackTarget == false && bNpcTalkEnable == true )
			{
				// Talking needs a focused NPC that is not an attack target and that UpdateTargetUI
				// marked as talkable.
				TalkNpc(npc);
			}
			else if (user && bEnableAttackPC == false && bUserTalkEnable == true )	// PvP - Player 허용일 경우 사용 안하고 타겟만 설정.
			{
				// Players are only talked to when PvP attacking is off.
				TalkUser(user);
			}
		}
		else if ((bImsi || ConfigurableInput.GetKey(ConfigurableInput.Key.ATTACK)) && !cntutorialscript.IsLock(cntutorialscript.eLock.Attack) && trig == null)
		{//대상은 먼저 하나만

			// Firing is allowed while overheat is off, the row is missing, or heat is below the
			// maximum. With max 100, heat 99.5 still fires and climbs past 100, and the next shot
			// is refused while heat stays at or above it.
			if(localized.WpnOverheat == eWpnOverheat.eNone || pMainWpnOverheat == null || fMainWpnOverheat < pMainWpnOverheat.m_iOverheatMax)
			{
				// In combat the dismount request goes out and the attack still proceeds in the
				// same frame.
				if(pmoveanim.iVehicle > 0)
				{
					sP_CL2FE_REQ_PC_VEHICLE_OFF Packetdata = new sP_CL2FE_REQ_PC_VEHICLE_OFF();
					cnEvent.SendPacket(Marshal.SizeOf(Packetdata),  (int)csDefines.P_CL2FE_REQ_PC_VEHICLE_OFF, Packetdata);	
					
					cnFirstUseSysManager.CheckCondition(70);
				}
				
				// In combat every accepted target is attacked at once, with no talk checks.
				if(bCombat)
				{
					AttackTarget(pcnpcTarget);
				}
				else
				{
					// Outside combat, a riding avatar only dismounts and does not attack this
					// frame.
					if(pmoveanim.iVehicle > 0)
					{
						sP_CL2FE_REQ_PC_VEHICLE_OFF Packetdata = new sP_CL2FE_REQ_PC_VEHICLE_OFF();
						cnEvent.SendPacket(Marshal.SizeOf(Packetdata),  (int)csDefines.P_CL2FE_REQ_PC_VEHICLE_OFF, Packetdata);	
					
						cnFirstUseSysManager.CheckCondition(70);
					}
					else if (npc == null && user == null)
					{
						// With no focus the avatar still attacks; an empty list makes AttackTarget
						// fire one bullet forward.
						AttackTarget(pcnpcTarget);
					}
					else if (npc)
					{
						// A focused NPC is attacked when it is an attack target or is not
						// talkable, so holding the button does not attack a talkable friend.
						if (bCheckAttackTarget || bNpcTalkEnable == false)
							AttackTarget(pcnpcTarget);
					}
					else if (user)	// PvP - Player 허용일 경우 사용 안하고 타겟만 설정.
					{
						// A focused player is attacked under PvP, or when the player is not marked
						// as talkable.
						if (bEnableAttackPC || bUserTalkEnable == false)
							AttackTarget(pcnpcTarget);
					}
				}
			}
		}
		else if(ConfigurableInput.GetKeyDown(ConfigurableInput.Key.WEAPONMODE) && !cntutorialscript.IsLock(cntutorialscript.eLock.WpnChange))
		{
			// Weapon swap, vehicle and attack share one if-else chain, so only one of them can
			// fire in a frame.
			WeaponChange();
		}
		else if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.VEHICLE) || (ConfigurableInput.GetAxisOnly(ConfigurableInput.Axis.Switch) > 0 && !bVehicleAxisToggle))
		{
			// Only the axis sets the latch; the keyboard key toggles on every key-down.
			if (ConfigurableInput.GetAxisOnly(ConfigurableInput.Axis.Switch) > 0) 
				bVehicleAxisToggle = true;
			
			VehicleToggle();
		}
		
		if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.ABIL1))	// 나노 특훈
		{
			// Nano charge and nano skill are outside the chain and can run in the same frame as an
			// attack.
			NanoCharge();
		}
		
		// Like attack, the nano axis counts only on the frame it becomes active.
		if ((bImsiNano && bImsiNano != bOldNanoAttack) || ConfigurableInput.GetKeyDown(ConfigurableInput.Key.IMenu))
		{
			// A tutorial lock on nano power swallows the press without any feedback.
			if (!cntutorialscript.IsLock(cntutorialscript.eLock.NanoPower))
				NanoSkillUse();

		}
		
		// Releasing the Switch axis re-arms the axis toggle.
		if (bVehicleAxisToggle && ConfigurableInput.GetAxisOnly(ConfigurableInput.Axis.Switch) <= 0)
		{
			bVehicleAxisToggle = false;
		}
		// Stored last so the next frame can detect a new press.
		bOldAttack = bImsi;
		bOldNanoAttack = bImsiNano;
		
	}
	
	/// <summary>
	/// Picks what the monster panel shows and which talk icon to raise, and sets bUserTalkEnable or
	/// bNpcTalkEnable for Update's input branches. The parameters hide the fields of the same
	/// names.
	/// </summary>
	void UpdateTargetUI(Transform user,Transform npc, bool bCheckAttackTarget)
	{
		// No focus clears the panel.
		if(npc == null && user == null)
		{
			mobinfo.MobInfo(null);
		}
		else if(npc != null && user != null)
		{
			// PvP - Player 허용일 경우 NPC와 Player와 비교할때 패널티 없이 거리 비교.
			if (bEnableAttackPC)
				Npc_Penalty = 0.0f;
			else
				Npc_Penalty = 4.0f;	// 대략 UI가 Target에서 보일 때까지 남은 키크기 만큼 입니다.
			
			// With the penalty 4, an NPC at 9 and a player at 6 compare as 5 > 6, which is false,
			// so the NPC side wins; an NPC at 11 gives 7 > 6, so the player is shown.
			if(((Status)npc.GetComponent(typeof(Status))).fDistance - Npc_Penalty > ((Status)user.GetComponent(typeof(Status))).fDistance)
			{
				// Under PvP both inner branches show the player, and no talk icon or talk flag is
				// set.
				if (bEnableAttackPC)
				{
					if (bCheckAttackTarget)
						mobinfo.MobInfo(user);
					else
						mobinfo.MobInfo(user);
				}
				else
				{
					// Without PvP the nearer player is shown with the talk icon and becomes
					// talkable.
					mobinfo.MobInfo(user);
					PrintName pname = (PrintName)user.GetComponent(typeof(PrintName));
					pname.SetCombatIcon((int)PrintName.CombatIconType.talk);
					bUserTalkEnable = true;
				}
			}
			else
			{
				// An NPC that is not an attack target is shown and made talkable only within its
				// sight range (server units converted to client units, or 6 during the tutorial)
				// and only while attacking is not locked; otherwise the panel is cleared.
				if (bCheckAttackTarget == false)
				{
					Status _stat = (Status)npc.GetComponent(typeof(Status));
					NpcMoveController _ctrl = (NpcMoveController) npc.GetComponent(typeof(NpcMoveController));
					float _distance = CoordUtil.Distance_SToC(_ctrl.pTable.m_iSightRange);
					if(cntutorialscript.bTutorial)
						_distance = 6.0f;
					
					if(_stat.fDistance < _distance && !cntutorialscript.IsLock(cntutorialscript.eLock.Attack)){
						mobinfo.MobInfo(npc);
					
						PrintName pname = (PrintName)npc.GetComponent(typeof(PrintName));
						pname.SetCombatIcon((int)PrintName.CombatIconType.npc_talk);
						bNpcTalkEnable = true;
					}
					else
					{
						mobinfo.MobInfo(null);
					}
				}
				else
				{
					// An attackable NPC is always shown, with no distance limit.
					mobinfo.MobInfo(npc);
				}
			}
			
			
		}
		// NPC 타겟 시스템 변경.
		else if(user)
		{
			// PvP - Player 허용일 경우 NPC와 Player와 비교할때 패널티 없이 거리 비교.
			if (bEnableAttackPC)
			{
				// A lone player under PvP is shown without a talk icon.
				if (bCheckAttackTarget)
					mobinfo.MobInfo(user);
				else
					mobinfo.MobInfo(user);
			}
			else
			{
				// A lone player without PvP is shown and made talkable at any distance.
				mobinfo.MobInfo(user);
				PrintName pname = (PrintName)user.GetComponent(typeof(PrintName));
				pname.SetCombatIcon((int)PrintName.CombatIconType.talk);
				bUserTalkEnable = true;
			}
		}
		else if (npc)
		{
			// A lone NPC that is not an attack target is shown when it is inside range or is not a
			// Friend. The talk icon needs both Friend team and range, so a non-Friend NPC beyond
			// range is shown but cannot be talked to.
			if (bCheckAttackTarget == false)
			{
				Status _stat = (Status)npc.GetComponent(typeof(Status));
				NpcMoveController _ctrl = (NpcMoveController) npc.GetComponent(typeof(NpcMoveController));
				// m_iSightRange is stored in server units and converted to client units before
				// being compared with fDistance.
				float _distance = CoordUtil.Distance_SToC(_ctrl.pTable.m_iSightRange);
				if(cntutorialscript.bTutorial)
					_distance = 6.0f;
				
				if(_stat.fDistance < _distance || _stat.iTeam != (int)eRelationType.Friend){
					mobinfo.MobInfo(npc);
					
					if(_stat.iTeam == (int)eRelationType.Friend && _stat.fDistance < _distance && !cntutorialscript.IsLock(cntutorialscript.eLock.Attack)){
						PrintName pname = (PrintName)npc.GetComponent(typeof(PrintName));
						pname.SetCombatIcon((int)PrintName.CombatIconType.npc_talk);
						bNpcTalkEnable = true;
					}
				}
				else
				{
					mobinfo.MobInfo(null);
				}
			}
			else
			{
				mobinfo.MobInfo(npc);
			}
		}
	}
	
	// 무기 장착/해제
	void WeaponChange()
	{
		// Asks the server to move the weapon between equip slots 0 and 7. It is skipped while
		// riding or while cooldown 2 does not allow the call, and IsChangeWpn picks the direction
		// or refuses.
		Transform avatar = UserContainer.GetPlayer();
		
		cnAvatarAnimation pmoveanim = (cnAvatarAnimation)(avatar.GetComponent(typeof(cnAvatarAnimation)));
		// A weapon change is refused while riding, without any message.
		if(pmoveanim.iVehicle>0)
			return;
		

		if(!GameCondition.IsCallCoolTime(2))
		{
			// -1 means nothing to move or the slot-7 item failed its equip rules; 1 means only
			// slot 0 is filled; 0 means slot 7 holds an item.
			int ichange = IsChangeWpn();
			if(ichange > -1)
			{
				// Attacks stay blocked from here until EquipItems runs after the move.
				bChangeWpn = true;
				
				// The default moves slot 7 into 0. When IsChangeWpn returns 1, only the main
				// weapon exists and it moves from 0 to 7.
				int frslot = 7;
				int toslot = 0;
				if(ichange > 0)
				{
					frslot = 0;
	                toslot = 7;
				}
				sP_CL2FE_REQ_ITEM_MOVE ItemPak = new sP_CL2FE_REQ_ITEM_MOVE();
				ItemPak.eFrom = eItemLocation.eIL_Equip;
				ItemPak.iFromSlotNum = frslot;
				ItemPak.eTo = eItemLocation.eIL_Equip;
				ItemPak.iToSlotNum = toslot;
				cnEvent.SendPacket(Marshal.SizeOf(ItemPak), (int)csDefines.P_CL2FE_REQ_ITEM_MOVE, ItemPak);
				
				// The slot occupancy before the move is recorded, so EquipItems can carry each
				// heat value to the weapon's new slot.
				if(localized.WpnOverheat == eWpnOverheat.eUse)
				{
					cnEvent getinv1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
					cnEvent.SendEvent(getinv1, new object[]{0,0,0});	// num, type(0=inventory, 8=equip, 5=hotkey), slot
					OCSlotEntity ent1=(OCSlotEntity)getinv1[0];
					
					getinv1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
					cnEvent.SendEvent(getinv1, new object[]{0,0,7});	// num, type(0=inventory, 8=equip, 5=hotkey), slot
					OCSlotEntity ent2=(OCSlotEntity)getinv1[0];
					
					// Both slots empty leaves iWeaponSwitched unchanged; IsChangeWpn already
					// refuses that case.
					if(ent1 == null && ent2 != null)
						iWeaponSwitched = 3;
					else if(ent2==null && ent1 != null)
					{
						iWeaponSwitched = 2;
					}
					else if(ent1 != null && ent2 != null)
						iWeaponSwitched = 1;
				}
			}
		}
	}
	
	
	void VehicleToggle()
	{
		Logger.Log("VehicleToggle ");
		
		// Refused with a failure sound in an instance map or during a special animation. Otherwise
		// it requests dismounting when riding, or mounting when cooldown 10 is not running.
		Transform avatar = UserContainer.GetPlayer();
		cnAvatarAnimation pmoveanim = (cnAvatarAnimation)(avatar.GetComponent(typeof(cnAvatarAnimation)));
		cnOwnAvatarStatus OwnStatus = (cnOwnAvatarStatus)(avatar.GetComponent(typeof(cnOwnAvatarStatus)));
		bool bCombat = GameCondition.IsEventCondition(eCondition.eC_Combat);
		
		if(OwnStatus.bInsMap == true || pmoveanim.IsSpecialAnimation() == true)
		{
			SoundUtil.Playsound("Action_Failure01");
			return;
		}
		
		cnAvatarThirdPersonMove move = (cnAvatarThirdPersonMove)(avatar.GetComponent(typeof(cnAvatarThirdPersonMove)));
		
		// Focus-out is set before the request and turned back off only when the mount is refused
		// locally by the cooldown.
		cnSystemMessageManager.SetFocusOUt(true);
		if(pmoveanim.iVehicle > 0)
		{
			sP_CL2FE_REQ_PC_VEHICLE_OFF Packetdata = new sP_CL2FE_REQ_PC_VEHICLE_OFF();
			cnEvent.SendPacket(Marshal.SizeOf(Packetdata),  (int)csDefines.P_CL2FE_REQ_PC_VEHICLE_OFF, Packetdata);
		}
		else
		{
			if(!GameCondition.IsCoolTime(10))
			{
				sP_CL2FE_REQ_PC_VEHICLE_ON Packetdata = new sP_CL2FE_REQ_PC_VEHICLE_ON();
				cnEvent.SendPacket(Marshal.SizeOf(Packetdata),  (int)csDefines.P_CL2FE_REQ_PC_VEHICLE_ON, Packetdata);
			}
			else
				cnSystemMessageManager.SetFocusOUt(false);
		}
	}
	
	void NanoCharge()
	{
		// Needs an active nano slot (index 0 or above) and a cooldown 5 that allows the call.
		if(avstatus.iCurActiveNanoSlot >= 0 && (GameCondition.IsCallCoolTime(5) == false))
		{
			// Nothing is sent without nano battery; the request carries only this avatar's id.
			if(ownstatus.iBatteryNano > 0) 
			{
				sP_CL2FE_REQ_CHARGE_NANO_STAMINA Packetdata = new sP_CL2FE_REQ_CHARGE_NANO_STAMINA();
				Packetdata.iPC_ID = status.iID;
				cnEvent.SendPacket(Marshal.SizeOf(Packetdata),  (int)csDefines.P_CL2FE_REQ_CHARGE_NANO_STAMINA, Packetdata);

			}
		}
	}
	
	/// <summary>
	/// Checks the level, gender and mentor rules for equipping the entity's item. It returns true
	/// when all pass; otherwise it shows one message box with the item's icon and returns false.
	/// Item types above eItemType_Back, except vehicles, are refused without a message.
	/// </summary>
	bool IsEquipItem(OCSlotEntity entity)
	{

		cnEvent itemele = null;

		if (entity.Item.iItemType > (int)InventoryManagerScript.sItemType.eItemType_Back  && entity.Item.iItemType != (int)InventoryManagerScript.sItemType.eItemType_Vehicle) 
			return false;
			

		// -----------------------------	아이템 착용규칙에 따른 처리 영역.
		int iType = 0;
		// The item type selects which table the row comes from. A type without a case leaves table
		// 0.
		int iTable = 0;
		itemele = null;
		// iType 0 = 에러가 발생 되어서는 안됨. / 1=착용 레벨제한 / 2=착용성별 제한 / 3=착용 멘토 제한.
		
		switch (entity.Item.iItemType)
		{
			// Each case maps an item type to a table index, and that index is passed unchanged to
			// the table manager.
			case 0:
				iTable = 25;
				break;
			case 1:
				iTable = 23;
				break;
			case 2:
				iTable = 22;
				break;
			case 3:
				iTable = 24;
				break;
			case 4:
				iTable = 20;
				break;
			case 5:
				iTable = 19;
				break;
			case 6:
				iTable = 17;
				break;
			case 10:
				iTable = 26;
				break;
		}
		
		// One event object serves both lookups; each SendEvent overwrites slot 0, so each result
		// is read right after its call.
		itemele = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		
		// The upper 16 bits of iItemOpt name a second row: 0x00050003 gives 5. The gender and
		// mentor rules then come from row 5, while the level rule still comes from the item's own
		// row.
		int iOpt = (entity.Item.iItemOpt >> 16) & 0xFFFF;
		if(iOpt > 0)
		{
			cnEvent.SendEvent(itemele, new object[]{iTable, 0, iOpt});
			ItemElement _ele = (ItemElement)itemele[0];
				  
			cnEvent.SendEvent(itemele, new object[]{iTable, 0, entity.Item.iItemTableID});
			ItemElement ele = (ItemElement)itemele[0];
			
			if(ele != null)
				Logger.Log("ele.m_iMinreqlev " + ele.m_iMinReqLev);
			
			if(ele == null || _ele == null)
				return false;
			
			// The checks run in order and overwrite iType, so when several rules fail, mentor wins
			// over gender and gender over level.
			if (ele.m_iMinReqLev > status.iLevel)  iType = 1;
			if (_ele.m_iReqSex != 0 && _ele.m_iReqSex != avstatus.iGender) iType = 2;
			if (_ele.m_iMentor != 0 && _ele.m_iMentor != ownstatus.iGuide) { iType = 3;}
			
		}
		else
		{
			cnEvent.SendEvent(itemele, new object[]{iTable, 0, entity.Item.iItemTableID});
			ItemElement ele = (ItemElement)itemele[0];
			
			if(ele == null)
			{
				Logger.Log("non Data");
				return false;
			}
			
			// Without an option row, all three rules come from the item's own row.
			if (ele.m_iMinReqLev > status.iLevel) iType = 1;
			if (ele.m_iReqSex != 0 && ele.m_iReqSex != avstatus.iGender) iType = 2;
			if (ele.m_iMentor != 0 && ele.m_iMentor != ownstatus.iGuide) { iType = 3;}
		}
		
		// 0 means every rule passed.
		if(iType == 0)
			return true;
		
		cnSystemMessageElement syselement = null;
		
		switch(iType)
		{
			case 1: // 착용 레벨제한.
				syselement = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.OR_LEVEL_LACK, "", "");
				break;
			case 2: // 착용성별 제한.
				// The gender message depends on the avatar's gender, not on the row's requirement.
				if(avstatus.iGender == (int)eGender.MALE)
					syselement = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.OR_GENDER_LACK, "", "");
				else
					syselement = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.OR_GENDER_LACK_GIRL, "", "");
				
				break;
			case 3: // 착용 멘토제한.
				syselement = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.OR_MENTOR_LACK, "", "");
				break;
		}
		
		// The icon was loaded by IsChangeWpn before this call, so the message box can show it.
		if(syselement != null)
			syselement.IconTexture = entity.pIconImage;
		
		return false;
	}
	
	
	/// <summary>
	/// Decides the direction of a weapon move from slots 0 and 7. It returns -1 when both are empty
	/// or slot 7's item fails IsEquipItem, 1 when only slot 0 is filled, and 0 when slot 7 is
	/// filled.
	/// </summary>
	int IsChangeWpn()
	{
		int iEQ = 0;
		int iEH = 0;
		
		// The argument comment below gives the meaning of each number in the request; the entity
		// comes back in slot 0.
		cnEvent getinv1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
		cnEvent.SendEvent(getinv1, new object[]{0,0,0});	// num, type(0=inventory, 8=equip, 5=hotkey), slot
		OCSlotEntity ent1=(OCSlotEntity)getinv1[0];
		

		// A missing entity and an Empty entity count the same.
		if(ent1 != null && ent1.Empty == false)
		{
			iEQ = 1;
		}
		
		getinv1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
		cnEvent.SendEvent(getinv1, new object[]{0,0,7});	// num, type(0=inventory, 8=equip, 5=hotkey), slot
		OCSlotEntity ent2=(OCSlotEntity)getinv1[0];
		
		if(ent2 != null && ent2.Empty == false)
		{
			// The icon is loaded before the rule check, so a refusal message can show it.
			if(ent2.pIconImage == null)
				ent2.LoadIconImage();
			
			// Only the slot-7 item is checked against the rules; the slot-0 item is not checked
			// here.
			if(!IsEquipItem(ent2))
				return -1;
		}
		
		if(ent2 != null && ent2.Empty == false)
		{
			iEH = 1;
		}

		// With nothing in either slot there is nothing to move.
		if(iEQ == 0 && iEH == 0)
		{
			return -1;
		}
		
		// Only slot 0 is filled, so the caller moves it out to slot 7.
		if(iEH == 0)
			return 1;

		
		// Slot 7 is filled, whether or not slot 0 is; the caller moves slot 7 into slot 0.
		return 0;
	}
	
	void TalkNpc(Transform npc)
	{
		if (npc == null)
			return;
		
		// The NpcIcon game mode is created first and then initialised with the target; the order
		// of the two events matters.
		cnEvent Inoutevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		Inoutevent[0]=(int)eGameMode.NpcIcon;
		cnEvent.SendEvent(Inoutevent);
		// The second argument is true for an NPC; TalkUser sends false through the same mode.
		Inoutevent= new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)NpcIconMode.FuncType.InitMode);
		Inoutevent[0]=npc;
		Inoutevent[1]=true;
		cnEvent.SendEvent(Inoutevent);
		
	}
	
	void TalkUser(Transform user)
	{
		if (user == null)
			return;
		
		cnEvent Inoutevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		Inoutevent[0]=(int)eGameMode.NpcIcon;
		cnEvent.SendEvent(Inoutevent);
		Inoutevent= new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)NpcIconMode.FuncType.InitMode);
		Inoutevent[0]=user;
		// Same two-step sequence as TalkNpc, with false marking the target as a player.
		Inoutevent[1]=false;
		cnEvent.SendEvent(Inoutevent);
		
	}
	
	public void AttackDelayMotion()
	{
		// Bare hands, sword and knuckle play a 0.15 s delay motion; every other weapon mode does
		// nothing.
		if (pMainWpn == null)
		{
			cnAvatarAnimation pinst = (cnAvatarAnimation)GetComponent(typeof(cnAvatarAnimation)); 
			pinst.Delay(0.15f);
		}
		else 
		{
			if (pMainWpn.m_iTargetMode == (int)eFIREMODE.SWORD || 
				pMainWpn.m_iTargetMode == (int)eFIREMODE.KNUCKLE)
			{
				cnAvatarAnimation pinst = (cnAvatarAnimation)GetComponent(typeof(cnAvatarAnimation)); 
				pinst.Delay(0.15f);
			}
		}
	}
	
	void AttackTarget(SearchList pcnpcTargetList)
	{
		// The gates run in this order: pending weapon move, invisibility, then cooldown 0. Any of
		// them stops the shot before heat or packets change.
		if (bChangeWpn)
			return;
		
		if (status.CheckSpecialState((int)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE))
			return;
		
		if (GameCondition.IsCallCoolTime(0))
			return;
		
		// When overheat is on, cooldown 17 is updated and heat rises by the row's use per shot:
		// use 10 adds 7.5 for a class-matched weapon and 10 otherwise. Without a row, heat is
		// reset to 0.
		if(localized.WpnOverheat == eWpnOverheat.eUse)
		{
			GameCondition.SetUpdateCoolTime(17);
			if (pMainWpnOverheat != null)
			{
				if(pMainWpn != null && IsMatchJob(pMainWpn))
					fMainWpnOverheat += pMainWpnOverheat.m_iOverheatUse*MatchJobAdv;
				
				else
					fMainWpnOverheat += pMainWpnOverheat.m_iOverheatUse;
			}
				
			else
				fMainWpnOverheat = 0.0f;
		}
		
		// Reset first so that only a targeted attack below turns the delay timer on.
		bAttackDelay = false;
		
		cnAvatarAnimation pinst = (cnAvatarAnimation)GetComponent(typeof(cnAvatarAnimation)); 
		
		// The camera angle is forced before any shot, whatever the weapon mode.
		cnPlayerCamera campivot =(cnPlayerCamera)(Camera.main.gameObject.GetComponent(typeof(cnPlayerCamera)));
		if(campivot)
			campivot.SetForceAngle();
		
		// Instant-kill weapons ignore the target list and fire toward the facing direction; no
		// bullet is made here.
		if(pMainWpn != null && pMainWpn.m_iTargetMode == (int)eFIREMODE.INSTANTKILLSHOOT)
			{
				// -1 from the warhead container refuses the shot. Heat was already added above.
				int ret = hcontainer.IsShootable();
				if (ret == -1)
					return; 
				sP_CL2FE_REQ_PC_ROCKET_STYLE_FIRE Newpacket = new sP_CL2FE_REQ_PC_ROCKET_STYLE_FIRE();
				
				Newpacket.iSkillID = 0;
				
				// The start point is converted into server units directly in the packet's start
				// fields.
				Vector3 origin = transform.position;
				CoordUtil.ClientToServer(ref Newpacket.iX, ref Newpacket.iY, ref Newpacket.iZ, ref origin);
				
				Vector3 t2 = new Vector3(0f, 0f, 1f);
				Matrix4x4 M = Matrix4x4.TRS(Vector3.zero, this.transform.rotation, Vector3.one);
				
				t2 = M.MultiplyVector(t2);
				// Pitch is dropped, so the shot travels horizontally; normalising after zeroing y
				// keeps the full range.
				t2.y = 0f;
				t2.Normalize();
				// The attack range is stored in server units. For a range equal to 20 client units
				// and facing along +X, the offset is (20, 0, 0).
				t2 *= CoordUtil.Distance_SToC(avstatus.CurAttrib.iAttackRange);

				CoordUtil.ClientToServer(ref Newpacket.iToX, ref Newpacket.iToY, ref Newpacket.iToZ, ref t2);
				// The offset was converted on its own, so adding the start in server units gives
				// the end point.
				Newpacket.iToX = (int)(Newpacket.iToX + Newpacket.iX);
				Newpacket.iToY = (int)(Newpacket.iToY + Newpacket.iY);
				Newpacket.iToZ = (int)(Newpacket.iToZ + Newpacket.iZ);

			cnEvent.SendPacket(Marshal.SizeOf(Newpacket), (int)csDefines.P_CL2FE_REQ_PC_ROCKET_STYLE_FIRE, Newpacket);
			// bAttackDelay is false here, so no delayed motion is queued for rocket shots.
			pinst.AvatarAttack(bAttackDelay);
			
			return;

		}
		else if(pMainWpn != null && pMainWpn.m_iTargetMode == (int)eFIREMODE.GRENADETHROW)
		{
			// The grenade path is the same as the rocket path, except that the packet carries only
			// the end point.
			int ret = hcontainer.IsShootable();
			if (ret == -1)
				return; 
			
			sP_CL2FE_REQ_PC_GRENADE_STYLE_FIRE Newpacket = new sP_CL2FE_REQ_PC_GRENADE_STYLE_FIRE();
			
			Newpacket.iSkillID = 0;
			
			Vector3 t1 = transform.position;
			// These locals hold the start in server units only for adding to the offset below.
			int dummyX = 0, dummyY = 0, dummyZ = 0;
			CoordUtil.ClientToServer(ref dummyX, ref dummyY, ref dummyZ, ref t1);
			
			Vector3 t2 = new Vector3(0f, 0f, 1f);
			Matrix4x4 M = Matrix4x4.TRS(Vector3.zero, this.transform.rotation, Vector3.one);
			
			t2 = M.MultiplyVector(t2);
			t2.y = 0f;
			t2.Normalize();
			t2 *= CoordUtil.Distance_SToC(avstatus.CurAttrib.iAttackRange);
			
			
			CoordUtil.ClientToServer(ref Newpacket.iToX, ref Newpacket.iToY, ref Newpacket.iToZ, ref t2);
			Newpacket.iToX = (int)(Newpacket.iToX+dummyX);
			Newpacket.iToY = (int)(Newpacket.iToY+dummyY);
			Newpacket.iToZ = (int)(Newpacket.iToZ+dummyZ);

			cnEvent.SendPacket(Marshal.SizeOf(Newpacket), (int)csDefines.P_CL2FE_REQ_PC_GRENADE_STYLE_FIRE, Newpacket);
			pinst.AvatarAttack(bAttackDelay);
			
			return;

		}
		// A targeted shot starts the 0.6 s timer that makes Update call AttackDelayMotion.
		if(pcnpcTargetList.iCount > 0) {
			
			bAttackDelay = true;
			fAttackHideTime = 0.6f;
			
			csSocketData postData = new csSocketData();
			
			// 유저 즉사 공격형, 타격 추가.
			if(bEnableAttackPC){
				// The PvP packet header is followed by one (id, type) pair per target, 8 bytes
				// each: with 3 targets the size is header+24, and target i's id sits at header+8i
				// and its type at header+8i+4.
				sP_CL2FE_REQ_PC_ATTACK_CHARs Newpacket = new sP_CL2FE_REQ_PC_ATTACK_CHARs();
				Newpacket.iTargetCnt = pcnpcTargetList.iCount;

				postData.InitPacket(Marshal.SizeOf(Newpacket)+4*Newpacket.iTargetCnt*2, (int)csDefines.P_CL2FE_REQ_PC_ATTACK_CHARs);
				postData.SetStruct(Newpacket, 0);

				for (int i = 0; i < pcnpcTargetList.iCount; i++) {
					Transform transnpc = (Transform)pcnpcTargetList.SearchedList[i];
					
					// One bullet effect is made per target, in list order.
					MakeBullet(transnpc);
					
					Status _stat = (Status)transnpc.GetComponent(typeof(Status));
					int iNpcid = _stat.iID;
					postData.SetStruct(iNpcid, Marshal.SizeOf(Newpacket)+4*i*2);
					
					NpcMoveController _ctrl = (NpcMoveController)transnpc.GetComponent(typeof(NpcMoveController));
					// An NpcMoveController marks an NPC; any other target is sent as a player.
					if (_ctrl)	// NPC 타입
					{
						int _type = (int) eCharType.eCT_NPC;
						postData.SetStruct(_type, Marshal.SizeOf(Newpacket)+4*(i*2+1));
					}
					else	// Player 타입
					{
						int _type = (int) eCharType.eCT_PC;
						postData.SetStruct(_type, Marshal.SizeOf(Newpacket)+4*(i*2+1));
					}
				}
			}
			// 기존 시스템
			else {
				// The NPC packet header is followed by one 4-byte id per target: with 3 targets
				// the size is header+12.
				sP_CL2FE_REQ_PC_ATTACK_NPCs Newpacket = new sP_CL2FE_REQ_PC_ATTACK_NPCs();
				Newpacket.iNPCCnt = pcnpcTargetList.iCount;

				postData.InitPacket(Marshal.SizeOf(Newpacket)+4*Newpacket.iNPCCnt, (int)csDefines.P_CL2FE_REQ_PC_ATTACK_NPCs);
				postData.SetStruct(Newpacket, 0);
	

				for (int i = 0; i < pcnpcTargetList.iCount; i++) {
					Transform transnpc = (Transform)pcnpcTargetList.SearchedList[i];
					
					MakeBullet(transnpc);
					
					Status _stat = (Status)transnpc.GetComponent(typeof(Status));
					int iNpcid = _stat.iID;
					postData.SetStruct(iNpcid, Marshal.SizeOf(Newpacket)+4*i);
				}
			}
			

			// The finished buffer goes to the network manager as a whole, not through SendPacket
			// with a struct.
			cnEvent eve = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
			eve[0]=postData;
			cnEvent.SendEvent(eve);
		}
		else {
			// With no targets, one bullet flies forward and no packet is sent.
			MakeBullet(null);
		}
		
		// The animation gets true only when a targeted packet was sent.
		pinst.AvatarAttack(bAttackDelay);
		
	}
	
	
	
	void AttackTargetUserSkill(SearchList pcnpcTargetList)
	{
		// Same gates and packets as AttackTarget but without heat and without calling
		// AvatarAttack, so no attack animation is started from here.
		if (bChangeWpn)
			return;
		
		if (status.CheckSpecialState((int)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE)) {
			Logger.Log("status.CheckSpecialState ");
			return;
		}
		
		if (GameCondition.IsCallCoolTime(0))
			return;
		
		// Reset so that only a targeted send starts the delay timer.
		bAttackDelay = false;
		
		cnPlayerCamera campivot =(cnPlayerCamera)(Camera.main.gameObject.GetComponent(typeof(cnPlayerCamera)));
		if(campivot)
			campivot.SetForceAngle();

		// The rocket and grenade paths mirror AttackTarget and ignore the target list.
		if(pMainWpn != null && pMainWpn.m_iTargetMode == (int)eFIREMODE.INSTANTKILLSHOOT)
		{
			int ret = hcontainer.IsShootable();
			if (ret == -1)
				return; 
				
			sP_CL2FE_REQ_PC_ROCKET_STYLE_FIRE Newpacket = new sP_CL2FE_REQ_PC_ROCKET_STYLE_FIRE();
			
			Newpacket.iSkillID = 0;
			
			Vector3 origin = transform.position;
			CoordUtil.ClientToServer(ref Newpacket.iX, ref Newpacket.iY, ref Newpacket.iZ, ref origin);
			
			Vector3 t2 = new Vector3(0f, 0f, 1f);
			Matrix4x4 M = Matrix4x4.TRS(Vector3.zero, this.transform.rotation, Vector3.one);

			t2 = M.MultiplyVector(t2);
			t2.y = 0f;
			t2.Normalize();
			t2 *= CoordUtil.Distance_SToC(avstatus.CurAttrib.iAttackRange);
			
			CoordUtil.ClientToServer(ref Newpacket.iToX, ref Newpacket.iToY, ref Newpacket.iToZ, ref t2);
			Newpacket.iToX = (int)(Newpacket.iToX + Newpacket.iX);
			Newpacket.iToY = (int)(Newpacket.iToY + Newpacket.iY);
			Newpacket.iToZ = (int)(Newpacket.iToZ + Newpacket.iZ);

			cnEvent.SendPacket(Marshal.SizeOf(Newpacket), (int)csDefines.P_CL2FE_REQ_PC_ROCKET_STYLE_FIRE, Newpacket);
			
			return;

		}
		else if(pMainWpn != null && pMainWpn.m_iTargetMode == (int)eFIREMODE.GRENADETHROW)
		{
			int ret = hcontainer.IsShootable();
			if (ret == -1)
				return; 
			
			sP_CL2FE_REQ_PC_GRENADE_STYLE_FIRE Newpacket = new sP_CL2FE_REQ_PC_GRENADE_STYLE_FIRE();
			
			Newpacket.iSkillID = 0;
			
			Vector3 t1 = transform.position;
			int dummyX = 0, dummyY = 0, dummyZ = 0;
			CoordUtil.ClientToServer(ref dummyX, ref dummyY, ref dummyZ, ref t1);
			
			Vector3 t2 = new Vector3(0f, 0f, 1f);
			Matrix4x4 M = Matrix4x4.TRS(Vector3.zero, this.transform.rotation, Vector3.one);
			
			t2 = M.MultiplyVector(t2);
			t2.y = 0f;
			t2.Normalize();
			t2 *= CoordUtil.Distance_SToC(avstatus.CurAttrib.iAttackRange);
			
			CoordUtil.ClientToServer(ref Newpacket.iToX, ref Newpacket.iToY, ref Newpacket.iToZ, ref t2);
			Newpacket.iToX = (int)(Newpacket.iToX+dummyX);
			Newpacket.iToY = (int)(Newpacket.iToY+dummyY);
			Newpacket.iToZ = (int)(Newpacket.iToZ+dummyZ);
			
			cnEvent.SendPacket(Marshal.SizeOf(Newpacket), (int)csDefines.P_CL2FE_REQ_PC_GRENADE_STYLE_FIRE, Newpacket);
			
			return;

		}
		else if (pcnpcTargetList.iCount > 0)
		{
			// The targeted send starts the same 0.6 s delay as a normal attack.
			bAttackDelay = true;
			fAttackHideTime = 0.6f;
			
			csSocketData postData = new csSocketData();
			
			// 유저 즉사 공격형, 타격 추가.
			if(bEnableAttackPC){
				sP_CL2FE_REQ_PC_ATTACK_CHARs Newpacket = new sP_CL2FE_REQ_PC_ATTACK_CHARs();
				
				Newpacket.iTargetCnt = pcnpcTargetList.iCount;
				
				// Same pair layout as the PvP packet in AttackTarget: 8 bytes per target after the
				// header.
				postData.InitPacket(Marshal.SizeOf(Newpacket)+4*Newpacket.iTargetCnt*2, (int)csDefines.P_CL2FE_REQ_PC_ATTACK_CHARs);
				postData.SetStruct(Newpacket, 0);

				for (int i = 0; i < pcnpcTargetList.iCount; i++) {
					Transform transnpc = (Transform)pcnpcTargetList.SearchedList[i];
					
					MakeBullet(transnpc);
					
					Status _stat = (Status)transnpc.GetComponent(typeof(Status));
					int iNpcid = _stat.iID;
					postData.SetStruct(iNpcid, Marshal.SizeOf(Newpacket)+4*i*2);
					
					NpcMoveController _ctrl = (NpcMoveController)transnpc.GetComponent(typeof(NpcMoveController));
					if (_ctrl)	// NPC 타입
					{
						int _type = (int) eCharType.eCT_NPC;
						postData.SetStruct(_type, Marshal.SizeOf(Newpacket)+4*(i*2+1));
					}
					else	// Player 타입
					{
						int _type = (int) eCharType.eCT_PC;
						Logger.Log(_type);
						postData.SetStruct(_type, Marshal.SizeOf(Newpacket)+4*(i*2+1));
					}
				}
			}
			// 기존 시스템
			else {
				sP_CL2FE_REQ_PC_ATTACK_NPCs Newpacket = new sP_CL2FE_REQ_PC_ATTACK_NPCs();
				
				Newpacket.iNPCCnt = pcnpcTargetList.iCount;
				
				// Same id-only layout as in AttackTarget: 4 bytes per target.
				postData.InitPacket(Marshal.SizeOf(Newpacket)+4*Newpacket.iNPCCnt, (int)csDefines.P_CL2FE_REQ_PC_ATTACK_NPCs);
				postData.SetStruct(Newpacket, 0);
				
				for (int i = 0; i < pcnpcTargetList.iCount; i++) {
					Transform transnpc = (Transform)pcnpcTargetList.SearchedList[i];
					
					MakeBullet(transnpc);
					
					Status _stat = (Status)transnpc.GetComponent(typeof(Status));
					int iNpcid = _stat.iID;
					postData.SetStruct(iNpcid, Marshal.SizeOf(Newpacket)+4*i);
				}
			}

			cnEvent eve = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
			eve[0]=postData;
			cnEvent.SendEvent(eve);
		}
		else {
			// No targets: one forward bullet and no packet.
			MakeBullet(null);
		}
	}
	
	void MakeBullet(Transform pTarget)
	{
		// SPLASH is used when no main weapon is equipped.
		int iBullet = (int)eFX_ID.SPLASH;

		NanoContainer nanocont = (NanoContainer)GetComponent(typeof(NanoContainer));		
		if(pMainWpn != null)
		{
			iBullet = pMainWpn.m_iEffect1;
			// The second effect replaces the first only while weapon battery is above 0 and the
			// weapon defines one.
			if(ownstatus.iBatteryWpn >0 && pMainWpn.m_iEffect2 != 0)
				iBullet = pMainWpn.m_iEffect2;
		}
		
		// With a target, the bullet flies from this avatar to it.
		if(pTarget)
		{
			AvatarUtil.MakeBullet(transform, pTarget, iBullet, 0);
		}
		else
		{
			// Without a target, the end point lies the attack range ahead. Unlike the fire
			// packets, the forward vector keeps its pitch.
			Vector3 t2 = new Vector3(0f, 0f, 1f);
			Matrix4x4 M = Matrix4x4.TRS(Vector3.zero, this.transform.rotation, Vector3.one);
			
			t2 = M.MultiplyVector(t2);
			t2.Normalize();
			t2 *= CoordUtil.Distance_SToC(avstatus.CurAttrib.iAttackRange);
			// Lifted by 1 unit, so the bullet does not end at ground level.
			t2.y += 1f;
			
			AvatarUtil.MakeBullet(transform, transform.position+t2,iBullet, 0);
		}
	}
//	 ▲유저스킬 타켓 찾기
	void SearchNanoSkillTarget()
	{
		// Puts skill icons on the avatars that the active nano's skill would hit, using
		// NanoSkillUse's target rules but sending nothing. It stops when there is no active slot,
		// no skill, no stamina or a skill that is not ACTIVE.
		if (avstatus.iCurActiveNanoSlot < 0)
			return;
		
		// The active slot indexes iNanoSlot, which in turn indexes the nano bank.
		int nskillid = ownstatus.aNanoBank[ownstatus.iNanoSlot[avstatus.iCurActiveNanoSlot]].iSkillID;
		if(nskillid <= 0)
			return;
		
		// A nano without stamina shows no targets.
		if(ownstatus.aNanoBank[ownstatus.iNanoSlot[avstatus.iCurActiveNanoSlot]].iStamina <= 0)
			return;
		
		// 스킬 DB에서 스킬 정보를 읽어온다.
		SkillElement skill = (SkillElement) TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, nskillid);
		// The skill row is used without a null check, so the skill id must exist in the table.
		if (skill.m_iBatteryDrainType != (int)eBATTERY_DRAIN_TYPE.ACTIVE) return;//패시브인지를 확인하고 있다면? 그냥 리턴...
		
		// 타겟리스트를 클리어하고
		targetList.Clear();
		
		// 타겟을 찾는다.
		if (skill.m_iEffectType == (int)eSkillBulletType.eSBT_Target) // 단일 또는 광역을 검사하고
		{
			// Single-target skills only ever consider the target currently shown on the panel.
			if(skill.m_iEffectTarget == (int)eSkillTargetType.eSTT_Target) // 단일 또는 광역에 따라 적용 타겟을 검사하고
			{
				// 단일 적 타겟이므로 일단은 유저가 지정한 타겟이 있는지 부터 검사하므로
				// 먼저 지정한 타겟이고 내 팀이 아닌지를 비교해 본 다음 가능할 경우
				// 조건에 따라 적용 가능 여부를 가려서 채워준다.
				if (skill.m_iTargetType == (int)eSkillTarget.Enemy)
				{
					if(mobinfo.InfoAvatar != null){
						Status _targetstat = (Status) mobinfo.InfoAvatar.GetComponent(typeof(Status));
						// The effect range is converted from server units before being compared
						// with fDistance.
						if (_targetstat.fDistance <= CoordUtil.Distance_SToC(skill.m_iEffectRange))
						{
							// A team value above Friend counts as an enemy.
							if(_targetstat.iTeam > (int)eRelationType.Friend)  // 설정된 타겟이 적의 팀이라면 스킬적용 가능성을 체크
								targetList.Add(mobinfo.InfoAvatar);
						}
					}
				}
				// The enemy and ally checks are separate ifs, so only the one matching the skill's
				// target type adds anything.
				if (skill.m_iTargetType == (int)eSkillTarget.Ally)
				{
					if(mobinfo.InfoAvatar != null){
						Status _targetstat = (Status) mobinfo.InfoAvatar.GetComponent(typeof(Status));
						if (_targetstat.fDistance <= CoordUtil.Distance_SToC(skill.m_iEffectRange))
						{
							if(_targetstat.iTeam == (int)eRelationType.Friend)	// 설정된 타겟이 아군 팀이라면 스킬적용 가능성을 체크
								targetList.Add(mobinfo.InfoAvatar);
						}
					}
				}
				// Self is not a valid target type for a single-target skill; only a log is
				// written.
				if (skill.m_iTargetType == (int)eSkillTarget.Self) // 자기 자신에게 사용하는 스킬이므로 
				{
					Logger.Log("Error!! Not valid skill target type");
				}
			}
			// Cone skills fill the list from the container's cone search and keep it only if the
			// panel target lies inside that cone.
			if(skill.m_iEffectTarget == (int)eSkillTargetType.eSTT_Cone) // 단일 또는 광역에 따라 적용 타겟을 검사하고
			{
				// 단일 적 타겟이므로 일단은 유저가 지정한 타겟이 있는지 부터 검사하므로
				// 먼저 지정한 타겟이고 내 팀이 아닌지를 비교해 본 다음 가능할 경우
				// 조건에 따라 적용 가능 여부를 가려서 채워준다.
				if (skill.m_iTargetType == (int)eSkillTarget.Enemy)
				{
					if(mobinfo.InfoAvatar != null){
						Status _targetstat = (Status) mobinfo.InfoAvatar.GetComponent(typeof(Status));
						// An enemy cone starts only when the panel target is on an enemy team.
						if(_targetstat.iTeam > (int)eRelationType.Friend){
							//상대가 적이면 
							pNpcContainer.GetSkillConeList(targetList, skill.m_iEffectAngle, CoordUtil.Distance_SToC(skill.m_iEffectRange), transform);
	
							// The panel target goes in through Insert only when the cone already
							// holds it; otherwise the whole list is dropped.
							if(targetList.IsMember(mobinfo.InfoAvatar))
							{
								targetList.Insert(mobinfo.InfoAvatar);
							}				
							else
							{
								targetList.Clear();
							}
						}
					}
				}
				else if (skill.m_iTargetType == (int)eSkillTarget.Ally)
				{
					if(mobinfo.InfoAvatar != null){
						Status _targetstat = (Status) mobinfo.InfoAvatar.GetComponent(typeof(Status));
						// For allies it is this avatar's own team, not the target's, that is
						// checked.
						if(status.iTeam == (int)eRelationType.Friend){
							//내편이면
							pUserContainer.GetSkillConeList(targetList, skill.m_iEffectAngle, CoordUtil.Distance_SToC(skill.m_iEffectRange), transform);
							
							if(targetList.IsMember(mobinfo.InfoAvatar))
							{
								targetList.Insert(mobinfo.InfoAvatar);
							}				
							else
							{
								targetList.Clear();
							}
						}
					}
				}
			}
			// Self-area skills centre on this avatar: enemy NPCs of the mob team, or users of any
			// team, within the converted effect area.
			if(skill.m_iEffectTarget == (int)eSkillTargetType.eSTT_SelfArea)
			{
				// 광역 타겟이므로 중심지점을 찾아야하는 데
				// 그 지정의 중심점은 무조건 유저 
				// 내 팀이든 아니든 설정 반경안에 포착이 가능하므로 단순 광역 처리
				if(skill.m_iTargetType == (int)eSkillTarget.Enemy) 
				{
					pNpcContainer.GetNearListMobTeam(targetList, transform.position, CoordUtil.Distance_SToC(skill.m_iEffectArea));
				}
				else if(skill.m_iTargetType == (int)eSkillTarget.Ally) 
				{
					pUserContainer.GetNearListAnyTeam(targetList, transform.position, CoordUtil.Distance_SToC(skill.m_iEffectArea));
				}
			}
			// Target-area skills centre on the panel target and add it through Insert after the
			// area search.
			if(skill.m_iEffectTarget == (int)eSkillTargetType.eSTT_TargetArea)
			{
				// 광역 중심지가 단일 지정 타겟인 경우
				// 먼저 지정한 타겟이고
				// 그 지정의 중심점
				// 내 팀 아닌지를 비교해 본 다음 가능할 경우
				// 조건에 따라 적용 가능 여부를 가려서 채워준다.
				if(skill.m_iTargetType == (int)eSkillTarget.Enemy)
				{
					if(mobinfo.InfoAvatar != null){
						Status _targetstat = (Status) mobinfo.InfoAvatar.GetComponent(typeof(Status));
						// Enemy area search only around an enemy panel target.
						if(_targetstat.iTeam > (int)eRelationType.Friend){
							//상대가 적이면
							pNpcContainer.GetNearListMobTeam(targetList, mobinfo.InfoAvatar.position, CoordUtil.Distance_SToC(skill.m_iEffectArea));

							targetList.Insert(mobinfo.InfoAvatar);
						}
					}
				}
				else if(skill.m_iTargetType == (int)eSkillTarget.Ally)
				{
					if(mobinfo.InfoAvatar != null){
						Status _targetstat = (Status) mobinfo.InfoAvatar.GetComponent(typeof(Status));
						// The ally check again uses this avatar's team.
						if(status.iTeam == (int)eRelationType.Friend){
							//내편이면
							pUserContainer.GetNearListAnyTeam(targetList, mobinfo.InfoAvatar.position, CoordUtil.Distance_SToC(skill.m_iEffectArea));

							targetList.Insert(mobinfo.InfoAvatar);
						}
					}
				}
			}
			
			// The icon count is capped by the skill: 5 found with a cap of 3 marks the first 3.
			int _maxTarget = targetList.iCount;
			
			if(_maxTarget > skill.m_iTargetNumber)
				_maxTarget = skill.m_iTargetNumber;
			
			// Icons are only set to true here; nothing in this method turns them off.
			for(int _cnt = 0; _cnt < _maxTarget; _cnt++)
			{
				Transform target = (Transform) targetList.SearchedList[_cnt];
				PrintName pname = (PrintName)target.GetComponent(typeof(PrintName));
				
				pname.SetSkillIcon(true);
			}
		}
		else
		{
			// Non-target bullet types show no targets.
			Logger.Log("Something wrong!! Nano skill is not a type of Target.");
		}
	}
	// ▲유저스킬 타켓 찾기

#region 스킬 사용
	void NanoSkillUse()
	{		
		
		// Builds and sends a nano skill request for the active slot. The packet carries the main
		// target id in iArg1 and up to the skill's target cap of ids after the header. It is only
		// sent when the list is not empty and the slot's nano cooldown allows the call.
		if (avstatus.iCurActiveNanoSlot < 0)
			return;
		
		// The same slot-to-bank chain as in SearchNanoSkillTarget picks the skill.
		int nskillid = ownstatus.aNanoBank[ownstatus.iNanoSlot[avstatus.iCurActiveNanoSlot]].iSkillID;
		if(nskillid > 0)
		{
			// 스킬 DB에서 스킬 정보를 읽어온다.
			SkillElement skill = (SkillElement) TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, nskillid);
			// Needs a table row, stamina above 0 and an ACTIVE drain type; otherwise nothing
			// happens.
			if(skill != null && ownstatus.aNanoBank[ownstatus.iNanoSlot[avstatus.iCurActiveNanoSlot]].iStamina > 0 && skill.m_iBatteryDrainType == (int)eBATTERY_DRAIN_TYPE.ACTIVE)
			{
				
				
				// The event and buffer are prepared early but only sent at the end, if every check
				// passes.
				cnEvent cltsend = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
				sP_CL2FE_REQ_NANO_SKILL_USE cltpak = new sP_CL2FE_REQ_NANO_SKILL_USE();
				csSocketData packet = new csSocketData();
				// The count and main target stay 0 unless a target rule below fills them.
				cltpak.iTargetCnt = 0;
				cltpak.iBulletID = -1;	//-1
				cltpak.iArg1 = 0;
				
				// 타겟리스트를 클리어하고
				targetList.Clear();
				
				// 타겟을 찾는다.
				if (skill.m_iEffectType == (int)eSkillBulletType.eSBT_Target) // 단일 또는 광역을 검사하고
				{
					// The effect-target branches are separate ifs; a skill matches at most one of
					// them.
					if(skill.m_iEffectTarget == (int)eSkillTargetType.eSTT_Target) // 단일 또는 광역에 따라 적용 타겟을 검사하고
					{
						// 단일 적 타겟이므로 일단은 유저가 지정한 타겟이 있는지 부터 검사하므로
						// 먼저 지정한 타겟이고 내 팀이 아닌지를 비교해 본 다음 가능할 경우
						// 조건에 따라 적용 가능 여부를 가려서 채워준다.
						if (skill.m_iTargetType == (int)eSkillTarget.Enemy)
						{
							if(mobinfo.InfoAvatar != null){
								Status _targetstat = (Status) mobinfo.InfoAvatar.GetComponent(typeof(Status));
								if (_targetstat.fDistance <= CoordUtil.Distance_SToC(skill.m_iEffectRange))
								{
									if(_targetstat.iTeam > (int)eRelationType.Friend)  // 설정된 타겟이 적의 팀이라면 스킬적용 가능성을 체크
									{
										// The panel target's id becomes the main argument only
										// when it is in range and on an enemy team.
										cltpak.iArg1 = _targetstat.iID;
										targetList.Add(mobinfo.InfoAvatar);
									}
								}
							}
						}
						if (skill.m_iTargetType == (int)eSkillTarget.Ally)
						{
							if(mobinfo.InfoAvatar != null){
								Status _targetstat = (Status) mobinfo.InfoAvatar.GetComponent(typeof(Status));
								if (_targetstat.fDistance <= CoordUtil.Distance_SToC(skill.m_iEffectRange))
								{
									if(_targetstat.iTeam == (int)eRelationType.Friend)	// 설정된 타겟이 아군 팀이라면 스킬적용 가능성을 체크
									{
										cltpak.iArg1 = _targetstat.iID;
										targetList.Add(mobinfo.InfoAvatar);
									}
								}
							}
						}
						if (skill.m_iTargetType == (int)eSkillTarget.Self) // 자기 자신에게 사용하는 스킬이므로 
						{
							Logger.Log("Error!! Not valid skill target type");
						}
					}
					// Self skills target this avatar, except the jump and spring skills, which
					// have their own checks.
					if(skill.m_iEffectTarget == (int)eSkillTargetType.eSTT_Self)
					{
						// 스킬의 종류가 전속력 돌격회피 스킬일 시 따로 처리
					    if (skill.m_iSkillType == (int)eSkillType.eST_Jump)   
						{
							cnAvatarThirdPersonMove _move = (cnAvatarThirdPersonMove)GetComponent(typeof(cnAvatarThirdPersonMove));
							// The nano cooldown is indexed by the active slot: slot 1 uses
							// NanoSpecial_1 + 1.
							if (!GameCondition.IsCoolTime((int)eCoolTime.eCoolTime_NanoSpecial_1 + avstatus.iCurActiveNanoSlot))
							{
								// A jump skill is only sent when the move controller allows
								// jumping; otherwise the list stays empty and nothing is sent.
								if(_move.JumpFlag == true)
								{
									cltpak.iArg1 = status.iID;
									targetList.Add(transform);
									// Each nano slot has its own stim-pack bit: slot 0 uses the
									// StimPakSlot1 bit and slot 2 the bit two places higher.
									int iCheckBit = 1 << ((int)eCharStatusTimeBuffID.eCSTB_StimPakSlot1 - 1 + avstatus.iCurActiveNanoSlot);
									if((status.iSkillconditionBitFlag & iCheckBit) > 0)
									{
										// With the bit set, buff entry 21 plus the slot gives the
										// level that indexes m_iValueA; the jump is the base jump
										// height plus that value, both converted from server
										// units.
										int iTemp = status.arrSkillTimeBuff[21 + avstatus.iCurActiveNanoSlot].Buff.iValue;	//매티브점프 레벨
										_move.Jump(CoordUtil.Distance_SToC(avstatus.CurAttrib.iJumpHeight) + CoordUtil.Distance_SToC(skill.m_iValueA[iTemp]));
									}
									else
									{
										// Without the buff, level 0 of the skill's value table is
										// used.
										_move.Jump(CoordUtil.Distance_SToC(avstatus.CurAttrib.iJumpHeight) + CoordUtil.Distance_SToC(skill.m_iValueA[0]));										
									}	
								}
							}
						}
						else if(skill.m_iSkillType == (int)eCn_skillType.Nskt_Spring_Top || skill.m_iSkillType == (int)eCn_skillType.Nskt_Spring_East)
						{
							// 현재 운용중이며, 파괴력 향상 코스모 샷 스킬의 사용에 쿨타임 체크
							// 검사해야 할 쿨타임은 어느 슬롯번호에 해당하는 나노가 운용중인지를 체크하여 결정
							// 운용중이지 않지만 쿨타임 체크에 걸리는 경우가 있어서 체크해야 하는 쿨타임을 구분하려하지 않고
							// 운용중인 나노를 기준으로 체크
							if(ownstatus.bInsMap && ownstatus.iRXCom != (int)eRX_COMMAND_TYPE.RXCOM_NONE && !GameCondition.IsCoolTime((int)eCoolTime.eCoolTime_NanoSpecial_1 + avstatus.iCurActiveNanoSlot))
							{
								// Spring skills are sent only inside an instance map with an RX
								// command active and the nano cooldown clear.
								cltpak.iArg1 = status.iID;
								targetList.Add(transform); 
								cnAvatarThirdPersonMove _move = (cnAvatarThirdPersonMove)GetComponent(typeof(cnAvatarThirdPersonMove));
								// The move controller's own packet sending is switched off before
								// this skill is sent.
								_move.bEnableSendPacket = false;
							}
							else
							{
								// When only the cooldown stops it, no message is shown; otherwise
								// the message names the missing condition, the instance map first
								// and then the RX command.
								if(!GameCondition.IsCoolTime((int)eCoolTime.eCoolTime_NanoSpecial_1 + avstatus.iCurActiveNanoSlot))
								{
									if(!ownstatus.bInsMap)
										cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.OR_NANO_RESIST_SPIRIT_ONLY_IN_INSTANCEMAP, "", "");
									else if(ownstatus.iRXCom == (int)eRX_COMMAND_TYPE.RXCOM_NONE)
										cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.OR_NANO_RESIST_SPIRIT_ONLY_IN_LARVA, "", "");
								}
							}
						}
						else	// 스킬이 다른 종류일 시 스킬 사용에 제약 사항을 만들지 않음.
						{
							// Other self skills have no restrictions and target only this avatar.
							cltpak.iArg1 = status.iID;
							targetList.Add(transform);
						}
					}
					// Cone skills are filled as in SearchNanoSkillTarget, with the panel target's
					// id as the main argument.
					if(skill.m_iEffectTarget == (int)eSkillTargetType.eSTT_Cone) // 단일 또는 광역에 따라 적용 타겟을 검사하고
					{
						// 단일 적 타겟이므로 일단은 유저가 지정한 타겟이 있는지 부터 검사하므로
						// 먼저 지정한 타겟이고 내 팀이 아닌지를 비교해 본 다음 가능할 경우
						// 조건에 따라 적용 가능 여부를 가려서 채워준다.
						if (skill.m_iTargetType == (int)eSkillTarget.Enemy)
						{
							if(mobinfo.InfoAvatar != null){
								Status _targetstat = (Status) mobinfo.InfoAvatar.GetComponent(typeof(Status));
								if(_targetstat.iTeam > (int)eRelationType.Friend){
									//상대가 적이면 
									pNpcContainer.GetSkillConeList(targetList, skill.m_iEffectAngle, CoordUtil.Distance_SToC(skill.m_iEffectRange), transform);
			
									if(targetList.IsMember(mobinfo.InfoAvatar))
									{
										cltpak.iArg1 = _targetstat.iID;
										targetList.Insert(mobinfo.InfoAvatar);
									}				
									else
									{
										// A panel target outside the cone empties the list, so
										// nothing is sent.
										targetList.Clear();
									}
								}
							}
						}
						else if (skill.m_iTargetType == (int)eSkillTarget.Ally)
						{
							if(mobinfo.InfoAvatar != null){
								Status _targetstat = (Status) mobinfo.InfoAvatar.GetComponent(typeof(Status));
								if(status.iTeam == (int)eRelationType.Friend){
									//내편이면
									pUserContainer.GetSkillConeList(targetList, skill.m_iEffectAngle, CoordUtil.Distance_SToC(skill.m_iEffectRange), transform);
									
									if(targetList.IsMember(mobinfo.InfoAvatar))
									{
										cltpak.iArg1 = _targetstat.iID;
										targetList.Insert(mobinfo.InfoAvatar);
									}				
									else
									{
										targetList.Clear();
									}
								}
							}
						}
						else if (skill.m_iTargetType == (int)eSkillTarget.Self)
						{
							Logger.Log("Error!! not a valid skill target type");
						}
					}
					// Plain area is not handled; the list stays empty and nothing is sent.
					if(skill.m_iEffectTarget == (int)eSkillTargetType.eSTT_Area)
					{
						Logger.Log("Something wrong!!! Not a valid skill target type!!!");
					}
					if(skill.m_iEffectTarget == (int)eSkillTargetType.eSTT_SelfArea)
					{
						//광역 타겟이므로 중심지점을 찾아야하는 데
						//그 지정의 중심점은 무조건 유저 
						//내 팀이든 아니든 설정 반경안에 포착이 가능하므로 단순 광역 처리
						cltpak.iArg1 = status.iID;
						// The main argument is always this avatar for self-area skills; the list
						// holds the enemies, or for allies this avatar followed by nearby users.
						if(skill.m_iTargetType == (int)eSkillTarget.Enemy)  // 적이면
						{
							pNpcContainer.GetNearListMobTeam(targetList, transform.position, CoordUtil.Distance_SToC(skill.m_iEffectArea));
						}
						else if(skill.m_iTargetType == (int)eSkillTarget.Ally) // 아군이면
						{
							// This avatar is added before the search, so it is counted first in
							// the target cap.
							targetList.Add(transform);
							pUserContainer.GetNearListAnyTeam(targetList, transform.position, CoordUtil.Distance_SToC(skill.m_iEffectArea));
						}
						else if(skill.m_iTargetType == (int)eSkillTarget.Self)
						{
							// A self-area skill with the Self target type lists only this avatar.
							targetList.Add(transform);
						}
					}
					// Target-area skills centre on the panel target and send its id as the main
					// argument.
					if(skill.m_iEffectTarget == (int)eSkillTargetType.eSTT_TargetArea)
					{
						// 광역 중심지가 단일 지정 타겟인 경우
						// 먼저 지정한 타겟이고
						// 그 지정의 중심점
						// 내 팀 아닌지를 비교해 본 다음 가능할 경우
						// 조건에 따라 적용 가능 여부를 가려서 채워준다.
						if(skill.m_iTargetType == (int)eSkillTarget.Enemy)
						{
							if(mobinfo.InfoAvatar != null){
								Status _targetstat = (Status) mobinfo.InfoAvatar.GetComponent(typeof(Status));
								if(_targetstat.iTeam > (int)eRelationType.Friend){
									//상대가 적이면
									pNpcContainer.GetNearListMobTeam(targetList, mobinfo.InfoAvatar.position, CoordUtil.Distance_SToC(skill.m_iEffectArea));

									// The panel target goes in through Insert after the area
									// search.
									targetList.Insert(mobinfo.InfoAvatar);
									cltpak.iArg1 = _targetstat.iID;
								}
							}
						}
						else if(skill.m_iTargetType == (int)eSkillTarget.Ally)
						{
							if(mobinfo.InfoAvatar != null){
								Status _targetstat = (Status) mobinfo.InfoAvatar.GetComponent(typeof(Status));
								if(status.iTeam == (int)eRelationType.Friend){
									//내편이면
									pUserContainer.GetNearListAnyTeam(targetList, mobinfo.InfoAvatar.position, CoordUtil.Distance_SToC(skill.m_iEffectArea));

									// Ally area search uses this avatar's team, the same as the
									// cone branch.
									targetList.Insert(mobinfo.InfoAvatar);
									cltpak.iArg1 = _targetstat.iID;
								}
							}
						}
						else if(skill.m_iTargetType == (int)eSkillTarget.Self)
						{
							Logger.Log("Error!! Not a valid skill target type");
						}
					}
	
					
					// 적용 대상을 채워줬으면 타겟의 수를 읽어서
					if (targetList.iCount > 0)
					{
						// Max를 벗어나지 않는선에서 타겟 리스트를 복사
						if(targetList.iCount > skill.m_iTargetNumber)
						{
							// The count is capped by the skill: 6 found with a cap of 4 sends the
							// first 4.
							cltpak.iTargetCnt = skill.m_iTargetNumber;
						}
						else
						{
							cltpak.iTargetCnt = targetList.iCount;
						}
						
						// Layout: header followed by one 4-byte id per target, for 4 targets
						// header+16.
						packet.InitPacket(Marshal.SizeOf(cltpak) + 4*cltpak.iTargetCnt, (int)csDefines.P_CL2FE_REQ_NANO_SKILL_USE);

						packet.SetStruct(cltpak, 0);
						
						// Ids are read from the list in order, so entries beyond the cap are never
						// sent.
						for (int i = 0; i < cltpak.iTargetCnt; i++) {
							Transform transnpc = (Transform)targetList.SearchedList[i];
													
							Status _stat = (Status)transnpc.GetComponent(typeof(Status));
							int iNpcid = _stat.iID;
							packet.SetStruct(iNpcid, Marshal.SizeOf(cltpak)+4*i);
						}
						
						// The cooldown is checked only after the packet is built; when it refuses,
						// the packet is simply not sent.
						if (!GameCondition.IsCallCoolTime((int)eCoolTime.eCoolTime_NanoSpecial_1+avstatus.iCurActiveNanoSlot))
						{
							//내 나노가 쿨타입이 있으면, 모든 슬롯 쿨타인 표시.
							CoolTimeCheck(skill.m_iCoolType);
							
							cltsend[0] = packet;
							cnEvent.SendEvent(cltsend);
							
							// The skill animation plays only after a send.
							NanoContainer nano = (NanoContainer)GetComponent(typeof(NanoContainer));
							nano.SkillAnimation();
						}
						
					}
				}
				else
				{
					Logger.Log("Something wrong!! Nano skill is not a type of Target.");
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the cooldown of every other nano slot whose skill has the same non-zero cool type as
	/// the skill just used.
	/// </summary>
	void CoolTimeCheck(int iCoolType)
	{
		// Three nano slots are checked, and the active one is skipped.
		for (int i=0;i<3;i++)
		{
			if(i == avstatus.iCurActiveNanoSlot)
				continue;
			
			// A slot value of 0 or below means no nano and is skipped.
			if (ownstatus.iNanoSlot[i] > 0)
			{
				int _skillID = ownstatus.aNanoBank[ownstatus.iNanoSlot[i]].iSkillID;
				SkillElement skill = null;
				// Each row is used without a null check, so every equipped nano's skill must exist
				// in the table.
				skill = (SkillElement) TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, _skillID);
				
				// Cool type 0 never links slots. With slot 1 active and slots 0 and 2 using cool
				// types 3 and 5, a type-3 skill starts only slot 0's cooldown.
				if (iCoolType != 0 && skill.m_iCoolType == iCoolType)
				{
					GameCondition.SetUpdateCoolTime((int)eCoolTime.eCoolTime_NanoSpecial_1+i);
				}
			}
		}
	}
    #endregion
	
	/// <summary>
	/// Snapshots the original _Color of the weapon object's materials into ColorList; Update and
	/// CheckHit tint from these values and ClearColor restores them.
	/// </summary>
	public void ChangeWpn()
	{
		// The old snapshot is dropped first, so if there is no weapon object the list stays empty.
		ColorList.Clear();
		ActorSkinCombiner pmodel = (ActorSkinCombiner)pModel.GetComponent(typeof(ActorSkinCombiner));
		// Entry 3 of the skin combiner is the object that gets tinted.
		if(pmodel.Objcontain[3] != null)
		{
			Component[] comp = pmodel.Objcontain[3].GetComponentsInChildren(typeof(Renderer));
			
			foreach(Renderer _renderer in comp)
			{
				// Reading renderer.material gives Unity's own per-renderer instance of the
				// material, so its colour is stored first for each renderer.
				if (_renderer.material.HasProperty("_Color")) {
					Color color = _renderer.material.GetColor("_Color");
					ColorList.Add(color);
				}
				// The shared materials are stored next, in array order; every tint loop must
				// follow this same order.
				Material[] sharedMaterials = _renderer.sharedMaterials;
				foreach(Material _material in sharedMaterials) {
					if (_material.HasProperty("_Color")) {
						Color color = _material.GetColor("_Color");
						ColorList.Add(color);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Writes the snapshot colours back in ChangeWpn's order and then empties the list, so the next
	/// overheated frame takes a fresh snapshot.
	/// </summary>
	public void ClearColor()
	{
		// ibcode advances once per material that has _Color, matching ChangeWpn's order.
		int ibcode = 0;
		ActorSkinCombiner pmodel = (ActorSkinCombiner)pModel.GetComponent(typeof(ActorSkinCombiner));
		// Without a snapshot or a weapon object nothing is restored, but the list is still cleared
		// below.
		if(pmodel.Objcontain[3] != null && ColorList != null && ColorList.Count > 0)
		{
			Component[] comp = pmodel.Objcontain[3].GetComponentsInChildren(typeof(Renderer));
			
			foreach(Renderer _renderer in comp)
			{
				if (_renderer.material.HasProperty("_Color")) {
					Color color = (Color)ColorList[ibcode++];
					_renderer.material.SetColor("_Color", color);
				}
				Material[] sharedMaterials = _renderer.sharedMaterials;
				foreach(Material _material in sharedMaterials) {
					if (_material.HasProperty("_Color")) {
						Color color = (Color)ColorList[ibcode++];
						_material.SetColor("_Color", color);
					}
				}
			}
		}
		// Clearing here makes Update call ChangeWpn again before the next tint.
		ColorList.Clear();
	}
	
	
	/// <summary>
	/// Applies the current overheat tint multiplied by scol, so a hit colour blends with the heat
	/// colour. It does nothing when overheat is off, there is no main overheat row, or there is no
	/// snapshot.
	/// </summary>
	public void CheckHit(Color scol)
	{
		// With overheat off, no hit colour is applied at all.
		if(localized.WpnOverheat == eWpnOverheat.eUse)
		{
			if(pMainWpnOverheat != null)
			{
				// Same factor as in Update: the share of heat still left, clamped at 0.
				float facolerc = (float)(pMainWpnOverheat.m_iOverheatMax - fMainWpnOverheat) / (float)pMainWpnOverheat.m_iOverheatMax;
				if(facolerc < 0.0f)
					facolerc = 0.0f;
				
				int ibcode = 0;
				
				// The same 500 ms blink as in Update, applied once the factor falls below 0.5.
				if(facolerc < 0.5f)
				{
					int tp = (int)(Time.time*1000f);
					if((tp%iOverHitLoop)<(iOverHitLoop/2) )
						facolerc = 0.5f;
				}
				
				ActorSkinCombiner pmodel = (ActorSkinCombiner)pModel.GetComponent(typeof(ActorSkinCombiner));
				// Without a snapshot there are no original colours to tint from, so nothing
				// changes.
				if(pmodel.Objcontain[3] != null && ColorList.Count > 0)
				{
					Component[] comp = pmodel.Objcontain[3].GetComponentsInChildren(typeof(Renderer));
					
					foreach(Renderer _renderer in comp)
					{
						if (_renderer.material.HasProperty("_Color")) {
							// The tint is computed from the snapshot colour, so repeated hits do
							// not build on one another.
							Color nomalcolor = (Color)ColorList[ibcode];
							
							// The current colour supplies only the alpha; red, green and blue are
							// replaced below.
							Color hitcolor = _renderer.material.GetColor("_Color");
							ibcode++;
							
							hitcolor.g = nomalcolor.g*facolerc;
							hitcolor.b = nomalcolor.b*facolerc;
							hitcolor.r = Mathf.Min(nomalcolor.r+nomalcolor.r*(1-facolerc), 1.0f);
							
							// Colour multiplication works per channel: a tint of (1, 0.24, 0.2)
							// times a hit colour of (1, 0.5, 0.5) gives (1, 0.12, 0.1).
							Color scolor = hitcolor*scol;
							_renderer.material.SetColor("_Color", scolor);
						}
						Material[] sharedMaterials = _renderer.sharedMaterials;
						foreach(Material _material in sharedMaterials) {
							if (_material.HasProperty("_Color")) {
								Color nomalcolor = (Color)ColorList[ibcode];
								
								Color hitcolor = (Color)ColorList[ibcode++];
								
								hitcolor.g = nomalcolor.g*facolerc;
								hitcolor.b = nomalcolor.b*facolerc;
								hitcolor.r = Mathf.Min(nomalcolor.r+nomalcolor.r*(1-facolerc), 1.0f);
								
								Color scolor = hitcolor*scol;
								_renderer.material.SetColor("_Color", scolor);
							}
						}
					}
				}
			}
		}
	}
}
