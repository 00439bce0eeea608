using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Holds one packet body: a 4-byte type followed by the payload; m_iPacketSize counts the type and
/// payload.
/// </summary>
public class csSocketData
{
	// 패킷 사이즈[4]바이트 패킷데이타 s
	public uint	m_iPacketSize;
	protected readonly int typeSkip = 4;
	public byte[]   m_PacketData = new byte[8192];

	public csSocketData()
	{
		m_iPacketSize = 0;

	}

	/// <summary>
	/// Shared unmanaged scratch buffer for marshalling; every instance uses it, so calls from two
	/// threads at once would overwrite each other.
	/// </summary>
	protected static IntPtr m_pBuff	= Marshal.AllocHGlobal( 8192 );

	public static uint packSize = 0;

	//데이터를 구조체로 변환
	public T GetStructT<T>( int offset = 0 ) where T : struct
	{
		int dataSize = Marshal.SizeOf( typeof( T ) );

		// Fails if the struct would read past the payload; offset counts from after the 4-byte
		// type.
		if ( ( m_iPacketSize - offset - typeSkip ) < dataSize )
		{
			throw new Exception();
		}

		Marshal.Copy( m_PacketData, offset + typeSkip, m_pBuff, dataSize );
		T StructType = ( T )Marshal.PtrToStructure( m_pBuff, typeof( T ) );

		return StructType;
	}



	public uint GetPacketSize()
	{
		return m_iPacketSize;
	}

	public uint GetPacketType()
	{
		return BitConverter.ToUInt32( m_PacketData, 0 );
	}

	//패킷 타입 세팅 패킷 전체의 구조는 [패킷 사이즈][패킷 타입]로 구분되며 [4][4]는 4바이트 의 데이터를 의미한다.
	public void InitPacket( int packetSize, int packetType )
	{
		if ( packetSize >= 0 )
		{
			// The stored size adds the 4-byte type, so a 12-byte payload gives 16.
			m_iPacketSize = ( uint )( packetSize + typeSkip );

			System.Buffer.BlockCopy( BitConverter.GetBytes( packetType ), 0, m_PacketData, 0, typeSkip );
		}
		else
			Logger.Log( "packet size err : " );
	}

	// 패킷 아이디(csDefines.P_*)는 uint 이다.
	public void InitPacket( int packetSize, uint packetType )
	{
		InitPacket( packetSize, ( int )packetType );
	}

	//패킷 데이터 세팅
	public void SetStruct( object o, int offset = 0 )
	{
		if ( m_PacketData != null )
		{
			int StructTypeSiz	= Marshal.SizeOf( o.GetType() );

			if ( StructTypeSiz == 0 )
			{
				return;
			}

			if ( ( m_iPacketSize - offset - typeSkip ) < StructTypeSiz )
			{
				throw new Exception();
			}

			Marshal.StructureToPtr( o, m_pBuff, true );
			Marshal.Copy( m_pBuff, m_PacketData, offset + typeSkip, StructTypeSiz );
		}
	}


	//구조체 인자들을 순서대로 세팅한다.
	public void SetStructParam( params object[] o )
	{
		int off = 0;

		for ( int i = 0; i < o.Length; ++i )
		{
			SetStruct( o[i], off );
			// Structs are packed back to back, so a 4-byte struct followed by an 8-byte one lands
			// at offsets 0 and 4.
			off += Marshal.SizeOf( o[i].GetType() );
		}
	}
}

public class csSocket : TcpClient
{
	//----- definition -----
	//
	// * 왼쪽 ----- 오른쪽
	//
	//   [s..packetBuffSize]
	//   [packetBuffSize..2*packetBuffSize..readDataBuffSize]
	//   [s..packetBuffSize..2*packetBuffSize..x(maximum readDataBuffSize)]
	//
	// * 가변적인 변수
	//   - curReadBuffsize : 현재 버퍼 사이즈
	//   - m_ReadDataBuffer : 저장 공간
	//
	// * 고정적인 상수
	//   - packetBuffSize : packet 한 칸 사이즈
	//   - readDataBuffSize : maximum packet 한 칸의 배수 만큼

	protected static readonly int packetBuffSize	= 8192;	// 이 값 기준으로 packetBuffSize를 찾는다.
	protected static readonly int readDataBuffSize	= packetBuffSize*2;	// packetBuffSize * n
	protected static readonly int typeSkip			= 4;

	Thread s;

	int curReadBuffsize = 0;

