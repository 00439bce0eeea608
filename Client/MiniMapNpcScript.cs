/*
 * Minimap NPC marker rows, each a world position and a type, stored in an asset.
 */
using System;
using UnityEngine;

[Serializable]
public class MiniMapNpcElement : BaseTableElement {
	public Vector3 kPos;                // 위치정보
	public int m_iType;					// 타입
}

public class MiniMapNpc : ScriptableObject{
	public MiniMapNpcElement[] m_pElements;
}
