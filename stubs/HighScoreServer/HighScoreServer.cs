// Stand-in for the game's high-score web service, on 127.0.0.1 at the port given as its argument, printing each
// request. The game reaches it through http_proxy=http://127.0.0.1:PORT, so requests arrive for the service's own
// address. GameStart.php answers <Success/>; SubmitHighScore.php decrypts the entry as HighScoreService encrypts it and
// keeps it in memory; GetHighScores.php answers that game's table, best first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public static class HighScoreServer
{
	private class Entry
	{
		public string game, name;
		public int score1, score2;
	}

	private static readonly List<Entry> entries = new List<Entry>();

	public static void Main(string[] args)
	{
		Start(int.Parse(args[0]));
		Console.WriteLine("High-score service stand-in on 127.0.0.1:" + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Serves on a background thread until the listener is stopped.</summary>
	public static TcpListener Start(int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Thread thread = new Thread(delegate()
		{
			try
			{
				while (true)
				{
					using (TcpClient client = listener.AcceptTcpClient())
					{
						Serve(client.GetStream());
					}
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		});
		thread.IsBackground = true;
		thread.Start();
		return listener;
	}

	private static void Serve(NetworkStream stream)
	{
		StreamReader reader = new StreamReader(stream, Encoding.ASCII);
		string request = reader.ReadLine();
		while (!string.IsNullOrEmpty(reader.ReadLine()))
		{
		}
		Console.WriteLine(request);
		byte[] body = Encoding.UTF8.GetBytes(Answer(new Uri(new Uri("http://127.0.0.1/"), request.Split(' ')[1])));
		byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
		stream.Write(head, 0, head.Length);
		stream.Write(body, 0, body.Length);
	}

	private static string Answer(Uri uri)
	{
		Dictionary<string, string> query = Query(uri.Query.TrimStart('?'));
		switch (uri.AbsolutePath)
		{
			case "/arcade/GameStart.php":
				return "<Success/>";
			case "/arcade/SubmitHighScore.php":
				return Submit(query);
			case "/arcade/GetHighScores.php":
				return HighScores(Get(query, "g"), int.Parse(Get(query, "q")));
			default:
				return "<Error>404</Error>";
		}
	}

	private static Dictionary<string, string> Query(string text)
	{
		Dictionary<string, string> query = new Dictionary<string, string>();
		foreach (string pair in text.Split('&'))
		{
			string[] parts = pair.Split(new char[] { '=' }, 2);
			query[parts[0]] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : string.Empty;
		}
		return query;
	}

	private static string Get(Dictionary<string, string> query, string key)
	{
		string value;
		return query.TryGetValue(key, out value) ? value : string.Empty;
	}

	/// <summary>The entry is n, s, t and g, DES-encrypted with the game's key and the IV in i.</summary>
	private static string Submit(Dictionary<string, string> query)
	{
		Entry entry = new Entry();
		try
		{
			byte[] encrypted = Convert.FromBase64String(Get(query, "e"));
			using (DES des = DES.Create())
			{
				des.Key = Encoding.ASCII.GetBytes("KEY_HERE");
				des.IV = Convert.FromBase64String(Get(query, "i"));
				des.Padding = PaddingMode.Zeros;
				byte[] plain = des.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);
				Dictionary<string, string> fields = Query(Encoding.ASCII.GetString(plain).TrimEnd('\0'));
				entry.game = fields["g"];
				entry.name = fields["n"];
				entry.score1 = int.Parse(fields["s"]);
				entry.score2 = int.Parse(fields["t"]);
			}
		}
		catch (Exception)
		{
			return "<Error>1</Error>";
		}
		lock (entries)
		{
			entries.Add(entry);
			int rank = 1;
			foreach (Entry other in entries)
			{
				if (other.game == entry.game && other.score1 > entry.score1)
				{
					rank++;
				}
			}
			return "<Success status=\"1\" rank=\"" + rank + "\"/>";
		}
	}

	private static string HighScores(string game, int quota)
	{
		StringBuilder xml = new StringBuilder("<highScores>");
		lock (entries)
		{
			List<Entry> table = entries.FindAll(delegate(Entry entry) { return entry.game == game; });
			table.Sort(delegate(Entry a, Entry b) { return b.score1.CompareTo(a.score1); });
			for (int i = 0; i < table.Count && i < quota; i++)
			{
				xml.Append("<score name=\"" + SecurityElement.Escape(table[i].name) + "\" score1=\"" + table[i].score1 + "\" score2=\"" + table[i].score2 + "\"/>");
			}
		}
		return xml.Append("</highScores>").ToString();
	}
}
