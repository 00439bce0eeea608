// Stands in for the game's login and shard servers, which are not part of this project. It listens on
// 127.0.0.1 only, speaks the client's protocol through the client's own code (csSocket framing,
// csSocketManager encryption, the sP_* packet structs, the csDefines packet ids) and keeps accounts
// and characters in memory for as long as it runs. One port serves both roles: a connection whose
// requests are CL2LS is a login-server session, one whose requests are CL2FE a shard session (the
// shard address it hands out is this same 127.0.0.1 and port). The web services the client's code names
// are answered on a second port (Web).
//
//   dotnet run --project stubs/Server -- [port] [web port]      (default 23000 23080)
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class Program
{
	public const int DefaultPort = 23000, DefaultWebPort = 23080;

	public static int Main(string[] args)
	{
		int port = DefaultPort, webPort = DefaultWebPort;
		if ((args.Length > 0 && !int.TryParse(args[0], out port)) || (args.Length > 1 && !int.TryParse(args[1], out webPort)))
		{
			Console.Error.WriteLine("usage: Server [port] [web port]");
			return 2;
		}
		new Server(port, webPort).Run();
		return 0;
	}
}

// the listener and the loop: every connection's bytes are cut into packets by csSocket, decrypted
// with the key its session is at, and handed to the login or the shard handlers; then what has come due (World.Due)
// and the web requests waiting (Web.Serve)
public class Server
{
	public readonly int Port;
	public readonly World World = new World();
	public readonly Web Web;
	readonly List<Connection> connections = new List<Connection>();
	readonly LoginServer login;
	readonly ShardServer shard;

	public Server(int port, int webPort)
	{
		Port = port;
		login = new LoginServer(this);
		shard = new ShardServer(this);
		Web = new Web(webPort);
		WebRank.Route(this);
		WebMall.Route(this);
		WebDownloads.Route(this);
	}

	public void Run()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, Port);
		listener.Start();
		Web.Start();
		Console.WriteLine("server: listening on 127.0.0.1:" + Port);
		while (true)
		{
			while (listener.Pending())
				connections.Add(new Connection(listener.AcceptSocket()));
			foreach (Connection c in connections.ToArray())
				Serve(c);
			World.Due();
			Web.Serve();
			Thread.Sleep(2);
		}
	}

	void Serve(Connection c)
	{
		if (c.IsClosed)
		{
			Drop(c);
			return;
		}
		try
		{
			c.Update();
		}
		catch (Exception e)
		{
			// a broken stream: csSocket reports it to the game's message box, which is not here
			Console.WriteLine("server: connection lost: " + e.Message);
			csSocketManager.bConnetOut = false;
			Drop(c);
			return;
		}
		csSocketData p;
		while ((p = csSocketManager.GetPacket()) != null)
		{
			// the session's key decrypts whichever way csSocketManager picks
			csSocketManager.EKey = c.RecvKey;
			csSocketManager.FEKey = c.RecvKey;
			csSocketManager.Decrypt_Data(p.m_PacketData, (int)p.m_iPacketSize);
			uint type = p.GetPacketType();
			Console.WriteLine("server: <- " + PacketNames.Of(type) + (c.Account != null ? " (" + c.Account.Id + ")" : ""));
			try
			{
				if ((type & csDefines.BITMASK_FROM2TO) == csDefines.CL2LS)
					login.Handle(c, type, p);
				else if ((type & csDefines.BITMASK_FROM2TO) == csDefines.CL2FE)
					shard.Handle(c, type, p);
			}
			catch (Exception e)
			{
				// a request too short for its struct, or a reply to a connection that is gone
				Console.WriteLine("server: " + PacketNames.Of(type) + " not served: " + e.Message);
				csSocketManager.bConnetOut = false;
			}
		}
	}

	public void Drop(Connection c)
	{
		connections.Remove(c);
		if (c.Account != null && c.Account.Session == c)
			c.Account.Session = null;
		if (c.InWorld)
			World.Leave(c.Character);
		c.CloseSocket();
	}
}
