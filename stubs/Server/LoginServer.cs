// Stands in for the game's login server: log in, the shard list, the character list, names, creating,
// selecting and deleting characters, and the address of the shard to enter. Each reply is the one the
// client's login-flow modes read, computed from the request and the accounts held in World.
using System;
using System.Text;

public class LoginServer
{
	readonly Server server;
	World World { get { return server.World; } }

	public LoginServer(Server server)
	{
		this.server = server;
	}

	public void Handle(Connection c, uint type, csSocketData p)
	{
		if (type == csDefines.P_CL2LS_REQ_LOGIN) { Login(c, p.GetStructT<sP_CL2LS_REQ_LOGIN>(0)); return; }
		if (type == csDefines.P_CL2LS_REQ_PC_EXIT_DUPLICATE) { ExitDuplicate(c, p.GetStructT<sP_CL2LS_REQ_PC_EXIT_DUPLICATE>(0)); return; }
		if (type == csDefines.P_CL2LS_REP_LIVE_CHECK) return;
		if (c.Account == null) return;		// everything else needs a logged-in session
		Account a = c.Account;
		switch (type)
		{
			case csDefines.P_CL2LS_REQ_SHARD_LIST_INFO: ShardList(c); break;
			case csDefines.P_CL2LS_REQ_SERVER_SELECT: CharacterList(c, a); break;
			case csDefines.P_CL2LS_REQ_CHECK_CHAR_NAME: CheckName(c, p.GetStructT<sP_CL2LS_REQ_CHECK_CHAR_NAME>(0)); break;
			case csDefines.P_CL2LS_REQ_SAVE_CHAR_NAME: SaveName(c, a, p.GetStructT<sP_CL2LS_REQ_SAVE_CHAR_NAME>(0)); break;
			case csDefines.P_CL2LS_REQ_CHANGE_CHAR_NAME: ChangeName(c, a, p.GetStructT<sP_CL2LS_REQ_CHANGE_CHAR_NAME>(0)); break;
			case csDefines.P_CL2LS_REQ_CHAR_CREATE: Create(c, a, p.GetStructT<sP_CL2LS_REQ_CHAR_CREATE>(0)); break;
			case csDefines.P_CL2LS_REQ_CHAR_SELECT: Select(c, a, p.GetStructT<sP_CL2LS_REQ_CHAR_SELECT>(0)); break;
			case csDefines.P_CL2LS_REQ_CHAR_DELETE: Delete(c, a, p.GetStructT<sP_CL2LS_REQ_CHAR_DELETE>(0)); break;
			case csDefines.P_CL2LS_REQ_SAVE_CHAR_TUTOR: Tutorial(a, p.GetStructT<sP_CL2LS_REQ_SAVE_CHAR_TUTOR>(0)); break;
			case csDefines.P_CL2LS_REQ_SHARD_SELECT: ShardSelect(c, a, p.GetStructT<sP_CL2LS_REQ_SHARD_SELECT>(0)); break;
		}
	}

	// the LOGIN_FAIL codes CnLoginMode reads: 1 no such ID, 2 ID and password do not match, 3 in use
	void Login(Connection c, sP_CL2LS_REQ_LOGIN req)
	{
		string id = (req.szID ?? "").Trim();
		string password = req.szPassword ?? "";
		Account a = id.Length > 0 ? World.Find(id) : null;
		int error = -1;
		if (id.Length == 0)
			error = 1;
		else if (a == null && password.Length == 0)
			error = 2;
		else if (a != null && a.Password != password)
			error = 2;
		else if (a != null && a.Session != null && a.Session != c && !a.Session.IsClosed)
			error = 3;
		if (error >= 0)
		{
			sP_LS2CL_REP_LOGIN_FAIL fail = new sP_LS2CL_REP_LOGIN_FAIL();
			fail.iErrorCode = error;
			fail.szID = id;
			c.Reply(csDefines.P_LS2CL_REP_LOGIN_FAIL, fail);
			return;
		}
		if (a == null)
			a = World.Create(id, password);
		c.Account = a;
		a.Session = c;
		// the client's FEKey: made from the default key and its version, as CnLoginMode makes it
		a.ShardKey = csSocketManager.Creat_64Bit_Key(csSocketManager.Get_DefaultKey(), req.iClientVerC, 1);

		sP_LS2CL_REP_LOGIN_SUCC succ = new sP_LS2CL_REP_LOGIN_SUCC();
		succ.iCharCount = (sbyte)a.Characters.Count;
		succ.iSlotNum = a.Selected != null ? a.Selected.Slot : (sbyte)0;
		succ.iPaymentFlag = 0;		// no billing here: the account is unpaid
		succ.uiSvrTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		succ.szID = a.Id;
		succ.iOpenBetaFlag = 0;
		succ.iChatEnabled = 1;
		c.Reply(csDefines.P_LS2CL_REP_LOGIN_SUCC, succ);
		// from here on both ways go under the session key the client makes from this reply
		c.RecvKey = c.SendKey = csSocketManager.Creat_64Bit_Key(succ.uiSvrTime, succ.iCharCount + 1, succ.iSlotNum + 1);
	}

