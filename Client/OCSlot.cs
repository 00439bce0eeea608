using UnityEngine;

//******************************************************************************
//
// OCSlot (OfflineClient Inventory Slot)
//
// ##### Inventory slot #####
//
// - Easy access to full inventory
// - Ease search for a specific item if you know the item id number
// - Ease setting, removing, and refilling items
//
//******************************************************************************

public class OCInventorySlot
{
	protected int iNextPos;

	/// <summary>
	/// One row of 50 columns; every method indexes by row, so only row 0 is valid and the loops
	/// assume the width 50.
	/// </summary>
	[System.NonSerialized] public OCSlotEntity[,] m_Slot = new OCSlotEntity[1, 50];

	public OCInventorySlot()
	{        
	}

	public int NextPos
	{
		get { return iNextPos; }
		set { iNextPos = value; }
	}

	public OCSlotEntity GetEntity(int iRow, int iColum)
	{
		return m_Slot[iRow, iColum];
	}

	public OCSlotEntity[] GetEntityArray(int iRow)
	{
		OCSlotEntity[] entity = new OCSlotEntity[50];
		int i = 0;

		for (i = 0; i < 50; i++)
		{
			entity[i] = m_Slot[iRow, i];
		}
		return entity;
	}

	public int SetEntity(int iRow, int iColum, sItemBase itemBase)
	{
		// Unlike the quest and bank slots, this branch does not return: the slot is cleared and
		// then refilled below unless the ID is the empty-slot ID.
		if (itemBase.iType == (int)eItemType.eItemType_General && itemBase.iOpt == 0)					// unequipped rare item clears slot
			this.m_Slot[iRow, iColum] = null;

		if (itemBase.iID == 0)						// Empty slot, clears slot
		{
			this.m_Slot[iRow, iColum] = null;
			return 1;
		}

		this.m_Slot[iRow, iColum] = new OCSlotEntity();									// Set item at row, colum
		this.m_Slot[iRow, iColum].SlotType = (int)eSlotType.eSlotType_Inventory;
		this.m_Slot[iRow, iColum].SetSlotPos(iRow, iColum);
		return this.m_Slot[iRow, iColum].SetItemBase(itemBase);
	}

	/// <summary>
	/// Fills columns 0 to iSize - 1 from aInven; columns from iSize up are left unchanged, and
	/// iSize above 50 or above aInven's length throws. Always returns 0.
	/// </summary>
	public int SetEntityArray(int iRow, int iSize, sItemBase[] aInven)
	{
		for (int i = 0; i < iSize; i++)
		{
			// SetEntity returns 1 when it clears a slot, and otherwise whatever SetItemBase
			// returns; any positive result leaves the slot null, so an item SetItemBase rejects
			// with a positive code is not kept.
			if (this.SetEntity(iRow, i, aInven[i]) > 0)
				this.m_Slot[iRow, i] = null; 
		}
		return 0;
	}

	/// <summary>
	/// Appends the free column indexes to list in ascending order without clearing it first; the
	/// return value counts only the indexes added by this call.
	/// </summary>
	public int GetEmptySlotNums(int iRow, System.Collections.ArrayList list)
	{
		int iNum = 0;

		for (int i = 0; i < 50; i++)								// 인벤토리 최대줄수
		{
			if(this.m_Slot[iRow, i] == null)
			{
				iNum++;
				list.Add(i);
			}
		}
		return iNum;
	}

	/// <summary>
	/// Returns the lowest free column, or -1 when all 50 are filled.
	/// </summary>
	public int GetEmptySlot(int iRow)
	{
		for (int i = 0; i < 50; i++)								// 인벤토리 최대줄수
		{
			if(this.m_Slot[iRow, i] == null)
				return i;
		}
		return -1;
	}

	//--------------------------------------------------------------------------
	// 해당 아이템 테이블 번호와 같은 아이템 번호를 찾아 임퍼트한다.
	//--------------------------------------------------------------------------

