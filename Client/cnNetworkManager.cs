/*
 * Routes network requests and incoming packets for the client. Other code sends cnEvents whose
 * FuncNumber indexes a handler table filled in Awake; the handlers connect, disconnect, send
 * packets or set flags and report status in iReturn. Each frame, Update pumps csSocketManager,
 * decrypts every queued packet and forwards it to the main frame through one shared event.
 */
using System;
using UnityEngine;

public class cnNetworkManager : MonoBehaviour
{
    public static  String OwnName = "cnNetworkManager";
    public enum    FuncType
    {
        Connect = 0,
        Disconnect,
        SendPacket,
        VServerFlag,
        SetPlayer,

        Max
    }

    public delegate  void ManagerFunc(cnEvent myevent);

    /// <summary>
    /// Indexed by FuncType; every slot below Max is filled in Awake, so ReceiveEvent works only
    /// after Awake and for FuncNumber values in that range.
    /// </summary>
    ManagerFunc[]    arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
    /// <summary>
    /// One event object is reused for every received packet; only slot 0 changes between sends.
    /// </summary>
    cnEvent          Event         = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.RECEIVE_PACKET);

    cnVirtualServer pVServer;

    /// <summary>
    /// Static, so the value is shared by all instances; it is set only by ReceiveSetPlayer.
    /// </summary>
    private static bool bPlayer;


    public static void ReceiveSetPlayer(cnEvent myevent)
    {
        bPlayer = (bool)myevent[0] ;

        // Reports 1 here, while Connect and Disconnect use 0 for success and 1 for failure.
        myevent.iReturn = 1;
    }



    public void ReceiveEvent(cnEvent myevent)
    {
        arrayCallFunc[myevent.FuncNumber](myevent);
    }


    void Awake()
    {
        pVServer = GetComponent(typeof(cnVirtualServer)) as cnVirtualServer;
        transform.name = OwnName;

        arrayCallFunc[(int)FuncType.Connect]     = new ManagerFunc(ReceiveConnect);
        arrayCallFunc[(int)FuncType.Disconnect]  = new ManagerFunc(ReceiveDisconnect);
        arrayCallFunc[(int)FuncType.SendPacket]  = new ManagerFunc(ReceiveSendPacket);
        arrayCallFunc[(int)FuncType.VServerFlag] = new ManagerFunc(ReceiveVServer);
        arrayCallFunc[(int)FuncType.SetPlayer] = new ManagerFunc(ReceiveSetPlayer);

    }

    // Use this for initialization
    void Start()
    {

    }

    public void Update()
    {
        csSocketManager.Update();

        csSocketData ReceivePacketHeader = csSocketManager.GetPacket();

        // Drains the whole queue in one frame; each packet is decrypted using its size before it
        // is dispatched.
        while (ReceivePacketHeader != null)
        {
            Event[0] = ReceivePacketHeader;
            csSocketManager.Decrypt_Data(ReceivePacketHeader.m_PacketData, (int)ReceivePacketHeader.m_iPacketSize);
            cnEvent.SendEvent(Event);

            ReceivePacketHeader = csSocketManager.GetPacket();

        }

    }

    void ReceiveVServer(cnEvent myevent)
    {
        bool bVSvrFlag = (bool)myevent[0];

        // The flag is dropped when no cnVirtualServer is attached.
        if (pVServer != null)
        {
            pVServer.SetVSvrFlag(bVSvrFlag);
        }
    }

    public void ReceiveConnect(cnEvent myevent)
    {
        if (csSocketManager.Connect((string)myevent[0], (int)myevent[1]) == true)
        {
            Logger.Log("func ReceiveConnect to");

            myevent.iReturn = 0;
        }

        else myevent.iReturn = 1;
    }

    public void ReceiveDisconnect(cnEvent myevent)
    {
        if (csSocketManager.Disconnect() == true)
        {
            Logger.Log("func ReceiveDisconnect");
            myevent.iReturn = 0;

            if (pVServer != null)
            {
                // A successful disconnect also turns the virtual server off.
                pVServer.SetVSvrFlag(false);
            }
        }

        else myevent.iReturn = 1;
    }

    public void ReceiveSendPacket(cnEvent myevent)
    {
        csSocketData SendPacket = (csSocketData)myevent[0];

        // With the virtual server on, packets are handled locally, except packets of type
        // 301989900, which always go to the real socket.
        if (pVServer != null && pVServer.bVirtualServer == true && SendPacket.GetPacketType() != 301989900)
        {
            pVServer.ReceivePacket(myevent);
        }
        else csSocketManager.Send(SendPacket);

    }

    /// <summary>
    /// Disconnects on quit without checking the result.
    /// </summary>
    void OnApplicationQuit()
    {
        csSocketManager.Disconnect();
        Logger.Log("Disconnecting from Server");
    }
}
