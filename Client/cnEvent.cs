/*
 * Message object for manager dispatch: each event names a manager slot, a function number, an
 * optional element function number and an argument list, and SendEvent hands it to the scene's
 * GlobalManager, found by tag and cached statically. SendPacket wraps a packet in csSocketData for
 * the Network manager.
 */
using UnityEngine;
using System.Collections;
using LitJson;


public class cnEvent
{
	public int iManager;
	public int FuncNumber;
	public int ElementFuncNumber;
	public System.Collections.ArrayList ValueList = new System.Collections.ArrayList();
	public int iReturn;
	/// <summary>
	/// Set on the first successful lookup; while null, each send repeats the tag search.
	/// </summary>
	private static GlobalManager pGManager = null;

	/// <summary>
	/// The manager slots of GlobalManager (its GameManagers and arrayCallFunc arrays), in the order
	/// that the numeric ids in the callers use.
	/// </summary>
	public enum ManagerType
	{
		GlobalManager = 0,
		TableManager,
		MainFrame,
		Network,
		Npc,
		User,
		Shiny,
		Bus,
		Bullet,
		MainWorld,
		SysMessage,
		Inventory,
		Mission,
		Group,
		Buddy,
		Email,
		FontLocal,
		Asset,
		GUI,
		Max
	}

	public cnEvent( int iM, int Func1, int Func2 )
	{
		iManager = iM;
		FuncNumber = Func1;
		ElementFuncNumber = Func2;
	}
	public cnEvent( int iM, int Func1 )
	{
		iManager = iM;
		FuncNumber = Func1;
	}
	public cnEvent( )
	{
	}
	public object this[int index]
	{
		get
		{
			return ( ValueList[index] );
		}
		set
		{
			// Writing past the end appends instead of padding, so on an empty event ev[3] = x
			// stores x at index 0; slots must be filled in order from 0.
			if ( ValueList.Count <= index ) ValueList.Add ( value );
			else ValueList[index] = value;
		}
	}
	public void Add ( object value )
	{
		ValueList.Add ( value );
	}
	public int GetCount()
	{
		return ValueList.Count;
	}
	public void Clear()
	{
		ValueList.Clear();
	}
	public static void SendEvent( cnEvent sendevent)
	{
		if(pGManager == null)
		{
			GameObject gManager = GameObject.FindGameObjectWithTag("GlobalManager");
			if(gManager)
				pGManager = gManager.GetComponent(typeof(GlobalManager)) as GlobalManager;
		}

		// With no object tagged GlobalManager, the event is dropped without error.
		if(pGManager)
			pGManager.ReceiveEvent(sendevent);
	}
	public static void SendEvent( cnEvent sendevent, params object[] o)
	{
		if(pGManager == null)
		{
			GameObject gManager = GameObject.FindGameObjectWithTag("GlobalManager");
			if(gManager)
				pGManager = gManager.GetComponent(typeof(GlobalManager)) as GlobalManager;
		}

		// Arguments overwrite slots from 0 upward; any later existing values stay.
		for(int i = 0; i < o.Length; i++)
		{
			sendevent[i] = o[i];
		}

		if(pGManager)
			pGManager.ReceiveEvent(sendevent);
	}
	public static void SendPacket(int iSize, int iPackID, object Packet)
	{
		csSocketData ssd = new csSocketData();

		ssd.InitPacket(iSize, iPackID);
		ssd.SetStruct(Packet,0);
		cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Network,(int)cnNetworkManager.FuncType.SendPacket);

		ev[0] = ssd;

		// While GameFrame.bHack is set, the packet is built but never posted.
		if(!GameFrame.bHack)
			SendEvent(ev);
	}
	// The packet ids are csDefines.P_* (uint).
	public static void SendPacket(int iSize, uint iPackID, object Packet)
	{
		SendPacket(iSize, (int)iPackID, Packet);
	}
};