	public int GetSearchItem(int iRow, int iItemTableNum, int iItemType)
	{
		// iNextPos is reset before the scan, so a failed search leaves it at -1 and a following
		// GetSearchItemNext starts from column 0.
		iNextPos = -1;
		for (int i = 0; i < 50; i++)								// 총50개 조사
		{
			if (this.m_Slot[iRow, i] != null)						// 비어 있지 않은 것만 조사한다.
			{
				sItemHead itemHead = this.m_Slot[iRow, i].Item;

				if (itemHead.iItemTableID == iItemTableNum)
				{
					if (this.m_Slot[iRow, i].Item.iItemType == iItemType)				// 아이템 타입까지 체크
					{
						iNextPos = i;
						return iNextPos;
					}
				}
			}
		}
		return iNextPos;
	}

	/// <summary>
	/// Continues from the last hit of GetSearchItem or a previous GetSearchItemNext, since both
	/// share iNextPos. On no match it returns -1 but leaves iNextPos at the last hit, so repeated
	/// calls keep returning -1 rather than wrapping.
	/// </summary>
	public int GetSearchItemNext(int iRow, int iItemTableNum, int iItemType)
	{
		for (int i = iNextPos + 1; i < 50; i++)						// 총50개 조사
		{
			if (this.m_Slot[iRow, i] != null)						// 비어 있지 않은 것만 조사한다.
			{
				sItemHead itemHead = this.m_Slot[iRow, i].Item;

				if (itemHead.iItemTableID == iItemTableNum)
				{
					if (this.m_Slot[iRow, i].Item.iItemType == iItemType)				// 아이템 타입 체크
					{
						iNextPos = i;
						return iNextPos;
					}
				}
			}
		}
		return -1;
	}
};

public class OCNanoSlot
{
	protected int iNextPos;

    /// <summary>
    /// Both arrays are sized from SIZEOF_NANO_BANK_SLOT when the object is made, m_Nano with one
    /// extra column; call ResizeSlots if that value changes later.
    /// </summary>
    protected OCSlotEntity[,] m_Slot = new OCSlotEntity[1, (int)csDefines.SIZEOF_NANO_BANK_SLOT];
    protected sNano[,] m_Nano = new sNano[1, (int)csDefines.SIZEOF_NANO_BANK_SLOT + 1];

	public OCNanoSlot()
	{        
	}

    /// <summary>
    /// Copies the existing columns into arrays sized by the current SIZEOF_NANO_BANK_SLOT (m_Nano
    /// one column more), keeping
    /// the leading entries; a smaller size drops the trailing ones. Length of a [1, n] array is n,
    /// so the bounds check covers the single row.
    /// </summary>
    public void ResizeSlots()
    {
        OCSlotEntity[,] newSlots = new OCSlotEntity[1, csDefines.SIZEOF_NANO_BANK_SLOT];
        sNano[,] newNanos = new sNano[1, csDefines.SIZEOF_NANO_BANK_SLOT + 1];
        for (uint ui = 0; ui < m_Slot.Length && ui < csDefines.SIZEOF_NANO_BANK_SLOT; ++ui)
            newSlots[0, ui] = m_Slot[0, ui];
        m_Slot = newSlots;
        for (uint ui = 0; ui < m_Nano.Length && ui < csDefines.SIZEOF_NANO_BANK_SLOT + 1; ++ui)
            newNanos[0, ui] = m_Nano[0, ui];
        m_Nano = newNanos;
    }

	public OCSlotEntity GetEntity(int iRow, int iColum)
	{
		return this.m_Slot[iRow, iColum];
	}
	
    public OCSlotEntity[] GetEntityArray(int iRow)
	{
		OCSlotEntity[] entity = new OCSlotEntity[(int)csDefines.SIZEOF_NANO_BANK_SLOT];
		int i=0;

		for(i = 0; i < (int)csDefines.SIZEOF_NANO_BANK_SLOT; i++)
		{
			entity[i] = this.m_Slot[iRow, i];
		}
		return entity;
	}

