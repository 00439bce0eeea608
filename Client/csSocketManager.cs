/*
 * Keeps one static client socket, the cipher used on its packets, and a growable ring pool of
 * packet objects. Connect replaces any open socket and resets the session key to the one built
 * from the default salt string, and Send is skipped once Disconnect has set the disconnect flag.
 * Encrypt_Data XORs the buffer with EKey in 8-byte words, then swaps bytes inside fixed-size
 * blocks; Decrypt_Data undoes both steps in reverse order, picking FEKey or EKey by a flag that
 * the last Encrypt_Data call set. GetSocketData hands out pool slots in order, and GetPacket
 * returns them in the same order.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Net;

/// <summary>
/// client socket manger.
/// [2.24.2007]
/// </summary>
public class csSocketManager
{
    // 기본 암호화 키(기본 암호화는 쓰지 말자. 그냥 통신할 때 받는 값 가지고 해! 기본값은 테스트 용이다!)
    protected static string strDefaultKey = "CHANGEME"; // 이건 암호화 솔트값이다!
    /// <summary>
    /// Built once in the static constructor from the first 8 bytes of the salt string, read as a
    /// native-order 64-bit integer.
    /// </summary>
    protected static ulong DefaultKey;
    protected static uint DefaultERSize = 8; // 악수하는 패킷은 자리수와 바꿔치기 암호기 아닌거니까 밑에 작업해주면 안됩니다.
    protected static uint Size_Xor_Encrypt_Key_64bit = 8;

    /// <summary>
    /// Session key for the XOR step; Connect sets it back to DefaultKey on every connection.
    /// </summary>
    public static ulong EKey;
    public static ulong FEKey; // 서버에서 보내준 키.

    // socket
    protected static csSocket m_Socket = null;

    static public Queue m_PacketQueue = new Queue();
    /// <summary>
    /// Set by Encrypt_Data from the first word of the outgoing packet and read by Decrypt_Data to
    /// choose between FEKey and EKey, so the choice depends on the last packet sent.
    /// </summary>
    static protected bool bGameSvn = false;
    /// <summary>
    /// Set true by Disconnect and false by Connect; while true, Send logs and drops packets.
    /// </summary>
    public static bool bConnetOut = false;

    // packet data pool
    protected static csSocketData[] m_arrSocketData = new csSocketData[100];
    protected static int iMaxSocketSize = 100;
    /// <summary>
    /// Write index into the pool; it wraps to 0 at the end of the array.
    /// </summary>
    protected static int iCurSocketPos = 0;
    protected static int iReadSocketPos = 0;
    /// <summary>
    /// Write count that does not wrap: GetPacket subtracts the pool size from it each time the read
    /// index wraps, so it always equals the read index plus the number of pending slots.
    /// </summary>
    protected static int iVirtualCurSocketPos = 0;

    // static
    static csSocketManager()
    {
        // Only the first 8 ANSI bytes of the salt string are used, so the key depends only on
        // them.
        byte[] strSalt = new byte[8];
        IntPtr nativeString = Marshal.StringToCoTaskMemAnsi(strDefaultKey);
        Marshal.Copy(nativeString, strSalt, 0, (int)Size_Xor_Encrypt_Key_64bit);

        IntPtr unmanagedsalt = Marshal.AllocHGlobal((int)Size_Xor_Encrypt_Key_64bit);
        Marshal.Copy(strSalt, 0, unmanagedsalt, (int)Size_Xor_Encrypt_Key_64bit);
        ulong intsalt = (ulong)Marshal.PtrToStructure(unmanagedsalt, typeof(System.UInt64));
        DefaultKey = intsalt;

        EKey = DefaultKey;

        // Every pool slot is filled here, so GetSocketData never returns null before the pool
        // grows.
        for (int i = 0; i < iMaxSocketSize; i++)
        {
            m_arrSocketData[i] = new csSocketData();
        }
    }

    /// <summary>
    /// create socket
    /// </summary>
    public static void Create()
    {
        // 이미 소켓이 있다. 무조건 종료해라.
        if (m_Socket != null)
            m_Socket.Close();

        m_Socket = new csSocket();
    }

    /// <summary>
    /// connect server
    /// </summary>
    /// <param name="szIPAddress"></param>
    /// <param name="port"></param>
    /// <returns></returns>
    public static bool Connect(string szIPAddress, int port)
    {
        // Any socket that is already open is closed before the new connection is made.
        Create();

        bConnetOut = false;
        Logger.Log("Connecting to Login Server @: " + szIPAddress + ":" + port);
        // an address that came in a packet's fixed buffer (the shard address) ends at its first NUL
        IPEndPoint chanInfo = new IPEndPoint(IPAddress.Parse(szIPAddress.Split('\0')[0]), port);
        m_Socket.Connect(chanInfo);

        // The key is reset after each connect, so a key from an earlier session never carries
        // over.
        EKey = DefaultKey;
        Logger.Log("key defaultKey Set");

        return true;
    }

    public static bool Disconnect()
    {
        if (m_Socket != null)
        {
            m_Socket.Close();
        }

        // Send checks this flag, so packets sent after this call are dropped until Connect runs
        // again.
        bConnetOut = true;

        return true;
    }

    /// <summary>
    /// shutdown the socket
    /// </summary>
    /// <param name="socType"></param>
    public static void Shutdown(int socType)
    {
        System.Net.Sockets.NetworkStream nstream = m_Socket.GetStream();
        nstream.Close();

        m_Socket.Close();
    }

    // 악수하는 작업은 도청을 막으려는 것이며 기존의 유니크 v_dic 이용하는 것 이외에 뭘 만들어도 좋다.

    /// <summary>
    /// send packet
    /// </summary>
    /// <param name="p"></param>
    public static void Send(csSocketData p)
    {
        // Packets are dropped with a log line when no socket exists or after Disconnect.
        if (m_Socket != null && bConnetOut == false)
            m_Socket.Send(p);
        else
            Logger.Log("Send skip");
    }

    /// <summary>
    /// Read packet
    /// </summary>
    /// <returns></returns>
    public static csSocketData Read()
    {
        return m_Socket.Read();
    }

    /// <summary>
    /// update
    /// </summary>
    public static void Update()
    {
        if (m_Socket != null)
            m_Socket.Update();
    }
    // Get_DefaultKey
    public static ulong Get_DefaultKey()
    {
        return DefaultKey;
    }

    // 서로 교환하는 값은 암호키이지만 이것을 (유니크 v_dic에의해 정수화) 곱한다 ^-^
    // 곱해서 나온 값을 다시 (유니크 v_dic에의해 정수화) 서로 교환해준다. 생성.
    public static ulong Creat_64Bit_Key(ulong uiTime, int iv1, int iv2)
    {
        ulong exchangeKey = 0;

        // Adding 1 keeps a zero index from zeroing the whole product.
        ulong v1 = (ulong)(iv1 + 1);
        ulong v2 = (ulong)(iv2 + 1);

        Logger.Log("uiTime " + uiTime + " iv1 " + v1 + " iv2 " + v2);
        // The multiplication is in ulong and wraps on overflow. Example: uiTime 10, iv1 0, iv2 1
        // gives v1 1 and v2 2, so the key is DefaultKey * 20.
        exchangeKey = DefaultKey * (uiTime * v1 * v2);

        Logger.Log("End");
        return exchangeKey;
    }

    public static int Encrypt_Data(byte[] data, int size)
    {
        uint instCheck = BitConverter.ToUInt32(data, 0);	// 내 크기를 가지고 암호화 세기를 정한다.

        if (instCheck < (uint)0x13000000)
        {
            // The gate compares the first 4 bytes, read in machine byte order, against 0x13000000;
            // this flag then decides which key Decrypt_Data uses.
            bGameSvn = false;
        }
        else
        {
            bGameSvn = true;
        }

        // The block size is (size % 5) * 2 + 8, so it is always 8, 10, 12, 14 or 16. Example: a
        // size of 23 gives 3 * 2 + 8 = 14.
        int ERSize = size % ((int)DefaultERSize / 2 + 1) * 2 + (int)DefaultERSize;

        int eSize = Encrypt_xor_64bit(EKey, data, size);
        // The XOR step runs first, and Decrypt_Data reverses the byte swap first; changing this
        // order here requires the same change there.
        eSize = Encrypt_byte_change_A(ERSize, data, eSize);

        return eSize;
    }

    private static int Encrypt_xor_64bit(ulong key, byte[] data, int size)
    {
        int curpos = 0;
        int theOtheralsoPos;

        while (true)
        {
            // Full 8-byte words are XORed in place. When fewer than 8 bytes remain, including zero
            // when the size is a multiple of 8, only those bytes are XORed and the loop ends.
            if (curpos + Size_Xor_Encrypt_Key_64bit > size)
            {
                // This works out to size - curpos, the number of bytes left. Example: size 20
                // gives words at 0 and 8, then 4 bytes at 16.
                theOtheralsoPos = (int)Size_Xor_Encrypt_Key_64bit - (curpos + ((int)Size_Xor_Encrypt_Key_64bit) - size);

                IntPtr unmanagedTestArray = Marshal.AllocHGlobal((int)Size_Xor_Encrypt_Key_64bit);
                Marshal.Copy(data, curpos, unmanagedTestArray, theOtheralsoPos);
                ulong newIint = (ulong)Marshal.PtrToStructure(unmanagedTestArray, typeof(System.UInt64));
                newIint = newIint ^ key;

                Marshal.FreeHGlobal(unmanagedTestArray);
                unmanagedTestArray = Marshal.AllocHGlobal((int)Size_Xor_Encrypt_Key_64bit);
                Marshal.StructureToPtr(newIint, unmanagedTestArray, true);
                // Only the remaining bytes are copied back, so nothing past size is written.
                Marshal.Copy(unmanagedTestArray, data, curpos, theOtheralsoPos);
                Marshal.FreeHGlobal(unmanagedTestArray);
                curpos = curpos + theOtheralsoPos;

                break;
            }

            IntPtr unmanagedTestArray2 = Marshal.AllocHGlobal((int)Size_Xor_Encrypt_Key_64bit);
            Marshal.Copy(data, curpos, unmanagedTestArray2, (int)Size_Xor_Encrypt_Key_64bit);
            ulong newIint2 = (ulong)Marshal.PtrToStructure(unmanagedTestArray2, typeof(System.UInt64));
            newIint2 = newIint2 ^ key;

            Marshal.FreeHGlobal(unmanagedTestArray2);
            unmanagedTestArray2 = Marshal.AllocHGlobal((int)Size_Xor_Encrypt_Key_64bit);
            Marshal.StructureToPtr(newIint2, unmanagedTestArray2, true);
            Marshal.Copy(unmanagedTestArray2, data, curpos, (int)Size_Xor_Encrypt_Key_64bit);
            Marshal.FreeHGlobal(unmanagedTestArray2);
            curpos = curpos + (int)Size_Xor_Encrypt_Key_64bit;

        }

        // Always equals size, because the tail step moves curpos exactly to it.
        return curpos;
    }

    private static int Encrypt_byte_change_A(int ERSize, byte[] data, int size)
    {
        int curpos = 0;
        int theOtheralsoPos = 0;
        byte temp;
        int curE;
        int theOtheralso_E;
        int ev = 0;

        while (true)
        {
            // A partial block at the end is left untouched. Example: size 30 with block size 14
            // swaps inside blocks at 0 and 14 and leaves bytes 28 and 29 as they are.
            if (curpos + ERSize > size)
            {
                theOtheralsoPos = ERSize - (curpos + ERSize - size);
                curpos = curpos + theOtheralsoPos;
                break;
            }

            // One pair is swapped per block, offset ev from the front and from the back; ev counts
            // up from 0 to block size / 2 and then starts over. Example: with block size 14, bytes
            // 0 and 13 are swapped, then 15 and 26.
            curE = curpos + ev;
            theOtheralso_E = curpos + (ERSize - 1 - ev);

            temp = data[curE];
            data[curE] = data[theOtheralso_E];
            data[theOtheralso_E] = temp;

            curpos = curpos + ERSize;

            ev++;
            if (ev > ERSize / 2)
            {
                ev = 0;
            }
        }

        return curpos;
    }

    // 암호화 된 패킷을 해독한다. 
    public static int Decrypt_Data(byte[] data, int size)
    {
        // The same size gives the same block size and the same ev order as in Encrypt_Data, and
        // each swap undoes itself, so this call reverses the earlier swap.
        int ERSize = size % ((int)DefaultERSize / 2 + 1) * 2 + (int)DefaultERSize;
        int dSize = Encrypt_byte_change_A(ERSize, data, size);


        if (bGameSvn == true)
        {
            dSize = Encrypt_xor_64bit(FEKey, data, dSize);
        }
        else
        {
            dSize = Encrypt_xor_64bit(EKey, data, dSize);
        }

        uint instCheck = BitConverter.ToUInt32(data, 0);

        return dSize;
    }

    public static csSocketData GetPacket()
    {
        csSocketData ret = null;
        // Returns null when no slot is pending.
        if (iReadSocketPos < iVirtualCurSocketPos)
        {
            ret = m_arrSocketData[iReadSocketPos++];
        }

        // When the read index wraps, the count of written slots is lowered by the same amount, so
        // the count of pending slots stays the same.
        if (iReadSocketPos >= iMaxSocketSize)
        {
            iReadSocketPos = iReadSocketPos - iMaxSocketSize;
            iVirtualCurSocketPos -= iMaxSocketSize;
        }

        return ret;
    }

    public static csSocketData GetSocketData()
    {
        csSocketData ret = m_arrSocketData[iCurSocketPos++];

        // The slot counts as pending at once, so GetPacket can return it on its next call.
        iVirtualCurSocketPos++;

        if (iCurSocketPos >= iMaxSocketSize)
            iCurSocketPos = iCurSocketPos - iMaxSocketSize;

        // When writing catches up with reading, the pool is full: its size doubles, and pending
        // slots are moved so they stay in order.
        if (iCurSocketPos == iReadSocketPos)
        {
            // 다음 동적할당 값을 계산한다
            iMaxSocketSize = iMaxSocketSize + iMaxSocketSize;

            // packet data pool
            csSocketData[] newSocketData = new csSocketData[iMaxSocketSize];

            Logger.Log("new socket data iReadSocket pos " + iReadSocketPos
                + " iCurSocketPos " + iCurSocketPos
                + " iMaxSocketSize " + iMaxSocketSize);

            for (int i = 0; i < iMaxSocketSize; ++i)
            {
                // Slots before the write index were written after wrapping, so they move up by the
                // old size to follow the older slots. Example: old size 100, read 40: slots 0..39
                // move to 100..139, slots 40..99 stay, and writing resumes at 140.
                if (i < iCurSocketPos)
                {
                    newSocketData[i + iMaxSocketSize / 2] = m_arrSocketData[i];
                    newSocketData[i] = new csSocketData();
                    continue;
                }
                else if (i >= iReadSocketPos && i < iMaxSocketSize / 2)
                {
                    newSocketData[i] = m_arrSocketData[i];
                    continue;
                }

                // Every slot that is not pending gets a new object, so no slot in the larger array
                // is null.
                if (newSocketData[i] == null)
                {
                    newSocketData[i] = new csSocketData();
                }
            }

            // 커서위치 조정
            iCurSocketPos += iMaxSocketSize / 2;

            // 배열교체
            m_arrSocketData = newSocketData;
        }

        return ret;
    }
}
