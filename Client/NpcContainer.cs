/*
 * Keeps every spawned NPC's root Transform in a table keyed by server NPC id, builds those NPCs
 * from appearance data plus table rows, and answers spatial queries over them. Callers reach it
 * through static wrappers on the instance stored in Awake, or through ReceiveEvent, which picks a
 * handler by the event's FuncNumber. Add replaces any NPC with the same id, instantiates a prefab,
 * fills its components and queues its move controller on LoadNpcList. The LoadNpcModel coroutine,
 * started in Start, takes that queue one NPC at a time, nearest to the player first, and waits for
 * each model load to finish or time out. The query methods filter member by liveness, special
 * state, type and team, record each distance on Status, and add matches to caller-owned lists.
 */
using System;
using System.Collections;
using UnityEngine;

public class NpcContainer : MonoBehaviour
{
	/// <summary>
	/// Each value below Max is the index of the handler that Awake stores for it in arrayCallFunc.
	/// Max equals that array's length of 14.
	/// </summary>
	public enum FuncType
	{
		Delete = 0x0,
		Add = 0x1,
		Search = 0x2,
		SearchTableID = 0x3,
		GetNearList = 0x4,
		GetNearMob = 0x5,
		GetNearListAniType = 0x6,
		GetConeList = 0x7,
		GetSkillConeList = 0x8,
		RemoveAll = 0x9,
		SendToElement = 0xa,
		SetShadow = 0xb,
		MakeIconType = 0xc,
		DelIconType = 0xd,
		Max = 0xe,
	}
	public Transform pNpcPrefab;
	public Transform pUnkownNpcPrefab;
	public Transform pHNpcPrefab;
	/// <summary>
	/// Loaded only by LoadAssets. LoadNpcModel indexes it for any NPC whose table row has a nonzero
	/// m_iHNpc, so LoadAssets has to run before such an NPC reaches the load queue.
	/// </summary>
	private HNpcTableScript pHNpcTables;
	/// <summary>
	/// Fetched from TableContainer on the first Add and then reused. In Add, the first argument of
	/// GetAt selects the sub-table: 0 NPC rows, 1 names, 2 meshes, 3 icons, 4 barker strings.
	/// </summary>
	private NpcTableScript npcscripts;
	public static bool bLog = false;
	/// <summary>
	/// Set in Awake. Every static wrapper dereferences it, so none of them can run before an
	/// instance has woken.
	/// </summary>
	private static NpcContainer ms_npcContainer;
	/// <summary>
	/// Maps the boxed int NPC id to the NPC's root Transform. Add and Delete keep at most one entry
	/// per id, and every query walks the whole table.
	/// </summary>
	public Hashtable member = new Hashtable();
	public static bool bViewMOBId = false;
	public delegate void ManagerFunc(cnEvent myevent);
	private ManagerFunc[] arrayCallFunc = new ManagerFunc[14];
	/// <summary>
	/// Move controllers waiting for a model load. Add appends to it, LoadNpcModel removes from it,
	/// and RemoveAll empties it.
	/// </summary>
	private ArrayList LoadNpcList = new ArrayList();
	public static string OwnName = "NpcManager";
	/// <summary>
	/// Layer mask for the line-of-sight raycasts in GetConeList. Awake sets it to the complement of
	/// a fixed bit set, so those rays hit every layer outside that set.
	/// </summary>
	private int hitMask;

	public static void AddNpc(sNPCAppearanceData Data)
	{
		ms_npcContainer.Add(Data);
	}

	public static Transform SearchNpc(int id)
	{
		return ms_npcContainer.Search(id);
	}

	public static void DeleteNpc(int id)
	{
		ms_npcContainer.Delete(id);
	}

	/// <summary>
	/// Unlike DeleteNpc, this keeps the id in member and leaves removal to the NPC's AppearEffect.
	/// </summary>
	public static void DelayDeleteNpc(int id)
	{
		ms_npcContainer.DelayDelete(id);
	}

	public Hashtable GetMember()
	{
		return member;
	}

	/// <summary>
	/// Loads the HNpc table at most once; later calls keep the table already loaded.
	/// </summary>
	public void LoadAssets()
	{
		if (pHNpcTables == null ) {
			pHNpcTables = (HNpcTableScript)AssetLoader.Load("all_hnpc.asset", typeof(HNpcTableScript));
		}
	}

	private void Awake()
	{
		ms_npcContainer = this;
		hitMask = 18176;
		hitMask = ~hitMask;
		base.transform.name = OwnName;
		// The handler order must match FuncType, because ReceiveEvent indexes this array with the
		// raw FuncNumber.
		arrayCallFunc[0] = ReceiveDelete;
		arrayCallFunc[1] = ReceiveAdd;
		arrayCallFunc[2] = ReceiveSearch;
		arrayCallFunc[3] = ReceiveSearchTableID;
		arrayCallFunc[4] = ReceiveNearListAnyTeam;
		arrayCallFunc[5] = ReceiveNearListMobTeam;
		arrayCallFunc[6] = ReceiveNearListAnyTeamAnyType;
		arrayCallFunc[7] = ReceiveConeList;
		arrayCallFunc[8] = ReceiveSkillConeList;
		arrayCallFunc[10] = SendToElement;
		arrayCallFunc[9] = RemoveAll;
		arrayCallFunc[11] = SetShadow;
		arrayCallFunc[12] = ReceiveMarkIconType;
		arrayCallFunc[13] = ReceiveDelIconType;
	}