	/// <summary>
	/// Wraps the nano into an sItemBase with iOpt set to its skill ID and type NANO_YA, then stores
	/// both the slot entity and the raw sNano; iCondition is passed on to SetItemBase.
	/// </summary>
	public int SetEntity(int iRow, int iColum, sNano nanoBase, int iCondition)
	{

		sItemBase itemBase = new sItemBase();

		itemBase.iID		= nanoBase.iID;
		itemBase.iOpt		= nanoBase.iSkillID;
		itemBase.iType		= (int)eItemType.eItemType_Nano;
    
		if (itemBase.iID == 0)						// Empty slot, clears slot
		{
            // A cleared slot leaves its m_Nano entry untouched.
            Logger.Log(iColum + " " + m_Slot.Length);
			this.m_Slot[iRow, iColum] = null;
			return 1;
		}

		this.m_Slot[iRow, iColum] = new OCSlotEntity();									// Set item at row, colum
		this.m_Slot[iRow, iColum].SlotType = (int)eSlotType.eSlotType_NanoInven;
		// The sNano is stored one column to the right of its slot entity, so slot iColum pairs
		// with m_Nano column iColum + 1; m_Nano has one extra column to hold that offset.
		m_Nano[iRow, iColum+1] = nanoBase;

		this.m_Slot[iRow, iColum].SetSlotPos(iRow, iColum);
		return this.m_Slot[iRow, iColum].SetItemBase(itemBase, iCondition);
	}

	public int SetEntityArray(int iRow, int iSize, sNano[] aNanoBank)
	{
		for (int i = 0; i < iSize; i++)
		{
			// Source entries are read one ahead (aNanoBank[i + 1]), so aNanoBank must hold at
			// least iSize + 1 elements and its element 0 is never read here.
			if(this.SetEntity(iRow, i, aNanoBank[i+1], 0) > 0)
				this.m_Slot[iRow, i] = null; 
		}
		return 0;
	}

	public void SetEmptySlot(int iRow, int iColum)
	{
		this.m_Slot[iRow, iColum] = null;
	} 
				
	public int GetEmptySlotNums(int iRow, System.Collections.ArrayList list)
	{
		int iNum = 0;
	
		for (int i = 0; i < (int)csDefines.SIZEOF_NANO_BANK_SLOT; i++)				// 나노뱅크 최대 줄수
		{
			if(this.m_Slot[iRow, i] == null)
			{
				iNum++;
				list.Add(i);
			}
		}
		return iNum;
	}

	public int GetEmptySlot(int iRow)
	{
		for (int i = 0; i < (int)csDefines.SIZEOF_NANO_BANK_SLOT; i++)				// 나노뱅크 최대 줄수
		{
			if(this.m_Slot[iRow, i] == null)
				return i;
		}
		return -1;
	}

	//--------------------------------------------------------------------------
	// 해당 아이템 테이블 번호와 같은 아이템 번호를 찾아 임퍼트한다.
	//--------------------------------------------------------------------------

	public int GetSearchItem(int iRow, int iItemTableNum)
	{
		iNextPos = -1;
		for (int i = 0; i < (int)csDefines.SIZEOF_NANO_BANK_SLOT; i++)
		{
			if (this.m_Slot[iRow, i] != null)						// 비어 있지 않은 것만 조사한다.
			{
                if (this.m_Slot[iRow, i].Item.iItemTableID == iItemTableNum)
				{
					iNextPos = i;
					return iNextPos;
				}
			}
		}
		return iNextPos;
	}
}

public class OCQuestSlot
{
	protected int iNextPos;

	protected OCSlotEntity[,] m_Slot = new OCSlotEntity[1, 50];

	public OCQuestSlot()
	{        
	}

	public OCSlotEntity GetEntity(int iRow, int iColum)
	{
		return this.m_Slot[iRow, iColum];
	}
	
