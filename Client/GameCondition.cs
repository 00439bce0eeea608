using UnityEngine;
using System.Collections;

/// <summary>
/// The player's game conditions (eCondition bits, with an optional check that runs every frame until
/// it reports 1) and the cool times: one slot per eCoolTime, the class skills by skill number and
/// cool type, and the items by the skill they trigger. A cool time is running while less than its
/// maximum has passed since its start time.
/// </summary>
public class GameCondition
{
	/// <summary>
	/// The two jump slots of eCoolTime, as the movement code names them.
	/// </summary>
	public enum CDTYPE_GLOBAL
	{
		NormalJUMP = eCoolTime.eCoolTime_Jump,
		NVJUMP = eCoolTime.eCoolTime_DJump,
	}

	static float[] fCoolTime = new float[(int)eCoolTime.eCoolTime_Max];
	static float[] fCoolTimeMax = new float[(int)eCoolTime.eCoolTime_Max];

	static long iCondition;
	static ArrayList updateConditions = new ArrayList();

	static Hashtable classSkillTime = new Hashtable();
	static Hashtable classSkillCoolTime = new Hashtable();
	static Hashtable itemCoolTime = new Hashtable();

	/// <summary>
	/// Clears every condition and cool time; each slot starts free, with a maximum of one second.
	/// </summary>
	public static void InitCoolTime()
	{
		for (int i = 0; i < fCoolTime.Length; i++)
		{
			fCoolTimeMax[i] = 1.0f;
			fCoolTime[i] = Time.time - fCoolTimeMax[i];
		}
		iCondition = 0;
		updateConditions.Clear();
		classSkillTime.Clear();
		classSkillCoolTime.Clear();
		itemCoolTime.Clear();
	}

	public static bool IsCoolTime(int i)
	{
		return (Time.time - fCoolTime[i]) < fCoolTimeMax[i];
	}

	/// <summary>
	/// The time the slot's cool time started.
	/// </summary>
	public static float GetCoolTime(int i)
	{
		return fCoolTime[i];
	}

	public static void SetCoolTime(int i, float fStart)
	{
		fCoolTime[i] = fStart;
	}

	public static float GetCoolTimeMax(int i)
	{
		return fCoolTimeMax[i];
	}

	public static void SetCoolTimeMax(int i, float fMax)
	{
		fCoolTimeMax[i] = fMax;
	}

	/// <summary>
	/// Starts the slot's cool time now.
	/// </summary>
	public static void SetUpdateCoolTime(int i)
	{
		fCoolTime[i] = Time.time;
	}

	/// <summary>
	/// A call on the slot: true while its cool time runs (the call is refused); otherwise the cool
	/// time starts now and the answer is false.
	/// </summary>
	public static bool IsCallCoolTime(int i)
	{
		if (IsCoolTime(i))
			return true;
		SetUpdateCoolTime(i);
		return false;
	}

	static float Remain(Hashtable table, int key)
	{
		if (!table.ContainsKey(key))
			return 0.0f;
		float fEnd = (float)table[key];
		return Mathf.Max(0.0f, fEnd - Time.time);
	}

	/// <summary>
	/// Seconds left of the class skill's own time (its animation), 0 when it is over.
	/// </summary>
	public static float IsClassSkillTime(int iSkill)
	{
		return Remain(classSkillTime, iSkill);
	}

	/// <summary>
	/// Seconds left of the cool time shared by the skills of this cool type, 0 when it is over.
	/// </summary>
	public static float IsClassSkillCoolTime(int iCoolType)
	{
		return Remain(classSkillCoolTime, iCoolType);
	}

	/// <summary>
	/// A call of a class skill: true while the skill or its cool type is still running; otherwise
	/// both start now (the skill for fSkillTime seconds, its cool type for fCoolTime) and the answer
	/// is false.
	/// </summary>
	public static bool IsClassSkillCallCoolTime(int iSkill, float fSkillTime, int iCoolType, float fCoolTime)
	{
		if (IsClassSkillTime(iSkill) > 0.0f || IsClassSkillCoolTime(iCoolType) > 0.0f)
			return true;
		classSkillTime[iSkill] = Time.time + fSkillTime;
		classSkillCoolTime[iCoolType] = Time.time + fCoolTime;
		return false;
	}