	private void Start()
	{
		// Started by its string name, so StopCoroutine("LoadNpcModel") is the matching way to stop
		// it.
		StartCoroutine("LoadNpcModel");
	}

	public void SetShadow(cnEvent myevent)
	{
		// Only NPCs with a type below 100 that carry both DamageMotion and NpcMoveController take
		// the current shadow setting from the graphics options.
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			DamageMotion damageMotion = transform.GetComponent(typeof(DamageMotion)) as DamageMotion;
			NpcMoveController npcMoveController = transform.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
			if ((damageMotion != null) && (npcMoveController != null) && (npcMoveController.pTable.m_iNpcType < 100)) {
				damageMotion.VisibleShadow(cnOption.graphicOption.GetNpcShadows());
			}
		}
	}

	/// <summary>
	/// FuncNumber must be a FuncType value below Max, because it indexes arrayCallFunc directly.
	/// </summary>
	public void ReceiveEvent(cnEvent myevent)
	{
		arrayCallFunc[myevent.FuncNumber](myevent);
	}

	public void ReceiveDelete(cnEvent myevent)
	{
		// Every element of ValueList is cast to int and deleted at once. Delete ignores ids that
		// are not in member. Disposing the enumerator in finally repeats what foreach does.
		IEnumerator enumerator = myevent.ValueList.GetEnumerator();
		try {
			while (enumerator.MoveNext()) {
				int ID = (int)(enumerator.Current);
				Delete(ID);
			}
		} finally {
			IDisposable disposable;
			if ((disposable = (enumerator as IDisposable)) != null) {
				disposable.Dispose();
			}
		}
	}

	public void ReceiveAdd(cnEvent myevent)
	{
		sNPCAppearanceData data = (sNPCAppearanceData)(myevent[0]);
		Add(data);
	}

	public void ReceiveSearch(cnEvent myevent)
	{
		// The answer replaces the id in slot 0, so the caller reads the Transform, or null for an
		// unknown id, from the same event.
		int ID = (int)(myevent[0]);
		myevent[0] = Search(ID);
	}

	public void ReceiveNearListAnyTeam(cnEvent myevent)
	{
		// Position and radius are read before Clear, because ValueList is both the argument list
		// and the result list. After the call it holds only the matching Transforms.
		Vector3 position = (Vector3)(myevent[0]);
		float near = (float)(myevent[1]);
		myevent.Clear();
		GetNearListAnyTeam(ref myevent.ValueList, position, near);
	}

	public void ReceiveNearListMobTeam(cnEvent myevent)
	{
		Vector3 position = (Vector3)(myevent[0]);
		float near = (float)(myevent[1]);
		myevent.Clear();
		GetNearListMobTeam(ref myevent.ValueList, position, near);
	}

	public void ReceiveNearListAnyTeamAnyType(cnEvent myevent)
	{
		Vector3 position = (Vector3)(myevent[0]);
		float near = (float)(myevent[1]);
		myevent.Clear();
		GetNearListAnyTeamAnyType(ref myevent.ValueList, position, near);
	}

	public void ReceiveConeList(cnEvent myevent)
	{
		// The caller supplies the two result lists in slots 0 and 1, and they are filled in place.
		// This path uses the ArrayList overload, which widens measured angles by 1.1.
		ArrayList list = (ArrayList)(myevent[0]);
		ArrayList list2 = (ArrayList)(myevent[1]);
		Transform obj = (Transform)(myevent[2]);
		GetConeList(ref list, ref list2, obj);
	}

	private void ReceiveSkillConeList(cnEvent myevent)
	{
		ArrayList n = (ArrayList)(myevent[0]);
		// The angle is in degrees and the distance is in world units, as GetSkillConeList expects.
		float angle = (float)(myevent[1]);
		float distance = (float)(myevent[2]);
		Transform obj = (Transform)(myevent[3]);
		GetSkillConeList(ref n, angle, distance, obj);
	}

	private void ReceiveSearchTableID(cnEvent myevent)
	{
		int iTableID = (int)(myevent[0]);
		myevent[0] = SearchTableID(iTableID);
	}

	public Transform SearchTableID(int iTableID)
	{
		// This is a linear scan that returns the first match in Hashtable order. That order is
		// unspecified, so when several NPCs share a table id, any one of them may be returned.
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			Status status = (object)(transform.GetComponent(typeof(Status))) as Status;
			if (!(status == null ) && status.iTableID == iTableID) {
				return transform;
			}
		}
		return null ;
	}

	private void ReceiveMarkIconType(cnEvent myevent)
	{
		int num = (int)(myevent[0]);
		// Every NPC whose table type equals the argument gets an icon built from its table's
		// m_iEffect value.
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if (npcMoveController.pTable.m_iNpcType == num) {
				npcMoveController.MakeGameIcon(npcMoveController.pTable.m_iEffect);
			}
		}
	}

	private void ReceiveDelIconType(cnEvent myevent)
	{
		int num = (int)(myevent[0]);
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if (npcMoveController.pTable.m_iNpcType == num) {
				// Destroys the icon object of each matching NPC. This method does not reassign the
				// pEffectGameIcon field.
				UnityEngine.Object.Destroy(npcMoveController.pEffectGameIcon);
			}
		}
	}

	public void Delete(int ID)
	{
		// The entry leaves member before Destroy, which Unity defers to the end of the frame, so
		// the object can no longer be found even while it still exists. Any LoadNpcList entry
		// stays; LoadNpcModel skips it once Unity reports the controller as destroyed.
		if (member.ContainsKey(ID)) {
			Transform transform = (Transform)(member[ID]);
			member.Remove(ID);
			UnityEngine.Object.Destroy(transform.gameObject);
		}
	}

	public void DelayDelete(int ID)
	{
		// The id stays in member. If the NPC has no AppearEffect, nothing happens.
		if (member.ContainsKey(ID)) {
			Transform transform = (Transform)(member[ID]);
			AppearEffect appearEffect = (object)(transform.GetComponent(typeof(AppearEffect))) as AppearEffect;
			if ((bool)appearEffect) {
				appearEffect.Delete();
			}
		}
	}

	public void RemoveAll(cnEvent myevent)
	{
		// Destroy does not change member, so enumerating the table while destroying is fine. The
		// table is cleared afterwards, in one step.
		foreach (DictionaryEntry pair in member) {
			UnityEngine.Object.Destroy(((Transform)(pair.Value)).gameObject);
		}
		member.Clear();
		// Emptying the load queue makes LoadNpcModel go back to waiting instead of loading NPCs
		// that are gone.
		LoadNpcList.Clear();
	}

	public Transform Search(int iID)
	{
		if (member.ContainsKey(iID)) {
			Transform result = (Transform)(member[iID]);
			return result;
		}
		return null ;
	}

	/// <summary>
	/// Fills n1 with NPCs inside the caller's view cone and view distance, and n2 with NPCs inside
	/// its attack cone and attack range. Both cones are measured from an eye point on obj around
	/// the camera's horizontal forward direction.
	/// </summary>
	public void GetConeList(SearchList n1, SearchList n2, Transform obj)
	{
		Vector3 vector = obj.position;
		// Eye height comes from half the CharacterController height, else half the
		// NpcMoveController height, else a fixed 0.8 above the base.
		CharacterController characterController = (object)(obj.GetComponent(typeof(CharacterController))) as CharacterController;
		if (null != characterController) {
			vector.y += characterController.height * 0.5f;
		} else {
			NpcMoveController npcMoveController = (object)(obj.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if ((bool)npcMoveController) {
				vector.y += npcMoveController.fHeight * 0.5f;
			} else {
				vector.y += 0.8f;
			}
		}
		// Rotating +Z by the camera and dropping y gives a flat forward vector, so camera pitch
		// does not narrow the cone. For example, a camera pitched down 30° along +Z gives (0,
		// -0.5, 0.866), which becomes (0, 0, 1).
		Vector3 lhs = new Vector3(0f, 0f, 1f);
		Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, Camera.main.transform.rotation, Vector3.one);
		lhs = m.MultiplyVector(lhs);
		lhs.y = 0f;
		lhs.Normalize();
		cnAvatarStatus avatarStatus = (object)(obj.GetComponent(typeof(cnAvatarStatus))) as cnAvatarStatus;
		// Without cnAvatarStatus there are no view or attack limits, so the method returns with
		// both lists untouched.
		if (avatarStatus == null ) {
			return;
		}
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			Status status = (object)(transform.GetComponent(typeof(Status))) as Status;
			if (status == null ) {
				continue;
			}
			PrintName printName = (object)(transform.GetComponent(typeof(PrintName))) as PrintName;
			// Icons are reset on every NPC that has a Status, including dead or filtered ones,
			// before any test. This clears marks left from the previous query.
			printName.SetCombatIcon(-1);
			printName.SetSkillIcon(false);
			if (!status.IsLive()) {
				continue;
			}
			// NPCs in special state 4 or 2 are never targets, and neither are types above 110 or
			// type 25.
			if (status.CheckSpecialState(4)) {
				continue;
			}
			if (status.CheckSpecialState(2)) {
				continue;
			}
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if (npcMoveController == null ) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType > 110) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType == 25) {
				continue;
			}
			// The aim point moves vertically into the NPC's span from y to y + fHeight. For an NPC
			// at y 0, height 2 and eye at 3, the aim point y is 2. If the eye height equals either
			// end exactly, no branch matches and the base height is kept.
			Vector3 vector2 = transform.position;
			if (transform.position.y < vector.y && vector.y < transform.position.y + npcMoveController.fHeight) {
				vector2.y = vector.y;
			} else if (transform.position.y > vector.y) {
				vector2.y = transform.position.y;
			} else if (transform.position.y + npcMoveController.fHeight < vector.y) {
				vector2.y = transform.position.y + npcMoveController.fHeight;
			}
			vector2 -= vector;
			Vector3 normalized = vector2;
			normalized.Normalize();
			// Acos of the dot product gives the angle off forward in radians, from 0 to π. The
			// view angle therefore works as a half-angle: 60 allows 60° either side.
			float f = Vector3.Dot(normalized, lhs);
			float num = Mathf.Acos(f);
			// Distance is recorded on Status for every candidate that reaches this point, whether
			// or not it is added.
			status.SetDistance(vector2.magnitude);
			// A target inside its own radius of the eye joins n1 regardless of angle or
			// obstruction.
			if (vector2.sqrMagnitude < npcMoveController.fRadius * npcMoveController.fRadius) {
				n1.Add(transform);
			} else if (num <= CoordUtil.DegreeToRad(avatarStatus.iViewAnge)) {
				// Reach is the larger of the NPC's radius and half its height, plus the view
				// distance converted from server units. For radius 0.5 and height 2 the base term
				// is 1.
				float num2 = Mathf.Max(npcMoveController.fRadius, npcMoveController.fHeight * 0.5f) + (float)CoordUtil.Distance_SToC(avatarStatus.iViewDistance);
				if (vector2.sqrMagnitude < num2 * num2) {
					// The ray stops fRadius short of the aim point. A hit here runs continue, so
					// an obstructed NPC is also skipped for the n2 test below.
					if (Physics.Raycast(vector, normalized, vector2.magnitude - npcMoveController.fRadius, hitMask)) {
						continue;
					}
					n1.Add(transform);
				}
			}
			if (vector2.sqrMagnitude < npcMoveController.fRadius * npcMoveController.fRadius) {
				n2.Add(transform);
			} else if (num <= CoordUtil.DegreeToRad(avatarStatus.CurAttrib.iAttackAngle)) {
				float num3 = Mathf.Max(npcMoveController.fRadius, npcMoveController.fHeight * 0.5f) + (float)CoordUtil.Distance_SToC(avatarStatus.CurAttrib.iAttackRange);
				if (vector2.sqrMagnitude < num3 * num3 && ((!Physics.Raycast(vector, normalized, vector2.magnitude - npcMoveController.fRadius, hitMask)))) {
					n2.Add(transform);
				}
			}
		}
		// Both lists are ordered by SearchList.Sort.
		n1.Sort();
		n2.Sort();
	}

	/// <summary>
	/// The same as the SearchList overload, except that the measured angle is multiplied by 1.1 and
	/// the lists are sorted with AvatarUtil.SortAvatar. The lists are filled in place; ref does not
	/// replace them.
	/// </summary>
	public void GetConeList(ref ArrayList n1, ref ArrayList n2, Transform obj)
	{
		Vector3 vector = obj.position;
		CharacterController characterController = (object)(obj.GetComponent(typeof(CharacterController))) as CharacterController;
		if (null != characterController) {
			vector.y += characterController.height * 0.5f;
		} else {
			NpcMoveController npcMoveController = (object)(obj.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if ((bool)npcMoveController) {
				vector.y += npcMoveController.fHeight * 0.5f;
			} else {
				vector.y += 0.8f;
			}
		}
		Vector3 lhs = new Vector3(0f, 0f, 1f);
		Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, Camera.main.transform.rotation, Vector3.one);
		lhs = m.MultiplyVector(lhs);
		lhs.y = 0f;
		lhs.Normalize();
		cnAvatarStatus avatarStatus = (object)(obj.GetComponent(typeof(cnAvatarStatus))) as cnAvatarStatus;
		if (avatarStatus == null ) {
			return;
		}
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			Status status = (object)(transform.GetComponent(typeof(Status))) as Status;
			if (status == null ) {
				continue;
			}
			PrintName printName = (object)(transform.GetComponent(typeof(PrintName))) as PrintName;
			printName.SetCombatIcon(-1);
			printName.SetSkillIcon(false);
			if (!status.IsLive()) {
				continue;
			}
			if (status.CheckSpecialState(4)) {
				continue;
			}
			if (status.CheckSpecialState(2)) {
				continue;
			}
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if (npcMoveController == null ) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType > 110) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType == 25) {
				continue;
			}
			Vector3 vector2 = transform.position;
			if (transform.position.y < vector.y && vector.y < transform.position.y + npcMoveController.fHeight) {
				vector2.y = vector.y;
			} else if (transform.position.y > vector.y) {
				vector2.y = transform.position.y;
			} else if (transform.position.y + npcMoveController.fHeight < vector.y) {
				vector2.y = transform.position.y + npcMoveController.fHeight;
			}
			vector2 -= vector;
			Vector3 normalized = vector2;
			normalized.Normalize();
			float f = Vector3.Dot(normalized, lhs);
			// The factor 1.1 narrows the cone: with a view angle of 60°, a target passes only up
			// to about 54.5° off forward.
			float num = Mathf.Acos(f) * 1.1f;
			status.SetDistance(vector2.magnitude);
			if (vector2.sqrMagnitude < npcMoveController.fRadius * npcMoveController.fRadius) {
				n1.Add(transform);
			} else if (num <= CoordUtil.DegreeToRad(avatarStatus.iViewAnge)) {
				float num2 = Mathf.Max(npcMoveController.fRadius, npcMoveController.fHeight * 0.5f) + (float)CoordUtil.Distance_SToC(avatarStatus.iViewDistance);
				if (vector2.sqrMagnitude < num2 * num2) {
					if (Physics.Raycast(vector, normalized, vector2.magnitude - npcMoveController.fRadius, hitMask)) {
						continue;
					}
					n1.Add(transform);
				}
			}
			if (vector2.sqrMagnitude < npcMoveController.fRadius * npcMoveController.fRadius) {
				n2.Add(transform);
			} else if (num <= CoordUtil.DegreeToRad(avatarStatus.CurAttrib.iAttackAngle)) {
				float num3 = Mathf.Max(npcMoveController.fRadius, npcMoveController.fHeight * 0.5f) + (float)CoordUtil.Distance_SToC(avatarStatus.CurAttrib.iAttackRange);
				if (vector2.sqrMagnitude < num3 * num3 && ((!Physics.Raycast(vector, normalized, vector2.magnitude - npcMoveController.fRadius, hitMask)))) {
					n2.Add(transform);
				}
			}
		}
		AvatarUtil.SortAvatar(n1);
		AvatarUtil.SortAvatar(n2);
	}

	/// <summary>
	/// Skill targeting uses obj's own facing instead of the camera's and also skips team 1. There
	/// is no inside-radius shortcut and no raycast, so walls do not block a target.
	/// </summary>
	public void GetSkillConeList(SearchList n1, float angle, float distance, Transform obj)
	{
		Vector3 vector = obj.position;
		CharacterController characterController = (object)(obj.GetComponent(typeof(CharacterController))) as CharacterController;
		if (null != characterController) {
			vector.y += characterController.height * 0.5f;
		} else {
			NpcMoveController npcMoveController = (object)(obj.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if ((bool)npcMoveController) {
				vector.y += npcMoveController.fHeight * 0.5f;
			} else {
				vector.y += 0.8f;
			}
		}
		Vector3 lhs = new Vector3(0f, 0f, 1f);
		Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, obj.rotation, Vector3.one);
		lhs = m.MultiplyVector(lhs);
		lhs.y = 0f;
		lhs.Normalize();
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			Status status = (object)(transform.GetComponent(typeof(Status))) as Status;
			if (status == null ) {
				continue;
			}
			if (!status.IsLive()) {
				continue;
			}
			if (status.CheckSpecialState(4)) {
				continue;
			}
			if (status.CheckSpecialState(2)) {
				continue;
			}
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if (npcMoveController == null ) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType > 110) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType == 25) {
				continue;
			}
			if (npcMoveController.pTable.m_iTeam == 1) {
				continue;
			}
			Vector3 vector2 = transform.position;
			if (transform.position.y < vector.y && vector.y < transform.position.y + npcMoveController.fHeight) {
				vector2.y = vector.y;
			} else if (transform.position.y > vector.y) {
				vector2.y = transform.position.y;
			} else if (transform.position.y + npcMoveController.fHeight < vector.y) {
				vector2.y = transform.position.y + npcMoveController.fHeight;
			}
			vector2 -= vector;
			Vector3 normalized = vector2;
			normalized.Normalize();
			float f = Vector3.Dot(normalized, lhs);
			float num = Mathf.Acos(f);
			status.SetDistance(vector2.magnitude);
			// Converts degrees as angle / 180 × 3.14; an angle of 90 allows about 1.57 radians
			// either side.
			if (num <= angle / 180f * 3.14f) {
				// Reach is max(fRadius, fHeight / 2) plus the caller's distance, compared squared
				// against the offset to the aim point.
				float num2 = Mathf.Max(npcMoveController.fRadius, npcMoveController.fHeight * 0.5f) + distance;
				if (vector2.sqrMagnitude < num2 * num2) {
					n1.Add(transform);
				}
			}
		}
		n1.Sort();
	}

	/// <summary>
	/// Matches the SearchList overload above, except that results are sorted with
	/// AvatarUtil.SortAvatar.
	/// </summary>
	public void GetSkillConeList(ref ArrayList n1, float angle, float distance, Transform obj)
	{
		Vector3 vector = obj.position;
		CharacterController characterController = (object)(obj.GetComponent(typeof(CharacterController))) as CharacterController;
		if (null != characterController) {
			vector.y += characterController.height * 0.5f;
		} else {
			NpcMoveController npcMoveController = (object)(obj.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if ((bool)npcMoveController) {
				vector.y += npcMoveController.fHeight * 0.5f;
			} else {
				vector.y += 0.8f;
			}
		}
		Vector3 lhs = new Vector3(0f, 0f, 1f);
		Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, obj.rotation, Vector3.one);
		lhs = m.MultiplyVector(lhs);
		lhs.y = 0f;
		lhs.Normalize();
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			Status status = (object)(transform.GetComponent(typeof(Status))) as Status;
			if (status == null ) {
				continue;
			}
			if (!status.IsLive()) {
				continue;
			}
			if (status.CheckSpecialState(4)) {
				continue;
			}
			if (status.CheckSpecialState(2)) {
				continue;
			}
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if (npcMoveController == null ) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType > 110) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType == 25) {
				continue;
			}
			if (npcMoveController.pTable.m_iTeam == 1) {
				continue;
			}
			Vector3 vector2 = transform.position;
			if (transform.position.y < vector.y && vector.y < transform.position.y + npcMoveController.fHeight) {
				vector2.y = vector.y;
			} else if (transform.position.y > vector.y) {
				vector2.y = transform.position.y;
			} else if (transform.position.y + npcMoveController.fHeight < vector.y) {
				vector2.y = transform.position.y + npcMoveController.fHeight;
			}
			vector2 -= vector;
			Vector3 normalized = vector2;
			normalized.Normalize();
			float f = Vector3.Dot(normalized, lhs);
			float num = Mathf.Acos(f);
			status.SetDistance(vector2.magnitude);
			if (num <= angle / 180f * 3.14f) {
				float num2 = Mathf.Max(npcMoveController.fRadius, npcMoveController.fHeight * 0.5f) + distance;
				if (vector2.sqrMagnitude < num2 * num2) {
					n1.Add(transform);
				}
			}
		}
		AvatarUtil.SortAvatar(n1);
	}

	/// <summary>
	/// Distance runs from kPt to the NPC's base position with no height adjustment. For radius 0.5
	/// and height 3, the threshold is 1.5 + fNear; with fNear 2 an NPC 3 units away is added.
	/// </summary>
	public void GetNearListAnyTeam(ref ArrayList nearlist, Vector3 kPt, float fNear)
	{
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			Status status = (object)(transform.GetComponent(typeof(Status))) as Status;
			if (status == null ) {
				continue;
			}
			if (!status.IsLive()) {
				continue;
			}
			if (status.CheckSpecialState(4)) {
				continue;
			}
			if (status.CheckSpecialState(2)) {
				continue;
			}
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if (npcMoveController == null ) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType > 110) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType == 25) {
				continue;
			}
			Vector3 rhs = transform.position - kPt;
			float num = Mathf.Max(npcMoveController.fRadius, npcMoveController.fHeight * 0.5f) + fNear;
			status.SetDistance(rhs.magnitude);
			if (rhs.sqrMagnitude < num * num) {
				nearlist.Add(transform);
			}
		}
		AvatarUtil.SortAvatar(nearlist);
	}

	/// <summary>
	/// The same filtering and distance test as the ArrayList overload, ordered with
	/// SearchList.Sort.
	/// </summary>
	public void GetNearListAnyTeam(SearchList nearlist, Vector3 kPt, float fNear)
	{
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			Status status = (object)(transform.GetComponent(typeof(Status))) as Status;
			if (status == null ) {
				continue;
			}
			if (!status.IsLive()) {
				continue;
			}
			if (status.CheckSpecialState(4)) {
				continue;
			}
			if (status.CheckSpecialState(2)) {
				continue;
			}
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if (npcMoveController == null ) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType > 110) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType == 25) {
				continue;
			}
			Vector3 rhs = transform.position - kPt;
			float num = Mathf.Max(npcMoveController.fRadius, npcMoveController.fHeight * 0.5f) + fNear;
			status.SetDistance(rhs.magnitude);
			if (rhs.sqrMagnitude < num * num) {
				nearlist.Add(transform);
			}
		}
		nearlist.Sort();
	}

	/// <summary>
	/// Besides skipping team 1, this measures to a point half the NPC's height above its base. With
	/// kPt level with the base and height 2, the offset gains 1 in y before the length test.
	/// </summary>
	public void GetNearListMobTeam(ref ArrayList nearlist, Vector3 kPt, float fNear)
	{
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			Status status = (object)(transform.GetComponent(typeof(Status))) as Status;
			if (status == null ) {
				continue;
			}
			if (!status.IsLive()) {
				continue;
			}
			if (status.CheckSpecialState(4)) {
				continue;
			}
			if (status.CheckSpecialState(2)) {
				continue;
			}
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if (npcMoveController == null ) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType > 110) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType == 25) {
				continue;
			}
			if (npcMoveController.pTable.m_iTeam == 1) {
				continue;
			}
			Vector3 rhs = transform.position - kPt;
			rhs.y += npcMoveController.fHeight * 0.5f;
			float num = Mathf.Max(npcMoveController.fRadius, npcMoveController.fHeight * 0.5f) + fNear;
			status.SetDistance(rhs.magnitude);
			if (rhs.magnitude < num) {
				nearlist.Add(transform);
			}
		}
		AvatarUtil.SortAvatar(nearlist);
	}

	/// <summary>
	/// The same as the ArrayList mob-team query, ordered with SearchList.Sort.
	/// </summary>
	public void GetNearListMobTeam(SearchList nearlist, Vector3 kPt, float fNear)
	{
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			Status status = (object)(transform.GetComponent(typeof(Status))) as Status;
			if (status == null ) {
				continue;
			}
			if (!status.IsLive()) {
				continue;
			}
			if (status.CheckSpecialState(4)) {
				continue;
			}
			if (status.CheckSpecialState(2)) {
				continue;
			}
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if (npcMoveController == null ) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType > 110) {
				continue;
			}
			if (npcMoveController.pTable.m_iNpcType == 25) {
				continue;
			}
			if (npcMoveController.pTable.m_iTeam == 1) {
				continue;
			}
			Vector3 rhs = transform.position - kPt;
			rhs.y += npcMoveController.fHeight * 0.5f;
			float num = Mathf.Max(npcMoveController.fRadius, npcMoveController.fHeight * 0.5f) + fNear;
			status.SetDistance(rhs.magnitude);
			if (rhs.magnitude < num) {
				nearlist.Add(transform);
			}
		}
		nearlist.Sort();
	}

	/// <summary>
	/// Dead NPCs are included, and types and teams are not filtered; only Status and special states
	/// 4 and 2 exclude an NPC. The list is left unsorted.
	/// </summary>
	public void GetNearListAnyTeamAnyType(SearchList nearlist, Vector3 kPt, float fNear)
	{
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			Status status = (object)(transform.GetComponent(typeof(Status))) as Status;
			if (status == null ) {
				continue;
			}
			if (status.CheckSpecialState(4)) {
				continue;
			}
			if (status.CheckSpecialState(2)) {
				continue;
			}
			Vector3 rhs = transform.position - kPt;
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			float num = Mathf.Max(npcMoveController.fRadius, npcMoveController.fHeight * 0.5f) + fNear;
			status.SetDistance(rhs.magnitude);
			if (rhs.sqrMagnitude < num * num) {
				nearlist.Add(transform);
			}
		}
	}

	/// <summary>
	/// The ArrayList twin of the query above: same filter, same distance rule, no sorting.
	/// </summary>
	public void GetNearListAnyTeamAnyType(ref ArrayList nearlist, Vector3 kPt, float fNear)
	{
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			Status status = (object)(transform.GetComponent(typeof(Status))) as Status;
			if (status == null ) {
				continue;
			}
			if (status.CheckSpecialState(4)) {
				continue;
			}
			if (status.CheckSpecialState(2)) {
				continue;
			}
			Vector3 rhs = transform.position - kPt;
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			float num = Mathf.Max(npcMoveController.fRadius, npcMoveController.fHeight * 0.5f) + fNear;
			status.SetDistance(rhs.magnitude);
			if (rhs.sqrMagnitude < num * num) {
				nearlist.Add(transform);
			}
		}
	}

	/// <summary>
	/// Runs for the object's lifetime and loads one NPC model at a time. While the queue is empty
	/// it yields a frame per check.
	/// </summary>
	private IEnumerator LoadNpcModel()
	{
		while (true) {
			while (LoadNpcList.Count <= 0) {
				yield return 0;
			}
			Transform transform = UserContainer.GetPlayer();
			float num = 0f;
			float num2 = 1000000f;
			// The head of the queue is the fallback when there is no player or no live entry.
			NpcMoveController npcMoveController = (NpcMoveController)(LoadNpcList[0]);
			NpcMoveController nearest = null ;
			if ((bool)transform) {
				int index = 0;
				nearest = null ;
				num2 = 1000000f;
				// Picks the live entry nearest the player. With A 20 units away and B 5 units
				// away, B is removed and loaded first.
				for (int i = 0; i < LoadNpcList.Count; i++) {
					NpcMoveController npcMoveController2 = (NpcMoveController)(LoadNpcList[i]);
					if (!(npcMoveController2 == null )) {
						num = (npcMoveController2.transform.position - transform.position).magnitude;
						if (num < num2) {
							num2 = num;
							nearest = npcMoveController2;
							index = i;
						}
					}
				}
				if ((bool)nearest) {
					LoadNpcList.RemoveAt(index);
					npcMoveController = nearest;
				}
			}
			// If there is no player or no live entry, the head is dropped from the queue and used
			// instead.
			if (nearest == null ) {
				LoadNpcList.RemoveAt(0);
			}
			// A destroyed controller fails Unity's null check and is skipped without yielding, so
			// several such entries can drain in one frame.
			if (!npcMoveController) {
				continue;
			}
			float fLoadTime = Time.time;
			bool bError;
			// Tables with m_iHNpc 0 build from the mesh row through SetupNPC; other tables use the
			// pHNpcTables row at m_iHNpcNum through WearItems. Both run as coroutines on the NPC
			// itself.
			if (npcMoveController.pTable.m_iHNpc == 0) {
				npcMoveController.StartCoroutine(npcMoveController.SetupNPC(npcMoveController.pMeshTable, npcMoveController.pTable));
				bError = true;
				// Waits until the load completes, the NPC is destroyed, or 15 seconds pass. The
				// timer restarts on every frame in which the game is not ready for play, so only
				// time in play counts toward the timeout.
				while ((bool)npcMoveController && ((bool)npcMoveController.gameObject && (!npcMoveController.bLoadComplete && bError))) {
					if (!GameFrame.IsReadyForPlay()) {
						fLoadTime = Time.time;
					}
					if (Time.time - fLoadTime > 15f) {
						Logger.Log("NpcModel Load time out " + npcMoveController.pTable.m_iMesh + "time " + Time.time + " fLoadTime " + fLoadTime);
						bError = false;
					}
					yield return 0;
				}
			} else {
				Logger.Log("nc.pTable.m_iHNpcNum " + npcMoveController.pTable.m_iHNpcNum);
				HNpcTableElement hNpcTable = pHNpcTables.TableElement[npcMoveController.pTable.m_iHNpcNum];
				npcMoveController.StartCoroutine(npcMoveController.WearItems(hNpcTable));
				bError = true;
				while ((bool)npcMoveController && ((bool)npcMoveController.gameObject && (!npcMoveController.bLoadComplete && bError))) {
					if (!GameFrame.IsReadyForPlay()) {
						fLoadTime = Time.time;
					}
					if (Time.time - fLoadTime > 15f) {
						Logger.Log("HNpcModel Load time out " + npcMoveController.pTable.m_iHNpcNum + "time " + Time.time + " fLoadTime " + fLoadTime);
						bError = false;
					}
					yield return 0;
				}
			}
		}
	}

	public void Add(sNPCAppearanceData Data)
	{
		// Any NPC with the same id is removed first, so a resent appearance replaces it. With HP 0
		// or less, the old NPC is gone and no new one is made.
		Delete(Data.iNPC_ID);
		if (Data.iHP <= 0) {
			return;
		}
		if (null == npcscripts) {
			npcscripts = (NpcTableScript)TableContainer.GetTable(10);
		}
		NpcTableElement npcTableElement = (NpcTableElement)(npcscripts.GetAt(0, Data.iNPCType));
		// An unknown NPC type returns before anything is instantiated or registered.
		if (null == npcTableElement) {
			Logger.Log("npc table load error :" + Data.iNPCType);
			return;
		}
		MeshNameElement meshNameElement = null ;
		meshNameElement = (MeshNameElement)(npcscripts.GetAt(2, npcTableElement.m_iMesh));
		StringTableElement stringTableElement = (StringTableElement)(npcscripts.GetAt(1, npcTableElement.m_iNpcName));
		StringTableElement stringTableElement2 = null ;
		Vector3 kPt = default(Vector3);
		// Converts the server coordinates into the client position kPt used for spawning.
		CoordUtil.ServerToClient(ref Data.iX, ref Data.iY, ref Data.iZ, ref kPt);
		if (npcTableElement.m_iBarkerNumber > 0) {
			stringTableElement2 = (StringTableElement)(npcscripts.GetAt(4, npcTableElement.m_iBarkerNumber));
		}
		// NPCs with a type below 100 spawn 1 unit higher than the converted position.
		if (npcTableElement.m_iNpcType < 100) {
			kPt.y += 1f;
		}
		Transform transform;
		if (npcTableElement.m_iHNpc == 0) {
			// Tables with m_iHNpc 0 use pNpcPrefab; others use pHNpcPrefab. Yaw is iAngle + 180
			// degrees in both cases.
			transform = ((Transform)(UnityEngine.Object.Instantiate(pNpcPrefab, kPt, Quaternion.Euler(0f, Data.iAngle + 180, 0f))));
		} else {
			transform = ((Transform)(UnityEngine.Object.Instantiate(pHNpcPrefab, kPt, Quaternion.Euler(0f, Data.iAngle + 180, 0f))));
		}
		NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
		npcMoveController.ServerStartPos = kPt;
		if (null != npcMoveController) {
			npcMoveController.Goto(kPt, 4f);
			npcMoveController.pTable = npcTableElement;
			npcMoveController.pStringTable = stringTableElement;
			npcMoveController.pIconTable = (IconElement)(npcscripts.GetAt(3, npcTableElement.m_iIcon1));
			npcMoveController.pBarkerTable = stringTableElement2;
			npcMoveController.pMeshTable = meshNameElement;
			npcMoveController.SetForceAngle(Data.iAngle + 180);
			// Table sizes are scaled by 0.01, so m_iRadius 50 gives a radius of 0.5. The queries
			// depend on these values.
			npcMoveController.fRadius = (float)(npcTableElement.m_iRadius) * 0.01f;
			npcMoveController.fHeight = (float)(npcTableElement.m_iHeight) * 0.01f;
			npcMoveController.SetStartAngle();
		}
		Status status = (object)(transform.GetComponent(typeof(Status))) as Status;
		if (null != status) {
			// Status receives the table id, team, HP, style, level and id that SearchTableID and
			// the queries read.
			status.iType = 3;
			status.iTableID = Data.iNPCType;
			status.iTeam = npcTableElement.m_iTeam;
			status.iCurHP = Data.iHP;
			status.iMaxHP = npcTableElement.m_iHP;
			status.iStyle = npcTableElement.m_iNpcStyle;
			status.iLevel = npcTableElement.m_iNpcLevel;
			status.iID = Data.iNPC_ID;
			status.iBarkerType = Data.iBarkerType;
		}
		DamageMotion damageMotion = (object)(transform.GetComponent(typeof(DamageMotion))) as DamageMotion;
		damageMotion.SetShadow();
		PrintName printName = (object)(transform.GetComponent(typeof(PrintName))) as PrintName;
		if ((bool)printName) {
			// In the editor, or when bViewMOBId is set, the NPC id is appended to the label. Team
			// 1 uses style 3 and all other teams style 4.
			if (Application.isEditor || bViewMOBId) {
				if (npcTableElement.m_iTeam != 1) {
					printName.SetName(stringTableElement.m_strName + " : " + status.iID, 4);
				} else if (stringTableElement == null ) {
					printName.SetName("John Doe : " + status.iID, 3);
					Logger.LogError("NPC ID: " + status.iID + " has a null name");
				} else {
					printName.SetName(stringTableElement.m_strName + " : " + status.iID, 3);
				}
			} else {
				if (npcTableElement.m_iTeam != 1) {
					printName.SetName(stringTableElement.m_strName, 4);
				} else {
					printName.SetName(stringTableElement.m_strName, 3);
				}
			}
			// Labels are hidden for types 100 and above and for types 7, 8, 9, 17 and 25.
			if (npcTableElement.m_iNpcType >= 100 || npcTableElement.m_iNpcType == 17 || npcTableElement.m_iNpcType == 7 || npcTableElement.m_iNpcType == 9 || npcTableElement.m_iNpcType == 8 || npcTableElement.m_iNpcType == 25) {
				printName.bDrawName = false;
			} else {
				printName.bDrawName = true;
			}
		}
		// The NPC is queued for loading and registered only after all setup has succeeded, so an
		// early return leaves neither list changed.
		LoadNpcList.Add(npcMoveController);
		member.Add(Data.iNPC_ID, transform);
	}

	public void SendToElement(cnEvent myevent)
	{
		// The whole event is forwarded to the NPC's controller. For an unknown id the event is
		// cleared, so the caller sees an empty result.
		int ID = (int)(myevent[0]);
		Transform transform = Search(ID);
		if ((bool)(UnityEngine.Object)transform) {
			NpcMoveController npcMoveController = (object)(transform.GetComponent(typeof(NpcMoveController))) as NpcMoveController;
			if ((bool)npcMoveController) {
				npcMoveController.ReceiveEvent(myevent);
			}
		} else {
			myevent.Clear();
		}
	}

	/// <summary>
	/// Meant to be called from an OnGUI method.
	/// </summary>
	public static void OnOwnGUI()
	{
		ms_npcContainer.DrawAll();
	}

	private void DrawAll()
	{
		// Drawing happens only on Repaint events, so layout and input passes do no work.
		if (Event.current.type != EventType.Repaint) {
			return;
		}
		// All names are drawn in a first pass and all barker text in a second. Because IMGUI draws
		// in call order, barker text appears above every name.
		foreach (DictionaryEntry pair in member) {
			Transform transform = (Transform)(pair.Value);
			PrintName printName = (object)(transform.GetComponent(typeof(PrintName))) as PrintName;
			printName.DrawAll();
		}
		foreach (DictionaryEntry pair2 in member) {
			Transform transform = (Transform)(pair2.Value);
			PrintName printName = (object)(transform.GetComponent(typeof(PrintName))) as PrintName;
			printName.DrawBarker();
		}
	}
}
