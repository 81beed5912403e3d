// Stand-in for the game's highscore and statistics server: keeps scores and statistics in memory, answers WebLogic's URLs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

class Program {

	// The keys WebLogic holds (postSecretKey, postStatsSecretKey)
	const string postSecretKey = "YOUR_POST_SECRET_KEY";
	const string postStatsSecretKey = "YOUR_STATS_SECRET_KEY";

	// addscore's fields in the order the lists answer them
	static readonly string[] scoreFields = { "phoneid", "name", "score", "pickup", "enemies", "distance", "powerups", "combo", "combotime", "character" };

	class Entry {
		public string[] values;
		public int score;
		public DateTime day;
	}

	static List<Entry> entries = new List<Entry>();
	static List<string> stats = new List<string>();

	static void Main() {
		int port = int.Parse(Environment.GetEnvironmentVariable("SCORE_SERVER_PORT") ?? "8089");
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("Score server listening on 127.0.0.1:" + port + " (Ctrl-C stops it)");
		while (true) {
			using (TcpClient client = listener.AcceptTcpClient()) {
				try {
					Serve(client.GetStream());
				} catch (IOException) {
				}
			}
		}
	}

	// Reads one GET request (proxy form "GET http://host/path?query" or origin form "GET /path?query") and answers it
	static void Serve(NetworkStream _stream) {
		_stream.ReadTimeout = 5000;
		StreamReader reader = new StreamReader(_stream, Encoding.ASCII);
		string[] requestLine = (reader.ReadLine() ?? string.Empty).Split(' ');
		while (!string.IsNullOrEmpty(reader.ReadLine())) {
		}
		string target = requestLine.Length > 1 ? requestLine[1] : "/";
		int schemeEnd = target.IndexOf("://");
		if (schemeEnd >= 0) {
			int pathStart = target.IndexOf('/', schemeEnd + 3);
			target = pathStart >= 0 ? target.Substring(pathStart) : "/";
		}
		int queryStart = target.IndexOf('?');
		string path = queryStart >= 0 ? target.Substring(0, queryStart) : target;
		string query = queryStart >= 0 ? target.Substring(queryStart + 1) : string.Empty;

		string answer = Answer(path, query);
		string status = answer != null ? "200 OK" : "404 Not Found";
		byte[] body = Encoding.UTF8.GetBytes(answer ?? "not found");
		byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
		_stream.Write(head, 0, head.Length);
		_stream.Write(body, 0, body.Length);
	}

	static string Answer(string _path, string _query) {
		Dictionary<string, string> args = ParseQuery(_query);
		switch (_path) {
		case "/tinyfruit/pc/addscore.php":
			return AddScore(args);
		case "/tinyfruit/pc/display_daily.php":
			return ListText(TopTen(true));
		case "/tinyfruit/pc/display_global.php":
			return ListText(TopTen(false));
		case "/tinyfruit/pc/check_score.php":
			return CheckScore(args);
		case "/tinyfruit/stats/CheckSubmit.php":
			return "1"; // "1": send the statistics, anything else: do not
		case "/tinyfruit/stats/SubmitStats.php":
			return SubmitStats(_query);
		}
		return null;
	}

	static Dictionary<string, string> ParseQuery(string _query) {
		Dictionary<string, string> args = new Dictionary<string, string>();
		foreach (string pair in _query.Split('&')) {
			if (pair.Length == 0) {
				continue;
			}
			int eq = pair.IndexOf('=');
			string key = WebUtility.UrlDecode(eq >= 0 ? pair.Substring(0, eq) : pair);
			args[key] = WebUtility.UrlDecode(eq >= 0 ? pair.Substring(eq + 1) : string.Empty);
		}
		return args;
	}

	// Stores the entry when its hash is the one WebLogic.GetHash makes: the fields from name to character, phoneid, the key
	static string AddScore(Dictionary<string, string> _args) {
		string[] values = scoreFields.Select(f => _args.ContainsKey(f) ? _args[f] : string.Empty).ToArray();
		string hash = Md5Sum(string.Concat(values.Skip(1)) + values[0] + postSecretKey);
		int score;
		if (!_args.ContainsKey("hash") || _args["hash"] != hash) {
			return "refused: bad hash";
		}
		if (!int.TryParse(values[2], out score) || values.Any(v => v.Contains('|') || v.Contains('@'))) {
			return "refused: bad entry";
		}
		Entry entry = new Entry();
		entry.values = values;
		entry.score = score;
		entry.day = DateTime.Today;
		entries.Add(entry);
		Console.WriteLine("score " + entry.day.ToString("yyyy-MM-dd") + ": " + RecordText(entry));
		return "stored";
	}

	// By score, the newer entry first among equal scores
	static List<Entry> TopTen(bool _daily) {
		return Enumerable.Reverse(entries).Where(e => !_daily || e.day == DateTime.Today).OrderByDescending(e => e.score).Take(10).ToList();
	}

	static string RecordText(Entry _entry) {
		return string.Concat(_entry.values.Select(v => v + "|"));
	}

	static string ListText(List<Entry> _list) {
		return _list.Count == 0 ? "null" : string.Concat(_list.Select(RecordText));
	}

	// "code|rank@": 2 and the all-time rank the score would take, else 1 and the daily rank, else 0|0
	static string CheckScore(Dictionary<string, string> _args) {
		int score;
		int.TryParse(_args.ContainsKey("score") ? _args["score"] : string.Empty, out score);
		int globalRank = TopTen(false).Count(e => e.score > score) + 1;
		int dailyRank = TopTen(true).Count(e => e.score > score) + 1;
		if (globalRank <= 10) {
			return "2|" + globalRank + "@";
		}
		if (dailyRank <= 10) {
			return "1|" + dailyRank + "@";
		}
		return "0|0@";
	}

	// The hash is the md5 of the query before "&hash=" followed by the stats key
	static string SubmitStats(string _query) {
		int hashStart = _query.LastIndexOf("&hash=");
		if (hashStart < 0 || Md5Sum(_query.Substring(0, hashStart) + postStatsSecretKey) != _query.Substring(hashStart + 6)) {
			return "refused: bad hash";
		}
		string text = string.Join(" ", ParseQuery(_query.Substring(0, hashStart)).Select(a => a.Key + "=" + a.Value));
		stats.Add(text);
		Console.WriteLine("stats " + DateTime.Today.ToString("yyyy-MM-dd") + ": " + text);
		return "stored";
	}

	static string Md5Sum(string _text) {
		byte[] hashBytes = MD5.HashData(Encoding.UTF8.GetBytes(_text));
		return string.Concat(hashBytes.Select(b => b.ToString("x2")));
	}
}
