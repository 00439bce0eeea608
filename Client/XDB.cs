using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Table source that holds every table of AssetData's table list packed in one database file
/// (DatabasePath). The packed layout: an int count, then per table its name (a length-prefixed
/// UTF-8 string, as BinaryWriter.Write(string) writes it), an int byte length and the bytes of
/// the table, laid out as a table file.
/// </summary>
public class XDB : AssetData
{
	public const string Extension = ".xdb";

	public static string DatabasePath
	{
		// Beside the table files' folder: .../Tables/1us_client_table.xdb
		get { return BuildTimeOptions.XdtTablesPath.TrimEnd(Path.DirectorySeparatorChar) + Extension; }
	}

	private Dictionary<string, byte[]> m_Tables = new Dictionary<string, byte[]>();

	public XDB(string path)
	{
		using (BinaryReader br = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read), Encoding.UTF8))
		{
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				string name = br.ReadString();
				int length = br.ReadInt32();
				m_Tables[name] = br.ReadBytes(length);
			}
		}
	}

	/// <summary>
	/// The named table as a stream of its own; a name the database lacks throws KeyNotFoundException.
	/// </summary>
	public MemoryStream ToMemoryStream(string tableName)
	{
		return new MemoryStream(m_Tables[tableName], false);
	}

	static public XdtTableScript LoadData()
	{
		XDB xdb = new XDB(DatabasePath);
		SortedDictionary<string,Reader> xdtlist = new SortedDictionary<string,Reader>();

		foreach (string name in xdb.Table)
		{
			Reader reader = new Reader();
			// a refused table is passed on as the check leaves it: without rows
			if (!reader.LoadFile(xdb, name))
				Logger.LogWarning("Table refused: " + name);
			xdtlist[name] = reader;
		}

		return LoadData(xdtlist);
	}
}
