using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using mySystem.io;
using Xunit;

namespace Game.Tests
{
	// mySystem.io.Http against the game-server stand-in, with the requests SpForm makes.
	public class ServerTests
	{
		static GameServer.Server Start()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			GameServer.Server s = new GameServer.Server(port);
			s.Start();
			return s;
		}

		static string Get(GameServer.Server s, string path)
		{
			return Encoding.UTF8.GetString(Http.connect("http://127.0.0.1:" + s.Port + path, null, false));
		}

		[Fact]
		public void VersionUpAnswersTheServersVersionOnTheSecondLine()
		{
			GameServer.Server s = Start();
			try
			{
				s.Version = 103;
				string[] lines = mySystem.util.StringUtil.split(Get(s, "/versionup?app=1&ver=102"), "\n");
				Assert.Equal("OK", lines[0]);
				Assert.Equal(103, int.Parse(lines[1]));
			}
			finally
			{
				s.Stop();
			}
		}

		[Fact]
		public void MaintenanceAnswersNgWithCodeAndMessage()
		{
			GameServer.Server s = Start();
			try
			{
				Assert.Equal("OK", Get(s, "/maintenance?app=1&ver=102"));
				s.Maintenance = true;
				s.MaintenanceMessage = "closed";
				Assert.Equal("NG\n-1\nclosed", Get(s, "/maintenance?app=1&ver=102"));
			}
			finally
			{
				s.Stop();
			}
		}

		[Fact]
		public void UploadedChunksDownloadBySizePosAndLenThenDelete()
		{
			GameServer.Server s = Start();
			try
			{
				string sp = "http://127.0.0.1:" + s.Port + "/sp?app=1&ver=102";
				string date = "&date=(2026.01.02_03.04.05)";
				Http.connect(sp + "&file=info&index=0" + date, Encoding.UTF8.GetBytes("dev=test\nver102,save1"), true);
				Http.connect(sp + "&file=save&index=0" + date, new byte[] { 1, 2, 3, 4 }, true);
				Http.connect(sp + "&file=save&index=1" + date, new byte[] { 5, 6 }, true);
				string load = "/sp?app=1&ver=102&load=2026.01.02_03.04.05.bin";
				Assert.Equal("6", Get(s, load + "&size=1"));
				Assert.Equal(new byte[] { 3, 4, 5 }, Http.connect("http://127.0.0.1:" + s.Port + load + "&pos=2&len=3", null, false));
				Assert.Equal("6", Get(s, "/sp?app=1&ver=102&load=save.bin&size=1"));
				Http.connect(sp + "&delete=2026.01.02_03.04.05.bin", null, true);
				Assert.StartsWith("NG\n-200\n", Get(s, load + "&size=1"));
			}
			finally
			{
				s.Stop();
			}
		}
	}
}
