/// <summary>
/// Fixed rows of the design tables that the code names. NPC_ID: NPC numbers
/// (NpcTableElement.m_iNpcNumber); the two warp NPCs whose warp shows the warp-gate tip beside
/// 1221 and 1223 (NpcIconMode). The numbers are chosen: the table data has no rows for them yet.
/// </summary>
public class TableData
{
	public class NPC_ID
	{
		public const int IAW_WARP1 = 1220;
		public const int IAW_WARP2 = 1222;
	}
}
