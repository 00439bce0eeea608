/// <summary>
/// Enchanting constants of the inventory: the class of an enchant table row and the general items
/// that serve as enchant stones.
/// </summary>
public class Panel_Inventory
{
	/// <summary>
	/// EnchantElement.m_iClass: a normal row needs the stones of the item's own kind only.
	/// </summary>
	public enum ENCHANT_TYPE
	{
		ENCHANT_NORMAL = 1,
	}

	/// <summary>
	/// General item IDs of the weapon and costume enchant stones; the two helper items that follow
	/// them are cnEnchantMode.iHelpItemID1 and iHelpItemID2 (141, 142).
	/// </summary>
	public enum ENCHANT_MATERIAL
	{
		ENCHANT_MATERIAL_WPN = 139,
		ENCHANT_MATERIAL_COSTUME = 140,
	}
}
