using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

public class MoveTests
{
	// The up arrow walks the own avatar forward with the camera keeping its place behind it, and the
	// server hears the moves; the mouse moved with its right button held turns the camera; Space jumps it off
	// the ground and it lands back, the server hearing the jump; V asks to ride, which the server refuses
	// while no vehicle is worn.
	[Fact]
	public void WalkAndJumpWithTheCameraFollowing()
	{
		using (InWorld w = InWorld.Enter())
		{
			Transform me = w.Player.transform, camera = Camera.main.transform;
			Vector3 start = me.position, behind = camera.position - me.position, forward = me.forward;

			w.Hold(KeyCode.UpArrow, 30);

			Assert.True(Vector3.Dot(me.position - start, forward) > 3f, "walked " + (me.position - start));
			Assert.True((camera.position - me.position - behind).magnitude < 0.1f, "the camera stayed at " + camera.position);
			w.UntilServer("P_CL2FE_REQ_PC_MOVE");

			Vector3 look = camera.forward;
			EngineHost.Drag(512, 600, 522, 600, 1);
			w.Frames(2);
			Assert.True(Vector3.Dot(look, camera.forward) < 0.95f, "the camera turned to " + camera.forward);

			float ground = me.position.y, top = ground;
			w.Hold(KeyCode.Space, 1);
			for (int i = 0; i < 20; i++) { w.Frame(); top = Mathf.Max(top, me.position.y); }
			Assert.True(top > ground + 0.3f, "jumped to " + top);
			w.Until(() => me.position.y == ground, 300, "the landing");
			w.UntilServer("P_CL2FE_REQ_PC_JUMP");

			w.Hold(KeyCode.V, 1);		// no vehicle worn: the server refuses the ride
			w.UntilServer("P_FE2CL_PC_VEHICLE_ON_FAIL");
			w.Frames(5);
			Assert.Equal(0, ((cnAvatarAnimation)w.Player.GetComponent(typeof(cnAvatarAnimation))).iVehicle);
		}
	}

