/*
 * Tests that the design tables load from the table files in the client's data folder and that
 * AssetData.Reader reads a table built in memory. Each test that loads tables first sets the
 * shared static EngineHost.DataPath, either to the real data folder or to a temporary copy. One
 * test copies every table file and patches one file's header so that file is refused, then checks
 * that the other tables still load.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// The design tables: AssetData builds the typed tables from the table files in Client/Data.
public class DataTests
{
	static void UseClientData()
	{
		string dir = AppContext.BaseDirectory;
		// Walks up from the test binary's folder until an ancestor holds Client/Data; with none,
		// the root's parent is null and Path.Combine throws.
		while (!Directory.Exists(Path.Combine(dir, "Client", "Data")))
			dir = Path.GetDirectoryName(dir);
		EngineHost.DataPath = Path.Combine(dir, "Client", "Data");
	}

	// one table: the fixed header with the given header size, then the fields and rows
	static AssetData.Reader Read(int headerSize, byte[] types, params object[] row)
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		// The header size int must land at byte 32, the same offset the refused-file test patches.
		w.Write(new byte[32]);
		w.Write(headerSize);
		w.Write(1);
		for (int i = 0; i < 6; i++) w.Write(0);
		// Field count, then one type byte per field.
		w.Write(types.Length);
		w.Write(types);
		w.Write(1);
		foreach (object v in row)
		{
			// Ints go out raw; strings go out as an int byte length followed by their UTF-8 bytes.
			if (v is int) w.Write((int)v);
			else { byte[] b = Encoding.UTF8.GetBytes((string)v); w.Write(b.Length); w.Write(b); }
		}
		ms.Position = 0;
		BinaryReader br = new BinaryReader(ms);
		AssetData.Reader reader = new AssetData.Reader();
		// The reader accepts a header size above 2 only, so passing 2 expects a refusal.
		Assert.Equal(headerSize > 2, reader.LoadFromReader(ref br));
		return reader;
	}

	[Fact]
	public void XdtBuildsTheTablesFromTheTableFiles()
	{
		UseClientData();
		XdtTableScript ts = XDT.LoadData();

		Assert.Equal(5, ts.m_pMissionTable.m_pMissionData[2].m_iCSUEnemyID[0]);
		Assert.Equal(1.0f, ts.m_pNpcTable.m_pNpcData[5].m_fScale);
	}

	[Fact]
	public void XdbBuildsTheTablesFromTheDatabaseFile()
	{
		UseClientData();
		XdtTableScript ts = XDB.LoadData();

		Assert.Equal("Bubbles", ts.m_pNanoTable.m_pNanoStringData[ts.m_pNanoTable.m_pNanoData[3].m_iNanoName].m_strName);
		Assert.Equal(36, ts.m_pAvatarTable.m_pAvatarGrowData.Length - 1);
		Assert.Equal(1, ts.m_pVendorTable.m_pItemData[1].m_iNpcNumber);
		Assert.Equal(3000, ts.m_pInstanceTable.m_pWarpData[2].m_iToX);
	}

	// A table file the header check refuses is passed on without rows; the tables of the other files
	// are built whole.
	[Fact]
	public void ARefusedTableFileIsPassedOnWithoutRows()
	{
		UseClientData();
		string tables = Path.Combine("_ExternalAssets", "Tables", "1us_client_table");
		string data = Path.Combine(Path.GetTempPath(), "refused-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(data, tables));
		foreach (string f in Directory.GetFiles(Path.Combine(EngineHost.DataPath, tables)))
			File.Copy(f, Path.Combine(data, tables, Path.GetFileName(f)));
		string npcString = Path.Combine(data, tables, "NpcString.xdt");
		byte[] b = File.ReadAllBytes(npcString);
		// Writing 2 here makes the header check refuse this one file.
		BitConverter.GetBytes(2).CopyTo(b, 32);	// its header size
		File.WriteAllBytes(npcString, b);
		EngineHost.DataPath = data;
		try
		{
			XdtTableScript ts = XDT.LoadData();

			// The refused table is kept with a single null entry and no rows.
			Assert.Null(Assert.Single(ts.m_pNpcTable.m_pNpcStringData));
			Assert.Equal(1.0f, ts.m_pNpcTable.m_pNpcData[5].m_fScale);
			Assert.Equal(300, ts.m_pWeaponItemTable.m_pItemData[2].m_iItemPrice);
		}
		finally
		{
			Directory.Delete(data, true);
		}
	}

	[Fact]
	public void AStringOfLengthZeroReadsAsNull()
	{
		AssetData.Reader reader = Read(8, new byte[] { AssetData.FieldType.STRING, AssetData.FieldType.STRING }, "", "Sunny");
		// An empty string comes back as the text "null", not as an empty string.
		Assert.Equal("null", reader[0][0]);
		Assert.Equal("Sunny", reader[0][1]);
	}
}
