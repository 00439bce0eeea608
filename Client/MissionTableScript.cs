/*
 * Holds the serialized mission, mission-string, journal and reward rows and returns one by table
 * number and row index; an index outside the chosen array throws IndexOutOfRangeException rather
 * than reaching the log.
 */
using UnityEngine;

[System.Serializable]
public class MissionTableScript : BaseTableObject
{
	/// <summary>
	/// Data is 0 and String is 1, as Panel_EmailList asks for them.
	/// </summary>
	public enum Type
	{
		Data,
		String,
		Journal,
		Reward,
		Max
	}

	public MissionElement[] m_pMissionData;
	public NameStringElement[] m_pMissionStringData;
	public JournalElement[] m_pJournalData;
	public RewardElement[] m_pRewardData;

	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Data :
			{
				return m_pMissionData[ iIndex ];
			}
			case (int)Type.String :
			{
				return m_pMissionStringData[ iIndex ];
			}
			case (int)Type.Journal :
			{
				return m_pJournalData[ iIndex ];
			}
			case (int)Type.Reward :
			{
				return m_pRewardData[ iIndex ];
			}
		}

		// Max, or any number past Reward, is logged here and answered with null.
		Logger.Log("cannot find table data [MissionTableScript : " + iTable + "]");
		return null;
	}
}
