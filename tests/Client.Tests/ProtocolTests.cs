using System;
using System.Runtime.InteropServices;
using Xunit;

// The packet layer the network rests on: csSocketData's packing and reading of packet structs, and
// csSocketManager's packet encryption.
public class ProtocolTests
{
	[Fact]
	public void PacketBuiltWithSetStructReadsBackThroughGetStructT()
	{
		// a login request, as CnLoginMode builds it
		sP_CL2LS_REQ_LOGIN login = new sP_CL2LS_REQ_LOGIN();
		login.szID = "tester";
		login.szPassword = "secret";
		login.iClientVerC = 7;
		login.iLoginType = 1;
		csSocketData data = new csSocketData();
		data.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_LOGIN)), csDefines.P_CL2LS_REQ_LOGIN);
		data.SetStruct(login, 0);

		Assert.Equal(csDefines.P_CL2LS_REQ_LOGIN, data.GetPacketType());
		Assert.Equal((uint)(276 + 4), data.GetPacketSize());
		sP_CL2LS_REQ_LOGIN back = data.GetStructT<sP_CL2LS_REQ_LOGIN>(0);
		Assert.Equal("tester", back.szID);
		Assert.Equal("secret", back.szPassword);
		Assert.Equal(7, back.iClientVerC);
		Assert.Equal(1, back.iLoginType);
	}

	[Fact]
	public void SetStructParamPutsStructsBackToBack()
	{
		// a channel list: the header, then its records, read the way CnGuiChat reads them
		sP_FE2CL_REP_CHANNEL_INFO head = new sP_FE2CL_REP_CHANNEL_INFO();
		head.iCurrChannelNum = 2;
		head.iChannelCnt = 2;
		sChannelInfo first = new sChannelInfo();
		first.iChannelNum = 1;
		first.iCurrentUserCnt = 10;
		sChannelInfo second = new sChannelInfo();
		second.iChannelNum = 2;
		second.iCurrentUserCnt = 20;
		int headSize = Marshal.SizeOf(typeof(sP_FE2CL_REP_CHANNEL_INFO));
		int recSize = Marshal.SizeOf(typeof(sChannelInfo));
		csSocketData data = new csSocketData();
		data.InitPacket(headSize + 2 * recSize, csDefines.P_FE2CL_REP_CHANNEL_INFO);
		data.SetStructParam(head, first, second);

		Assert.Equal(2, data.GetStructT<sP_FE2CL_REP_CHANNEL_INFO>(0).iChannelCnt);
		Assert.Equal(10, data.GetStructT<sChannelInfo>(headSize).iCurrentUserCnt);
		sChannelInfo back = data.GetStructT<sChannelInfo>(headSize + recSize);
		Assert.Equal(2, back.iChannelNum);
		Assert.Equal(20, back.iCurrentUserCnt);
	}

	[Fact]
	public void PacketTooShortForItsStructThrows()
	{
		csSocketData data = new csSocketData();
		data.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_SELECT)), csDefines.P_CL2LS_REQ_CHAR_SELECT);
		Assert.Throws<Exception>(() => data.GetStructT<sP_CL2LS_REQ_LOGIN>(0));
		Assert.Throws<Exception>(() => data.SetStruct(new sP_CL2LS_REQ_LOGIN(), 0));
		// a struct that fits at offset 0 does not fit past it
		Assert.Throws<Exception>(() => data.GetStructT<sP_CL2LS_REQ_CHAR_SELECT>(4));
	}

	static byte[] Packet(uint type, int size)
	{
		byte[] data = new byte[8192];
		BitConverter.GetBytes(type).CopyTo(data, 0);
		for (int i = 4; i < size; i++)
			data[i] = (byte)(i * 7 + 3);
		return data;
	}

	[Fact]
	public void LoginServerPacketsDecryptWithTheSessionKey()
	{
		// to and from the login server both ways go under EKey
		csSocketManager.EKey = csSocketManager.Creat_64Bit_Key(123456789UL, 2, 1);
		csSocketManager.FEKey = 42UL;
		int size = 4 + Marshal.SizeOf(typeof(sP_CL2LS_REQ_LOGIN));
		byte[] plain = Packet(csDefines.P_CL2LS_REQ_LOGIN, size);
		byte[] data = (byte[])plain.Clone();

		csSocketManager.Encrypt_Data(data, size);
		Assert.NotEqual(plain, data);
		csSocketManager.Decrypt_Data(data, size);
		Assert.Equal(plain, data);
	}

	[Fact]
	public void ShardServerPacketsDecryptWithTheShardKey()
	{
		// once the client talks to the shard server, what comes back is read under FEKey, whatever
		// EKey is: the shard server encrypts with it the same way
		ulong shardKey = csSocketManager.Creat_64Bit_Key(csSocketManager.Get_DefaultKey(), 7, 1);
		int size = 4 + 13;	// a length that is no multiple of the 8-byte key
		byte[] plain = Packet(csDefines.P_CL2FE_REQ_PC_ENTER, size);
		byte[] data = (byte[])plain.Clone();

		csSocketManager.EKey = shardKey;
		csSocketManager.Encrypt_Data(data, size);
		Assert.NotEqual(plain, data);
		csSocketManager.EKey = csSocketManager.Get_DefaultKey();
		csSocketManager.FEKey = shardKey;
		csSocketManager.Decrypt_Data(data, size);
		Assert.Equal(plain, data);
	}
}