	public byte[]       m_ReadDataBuffer    = new byte[readDataBuffSize];
	byte[] myReadBuffer = new byte[packetBuffSize];
	byte[] CopyTemp     = new byte[readDataBuffSize];   // 읽은 버퍼를 보관

	//계속 데이터를 읽기 위한 루프
	protected bool m_bLoop  = true;

	//패킷 큐
	public Queue m_PacketQueue = new Queue();

	~csSocket()
	{
		CloseSocket();
	}
	public csSocket() : base()
	{
		s = null;

		ReceiveBufferSize = packetBuffSize;
		SendBufferSize = packetBuffSize;

		Logger.Log( "TcpClient.ReceiveBufferSize=" + ReceiveBufferSize );
		Logger.Log( "TcpClient.SendBufferSize=" + SendBufferSize );
	}

	//패킷을 보낸다.
	public void Send( csSocketData p )
	{
		if ( p == null )
		{
			Logger.Log( "SocketData Null" );
			return;
		}

		// Client --> Server로 데이타 보냄
		// p.m_iPacketSize : header
		// p.m_PacketData : p.m_PacketData + typeSkip
		int iTotalSize = ( int )( p.m_iPacketSize + typeSkip );
		// Encryption runs in place on the type and payload only; the length prefix is written in
		// clear.
		csSocketManager.Encrypt_Data( p.m_PacketData, ( int )p.m_iPacketSize );

		byte[]	sendBuff	= new byte[iTotalSize];

		int	offset	= 0;
		// Wire layout is the 4-byte length, then type and payload; a size of 16 sends 20 bytes.
		Buffer.BlockCopy( BitConverter.GetBytes( p.m_iPacketSize ), 0, sendBuff, offset, typeSkip );
		offset	+= typeSkip;
		System.Array.Copy( p.m_PacketData, 0, sendBuff, offset, p.m_iPacketSize );
		offset	+= ( int )p.m_iPacketSize;

		NetworkStream s	= GetStream();
		if ( csSocketManager.bConnetOut )
			return;

		try
		{
			if ( ( s != null ) && s.CanWrite )
			{
				s.Write( sendBuff, 0, offset );
			}
		}
		catch ( Exception )
		{
			cnEvent	secondEvent2 = new cnEvent( (int)cnEvent.ManagerType.GlobalManager,	(int)GlobalManager.FuncType.GetManager );
			cnEvent.SendEvent( secondEvent2, new object[] { eManager.Frame });
			GameObject	myCommonLayer = (GameObject)secondEvent2[0];
			
			// After a failure this flag makes Send and Update return early.
			csSocketManager.bConnetOut	= true;						
			cnSystemMessageManager.SendSystemMessageBox( myCommonLayer, 216, "", "", null );	
		}
	}

	//데이터를 읽는다.
	public csSocketData Read(  )
	{
		csSocketData	ret	= null;

		return ret;
	}

	public void	ReadQueue( Queue buffQue )
	{

	}

	public void CloseSocket()
	{
		//소켓 닫기
		if ( s != null )
		{
			m_bLoop = false;
			s.Interrupt();
			s.Join();
		}

		Close();
	}