	public OCSlotEntity[] GetEntityArray(int iRow)
	{
		OCSlotEntity[] entity = new OCSlotEntity[50];
		int i=0;

		for(i=0; i<50; i++)
		{
			entity[i] = this.m_Slot[iRow, i];
		}
		return entity;
	}

	public int SetEntity(int iRow, int iColum, sItemBase itemBase)
	{
		// A RARE item with iOpt 0 is not stored here and reports 1, unlike the inventory which
		// only clears first.
		if (itemBase.iType == (int)eItemType.eItemType_General && itemBase.iOpt == 0)				// for equipped item (wear.rare table) clean existing item
		{
			this.m_Slot[iRow, iColum] = null;
			return 1;																// 효과가 없는 아이템은 착용 시키지 않는다.
		}

		if (itemBase.iID == 0)						// Empty slot, clears slot
		{
			this.m_Slot[iRow, iColum] = null;
			return 1;		
		}


		this.m_Slot[iRow, iColum] = new OCSlotEntity();									// Set item at row, colum
		this.m_Slot[iRow, iColum].SlotType = (int)eSlotType.eSlotType_Quest;
		this.m_Slot[iRow, iColum].SetSlotPos(iRow, iColum);
		return this.m_Slot[iRow, iColum].SetItemBase(itemBase);
	}

	public int SetEntityArray(int iRow, int iSize, sItemBase[] aQuest)
	{
		for (int i = 0; i < iSize; i++)
		{
			if(this.SetEntity(iRow, i, aQuest[i]) > 0)
				this.m_Slot[iRow, i] = null; 
		}
		return 0;
	}

	public int GetEmptySlotNums(int iRow, System.Collections.ArrayList list)
	{
		int iNum = 0;
	
		for (int i = 0; i < 50; i++)								// 인벤토리 최대줄수
		{
			if(this.m_Slot[iRow, i] == null)
			{
				iNum++;
				list.Add(i);
			}
		}
		return iNum;
	}

	public int GetEmptySlot(int iRow)
	{
		for (int i = 0; i < 50; i++)								// 인벤토리 최대줄수
		{
			if(this.m_Slot[iRow, i] == null)
				return i;
		}
		return -1;
	}

	//--------------------------------------------------------------------------
	// 해당 아이템 테이블 번호와 같은 아이템 번호를 찾아 임퍼트한다.
	//--------------------------------------------------------------------------

	public int GetSearchItem(int iRow, int iItemTableNum, int iItemType)
	{
		iNextPos = -1;
		for (int i = 0; i < 50; i++)								// 총50개 조사
		{
			if (this.m_Slot[iRow, i] != null)						// 비어 있지 않은 것만 조사한다.
			{
				sItemHead itemHead = this.m_Slot[iRow, i].Item;

				if (itemHead.iItemTableID == iItemTableNum)
				{
					if (this.m_Slot[iRow, i].Item.iItemType == iItemType)				// 아이템 타입까지 체크
					{
						iNextPos = i;
						return iNextPos;
					}
				}
			}
		}
		return iNextPos;
	}

	public int GetSearchItemNext(int iRow, int iItemTableNum, int iItemType)
	{
		for (int i = iNextPos + 1; i < 50; i++)						// 총50개 조사
		{
			if (this.m_Slot[iRow, i] != null)						// 비어 있지 않은 것만 조사한다.
			{
				sItemHead itemHead = this.m_Slot[iRow, i].Item;

				if (itemHead.iItemTableID == iItemTableNum)
				{
					if (this.m_Slot[iRow, i].Item.iItemType == iItemType)				// 아이템 타입 체크
					{
						iNextPos = i;
						return iNextPos;
					}
				}
			}
		}
		return -1;
	}
};

public class OCBankSlot
{
	protected int iNextPos;

	/// <summary>
	/// One row of 200 columns, matching the 200 used in every loop below.
	/// </summary>
	[System.NonSerialized] public OCSlotEntity[,] m_Slot = new OCSlotEntity[1, 200];

	public OCBankSlot()
	{        
	}

