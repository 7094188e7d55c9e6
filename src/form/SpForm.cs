/*
 * Uploads saved game data to a server and downloads it back, moving the payload in pieces of at
 * most 50 KB on a background thread while the form shows a menu or a progress screen. There are
 * two entry paths. The first uses the form's own init and update with modal dialogs and local
 * record stores. The second starts from getInstance and the proc_ calls, runs run on the worker,
 * reports through update_sendSaveData with pushed SubForm2 dialogs, and also queries maintenance
 * and version URLs. The worker and the foreground share state_, task_, taskMax_, recv_, succeed_
 * and errorCode_. The worker sets th_ to null when it finishes, and the foreground waits for that
 * before it reads any result.
 */
namespace form
{
	using System;
	using System.Text;
	using System.Threading;
	using appli.resource;
	using mySystem.common;
	using mySystem.io;
	using mySystem.ui;
	using mySystem.util;
	using system;
	using UnityEngine;

	public class SpForm : MyFormBase
	{
		public SpForm()
			: base(appli.resource.AppData.FORMID_SP)
		{
		}

		/// <summary>
		/// State values index softLabels_ directly, so they must stay between 0 and 4 and match its
		/// row order.
		/// </summary>
		private static readonly int STATE_MAIN = 0;

		private static readonly int STATE_SEND = 1;

		private static readonly int STATE_RECV = 2;

		private static readonly int STATE_MAINTENANCE = 3;

		private static readonly int STATE_VERSIONUP = 4;

