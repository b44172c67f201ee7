// Stand-in for the game's high-score server: it keeps in memory, per difficulty, each player's best score with its
// level and the player's latest name, and answers a post with the poster's own row, then the top 6 rows.
// A row is a line: position, name, score and level, separated by tabs, ranked by score, then level.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

public static class HighScoreServer
{
	class Entry
	{
		public string id, name;
		public int score, level;
	}

	static readonly Dictionary<string, List<Entry>> tables = new Dictionary<string, List<Entry>>();

	// Listens on the address given (http://localhost:8080/ by default) until the process ends.
	public static void Main(string[] args)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://localhost:8080/");
		listener.Start();
		Console.WriteLine("high-score server listening on " + string.Join(" ", listener.Prefixes));
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			byte[] reply = Encoding.UTF8.GetBytes(Post(ParseForm(body)));
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.OutputStream.Write(reply, 0, reply.Length);
			context.Response.Close();
		}
	}

	static Dictionary<string, string> ParseForm(string body)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split('=', 2);
			form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty;
		}
		return form;
	}

	static string Post(Dictionary<string, string> form)
	{
		lock (tables)
		{
			List<Entry> table;
			if (!tables.TryGetValue(form["diff"], out table)) tables[form["diff"]] = table = new List<Entry>();
			Entry own = table.Find(e => e.id == form["id"]);
			if (own == null) table.Add(own = new Entry { id = form["id"] });
			own.name = form["name"];
			int score = int.Parse(form["score"]), level = int.Parse(form["level"]);
			if (score > own.score || (score == own.score && level > own.level)) { own.score = score; own.level = level; }
			List<Entry> ranked = table.OrderByDescending(e => e.score).ThenByDescending(e => e.level).ToList();
			StringBuilder reply = new StringBuilder(Row(ranked, own));
			foreach (Entry e in ranked.Take(6)) reply.Append(Row(ranked, e));
			return reply.ToString();
		}
	}

	static string Row(List<Entry> ranked, Entry e)
	{
		return (ranked.IndexOf(e) + 1) + "\t" + e.name + "\t" + e.score + "\t" + e.level + "\n";
	}
}
