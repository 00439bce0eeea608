/*
 * Builds the display data for one nano: SetData looks up its icon, name, description and stats,
 * finds which of the player's three nano slots holds it, and fills three TuneInfo entries. The
 * nano, avatar growth, item and skill tables are each fetched through a TableManager event before
 * any lookup. Each tune id in the nano row keys the tune, tune string and skill tables, and the
 * item that tune requires keys the item tables. Apart from arrTuneInfo, fields keep their earlier
 * values when no icon is found.
 */
using UnityEngine;

public class cnNanoDisplayInfo
{
	public Texture Icon;
	public int iType;		// ItemType
	public int iID;			// NanoID
	public int iAccuracy;	// 명중
	public int iDodge;		// 회피
	public int iPower;		// 공격
	public int iDefence;	// 보호
	public bool bNextNano;
	public int iLevel;

	public string Name;
	public string TypeName;
	public string Description;

	public int iSlotNum;

	public class TuneInfo
	{
		public int			iTuneNum;
		public string		strTuneName;
		public string		strTuneType;
		public string		strTuneDesc;
		public float		iFusionMatter;
		public int			iTuneItem;
		public string		strTuneItem;
		public int			iTuneItemCnt;
		public Texture		texTuneIcon;
	};

	/// <summary>
	/// Always three entries, one per tune in the nano row; SetData replaces each entry, and entry 0
	/// is the only one costed from the create column.
	/// </summary>
	public TuneInfo[] arrTuneInfo = new TuneInfo[3];

	public cnNanoDisplayInfo()
	{

	}

