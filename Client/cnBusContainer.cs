/*
 * Keeps one live bus object per transport ID in a Hashtable and routes bus events to it. Events
 * arrive either through ReceiveEvent, which picks a handler from a delegate table by the event's
 * function number, or through static wrappers that forward to the single instance recorded in
 * Awake, so Awake must run before any static call. Adding a bus instantiates the prefab at the
 * converted server position, fills in its table and mesh data and starts its model setup
 * coroutine. A bus the local player is riding is instead steered to the new position and is not
 * recreated or destroyed; deleting it sends a warp packet carrying the player's offset.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

public class cnBusContainer : MonoBehaviour
{
	// 일단 버스는 이 스크립트에 Model 항목을 넣어준다.
    public Transform pBusPrefab;

    private static cnBusContainer ms_container;

    public Transform BusModel;

    /// <summary>
    /// Maps an int transport ID to its cnBusMoveController; every lookup, delete and update goes
    /// through this table.
    /// </summary>
    private Hashtable member = new Hashtable();
	
	/// <summary>
	/// Each value is used as an index into arrayCallFunc, so an event's FuncNumber must match these
	/// positions; Max is the array length and must stay last.
	/// </summary>
	public enum FuncType
	{
		Add,
		Delete,
		Search,
        RemoveAll,
        RemoveAdd,
		SendToElement,
		Max,
	}
    public delegate void ManagerFunc(cnEvent myevent);
	
	private ManagerFunc[] arrayCallFunc = new ManagerFunc[ (int)FuncType.Max ];
	
    // 게임을 시작할 때 네이밍을 통해 메니저를 찾는데 사용한다.
    public static string OwnName = "BusManager";
    // Use this for initialization.
    void Awake()
    {
        transform.name = OwnName;

        arrayCallFunc[(int)FuncType.Add] = new ManagerFunc(ReceiveAdd);
        arrayCallFunc[(int)FuncType.Delete] = new ManagerFunc(ReceiveDelete);
        arrayCallFunc[(int)FuncType.Search] = new ManagerFunc(ReceiveSearch);
        arrayCallFunc[(int)FuncType.RemoveAll] = new ManagerFunc(RemoveAll);
        arrayCallFunc[(int)FuncType.RemoveAdd] = new ManagerFunc(ReceiveRemoveAdd);
		arrayCallFunc[(int)FuncType.SendToElement] = new ManagerFunc(SendToElement);
		
        // The static wrappers below dereference this field, so calling them before any container
        // has woken throws a NullReferenceException.
        ms_container = this;

    }
    // Use this for initialization
    void Start()
    {
        
    }

    // 이벤트를 받는다.
    public void ReceiveEvent(cnEvent myevent)
    {
        // A FuncNumber outside 0..Max-1 throws IndexOutOfRangeException.
        arrayCallFunc[myevent.FuncNumber](myevent);
    }
    // 지운다.
    public void ReceiveDelete(cnEvent myevent)
    {
        // The foreach casts each element of ValueList to int, so a non-int entry throws
        // InvalidCastException.
        foreach (int i in myevent.ValueList)
        {
            Delete(i);
        }
    }
    // 추가
    public void ReceiveAdd(cnEvent myevent)
    {
        sTransportationAppearanceData Data = (sTransportationAppearanceData)myevent[0];

        Add(Data);
    }

    void ReceiveRemoveAdd(cnEvent myevent)
    {
        sTransportationAppearanceData Data = (sTransportationAppearanceData)myevent[0];
        RemoveAdd(Data);
    }

    public void ReceiveSearch(cnEvent myevent)
    {
        int id = (int)myevent[0];
        // The same slot is used for input and output: the ID is replaced by the bus Transform, or
        // null when no bus has that ID.
        myevent[0] = Search(id);
    }
    // 정적 메니저 부분
    public static void AddBus(sTransportationAppearanceData Data)
    {
        ms_container.Add(Data);
    }

    public static void RemoveAddBus(sTransportationAppearanceData Data)
    {
        ms_container.RemoveAdd(Data);
    }
    // 삭제
    public static void DeleteBus(int id)
    {
        ms_container.Delete(id);
    }

    public static void DelayDeleteBus(int id)
    {
        ms_container.DelayDelete(id);
    }

    // 검색
    public static cnBusMoveController SearchBus(int id)
    {
        return ms_container.SearchContainer(id);
    }

    public void DelayDelete(int ID)
    {
        if( true == member.ContainsKey( ID ) )
        {
			// 이 버스에 플레이어가 타고 있는지 확인한다.
			bool Deleteditted = true;
			// The following checks find out whether the player is riding the bus with this ID; any
			// missing link in the chain counts as not riding.
			GameObject obPlayer = GameObject.FindGameObjectWithTag("Player");

            if (obPlayer)
            {
				cnAvatarThirdPersonMove thirdpersonmove = obPlayer.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
				if(thirdpersonmove != null)
				{
					if(thirdpersonmove.enCol != null)
					{
						if(thirdpersonmove.enCol.currentBus != null)
						{
							if(thirdpersonmove.enCol.currentBus.iD == ID)
							{
								// 타고 있다면 패킷을 날려서 해당 버스에서 내린다.
								Vector3 distanceBetweenBusAndAvatar = thirdpersonmove.transform.position - thirdpersonmove.enCol.currentBus.transform.position;
								sP_CL2FE_REQ_PC_TRANSPORT_WARP sPacket = new sP_CL2FE_REQ_PC_TRANSPORT_WARP();
								sPacket.iTransport_ID = ID;
								CoordUtil.ClientToServer( ref sPacket.iLcX, ref sPacket.iLcY, ref sPacket.iLcZ, ref distanceBetweenBusAndAvatar );
								cnEvent.SendPacket( Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRANSPORT_WARP)), 318767239, sPacket );
								// The player's movement packets are turned off after the warp
								// request is sent.
								thirdpersonmove.bEnableSendPacket = false;
								Deleteditted = false;
							}
						}
					}
				}
			}
			// 다 처리되서 삭제해도 될때.
			if( Deleteditted == true )
			{
				// Here the bus is not removed from member or destroyed; only its AppearEffect, if
				// present, is told to delete.
				cnBusMoveController tr = (cnBusMoveController)member[ID];
				Transform model = tr.transform;
                
				AppearEffect element = model.GetComponent( typeof( AppearEffect ) ) as AppearEffect;

				if( element )
				{
					element.Delete();
				}
			}
        }
    }

    public void Delete(int ID)
    {
        if( true == member.ContainsKey( ID ) )
        {
            bool Deleteditted = true;
            GameObject obPlayer = GameObject.FindGameObjectWithTag("Player");

            if (obPlayer)
            {
                cnAvatarThirdPersonMove thirdpersonmove = obPlayer.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
                if (thirdpersonmove != null)
                {
                    if (thirdpersonmove.enCol != null)
                    {
                        if (thirdpersonmove.enCol.currentBus != null)
                        {
                            if (thirdpersonmove.enCol.currentBus.iD == ID)
                            {
                                // 타고 있다면 패킷을 날려서 해당 버스에서 내린다.
                                Vector3 distanceBetweenBusAndAvatar = thirdpersonmove.transform.position - thirdpersonmove.enCol.currentBus.transform.position;
                                sP_CL2FE_REQ_PC_TRANSPORT_WARP sPacket = new sP_CL2FE_REQ_PC_TRANSPORT_WARP();
                                sPacket.iTransport_ID = ID;
                                CoordUtil.ClientToServer(ref sPacket.iLcX, ref sPacket.iLcY, ref sPacket.iLcZ, ref distanceBetweenBusAndAvatar);
                                cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRANSPORT_WARP)), 318767239, sPacket);
                                thirdpersonmove.bEnableSendPacket = false;
                                Deleteditted = false;
                            }
                        }
                    }
                }
            }
            // 다 처리되서 삭제해도 될때.
            if (Deleteditted == true)
            {
                cnBusMoveController tr = (cnBusMoveController)member[ID];
                // The entry is removed before Destroy, and Unity destroys the object at the end of
                // the frame, so a Search later this frame already returns null.
                member.Remove(ID);
                Destroy(tr.gameObject);
            }
        }
    }
    public void RemoveAll(cnEvent myevent)
    {
        // Objects are destroyed first and the table cleared after the loop, because changing a
        // Hashtable while enumerating it throws.
        foreach (DictionaryEntry elem in member)
        {
            cnBusMoveController tr = (cnBusMoveController)elem.Value;
            Destroy(tr.gameObject);
        }
        member.Clear();
    }
    /// <summary>
    /// Returns the bus Transform, while SearchContainer below returns the controller itself; both
    /// return null for an unknown ID.
    /// </summary>
    public Transform Search(int iID)
    {
        if (member.ContainsKey(iID) == true)
        {
            cnBusMoveController tr = (cnBusMoveController)member[iID];
            return tr.transform;
        }
        return null;
    }
    public cnBusMoveController SearchContainer(int iID)
    {
        if (member.ContainsKey(iID) == true)
        {
            cnBusMoveController tr = (cnBusMoveController)member[iID];
            return tr;
        }
        return null;
    }

    void RemoveAdd(sTransportationAppearanceData data)
    {
		// When there is no tagged Player object, nothing is removed or added.
		GameObject obPlayer = GameObject.FindGameObjectWithTag("Player");
        cnBusMoveController NewBus = null;
        if (obPlayer != null)
        {
            cnAvatarThirdPersonMove thirdpersonmove = obPlayer.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;

            // Keeps at most one bus, the ridden one, and only if its ID equals the incoming ID;
            // every other bus is destroyed, even when the player component is missing.
            foreach (DictionaryEntry elem in member)
            {
                cnBusMoveController bmc = (cnBusMoveController)elem.Value;

                // The ridden vehicle is kept only when it is this entry and its ID equals the
                // incoming ID; every other entry is destroyed.
                if (thirdpersonmove != null && thirdpersonmove.enCol != null && thirdpersonmove.enCol.currentBus == bmc && bmc != null && bmc.iD == data.iT_ID)
                {
                    Vector3 v3Dest = new Vector3();
                    CoordUtil.ServerToClient ( ref data.iX, ref data.iY, ref data.iZ, ref v3Dest );
                    NewBus = thirdpersonmove.enCol.currentBus;
                    NewBus.kTargetPosition = v3Dest;
                    NewBus.Goto(v3Dest, 12f);
                }
                else
                {
                    UnityEngine.Object.Destroy(bmc.gameObject);
                }
            }
            // After the clear, the kept bus is re-added under the incoming ID, leaving member with
            // one entry or none.
            member.Clear();
            if (NewBus)
            {
                member.Add(data.iT_ID, NewBus);
            }
        }
    }

	public void Add(sTransportationAppearanceData data)
	{
		GameObject obPlayer = GameObject.FindGameObjectWithTag("Player");
		if(obPlayer != null)
		{
			cnAvatarThirdPersonMove thirdpersonmove = obPlayer.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
			if(thirdpersonmove != null)
			{
				if(thirdpersonmove.enCol != null)
				{
					if(thirdpersonmove.enCol.currentBus != null)
					{
						if(thirdpersonmove.enCol.currentBus.iD == data.iT_ID)
						{
                            Vector3 v3Dest = new Vector3();
                            // kTargetPosition is set to the new point before Goto, so if the bus
                            // lags it by more than one unit, Goto snaps the bus and rider straight
                            // to it.
                            CoordUtil.ServerToClient ( ref data.iX, ref data.iY, ref data.iZ, ref v3Dest );
                            cnBusMoveController bus = thirdpersonmove.enCol.currentBus;
							bus.kTargetPosition = v3Dest;
							bus.Goto(v3Dest, 12f);
							// A ridden bus with this ID keeps its object and entry, so no new bus
							// is created.
							return;
						}
					}
				}
			}
		}
		// Any existing entry is removed first so member.Add cannot throw on a duplicate key;
		// Delete only keeps an entry when the player rides that ID, and that case already returned
		// above.
		Delete(data.iT_ID);
        // Looks up the transport row by the bus type, then the mesh row named by that row's
        // m_iMesh.
        TransportationElement everyTable = (TransportationElement)TableContainer.GetTableData(14, 0, data.iT_Type);
        MeshNameElement everyMesh = (MeshNameElement)TableContainer.GetTableData(14, 1, everyTable.m_iMesh);
        Vector3 v3Loaded = new Vector3();
        CoordUtil.ServerToClient(ref data.iX, ref data.iY, ref data.iZ, ref v3Loaded);
        Transform busObject = ( Transform )Instantiate(pBusPrefab, v3Loaded, Quaternion.identity);

        cnBusMoveController BusMoveController = busObject.GetComponent(typeof(cnBusMoveController)) as cnBusMoveController;
        if (BusMoveController)
        {
            BusMoveController.iD = data.iT_ID;
            BusMoveController.pTableData = everyTable;
            BusMoveController.pMeshName = everyMesh;
            BusMoveController.kTargetPosition = v3Loaded;
            // Example: a new bus has position and kTargetPosition both at v3Loaded and speed 6, so
            // Goto skips the snap and only raises the speed to 12.
            BusMoveController.Goto(v3Loaded, 12f);
            // The coroutine runs on the bus itself, so model loading stops if that bus is
            // destroyed.
            BusMoveController.StartCoroutine( BusMoveController.SetupBus( this, everyMesh ) );
        }

		member.Add( ( int )data.iT_ID, BusMoveController );
	}
	
	static public void ForceAllUpdate()
	{
		ms_container.ForceUpdate();
	}
	
	/// <summary>
	/// Advances every bus one step; ForceAllUpdate is its static entry point.
	/// </summary>
	void ForceUpdate()
	{
		foreach (DictionaryEntry elem in member)
        {
            cnBusMoveController frw = (cnBusMoveController)elem.Value;
			
			frw.ForceUpdate();
		}
	}
	
	public void SendToElement(cnEvent myevent)
	{
		// Slot 0 holds the target bus ID; an unknown ID drops the event without error.
		int	iID	= (int)myevent[0];
		
		cnBusMoveController Bus = SearchContainer( iID );
		
		if( Bus != null )
		{
			Bus.ReceiveEvent( myevent );
		}
	}

}