	public int NextPos
	{
		get { return iNextPos; }
		set { iNextPos = value; }
	}

	public OCSlotEntity GetEntity(int iRow, int iColum)
	{
		return this.m_Slot[iRow, iColum];
	}
	public OCSlotEntity[] GetEntityArray(int iRow)
	{
		OCSlotEntity[] entity = new OCSlotEntity[200];
		int i=0;

		for(i=0; i<200; i++)
		{
			entity[i] = this.m_Slot[iRow, i];
		}
		return entity;
	}

	public int SetEntity(int iRow, int iColum, sItemBase itemBase)
	{
		// Logs on every call, once per column during SetEntityArray.
		Logger.Log("bank SetEntity");

		// A BANK-type item with iOpt 0 is not stored and reports 1, the same result as an empty
		// slot.
		if (itemBase.iType == (int)eItemType.eItemType_General && itemBase.iOpt == 0)					// Unequipped bank item clears slot
		{
			this.m_Slot[iRow, iColum] = null;
			return 1;
		}


		if (itemBase.iID == 0)						// Empty slot, clears slot
		{
			this.m_Slot[iRow, iColum] = null;
			return 1;
		}

		this.m_Slot[iRow, iColum] = new OCSlotEntity();									// Set item at row, colum
		this.m_Slot[iRow, iColum].SlotType = (int)eSlotType.eSlotType_Bank;
		this.m_Slot[iRow, iColum].SetSlotPos(iRow, iColum);
		return this.m_Slot[iRow, iColum].SetItemBase(itemBase);
	}

	public int SetEntityArray(int iRow, int iSize, sItemBase[] aBank)
	{
		for (int i = 0; i < iSize; i++)
		{
			if(this.SetEntity(iRow, i, aBank[i]) > 0)
				this.m_Slot[iRow, i] = null; 
		}
		return 0;
	}

	public int GetEmptySlotNums(int iRow, System.Collections.ArrayList list)
	{
		int iNum = 0;
	
		for (int i = 0; i < 200; i++)
		{
			if(this.m_Slot[iRow, i] == null)
			{
				iNum++;
				list.Add(i);
			}
		}
		return iNum;
	}

	public int GetEmptySlot(int iRow)
	{
		for (int i = 0; i < 200; i++)
		{
			if(this.m_Slot[iRow, i] == null)
				return i;
		}
		return -1;
	}

	//--------------------------------------------------------------------------
	// 해당 아이템 테이블 번호와 같은 아이템 번호를 찾아 임퍼트한다.
	//--------------------------------------------------------------------------

	public int GetSearchItem(int iRow, int iItemTableNum, int iItemType)
	{
		iNextPos = -1;
		for (int i = 0; i < 200; i++)								// 총200개 조사
		{
			if (this.m_Slot[iRow, i] != null)						// 비어 있지 않은 것만 조사한다.
			{
				sItemHead itemHead = this.m_Slot[iRow, i].Item;

				if (itemHead.iItemTableID == iItemTableNum)
				{
					if (this.m_Slot[iRow, i].Item.iItemType == iItemType)				// 아이템 타입까지 체크
					{
						iNextPos = i;
						return iNextPos;
					}
				}
			}
		}
		return iNextPos;
	}

	public int GetSearchItemNext(int iRow, int iItemTableNum, int iItemType)
	{
		for (int i = iNextPos + 1; i < 200; i++)						// 총200개 조사
		{
			if (this.m_Slot[iRow, i] != null)						// 비어 있지 않은 것만 조사한다.
			{
				sItemHead itemHead = this.m_Slot[iRow, i].Item;

				if (itemHead.iItemTableID == iItemTableNum)
				{
					if (this.m_Slot[iRow, i].Item.iItemType == iItemType)				// 아이템 타입 체크
					{
						iNextPos = i;
						return iNextPos;
					}
				}
			}
		}
		return -1;
	}
}

public class Slot
{
	public Slot()
	{
	}

} // end of class Slot
