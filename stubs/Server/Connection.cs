// Stands in for the game's servers: one client connection, framed by the client's own csSocket.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;

public class Connection : csSocket
{
	// the keys the client is at: it encrypts what it sends under RecvKey (its EKey) and decrypts what
	// comes back under SendKey (EKey from the login server, FEKey from the shard)
	public ulong RecvKey = csSocketManager.Get_DefaultKey();
	public ulong SendKey = csSocketManager.Get_DefaultKey();

	public Account Account;
	public Character Character;		// the character in the world, on a shard session
	public bool InWorld;

	public Connection(Socket accepted)
	{
		Client = accepted;
		Active = true;
	}

	public bool IsClosed
	{
		get { return Client == null || !Client.Connected || (Client.Poll(0, SelectMode.SelectRead) && Client.Available == 0); }
	}

	// one reply packet: the struct under its packet id, encrypted with the session's key
	public void Reply<T>(uint type, T body) where T : struct
	{
		csSocketData p = new csSocketData();
		p.InitPacket(Marshal.SizeOf(typeof(T)), type);
		p.SetStruct(body, 0);
		csSocketManager.EKey = SendKey;
		Send(p);
		Console.WriteLine("server: -> " + PacketNames.Of(type) + (Account != null ? " (" + Account.Id + ")" : ""));
	}
}

// packet ids by name, for the log
public static class PacketNames
{
	static Dictionary<uint, string> names;

	public static string Of(uint type)
	{
		if (names == null)
		{
			names = new Dictionary<uint, string>();
			foreach (FieldInfo f in typeof(csDefines).GetFields(BindingFlags.Public | BindingFlags.Static))
				if (f.IsLiteral && f.FieldType == typeof(uint) && f.Name.StartsWith("P_"))
					names[(uint)f.GetRawConstantValue()] = f.Name;
		}
		string name;
		return names.TryGetValue(type, out name) ? name : "0x" + type.ToString("X8");
	}
}
