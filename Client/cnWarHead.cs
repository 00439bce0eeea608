/*
 * Moves one fired projectile, from either a weapon item or a skill, finds out when it hits, and
 * reports the hit to the server. cnWarHeadContainer creates the object and calls InitInfo.
 * InitInfo reads the weapon or skill table row, sets speed, lifetime and flight mode, aims the
 * object along the start-to-target direction and attaches the flight effect. Update then moves it
 * each frame, in a straight line for mode 5 or along a gravity arc otherwise, and calls
 * CrashEffect on timeout, a raycast hit or a nearby target. CrashEffect plays the impact effect
 * and sound through the container, may send a hit packet built from a target list, and destroys
 * the object.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;


/// <summary>
/// Launch parameters passed to cnWarHead.InitInfo; iID is used both as the slot index in
/// cnWarHeadContainer.pWarHead and as the bullet ID in hit packets.
/// </summary>
public class sWarheadInfo {
	public enum CrashType
	{
		Npc	=0,
		OtherPc,
		PcOtherPc
	}
	
	public int iSkillID;
	public int iID;
	public int iType;
	public int iCrashType;
	public bool bUpdate;
	public bool bOther;
	public bool bWpnBoost;
	public Vector3 kStartPos;
	public Vector3 kToPos;
	public Vector3 kBound;
}

public class cnWarHead : MonoBehaviour {
	/// <summary>
	/// Layer mask given to both Physics.Raycast calls in Update, limiting which colliders can stop
	/// or deflect the projectile.
	/// </summary>
	const int	iLayerMask = 268434687;
	
	/// <summary>
	/// Collision radius: it is added to each raycast length and used as the search radius for
	/// nearby mobs and users in Update.
	/// </summary>
	public float fheadradius=0.2f;
	
	/// <summary>
	/// Row key into BulletContainer; it is chosen in InitInfo only on the weapon path, so skill
	/// projectiles keep the default 0.
	/// </summary>
	int iBulletID;
	
	/// <summary>
	/// Lifetime in seconds; Update forces a crash once Time.time - fStartTime exceeds it.
	/// </summary>
	float fDurationTime;
	/// <summary>
	/// 5 flies straight and crashes on contact, and 6 follows a gravity arc and bounces; any other
	/// value also takes the arc branch of Update, but without the bounce raycast.
	/// </summary>
	int iTargetMode;
	float fSpeed;
	int iID;
	
	/// <summary>
	/// Unit direction from start toward target; speed is applied separately through fSpeed, and in
	/// the arc branch its y is replaced by fVelZ.
	/// </summary>
	Vector3 kVelocity;
	float fStartTime;
	/// <summary>
	/// Vertical (y) speed for arc flight; Update lowers it by 9.8 per second, and each bounce
	/// resets it.
	/// </summary>
	float fVelZ;
	ItemElement itemdata;
	SkillElement skilldata;
	
	int iCrashType;
	
	/// <summary>
	/// When set, the projectile only moves and shows effects: Update skips the proximity searches
	/// and CrashEffect sends no packet.
	/// </summary>
	bool	bOther;
	//ball of other client..not real bullet
	
	bool	bCrashFlag;
	
	/// <summary>
	/// Set by AddWarHead before InitInfo. CrashEffect runs its impact effects as coroutines on this
	/// container, so they keep running after this object is destroyed.
	/// </summary>
	public cnWarHeadContainer pParent;
	
	/// <summary>
	/// Must run before the first Update, because fDurationTime and iTargetMode drive it; an
	/// iSkillID of 0 selects the weapon path and any other value the skill path.
	/// </summary>
	public void InitInfo(sWarheadInfo info)
	{
		fStartTime = Time.time;

		bOther = info.bOther;
		bCrashFlag = false;
		
		if(info.iSkillID == 0)
		{
			itemdata = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.WeaponItemTable, 0, info.iType);
			// Table durations are in tenths of a second, so an m_iDurationTime of 30 gives 3.0 s.
			fDurationTime = (float)itemdata.m_iDurationTime * 0.1f;
			
			Logger.Log("Max Time is :" + fDurationTime);
			
			iTargetMode = itemdata.m_iTargetMode;
			// A weapon boost selects the second bullet row, which also changes the impact effect,
			// scale and sound used in CrashEffect.
			if(info.bWpnBoost)
				iBulletID = itemdata.m_iEffect2;
			else
				iBulletID = itemdata.m_iEffect1;
			// Speed in client units per second comes from the attack range, converted from server
			// to client distance.
			fSpeed = CoordUtil.Distance_SToC(itemdata.m_iAtkRange);
			// Arc weapons start with an upward speed of the deliver time in tenths times 5; for
			// example, an m_iDeliverTime of 4 gives 0.4 * 5 = 2.0.
			if(iTargetMode == 6)
				fVelZ = (float)itemdata.m_iDeliverTime * 0.1f * 5.0f;
			// Weapon projectiles take crash type 0, so Update checks mobs before players.
			iCrashType = 0;
			
		}
		else
		{
			skilldata = (SkillElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, info.iSkillID);
			fDurationTime = 3.0f;//because we have no data
			// Effect type 2 is a straight shot at 10 units/s for 2 s, and type 3 an arc at 8
			// units/s for 3 s with an initial upward speed of 7. Other types keep iTargetMode 0
			// and fall with no initial upward speed.
			if(skilldata.m_iEffectType == 2)
			{
				iTargetMode = 5;
				fSpeed = 10.0f;
				fDurationTime = 2.0f;//because we have no data
			}
			else if(skilldata.m_iEffectType == 3)
			{
				iTargetMode = 6;
				fSpeed = 8.0f;
				fDurationTime = 3.0f;//because we have no data
				fVelZ = 7.0f;
			}
			
			// Target type 1 makes Update look for nearby mobs and type 2 for nearby users; other
			// target types leave iCrashType at 0.
			if(skilldata.m_iTargetType == 1)
				iCrashType = 0;
			else if(skilldata.m_iTargetType == 2)
				iCrashType = 1;
		}
			
		// Later written into hit packets as the bullet ID, cast to sbyte.
		iID = info.iID;
		
		transform.position = info.kStartPos;
		
		// If start and target coincide, Normalize leaves a zero vector and the projectile makes no
		// horizontal progress.
		kVelocity = (info.kToPos) - (info.kStartPos);
		kVelocity.Normalize();
		
		// On the skill path iBulletID is still 0 here, so row 0 supplies the effect.
		BulletElement data = BulletContainer.GetTableData(iBulletID);

		// The flight effect loads asynchronously and is parented to this object, so it travels
		// with it.
		StartCoroutine(LoadEffect(data.m_iParticleScript,data.m_fBulletModelScale, true));
			
		// Yaw is the direction's heading plus half a turn, in degrees using 3.14 for pi; travel
		// along +z gives (0 + 3.14) * 180 / 3.14 = 180.
		float fAngle = ((Mathf.Atan2(kVelocity.x,kVelocity.z) + 3.14f));
		fAngle = fAngle * 180.0f / 3.14f;
		//rotation is terrible
		transform.rotation = Quaternion.Euler(0,fAngle,0);
	}
	
	/// <summary>
	/// Waits for any asset bundle request, then spawns the effect at the current pose, scales its
	/// particles and, if bRoot is set, parents it here.
	/// </summary>
	IEnumerator LoadEffect(int iNum, float scale, bool bRoot) {
		AssetBundleRequest kRequest = EffectController.PreloadEffect(iNum);
	
		// A null request skips the wait, and InstantiateEffect is tried at once.
		if (kRequest != null)
			while (!kRequest.isDone)
				yield return 0;
		
		// Done loading.
		GameObject pkEffect = EffectController.InstantiateEffect(iNum, transform.position, transform.rotation);
					
		if(pkEffect)
		{
			EffectEmitterController pEmit = pkEffect.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController;
			pEmit.SetParticleScale(scale);
			
			if (bRoot)
				pkEffect.transform.parent = transform;
		}
	}
	
	/// <summary>
	/// Runs after AddWarHead's InitInfo, so the lifetime clock restarts from the object's first
	/// frame.
	/// </summary>
	void	Start()
	{
		fStartTime = Time.time;
	}
	
	/// <summary>
	/// tr is the object hit, or null for timeouts and raycast hits; only the first call does any
	/// work.
	/// </summary>
	void	CrashEffect(Transform tr)
	{
		// A repeat call only destroys the object. This matters because Update can call this twice
		// in one frame, and without the flag the hit would be reported twice.
		if(bCrashFlag)
		{
			Destroy(gameObject);
			return;
		}
		
		bCrashFlag = true;
		
		BulletElement data = BulletContainer.GetTableData(iBulletID);
		
		// Effects and sound run on the container because this object is destroyed at the end of
		// this method.
		if(pParent)
		{
			pParent.StartCoroutine(pParent.LoadEffect (data.m_iSuccScript, transform.position, data.m_fSuccModelScale));
			
			// The sound is played only when the name is non-empty and contains neither "..." nor a
			// quote character.
			if(data.m_strSuccSound.Length > 0 &&
				  data.m_strSuccSound.IndexOf ("...") == -1 &&
				  data.m_strSuccSound.IndexOf ("\"") == -1)
			{
				SoundUtil.PlaySoundAtPoint("sound/" + data.m_strSuccSound + ".wav", transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume());
			}			
		}
		
		// Projectiles mirrored from other clients skip all reporting and are just destroyed.
		if(!bOther)
		{
		if(skilldata != null)
		{
			float targetrange = 0.0f;
			
			// Skill request layout: a fixed header, then one 4-byte target ID per target.
			sP_CL2FE_REQ_NANO_SKILL_USE info = new sP_CL2FE_REQ_NANO_SKILL_USE();
			info.iBulletID = (sbyte)iID;
			
			ArrayList targetlist = new ArrayList();
			
			Vector3 tempPos = transform.position;
			
			// The impact position is written to iArg1..3 in server coordinates; a single-target
			// hit then replaces iArg1 with the target ID.
			CoordUtil.ClientToServer(ref info.iArg1, ref info.iArg2, ref info.iArg3, ref tempPos);
			
			// Effect target 1 hits only tr. Target type 1 accepts iType 3 with team above 1, and
			// type 2 accepts iType 2 on team 1; type 3 adds nothing.
			if(skilldata.m_iEffectTarget == 1)
			{
				//single target using tr but also should check team and mode here..
				Status ust = tr ? tr.GetComponent(typeof(Status)) as Status : null;
				
				if(ust)
				{
					if(skilldata.m_iTargetType == 1 && ust.iType == 3 && ust.iTeam >1)
					{
						info.iTargetCnt = 1;
						info.iArg1 = ust.iID;
						targetlist.Add(ust.iID);
					}
					else if(skilldata.m_iTargetType == 2 && ust.iType == 2 && ust.iTeam == 1)
					{
						
						info.iTargetCnt = 1;
						info.iArg1 = ust.iID;
						targetlist.Add(ust.iID);
					}
					else if(skilldata.m_iTargetType == 3 && ust.iType == 2 && ust.iTeam == 1)
					{
					}
				}
			}
			else if(skilldata.m_iEffectTarget == 3)
			{
				// Effect target 3 gathers a cone around this transform, using the skill's angle
				// and converted range. Target type 1 asks the NPC manager and keeps teams above 1;
				// types 2 and 3 ask the user manager and keep team 1.
				ArrayList targets = new ArrayList();
				
				if(skilldata.m_iTargetType == 1)
				{
					cnEvent coneevent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.GetSkillConeList);
					coneevent[0] = targets;
					coneevent[1] = (float)skilldata.m_iEffectAngle;
					coneevent[2] = CoordUtil.Distance_SToC(skilldata.m_iEffectRange);
					coneevent[3] = transform;
				
					cnEvent.SendEvent(coneevent);
					
					foreach(Transform to in targets)
					{
						Status ust = to.GetComponent(typeof(Status)) as Status;
						if(ust)
						{
							if(ust.iTeam >1)
							{
								targetlist.Add(ust.iID);
							}
						}
					}
				}
				else if(skilldata.m_iTargetType == 2)
				{
					cnEvent spherevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetSkillConeList);
					spherevent[0] = targets;
					spherevent[1] = (float)skilldata.m_iEffectAngle;
					spherevent[2] = CoordUtil.Distance_SToC(skilldata.m_iEffectRange);
					spherevent[3] = transform;
				
					cnEvent.SendEvent(spherevent);
					
					foreach(Transform to in targets)
					{
						Status ust = to.GetComponent(typeof(Status)) as Status;
						if(ust)
						{
							if(ust.iTeam == 1)
							{
								targetlist.Add(ust.iID);
							}
						}
					}
				}
				else if(skilldata.m_iTargetType == 3)
				{
					cnEvent spherevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetSkillConeList);
					spherevent[0] = targets;
					spherevent[1] = (float)skilldata.m_iEffectAngle;
					spherevent[2] = CoordUtil.Distance_SToC(skilldata.m_iEffectRange);
					spherevent[3] = transform;
				
					cnEvent.SendEvent(spherevent);
					
					foreach(Transform to in targets)
					{
						Status ust = to.GetComponent(typeof(Status)) as Status;
						if(ust)
						{
							if(ust.iTeam == 1)
							{
								targetlist.Add(ust.iID);
							}
						}
					}
				}
			}
			else if(skilldata.m_iEffectTarget == 2 || skilldata.m_iEffectTarget == 5)
			{
				//do nothing with used data...?
			}
			else if(skilldata.m_iEffectTarget == 4)
			{
				// Effect target 4 gathers everything within the converted range of the impact
				// point, using the same manager and team filters as the cone.
				targetrange = CoordUtil.Distance_SToC(skilldata.m_iEffectRange);
				
				if(skilldata.m_iTargetType == 1)
				{
					cnEvent cyliner = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.GetNearList);
					cyliner[0] = transform.position;
					cyliner[1] = targetrange;
					
					cnEvent.SendEvent(cyliner);
					
					foreach(Transform to in cyliner.ValueList)
					{
						Status ust = to.GetComponent(typeof(Status)) as Status;
						if(ust)
						{
							if(ust.iTeam > 1)
							{
								targetlist.Add(ust.iID);
							}
						}
					}
					
				}
				else if(skilldata.m_iTargetType == 2)
				{
					cnEvent sphere = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetNearList);
					sphere[0] = transform.position;
					sphere[1] = targetrange;
					
					cnEvent.SendEvent(sphere);
					
					foreach(Transform to in sphere.ValueList)
					{
						Status ust = to.GetComponent(typeof(Status)) as Status;
						if(ust)
						{
							if(ust.iTeam == 1)
							{
								targetlist.Add(ust.iID);
							}
						}
					}
				}
				else if(skilldata.m_iTargetType == 3)
				{
					cnEvent sphere = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetNearList);
					sphere[0] = transform.position;
					sphere[1] = targetrange;
					
					cnEvent.SendEvent(sphere);
					
					foreach(Transform to in sphere.ValueList)
					{
						Status ust = to.GetComponent(typeof(Status)) as Status;
						if(ust)
						{
							if(ust.iTeam == 1)
							{
								targetlist.Add(ust.iID);
							}
						}
					}
				}
				
				//use this pos
				
				Vector3 tempvec =  transform.position;
				
				CoordUtil.ClientToServer(ref info.iArg1, ref info.iArg2, ref info.iArg3, ref tempvec);
			}
			
			// Nothing is sent when no target qualified, so effect targets 2 and 5 never produce a
			// packet.
			if(targetlist.Count > 0)
			{
				info.iTargetCnt = targetlist.Count;
				
				csSocketData niss = new csSocketData();
				// Size is the header plus 4 bytes per ID; for example, 3 targets add 12 bytes, and
				// ID i is written at header size + 4*i.
				niss.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_SKILL_USE)) + 4*targetlist.Count, (int)csDefines.P_CL2FE_REQ_NANO_SKILL_USE);
				niss.SetStruct(info,0);
				
				for(int i = 0; i < targetlist.Count; i++)
				{
					int ielem = (int)targetlist[i];
					niss.SetStruct(ielem, Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_SKILL_USE))+4*i);
				}
				cnEvent hitinfo = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
				hitinfo[0] = niss;
				
				cnEvent.SendEvent(hitinfo);
			}
		}
		else if(itemdata != null)
		{
			// Weapon request layout: a header with the impact position, then a pair of 4-byte
			// values for each target, its ID and a type code.
			sP_CL2FE_REQ_PC_ROCKET_STYLE_HIT info = new sP_CL2FE_REQ_PC_ROCKET_STYLE_HIT();
			
			info.iBulletID = (sbyte)iID;
			
			Vector3 tempvec =  transform.position;
			
			CoordUtil.ClientToServer(ref info.iX, ref info.iY, ref info.iZ, ref tempvec);
			
			// Other players count as targets only when the local player's cnAvatarAttack allows
			// attacking PCs.
			bool isPvp = false;
			
			cnEvent mpc = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
			cnEvent.SendEvent(mpc);
			
			Transform mstr = (Transform)mpc[0];
			
			if(mstr)
			{
				cnAvatarAttack mayt = mstr.GetComponent(typeof(cnAvatarAttack)) as cnAvatarAttack;
				if(mayt)
				{
					isPvp = mayt.bEnableAttackPC;
				}
			}
			
			csSocketData niss = new csSocketData();
			
			// Mobs within the item's converted effect area around the impact point.
			cnEvent msp = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.GetNearMob);
			msp[0] = tempvec;
			msp[1] = CoordUtil.Distance_SToC(itemdata.m_iEffectArea);
			cnEvent.SendEvent(msp);
			
			cnEvent mpcs = new cnEvent();
			
			if(isPvp)
			{
				mpcs = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetNearList);
				mpcs[0] = tempvec;
				mpcs[1] = CoordUtil.Distance_SToC(itemdata.m_iEffectArea);
				cnEvent.SendEvent(mpcs);
				
				info.iTargetCnt = msp.GetCount() + mpcs.GetCount();
			}
			else
			{
				info.iTargetCnt = msp.GetCount();
			}
			
			// Size is the header plus 8 bytes per target; 2 mobs and 1 player give header + 24,
			// with target i's ID at header + 8*i and its type at header + 8*i + 4.
			niss.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ROCKET_STYLE_HIT)) + info.iTargetCnt*4*2, (int)csDefines.P_CL2FE_REQ_PC_ROCKET_STYLE_HIT);
			niss.SetStruct(info,0);
			
			for(int i = 0; i < msp.GetCount(); i++)
			{
				Transform ist = (Transform)msp[i];
				
				if(ist == null) continue;
				
				// Each target gets its own impact effect one unit above it, at half scale.
				pParent.StartCoroutine(pParent.LoadEffect (data.m_iSuccScript, ist.position + (Vector3.up), data.m_fSuccModelScale*0.5f));
			
				Status stt = ist.GetComponent(typeof(Status)) as Status;
				
				niss.SetStruct(stt.iID,Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ROCKET_STYLE_HIT))+4*i*2);
				
				int ialltype = 4; //only mob can be in this 5 checking
				
				niss.SetStruct(ialltype,Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ROCKET_STYLE_HIT))+4*(i*2+1));
			}
			
			if(isPvp)
			{
				// Players follow the mobs, so player j is written at index mobCount + j with type
				// code 1.
				for(int i = msp.GetCount(); i < info.iTargetCnt; i++)
				{
					Transform ist = (Transform)mpcs[i - msp.GetCount()];
					
					if(ist == null) continue;
					
					pParent.StartCoroutine(pParent.LoadEffect (data.m_iSuccScript, ist.position + (Vector3.up), data.m_fSuccModelScale*0.5f));
				
					Status stt = ist.GetComponent(typeof(Status)) as Status;
					
					niss.SetStruct(stt.iID,Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ROCKET_STYLE_HIT))+4*i*2);
					
					int ialltype = 1;
					
					niss.SetStruct(ialltype,Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ROCKET_STYLE_HIT))+4*(i*2+1));
				}
			}
			
			cnEvent hitinfo = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
			hitinfo[0] = niss;
			cnEvent.SendEvent(hitinfo);
			
			
			}
		}
		
		// Reached on the first call in every case, including for other clients' projectiles.
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Each frame: timeout check, a raycast for the current mode, movement, then proximity checks
	/// that may call CrashEffect.
	/// </summary>
	void	Update () {
		// For example, a projectile fired at 10.0 with a 3 s lifetime crashes with no target on
		// the first frame after 13.0.
		if((Time.time - fStartTime) > fDurationTime)
		{
			Logger.Log("Auto Crash");
			CrashEffect(null);
			return;
		}
		
		RaycastHit hitInfo;
		
		if(iTargetMode == 5 && !bOther)
		{
			// The ray covers this frame's travel plus the head radius, so a wall is found before
			// the projectile passes it; at speed 10 and 0.02 s with the default radius, that is
			// 0.2 + 0.2 = 0.4.
			if(Physics.Raycast(transform.position, kVelocity, out hitInfo, fSpeed * Time.deltaTime + fheadradius, iLayerMask))
			{
				// Execution continues after this call, and the flag in CrashEffect stops a later
				// call in the same frame from reporting again.
				CrashEffect(null);
			}
		}
		else if(iTargetMode == 6)
		{
			// The bounce ray uses the full arc velocity: horizontal speed plus fVelZ.
			Vector3 vect = kVelocity * fSpeed;
			vect.y = fVelZ;
			
			float dist = vect.magnitude;
			
			vect.Normalize();
			
			if(Physics.Raycast(transform.position, vect, out hitInfo, dist*Time.deltaTime + fheadradius, iLayerMask))
			{
				// The normal's horizontal part bends the direction, and the vertical speed becomes
				// the normal's y times 80% of its size; fVelZ -5 on flat ground (normal y 1)
				// becomes 4.
				kVelocity.x = kVelocity.x + hitInfo.normal.x;
				kVelocity.z = kVelocity.z + hitInfo.normal.z;
				kVelocity.Normalize();
				fVelZ = hitInfo.normal.y * Mathf.Abs(fVelZ) * 0.8f;
			}
			
		}
		
		if(iTargetMode == 5)
		{
			//this is simple fly
			transform.position += kVelocity * fSpeed * Time.deltaTime;
			
			// Only the projectile's own client searches for targets.
			if(bOther)
				return;
			
			if(skilldata != null)
			{
				//this is for skill...
				Transform frt = null;
				
				int icount = 0;
				
				// Crash type 0 searches mobs and type 1 searches users within the head radius; the
				// first one found is passed to CrashEffect.
				if(iCrashType == 0)
				{
					cnEvent ex = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.GetNearMob);
					ex[0] = transform.position;
					ex[1] = fheadradius;
					cnEvent.SendEvent(ex);
					icount = ex.GetCount();
					if(icount > 0)
					{
						frt = (Transform)ex[0];
					}
				}
				else if(iCrashType == 1)
				{
					cnEvent ex = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetNearList);
					ex[0] = transform.position;
					ex[1] = fheadradius;
					cnEvent.SendEvent(ex);
					icount = ex.GetCount();
					if(icount > 0)
					{
						frt = (Transform)ex[0];
					}
					
				}
				
				if(icount > 0)
				{
					CrashEffect(frt);
				}
			}
			else if(itemdata != null)
			{
				// Weapons stop at the first mob found, and check players only when PvP is enabled.
				if(iCrashType == 0)
				{
					cnEvent mex = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.GetNearMob);
					mex[0] = transform.position;
					mex[1] = fheadradius;
					cnEvent.SendEvent(mex);
					if(mex.GetCount() > 0)
					{
						CrashEffect((Transform)mex[0]);
						return; // crash at first enemy
					}
				}
				
				//check pvp and pvp crash
				bool isPvp = false;
				
				cnEvent mpc = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
				cnEvent.SendEvent(mpc);
				
				Transform mstr = (Transform)mpc[0];
				
				if(mstr)
				{
					cnAvatarAttack mayt = mstr.GetComponent(typeof(cnAvatarAttack)) as cnAvatarAttack;
					if(mayt)
					{
						isPvp = mayt.bEnableAttackPC;
					}
				}
				
				if(isPvp)
				{
					cnEvent mex = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetNearList);
					
					mex[0] = transform.position;
					mex[1] = fheadradius;
					cnEvent.SendEvent(mex);
					if(mex.GetCount() > 0)
					{
						CrashEffect((Transform)mex[0]);
						return; // crash at first enemy
					}
				}
			}
		}
		else
		{
			// Gravity of 9.8 per second squared lowers fVelZ before moving; starting at 7, after
			// 0.5 s it is about 2.1.
			fVelZ = fVelZ - Time.deltaTime * 9.8f;
			
			Vector3 vect = kVelocity * fSpeed;
			vect.y = fVelZ;
			
			transform.position += vect * Time.deltaTime;
			
			if(bOther)
				return;
			
			if(skilldata != null)
			{
				//this is for skill...
				
			}
			else if(itemdata != null)
			{
				//but sneak and grenade is not affacted by wall or other
			}
		}
    }
};
