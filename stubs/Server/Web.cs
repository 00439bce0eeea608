// Stands in for the web services whose addresses the client's code names (the cash mall, the password check,
// the race rankings, pictures, download tracking): plain HTTP/1.1 on one more 127.0.0.1 port, for a client
// whose http_proxy points here, so each request comes with the whole address it asks. It is served in the
// server's loop, one request a connection, by host and path (Route), from what the world keeps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public class Web
{
	public sealed class Request
	{
		public string Method, Host, Path;
		public Dictionary<string, string> Form = new Dictionary<string, string>();
	}

	public sealed class Reply
	{
		public int Status = 200;
		public string Type = "text/xml";
		public byte[] Body = new byte[0];
		public static Reply Text(string text, string type = "text/xml", int status = 200) { return new Reply { Status = status, Type = type, Body = Encoding.UTF8.GetBytes(text) }; }
	}

	public readonly int Port;
	readonly TcpListener listener;
	readonly List<Tuple<string, string, Func<Request, Reply>>> routes = new List<Tuple<string, string, Func<Request, Reply>>>();

	public Web(int port)
	{
		Port = port;
		listener = new TcpListener(IPAddress.Loopback, port);
	}

	// the handler of the paths that start with pathStart on that host
	public void Route(string host, string pathStart, Func<Request, Reply> handler)
	{
		routes.Add(Tuple.Create(host, pathStart, handler));
	}

	public void Start()
	{
		listener.Start();
		Console.WriteLine("server: web on 127.0.0.1:" + Port);
	}

	public void Serve()
	{
		while (listener.Pending())
			using (Socket s = listener.AcceptSocket())
			{
				s.ReceiveTimeout = 5000;
				using (NetworkStream stream = new NetworkStream(s))
				{
					Reply reply;
					try { reply = Answer(Read(stream)); }
					catch (Exception e) { reply = Reply.Text(e.Message, "text/plain", 400); }
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + reply.Status + (reply.Status == 200 ? " OK" : " Error") + "\r\nContent-Type: " + reply.Type
						+ "\r\nContent-Length: " + reply.Body.Length + "\r\nConnection: close\r\n\r\n");
					try { stream.Write(head, 0, head.Length); stream.Write(reply.Body, 0, reply.Body.Length); }
					catch (Exception e) { Console.WriteLine("server: web connection lost: " + e.Message); }
				}
			}
	}

	Reply Answer(Request r)
	{
		foreach (Tuple<string, string, Func<Request, Reply>> route in routes)
			if (string.Equals(route.Item1, r.Host, StringComparison.OrdinalIgnoreCase) && r.Path.StartsWith(route.Item2))
			{
				Console.WriteLine("server: web " + r.Method + " " + r.Host + r.Path);
				return route.Item3(r);
			}
		Console.WriteLine("server: web " + r.Method + " " + r.Host + r.Path + " not found");
		return Reply.Text("not found", "text/plain", 404);
	}

	// the request line (a proxy's: the whole address), the headers, and a form body of Content-Length bytes
	static Request Read(Stream stream)
	{
		string[] line = ReadLine(stream).Split(' ');
		Request r = new Request { Method = line[0] };
		int length = 0;
		string header;
		while ((header = ReadLine(stream)).Length > 0)
			if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
				length = int.Parse(header.Substring(15).Trim());
		Uri address = new Uri(line[1]);
		r.Host = address.Host;
		r.Path = Uri.UnescapeDataString(address.AbsolutePath);
		byte[] body = new byte[length];
		for (int read = 0; read < length; )
		{
			int n = stream.Read(body, read, length - read);
			if (n <= 0) throw new IOException("the body ended early");
			read += n;
		}
		Fields(Encoding.UTF8.GetString(body), r.Form);
		return r;
	}

	static void Fields(string text, Dictionary<string, string> into)
	{
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			into[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
	}

	static string ReadLine(Stream stream)
	{
		StringBuilder b = new StringBuilder();
		int c;
		while ((c = stream.ReadByte()) >= 0 && c != '\n')
			if (c != '\r') b.Append((char)c);
		return b.ToString();
	}
}
