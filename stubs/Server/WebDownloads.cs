// Stands in for the picture and download tracking services the client's code names (on its web port, Web):
// the sponsor list (the addresses of its pictures, one a line, as DownloadFileList reads it), the zone
// pictures' base address (images.php) and each picture as a blank placeholder PNG, a zone's for each map tile
// of the data folder (the pictures' names and their size, the upsell window's 800 x 600, are chosen); a
// tracking report's fields are written to the log.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

public static class WebDownloads
{
	static readonly byte[] BlankPicture = Png(800, 600);

	public static void Route(Server server)
	{
		Web web = server.Web;
		web.Route("sponsor.example", "/", Picture);
		web.Route("images.example", "/", Picture);
		web.Route("www.tracking.example", "/tools/scripts/", r =>
		{
			Console.WriteLine("server: tracking report " + string.Join(", ", r.Form.Select(f => f.Key + "=" + f.Value)));
			return Web.Reply.Text("OK", "text/plain");
		});
	}

	static Web.Reply Picture(Web.Request r)
	{
		string folder = "http://" + r.Host + r.Path.Substring(0, r.Path.LastIndexOf('/') + 1);
		Match zone = Regex.Match(r.Path, @"/zoneInfo_(\d\d_\d\d)\.png$");
		if (r.Path.EndsWith("/sponsor.php"))
			return Web.Reply.Text(folder + "sponsor.png\n", "text/plain");
		if (r.Path.EndsWith("/images.php"))
			return Web.Reply.Text(folder, "text/plain");
		if (r.Path.EndsWith("/sponsor.png") || (zone.Success && File.Exists(Path.Combine(World.DataPath(), "Map_" + zone.Groups[1].Value + ".unity3d"))))
			return new Web.Reply { Type = "image/png", Body = BlankPicture };
		return Web.Reply.Text("no such picture", "text/plain", 404);
	}

	// a valid PNG of black 8-bit RGB pixels: its header, its rows deflated (a filter byte 0 each) and its end
	static byte[] Png(int width, int height)
	{
		MemoryStream rows = new MemoryStream();
		using (ZLibStream z = new ZLibStream(rows, CompressionLevel.Optimal, true))
			z.Write(new byte[(1 + width * 3) * height]);
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
		Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
		Chunk(png, "IDAT", rows.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(Stream png, string type, byte[] data)
	{
		byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
		uint crc = 0xFFFFFFFF;
		foreach (byte b in typed)
			for (int i = 0, c = b; i < 8; i++, c >>= 1)
				crc = ((crc ^ (uint)c) & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
		png.Write(BigEndian(data.Length));
		png.Write(typed);
		png.Write(BigEndian((int)~crc));
	}

	static byte[] BigEndian(int v)
	{
		return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
	}
}
