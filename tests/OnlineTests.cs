/*
 * Drives the game's online scoreboard against a separate score-server process and checks what
 * reaches the screen, PlayerPrefs and the server's lists. ScoreServerProcess starts the server's
 * built dll on a loopback port, points http_proxy at it so the game's requests go there, and puts
 * the old proxy back on Dispose. The tests read the server through Get, which bypasses the proxy.
 * Post seeds rows with the hash the game would send. Output waits for lines the server prints.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The online jobs (4, 14, 15, 16, 20) and their rules, through the scripts and a running score server.
public class OnlineTests {

	// An addscore of ten values (name and score given, the rest zero) with the hash as WebLogic makes it
	static string Post(ScoreServerProcess _server, string _phoneid, string _name, int _score) {
		// The hash covers name, score, seven zeros for the other query fields, phone id and the
		// key, joined with no separators; Far with 90 starts as "Far900000000".
		string hash = Md5(_name + _score + "0000000" + _phoneid + "YOUR_POST_SECRET_KEY");
		// Name and phone id go in unescaped, so callers pass plain values; the reply body is
		// returned, such as "stored".
		return _server.Get("/tinyfruit/pc/addscore.php?&phoneid=" + _phoneid + "&name=" + _name + "&score=" + _score
			+ "&pickup=0&enemies=0&distance=0&powerups=0&combo=0&combotime=0&character=0&hash=" + hash);
	}

	static string Md5(string _text) {
		// Two lowercase hex digits per byte, so the 16 hash bytes give a 32-character string.
		return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(_text)).Select(b => b.ToString("x2")));
	}

	// The menu after the intro, the scoreboard open
	static void OpenBoard() {
		Host.Start();
		Host.Command("wait 8");
		Host.Command("click Button_Highscore");
		Host.Command("wait 1");
	}

	// The board's rows, top first
	static List<UIScoreListEntry> Rows() {
		// FindObjectsOfType has no set order, so rows are sorted by their rank label text.
		return UnityEngine.Object.FindObjectsOfType<UIScoreListEntry>().OrderBy(r => r.labelRank.text).ToList();
	}

	// A game as character 0 that ends at once (the way a Grumpy's last hit does), up to the name entry
	static void PlayToNameEntry() {
		Host.Start();
		// Taking five lives at once ends the game without any play.
		Fresh.NewGame().AddLife(-5);
		Host.Command("wait 6");
	}

	[Fact]
	public void DailyAndAllTimeTabsShowTheServerListsWithTheOwnRowMark() {
		// Both rows are fresh, so the daily and all-time lists agree: Far at 90 first, then Own at
		// 70, which is matched by the device id and carries the own-rank marker.
		using (ScoreServerProcess server = new ScoreServerProcess()) {
			Post(server, "other-phone", "Far", 90);
			Post(server, SystemInfo.deviceUniqueIdentifier, "Own", 70);
			Fresh.World();
			OpenBoard();
			foreach (string tab in new[] { "Button (Daily)", "Button (All-Time)" }) {
				Host.Command("click " + tab);
				Host.Command("wait 1");
				List<UIScoreListEntry> rows = Rows();
				Assert.Equal(new[] { "[D445D4]Far", "[D445D4]Own" }, rows.Select(r => r.labelName.text));
				Assert.EndsWith("#2", rows[1].labelRank.text);
				Assert.Contains("70", rows[1].labelScore.text);
				Assert.Equal(new[] { false, true }, rows.Select(r => r.OwnRankObject.activeSelf));
			}
			Assert.Equal("[C07DFF]#1", Rows()[0].labelRank.text);
		}
	}

	[Fact]
	public void TabsShowTheNoInternetRowWhenTheServerIsDownAndNoHighscoreWhenItIsEmpty() {
		// The proxy is aimed at a port that FreePort found unused, with no server behind it, so
		// requests fail; the finally puts the proxy back even if an assert fails.
		string proxy = Environment.GetEnvironmentVariable("http_proxy");
		try {
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ScoreServerProcess.FreePort());
			Fresh.World();
			OpenBoard();
			Host.Command("click Button (All-Time)");
			Host.Command("wait 1");
			Assert.Contains("No internet connection!", Host.Screen());
			Assert.Empty(Rows());
		} finally {
			Environment.SetEnvironmentVariable("http_proxy", proxy);
		}
		// A running but empty server gives an empty list, which shows a different message from a
		// failed request.
		using (ScoreServerProcess server = new ScoreServerProcess()) {
			Fresh.World();
			OpenBoard();
			Host.Command("click Button (All-Time)");
			Host.Command("wait 1");
			string screen = Host.Screen();
			Assert.Contains("No highscores yet!", screen);
			Assert.DoesNotContain("No internet connection!", screen);
		}
	}

	[Fact]
	public void GameOverWindowShowsTheOnlineRibbonFromCheckScore() {
		// Two posted scores above 0 put the just-ended game at online rank #3, while it is #1
		// among the device's own scores.
		using (ScoreServerProcess server = new ScoreServerProcess()) {
			Post(server, "other-phone", "Far", 90);
			Post(server, "other-phone", "Mid", 40);
			Fresh.World();
			PlayToNameEntry();
			string screen = Host.Screen();
			Assert.Contains("Ribbon_OnlineHighscore/Label_OnlineHighscore: GLOBAL ALL-TIME HIGHSCORE", screen);
			Assert.Contains("Ribbon_OnlineHighscore/Label_OnlineRank: #3", screen);
			Assert.Contains("Ribbon_OwnHighscore/Label_OwnRank: #1", screen);
			Assert.Contains("Ribbon_Duo/Label_DuoOnlineRank: #3", screen);
		}
	}

	[Fact]
	public void NameEntryPostsTheScoreAndTheServerListsIt() {
		using (ScoreServerProcess server = new ScoreServerProcess()) {
			Fresh.World();
			PlayToNameEntry();
			Host.Command("type Input_Name Zed");
			Host.Command("click Button_Submit");
			Host.Command("wait 1");
			// The typed Zed is stored as ZED; the eight zeros are the score and the seven stats,
			// and the record ends with '|'.
			string record = SystemInfo.deviceUniqueIdentifier + "|ZED|0|0|0|0|0|0|0|0|";
			Assert.Equal(record, server.Get("/tinyfruit/pc/display_daily.php?"));
			Assert.Equal(record, server.Get("/tinyfruit/pc/display_global.php?"));
		}
	}

	[Fact]
	public void AnOnlineHighscoreUnlocksCharacterSix() {
		using (ScoreServerProcess server = new ScoreServerProcess()) {
			Fresh.World();
			PlayToNameEntry();
			// A default of -1 tells an unset key apart from a stored 0.
			Assert.Equal(-1, PlayerPrefs.GetInt("unlockedcharacter6", -1));
			Host.Command("click Button_Submit");
			Host.Command("wait 2");
			Assert.Equal(1, PlayerPrefs.GetInt("unlockedcharacter6", -1));
			string screen = Host.Screen();
			Assert.Contains("Got a daily Highscore!", screen);
			Assert.Contains("player6", screen);
		}
	}

	[Fact]
	public void GameStartSendsTheRecordedStatistics() {
		using (ScoreServerProcess server = new ScoreServerProcess()) {
			Fresh.World();
			PlayerPrefs.SetInt("gamesPlayed", 3);
			PlayerPrefs.SetFloat("gameTime", 2.5f);
			PlayerPrefs.SetInt("charplayed4", 2);
			Host.Start();
			Host.Command("wait 8");
			Host.Command("click Button_Play");
			Host.Command("wait 1");
			Assert.DoesNotContain("stats ", server.Output());
			Host.Command("click 000PlayerCharacter0");
			Host.Command("wait 3");
			// charplayed0 is 1 because the game just started as character 0 counts in what is
			// sent.
			string stats = "phoneid=" + SystemInfo.deviceUniqueIdentifier + " gamesplayed=3 gametime=2.5 installdate="
				+ PlayerPrefs.GetString("installDate") + " charplayed0=1 charplayed1=0 charplayed2=0 charplayed3=0 charplayed4=2 ";
			// Output(stats) polls for up to five seconds until the server prints the line.
			Assert.Contains(stats, server.Output(stats));
		}
	}

	[Fact]
	public void CheckScoreReadsTheReturnCodeAndRankOrKeepsMinusOneWhenTheServerIsDown() {
		using (ScoreServerProcess server = new ScoreServerProcess()) {
			for (int i = 1; i <= 10; i++) {
				Post(server, "other-phone", "P" + i, i * 10);
			}
			Fresh.World();
			Host.Start();
			Host.Command("wait 1");
			WebLogic webLogic = GlobalScripts.Instance.GetWebLogic();
			// Each case is score, return code and rank: 55 comes after 100 to 60, so rank 6; 15 is
			// above only 10, so rank 10; 5 is below all ten, giving code 0 and rank 0.
			int[][] cases = { new[] { 55, 2, 6 }, new[] { 15, 2, 10 }, new[] { 5, 0, 0 } };
			foreach (int[] c in cases) {
				webLogic.CheckScore(new ScoreEntry("Me", c[0], 0, 0, 0, 0f, 0, 0f, 0, ""));
				Engine.Step();
				Assert.Equal(new[] { c[1], c[2] }, new[] { webLogic.GetReturnCode(), webLogic.GetReturnCodeRank() });
			}
			// The game's proxy still points at the dead port, so the request fails and the return
			// code is -1.
			server.Stop();
			webLogic.CheckScore(new ScoreEntry("Me", 55, 0, 0, 0, 0f, 0, 0f, 0, ""));
			Engine.Step();
			Assert.Equal(-1, webLogic.GetReturnCode());
		}
	}

	[Fact]
	public void ServerListTextReplacesItsOwnListOnlyAndOnlyNullCountsAsConnected() {
		Fresh.World();
		UIScoreEntries entries = Fresh.Make<UIScoreEntries>();
		// The bool picks daily (true) or global (false); each record has ten fields and ends in
		// '|', and the tenth field is the character.
		entries.LoadHttpHighscores(false, "p1|Ann|120|3|4|5.5|6|7|8.25|2|p2|Bob|90|1|1|1|1|1|1|0|");
		entries.LoadHttpHighscores(true, "p3|Cid|60|1|1|1|1|1|1|5|");
		Assert.Equal("Cid", Assert.Single(entries.GetDailyScoreEntryList()).name);
		Assert.Equal(5, entries.GetDailyScoreEntryList()[0].character);
		Assert.Equal(2, entries.GetGlobalScoreEntryList().Count);
		Assert.False(entries.GetHasInternetConnection());

		// A reload replaces the list; a record without its last '|' is not taken
		entries.LoadHttpHighscores(true, "p4|Dan|50|1|1|1|1|1|1|0|p5|Eve|40|1|1|1|1|1|1|0");
		Assert.Equal("Dan", Assert.Single(entries.GetDailyScoreEntryList()).name);
		// The reply "null" empties the daily list and leaves the global one.
		entries.LoadHttpHighscores(true, "null");
		Assert.Empty(entries.GetDailyScoreEntryList());
		Assert.Equal(2, entries.GetGlobalScoreEntryList().Count);
	}

	[Fact]
	public void AddscoreStoresWhatWebLogicPostsAndRefusesATamperedEntry() {
		using (ScoreServerProcess server = new ScoreServerProcess()) {
			Fresh.World();
			Host.Start();
			Host.Command("wait 1");
			WebLogic webLogic = GlobalScripts.Instance.GetWebLogic();
			webLogic.StartCoroutine(webLogic.PostScores(new ScoreEntry("Ann & Lee", 42, 3, 1, 2, 5.25f, 4, 1.5f, 7, "")));
			Engine.Step();
			// The stored field order differs from the constructor's: 3, 1, 2, 5.25, 4, 1.5, 7
			// comes back as 3, 2, 5.25, 1, 4, 1.5, 7, and the '&' in the name survives.
			string stored = SystemInfo.deviceUniqueIdentifier + "|Ann & Lee|42|3|2|5.25|1|4|1.5|7|";
			Assert.Equal(stored, server.Get("/tinyfruit/pc/display_global.php?"));

			// The hash of score 42 sent with score 4200
			string hash = Md5("Bob" + 42 + "0000000" + "other-phone" + "YOUR_POST_SECRET_KEY");
			Assert.Equal("stored", Post(server, "other-phone", "Bob", 42));
			// The hash was made for 42, so it does not match 4200, and the entry is refused.
			Assert.StartsWith("refused", server.Get("/tinyfruit/pc/addscore.php?&phoneid=other-phone&name=Bob&score=4200"
				+ "&pickup=0&enemies=0&distance=0&powerups=0&combo=0&combotime=0&character=0&hash=" + hash));
			Assert.DoesNotContain("4200", server.Get("/tinyfruit/pc/display_global.php?"));
		}
	}
}

// The score server stand-in (stubs/ScoreServer) as a child process on a free port; http_proxy points the game at it while it runs.
sealed class ScoreServerProcess : IDisposable {

	/// <summary>
	/// One shared client with the proxy turned off, so test reads reach the server directly while
	/// http_proxy points at it.
	/// </summary>
	static readonly HttpClient direct = new HttpClient(new HttpClientHandler { UseProxy = false });

	readonly Process process;
	/// <summary>
	/// The output-reading thread appends to it and Output reads it on the test thread, so every
	/// access locks it.
	/// </summary>
	readonly StringBuilder output = new StringBuilder();
	readonly string oldProxy;
	readonly int port;
	bool disposed;

	public ScoreServerProcess() {
		port = FreePort();
		// DOTNET_HOST_PATH, when set, names the dotnet host; otherwise "dotnet" is looked up on
		// PATH.
		ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
		info.ArgumentList.Add(Dll());
		info.Environment["SCORE_SERVER_PORT"] = port.ToString();
		info.RedirectStandardOutput = true;
		info.UseShellExecute = false;
		process = new Process();
		process.StartInfo = info;
		process.OutputDataReceived += (s, e) => { lock (output) { output.AppendLine(e.Data); } };
		process.Start();
		process.BeginOutputReadLine();
		oldProxy = Environment.GetEnvironmentVariable("http_proxy");
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		// Polls every 50 ms with a TCP connect and returns on the first success; if the process
		// exits or 20 seconds pass, Dispose kills it and restores the proxy before the throw.
		for (DateTime end = DateTime.Now.AddSeconds(20); ; Thread.Sleep(50)) {
			try {
				using (TcpClient probe = new TcpClient("127.0.0.1", port)) {
					return;
				}
			} catch (SocketException) {
				if (DateTime.Now > end || process.HasExited) {
					Dispose();
					throw new InvalidOperationException("the score server did not start on port " + port);
				}
			}
		}
	}

	public static int FreePort() {
		// Port 0 lets the OS choose an unused port, which is read back and released for the
		// caller.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int free = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return free;
	}

	// What the server printed; waits up to 5 s for a line holding _expected
	public string Output(string _expected = null) {
		// Without _expected it returns at once; otherwise it polls every 20 ms and returns once
		// the text holds _expected or 5 s have passed, so callers still assert on the result.
		for (DateTime end = DateTime.Now.AddSeconds(5); ; Thread.Sleep(20)) {
			lock (output) {
				if (_expected == null || output.ToString().Contains(_expected) || DateTime.Now > end) {
					return output.ToString();
				}
			}
		}
	}

	// A GET straight to the server (no proxy)
	public string Get(string _pathAndQuery) {
		// Blocks on the async call; a non-success status throws HttpRequestException.
		return direct.GetStringAsync("http://127.0.0.1:" + port + _pathAndQuery).GetAwaiter().GetResult();
	}

	// The server goes down; the game still points at it
	public void Stop() {
		if (!process.HasExited) {
			// Kill(true) ends the whole process tree; the HasExited check lets Stop and a later
			// Dispose both run.
			process.Kill(true);
		}
		process.WaitForExit(5000);
	}

	public void Dispose() {
		if (disposed) {
			return;
		}
		disposed = true;
		Stop();
		process.Dispose();
		// Puts back the value from before construction, null included.
		Environment.SetEnvironmentVariable("http_proxy", oldProxy);
	}

	// stubs/ScoreServer's build output, found from the repo root (the folder holding Game.csproj)
	static string Dll([CallerFilePath] string _source = "") {
		// Searches upward from the test binary's folder, then from this source file's folder as
		// recorded by CallerFilePath.
		foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(_source) }) {
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
				string bin = Path.Combine(dir.FullName, "stubs", "ScoreServer", "bin");
				if (File.Exists(Path.Combine(dir.FullName, "Game.csproj")) && Directory.Exists(bin)) {
					// With several builds, the most recently written ScoreServer.dll wins.
					string dll = Directory.GetFiles(bin, "ScoreServer.dll", SearchOption.AllDirectories).OrderBy(File.GetLastWriteTimeUtc).LastOrDefault();
					if (dll != null) {
						return dll;
					}
				}
			}
		}
		throw new FileNotFoundException("ScoreServer.dll: build stubs/ScoreServer first");
	}
}
