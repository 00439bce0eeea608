using System;


/// <summary>
/// Instance row: map coordinates, name number, EP flag, maximum score and sort order.
/// </summary>
[Serializable]
public class InstanceElement : BaseTableElement {
	public int m_iZoneX;                   // x 좌표
	public int m_iZoneY;                   // y 좌표
	public int m_iInstanceNameID;          // 인스턴스 이름
	public int m_iIsEP;                    // 1일 경우 EP, 0일 경우 일반 인스턴스
	public int m_ScoreMax;
	public int m_SortIndex;                // outland 알파벳 순으로 sorting하기 위한 index
}

/// <summary>
/// Warp row: destination map and coordinates, level, task, mission and item limits, and a cost.
/// </summary>
[Serializable]
public class WarpElement : BaseTableElement {
	public int m_iWarpNumber;
	public int m_iWarpGroupType;
	public int m_iNpcNumber;
	public int m_iIsInstance;
	public int m_iToMapNum;
	public int m_iToX;
	public int m_iToY;
	public int m_iToZ;
	public int m_iLimit_Level;
	public int m_iLimit_TaskID;
	public int m_iMissionID;
	public int m_iLimit_ItemType;
	public int m_iLimit_ItemID;
	public int m_iLimit_UseItemType;
	public int m_iLimit_UseItemID;
	public int m_iCost;
}
