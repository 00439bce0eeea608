using System.Runtime.InteropServices;

// 퀵슬롯을 등록할 때 보내는 패킷
// iItemType == 2:스킬, == 4:소모품 아이템(포션, 폭탄캡슐...등등)
// iItemType == 0이 되면 해당 슬롯은 비우는 것
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_REGIST_QUICK_SLOT
{
    /// <summary>
    /// Only slots 0 to 3 exist, per the field's own range.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iSlotNum;		// 0 ~ 3 (총 4개)

    /// <summary>
    /// Sending type 0 clears the slot, whatever the item id holds.
    /// </summary>
    [MarshalAs(UnmanagedType.I2)]
    public short iItemType;	// null(0) or skill(2) or item(4)

    [MarshalAs(UnmanagedType.I2)]
    public short iItemID;		// skill id or equip item id
}