	// the account's other session is told and closed; the client then logs in again
	void ExitDuplicate(Connection c, sP_CL2LS_REQ_PC_EXIT_DUPLICATE req)
	{
		Account a = World.Find((req.szID ?? "").Trim());
		if (a == null || a.Session == null || a.Session == c) return;
		Connection old = a.Session;
		if (old.InWorld)
		{
			sP_FE2CL_REP_PC_EXIT_DUPLICATE outFE = new sP_FE2CL_REP_PC_EXIT_DUPLICATE();
			old.Reply(csDefines.P_FE2CL_REP_PC_EXIT_DUPLICATE, outFE);
		}
		else
		{
			sP_LS2CL_REP_PC_EXIT_DUPLICATE outLS = new sP_LS2CL_REP_PC_EXIT_DUPLICATE();
			old.Reply(csDefines.P_LS2CL_REP_PC_EXIT_DUPLICATE, outLS);
		}
		server.Drop(old);
	}

	// channel 1 is this shard: EMPTY (1) with nobody in it, NORMAL (2) with players; the others are
	// CLOSED (0)
	void ShardList(Connection c)
	{
		sP_LS2CL_REP_SHARD_LIST_INFO_SUCC list = new sP_LS2CL_REP_SHARD_LIST_INFO_SUCC();
		list.aShardConnectFlag = new sbyte[26];
		list.aShardConnectFlag[1] = (sbyte)(World.PlayersIn == 0 ? 1 : 2);
		c.Reply(csDefines.P_LS2CL_REP_SHARD_LIST_INFO_SUCC, list);
	}

	// once a server is chosen, character selection reads one CHAR_INFO per character
	void CharacterList(Connection c, Account a)
	{
		a.Characters.Sort((x, y) => x.Slot.CompareTo(y.Slot));
		foreach (Character ch in a.Characters)
		{
			sP_LS2CL_REP_CHAR_INFO info = new sP_LS2CL_REP_CHAR_INFO();
			info.iSlot = ch.Slot;
			info.iLevel = ch.Level;
			info.sPC_Style = ch.Style;
			info.sPC_Style2 = ch.Style2;
			info.iX = ch.X;
			info.iY = ch.Y;
			info.iZ = ch.Z;
			info.aEquip = (sItemBase[])ch.Equip.Clone();
			c.Reply(csDefines.P_LS2CL_REP_CHAR_INFO, info);
		}
	}

	// the CHECK_CHAR_NAME_FAIL codes CnCharNameCreationMode reads: 1 a bad or taken name, 4 a
	// letter a name cannot have
	int NameError(string first, string last, Character except)
	{
		if (last.Length == 0) return 1;
		foreach (char ch in first + last)
			if (!char.IsLetter(ch)) return 4;
		return World.NameTaken(first, last, except) ? 1 : 0;
	}

	void CheckName(Connection c, sP_CL2LS_REQ_CHECK_CHAR_NAME req)
	{
		string first = (req.szFirstName ?? "").Trim(), last = (req.szLastName ?? "").Trim();
		int error = NameError(first, last, null);
		if (error != 0)
		{
			sP_LS2CL_REP_CHECK_CHAR_NAME_FAIL fail = new sP_LS2CL_REP_CHECK_CHAR_NAME_FAIL();
			fail.iErrorCode = error;
			c.Reply(csDefines.P_LS2CL_REP_CHECK_CHAR_NAME_FAIL, fail);
			return;
		}
		sP_LS2CL_REP_CHECK_CHAR_NAME_SUCC succ = new sP_LS2CL_REP_CHECK_CHAR_NAME_SUCC();
		succ.szFirstName = first;
		succ.szLastName = last;
		c.Reply(csDefines.P_LS2CL_REP_CHECK_CHAR_NAME_SUCC, succ);
	}

