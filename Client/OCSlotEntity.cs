/*
 * Describes one inventory or equipment slot: sItemHead carries the item's type, table ID and
 * options, and OCSlotEntity pairs it with a row, column, slot type, empty flag and icon.
 * SetItemBase copies the incoming item into the head and calls MakeIcon, which picks a data table
 * from the item type, reads the icon number from the item's row and asks the table manager for the
 * matching IconElement. LoadIconImage turns that element into a texture, so it has to run after
 * SetItemBase, and it applies the nano condition stored by the two-argument overload.
 */
using System.Runtime;
using UnityEngine;


public struct sItemHead		// client 영구 아이템 정보
{
	public int iItemType;			// 아이템 타입
	public int iItemTableID;		// 아이템 테이블 ID
	public int iItemOpt;			// 옵션
	public int iItemTimeLimit;		// 만료시간
	public int iSerial;				// 시리얼
    public int iTransaction;        // 트랜잭션 ID
	public int iAccumulateMaxCount;	// 최대 중첩 가능한 수
    
    public override string ToString()
    {
        return string.Format("sItemHead(type={0} id={1} opt={2} time={3} serial={4} trx={5} max={6})",
            iItemType, iItemTableID, iItemOpt, iItemTimeLimit, iSerial, iTransaction, iAccumulateMaxCount);
    }

};


public class OCSlotEntity
{
	/// <summary>
	/// Compared against nanoCondition in LoadIconImage; only Ready, NoNano and OtherNanoInSet
	/// change the icon.
	/// </summary>
	public enum eCondition
	{
		eCondition_None,
		eCondition_Quest,
		eCondition_Ready,
		eCondition_Made,
		eCondition_NoNano,
		eCondition_OtherNanoInSet
	}


	// 보유하고 있는 아이템 정보
	protected sItemHead				itemHead;

	// 표시하기 위한 인덱스 및 타입
	protected	int				m_iRow		= -1;
	/// <summary>
	/// Row, column and slot type stay -1 until set, and a new slot starts empty.
	/// </summary>
	protected	int				m_iColum	= -1;
	protected	int				m_SlotType	= -1;
	protected	bool			bEmpty		= true;

	public sItemHead Item
	{
		get { return itemHead; } 
	}

	public	int	Colum
	{
		get{return m_iColum;}
		set{m_iColum = value;}
	}

	public	int	Row
	{
		get{return m_iRow;}
		set{m_iRow = value;}
	}

	public	int	SlotType
	{
		get{return m_SlotType;}
		set{m_SlotType = value;}
	}


	public	bool	Empty
	{
		get{return bEmpty;}
		set{bEmpty = value;}
	}

	public	IconElement		pIconElement;
	public	Texture			pIconImage;
	/// <summary>
	/// Holds an eCondition value as an int; it starts at 0, eCondition_None, and only the
	/// two-argument SetItemBase changes it.
	/// </summary>
	protected int			nanoCondition;

	private void MakeIcon()
	{
        Logger.Log("MakeIcon");
		cnEvent e = null;
		int iTableLocation  = 0;
		int iIconType		= 0;
		int iIconNumber		= 0;
        

		// Types 0 to 6 and 10 each map to their own item table, e.g. type 4 reads table 20; a
		// negative type also lands here and keeps table 0.
		if (itemHead.iItemType <= 6  || itemHead.iItemType == 10 )
		{
			int iTable = 0;
			switch (itemHead.iItemType)
			{
				case 0: iTable = 25; break;
				case 1: iTable = 23; break;
				case 2: iTable = 22; break;
				case 3: iTable = 24; break;
				case 4: iTable = 20; break;
				case 5: iTable = 19; break;
				case 6: iTable = 17; break;
				case 10: iTable = 26; break;
			}

            // The upper 16 bits of the option can name a different table row, used only when
            // localized.combine is eUse and the value is positive; e.g. option 0x00050003 gives 5,
            // while 0x00000003 gives 0 and falls back to iItemTableID.
            int ID = (itemHead.iItemOpt >> 16) & 0xffff;
            if ((localized.combine == eCombine.eUse) && ID > 0)
            {
            }
            else
            {
                ID = itemHead.iItemTableID;
            }
			e = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData );
			cnEvent.SendEvent(	e, new object[] {iTable, 0, ID} );
            
			ItemElement pI = (ItemElement)e[0];

			iTableLocation	= iTable;
			iIconType		= 2;
			iIconNumber		= pI.m_iIcon;
		}
		else if (itemHead.iItemType == 19)
		{
			e = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable );
			e[0] = (int)TableContainer.TableObject.NanoTable;
			cnEvent.SendEvent( e );
			NanoTableScript pNanoTable = (NanoTableScript)e[0];
			// An ID past the end of the nano table returns early and leaves pIconElement as it
			// was.
			if(pNanoTable.m_pNanoData.Length <= itemHead.iItemTableID)
			{
				return;
			}
			
