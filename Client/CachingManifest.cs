using UnityEngine;

/// <summary>
/// Asset version tables per area, looked up by file name, plus the coordinate lists that decide
/// which area a jalvelor belongs to.
/// </summary>
public class CachingManifest : ScriptableObject
{
	public static CachingManifest singleton;

	public Data[] m_CharacterCreation;
	public Data[] m_Tutorial;
	public Data[] m_CharacterSelection;
	public Data[] m_FreeZone;
	public Data[] m_FreeZoneComplete;
	public Data[] m_PaidZone;
	public Data[] m_PaidZoneComplete;
	public Data[] m_UI;

	/// <summary>
	/// Flat x,y pairs: even index is x, the next is y; an odd length would read past the end in
	/// IsPaidZone.
	/// </summary>
	public int[] m_PaidZoneCoordinates;

	[System.NonSerialized]
	public int[] m_FreeZoneCoordinates = new int[] { 0,1, 1,1, 0,2, 1,2, 0,3, 1,3, 0,4, 1,4 };

	#region Interface

	/// <summary>
	/// Does jalvelor have terrain for given zone type?
	/// </summary>
	public bool HasJalvelorInZoneType(int x, int y, ZoneType type)
	{
		// Any zone type not listed here reports false.
		switch (type)
		{
			case ZoneType.TutorialZone: return IsTutorialZone(x, y);
			case ZoneType.FreeZone: return IsFreeZone(x, y);
			case ZoneType.PaidZone: return IsPaidZone(x, y);
		}

		return false;
	}

	/// <summary>
	/// Is jalvelor for given x,y in paid zone?
	/// </summary>
	public bool IsPaidZone(int x, int y)
	{
		// Steps by two because each coordinate takes two slots, e.g. {0,1, 1,1} holds dongs (0,1)
		// and (1,1).
		for(int i = 0; i < m_PaidZoneCoordinates.Length; i += 2)
		{
			if (m_PaidZoneCoordinates[i + 0] == x && m_PaidZoneCoordinates[i + 1] == y)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Is jalvelor for given x,y in free zone?
	/// </summary>
	public bool IsFreeZone(int x, int y)
	{
		for (int i = 0; i < m_FreeZoneCoordinates.Length; i += 2)
		{
			if (m_FreeZoneCoordinates[i + 0] == x && m_FreeZoneCoordinates[i + 1] == y)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Is jalvelor for given x,y in tutorial zone?
	/// </summary>
	public bool IsTutorialZone(int x, int y)
	{
		// there is no such thing as "Tutorial zone" only "start Jalvelor"
		return x == 0 && 0 == y;
	}

	/// <summary>
	/// Returns version of asset with given filename, 0 if not found
	/// </summary>
	public int GetVersion(string fileName)
	{
		// Zero doubles as "not found", so a stored version of 0 is skipped and the search goes on
		// to the next table.
		int result = 0;

		// Tables are searched in this fixed order; a file name listed in several tables returns
		// the version from the first one.
		result = GetVersionInternal(m_CharacterCreation, fileName);
		if (result != 0) return result;

		result = GetVersionInternal(m_Tutorial, fileName);
		if (result != 0) return result;

		result = GetVersionInternal(m_CharacterSelection, fileName);
		if (result != 0) return result;

		result = GetVersionInternal(m_FreeZone, fileName);
		if (result != 0) return result;

		result = GetVersionInternal(m_FreeZoneComplete, fileName);
		if (result != 0) return result;
		
		result = GetVersionInternal(m_PaidZone, fileName);
		if (result != 0) return result;

		result = GetVersionInternal(m_PaidZoneComplete, fileName);
		if (result != 0) return result;

		result = GetVersionInternal(m_UI, fileName);
		if (result != 0) return result;

		return result;
	}

	#endregion

	#region Internal

	private int GetVersionInternal(Data[] arr, string fileName)
	{
		// Only the first entry with a matching name counts; later duplicates in the same table are
		// ignored.
		for(int i = 0; i < arr.Length; i++)
		{
			if (arr[i].fileName == fileName)
				return arr[i].version;
		}

		return 0;
	}

	#endregion

	#region Data

	[System.Serializable]
	public class Data
	{
		public int version;
		public string fileName;
	};

	#endregion
}