	// a saved name makes the character in its slot; its looks and clothes come with CHAR_CREATE
	// (SAVE_CHAR_NAME_FAIL codes: 1 no free slot, 2 a bad or taken name)
	void SaveName(Connection c, Account a, sP_CL2LS_REQ_SAVE_CHAR_NAME req)
	{
		string first = (req.szFirstName ?? "").Trim(), last = (req.szLastName ?? "").Trim();
		int slot = req.iSlotNum;
		if (slot < 1 || slot > csDefines.SIZEOF_PC_SLOT || a.Characters.Exists(ch => ch.Slot == slot))
			slot = a.FreeSlot();
		int error = slot < 0 ? 1 : NameError(first, last, null) != 0 ? 2 : 0;
		if (error != 0)
		{
			sP_LS2CL_REP_SAVE_CHAR_NAME_FAIL fail = new sP_LS2CL_REP_SAVE_CHAR_NAME_FAIL();
			fail.iErrorCode = error;
			c.Reply(csDefines.P_LS2CL_REP_SAVE_CHAR_NAME_FAIL, fail);
			return;
		}
		Character made = World.NewCharacter(a, slot);
		made.Style.szFirstName = first;
		made.Style.szLastName = last;
		made.Style.iGender = req.iGender;
		made.Style.iNameCheck = 1;
		sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC succ = new sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC();
		succ.iPC_UID = made.Style.iPC_UID;
		succ.iSlotNum = made.Slot;
		succ.iGender = req.iGender;
		succ.szFirstName = first;
		succ.szLastName = last;
		c.Reply(csDefines.P_LS2CL_REP_SAVE_CHAR_NAME_SUCC, succ);
	}

	void ChangeName(Connection c, Account a, sP_CL2LS_REQ_CHANGE_CHAR_NAME req)
	{
		Character ch = a.Find(req.iPCUID);
		string first = (req.szFirstName ?? "").Trim(), last = (req.szLastName ?? "").Trim();
		int error = ch == null ? 2 : NameError(first, last, ch);
		if (error != 0)
		{
			sP_LS2CL_REP_CHANGE_CHAR_NAME_FAIL fail = new sP_LS2CL_REP_CHANGE_CHAR_NAME_FAIL();
			fail.iPC_UID = req.iPCUID;
			fail.iSlotNum = req.iSlotNum;
			fail.iErrorCode = error;
			c.Reply(csDefines.P_LS2CL_REP_CHANGE_CHAR_NAME_FAIL, fail);
			return;
		}
		ch.Style.szFirstName = first;
		ch.Style.szLastName = last;
		ch.Style.iNameCheck = 1;
		sP_LS2CL_REP_CHANGE_CHAR_NAME_SUCC succ = new sP_LS2CL_REP_CHANGE_CHAR_NAME_SUCC();
		succ.iPC_UID = ch.Style.iPC_UID;
		succ.iSlotNum = ch.Slot;
		succ.szFirstName = first;
		succ.szLastName = last;
		c.Reply(csDefines.P_LS2CL_REP_CHANGE_CHAR_NAME_SUCC, succ);
	}

