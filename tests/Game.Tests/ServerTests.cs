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
			return Play.Server();
		}

		static string Get(GameServer.Server s, string path)
		{
			return Encoding.UTF8.GetString(Http.connect("http://127.0.0.1:" + s.Port + path, null, false));
		}

		// SpForm's checks read the reply's lines, and count an exception as "no server".
		[Fact]
		public void HttpReadsTheVersionReplyAndThrowsWhenNoServerAnswers()
		{
			GameServer.Server s = Start();
			s.Version = 103;
			string[] lines = mySystem.util.StringUtil.split(Get(s, "/versionup?app=1&ver=102"), "\n");
			s.Stop();
			Assert.Equal(103, int.Parse(lines[1]));
			Assert.ThrowsAny<Exception>(() => Get(s, "/versionup?app=1&ver=102"));
		}
	}
}