	/// <summary>
	/// Call with a nano id, the tune to show first and the player level; ids and level index table
	/// arrays directly, so they must lie within them.
	/// </summary>
	public void SetData(int iItemType, int iNanoID, int iSkillNum, int userLevel, bool bNext)
	{
		int i;
		// Fresh entries are made before the icon check, so an early return still clears the tunes
		// from a previous call.
		for (i = 0; i < 3; ++i)
			arrTuneInfo[i] = new TuneInfo();

		int iReqInfoNum = 0;

		Icon = AvatarUtil.GetIconTexture(AvatarUtil.GetEquipIconElement(iItemType, iNanoID, 0));
		if (Icon == null)
			return;

		iType = iItemType;
		iID = iNanoID;
		iLevel = userLevel;
		bNextNano = bNext;

		cnEvent NanoTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
		// Each table is read back from slot 0 of its event after SendEvent and cast to its script
		// type.
		cnEvent.SendEvent(NanoTableEvent, 9);
		NanoTableScript	pNanoTable = (NanoTableScript)NanoTableEvent[0];

		NanoElement pNanoData = pNanoTable.m_pNanoData[iID];
		StringTableElement pNanoStringData = pNanoTable.m_pNanoStringData[pNanoData.m_iNanoName];

		cnEvent AvatarTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
		cnEvent.SendEvent(AvatarTableEvent, 1);
		AvatarTableScript pAvatarTable = (AvatarTableScript)AvatarTableEvent[0];

		cnEvent ItemTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
		cnEvent.SendEvent(ItemTableEvent, 27);
		GeneralItemTableScript pItemTable = (GeneralItemTableScript)ItemTableEvent[0];
		
		cnEvent SkillTableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
		cnEvent.SendEvent(SkillTableEvent, 12);
		SkillTableScript pSkillTable = (SkillTableScript)SkillTableEvent[0];

		// iReqInfoNum becomes the position of iSkillNum among the three tunes; if none matches it
		// stays 0, so the default order is kept.
		for (i = 0; i < 3; ++i)
		{
			if (pNanoData.m_iTune[i] == iSkillNum)
			{
				iReqInfoNum = i;
				break;
			}
		}

		Name = pNanoStringData.m_strName;
		Description = pNanoStringData.m_strComment;
		TypeName = pNanoStringData.m_strComment1;

		iAccuracy = pNanoData.m_iAccuracy;
		iDodge = pNanoData.m_iDodge;
		iPower = pNanoData.m_iPower;
		iDefence = pNanoData.m_iProtection;

		// need to get this from another script, not ideal .. 
		Transform currentPlayer = UserContainer.GetPlayer();

		// Assumes the player transform carries a cnOwnAvatarStatus component.
		cnOwnAvatarStatus scriptOwnStatus = ((Component)currentPlayer.GetComponent(typeof(cnOwnAvatarStatus))) as cnOwnAvatarStatus;

		// -1 means the nano sits in none of the player's three slots; the first matching slot
		// wins.
		iSlotNum = -1;
		for (i = 0; i < 3; ++i) {
			if (scriptOwnStatus.iNanoSlot[i] == iID) {
				iSlotNum = i;
				break;
			}
		}

		int idx0 = 0;
		int idx1 = 1;
		int idx2 = 2;

		// When bNext is false the requested tune moves to entry 0 and the rest keep their order:
		// iReqInfoNum 2 gives tunes 2, 0, 1, and 1 gives 1, 0, 2. When bNext is true the table
		// order 0, 1, 2 is always used.
		if (!bNext)
		{
			if (iReqInfoNum == 1)
			{
				idx0 = 1;
				idx1 = 0;
				idx2 = 2;
			}
			else if (iReqInfoNum == 2)
			{
				idx0 = 2;
				idx1 = 0;
				idx2 = 1;
			}
		}

		{
			NanoTuneElement pNanoTuneData = pNanoTable.m_pNanoTuneData[pNanoData.m_iTune[idx0]];
			StringTableElement pNanoTuneStringData = pNanoTable.m_pNanoTuneStringData[pNanoData.m_iTune[idx0]];
			GeneralItemElement pItemData = pItemTable.m_pItemData[pNanoTuneData.m_iReqItemID];
			StringTableElement pItemStringData = pItemTable.m_pItemStringData[pItemData.m_iItemName];
			AvatarGrowElement pLevelData = pAvatarTable.m_pAvatarGrowData[iLevel];

			arrTuneInfo[0].iTuneNum = pNanoData.m_iTune[idx0];
			arrTuneInfo[0].strTuneName = pNanoTuneStringData.m_strName;
			arrTuneInfo[0].strTuneDesc = pNanoTuneStringData.m_strComment;
			arrTuneInfo[0].strTuneType = pNanoTuneStringData.m_strComment1;
			arrTuneInfo[0].strTuneItem = pItemStringData.m_strName;
			// Only the first entry uses the create cost for this level; the other two use the tune
			// cost. The int is widened into the float field.
			arrTuneInfo[0].iFusionMatter = pLevelData.m_iReqBlob_NanoCreate;
			arrTuneInfo[0].iTuneItemCnt = pNanoTuneData.m_iReqItemCount;
			arrTuneInfo[0].iTuneItem = pNanoTuneData.m_iReqItemID;

			SkillElement pSkillData = pSkillTable.m_pSkillData[arrTuneInfo[0].iTuneNum];
			IconElement pSkillIconData = pSkillTable.m_pSkillIconData[pSkillData.m_iIcon];
			arrTuneInfo[0].texTuneIcon = AvatarUtil.GetIconTexture(pSkillIconData);
		}

		{
			// Same lookups as entry 0, keyed by idx1; only the fusion matter column differs.
			NanoTuneElement pNanoTuneData = pNanoTable.m_pNanoTuneData[pNanoData.m_iTune[idx1]];
			StringTableElement pNanoTuneStringData = pNanoTable.m_pNanoTuneStringData[pNanoData.m_iTune[idx1]];
			GeneralItemElement pItemData = pItemTable.m_pItemData[pNanoTuneData.m_iReqItemID];
			StringTableElement pItemStringData = pItemTable.m_pItemStringData[pItemData.m_iItemName];
			AvatarGrowElement pLevelData = pAvatarTable.m_pAvatarGrowData[iLevel];

			arrTuneInfo[1].iTuneNum = pNanoData.m_iTune[idx1];
			arrTuneInfo[1].strTuneName = pNanoTuneStringData.m_strName;
			arrTuneInfo[1].strTuneDesc = pNanoTuneStringData.m_strComment;
			arrTuneInfo[1].strTuneType = pNanoTuneStringData.m_strComment1;
			arrTuneInfo[1].strTuneItem = pItemStringData.m_strName;
			arrTuneInfo[1].iFusionMatter = pLevelData.m_iReqBlob_NanoTune;
			arrTuneInfo[1].iTuneItemCnt = pNanoTuneData.m_iReqItemCount;
			arrTuneInfo[1].iTuneItem = pNanoTuneData.m_iReqItemID;

			SkillElement pSkillData = pSkillTable.m_pSkillData[arrTuneInfo[1].iTuneNum];
			IconElement pSkillIconData = pSkillTable.m_pSkillIconData[pSkillData.m_iIcon];
			arrTuneInfo[1].texTuneIcon = AvatarUtil.GetIconTexture(pSkillIconData);
		}

		{
			// Same lookups again for idx2, also costed with the tune column.
			NanoTuneElement pNanoTuneData = pNanoTable.m_pNanoTuneData[pNanoData.m_iTune[idx2]];
			StringTableElement pNanoTuneStringData = pNanoTable.m_pNanoTuneStringData[pNanoData.m_iTune[idx2]];
			GeneralItemElement pItemData = pItemTable.m_pItemData[pNanoTuneData.m_iReqItemID];
			StringTableElement pItemStringData = pItemTable.m_pItemStringData[pItemData.m_iItemName];
			AvatarGrowElement pLevelData = pAvatarTable.m_pAvatarGrowData[iLevel];

			arrTuneInfo[2].iTuneNum = pNanoData.m_iTune[idx2];
			arrTuneInfo[2].strTuneName = pNanoTuneStringData.m_strName;
			arrTuneInfo[2].strTuneDesc = pNanoTuneStringData.m_strComment;
			arrTuneInfo[2].strTuneType = pNanoTuneStringData.m_strComment1;
			arrTuneInfo[2].strTuneItem = pItemStringData.m_strName;
			arrTuneInfo[2].iFusionMatter = pLevelData.m_iReqBlob_NanoTune;
			arrTuneInfo[2].iTuneItemCnt = pNanoTuneData.m_iReqItemCount;
			arrTuneInfo[2].iTuneItem = pNanoTuneData.m_iReqItemID;

			SkillElement pSkillData = pSkillTable.m_pSkillData[arrTuneInfo[2].iTuneNum];
			IconElement pSkillIconData = pSkillTable.m_pSkillIconData[pSkillData.m_iIcon];
			arrTuneInfo[2].texTuneIcon = AvatarUtil.GetIconTexture(pSkillIconData);
		}
	}
};
