// Stand-in for the game's server, not rebuilt: starts Server and runs until Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Server server = new Server(Server.PortSetting());
			server.Start();
			Console.WriteLine("game server stand-in on http://127.0.0.1:" + server.Port + "/ (version " + server.Version + (server.Maintenance ? ", in maintenance" : "") + "); Ctrl+C stops it");
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			server.Stop();
		}
	}
}
