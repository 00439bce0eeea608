using System;
using UnityEngine;

[Serializable]
public class GeneralItemElement : BaseTableElement {
	public int m_iItemNumber;                   // 아이템 번호
	public int m_iItemName;                     // 아이템명
	public int m_iComment;                   // 아이템 설명
	public int m_iTradeAble;                    // 거래가능
	public int m_iItemPrice;                    // 살때가격
	public int m_iItemSellPrice;                // 팔때가격
	public int m_iSellAble;                     // 판매가능
	public int m_iStackNumber;                  // 최대소지 개수
	public int m_iBatteryRecharge;              // 나노폰 배터리 충전 수치
	public int m_iItemType;                     // 아이템값의 종류
	public int m_iStimPackAttri;                // 대미지 회복량
	public int m_iLinkSkill;                    // 발동하는 스킬
	public int m_iIcon;                         // 아이콘 번호
    /// <summary>
    /// The only field without the m_i prefix.
    /// </summary>
    public int m_Time;
	public int m_iStarterZoneEnabled;           // 스타터존에서 보여짐
	public int m_iLevelRequirement;				// 요구 레벨
}
