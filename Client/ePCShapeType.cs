/// <summary>
/// An NPC's kind (NpcTableElement.m_iNpcType), which picks the buttons of its interaction menu.
/// 0 is a monster. The race start and end terminals are the types cnRaceMode marks with its E-Com
/// icons (13 and 14); cnTrans lists the broomstick routes of the broomstick keeper's kind (16); the
/// guide NPCs run from Character_Selection up to Sappo, the academy's.
/// </summary>
public enum ePCShapeType
{
	Buying_Npc = 1,
	Field_Trader = 2,
	Furniture_Shop = 3,
	Banker = 4,
	Warp = 5,
	Warp2 = 6,
	Transport = 7,
	Transport2 = 16,
	CombiGoods = 9,
	Enhance_Trader = 10,
	AG_Com = 12,
	Racing_Start = 13,
	Checkpoint = 14,
	Character_Selection = 17,
	Sappo = 19,
}