	/// <summary>
	/// A use of an item that triggers iLinkSkill: true while that skill's cool time runs; otherwise
	/// it starts for the skill table's cool time (in tenths of a second) and the answer is false.
	/// </summary>
	public static bool IsItemCoolTime(int iLinkSkill)
	{
		sItemCoolTime cool = itemCoolTime[iLinkSkill] as sItemCoolTime;
		if (cool != null && Time.time < cool.TimeMax)
			return true;

		SkillElement skill = TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, iLinkSkill) as SkillElement;
		if (skill == null || skill.m_iCoolTime <= 0)
			return false;

		cool = new sItemCoolTime();
		cool.CoolTimeMax = skill.m_iCoolTime * 0.1f;
		cool.TimeMax = Time.time + cool.CoolTimeMax;
		itemCoolTime[iLinkSkill] = cool;
		return false;
	}

	/// <summary>
	/// Shades the part of a slot's rect that is still cooling (a full rect just after use, none once
	/// the item's cool time is over) and shows the seconds left.
	/// </summary>
	public static void QuickItemCool(Rect rect, int iItemID)
	{
		if (iItemID <= 0)
			return;
		GeneralItemElement item = TableContainer.GetTableData((int)TableContainer.TableObject.GeneralItemTable, 0, iItemID) as GeneralItemElement;
		if (item == null)
			return;
		sItemCoolTime cool = itemCoolTime[item.m_iLinkSkill] as sItemCoolTime;
		if (cool == null || Time.time >= cool.TimeMax || cool.CoolTimeMax <= 0.0f)
			return;

		float fLeft = cool.TimeMax - Time.time;
		Rect shade = rect;
		shade.height = rect.height * (fLeft / cool.CoolTimeMax);
		shade.y = rect.y + rect.height - shade.height;
		GUI.Box(shade, "");
		GUI.Label(rect, ((int)Mathf.Ceil(fLeft)).ToString());
	}

	public static void QuickItemCool(Rect rect, InventoryManagerScript.PlayerInventoryItem item)
	{
		if (item == null || item.ItemType != InventoryManagerScript.sItemType.eItemType_General)
			return;
		QuickItemCool(rect, item.iID);
	}

	public static bool IsEventCondition(eCondition eCon)
	{
		return (iCondition & (1L << (int)eCon)) != 0;
	}

	public static void SetGameCondition(eCondition eCon, bool bSet)
	{
		if (bSet)
		{
			iCondition |= (1L << (int)eCon);
		}
		else
		{
			iCondition &= ~(1L << (int)eCon);
			// A condition that is cleared no longer needs its check.
			for (int i = updateConditions.Count - 1; i >= 0; i--)
			{
				sUpdateEventCondition up = (sUpdateEventCondition)updateConditions[i];
				if (up.sECState.iCondition == (long)eCon)
					updateConditions.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Sets or clears the condition; a set condition with a check keeps the check, with the given
	/// values, until the check returns 1 (UpdateGameCondition runs it every frame).
	/// </summary>
	public static void SetGameCondition(eCondition eCon, bool bSet, ConditionDelegate pFunc, object[] values)
	{
		SetGameCondition(eCon, false);
		if (!bSet)
			return;
		SetGameCondition(eCon, true);
		if (pFunc == null)
			return;
		sUpdateEventCondition up = new sUpdateEventCondition();
		up.pFunc = pFunc;
		up.sECState.iCondition = (long)eCon;
		if (values != null)
			up.sECState.ValueList.AddRange(values);
		updateConditions.Add(up);
	}

	/// <summary>
	/// Runs each condition's check once; a check that returns 1 is done and dropped.
	/// </summary>
	public static void UpdateGameCondition()
	{
		sUpdateEventCondition[] list = (sUpdateEventCondition[])updateConditions.ToArray(typeof(sUpdateEventCondition));
		foreach (sUpdateEventCondition up in list)
		{
			if (!updateConditions.Contains(up))
				continue;
			if (up.pFunc(up.sECState) == 1)
				updateConditions.Remove(up);
		}
	}
}