		/// <summary>
		/// One row per state, holding the left and right soft-key indexes into AppData.softLabels_.
		/// Only the main state shows a right key, SOFT_MODORU, and pressing it pops the form in
		/// update.
		/// </summary>
		private static readonly int[][] softLabels_ = new int[][] { new int[] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_MODORU }, new int[] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_NONE }, new int[] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_NONE }, new int[] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_NONE }, new int[] { appli.resource.AppData.SOFT_NONE, appli.resource.AppData.SOFT_NONE } };

		/// <summary>
		/// Frame counter advanced by update; it drives the animated dots on the transfer screens.
		/// </summary>
		private int frame_;

		private int page_;

		/// <summary>
		/// When this is non-null at init, row -3 is added, and selecting it hands this text to
		/// gc_.imeOnBlock.
		/// </summary>
		private string text_;

		/// <summary>
		/// Timestamp taken at init and appended to every upload URL, so all chunks of one session
		/// carry the same value.
		/// </summary>
		private string date_;

		/// <summary>
		/// Transfer outcome written by the worker thread; the foreground reads it only after seeing
		/// th_ become null.
		/// </summary>
		private bool succeed_;

		/// <summary>
		/// Reset to -2 at the start of each transfer, and replaced by the second line of a server
		/// reply that begins with N and G.
		/// </summary>
		private int errorCode_;

		private string errorText_;

		/// <summary>
		/// Empty means the default save.bin is requested; a non-empty id loads id.bin and
		/// afterwards asks the server to delete that file.
		/// </summary>
		private string recvDataId_ = string.Empty;

		/// <summary>
		/// Device model set by init2 and sent as dev= in the metadata built by makeSendDataTask2.
		/// </summary>
		public string platform_;

		/// <summary>
		/// Also read by the worker thread to pick which transfer to run, so it must be set before
		/// the thread starts.
		/// </summary>
		private int state_;

		/// <summary>
		/// Menu rows, each a string array with the command id first and the label second. Rows
		/// longer than two elements are selectable, and their third element is a byte size, or -1
		/// when there is no size.
		/// </summary>
		private System.Collections.Generic.List<object> commands_;

		private int select_;

		/// <summary>
		/// Row index captured when a transfer starts; makeSendDataTask reads commands_ at this
		/// index.
		/// </summary>
		private int send_;

		/// <summary>
		/// Worker thread, non-null while a transfer runs.
		/// </summary>
		private System.Threading.Thread th_;

		/// <summary>
		/// Pending chunk queue, consumed from the front by the worker. It is kept across a retry so
		/// the retry resumes with the chunks still left; null tells the worker to rebuild it.
		/// </summary>
		private System.Collections.Generic.List<object> task_;

		/// <summary>
		/// Downloaded bytes, or the whole reply of a maintenance or version request.
		/// </summary>
		private byte[] recv_;

		/// <summary>
		/// Chunk count when the queue was built; the progress percent is measured against it.
		/// </summary>
		private int taskMax_;

		private static form.SpForm instance_;

		/// <summary>
		/// Save bytes captured by proc_sendSaveData for makeSendDataTask2 to frame and upload.
		/// </summary>
		private byte[] saveData_;

		/// <summary>通信マネージャー</summary>
		public mySystem.io.WWWManager wwwManager_;

		public string toString()
		{
			return "SpForm:" + this.state_;
		}

		/// <summary>
		/// Builds the menu: row 0 is a save slot and row -1 sends the system data. Row -2 sends
		/// both ScratchPad areas and is added only for the ScratchPad application type. Row -3
		/// appears only when text_ is set, and row -4 downloads.
		/// </summary>
		public override bool init()
		{
			base.init();
			this.changeState(STATE_MAIN);
			this.commands_ = new System.Collections.Generic.List<object>();
			this.addCommand(0, string.Empty);
			this.addCommand(-1, "全てのﾃﾞｰﾀを送信");
			if (Config.APPLI_TYPE == Config.APPLITYPE_DOCOMO)
			{
				this.addCommand(-2, "まるごと送信");
			}
			if (this.text_ != null)
			{
				this.addCommand(-3, "エラー内容を表示する");
			}
			this.addCommand(-4, system.BririlinText.LT("お問合せコードを入力"));
			this.date_ = System.DateTime.Now.ToString("yyyy.MM.dd_hh.mm.ss");
			return true;
		}

		/// <summary>
		/// Appends one menu row. A non-negative id encodes a slot: a tens digit of 1 picks the
		/// auto-save records, otherwise the save records, and the ones digit is the offset, so id
		/// 12 reads record RSSYS_AUTO1 + 2. Slot rows carry size, player name, days and money.
		/// </summary>
		protected void addCommand(int id, string str)
		{
			if (id >= 0)
			{
				bool auto = (id / 10) == 1;
				int n = id % 10;
				string playName = this.apdat_.systemSettingString_[AppData.SYSTEMSTR_PLAY_NAME];
				string money = this.apdat_.player.haveMoney.ToString();
				int days = this.apdat_.player.stateList[appli.obj.Player.STATE_DAY];
				int size = 0;
				// A day value of -1 adds a two-element row, which update treats as not selectable
				// and _draw draws in gray.
				if (days == -1)
				{
					this.commands_.Add(new string[] { id.ToString(), str });
					return;
				}
				RecordStore rs = null;
				// A failure in the record store leaves size at 0, so the row still appears.
				try
				{
					rs = RecordStore.openRecordStore(AppData.RS_SYSTEM);
					size = rs.getRecordSize(((auto) ? AppData.RSSYS_AUTO1 : AppData.RSSYS_SAVE1) + n);
				} catch (System.Exception)
				{
				}
				finally
				{
					if (rs != null)
					{
						try
						{
							rs.closeRecordStore();
						} catch (System.Exception)
						{
						}
					}
				}
				this.commands_.Add(new string[] { id.ToString(), str, size.ToString(), playName, days.ToString(), money });
			}
			else if (id == -1)
			{
				int size = 0;
				RecordStore rs = null;
				// On the ScratchPad application type the size is that of area 0; otherwise it is
				// the sum of the sizes of all system records.
				if (Config.APPLI_TYPE == Config.APPLITYPE_DOCOMO)
				{
					try
					{
						size = ScratchPad.getSPSize(0);
					} catch (System.Exception)
					{
					}
					this.commands_.Add(new string[] { id.ToString(), str, size.ToString() });
				}
				else
				{
					try
					{
						rs = RecordStore.openRecordStore(AppData.RS_SYSTEM);
						int end = rs.getNumRecords();
						for (int r = 0; r < end; r++)
						{
							size += rs.getRecordSize(r);
						}
					} catch (System.Exception)
					{
					}
					finally
					{
						if (rs != null)
						{
							try
							{
								rs.closeRecordStore();
							} catch (System.Exception)
							{
							}
						}
					}
					this.commands_.Add(new string[] { id.ToString(), str, size.ToString() });
				}
			}
			else if (id == -2)
			{
				int size = 0;
				try
				{
					// Sum of ScratchPad areas 0 and 1; an exception leaves the size at 0.
					size = ScratchPad.getSPSize(0) + ScratchPad.getSPSize(1);
				} catch (System.Exception)
				{
				}
				this.commands_.Add(new string[] { id.ToString(), str, size.ToString() });
			}
			else
			{
				// Other negative ids store -1 as the size, so _draw shows no kilobyte figure for
				// them.
				this.commands_.Add(new string[] { id.ToString(), str, (-1).ToString() });
			}
		}

		/// <summary>
		/// Per-frame logic. It first applies any yes/no answer held in cw. Then, in the main state
		/// it handles menu keys; in the send and receive states it polls the worker and acts on the
		/// result once th_ is null.
		/// </summary>
		public override bool update()
		{
			base.update();
			this.formMan_.drawAllForms();
			// cw carries a dialog answer, where result 0 means yes. It is cleared at the end of
			// this block so each answer is applied once.
			if (this.cw != null)
			{
				// A yes in the main state starts a new transfer. The queue is reset so the worker
				// rebuilds it; row -4 downloads and every other row uploads.
				if (this.state_ == STATE_MAIN && this.cw.result_ == 0)
				{
					string[] data = (string[])this.commands_[this.select_];
					int id = int.Parse(data[0]);
					this.send_ = this.select_;
					this.task_ = null;
					this.taskMax_ = 0;
					if (id == -4)
					{
						this.changeState(STATE_RECV);
					}
					else
					{
						this.changeState(STATE_SEND);
					}
					this.th_ = new System.Threading.Thread(this.run_daishizen);
					this.th_.Start();
				}
				else if (this.state_ == STATE_SEND || this.state_ == STATE_RECV)
				{
					// A yes after an error retries with whatever task_ still holds; a no discards
					// the queue and returns to the menu.
					if (this.cw.result_ == 0)
					{
						this.th_ = new System.Threading.Thread(this.run_daishizen);
						this.th_.Start();
					}
					else
					{
						if (this.task_ != null)
						{
							this.task_.Clear();
						}
						this.task_ = null;
						this.changeState(STATE_MAIN);
					}
				}
				this.cw = null;
			}
			// The modulo wraps the counter to 0 on reaching int.MaxValue, so it never overflows
			// into negative values.
			this.frame_ = (this.frame_ + 1) % int.MaxValue;
			if (this.state_ == STATE_MAIN)
			{
				if (this.gc_.checkKeyRepeat(mySystem.ui.MyCanvas.KEY_UP))
				{
					// Adding Count before the modulo keeps the index non-negative; from row 0 it
					// wraps to the last row.
					this.select_ = (this.select_ - 1 + this.commands_.Count) % this.commands_.Count;
				}
				else if (this.gc_.checkKeyRepeat(mySystem.ui.MyCanvas.KEY_DOWN))
				{
					this.select_ = (this.select_ + 1) % this.commands_.Count;
				}
				else if (this.gc_.checkKeyPulse(mySystem.ui.MyCanvas.KEY_SELECT))
				{
					string[] data = (string[])this.commands_[this.select_];
					// Two-element rows ignore the select key.
					if (data.Length > 2)
					{
						int id = int.Parse(data[0]);
						if (id == -3)
						{
							this.gc_.imeOnBlock(this.text_, 0, 1);
						}
						else if (id == -4)
						{
							// Row -4 asks only in debug builds. A yes sets dl_file to empty, so
							// recvDataId_ becomes empty and the default save.bin is fetched. In
							// other builds nothing starts. The soft labels are blanked during the
							// dialog and restored in finally even if it throws.
							string dl_file = null;
							this.setSoftLabel(string.Empty, string.Empty);
							this.gc_.updateSoftLabel();
							try
							{
								if (Config.DEBUG)
								{
									Dialog dlg = new Dialog(Dialog.DIALOG_YESNO, "※デバッグ※");
									dlg.setText("'save.bin'をダウンロードしますか？");
									int ret = dlg.show();
									if (ret == Dialog.BUTTON_YES)
									{
										dl_file = string.Empty;
									}
								}
							}
							finally
							{
								this.setSoftLabel(AppData.softLabels_[softLabels_[this.state_][0]], AppData.softLabels_[softLabels_[this.state_][1]]);
							}
							if (dl_file != null)
							{
								this.send_ = this.select_;
								this.task_ = null;
								this.taskMax_ = 0;
								this.recvDataId_ = dl_file;
								this.changeState(STATE_RECV);
								this.th_ = new Thread(this.run_daishizen);
								this.th_.Start();
							}
							return true;
						}
						else if (id == -1)
						{
							this.showDialog("全てのデータを送信します", "はい\tいいえ");
						}
						else if (id == -2)
						{
							this.showDialog("まるごと送信します", "はい\tいいえ");
						}
						else
						{
							// Slot rows show a one-based slot number: id 12 shows 3.
							int num = (id % 10) + 1;
							this.showDialog(system.BririlinText.LT("お問合せデータを送信します\n個人情報は送信されません", num.ToString()), "はい\tいいえ");
						}
						return true;
					}
				}
				else if (this.apdat_.isPushSoftLabel(appli.resource.AppData.SOFT_MODORU))
				{
					return this.pop();
				}
			}
			else
			{
				if (this.state_ == STATE_SEND)
				{
					// While the worker runs, th_ is non-null and the frame does nothing more.
					if (this.th_ != null)
					{
						return true;
					}
					if (this.succeed_)
					{
						try
						{
							// On success the system data is saved with errors ignored, and the
							// form pops after the completion dialog.
							this.apdat_.saveSystem();
						} catch (System.Exception)
						{
						}
						Dialog dialog = new Dialog(Dialog.DIALOG_INFO, "完了");
						dialog.setText("送信を完了しました。\nご協力ありがとうございます。\nサポートへのご連絡も\nお願い致します。");
						dialog.show();
						return this.pop();
					}
					else
					{
						// On the modal path, showDialog stores the retry answer in cw, and the top
						// of update acts on it.
						this.showDialog("エラーが発生しました\nリトライしますか？", "はい\tいいえ");
					}
					return true;
				}
				else if (this.state_ == STATE_RECV)
				{
					if (this.th_ != null)
					{
						return true;
					}
					if (this.succeed_)
					{
						bool isExit = false;
						try
						{
							// A framed payload starts with four fixed marker bytes, then a version
							// byte, the application type and a record id byte, so at least seven
							// bytes are required before the header is read.
							if (7 <= this.recv_.Length && this.recv_[0] == 0x73 && this.recv_[1] == 0x61 && this.recv_[2] == 0x76 && this.recv_[3] == 0x65)
							{
								ByteArrayInputStream bais = new ByteArrayInputStream(this.recv_);
								bais.skip(4);
								int dataVersion = (sbyte)StreamUtil.readByte(bais);
								int appType = (sbyte)StreamUtil.readByte(bais);
								// Header bytes are read back as signed values: a stored 0xFF gives
								// -1 and 0xFE gives -2, matching the (byte)id casts made when
								// framing.
								int recordId = (sbyte)StreamUtil.readByte(bais);
								byte[] write;
								// A non-negative record id means a single save block, written to
								// RSSYS_SAVE1 whichever slot it came from.
								if (recordId >= 0)
								{
									write = StreamUtil.read(bais, true);
									RecordStore.writeRecord(AppData.RS_SYSTEM, AppData.RSSYS_SAVE1, write);
								}
								// Id -1 is the whole system store, and it is rejected when its
								// application type differs from this build's.
								if (recordId == -1)
								{
									if (appType != Config.APPLI_TYPE)
									{
										Dialog dialog = new Dialog(Dialog.DIALOG_ERROR, "エラー");
										dialog.setText("データに互換性がありません");
										dialog.show();
										this.changeState(STATE_MAIN);
										return true;
									}
									if (Config.APPLI_TYPE == Config.APPLITYPE_DOCOMO)
									{
										write = StreamUtil.read(bais, true);
										ScratchPad.writeByteArray(0, 0, write);
									}
									else
									{
										// On the non-ScratchPad type the user chooses whether the
										// system save record is also replaced. Cancel aborts
										// before anything is written.
										Dialog dlg = new Dialog(Dialog.DIALOG_YESNOCANCEL, "ﾒｯｾｰｼﾞ");
										dlg.setText("システムデータも上書きしますか？");
										int ret = dlg.show();
										if (ret == Dialog.BUTTON_CANCEL)
										{
											this.changeState(STATE_MAIN);
											return true;
										}
										bool overwriteSys = ret == Dialog.BUTTON_YES;
										RecordStore rs = null;
										try
										{
											rs = RecordStore.openRecordStore(AppData.RS_SYSTEM);
											int len = rs.getNumRecords();
											byte[] sys = null;
											// Blocks are read in record order. The block for
											// RSSYS_SYSSAVE is held back and written only after
											// saveSystem, and only when the user chose yes, which
											// also makes the app exit.
											for (int i = 0; i < len; i++)
											{
												if (i == AppData.RSSYS_SYSSAVE)
												{
													sys = StreamUtil.read(bais, true);
												}
												else
												{
													write = StreamUtil.read(bais, true);
													rs.writeRecord(i, write);
												}
											}
											try
											{
												this.apdat_.saveSystem();
											} catch (System.Exception)
											{
											}
											if (overwriteSys)
											{
												rs.writeRecord(AppData.RSSYS_SYSSAVE, sys);
												isExit = true;
											}
										}
										finally
										{
											if (rs != null)
											{
												rs.closeRecordStore();
												rs = null;
											}
										}
									}
								}
								// Id -2 restores ScratchPad areas 0 and 1 in that order and always
								// ends the app.
								if (recordId == -2)
								{
									write = StreamUtil.read(bais, true);
									ScratchPad.writeByteArray(0, 0, write);
									write = StreamUtil.read(bais, true);
									ScratchPad.writeByteArray(1, 0, write);
									isExit = true;
								}
								bais.close();
							}
							else
							{
								// Data without the marker bytes is treated as raw: empty means the
								// file was missing, and anything else is written unchanged to
								// RSSYS_SAVE1.
								if (this.recv_.Length == 0)
								{
									Dialog dlg = new Dialog(Dialog.DIALOG_INFO, "失敗");
									dlg.setText("ファイルが見つかりません。");
									dlg.show();
									this.changeState(STATE_MAIN);
									return true;
								}
								RecordStore.writeRecord(AppData.RS_SYSTEM, AppData.RSSYS_SAVE1, this.recv_);
							}
						} catch (System.Exception)
						{
							Dialog dlgErr = new Dialog(Dialog.DIALOG_ERROR, "エラー");
							dlgErr.setText("エラーが発生しました");
							dlgErr.show();
							this.changeState(STATE_MAIN);
							return true;
						}
						Dialog dlg2 = new Dialog(Dialog.DIALOG_INFO, "完了");
						dlg2.setText("受信完了しました。" + ((!isExit) ? string.Empty : "\nｱﾌﾟﾘを終了します"));
						dlg2.show();
						// When isExit is set, all forms are removed instead of popping only this
						// one.
						if (isExit)
						{
							return this.formMan_.removeAllForms();
						}
						return this.pop();
					}
					else
					{
						// Server error code -200 gets its own no-data message with no retry
						// offered; any other failure offers a retry.
						if (this.errorCode_ == -200)
						{
							Dialog dlg3 = new Dialog(Dialog.DIALOG_INFO, "失敗");
							dlg3.setText("該当するデータが存在しません。");
							dlg3.show();
							this.changeState(STATE_MAIN);
							return true;
						}
						this.showDialog("エラーが発生しました\nリトライしますか？", "はい\tいいえ");
					}
					return true;
				}
			}
			return true;
		}

		/// <summary>
		/// The finally block resets the origin to 0,0 whether or not _draw throws.
		/// </summary>
		public override void draw(mySystem.ui.Graphics g)
		{
			base.draw(g);
			try
			{
				this._draw(g);
			}
			finally
			{
				g.setOrigin(0, 0);
			}
		}

		/// <summary>
		/// Draws only while this form is on top. The window height is 48 plus 19 per row, and 16
		/// more for each slot row; rows 0, -1 and -4 give 48 + 35 + 19 + 19 = 121.
		/// </summary>
		private void _draw(mySystem.ui.Graphics g)
		{
			if (!this.apdat_.isTopForm(this))
			{
				return;
			}
			int height = 48;
			for (int i = 0; i < this.commands_.Count; i++)
			{
				string[] data = (string[])this.commands_[i];
				int id = int.Parse(data[0]);
				if (id >= 0)
				{
					height += 19 + 16;
				}
				else
				{
					height += 19;
				}
			}
			int[] windowRect = null;
			try
			{
				windowRect = this.drawWindow(g, 220, height, "お問合せﾃﾞｰﾀの送信", 6, 6, 21, 80, MyFormBase.WNDFLAG_BOX);
			}
			catch (System.Exception)
			{
				windowRect = new int[MyFormBase.WNDRET_BOX_END];
				windowRect[MyFormBase.WNDRET_TOP] = 120 - height / 2 + 15;
				windowRect[MyFormBase.WNDRET_LEFT] = 10;
				windowRect[MyFormBase.WNDRET_RIGHT] = windowRect[MyFormBase.WNDRET_LEFT] + 220;
				windowRect[MyFormBase.WNDRET_BOTTOM] = windowRect[MyFormBase.WNDRET_TOP] + height - 15;
				windowRect[MyFormBase.WNDRET_BOX_LEFT] = windowRect[MyFormBase.WNDRET_LEFT] + 6;
				windowRect[MyFormBase.WNDRET_BOX_RIGHT] = windowRect[MyFormBase.WNDRET_RIGHT] - 6;
				windowRect[MyFormBase.WNDRET_BOX_TOP] = windowRect[MyFormBase.WNDRET_TOP] + 6;
				windowRect[MyFormBase.WNDRET_BOX_BOTTOM] = windowRect[MyFormBase.WNDRET_BOTTOM] - 21;
			}
			int x = windowRect[MyFormBase.WNDRET_BOX_LEFT] + 10;
			int y = 0;
			y = windowRect[MyFormBase.WNDRET_BOX_TOP] + 6;
			if (this.state_ == STATE_MAIN)
			{
				for (int i = 0; i < this.commands_.Count; i++)
				{
					string[] data = (string[])this.commands_[i];
					bool valid = data.Length > 2;
					int id = int.Parse(data[0]);
					string str = data[1];
					int rowLeft = windowRect[MyFormBase.WNDRET_BOX_LEFT] + 10;
					int rowWidth = windowRect[MyFormBase.WNDRET_BOX_RIGHT] - windowRect[MyFormBase.WNDRET_BOX_LEFT] - 20;
					int secondLineH = 0;
					if (id >= 0)
					{
						secondLineH = 16;
					}
					// The highlight is 16 pixels tall, or 32 for a slot row with its second line.
					if (this.select_ == i)
					{
						g.setColor(200, 200, 255);
						g.fillRect(rowLeft - 6, y - 2, rowWidth + 12, secondLineH + 16);
					}
					// The touch id joins the 131072 type with the row index in the low bits.
					// getTouchValue and setTouchValue mask the low 16 bits off to recognise it,
					// and the bottom margin stretches the hit area over a slot row's second line.
					appli.surface.GameView.addTouch(g, 3, rowLeft - 6, y - 2, rowWidth + 12, 16, 131072 | i, mySystem.surface.TouchOption.create().margin(0, 0, 10, secondLineH + 10));
					if (valid)
					{
						g.setColor(30, 30, 30);
					}
					else
					{
						g.setColor(128, 128, 128);
					}
					if (id >= 0)
					{
						// An invalid slot row draws its label 10 pixels lower.
						g.drawString(str, x + 20, y + ((!valid) ? 10 : 0));
					}
					else
					{
						g.drawString(str, x, y);
					}
					if (valid && int.Parse(data[2]) != -1)
					{
						// The size is rounded up to whole kilobytes: 1500 bytes gives (1500 +
						// 1023) / 1024 = 2k, and 0 bytes gives 0k.
						g.drawString((int.Parse(data[2]) + 1024 - 1) / 1024 + "k", windowRect[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, mySystem.ui.Graphics.ANCHOR_RIGHT);
					}
					if (id >= 0)
					{
						// The name is centred between 80 pixels right of the row start and 34
						// pixels left of the box edge.
						int nameLeft = rowLeft + 20 + 60;
						int nameRight = windowRect[MyFormBase.WNDRET_BOX_RIGHT] - 10 - 24;
						g.drawString(((!valid) ? string.Empty : data[3]), nameLeft + (nameRight - nameLeft) / 2, y, mySystem.ui.Graphics.ANCHOR_CENTER);
					}
					if (id >= 0)
					{
						y += 16;
						if (valid)
						{
							// Days pack three fields: 10203 gives years 1, months 2 and weeks 3,
							// each shown plus one, so 2, 3 and 4.
							int days = int.Parse(data[4]);
							int years = days / 10000;
							int months = days % 10000 / 100;
							int weeks = days % 100;
							g.setColor(mySystem.ui.Graphics.getColorOfRGB(30, 30, 30));
							g.drawString(LF("10,,+2"), MyFormBase.LT("<0>年<1>月<2>週", StringUtil.formatString((years + 1).ToString(), 2, ' ') + "\t" + StringUtil.formatString((months + 1).ToString(), 2, ' ', false) + "\t" + (weeks + 1).ToString()), x + 24 + 66 - 72, y);
							g.drawString(MyFormBase.YEN(long.Parse(data[5])), windowRect[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, mySystem.ui.Graphics.ANCHOR_RIGHT);
						}
					}
					// A separator line is drawn under every row except the last.
					if (i < this.commands_.Count - 1)
					{
						g.setColor(mySystem.ui.Graphics.getColorOfRGB(206, 187, 153));
						g.drawLine(windowRect[MyFormBase.WNDRET_BOX_LEFT] + 2, y + 15, windowRect[MyFormBase.WNDRET_BOX_RIGHT] - 3, y + 15);
						y += 3;
					}
					y += 16;
				}
				y = MyFormBase.getBoxFooterY(windowRect[MyFormBase.WNDRET_BOX_BOTTOM]);
				g.setColor(60, 100, 200);
				g.drawString("送る内容を選んでください", 120, y, mySystem.ui.Graphics.ANCHOR_CENTER);
			}
			else if (this.state_ == STATE_SEND)
			{
				// Centres a two-line block, 28 pixels tall, vertically in the box.
				y = windowRect[MyFormBase.WNDRET_BOX_TOP] + (windowRect[MyFormBase.WNDRET_BOX_BOTTOM] - windowRect[MyFormBase.WNDRET_BOX_TOP] - 28) / 2;
				mySystem.ui.Font f = g.getFont();
				g.setColor(30, 30, 30);
				string str = system.BririlinText.LT("データの送信中");
				string dot = string.Empty;
				// Dots grow with the frame count: frame_ % 16 from 0 to 4 gives no dots, 5 to 8
				// gives one, 9 to 12 gives two, and 13 to 15 gives three.
				for (int i = 4; i < this.frame_ % 16; i += 4)
				{
					dot += ".";
				}
				int percent = 0;
				if (this.taskMax_ != 0)
				{
					// Progress comes from how much the queue has shrunk: 5 chunks with 2 left
					// gives (5 - 2) * 100 / 5 = 60, and a null queue counts as all done.
					percent = (this.taskMax_ - ((this.task_ == null) ? 0 : this.task_.Count)) * 100 / this.taskMax_;
				}
				g.drawString(str + dot, 105f - (float)f.stringWidthF(str) / 2f, (float)y);
				g.drawString(percent + "%", 105f + (float)f.stringWidthF(str) / 2f + 19, (float)y);
				str = "電源キーを押さないでください。";
				g.drawString(str, 120, y + 16, mySystem.ui.Graphics.ANCHOR_CENTER);
			}
			else if (this.state_ == STATE_RECV)
			{
				// Same layout as the send screen, with the receive caption.
				y = windowRect[MyFormBase.WNDRET_BOX_TOP] + (windowRect[MyFormBase.WNDRET_BOX_BOTTOM] - windowRect[MyFormBase.WNDRET_BOX_TOP] - 28) / 2;
				mySystem.ui.Font f = g.getFont();
				g.setColor(30, 30, 30);
				string str = "データの受信中";
				string dot = string.Empty;
				for (int i = 4; i < this.frame_ % 16; i += 4)
				{
					dot += ".";
				}
				int percent = 0;
				if (this.taskMax_ != 0)
				{
					percent = (this.taskMax_ - ((this.task_ == null) ? 0 : this.task_.Count)) * 100 / this.taskMax_;
				}
				g.drawString(str + dot, 105f - (float)f.stringWidthF(str) / 2f, (float)y);
				g.drawString(percent + "%", 105f + (float)f.stringWidthF(str) / 2f + 19, (float)y);
				str = "電源キーを押さないでください。";
				g.drawString(str, 120, y + 16, mySystem.ui.Graphics.ANCHOR_CENTER);
			}
		}

		public override bool resume()
		{
			base.resume();
			return true;
		}

		public override bool finish()
		{
			base.finish();
			return true;
		}

		private void changeState(int state)
		{
			// The soft keys are refreshed on every state change.
			this.state_ = state;
			this.setSoftLabel();
		}

		private void setSoftLabel()
		{
			int[] labels = softLabels_[this.state_];
			if (labels == null)
			{
				return;
			}
			int leftSoftIndex = labels[0];
			int rightSoftIndex = labels[1];
			this.setSoftLabel(AppData.softLabels_[leftSoftIndex], AppData.softLabels_[rightSoftIndex]);
		}

		/// <summary>
		/// When apdat_.resCom_ is set, the message goes to push. Otherwise a modal Dialog is shown,
		/// yes/no when buttons contain a tab, and a yes/no answer becomes a SubForm in cw with
		/// result 0 for yes and 1 for anything else.
		/// </summary>
		protected void showDialog(string text, string buttons)
		{
			if (this.apdat_.resCom_ != null)
			{
				this.push(text, buttons);
			}
			else
			{
				int type = Dialog.DIALOG_INFO;
				if (buttons.IndexOf('\t') != -1)
				{
					type = Dialog.DIALOG_YESNO;
				}
				Dialog dlg = new Dialog(type, "メッセージ");
				dlg.setText(text);
				int ret = dlg.show();
				if (type == Dialog.DIALOG_YESNO)
				{
					this.cw = new SubForm(SubForm.TYPE_DIALOG);
					if (ret == Dialog.BUTTON_YES)
					{
						this.cw.result_ = 0;
					}
					else
					{
						this.cw.result_ = 1;
					}
				}
			}
		}

		/// <summary>
		/// Worker for the update path. After a 100 ms pause it uploads the queued chunks or
		/// downloads in ranges, records succeed_, and last of all clears th_, which is the signal
		/// update waits for.
		/// </summary>
		public void run_daishizen()
		{
			try
			{
				System.Threading.Thread.Sleep(100);
			} catch (System.Threading.ThreadInterruptedException)
			{
			}
			// -2 marks a failure without a server code; only an error reply overwrites it.
			this.errorCode_ = -2;
			this.errorText_ = null;
			try
			{
				if (this.state_ == STATE_SEND)
				{
					string baseUrl = Config.URL_SP + "&ver=" + AppData.APPLI_VERSION;
					if (this.task_ == null)
					{
						this.makeSendDataTask();
					}
					// Each chunk is removed only after Http.connect returns, so a failure leaves
					// it at the head of the queue for the retry.
					while (this.task_.Count > 0)
					{
						object[] send = (object[])this.task_[0];
						Http.connect(baseUrl + "&file=" + send[1] + "&index=" + send[2] + "&date=(" + this.date_ + ")", (byte[])send[0], true);
						send[0] = null;
						this.task_.RemoveAt(0);
					}
				}
				else if (this.state_ == STATE_RECV)
				{
					string reqData = Config.URL_SP + "&ver=" + AppData.APPLI_VERSION;
					if (this.recvDataId_.Length == 0)
					{
						reqData += "&load=save.bin";
					}
					else
					{
						reqData += "&load=" + this.recvDataId_ + ".bin";
					}
					if (this.task_ == null)
					{
						int pos;
						// A size request comes first. The reply is either a decimal byte count or
						// text starting with N and G, whose second and third lines hold the error
						// code and message.
						byte[] size = Http.connect(reqData + "&size=1", null, false);
						if (1 < size.Length && size[0] == 'N' && size[1] == 'G')
						{
							string[] result = StringUtil.split(Encoding.UTF8.GetString(size), "\n");
							if (1 < result.Length)
							{
								this.errorCode_ = int.Parse(result[1]);
							}
							if (2 < result.Length)
							{
								this.errorText_ = result[2];
							}
							throw new System.IO.IOException();
						}
						int s = int.Parse(Encoding.UTF8.GetString(size));
						this.task_ = new System.Collections.Generic.List<object>();
						// 50k
						for (pos = 0; pos < s; pos += 50 * 1024)
						{
							int len = 50 * 1024;
							if (pos + len > s)
							{
								len = s - pos;
							}
							this.task_.Add(new int[] { pos, len });
						}
						this.taskMax_ = this.task_.Count;
						this.recv_ = new byte[s];
					}
					while (this.task_.Count > 0)
					{
						int[] recv = (int[])this.task_[0];
						byte[] size = Http.connect(reqData + "&pos=" + recv[0] + "&len=" + recv[1], null, false);
						if (1 < size.Length && size[0] == 'N' && size[1] == 'G')
						{
							string[] result = StringUtil.split(Encoding.UTF8.GetString(size), "\n");
							if (1 < result.Length)
							{
								this.errorCode_ = int.Parse(result[1]);
							}
							if (2 < result.Length)
							{
								this.errorText_ = result[2];
							}
							throw new System.IO.IOException();
						}
						// Each reply is copied to its own offset, so recv_ fills in place range by
						// range.
						Array.Copy(size, 0, this.recv_, recv[0], size.Length);
						this.task_.RemoveAt(0);
					}
					if (this.recvDataId_.Length > 0)
					{
						// Named downloads are deleted on the server only after every range has
						// arrived.
						Http.connect(Config.URL_SP + "&ver=" + AppData.APPLI_VERSION + "&delete=" + this.recvDataId_ + ".bin", null, true);
					}
				}
				this.succeed_ = true;
			} catch (System.Exception e)
			{
				this.succeed_ = false;
				if (Config.PRINT)
				{
					Log.println(e);
				}
			}
			this.th_ = null;
		}

		/// <summary>
		/// Builds the upload queue. It starts with an info chunk holding text metadata: device,
		/// version with a comma, kind, then player name. The framed payload follows in 50 KB pieces
		/// named save, indexed from 0.
		/// </summary>
		protected void makeSendDataTask()
		{
			string[] data = (string[])this.commands_[this.send_];
			int id = int.Parse(data[0]);
			string ver = AppData.APPLI_VERSION.ToString();
			try
			{
				if (ver.Length > 0)
				{
					ver += ",";
				}
			} catch (System.Exception)
			{
				ver += "e";
			}
			string meta = "dev=" + this.apdat_.platform_;
			meta += "\nver" + ver + "";
			if (id == -1)
			{
				meta += "system";
			}
			else if (id == -2)
			{
				meta += "all";
			}
			else if ((id / 10) == 1)
			{
				meta = meta + "auto" + ((id % 10) + 1);
			}
			else
			{
				meta = meta + "save" + ((id % 10) + 1);
			}
			meta = meta + ((this.apdat_.player != null) ? this.apdat_.player.playerName : string.Empty) + "\n";
			mySystem.io.ByteListOutputStream baos = new mySystem.io.ByteListOutputStream();
			// Header order is four marker bytes, the constant 48, the application type, then the
			// record id byte; the receive code reads it back in this same order.
			StreamUtil.writeByte(baos, 0x73);
			StreamUtil.writeByte(baos, 0x61);
			StreamUtil.writeByte(baos, 0x76);
			StreamUtil.writeByte(baos, 0x65);
			StreamUtil.writeByte(baos, 48);
			StreamUtil.writeByte(baos, (byte)Config.APPLI_TYPE);
			if (id >= 0)
			{
				bool auto = (id / 10) == 1;
				int n = id % 10;
				try
				{
					byte[] temp = RecordStore.readRecord(AppData.RS_SYSTEM, ((auto) ? AppData.RSSYS_AUTO1 : AppData.RSSYS_SAVE1) + n);
					StreamUtil.writeByte(baos, (byte)id);
					StreamUtil.write(baos, temp, true);
				} catch (System.Exception e)
				{
					meta = meta + "\nfailed-read[" + e + "]";
					id = -1;
				}
			}
			if (id == -1)
			{
				StreamUtil.writeByte(baos, (byte)id);
				// On the ScratchPad type, id -1 sends area 0; otherwise it sends every system
				// record in index order.
				if (Config.APPLI_TYPE == Config.APPLITYPE_DOCOMO)
				{
					byte[] temp = ScratchPad.readByteArray(0, 0, ScratchPad.getSPSize(0));
					StreamUtil.write(baos, temp, true);
				}
				else
				{
					RecordStore rs = null;
					try
					{
						rs = RecordStore.openRecordStore(AppData.RS_SYSTEM);
						int len = rs.getNumRecords();
						for (int i = 0; i < len; i++)
						{
							StreamUtil.write(baos, rs.readRecord(i), true);
						}
					}
					finally
					{
						if (rs != null)
						{
							rs.closeRecordStore();
						}
						rs = null;
					}
				}
			}
			if (id == -2)
			{
				StreamUtil.writeByte(baos, (byte)id);
				byte[] temp = null;
				temp = ScratchPad.readByteArray(0, 0, ScratchPad.getSPSize(0));
				StreamUtil.write(baos, temp, true);
				temp = null;
				temp = ScratchPad.readByteArray(1, 0, ScratchPad.getSPSize(1));
				StreamUtil.write(baos, temp, true);
			}
			this.task_ = new System.Collections.Generic.List<object>();
			this.task_.Add(new object[] { Encoding.UTF8.GetBytes(meta), "info", "0" });
			int pos;
			// 50k
			int index;
			// A 60000-byte stream becomes save chunk 0 of 51200 bytes and chunk 1 of 8800 bytes,
			// so taskMax_ is 3 once the info chunk is counted.
			for (pos = 0, index = 0; pos < baos.size(); pos += 50 * 1024)
			{
				int len = baos.size() - pos;
				if (len > 50 * 1024)
				{
					len = 50 * 1024;
				}
				this.task_.Add(new object[] { baos.toByteArray(pos, len), "save", index.ToString() });
				index++;
			}
			this.taskMax_ = this.task_.Count;
		}

		public override int getTouchValue(int type, int index)
		{
			// Only the high 16 bits choose the handler; 131072 is the row type registered in
			// _draw, and it is answered with select_.
			type &= unchecked((int)0xffff0000);
			if (type == 131072)
			{
				return this.select_;
			}
			return base.getTouchValue(type, index);
		}

		public override void setTouchValue(int type, int value)
		{
			type &= unchecked((int)0xffff0000);
			if (type == 131072)
			{
				// Touching a row moves the selection to that row.
				this.select_ = value;
				return;
			}
			base.setTouchValue(type, value);
		}

		public static form.SpForm getInstance()
		{
			// Creates one shared instance on first use and prepares it with init2 instead of init.
			if (instance_ == null)
			{
				instance_ = new form.SpForm();
				instance_.init2();
			}
			return instance_;
		}

		public bool init2()
		{
			// Builds a single row 0 from AppData2 and records the device model used as dev= in
			// uploads.
			this.changeState(STATE_MAIN);
			this.commands_ = new System.Collections.Generic.List<object>();
			this.addCommand2(0, string.Empty);
			this.date_ = System.DateTime.Now.ToString("yyyy.MM.dd_hh.mm.ss");
			this.platform_ = UnityEngine.SystemInfo.deviceModel;
			return true;
		}

		private void addCommand2(int id, string str)
		{
			// The row size is the byte length of AppData2's save data, and the row uses the same
			// six-field layout as slot rows in addCommand.
			byte[] saveData = AppData2.getInstance().getSaveData();
			string name = "user_name";
			string money = string.Empty + AppData2.getInstance().getMoney();
			string size = string.Empty + saveData.GetLength(0);
			this.commands_.Add(new string[] { id + string.Empty, str, size + string.Empty, name, this.date_, money });
		}

		/// <summary>プログレス表示を終了し、連打防止を終了する
		/// 結果を返します</summary>
		/// <returns>もしプログレス展開中ならfalseを返す
		/// プログレス展開が終了していたら true を返す</returns>
		public bool update_sendSaveData()
		{
			// False is also returned when a maintenance or version dialog is pushed; those
			// branches clear th_ and go back to main themselves.
			if (this.th_ != null)
			{
				return false;
			}
			// Send results are shown only as pushed SubForm2 dialogs; no local data is changed.
			if (this.state_ == STATE_SEND)
			{
				if (this.succeed_)
				{
					SubForm2 pushForm = SubForm2._Instantiate(3);
					pushForm.text_ = "送信を完了しました。\nご協力ありがとうございます";
					pushForm.createWindow();
					SubForm2.push(pushForm.gameObject, AppData2.getInstance().getTopForm().gameObject);
				}
				else
				{
					SubForm2 pushForm = SubForm2._Instantiate(3);
					pushForm.text_ = "エラーが発生しました";
					pushForm.createWindow();
					SubForm2.push(pushForm.gameObject, AppData2.getInstance().getTopForm().gameObject);
				}
			}
			else if (this.state_ == STATE_RECV)
			{
				if (this.succeed_)
				{
					bool restored = false;
					try
					{
						// Same frame check as update. A non-negative record id loads the bytes as
						// the game save, sets DATA_ID to -1 and LAST_POINT to 6, and saves again.
						if (7 <= this.recv_.Length && this.recv_[0] == 0x73 && this.recv_[1] == 0x61 && this.recv_[2] == 0x76 && this.recv_[3] == 0x65)
						{
							mySystem.io.ByteArrayInputStream bais = new mySystem.io.ByteArrayInputStream(this.recv_);
							bais.skip(4);
							int dataVersion = (sbyte)StreamUtil.readByte(bais);
							int appType = (sbyte)StreamUtil.readByte(bais);
							int recordId = (sbyte)StreamUtil.readByte(bais);
							Log.println("SpForm.cs proc_sendSaveData() ver = " + dataVersion + ", app = " + appType + ", id = " + recordId);
							if (recordId >= 0)
							{
								byte[] write = StreamUtil.read(bais, true);
								AppData2.getInstance().setSaveData(write);
								AppData2.getInstance().loadGame();
								AppData2 appData = AppData2.getInstance();
								appData.save_.ints[(int)AppData2.Save.DATA_ID] = -1;
								appData.save_.ints[(int)AppData2.Save.LAST_POINT] = 6;
								AppData2.getInstance().saveGame();
								AppData2.Log("SpForm.cs update_sendSaveData() ch1 write.GetLength(0) = " + write.GetLength(0));
								AppData2.Log("SpForm.cs update_sendSaveData() ch2 money = " + appData.getMoney());
								AppData2.Log("SpForm.cs update_sendSaveData() ch3 errorLine = " + appData.save_.ints[(int)AppData2.Save.DEBUG_3]);
							}
							// Framed data counts as restored even when the record id is negative
							// and nothing was loaded.
							bais.close();
							restored = true;
						}
						else
						{
							// Unframed data is never written here: an empty reply is reported as
							// missing, and anything else as incompatible.
							if (this.recv_.Length == 0)
							{
								this.pushDialog("ファイルが見つかりません。");
							}
							else
							{
								this.pushDialog("データに互換性がありません");
							}
						}
					}
					catch (System.Exception)
					{
						this.pushDialog("エラーが発生しました");
					}
					if (restored)
					{
						this.pushDialog("受信完了しました");
					}
				}
				else
				{
					if (this.errorCode_ == -200)
					{
						this.pushDialog("該当するデータが存在しません。");
					}
					else
					{
						this.pushDialog("エラーが発生しました");
					}
				}
			}
			else if (this.state_ == STATE_MAINTENANCE)
			{
				if (this.succeed_)
				{
					try
					{
						// With DEBUG_CMD on, every line of the reply is logged.
						if (mySystem.common.Config.DEBUG_CMD)
						{
							string text = System.Text.Encoding.UTF8.GetString(recv_);
							string[] lines = mySystem.util.StringUtil.split(text, "\n");
							string message = "SpForm.cs update_sendSaveData() ch_mentenance ---------\n";
							for (int i = 0; i < lines.Length; i++)
							{
								message = message + lines[i] + "\n";
							}
							AppData2.Log(message);
						}
						// A reply starting with 0x4F 0x4B continues normally, while one starting
						// with 0x4E 0x47 pushes dialog 99 and returns false. Exceptions in this
						// block are ignored.
						if (2 <= recv_.Length && recv_[0] == 0x4F && recv_[1] == 0x4B)
						{
						}
						else if (2 <= recv_.Length && recv_[0] == 0x4E && recv_[1] == 0x47)
						{
							th_ = null;
							changeState(STATE_MAIN);
							pushDialog("メンテナンス中です", 99);
							return false;
						}
					} catch (System.Exception) {
					}
				}
			}
			else if (this.state_ == STATE_VERSIONUP)
			{
				if (this.succeed_)
				{
					// 取得したデータから、バージョンナンバーを抜き出して、サーバーバージョンと比較する
					string text = System.Text.Encoding.UTF8.GetString(recv_);
					// The second line is parsed as the server's number. A reply with fewer than
					// two lines, or without a number there, throws out of this method, since this
					// branch has no catch.
					string[] lines = mySystem.util.StringUtil.split(text, "\n");
					if (mySystem.common.Config.DEBUG_CMD)
					{
						string message = "SpForm.cs update_sendSaveData() ch_versionup ---------\n";
						for (int i = 0; i < lines.Length; i++)
						{
							message = message + lines[i] + "\n";
						}
						AppData2.Log(message);
					}
					// サーバー側のバージョン番号が大きい場合（更新が必要な場合）
					if (102 < int.Parse(lines[1]))
					{
						// The early return skips the shared reset below, so th_ and the state are
						// reset here before dialog 98 is pushed.
						th_ = null;
						changeState(STATE_MAIN);
						pushDialog("ｱﾌﾟﾘのﾊﾞｰｼﾞｮﾝｱｯﾌﾟを\n行います", 98);
						return false;
					}
				}
				else
				{
					// A failed version request pushes dialog 99, the same id the maintenance
					// branch uses.
					th_ = null;
					changeState(STATE_MAIN);
					pushDialog("通信エラーが発生しました", 99);
					return false;
				}
			}
			// Normal exit clears th_ and returns to the main state, so the next proc_ call starts
			// cleanly.
			this.th_ = null;
			this.changeState(STATE_MAIN);
			return true;
		}

		/// <summary>データをセーブして送信を行う</summary>
		/// <param name="isSend">true == 送信, false == 受信</param>
		public void proc_sendSaveData(bool isSend)
		{
			// The save bytes are fetched on the calling thread before the worker starts, and
			// makeSendDataTask2 reads them from saveData_.
			this.saveData_ = AppData2.getInstance().getSaveData();
			AppData2.Log("SpForm.cs proc_sendSaveData() saveData_.GetLength(0) = " + this.saveData_.GetLength(0));
			this.wwwManager_ = mySystem.io.WWWManager.getInstance();
			string[] data = (string[])this.commands_[0];
			int id = int.Parse(data[0]);
			// send_ takes select_, which here indexes the single row built by init2.
			this.send_ = this.select_;
			this.task_ = null;
			this.taskMax_ = 0;
			if (!isSend)
			{
				this.changeState(STATE_RECV);
			}
			else
			{
				this.changeState(STATE_SEND);
			}
			// Starts run rather than run_daishizen; update_sendSaveData reads the results once th_
			// is null.
			this.th_ = new System.Threading.Thread(this.run);
			this.th_.Start();
		}

		/// <summary>メンテナンス確認処理</summary>
		public void proc_chMaintenance()
		{
			// Starts a single request to Config.URL_MAINTENANCE; update_sendSaveData inspects the
			// reply left in recv_.
			this.wwwManager_ = mySystem.io.WWWManager.getInstance();
			this.task_ = null;
			this.taskMax_ = 0;
			this.changeState(STATE_MAINTENANCE);
			this.th_ = new System.Threading.Thread(this.run);
			this.th_.Start();
		}

		/// <summary>バージョンアップ確認処理</summary>
		public void proc_chVersionup()
		{
			// Starts a single request to Config.URL_VERSIONUP; update_sendSaveData compares the
			// number on the reply's second line.
			this.wwwManager_ = mySystem.io.WWWManager.getInstance();
			this.task_ = null;
			this.taskMax_ = 0;
			this.changeState(STATE_VERSIONUP);
			this.th_ = new System.Threading.Thread(this.run);
			this.th_.Start();
		}

		/// <summary>
		/// Worker for the AppData2 path. It runs the same chunked upload and download as
		/// run_daishizen, plus one-shot maintenance and version requests whose whole reply goes
		/// into recv_.
		/// </summary>
		public void run()
		{
			try
			{
				System.Threading.Thread.Sleep(100);
			} catch (System.Threading.ThreadInterruptedException)
			{
			}
			this.errorCode_ = -2;
			this.errorText_ = null;
			try
			{
				if (this.state_ == STATE_SEND)
				{
					// Uploads here send the literal ver=102, while downloads and the checks send
					// AppData.APPLI_VERSION.
					string baseUrl = Config.URL_SP + "&ver=" + 102;
					Log.println("SpForm.cs run() url = " + baseUrl);
					if (this.task_ == null)
					{
						this.makeSendDataTask2();
					}
					// As in run_daishizen, a chunk leaves the queue only after its request
					// returns.
					while (this.task_.Count > 0)
					{
						object[] send = (object[])this.task_[0];
						AppData2.Log("SpForm.cs run() ch1 ((byte[])send[0]).GetLength(0) = " + ((byte[])send[0]).GetLength(0));
						mySystem.io.Http.connect(baseUrl + "&file=" + send[1] + "&index=" + send[2] + "&date=(" + this.date_ + ")", (byte[])send[0], true);
						AppData2.Log("SpForm.cs run() ch2 ((byte[])send[0]).GetLength(0) = " + ((byte[])send[0]).GetLength(0));
						send[0] = null;
						this.task_.RemoveAt(0);
					}
				}
				else if (this.state_ == STATE_RECV)
				{
					string reqData = Config.URL_SP + "&ver=" + AppData.APPLI_VERSION;
					if (this.recvDataId_.Length == 0)
					{
						reqData += "&load=save.bin";
					}
					else
					{
						reqData += "&load=" + this.recvDataId_ + ".bin";
					}
					if (this.task_ == null)
					{
						int pos;
						byte[] size = Http.connect(reqData + "&size=1", null, false);
						if (1 < size.Length && size[0] == 'N' && size[1] == 'G')
						{
							string[] result = StringUtil.split(Encoding.UTF8.GetString(size), "\n");
							if (1 < result.Length)
							{
								this.errorCode_ = int.Parse(result[1]);
							}
							if (2 < result.Length)
							{
								this.errorText_ = result[2];
							}
							throw new System.IO.IOException();
						}
						int s = int.Parse(Encoding.UTF8.GetString(size));
						this.task_ = new System.Collections.Generic.List<object>();
						// 50k
						for (pos = 0; pos < s; pos += 50 * 1024)
						{
							int len = 50 * 1024;
							if (pos + len > s)
							{
								len = s - pos;
							}
							this.task_.Add(new int[] { pos, len });
						}
						this.taskMax_ = this.task_.Count;
						this.recv_ = new byte[s];
					}
					while (this.task_.Count > 0)
					{
						int[] recv = (int[])this.task_[0];
						byte[] size = Http.connect(reqData + "&pos=" + recv[0] + "&len=" + recv[1], null, false);
						if (1 < size.Length && size[0] == 'N' && size[1] == 'G')
						{
							string[] result = StringUtil.split(Encoding.UTF8.GetString(size), "\n");
							if (1 < result.Length)
							{
								this.errorCode_ = int.Parse(result[1]);
							}
							if (2 < result.Length)
							{
								this.errorText_ = result[2];
							}
							throw new System.IO.IOException();
						}
						Array.Copy(size, 0, this.recv_, recv[0], size.Length);
						this.task_.RemoveAt(0);
					}
					if (this.recvDataId_.Length > 0)
					{
						Http.connect(Config.URL_SP + "&ver=" + AppData.APPLI_VERSION + "&delete=" + this.recvDataId_ + ".bin", null, true);
					}
				}
				else if (this.state_ == STATE_MAINTENANCE)
				{
					string reqData = Config.URL_MAINTENANCE + "&ver=" + AppData.APPLI_VERSION;
					// If this request throws, recv_ keeps the bytes of the previous transfer and
					// succeed_ becomes false.
					this.recv_ = mySystem.io.Http.connect(reqData, null, false);
				}
				else if (this.state_ == STATE_VERSIONUP)
				{
					string reqData = Config.URL_VERSIONUP + "&ver=" + AppData.APPLI_VERSION;
					this.recv_ = mySystem.io.Http.connect(reqData, null, false);
				}
				this.succeed_ = true;
			} catch (System.Exception e)
			{
				this.succeed_ = false;
				if (Config.PRINT)
				{
					mySystem.util.Log.println(e);
				}
			}
			this.th_ = null;
		}

		/// <summary>
		/// Like makeSendDataTask, except the metadata uses platform_ and carries no player name or
		/// trailing newline. The payload is saveData_ under the row id; for negative ids, or when
		/// framing fails, only the six header bytes follow.
		/// </summary>
		protected void makeSendDataTask2()
		{
			string[] data = (string[])this.commands_[this.send_];
			int id = int.Parse(data[0]);
			string ver = AppData.APPLI_VERSION.ToString();
			try
			{
				if (ver.Length > 0)
				{
					ver += ",";
				}
			} catch (System.Exception)
			{
				ver += "e";
			}
			string meta = "dev=" + this.platform_;
			meta += "\nver" + ver + "";
			if (id == -1)
			{
				meta += "system";
			}
			else if (id == -2)
			{
				meta += "all";
			}
			else if ((id / 10) == 1)
			{
				meta = meta + "auto" + ((id % 10) + 1);
			}
			else
			{
				meta = meta + "save" + ((id % 10) + 1);
			}
			mySystem.io.ByteListOutputStream baos = new mySystem.io.ByteListOutputStream();
			StreamUtil.writeByte(baos, 0x73);
			StreamUtil.writeByte(baos, 0x61);
			StreamUtil.writeByte(baos, 0x76);
			StreamUtil.writeByte(baos, 0x65);
			StreamUtil.writeByte(baos, 48);
			StreamUtil.writeByte(baos, (byte)Config.APPLI_TYPE);
			if (id >= 0)
			{
				try
				{
					byte[] data2 = saveData_;
					Log.println("SpForm.cs makeSendDataTask2() ch11 data.GetLength(0) = " + data2.GetLength(0));
					// A null save is replaced with an empty array, so a zero-length block is
					// framed.
					if (data2 == null)
					{
						data2 = new byte[0];
					}
					Log.println("SpForm.cs makeSendDataTask2() ch12");
					StreamUtil.writeByte(baos, (byte)id);
					StreamUtil.write(baos, data2, true);
				} catch (System.Exception e)
				{
					meta = meta + "\nfailed-read[" + e + "]";
					id = -1;
				}
			}
			this.task_ = new System.Collections.Generic.List<object>();
			this.task_.Add(new object[] { Encoding.UTF8.GetBytes(meta), "info", "0" });
			int pos;
			// 50k
			int i;
			// Same 50 KB split as makeSendDataTask, with save chunks indexed from 0 after the info
			// chunk.
			for (pos = 0, i = 0; pos < baos.size(); pos += 50 * 1024)
			{
				int len = baos.size() - pos;
				if (len > 50 * 1024)
				{
					len = 50 * 1024;
				}
				this.task_.Add(new object[] { baos.toByteArray(pos, len), "save", i.ToString() });
				i++;
			}
			this.taskMax_ = this.task_.Count;
		}

		/// <summary>ダイアログを表示する</summary>
		/// <param name="msg">表示内容</param>
		private void pushDialog(string msg)
		{
			// Plain messages use procId 0.
			this.pushDialog(msg, 0);
		}

		/// <summary>ダイアログを表示する</summary>
		/// <param name="msg">表示内容</param>
		/// <param name="subFormProcId">「DlgForm SubForm2.onClick」の switch文で使用</param>
		private void pushDialog(string msg, int subFormProcId)
		{
			SubForm2 pushForm = SubForm2._Instantiate(3);
			pushForm.text_ = msg;
			pushForm.createWindow();
			pushForm.procId_ = subFormProcId;
			// The dialog is pushed above AppData2's current top form.
			SubForm2.push(pushForm.gameObject, AppData2.getInstance().getTopForm().gameObject);
		}
	}
}
