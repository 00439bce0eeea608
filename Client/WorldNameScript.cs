/*
 * Asset of named world areas: each rectangle carries a Jalvelor name and a zone name.
 */
using UnityEngine;
using System;

[Serializable]
public class JalvelorNameData : BaseTableElement {
	public Rect Area;
	public string JalvelorName;
	public string ZoneName;
}

public class WorldNameScript : ScriptableObject {
	public JalvelorNameData[] m_pWorldNameData;
	
}