	#region modified socket
	public void Update()
	{
		UInt32 packetSize = 0;


		if ( !Active )
			return;

		if ( csSocketManager.bConnetOut )
			return;

		NetworkStream	ns	= GetStream();


		try
		{
			if ( ( ns != null ) && ns.CanRead )
			{
				int read = 0;
				// Reading stops once less than one full chunk of space remains, so a read can
				// never overflow the 16384-byte buffer.
				while ( ns.DataAvailable && packetBuffSize + curReadBuffsize < readDataBuffSize )
				{
					read = ns.Read( myReadBuffer, 0, packetBuffSize );

					if ( read > 0 )
					{
						Array.Copy( myReadBuffer, 0, m_ReadDataBuffer, curReadBuffsize, read );
						curReadBuffsize += read;
					}
				}


				// Needs at least 8 bytes, length prefix plus type, before trying to cut a packet.
				while ( curReadBuffsize >= 8 )
				{
					if ( curReadBuffsize >= typeSkip )
					{
						//패킷 사이즈 검사  [4byte]
						packetSize = BitConverter.ToUInt32( m_ReadDataBuffer, 0 );
						// A length above 8192 would overflow m_PacketData, so it is treated as a
						// broken stream.
						if ( packetSize > packetBuffSize )
						{
							throw new Exception();
						}
					}

					if ( curReadBuffsize >= ( packetSize + typeSkip ) )
					{
						csSocketData	p	= csSocketManager.GetSocketData();

						// 패킷 생성
						p.m_iPacketSize	= packetSize;
						// The copy keeps the type and payload and drops the length prefix.
						Array.Copy( m_ReadDataBuffer, typeSkip, p.m_PacketData, 0, packetSize );

						//남은 패킷은 다시 밖으로 뺀다.
						uint copyBuffer = ( uint )( curReadBuffsize - ( packetSize + typeSkip ) );

						//뺄데이타가 있다.
						if ( copyBuffer > 0 )
						{
							// Leftover bytes are copied to a temporary buffer first so the shift
							// to the front does not read bytes it has already overwritten.
							m_ReadDataBuffer.CopyTo( CopyTemp, 0 );

							Array.Copy( CopyTemp, ( packetSize + typeSkip ), m_ReadDataBuffer, 0, copyBuffer );
						}

						curReadBuffsize = ( int )copyBuffer;
					}
					else
						break;
				}
			}
		}
		catch ( Exception )
		{
			cnEvent	secondEvent = new cnEvent( (int)cnEvent.ManagerType.GlobalManager,	(int)GlobalManager.FuncType.GetManager );
			cnEvent.SendEvent( secondEvent, new object[] { eManager.Frame });
			GameObject	myCommonLayer = (GameObject)secondEvent[0];			
			
			csSocketManager.bConnetOut	= true;						
			cnSystemMessageManager.SendSystemMessageBox( myCommonLayer, 216, "", "", null );	
		}
	}
	#endregion

	#region original socket
	//패킷을 읽는다.
	protected void ReadPacket()
	{
		UInt32 packetSize = 0;
		// This local hides the field, so this loop keeps its own fill count apart from Update's.
		int curReadBuffsize = 0;	// 중요! (curReadBuffsize : 현재 읽은 size)
		NetworkStream ns = GetStream();

		byte[] readBuff = new byte[packetBuffSize]; // 읽은 버퍼

		while ( m_bLoop )
		{
			if ( ns.CanRead )
			{
				// NetworkWorkBuffer에 읽기
				int read = 0;

				while ( ns.DataAvailable && packetBuffSize + curReadBuffsize < readDataBuffSize )
				{
					read = ns.Read( readBuff, 0, packetBuffSize );

					if ( read > 0 )
					{
						Array.Copy( readBuff, 0, m_ReadDataBuffer, curReadBuffsize, read );
						curReadBuffsize += read;
					}
				}

				// 패킷 잘라주기

				// 경우의 수 1.
				// 4이하     : [1][2][3][4]
				// 4초과~4+s : [1][2][3][4],...,[4+s]
				// 4+s 초과  : [1][2][3][4],...,[4+s](pass),...

				// 경우의 수 2.
				// 4이하     : [1][2][3][4]
				// 4초과~4+s : [1][2][3][4],...,[4+s]
				// 4+s 초과  : [1][2][3][4],...,[4+s](pass),...,[4 + s + 4 + s], ...

				if ( curReadBuffsize >= typeSkip )
				{
					//패킷 사이즈 검사
					packetSize = BitConverter.ToUInt32( m_ReadDataBuffer, 0 );
					if ( packetSize > packetBuffSize )
					{
						throw new Exception();
					}
				}

				if ( curReadBuffsize >= ( packetSize + typeSkip ) )
				{
					csSocketData	p	= new csSocketData();

					p.m_iPacketSize		=	packetSize;
					// The array fits the body exactly, so GetStructT bounds depend on
					// m_iPacketSize matching this length.
					p.m_PacketData		=	new byte[packetSize];
					Array.Copy( m_ReadDataBuffer, typeSkip, p.m_PacketData, 0, packetSize );

					uint copyBuffer = ( uint )( curReadBuffsize - ( packetSize + typeSkip ) );

					// 패킷 큐 Lock
					Thread.BeginCriticalRegion();
					m_PacketQueue.Enqueue( p );
					Thread.EndCriticalRegion();

					// 데이타 앞으로 땡기기
					if ( copyBuffer > 0 )
					{
						m_ReadDataBuffer.CopyTo( CopyTemp, 0 );
						Array.Copy( CopyTemp, ( packetSize + typeSkip ), m_ReadDataBuffer, 0, copyBuffer );
					}

					curReadBuffsize = ( int )copyBuffer;
				}
			}

			// Sleeping yields the thread so the polling loop does not spin a core.
			Thread.Sleep( 1 );
		}
	}
	#endregion

	public void Start()
	{


	}
}
