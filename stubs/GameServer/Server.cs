// Stand-in for the game's server, not rebuilt: answers what form.SpForm sends (version,
// maintenance, save upload in chunks and download) and what NetRank sends (scores), keeping
// uploads and scores in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Paths (the app's Config URLs): /versionup answers "OK\n&lt;Version&gt;\n"; /maintenance
	/// "OK", or "NG\n-1\n&lt;message&gt;" while Maintenance is set; /sp takes save uploads
	/// (POST file=info|save, index, date) and serves them back (load=&lt;code&gt;.bin with size=1,
	/// or pos and len; delete=&lt;code&gt;.bin). An upload's code is its date without the
	/// brackets, and the latest upload is also "save". Missing data answers "NG\n-200\n...".
	/// /rank keeps each name's best score (name and score sent) and answers "OK\n&lt;rank of the
	/// name sent, 0 for none&gt;\n" then the top RankRows as "&lt;name&gt;\t&lt;score&gt;" lines.
	/// </summary>
	public class Server
	{
		public const int DefaultPort = 8642;

		public int Port { get; private set; }
		/// <summary>The version the server offers; above the app's version the app asks to update.</summary>
		public int Version = EnvInt("GAME_SERVER_VERSION", 102);
		public bool Maintenance = EnvInt("GAME_SERVER_MAINTENANCE", 0) != 0;
		public string MaintenanceMessage = "メンテナンス中です";
		/// <summary>Rows of the ranking list answered.</summary>
		public const int RankRows = 10;

		// Uploads by code: the chunks as sent, and the info text.
		private readonly Dictionary<string, SortedDictionary<int, byte[]>> chunks_ = new Dictionary<string, SortedDictionary<int, byte[]>>();
		private readonly Dictionary<string, string> info_ = new Dictionary<string, string>();
		// Downloadable saves by code: the chunks 0..n received so far, joined.
		private readonly Dictionary<string, byte[]> files_ = new Dictionary<string, byte[]>();
		// The ranking: each name's best score.
		private readonly Dictionary<string, long> scores_ = new Dictionary<string, long>();
		private readonly object lock_ = new object();
		private HttpListener listener_;
		private Thread thread_;

		public Server(int port)
		{
			Port = port;
		}

		/// <summary>GAME_SERVER_PORT, 8642 when unset.</summary>
		public static int PortSetting()
		{
			return EnvInt("GAME_SERVER_PORT", DefaultPort);
		}

		private static int EnvInt(string name, int def)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? def : int.Parse(v);
		}

		public void Start()
		{
			listener_ = new HttpListener();
			listener_.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			listener_.Start();
			thread_ = new Thread(Loop) { IsBackground = true };
			thread_.Start();
		}

		public void Stop()
		{
			listener_.Close();
		}

		private void Loop()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = listener_.GetContext();
				}
				catch (Exception)
				{
					return;		// closed
				}
				try
				{
					byte[] reply = Answer(ctx.Request);
					if (reply == null)
					{
						ctx.Response.StatusCode = 404;
						reply = new byte[0];
					}
					ctx.Response.ContentType = "application/octet-stream";
					ctx.Response.OutputStream.Write(reply, 0, reply.Length);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					ctx.Response.StatusCode = 400;
				}
				ctx.Response.Close();
			}
		}

		private static byte[] Text(string s)
		{
			return Encoding.UTF8.GetBytes(s);
		}

		private static byte[] NoData()
		{
			return Text("NG\n-200\nno such data\n");
		}

		private byte[] Answer(HttpListenerRequest req)
		{
			var q = req.QueryString;
			switch (req.Url.AbsolutePath)
			{
				case "/versionup":
					return Text("OK\n" + Version + "\n");
				case "/maintenance":
					return Maintenance ? Text("NG\n-1\n" + MaintenanceMessage) : Text("OK");
				case "/sp":
					break;
				case "/rank":
					lock (lock_)
					{
						return Text(Rank(q["name"], q["score"]));
					}
				default:
					return null;
			}
			byte[] body;
			using (MemoryStream ms = new MemoryStream())
			{
				req.InputStream.CopyTo(ms);
				body = ms.ToArray();
			}
			lock (lock_)
			{
				if (q["file"] != null)
				{
					Store(q["date"] ?? "", q["file"], int.Parse(q["index"] ?? "0"), body);
					return Text("OK");
				}
				if (q["delete"] != null)
				{
					files_.Remove(Code(q["delete"]));
					return Text("OK");
				}
				if (q["load"] != null)
				{
					byte[] data;
					if (!files_.TryGetValue(Code(q["load"]), out data))
					{
						return NoData();
					}
					if (q["size"] != null)
					{
						return Text(data.Length.ToString());
					}
					int pos = Math.Min(int.Parse(q["pos"] ?? "0"), data.Length);
					int len = Math.Min(int.Parse(q["len"] ?? data.Length.ToString()), data.Length - pos);
					byte[] slice = new byte[len];
					Array.Copy(data, pos, slice, 0, len);
					return slice;
				}
			}
			return null;
		}

		/// <summary>Stores score for name when both are sent (a name keeps its best), then lists the ranking.</summary>
		private string Rank(string name, string score)
		{
			if (name != null)
			{
				name = name.Replace("\t", " ").Replace("\n", " ");
			}
			if (name != null && score != null)
			{
				long value = long.Parse(score);
				long best;
				if (!scores_.TryGetValue(name, out best) || best < value)
				{
					scores_[name] = value;
				}
			}
			List<KeyValuePair<string, long>> list = new List<KeyValuePair<string, long>>(scores_);
			list.Sort((a, b) => b.Value != a.Value ? b.Value.CompareTo(a.Value) : string.CompareOrdinal(a.Key, b.Key));
			int mine = 0;
			StringBuilder rows = new StringBuilder();
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Key == name)
				{
					mine = i + 1;
				}
				if (i < RankRows)
				{
					rows.Append(list[i].Key).Append('\t').Append(list[i].Value).Append('\n');
				}
			}
			return "OK\n" + mine + "\n" + rows;
		}

		/// <summary>"2026.12.13_11.40.41.bin" gives "2026.12.13_11.40.41".</summary>
		private static string Code(string file)
		{
			return file.EndsWith(".bin") ? file.Substring(0, file.Length - 4) : file;
		}

		private void Store(string date, string file, int index, byte[] body)
		{
			string code = date.Trim('(', ')');
			if (file == "info")
			{
				info_[code] = Encoding.UTF8.GetString(body);
				Console.WriteLine("upload " + code + ": " + info_[code].Replace("\n", " | "));
				return;
			}
			SortedDictionary<int, byte[]> parts;
			if (!chunks_.TryGetValue(code, out parts))
			{
				parts = chunks_[code] = new SortedDictionary<int, byte[]>();
			}
			parts[index] = body;
			MemoryStream joined = new MemoryStream();
			for (int i = 0; parts.ContainsKey(i); i++)
			{
				joined.Write(parts[i], 0, parts[i].Length);
			}
			files_[code] = joined.ToArray();
			files_["save"] = files_[code];
		}
	}
}
