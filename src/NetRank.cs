using System;
using System.Collections.Generic;

using appli.resource;
using mySystem.common;
using mySystem.io;
using mySystem.ui;

/// <summary>
/// The net ranking. A RankSample sends the player's name and net high score to the server
/// (Config.URL_RANK) and shows the list it answers: "OK", the rank of the name sent (0 for none),
/// then "&lt;name&gt;\t&lt;score&gt;" rows. The connection runs on its own thread, like form.SpForm.
/// </summary>
public class NetRank
{
	/// <summary>The site opened by the "go to web site" menu.</summary>
	public static string siteURL = Config.URL_SITE;

	// The text of the last failed connection, split on "\n" into the dialog's lines.
	private static string httpErrorText_ = string.Empty;

	/// <summary>Forgets the last connection error.</summary>
	public static void init()
	{
		httpErrorText_ = string.Empty;
	}

	public static string getHttpErrorText()
	{
		return httpErrorText_;
	}

	public class RankSample
	{
		public const int ERR_STATE_NONE = 0;
		/// <summary>The high score is 0: it is not sent, the list is only fetched.</summary>
		public const int ERR_STATE_SCORE_ZERO = 1;
		/// <summary>The connection failed; getHttpErrorText() tells why.</summary>
		public const int ERR_STATE_HTTP = 2;

		public int errState = ERR_STATE_NONE;

		private const int STATE_CONNECT = 0;
		private const int STATE_LIST = 1;
		private int state_;

		private string name_;
		private long score_;
		// Set by the thread: whether it is done, whether it failed, and what it read.
		private volatile bool done_;
		private bool failed_;
		private int myRank_;
		private List<string[]> rows_ = new List<string[]>();
		private System.Threading.Thread th_;
		private int frame_;

		public void init()
		{
			AppData ap = AppData.getInstance();
			errState = ERR_STATE_NONE;
			state_ = STATE_CONNECT;
			// The best play score on this phone and the name that made it (updatePlayPoint).
			name_ = ap.systemSettingString_[AppData.SYSTEMSTR_HIGHSCORE_NAME];
			score_ = ap.getLocalHighscore();
			if (score_ <= 0)
			{
				errState = ERR_STATE_SCORE_ZERO;
			}
			done_ = false;
			th_ = new System.Threading.Thread(run);
			th_.Start();
		}

		private void run()
		{
			try
			{
				string url = Config.URL_RANK;
				if (0 < score_)
				{
					url += "&name=" + Uri.EscapeDataString(name_) + "&score=" + score_;
				}
				string[] lines = System.Text.Encoding.UTF8.GetString(Http.connect(url, null, false)).Split('\n');
				if (lines[0] != "OK")
				{
					// "NG\n<code>\n<message>" like the support server.
					throw new Exception(2 < lines.Length ? lines[2] : lines[0]);
				}
				myRank_ = int.Parse(lines[1]);
				for (int i = 2; i < lines.Length; i++)
				{
					if (lines[i].Length > 0)
					{
						rows_.Add(lines[i].Split('\t'));
					}
				}
				failed_ = false;
			}
			catch (Exception e)
			{
				failed_ = true;
				httpErrorText_ = "通信に失敗しました\n" + e.Message;
				if (Config.PRINT)
				{
					mySystem.util.Log.println(e);
				}
			}
			done_ = true;
		}

		/// <summary>Polls the connection; true once the player goes back (SOFT_2).</summary>
		public bool update()
		{
			MyCanvas gc = MyCanvas.getInstance();
			frame_++;
			if (state_ == STATE_CONNECT)
			{
				if (done_)
				{
					th_ = null;
					state_ = STATE_LIST;
					if (failed_)
					{
						errState = ERR_STATE_HTTP;
						return false;
					}
					if (0 < score_)
					{
						// The score the net now holds.
						AppData.getInstance().setNetHighscore(score_);
						AppData.getInstance().saveSettingData();
					}
				}
				return false;
			}
			return gc.checkKeyPulse(MyCanvas.KEY_SOFT_2) || gc.checkKeyPulse(MyCanvas.KEY_SELECT);
		}

		public void draw(Graphics g)
		{
			int w = 220;
			int h = 200;
			int[] pos = AppData.drawWindow(g, "ネットランキング", w, h);
			int x = pos[0];
			int y = pos[1] + 22;
			g.setColor(0, 0, 0);
			if (state_ == STATE_CONNECT)
			{
				g.drawString("通信中" + new string('.', frame_ / 8 % 4), x + w / 2, y + 70, Graphics.ANCHOR_CENTER);
				return;
			}
			if (0 < myRank_)
			{
				g.drawString(name_ + "  " + myRank_ + "位", x + w / 2, y, Graphics.ANCHOR_CENTER);
			}
			for (int i = 0; i < rows_.Count; i++)
			{
				int ry = y + 18 + i * 16;
				g.drawString((i + 1) + ".", x + 28, ry, Graphics.ANCHOR_RIGHT);
				g.drawString(rows_[i][0], x + 34, ry);
				g.drawString(1 < rows_[i].Length ? rows_[i][1] : "", x + w - 10, ry, Graphics.ANCHOR_RIGHT);
			}
		}
	}
}