			NanoElement pT = pNanoTable.m_pNanoData[itemHead.iItemTableID];
			iTableLocation	= (int)TableContainer.TableObject.NanoTable;
			iIconType		= 3;
			iIconNumber		= pT.m_iIcon1;
		}
		else if (itemHead.iItemType == 8)
		{
			e = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable );
			e[0] = (int)TableContainer.TableObject.QuestItemTable;
			cnEvent.SendEvent( e );
			QuestItemTableScript pTable = (QuestItemTableScript)e[0];
			if(pTable.m_pItemData.Length <= itemHead.iItemTableID)
			{
				return;
			}

			QuestItemElement pT = pTable.m_pItemData[itemHead.iItemTableID];
			iTableLocation	= (int)TableContainer.TableObject.QuestItemTable;
			iIconType		= 2;
			iIconNumber		= pT.m_iIcon;
		}
		else if (itemHead.iItemType == 9)
		{
			e = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData );
			e[0] = (int)TableContainer.TableObject.ChestItemTable;
			e[1] = 0;
			e[2] = itemHead.iItemTableID;
			cnEvent.SendEvent( e );
            
			ChestItemElement pI = (ChestItemElement)e[0];

			iTableLocation	= (int)TableContainer.TableObject.ChestItemTable;
			iIconType		= 2;
			iIconNumber		= pI.m_iIcon;
		}
		else if (itemHead.iItemType == 24)
		{
			e = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData );
			e[0] = (int)TableContainer.TableObject.NanoTable;
			e[1] = 0;
			e[2] = itemHead.iItemTableID;
			cnEvent.SendEvent( e );
			
			NanoElement pI = (NanoElement)e[0];
			
			iTableLocation	= (int)TableContainer.TableObject.NanoTable;
			iIconType		= 6;
			iIconNumber		= pI.m_iIcon1;
		}
		else if (itemHead.iItemType == 30)
		{
			e = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData );
			e[0] = (int)TableContainer.TableObject.NpcTable;
			e[1] = 0;
			e[2] = itemHead.iItemTableID;
			cnEvent.SendEvent( e );
			
			NpcTableElement pI = (NpcTableElement)e[0];
			
			iTableLocation	= (int)TableContainer.TableObject.NpcTable;
			iIconType		= 3;
			iIconNumber		= pI.m_iIcon1;
		}
		else if (itemHead.iItemType == 27)
		{
			e = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData );
			e[0] = (int)TableContainer.TableObject.SkillTable;;
			e[1] = 0;
			e[2] = itemHead.iItemTableID;
			cnEvent.SendEvent( e );
			
			SkillElement pI = (SkillElement)e[0];
			
			iTableLocation	= (int)TableContainer.TableObject.SkillTable;
			iIconType		= 2;
			iIconNumber		= pI.m_iIcon;
		}
        else if (itemHead.iItemType == 138)     // buff tool
        {
            e = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            e[0] = (int)TableContainer.TableObject.SkillTable;
            e[1] = 1;       // buff skill
            e[2] = itemHead.iItemTableID;
            cnEvent.SendEvent(e);

            SkillBuffElement pI = (SkillBuffElement)e[0];

            iTableLocation = (int)TableContainer.TableObject.SkillTable;
            iIconType = 2;
            iIconNumber = pI.m_iBuffIcon;
        }
		else
		{
			e = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData );
			e[0] = (int)TableContainer.TableObject.GeneralItemTable; // Chest, Potion 
			e[1] = 0;
			e[2] = itemHead.iItemTableID;
			cnEvent.SendEvent( e );
			GeneralItemElement pI = (GeneralItemElement)e[0];
			
			iTableLocation	= (int)TableContainer.TableObject.GeneralItemTable;
			iIconType		= 2;
			iIconNumber		= pI.m_iIcon;
		}

		// Every branch ends here: the table, icon type and icon number picked above go out as one
		// lookup, and the reply becomes pIconElement.
		e = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData );
		e[0] = iTableLocation;
		e[1] = iIconType;
		e[2] = iIconNumber;
		cnEvent.SendEvent( e );
		pIconElement = (IconElement)e[0];
	}


	/// <summary>
	/// Does nothing until MakeIcon has produced an icon element. For the Ready and OtherNanoInSet
	/// conditions the element switches to icon type 5, number 36, and for NoNano only the number
	/// changes. The texture is then fetched again, so the first one survives only for other
	/// conditions, and the change stays on pIconElement for later calls.
	/// </summary>
	public void LoadIconImage()
	{
		if (pIconElement != null)
		{
			pIconImage = AvatarUtil.GetIconTexture( pIconElement );

			if (nanoCondition == (int)eCondition.eCondition_Ready || nanoCondition == (int)eCondition.eCondition_OtherNanoInSet)
			{
				pIconElement.m_iIconType = 5; // Anescy
				pIconElement.m_iIconNumber = 36; // Buff_back
			}
			else if (nanoCondition == (int)eCondition.eCondition_NoNano)
			{
				pIconElement.m_iIconNumber = 36; // Buff_back
			}

            pIconImage = AvatarUtil.GetIconTexture(pIconElement);
		}
	}

	/// <summary>
	/// Returns 0 after filling the slot and building its icon, or 1 for an ID of 0 or below, which
	/// marks the slot empty and drops the icon. iTransaction and iAccumulateMaxCount are not
	/// written, and nanoCondition keeps its earlier value.
	/// </summary>
	public int SetItemBase( sItemBase itemBase )	
	{
		if (itemBase.iID > 0)
		{
			itemHead.iItemTableID	= itemBase.iID;
			itemHead.iItemType		= itemBase.iType;
			itemHead.iItemOpt		= itemBase.iOpt;
			itemHead.iItemTimeLimit = itemBase.iTimeLimit;
			itemHead.iSerial		= itemBase.iSerial;
			bEmpty = false;

			MakeIcon();
		}
		else
		{
			bEmpty = true;
			pIconImage   = null;
			pIconElement = null;
			return 1;
		}
		
		return 0;
	}

	/// <summary>
	/// Same as the one-argument overload but also stores iCondition, which LoadIconImage reads
	/// later.
	/// </summary>
	public int SetItemBase( sItemBase itemBase , int iCondition)
	{
		if (itemBase.iID > 0)
		{
			itemHead.iItemTableID	= itemBase.iID;
			itemHead.iItemType		= itemBase.iType;
			itemHead.iItemOpt		= itemBase.iOpt;
			itemHead.iItemTimeLimit = itemBase.iTimeLimit;
			itemHead.iSerial		= itemBase.iSerial;
			bEmpty = false;
			nanoCondition = iCondition;

            MakeIcon();
		}
		else
		{
			bEmpty = true;
			pIconImage = null;
			pIconElement = null;
			return 1;
		}
		
		return 0;
	}

	/// <summary>
	/// OCEquipSlot passes row 0 and the slot index as column.
	/// </summary>
	public void SetSlotPos( int iRow, int iColum )
	{
		m_iColum	= iColum;
		m_iRow		= iRow;
	}

}