	// the looks and clothes of the character whose name was saved (or of a new one, in the next free
	// slot, when the request names no character); CHAR_CREATE_FAIL 1: no such character or no slot
	void Create(Connection c, Account a, sP_CL2LS_REQ_CHAR_CREATE req)
	{
		Character ch = req.PCStyle.iPC_UID != 0 ? a.Find(req.PCStyle.iPC_UID) : null;
		if (ch == null && req.PCStyle.iPC_UID == 0 && a.FreeSlot() > 0
			&& NameError((req.PCStyle.szFirstName ?? "").Trim(), (req.PCStyle.szLastName ?? "").Trim(), null) == 0)
			ch = World.NewCharacter(a, a.FreeSlot());
		if (ch == null)
		{
			sP_LS2CL_REP_CHAR_CREATE_FAIL fail = new sP_LS2CL_REP_CHAR_CREATE_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_LS2CL_REP_CHAR_CREATE_FAIL, fail);
			return;
		}
		long uid = ch.Style.iPC_UID;
		string first = ch.Style.szFirstName, last = ch.Style.szLastName;
		ch.Style = req.PCStyle;
		ch.Style.iPC_UID = uid;
		if (!string.IsNullOrEmpty(first) || !string.IsNullOrEmpty(last))
		{
			ch.Style.szFirstName = first;
			ch.Style.szLastName = last;
		}
		ch.Style2.iAppearanceFlag = 1;		// looks chosen: character selection enters with it
		ch.Wear(req.sOn_Item);
		sP_LS2CL_REP_CHAR_CREATE_SUCC succ = new sP_LS2CL_REP_CHAR_CREATE_SUCC();
		succ.iLevel = ch.Level;
		succ.sPC_Style = ch.Style;
		succ.sPC_Style2 = ch.Style2;
		succ.sOn_Item = ch.OnItem;
		c.Reply(csDefines.P_LS2CL_REP_CHAR_CREATE_SUCC, succ);
	}

	void Select(Connection c, Account a, sP_CL2LS_REQ_CHAR_SELECT req)
	{
		Character ch = a.Find(req.iPC_UID);
		if (ch == null)
		{
			sP_LS2CL_REP_CHAR_SELECT_FAIL fail = new sP_LS2CL_REP_CHAR_SELECT_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_LS2CL_REP_CHAR_SELECT_FAIL, fail);
			return;
		}
		a.Selected = ch;
		c.Reply(csDefines.P_LS2CL_REP_CHAR_SELECT_SUCC, new sP_LS2CL_REP_CHAR_SELECT_SUCC());
	}

	void Delete(Connection c, Account a, sP_CL2LS_REQ_CHAR_DELETE req)
	{
		Character ch = a.Find(req.iPC_UID);
		if (ch == null)
		{
			sP_LS2CL_REP_CHAR_DELETE_FAIL fail = new sP_LS2CL_REP_CHAR_DELETE_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_LS2CL_REP_CHAR_DELETE_FAIL, fail);
			return;
		}
		a.Characters.Remove(ch);
		if (a.Selected == ch) a.Selected = null;
		sP_LS2CL_REP_CHAR_DELETE_SUCC succ = new sP_LS2CL_REP_CHAR_DELETE_SUCC();
		succ.iSlotNum = ch.Slot;
		c.Reply(csDefines.P_LS2CL_REP_CHAR_DELETE_SUCC, succ);
	}

	void Tutorial(Account a, sP_CL2LS_REQ_SAVE_CHAR_TUTOR req)
	{
		Character ch = a.Find(req.iPC_UID);
		if (ch != null) ch.Style2.iTutorialFlag = req.iTutorialFlag;
	}

	// the shard to enter: this stand-in's own address and port, with a key that lets the selected
	// character in once (SHARD_SELECT_FAIL codes: 0 no such shard, 1 a closed one, 2 no character)
	void ShardSelect(Connection c, Account a, sP_CL2LS_REQ_SHARD_SELECT req)
	{
		int error = req.ShardNum < 0 || req.ShardNum > 25 ? 0 : req.ShardNum > 1 ? 1 : a.Selected == null ? 2 : -1;
		if (error >= 0)
		{
			sP_LS2CL_REP_SHARD_SELECT_FAIL fail = new sP_LS2CL_REP_SHARD_SELECT_FAIL();
			fail.iErrorCode = error;
			c.Reply(csDefines.P_LS2CL_REP_SHARD_SELECT_FAIL, fail);
			return;
		}
		sP_LS2CL_REP_SHARD_SELECT_SUCC succ = new sP_LS2CL_REP_SHARD_SELECT_SUCC();
		succ.g_FE_ServerIP = new byte[16];
		Encoding.ASCII.GetBytes("127.0.0.1").CopyTo(succ.g_FE_ServerIP, 0);
		succ.g_FE_ServerPort = server.Port;
		succ.iEnterSerialKey = World.EntryKey(a);
		c.Reply(csDefines.P_LS2CL_REP_SHARD_SELECT_SUCC, succ);
	}
}
