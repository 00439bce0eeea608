using System.Collections.Generic;
using System.IO;

/// <summary>
/// Table source that reads one table file per name in AssetData's table list, from
/// BuildTimeOptions.XdtTablesPath (file name: the table name with the .xdt extension).
/// </summary>
public class XDT : AssetData
{
	public const string Extension = ".xdt";

	static public XdtTableScript LoadData()
	{
		XDT xdt = new XDT();
		SortedDictionary<string,Reader> xdtlist = new SortedDictionary<string,Reader>();

		foreach (string name in xdt.FileName)
		{
			Reader reader = new Reader();
			// a refused table is passed on as the check leaves it: without rows
			if (!reader.LoadFile(xdt, BuildTimeOptions.XdtTablesPath + name + Extension))
				Logger.LogWarning("Table file refused: " + name);
			xdtlist[name] = reader;
		}

		return LoadData(xdtlist);
	}
}
