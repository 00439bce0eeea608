using UnityEngine;

/// <summary>
/// What an item popup or shop row shows about one item: icon, name, texts and stats, read from
/// the item tables by SetData. Companion of cnNanoDisplayInfo for items.
/// </summary>
public class cnItemDisplayInfo
{
	/// <summary>
	/// The popup kinds that the item popups test, under the ePopupType values they stand for.
	/// </summary>
	public enum PopupType
	{
		eMyBank = ePopupType.eBank,
		eMyInventory = ePopupType.eEquip,
		eTransform = ePopupType.eCombi,
		eEnchant = ePopupType.eEnchant,
	}

	public Texture Icon;
	public int iType;		// ItemType
	public int iID;			// item table ID
	public int iOpt;		// stack count, or combine and enchant option
	public int iLevel;		// required level

	public string Name = "";
	public string TypeName = "";
	public string Description = "";
	public string RateOfFire = "";
	public string Rarity = "";
	public string Trade = "";

	public int iItemPrice;
	public int iItemSelePrice;
	public int iPointRat;
	public int iGroupRat;
	public int iDefenseRat;
	public int iDodge;
	public int iTargetMode;
	public GeneralItemElement gie;	// the table row of a general item, else null

	static readonly string[] strTypeNames = { "Weapon", "Shirt", "Pants", "Shoes", "Hat", "Glasses", "Back", "Item", "Quest Item", "Chest", "Vehicle" };
	static readonly string[] strRarityNames = { "Common", "Uncommon", "Rare", "Ultra Rare" };

	/// <summary>
	/// The item table that holds an item type, or -1 for types that no item table holds.
	/// </summary>
	public static int GetItemTable(int iItemType)
	{
		switch ((InventoryManagerScript.sItemType)iItemType)
		{
			case InventoryManagerScript.sItemType.eItemType_Hand: return (int)TableContainer.TableObject.WeaponItemTable;
			case InventoryManagerScript.sItemType.eItemType_UpperBody: return (int)TableContainer.TableObject.ShirtsItemTable;
			case InventoryManagerScript.sItemType.eItemType_LowerBody: return (int)TableContainer.TableObject.PantsItemTable;
			case InventoryManagerScript.sItemType.eItemType_Foot: return (int)TableContainer.TableObject.ShoesItemTable;
			case InventoryManagerScript.sItemType.eItemType_Head: return (int)TableContainer.TableObject.HatItemTable;
			case InventoryManagerScript.sItemType.eItemType_Face: return (int)TableContainer.TableObject.GlassItemTable;
			case InventoryManagerScript.sItemType.eItemType_Back: return (int)TableContainer.TableObject.BackItemTable;
			case InventoryManagerScript.sItemType.eItemType_General: return (int)TableContainer.TableObject.GeneralItemTable;
			case InventoryManagerScript.sItemType.eItemType_Quest: return (int)TableContainer.TableObject.QuestItemTable;
			case InventoryManagerScript.sItemType.eItemType_Chest: return (int)TableContainer.TableObject.ChestItemTable;
			case InventoryManagerScript.sItemType.eItemType_Vehicle: return (int)TableContainer.TableObject.VehicleItemTable;
		}
		return -1;
	}

	/// <summary>
	/// Fills every field from the tables. An item that no table holds keeps only its type, ID and
	/// option, with empty texts.
	/// </summary>
	public void SetData(int iItemType, int iItemID, int iItemOpt)
	{
		iType = iItemType;
		iID = iItemID;
		iOpt = iItemOpt;
		Icon = null;
		Name = TypeName = Description = Rarity = "";
		RateOfFire = TextManager.GetStr("N/A");
		Trade = TextManager.GetStr("Not tradable");
		iLevel = iItemPrice = iItemSelePrice = iPointRat = iGroupRat = iDefenseRat = iDodge = iTargetMode = 0;
		gie = null;

		int iTable = GetItemTable(iItemType);
		if (iTable < 0)
			return;
		if (iItemType < strTypeNames.Length)
			TypeName = TextManager.GetStr(strTypeNames[iItemType]);

		int iName = 0;
		int iTradeAble = 0;
		BaseTableElement element = TableContainer.GetTableData(iTable, 0, iItemID);
		if (element is ItemElement)
		{
			ItemElement item = (ItemElement)element;
			iName = item.m_iItemName;
			iTradeAble = item.m_iTradeAble;
			iItemPrice = item.m_iItemPrice;
			iItemSelePrice = item.m_iItemSellPrice;
			iLevel = item.m_iMinReqLev;
			iPointRat = item.m_iPointRat;
			iGroupRat = item.m_iGroupRat;
			iDefenseRat = item.m_iDefenseRat;
			iDodge = item.m_iUp_dodge;
			iTargetMode = item.m_iTargetMode;
			if (item.m_iRarity > 0 && item.m_iRarity <= strRarityNames.Length)
				Rarity = TextManager.GetStr(strRarityNames[item.m_iRarity - 1]);
			if (iItemType == (int)InventoryManagerScript.sItemType.eItemType_Hand)
				RateOfFire = item.m_iAtkRange.ToString();
		}
		else if (element is GeneralItemElement)
		{
			GeneralItemElement item = (GeneralItemElement)element;
			gie = item;
			iName = item.m_iItemName;
			iTradeAble = item.m_iTradeAble;
			iItemPrice = item.m_iItemPrice;
			iItemSelePrice = item.m_iItemSellPrice;
			iLevel = item.m_iLevelRequirement;
		}
		else if (element is ChestItemElement)
		{
			ChestItemElement item = (ChestItemElement)element;
			iName = item.m_iItemName;
			iTradeAble = item.m_iTradeAble;
			iItemPrice = item.m_iItemPrice;
			iItemSelePrice = item.m_iItemSellPrice;
			iLevel = item.m_iLevelRequirement;
		}
		else if (element is QuestItemElement)
		{
			iName = ((QuestItemElement)element).m_iItemName;
		}
		else
			return;

		if (iTradeAble != 0)
			Trade = TextManager.GetStr("Tradable");

		StringTableElement str = TableContainer.GetTableData(iTable, 1, iName) as StringTableElement;
		if (str != null)
		{
			Name = str.m_strName;
			Description = str.m_strComment + str.m_strComment1 + str.m_strComment2;
		}

		IconElement icon = AvatarUtil.GetEquipIconElement(iItemType, iItemID, iItemOpt);
		if (icon != null)
			Icon = AvatarUtil.GetIconTexture(icon);
	}
}