	// The hover board a new character carries, worn from My Stuff, is ridden with V (as the server
	// answers) and carries the avatar faster than it walks (its table's run speed, 1200, to the avatar's 600)
	[Fact]
	public void RideTheHoverBoardFaster()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Hold(KeyCode.I, 1);
			w.Until(() => EngineHost.Screen().Contains("EQUIPMENT"), 60, "My Stuff");
			w.Click(652, 219);		// the board, in inventory slot 5
			w.UntilServer("P_FE2CL_PC_ITEM_MOVE_SUCC");
			w.Click(1012, 74);
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 60, "the game");
			Transform me = w.Player.transform;
			Vector3 start = me.position;
			w.Hold(KeyCode.UpArrow, 15);
			float walked = (me.position - start).magnitude;

			w.Hold(KeyCode.V, 1);
			w.UntilServer("P_FE2CL_PC_VEHICLE_ON_SUCC");
			w.Until(() => ((cnAvatarAnimation)w.Player.GetComponent(typeof(cnAvatarAnimation))).iVehicle > 0, 60, "the avatar on the board");
			start = me.position;
			w.Hold(KeyCode.UpArrow, 15);
			Assert.True((me.position - start).magnitude > walked * 1.5f, "rode " + (me.position - start).magnitude + " m, walked " + walked);
		}
	}

	// The NPCs the server stands near the start come into sight with their names over them, the
	// mob wanders off its place as the avatar moves, and they go (fade out and are removed) once the
	// avatar has walked out of the server's sight range.
	[Fact]
	public void NpcsComeIntoSightAndGo()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() => NpcContainer.SearchNpc(1001) != null && NpcContainer.SearchNpc(1005) != null && EngineHost.Screen().Contains("Spiky Slime"), 300, "the NPCs");
			w.Until(() => NpcContainer.SearchNpc(1001).position.y == 0f, 100, "the NPC on the ground");
			Transform slime = NpcContainer.SearchNpc(1005);		// the table's mob
			float home = slime.position.x;
			w.Hold(KeyCode.W, 10);
			w.Until(() => slime.position.x > home + 2.9f, 300, "the mob wandering off its place");

			w.Hold(KeyCode.W, 300);
			w.UntilServer("P_FE2CL_NPC_EXIT");
			w.Until(() => NpcContainer.SearchNpc(1001) == null, 300, "the NPC gone");
			Assert.DoesNotContain("Spiky Slime", EngineHost.Screen());
		}
	}

	// The shiny the server lays beside the start shows; stepping right onto it picks it up: the
	// server takes it away and answers with its reward, which the main game shows.
	[Fact]
	public void StepOnAShinyToPickItUp()
	{
		using (InWorld w = InWorld.Enter())
		{
			cnShinyContainer shinies = (cnShinyContainer)UnityEngine.Object.FindObjectOfType(typeof(cnShinyContainer));
			w.Until(() => shinies.Search(2001) != null, 300, "the shiny");	// (the last of the server's answers to the loading)

			w.Hold(KeyCode.D, 20);

			Assert.Null(shinies.Search(2001));
			w.UntilServer("P_FE2CL_REP_SHINY_PICKUP_SUCC");
			w.Until(() => EngineHost.Screen().Contains("Shiny:"), 100, "the shiny's reward shown");
		}
	}

	// Another player (a second connection) who enters the world beside the avatar comes into
	// sight with its name over it, is seen moving where it moved, and goes once it leaves the world.
	[Fact]
	public void AnotherPlayerComesMovesAndGoes()
	{
		using (InWorld w = InWorld.Enter())
		{
			int bobId;
			using (Visitor bob = Visitor.Enter(w.Port, "bob", "Bob", "Visitor", out bobId))
			{
				w.Until(() => UserContainer.SearchPlayer(bobId) != null && EngineHost.Screen().Contains("Bob Visitor"), 300, "the other player");
				Transform other = UserContainer.SearchPlayer(bobId);

				bob.Move(World.StartX - 500, World.StartY);		// 5 m to the avatar's right

				w.Until(() => Mathf.Abs(other.position.x - (World.StartX - 500) * 0.01f) < 0.1f, 300, "the other player at the place it moved to");
			}
			w.UntilServer("P_FE2CL_PC_EXIT");
			w.Until(() => UserContainer.SearchPlayer(bobId) == null, 300, "the other player gone");
		}
	}

	// a second player's connection, as a client speaks to the server stand-in: logged in, a character made
	// and selected, entered into the shard and its loading complete
	sealed class Visitor : IDisposable
	{
		TcpClient tcp;
		ulong key = csSocketManager.Get_DefaultKey();

		public static Visitor Enter(int port, string id, string first, string last, out int pcId)
		{
			Visitor v = new Visitor();
			v.tcp = new TcpClient("127.0.0.1", port);
			sP_CL2LS_REQ_LOGIN login = new sP_CL2LS_REQ_LOGIN { szID = id, szPassword = "secret", iClientVerC = 1,
				szCookie_TEGid = new byte[64], szCookie_authid = new byte[64] };
			v.Send(csDefines.P_CL2LS_REQ_LOGIN, login);
			ulong shardKey = csSocketManager.Creat_64Bit_Key(csSocketManager.Get_DefaultKey(), 1, 1);
			sP_LS2CL_REP_LOGIN_SUCC logged = v.Receive<sP_LS2CL_REP_LOGIN_SUCC>(csDefines.P_LS2CL_REP_LOGIN_SUCC);
			v.key = csSocketManager.Creat_64Bit_Key(logged.uiSvrTime, logged.iCharCount + 1, logged.iSlotNum + 1);
			sP_CL2LS_REQ_CHAR_CREATE create = new sP_CL2LS_REQ_CHAR_CREATE();
			create.PCStyle.iNameCheck = 1;
			create.PCStyle.szFirstName = first;
			create.PCStyle.szLastName = last;
			create.PCStyle.iGender = 1;
			v.Send(csDefines.P_CL2LS_REQ_CHAR_CREATE, create);
			long uid = v.Receive<sP_LS2CL_REP_CHAR_CREATE_SUCC>(csDefines.P_LS2CL_REP_CHAR_CREATE_SUCC).sPC_Style.iPC_UID;
			v.Send(csDefines.P_CL2LS_REQ_CHAR_SELECT, new sP_CL2LS_REQ_CHAR_SELECT { iPC_UID = uid });
			v.Receive<sP_LS2CL_REP_CHAR_SELECT_SUCC>(csDefines.P_LS2CL_REP_CHAR_SELECT_SUCC);
			v.Send(csDefines.P_CL2LS_REQ_SHARD_SELECT, new sP_CL2LS_REQ_SHARD_SELECT { ShardNum = 1 });
			long serial = v.Receive<sP_LS2CL_REP_SHARD_SELECT_SUCC>(csDefines.P_LS2CL_REP_SHARD_SELECT_SUCC).iEnterSerialKey;
			v.tcp.Close();

			v.tcp = new TcpClient("127.0.0.1", port);
			v.key = csSocketManager.Get_DefaultKey();
			v.Send(csDefines.P_CL2FE_REQ_PC_ENTER, new sP_CL2FE_REQ_PC_ENTER { szID = id, iEnterSerialKey = serial });
			v.key = shardKey;
			sP_FE2CL_REP_PC_ENTER_SUCC entered = v.Receive<sP_FE2CL_REP_PC_ENTER_SUCC>(csDefines.P_FE2CL_REP_PC_ENTER_SUCC);
			pcId = entered.iID;
			v.key = csSocketManager.Creat_64Bit_Key(entered.uiSvrTime, entered.iID + 1, entered.PCLoadData2CL.iFusionMatter + 1);
			v.Send(csDefines.P_CL2FE_REQ_PC_LOADING_COMPLETE, new sP_CL2FE_REQ_PC_LOADING_COMPLETE());
			return v;
		}

		public void Move(int x, int y)
		{
			Send(csDefines.P_CL2FE_REQ_PC_MOVE, new sP_CL2FE_REQ_PC_MOVE { iX = x, iY = y, iSpeed = 600 });
		}

		// the encryption's keys are the game's statics: each use sets them and puts the game's back
		static readonly FieldInfo gameSvn = typeof(csSocketManager).GetField("bGameSvn", BindingFlags.NonPublic | BindingFlags.Static);

		void Crypt(csSocketData p, bool encrypt)
		{
			ulong e = csSocketManager.EKey, fe = csSocketManager.FEKey;
			object svn = gameSvn.GetValue(null);
			csSocketManager.EKey = csSocketManager.FEKey = key;
			if (encrypt) csSocketManager.Encrypt_Data(p.m_PacketData, (int)p.m_iPacketSize);
			else csSocketManager.Decrypt_Data(p.m_PacketData, (int)p.m_iPacketSize);
			csSocketManager.EKey = e;
			csSocketManager.FEKey = fe;
			gameSvn.SetValue(null, svn);
		}

		void Send<T>(uint type, T body) where T : struct
		{
			csSocketData p = new csSocketData();
			p.InitPacket(Marshal.SizeOf(typeof(T)), type);
			p.SetStruct(body, 0);
			Crypt(p, true);
			NetworkStream s = tcp.GetStream();
			s.Write(BitConverter.GetBytes(p.m_iPacketSize), 0, 4);
			s.Write(p.m_PacketData, 0, (int)p.m_iPacketSize);
		}

		// the next packet of the type (others before it are skipped)
		T Receive<T>(uint type) where T : struct
		{
			NetworkStream s = tcp.GetStream();
			s.ReadTimeout = 10000;
			while (true)
			{
				csSocketData p = new csSocketData();
				p.m_iPacketSize = BitConverter.ToUInt32(Read(s, 4), 0);
				Array.Copy(Read(s, (int)p.m_iPacketSize), p.m_PacketData, (int)p.m_iPacketSize);
				Crypt(p, false);
				if (p.GetPacketType() == type) return p.GetStructT<T>(0);
			}
		}

		static byte[] Read(NetworkStream s, int n)
		{
			byte[] b = new byte[n];
			for (int got = 0; got < n; )
			{
				int r = s.Read(b, got, n - got);
				if (r <= 0) throw new IOException("the server closed the connection");
				got += r;
			}
			return b;
		}

		public void Dispose()
		{
			tcp.Close();
		}
	}
}
