using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Game.Tests
{
	// Runs the start program in its own process, as a player starts the game (each game keeps its
	// state in singletons), with a save folder and the server's address; returns what it printed.
	public static class Play
	{
		public static string Run(string game, string script, string dataDir, string serverUrl)
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, script);
			ProcessStartInfo psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
			psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
			psi.ArgumentList.Add(game);
			psi.ArgumentList.Add(file);
			psi.Environment["GAME_DATA_DIR"] = dataDir;
			psi.Environment["GAME_SERVER_URL"] = serverUrl;
			using (Process p = Process.Start(psi))
			{
				var err = p.StandardError.ReadToEndAsync();
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output + err.Result;
			}
		}

		public static string NewDir()
		{
			return Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid());
		}

		// The game-server stand-in on a free port of this machine.
		public static GameServer.Server Server()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			GameServer.Server s = new GameServer.Server(port);
			s.Start();
			return s;
		}

		public static string Url(GameServer.Server s)
		{
			return "http://127.0.0.1:" + s.Port;
		}

		// A game run in this process asks the given server stand-in.
		public static void PointAt(GameServer.Server s)
		{
			mySystem.common.Config.URL_SP = Url(s) + "/sp?app=1";
			mySystem.common.Config.URL_VERSIONUP = Url(s) + "/versionup?app=1";
			mySystem.common.Config.URL_MAINTENANCE = Url(s) + "/maintenance?app=1";
		}

		// The park title's Start: the keyboard on the park's name, the name typed is decided; then the
		// welcome talk's two pages.
		public const string NewGame = "wait 10\nkey Return\ntype 森の公園\nwait 5\nkey Return\nkey Return\n";
		// The park title's new game tapped (the name typed) → map: the steward's two pages, then the three
		// ranking windows. The cursor starts on the info office (column 4 of the last row).
		public static readonly string ToMap = "wait 100\ntap 320 463\nwait 10\ntype ｽｺﾔｶ自然公園\nwait 290\n" + K("Return", 20, 2) + "wait 250\n" + K("Return", 20, 3);
		// The park's right soft key (the map's menu, or back).
		public const string Soft2 = "tap 577 36\nwait 30\n";

		// A key pressed `times` times, each followed by `wait` frames.
		public static string K(string key, int wait = 5, int times = 1)
		{
			return string.Concat(Enumerable.Repeat("key " + key + "\nwait " + wait + "\n", times));
		}

		// The screen dumps of a run, in order.
		public static string[] Dumps(string output)
		{
			return output.Split("== frame").Skip(1).ToArray();
		}

		// The cat-jump save in dir, read by the game's own code in this process.
		public static AppData2 Load(string dir)
		{
			new Host.Runner(dir);
			AppData2 apdat = AppData2.getInstance();
			apdat.init();
			apdat.loadGame();
			return apdat;
		}

		// The last screen dump of a run.
		public static string LastDump(string output)
		{
			return output.Substring(output.LastIndexOf("== frame", StringComparison.Ordinal));
		}
	}
}
