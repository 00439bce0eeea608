/*
 * Holds a character's twelve equipment slots and three nano slots as OCSlotEntity objects and
 * rebuilds each one from item data at row 0 with the slot index as column. Cleared or invalid
 * entries are stored as null, and the getters return only filled slots.
 */
using System;
using System.Runtime;
using UnityEngine;

public class OCEquipSlot
{
	[NonSerialized]
	private OCSlotEntity[]	ItemSlot = new OCSlotEntity[ 12 ];	
	[NonSerialized]
	private OCSlotEntity[]	NanoSlot = new OCSlotEntity[ 3 ];

	public int SetEntity(int equipPos, sItemBase itemBase)
	{
		if (itemBase.iID == 0)
		{
			ItemSlot[equipPos] = null;
			return 1;
		}

		ItemSlot[equipPos] = new OCSlotEntity();
		ItemSlot[equipPos].SlotType = (int)eSlotType.eSlotType_Equip;		
		ItemSlot[equipPos].SetSlotPos( 0, equipPos );

		return ItemSlot[equipPos].SetItemBase( itemBase );
	}


	public int EnterEntity( int equipPos )
	{
		return (int)csDefines.EQUIP_SLOT_HAND;
	}


	public int SetItemArray( int iSize, sItemBase[] aEquip )
	{
		sItemBase sItem = new sItemBase();

		for ( int i = 0; i < iSize; ++i )
		{
			// SetEntity returns 1 for an ID of 0 or below, so such slots end up null; e.g. ID -3
			// first creates an entity, which SetItemBase marks empty, and it is dropped here.
			if (SetEntity( i, aEquip[i] ) > 0)
			{
				ItemSlot[i] = null;
			}
		}
		return 0;
	}

	public int SetNanoArray( int iSize, sNano[] aNano, short[] aSlot )
	{
		sItemBase sItem = new sItemBase();
		// All three nano slots are filled whatever iSize is; aSlot maps each slot to an index in
		// aNano, and type 19 is the nano type MakeIcon looks up.
		for ( int i = 0; i < 3; ++i )
		{
			if ( aNano[ aSlot[i] ].iID > 0 )
			{
				sItem.iID = aNano[ aSlot[i] ].iID; 
				sItem.iType = 19;
			}
			else
			{
				sItem.iID = 0; 
				sItem.iType = 0;
			}

			if (SetNaonEntity( i, sItem ) > 0)
			{
				NanoSlot[i] = null;
			}
		}

		return 0;
	}

	public int SetNaonEntity(int equipPos, sItemBase itemBase)
	{
		if (itemBase.iID == 0)
		{
			NanoSlot[equipPos] = null;
			return 1;
		}

		NanoSlot[equipPos] = new OCSlotEntity();
		NanoSlot[equipPos].SlotType = (int)eSlotType.eSlotType_NanoEquip;
		NanoSlot[equipPos].SetSlotPos( 0, equipPos);

		return NanoSlot[equipPos].SetItemBase( itemBase );
	}

	public OCSlotEntity GetItemEntity(  int iSlot )
	{
		if (ItemSlot[iSlot] != null && ItemSlot[iSlot].Empty == false)
		{
			return ItemSlot[iSlot];
		}
		return null;
	}

	public OCSlotEntity GetNanoEntity( int iSlot )
	{
		if (NanoSlot[iSlot] != null && NanoSlot[iSlot].Empty == false)
		{
			return NanoSlot[iSlot];
		}
		return null;
	}

	public OCSlotEntity[]	GetItemArray()
	{
		return ItemSlot;
	}

	public OCSlotEntity[]	GetNanoArray()
	{
		return NanoSlot;
	}
}
