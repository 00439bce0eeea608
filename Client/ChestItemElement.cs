using System;

[Serializable]
public class ChestItemElement : BaseTableElement {
	public int m_iItemNumber;                   // 아이템 번호
	public int m_iItemName;                     // 아이템명
	public int m_iChestDesc;                   // 아이템 설명
	public int m_iTradeAble;                    // 거래가능
	public int m_iItemPrice;                    // 살때가격
	public int m_iItemSellPrice;                // 팔때가격
	public int m_iSellAble;                     // 판매가능
	public int m_iStackNumber;                  // 최대소지 개수
	public int m_iIcon;                         // 아이콘 번호
	public int m_iChestCheck;                 // 상자체크
	public int m_iStarterZoneEnabled;           // 스타터존에서 보여짐
	public int m_iLevelRequirement;				// 요구 레벨
}
