/*
 * Runs the card-use flow on the field map as a state machine driven by useCardExeNum_. Each call
 * advances it and returns USE_CARD_RETURN_STATE_THIS until the flow finishes, then returns
 * USE_CARD_RETURN_STATE_RETURN. The player picks a target cell, and for connect cards an adjacent
 * second cell. The camera glides there and a card animation plays; midway through it the card
 * changes the chip, merges connect groups or splits them. The end state refunds cards for lost
 * info offices, queues talk and panel-opening windows in subEvent, unlocks work types and resets
 * for the next use. Several state blocks are plain ifs rather than else-ifs, so one call can run
 * more than one state when a block changes useCardExeNum_.
 */
using System;
using System.Collections.Generic;
using appli.obj;
using appli.objectBase;
using appli.script;
using mySystem.lib.geom;
using mySystem.ui;
namespace appli.resource
{
	public partial class FieldMapManager
	{
		/// <summary>
		/// Only the end block sets USE_CARD_RETURN_STATE_RETURN, as its last step. Every other path
		/// returns USE_CARD_RETURN_STATE_THIS, including early rejections and caught exceptions, so
		/// the caller keeps calling.
		/// </summary>
		private int proUseCard()
		{
			int result = FieldMapManager.USE_CARD_RETURN_STATE_THIS;
			try
			{
				// First call of a use: clears the per-use fields and returns. Selection starts on
				// the next call, because SELECT is an else-if branch of this block.
				if (this.useCardExeNum_ == FieldMapManager.USE_CARD_INIT)
				{
					this.useCardExeNum_ = FieldMapManager.USE_CARD_SELECT;
					this.useCardNearPos_ = new Vector2D();
					this.useCardAnimeCount_ = 0;
					this.useCardDropCount_ = 0;
					this.cardChangeCheck_ = false;
					this.cardEffectBalloon_ = new List<object>();
					this.cardEffectList_ = new List<object>();
					this.useCardDialog = null;
					this.useCardOldExeNum_ = AppData.ERR_NUM;
					this.cardEffect_ = new ObjectBase(ObjectBase.OBJ_TYPE_NONE);
					this.useCardInfoOfficeNum_ = 0;
					// Counts the info-office chips before the card is used. The end block recounts
					// them and refunds a card if the number dropped.
					for (int i = 0; i < this.mapData.Length; i++)
					{
						for (int j = 0; j < this.mapData[i].Length; j++)
						{
							if (this.mapData[i][j].defType == MapChip2.DEF_TYPE_INFO_OFFICE)
							{
								this.useCardInfoOfficeNum_++;
							}
						}
					}
					// Water-connection and change-list results start at ERR_NUM, so the end block
					// posts messages only for what this use produced.
					this.waterConnectType_ = AppData.ERR_NUM;
					this.waterConnectNum_ = 0;
					this.cardChangeType_ = FieldMapManager.CARD_CHANGE_TYPE_NONE;
					this.cardChangeScrNum_ = AppData.ERR_NUM;
				}
				else if (this.useCardExeNum_ == FieldMapManager.USE_CARD_SELECT)
				{
					// Soft keys show no left label and the STR_MODORU text on the right. Soft key
					// 2 jumps to END, whose block runs later in this same call and finishes the
					// flow without spending a card.
					this.gc_.setSoftLabel(string.Empty, AppData.STRTBL[AppData.STR_MODORU]);
					if (this.gc_.getKeyD(MyCanvas.KEY_SOFT_2))
					{
						this.useCardExeNum_ = FieldMapManager.USE_CARD_END;
					}
					else
					{
						// Only the oldest queued balloon advances each call. It is removed once
						// proBottomWindow returns true.
						if (0 < this.moveBalloon_.Count)
						{
							ObjectBase objectBase = (ObjectBase)this.moveBalloon_[0];
							if (objectBase.proBottomWindow())
							{
								this.moveBalloon_.Remove(objectBase);
							}
						}
						this.cursorPro(FieldMapManager.CURSOR_TYPE_3, FieldMapManager.CURSOR_MODE_GRIP);
						if (this.gc_.getKeyD(MyCanvas.KEY_SELECT))
						{
							MapChip2 mapChip = this.getMapChip();
							if (mapChip != null)
							{
								// Gathers the chips that share the target's connectID. In this
								// method, every searchConnectChip call is followed by
								// initSearchFlag before the next search runs.
								List<object> list = new List<object>();
								this.searchConnectChip(list, this.getMapChip().connectID, this.arrayPos_.x, this.arrayPos_.y);
								this.initSearchFlag();
								// tourCount counts the group members whose tourFlag is YES. The
								// card is refused if any member, or the chip itself, has that
								// flag.
								int tourCount = 0;
								for (int i = 0; i < list.Count; i++)
								{
									if (((MapChip2)list[i]).tourFlag == AppData.YES)
									{
										tourCount++;
									}
								}
								this.deleteStewardWindow(ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
								// A chip whose workFocus is set (not ERR_NUM) refuses every card.
								// The talk window is shown and the state stays SELECT.
								if (mapChip.workFocus != AppData.ERR_NUM)
								{
									this.addStewardWindow(AppData.STRTBL[AppData.STR_KOUZITYU_NOUSE], true, ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
									return FieldMapManager.USE_CARD_RETURN_STATE_THIS;
								}
								if (tourCount != 0 || mapChip.tourFlag == AppData.YES)
								{
									this.addStewardWindow(AppData.STRTBL[AppData.STR_TOURPLACE_NOUSE], true, ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
									return FieldMapManager.USE_CARD_RETURN_STATE_THIS;
								}
								// For non-connect cards, ground and fishing-area chips accept any
								// card. Hotels accept only destroy and unconnect cards, and info
								// offices accept only destroy cards. Every other chip shows
								// STR_PANEL_NOUSE.
								if (this.ap_.cardList[this.ap_.player.useCardTypeFocus_].defType != CardList.TYPE_CONNECT)
								{
									int defType = this.ap_.cardList[this.ap_.player.useCardTypeFocus_].defType;
									if (mapChip.defType == MapChip2.DEF_TYPE_GROUND || mapChip.defType == MapChip2.DEF_TYPE_FISHING_AREA || ((defType == CardList.TYPE_DESTROY || defType == CardList.TYPE_UN_CONNECT) && mapChip.defType == MapChip2.DEF_TYPE_HOTEL) || (defType == CardList.TYPE_DESTROY && mapChip.defType == MapChip2.DEF_TYPE_INFO_OFFICE))
									{
										int changeAfter = this.ap_.cardList[this.ap_.player.useCardTypeFocus_].changeAfter;
										// A card whose changeAfter is 21 is further limited to
										// chips whose getEventType is 0 or 1.
										if (changeAfter == 21 && mapChip.getEventType() != 0 && mapChip.getEventType() != 1)
										{
											this.addStewardWindow(AppData.STRTBL[AppData.STR_PANEL_NOUSE], true, ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
											return FieldMapManager.USE_CARD_RETURN_STATE_THIS;
										}
										// Remembers the source cell for the drop stage; the group
										// scans and the map change use it later.
										this.useCardArrayPos_ = new Vector2D((double)this.arrayPos_.x, (double)this.arrayPos_.y);
										// The camera target is the cell in diamond projection: x =
										// (ax - ay) * STEP_X and y = (ay + ax) * STEP_Y. It is
										// then shifted by +40 and a net +3 and scaled by 4096. For
										// cell (3,1) this gives (2*STEP_X + 40) * 4096 and
										// (4*STEP_Y + 3) * 4096.
										this.useCardNearPos_.x = (int)((double)this.arrayPos_.x * MapChip2.STEP_X - (double)this.arrayPos_.y * MapChip2.STEP_X);
										this.useCardNearPos_.y = (int)((double)this.arrayPos_.y * MapChip2.STEP_Y + (double)this.arrayPos_.x * MapChip2.STEP_Y);
										this.useCardNearPos_.x = (int)((this.useCardNearPos_.x + (double)(34 + 6)) * 4096.0);
										this.useCardNearPos_.y = (int)((this.useCardNearPos_.y - 6.0 + 6.0 + 1.0 + 2.0) * 4096.0);
										this.useCardExeNum_ = FieldMapManager.USE_CARD_NEAR_PANEL;
									}
									else
									{
										this.addStewardWindow(AppData.STRTBL[AppData.STR_PANEL_NOUSE], true, ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
										return FieldMapManager.USE_CARD_RETURN_STATE_THIS;
									}
								}
								else if (mapChip.defType != MapChip2.DEF_TYPE_ROAD)
								{
									// For connect cards, road chips are ignored without a message.
									// A chip with event type 21 gets STR_ANNAIZYO_NOUSE, and the
									// state stays SELECT.
									if (mapChip.getEventType() == 21)
									{
										this.addStewardWindow(AppData.STRTBL[AppData.STR_ANNAIZYO_NOUSE], true, ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
									}
									else
									{
										List<object> list2 = new List<object>();
										this.searchConnectChip(list2, this.getMapChip(this.arrayPos_.x, this.arrayPos_.y).connectID, this.arrayPos_.x, this.arrayPos_.y);
										this.initSearchFlag();
										// The source's group must hold fewer than 4 chips. A group
										// of 3 passes and moves to CONNECT_PANEL with a prompt
										// asking for the connection target, while a group of 4 is
										// refused.
										if (list2.Count < 4)
										{
											this.useCardArrayPos_ = new Vector2D((double)this.arrayPos_.x, (double)this.arrayPos_.y);
											this.useCardNearPos_.x = (int)((double)this.arrayPos_.x * MapChip2.STEP_X - (double)this.arrayPos_.y * MapChip2.STEP_X);
											this.useCardNearPos_.y = (int)((double)this.arrayPos_.y * MapChip2.STEP_Y + (double)this.arrayPos_.x * MapChip2.STEP_Y);
											this.useCardNearPos_.x = (int)((this.useCardNearPos_.x + (double)(34 + 6)) * 4096.0);
											this.useCardNearPos_.y = (int)((this.useCardNearPos_.y - 6.0 + 6.0 + 1.0 + 2.0) * 4096.0);
											this.useCardConnectPos_ = new Vector2D();
											this.useCardConnectPos_.x = this.useCardNearPos_.x;
											this.useCardConnectPos_.y = this.useCardNearPos_.y;
											this.deleteStewardWindow(ObjectBase.HITUJI_TALK_TYPE_OTHERS);
											this.addStewardWindow("接続先の場所を選択してください", false, ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
											this.useCardExeNum_ = FieldMapManager.USE_CARD_CONNECT_PANEL;
										}
										else
										{
											this.deleteStewardWindow(ObjectBase.HITUJI_TALK_TYPE_OTHERS);
											this.addStewardWindow("4つ以上つなげられません\n", true, ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
											return FieldMapManager.USE_CARD_RETURN_STATE_THIS;
										}
									}
								}
							}
						}
					}
				}
				// Second pick, for connect cards only. Because this is a separate if, it also runs
				// in the same call that entered it from SELECT.
				if (this.useCardExeNum_ == FieldMapManager.USE_CARD_CONNECT_PANEL)
				{
					this.gc_.setSoftLabel(string.Empty, AppData.STRTBL[AppData.STR_MODORU]);
					// Cancelling drops the recorded source and goes back to SELECT, which runs
					// again on the next call.
					if (this.gc_.getKeyD(MyCanvas.KEY_SOFT_2))
					{
						this.useCardArrayPos_ = null;
						this.useCardConnectPos_ = null;
						this.useCardExeNum_ = FieldMapManager.USE_CARD_SELECT;
					}
					else
					{
						if (0 < this.moveBalloon_.Count)
						{
							ObjectBase objectBase2 = (ObjectBase)this.moveBalloon_[0];
							if (objectBase2.proBottomWindow())
							{
								this.moveBalloon_.Remove(objectBase2);
							}
						}
						this.cursorPro(FieldMapManager.CURSOR_TYPE_3, FieldMapManager.CURSOR_MODE_GRIP);
						if (this.gc_.getKeyD(MyCanvas.KEY_SELECT))
						{
							MapChip2 mapChip2 = this.getMapChip();
							if (mapChip2 != null && mapChip2.defType != MapChip2.DEF_TYPE_ROAD)
							{
								// Accepts only a target that shares an edge in array coordinates,
								// because dx + dy must equal 1. From (2,3), the cell (3,3) passes,
								// the diagonal (3,4) gives 2 and the source cell itself gives 0.
								int dx = Math.Abs(this.arrayPos_.x - this.useCardArrayPos_.x);
								int dy = Math.Abs(this.arrayPos_.y - this.useCardArrayPos_.y);
								int distance = Math.Abs(dx + dy);
								if (distance == 1)
								{
									// list3 is the target's group and list4 is the source's group.
									// list5 repeats the target-group search for the tour-spot
									// count.
									List<object> list3 = new List<object>();
									this.searchConnectChip(list3, this.getMapChip(this.arrayPos_.x, this.arrayPos_.y).connectID, this.arrayPos_.x, this.arrayPos_.y);
									this.initSearchFlag();
									List<object> list4 = new List<object>();
									this.searchConnectChip(list4, this.getMapChip(this.useCardArrayPos_.x, this.useCardArrayPos_.y).connectID, this.useCardArrayPos_.x, this.useCardArrayPos_.y);
									this.initSearchFlag();
									List<object> list5 = new List<object>();
									this.searchConnectChip(list5, this.getMapChip().connectID, this.arrayPos_.x, this.arrayPos_.y);
									this.initSearchFlag();
									int tourCount = 0;
									for (int j = 0; j < list5.Count; j++)
									{
										if (((MapChip2)list5[j]).tourFlag == AppData.YES)
										{
											tourCount++;
										}
									}
									if (mapChip2.workFocus != AppData.ERR_NUM)
									{
										this.addStewardWindow(AppData.STRTBL[AppData.STR_KOUZITYU_NOUSE], true, ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
										return FieldMapManager.USE_CARD_RETURN_STATE_THIS;
									}
									if (tourCount != 0 || mapChip2.tourFlag == AppData.YES)
									{
										this.addStewardWindow(AppData.STRTBL[AppData.STR_TOURPLACE_NOUSE], true, ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
										return FieldMapManager.USE_CARD_RETURN_STATE_THIS;
									}
									if (mapChip2.getEventType() == 21)
									{
										this.addStewardWindow(AppData.STRTBL[AppData.STR_ANNAIZYO_NOUSE], true, ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
									}
									else
									{
										// An ungrouped source counts as one chip, and the merged
										// size must stay at most 4. A target group of 2 plus an
										// ungrouped source gives 3 and proceeds. A target group of
										// 3 plus a source group of 2 gives 5 and is refused.
										int sourceCount = list4.Count;
										if (sourceCount <= 0)
										{
											sourceCount = 1;
										}
										if (list3.Count + sourceCount <= 4)
										{
											// The camera now heads for the target cell, while
											// useCardArrayPos_ still holds the source cell.
											this.useCardNearPos_.x = (int)((double)this.arrayPos_.x * MapChip2.STEP_X - (double)this.arrayPos_.y * MapChip2.STEP_X);
											this.useCardNearPos_.y = (int)((double)this.arrayPos_.y * MapChip2.STEP_Y + (double)this.arrayPos_.x * MapChip2.STEP_Y);
											this.useCardNearPos_.x = (int)((this.useCardNearPos_.x + (double)(34 + 6)) * 4096.0);
											this.useCardNearPos_.y = (int)((this.useCardNearPos_.y - 6.0 + 6.0 + 1.0 + 2.0) * 4096.0);
											this.useCardExeNum_ = FieldMapManager.USE_CARD_NEAR_PANEL;
										}
										else
										{
											this.addStewardWindow("四つ以上つなげられません\n", true, ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
											return FieldMapManager.USE_CARD_RETURN_STATE_THIS;
										}
									}
								}
							}
						}
					}
				}
				// Each call closes a third of the remaining gap, truncated to int: a gap of 900
				// moves 300, then 200, then 133. Once the counter exceeds 3, on the fourth call,
				// the cursor snaps onto the target.
				if (this.useCardExeNum_ == FieldMapManager.USE_CARD_NEAR_PANEL)
				{
					this.useCardAnimeCount_++;
					this.curDrawPos_.x += (int)((this.useCardNearPos_.x - this.curDrawPos_.x) / 3.0);
					this.curDrawPos_.y += (int)((this.useCardNearPos_.y - this.curDrawPos_.y) / 3.0);
					if (3 < this.useCardAnimeCount_)
					{
						this.curDrawPos_.setPos(this.useCardNearPos_.x, this.useCardNearPos_.y);
						this.useCardAnimeCount_ = 0;
						// Builds one effect marker per chip. It covers the source's connect group,
						// or the lone source cell when that search is empty, and then the group at
						// the cursor cell, which for a connect card is the chosen target.
						if (this.useCardArrayPos_ != null)
						{
							List<object> list6 = new List<object>();
							MapChip2 mapChip3 = this.getMapChip(this.useCardArrayPos_.x, this.useCardArrayPos_.y);
							this.searchConnectChip(list6, mapChip3.connectID, this.useCardArrayPos_.x, this.useCardArrayPos_.y);
							this.initSearchFlag();
							if (0 < list6.Count)
							{
								for (int i = 0; i < list6.Count; i++)
								{
									MapChip2 mapChip4 = (MapChip2)list6[i];
									// getCellLocation turns the chip's centre pixel back into cell
									// indices. These are projected with the same diamond formula,
									// but without the +40/+3 offset and 4096 scaling used for the
									// camera target.
									int[] cellLocation = AppData.getCellLocation(mapChip4.pos.x + MapChip2.CHIP_SIZE_W / 2, mapChip4.pos.y + MapChip2.CHIP_SIZE_H / 2, null);
									int x = cellLocation[0] * MapChip2.STEP_X - cellLocation[1] * MapChip2.STEP_X;
									int y = cellLocation[1] * MapChip2.STEP_Y + cellLocation[0] * MapChip2.STEP_Y;
									ObjectBase objectBase3 = new ObjectBase(ObjectBase.OBJ_TYPE_NONE);
									objectBase3.drawInfo.x = x;
									objectBase3.drawInfo.y = y;
									this.cardEffectList_.Add(objectBase3);
								}
							}
							else
							{
								int x2 = (int)((double)this.useCardArrayPos_.x * MapChip2.STEP_X - (double)this.useCardArrayPos_.y * MapChip2.STEP_X);
								int y2 = (int)((double)this.useCardArrayPos_.y * MapChip2.STEP_Y + (double)this.useCardArrayPos_.x * MapChip2.STEP_Y);
								ObjectBase objectBase4 = new ObjectBase(ObjectBase.OBJ_TYPE_NONE);
								objectBase4.drawInfo.x = x2;
								objectBase4.drawInfo.y = y2;
								this.cardEffectList_.Add(objectBase4);
							}
							list6 = new List<object>();
							mapChip3 = this.getMapChip(this.arrayPos_.x, this.arrayPos_.y);
							this.searchConnectChip(list6, mapChip3.connectID, this.arrayPos_.x, this.arrayPos_.y);
							this.initSearchFlag();
							if (0 < list6.Count)
							{
								for (int k = 0; k < list6.Count; k++)
								{
									MapChip2 mapChip5 = (MapChip2)list6[k];
									int[] cellLocation2 = AppData.getCellLocation(mapChip5.pos.x + MapChip2.CHIP_SIZE_W / 2, mapChip5.pos.y + MapChip2.CHIP_SIZE_H / 2, null);
									int x3 = cellLocation2[0] * MapChip2.STEP_X - cellLocation2[1] * MapChip2.STEP_X;
									int y3 = cellLocation2[1] * MapChip2.STEP_Y + cellLocation2[0] * MapChip2.STEP_Y;
									ObjectBase objectBase5 = new ObjectBase(ObjectBase.OBJ_TYPE_NONE);
									objectBase5.drawInfo.x = x3;
									objectBase5.drawInfo.y = y3;
									this.cardEffectList_.Add(objectBase5);
								}
							}
							else
							{
								int x4 = (int)((double)this.arrayPos_.x * MapChip2.STEP_X - (double)this.arrayPos_.y * MapChip2.STEP_X);
								int y4 = (int)((double)this.arrayPos_.y * MapChip2.STEP_Y + (double)this.arrayPos_.x * MapChip2.STEP_Y);
								ObjectBase objectBase6 = new ObjectBase(ObjectBase.OBJ_TYPE_NONE);
								objectBase6.drawInfo.x = x4;
								objectBase6.drawInfo.y = y4;
								this.cardEffectList_.Add(objectBase6);
							}
						}
						// Plays the card sound and starts CARD_DROP, whose block comes next in
						// this same call.
						this.ap_.sndManager.playSe(AppData.SE_CARD_EFFECT, false);
						this.useCardExeNum_ = FieldMapManager.USE_CARD_CARD_DROP;
					}
					// centerCamera runs on every NEAR_PANEL call, including the call that snaps
					// the cursor.
					MyCanvas.centerCamera(this.curCamera_, this.curDrawPos_, MyCanvas.DISPLAY_AREA_WIDTH, MyCanvas.DISPLAY_AREA_HEIGHT, 100, 1);
				}
				if (this.useCardExeNum_ == FieldMapManager.USE_CARD_CARD_DROP)
				{
					// Waits until this counter, which rises by 2 per call, reaches
					// USE_CARD_DROP_WAIT; no animation plays before that.
					this.useCardDropCount_ += 2;
					if (FieldMapManager.USE_CARD_DROP_WAIT <= this.useCardDropCount_)
					{
						// Once cardEffect_'s animation pass count is above 10,
						// cursorInvisibleCount_ is set to 2000. Icon balloons whose
						// moveIconDrawFlag is already set then advance, and each drops out when
						// moveIconPro returns true.
						if (10 < this.cardEffect_.animeCount.getPassCount())
						{
							this.cursorInvisibleCount_ = 2000;
							for (int l = 0; l < this.cardEffectBalloon_.Count; l++)
							{
								ObjectBase objectBase7 = (ObjectBase)this.cardEffectBalloon_[l];
								if (objectBase7.objType == ObjectBase.OBJ_TYPE_COL_ICON_ANIME && objectBase7.moveIconDrawFlag && objectBase7.moveIconPro())
								{
									this.cardEffectBalloon_.Remove(objectBase7);
								}
							}
						}
						// Walks the list backwards, so removing a marker that playAnime reports
						// finished does not skip the next one.
						for (int m = this.cardEffectList_.Count - 1; 0 <= m; m--)
						{
							ObjectBase objectBase8 = (ObjectBase)this.cardEffectList_[m];
							if (objectBase8.playAnime(AppData.cardEffectAnime, 0))
							{
								this.cardEffectList_.Remove(objectBase8);
							}
						}
						// When the main card animation ends, one card of the focused type is taken
						// from the player. The flow goes to END, or to EFFECT_BALLOON when
						// balloons remain. Icon balloons become drawable and take their first
						// step.
						if (this.cardEffect_.playAnime(AppData.cardEffectAnime, 0))
						{
							this.ap_.player.cardList[this.ap_.player.useCardTypeFocus_][Player.CARD_STATE_HAVE_NUM]--;
							this.useCardExeNum_ = FieldMapManager.USE_CARD_END;
							if (0 < this.cardEffectBalloon_.Count)
							{
								this.useCardExeNum_ = FieldMapManager.USE_CARD_EFFECT_BALLOON;
							}
							for (int n = 0; n < this.cardEffectBalloon_.Count; n++)
							{
								ObjectBase objectBase9 = (ObjectBase)this.cardEffectBalloon_[n];
								if (objectBase9.objType == ObjectBase.OBJ_TYPE_COL_ICON_ANIME)
								{
									objectBase9.moveIconDrawFlag = true;
									objectBase9.moveIconPro();
								}
							}
						}
						// The map change happens once, when the pass count is exactly 5.
						// cardChangeCheck_ blocks repeats, and updateOffscreenMapFlag is raised.
						if (this.cardEffect_.animeCount.getPassCount() == 5 && !this.cardChangeCheck_)
						{
							this.updateOffscreenMapFlag = true;
							this.cardChangeCheck_ = true;
							this.cursorInvisibleCount_ = 2000;
							MapChip2 mapChip6 = this.getMapChip(this.useCardArrayPos_.x, this.useCardArrayPos_.y);
							// Transforming cards (neither connect nor unconnect) first add one to
							// the chip's cardAddInfo entry for this card. The first
							// CHANGE_TYPE_CARD entry in changeList whose changeCheck returns a
							// chip type wins, and its index is kept for the end-of-use message.
							if (this.ap_.cardList[this.ap_.player.useCardTypeFocus_].defType != CardList.TYPE_CONNECT && this.ap_.cardList[this.ap_.player.useCardTypeFocus_].defType != CardList.TYPE_UN_CONNECT)
							{
								int newChipType = AppData.ERR_NUM;
								mapChip6.cardAddInfo[this.ap_.player.useCardTypeFocus_]++;
								bool flag = false;
								for (int changeIndex = 0; changeIndex < this.ap_.changeList.Length; changeIndex++)
								{
									if (this.ap_.changeList[changeIndex].changeType == ChangeList.CHANGE_TYPE_CARD)
									{
										newChipType = mapChip6.changeCheck(this.ap_.changeList[changeIndex]);
										if (newChipType != AppData.ERR_NUM)
										{
											this.cardChangeType_ = FieldMapManager.CARD_CHANGE_TYPE_ADD;
											this.cardChangeScrNum_ = changeIndex;
											flag = true;
											break;
										}
									}
								}
								// Without a changeList match, a destroy card uses its changeAfter
								// and also detaches the chip from its connect group. A chip of
								// type 0 or 1 takes changeAfter for any transforming card.
								if (newChipType == AppData.ERR_NUM)
								{
									if (this.ap_.cardList[this.ap_.player.useCardTypeFocus_].defType == CardList.TYPE_DESTROY)
									{
										newChipType = this.ap_.cardList[this.ap_.player.useCardTypeFocus_].changeAfter;
										MapChip2 mapChip7 = this.getMapChip(this.useCardArrayPos_.x, this.useCardArrayPos_.y);
										// After clearing this chip's connectID, one pass in row
										// order clears the ID of every chip that has no
										// getAngleChip neighbour with the same ID. For a linked
										// pair A-B with ID 5, clearing A leaves B without a match,
										// so B loses the ID. In a line A-B-C, B and C still match
										// each other and keep it.
										mapChip7.connectID = -1;
										for (int y = 0; y < this.mapData.Length; y++)
										{
											for (int x = 0; x < this.mapData[y].Length; x++)
											{
												if (this.mapData[y][x].connectID != -1)
												{
													MapChip2[] angleChip = this.getAngleChip(x, y);
													int sameCount = 0;
													for (int angle = 0; angle < angleChip.Length; angle++)
													{
														if (angleChip[angle] != null && angleChip[angle].connectID != -1 && angleChip[angle].connectID == this.mapData[y][x].connectID)
														{
															sameCount++;
														}
													}
													if (sameCount == 0)
													{
														this.mapData[y][x].connectID = -1;
													}
												}
											}
										}
										this.checkConnectPanel(mapChip7, true);
									}
									if (mapChip6.chipType == 0 || mapChip6.chipType == 1)
									{
										newChipType = this.ap_.cardList[this.ap_.player.useCardTypeFocus_].changeAfter;
									}
								}
								// When no type was found, or the new type equals the current one,
								// nothing changes and STR_HENKANASHI is shown instead.
								if (newChipType != AppData.ERR_NUM && mapChip6.chipType != newChipType)
								{
									this.updateOffscreenMapFlag = true;
									// Only card-derived types are overridden, not changeList
									// results: fishingAreaType 0 gives chip type 32 and
									// fishingAreaType 4 gives 33.
									if (!flag && this.ap_.cardList[this.ap_.player.useCardTypeFocus_].fishingAreaType != -1)
									{
										int fishingAreaType = this.ap_.cardList[this.ap_.player.useCardTypeFocus_].fishingAreaType;
										if (fishingAreaType == 0)
										{
											newChipType = 32;
										}
										if (fishingAreaType == 4)
										{
											newChipType = 33;
										}
									}
									// init resets the chip to the new type and defType is derived
									// again from chipType. The card's fishingAreaType is copied,
									// and checkConnectPanel then runs on the chip with false.
									mapChip6.init(newChipType);
									mapChip6.defType = MapChip2.getImgIDtoDefType(mapChip6.chipType);
									mapChip6.fishingAreaType = this.ap_.cardList[this.ap_.player.useCardTypeFocus_].fishingAreaType;
									this.checkConnectPanel(mapChip6, false);
									// At most one icon balloon is created. It sits on the chip's
									// projected cell offset by +15 x and -10 y, with
									// moveIconDrawFlag false so it stays hidden until the card
									// animation ends.
									if (this.cardEffectBalloon_.Count <= 0)
									{
										ObjectBase objectBase10 = new ObjectBase(ObjectBase.OBJ_TYPE_COL_ICON_ANIME);
										int[] cellLocation3 = AppData.getCellLocation(mapChip6.pos.x + MapChip2.CHIP_SIZE_W / 2, mapChip6.pos.y + MapChip2.CHIP_SIZE_H / 2, null);
										objectBase10.drawInfo.x = cellLocation3[0] * MapChip2.STEP_X - cellLocation3[1] * MapChip2.STEP_X;
										objectBase10.drawInfo.y = cellLocation3[1] * MapChip2.STEP_Y + cellLocation3[0] * MapChip2.STEP_Y;
										objectBase10.drawInfo.x += 15.0;
										objectBase10.drawInfo.y -= 10.0;
										objectBase10.moveIconDelayFrame_ = 15;
										objectBase10.moveIconWaitTime = 0;
										objectBase10.moveIconDivRate_ = 20;
										objectBase10.moveIconDrawFlag = false;
										this.cardEffectBalloon_.Add(objectBase10);
									}
								}
								else
								{
									this.addStewardWindow(AppData.STRTBL[AppData.STR_HENKANASHI], false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
								}
							}
							else if (this.ap_.cardList[this.ap_.player.useCardTypeFocus_].defType == CardList.TYPE_CONNECT)
							{
								// list7 holds the source's group and mapChip8 is the chip under
								// the cursor, the target. The cases run in order. If both are
								// ungrouped, they get a fresh ID from the player's
								// STATE_PANEL_CONNECT_ALL_NUM counter, which then increments. An
								// ungrouped target takes the source's ID. A non-empty source group
								// is relabelled entirely to the target's ID. Otherwise an
								// ungrouped source takes the target's ID, or the target takes the
								// source's.
								List<object> list7 = new List<object>();
								this.searchConnectChip(list7, mapChip6.connectID, this.useCardArrayPos_.x, this.useCardArrayPos_.y);
								this.initSearchFlag();
								MapChip2 mapChip8 = this.getMapChip();
								if (mapChip8.connectID == -1 && mapChip6.connectID == -1)
								{
									mapChip6.connectID = this.ap_.player.stateList[Player.STATE_PANEL_CONNECT_ALL_NUM];
									mapChip8.connectID = this.ap_.player.stateList[Player.STATE_PANEL_CONNECT_ALL_NUM];
									this.ap_.player.stateList[Player.STATE_PANEL_CONNECT_ALL_NUM]++;
								}
								else if (mapChip8.connectID == -1)
								{
									mapChip8.connectID = mapChip6.connectID;
								}
								else if (0 < list7.Count)
								{
									for (int i = 0; i < list7.Count; i++)
									{
										MapChip2 mapChip9 = (MapChip2)list7[i];
										mapChip9.connectID = mapChip8.connectID;
									}
								}
								else if (mapChip6.connectID == -1 && mapChip8.connectID != -1)
								{
									mapChip6.connectID = mapChip8.connectID;
								}
								else
								{
									mapChip8.connectID = mapChip6.connectID;
								}
								this.checkConnectPanel(mapChip6, false);
								// STR_JOINED is announced only when no balloon is pending.
								if (this.cardEffectBalloon_.Count <= 0)
								{
									this.addStewardWindow(AppData.STRTBL[AppData.STR_JOINED], false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
								}
							}
							else if (this.ap_.cardList[this.ap_.player.useCardTypeFocus_].defType == CardList.TYPE_UN_CONNECT)
							{
								// Unconnect cards only clear the source chip's connectID and run
								// the same neighbour sweep; the chip type does not change.
								MapChip2 mapChip10 = this.getMapChip(this.useCardArrayPos_.x, this.useCardArrayPos_.y);
								mapChip10.connectID = -1;
								for (int y = 0; y < this.mapData.Length; y++)
								{
									for (int x = 0; x < this.mapData[y].Length; x++)
									{
										if (this.mapData[y][x].connectID != -1)
										{
											MapChip2[] angleChip2 = this.getAngleChip(x, y);
											int sameCount = 0;
											for (int angle = 0; angle < angleChip2.Length; angle++)
											{
												if (angleChip2[angle] != null && angleChip2[angle].connectID != -1 && angleChip2[angle].connectID == this.mapData[y][x].connectID)
												{
													sameCount++;
												}
											}
											if (sameCount == 0)
											{
												this.mapData[y][x].connectID = -1;
											}
										}
									}
								}
								this.checkConnectPanel(mapChip10, true);
							}
						}
					}
				}
				else if (this.useCardExeNum_ == FieldMapManager.USE_CARD_EFFECT_BALLOON)
				{
					// Walks backwards so removals keep indices valid. Icon balloons advance with
					// moveIconPro and bottom windows with proBottomWindow. Once the list is empty
					// the flow moves to END, whose block runs in this same call.
					for (int i = this.cardEffectBalloon_.Count - 1; 0 <= i; i--)
					{
						ObjectBase objectBase11 = (ObjectBase)this.cardEffectBalloon_[i];
						if (objectBase11.objType == ObjectBase.OBJ_TYPE_COL_ICON_ANIME && objectBase11.moveIconPro())
						{
							this.cardEffectBalloon_.Remove(objectBase11);
						}
						if (objectBase11.objType == ObjectBase.OBJ_TYPE_BOTTOM_INFO_WINDO_2 && objectBase11.proBottomWindow())
						{
							this.cardEffectBalloon_.Remove(objectBase11);
						}
					}
					if (this.cardEffectBalloon_.Count <= 0)
					{
						this.useCardExeNum_ = FieldMapManager.USE_CARD_END;
					}
				}
				else if (this.useCardExeNum_ == FieldMapManager.USE_CARD_DIALOG)
				{
					// Returns to the state saved in useCardOldExeNum_ once the dialog returns YES;
					// any other result keeps waiting.
					int dialogState = this.useCardDialog.process();
					if (dialogState == EventWindow.RETURN_STATE_DIALOG_YES)
					{
						this.useCardExeNum_ = this.useCardOldExeNum_;
						this.useCardDialog = null;
					}
				}
				// Final block: settles the use's side effects, queues announcements in subEvent
				// and resets the state to INIT.
				if (this.useCardExeNum_ == FieldMapManager.USE_CARD_END)
				{
					this.deleteStewardWindow(ObjectBase.HITUJI_TALK_TYPE_USE_CARD);
					// The cursor is hidden only when a cell was picked during the flow.
					if (this.useCardArrayPos_ != null)
					{
						this.cursorInvisibleCount_ = 2000;
					}
					int officeCount = 0;
					int fishingAreaCount = 0;
					for (int y = 0; y < this.mapData.Length; y++)
					{
						for (int x = 0; x < this.mapData[y].Length; x++)
						{
							if (this.mapData[y][x].defType == MapChip2.DEF_TYPE_INFO_OFFICE)
							{
								officeCount++;
							}
							if (this.mapData[y][x].defType == MapChip2.DEF_TYPE_FISHING_AREA)
							{
								fishingAreaCount++;
							}
						}
					}
					// A drop in info-office count since INIT, such as 3 then 2, triggers a refund.
					// It gives back one card whose changeAfter is 21, marks it found, caps its
					// count at CARD_MAX and runs EVENT_BREAK_INFFO_OFFICE.
					if (officeCount < this.useCardInfoOfficeNum_)
					{
						int officeCard = -1;
						if (AppData.DEBUG_PRINT)
						{
							Console.WriteLine("before=" + this.useCardInfoOfficeNum_);
							Console.WriteLine("after=" + officeCount);
						}
						// The last card entry with changeAfter 21 wins. If none exists, officeCard
						// stays -1 and the indexing below throws; the outer catch then swallows
						// it.
						for (int i = 0; i < this.ap_.cardList.Length; i++)
						{
							if (this.ap_.cardList[i].changeAfter == 21)
							{
								officeCard = i;
							}
						}
						this.ap_.player.cardList[officeCard][Player.CARD_STATE_FIND] = AppData.YES;
						this.ap_.player.cardList[officeCard][Player.CARD_STATE_HAVE_NUM]++;
						if (this.ap_.player.cardList[officeCard][Player.CARD_STATE_HAVE_NUM] > Player.CARD_MAX)
						{
							this.ap_.player.cardList[officeCard][Player.CARD_STATE_HAVE_NUM] = Player.CARD_MAX;
						}
						this.ap_.exeFixedEvent(AppData.EVENT_BREAK_INFFO_OFFICE);
						this.addStewardWindow(AppData.STRTBL[AppData.STR_ANNAIZYO_HOKYU], false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
					}
					// cardChangeList_ marks, for each panel event type, whether any non-road chip
					// on the map has that type. getEventType values index it directly, so they
					// must be below openPanel.Length.
					this.cardChangeList_ = new int[this.ap_.player.openPanel.Length];
					for (int i = 0; i < this.cardChangeList_.Length; i++)
					{
						this.cardChangeList_[i] = AppData.NO;
					}
					for (int y = 0; y < this.ap_.fieldMapMana.mapData.Length; y++)
					{
						for (int x = 0; x < this.ap_.fieldMapMana.mapData[y].Length; x++)
						{
							MapChip2 mapChip11 = this.ap_.fieldMapMana.mapData[y][x];
							if (mapChip11.defType != MapChip2.DEF_TYPE_ROAD)
							{
								this.cardChangeList_[mapChip11.getEventType()] = AppData.YES;
							}
						}
					}
					// A changeList result recorded during the drop produces one talk window. It
					// names the target panel, then one card name and count per changeScript row,
					// then the resulting panel's name.
					if (this.cardChangeScrNum_ != AppData.ERR_NUM)
					{
						ChangeList changeList = this.ap_.changeList[this.cardChangeScrNum_];
						if (this.cardChangeType_ == FieldMapManager.CARD_CHANGE_TYPE_ADD)
						{
							string text = "「" + this.ap_.panelEventList[changeList.changeTargetType].defName + "」に";
							for (int i = 0; i < changeList.changeScript.Length; i++)
							{
								text = text + this.ap_.cardList[changeList.changeScript[i][ChangeList.EFFECT_TYPE]].name + "を";
								text = text + changeList.changeScript[i][ChangeList.EFFECT_NUM] + "枚使ったところ…\n\\@";
							}
							text = text + this.ap_.panelEventList[changeList.changeAfter].defName + "に変化しました";
							this.ap_.subEvent.Add(EventWindow.createTalkWindow(-1, -1, string.Empty, new string[]
							{
								text
							}, "\n"));
						}
						// Connect-type results instead name each required panel with its count,
						// then the resulting panel.
						if (this.cardChangeType_ == FieldMapManager.CARD_CHANGE_TYPE_CONNECT)
						{
							string connectText = this.ap_.panelEventList[changeList.changeTargetType].defName + "と";
							for (int i = 0; i < changeList.changeScript.Length; i++)
							{
								if (i < changeList.changeScript.Length - 1)
								{
									connectText = connectText + this.ap_.panelEventList[changeList.changeScript[i][ChangeList.EFFECT_TYPE]].defName + string.Empty;
									connectText = connectText + changeList.changeScript[i][ChangeList.EFFECT_NUM] + "つを";
								}
								else
								{
									connectText = connectText + this.ap_.panelEventList[changeList.changeScript[i][ChangeList.EFFECT_TYPE]].defName + string.Empty;
									connectText = connectText + changeList.changeScript[i][ChangeList.EFFECT_NUM] + "つと";
								}
							}
							connectText += "接続したところ…\n\\@";
							connectText = connectText + "「" + this.ap_.panelEventList[changeList.changeAfter].defName + "」に変化しました";
							this.ap_.subEvent.Add(EventWindow.createTalkWindow(-1, -1, string.Empty, new string[]
							{
								connectText
							}, "\n"));
						}
					}
					// A water connection recorded during this use announces the count and
					// whichever of river, big river or lake waterConnectType_ selects.
					if (this.waterConnectType_ != AppData.ERR_NUM)
					{
						string waterText = "水辺を" + this.waterConnectNum_ + "つ接続したところ…\\@";
						if (this.waterConnectType_ == FieldMapManager.WATER_CONNECT_TYPE_RIVER)
						{
							waterText += "「川」";
						}
						if (this.waterConnectType_ == FieldMapManager.WATER_CONNECT_TYPE_BIG_RIVER)
						{
							waterText += "「大河」";
						}
						if (this.waterConnectType_ == FieldMapManager.WATER_CONNECT_TYPE_LAKE)
						{
							waterText += "「湖」";
						}
						waterText += "に変化しました";
						this.ap_.subEvent.Add(EventWindow.createTalkWindow(-1, -1, string.Empty, new string[]
						{
							waterText
						}, "\n"));
					}
					string workText = string.Empty;
					// Each work type still at ERR_NUM unlocks when any map chip has event type
					// term[0] and a level of at least term[1] - 1. For example, term {7, 3} is met
					// by a type-7 chip at level 2. An unlock sets workText, which is then appended
					// to every panel announcement made below.
					for (int workType = 0; workType < this.ap_.player.openWorkType.Length; workType++)
					{
						if (this.ap_.player.openWorkType[workType] == AppData.ERR_NUM)
						{
							for (int y = 0; y < this.ap_.fieldMapMana.mapData.Length; y++)
							{
								for (int x = 0; x < this.ap_.fieldMapMana.mapData[y].Length; x++)
								{
									if (this.ap_.workList[workType].term[0] == this.ap_.fieldMapMana.mapData[y][x].getEventType() && this.ap_.workList[workType].term[1] - 1 <= this.ap_.fieldMapMana.mapData[y][x].getLv())
									{
										Console.WriteLine("term=" + (this.ap_.workList[workType].term[1] - 1));
										Console.WriteLine("lv=" + this.ap_.fieldMapMana.mapData[y][x].getLv());
										this.ap_.player.openWorkType[workType] = workType;
										workText = AppData.STRTBL[AppData.STR_BUILD_INC2];
									}
								}
							}
						}
					}
					bool riverOpened = false;
					// Each panel type that is present on the map but not yet open is opened and
					// announced. Types 22 to 26 show a different eventOpenPanelType, and type 23
					// also sets riverOpened.
					for (int panelType = 0; panelType < this.cardChangeList_.Length; panelType++)
					{
						if (this.ap_.player.openPanel[panelType] == AppData.NO && this.cardChangeList_[panelType] == AppData.YES)
						{
							this.ap_.player.openPanel[panelType] = AppData.YES;
							string data = string.Concat(new object[]
							{
								"「",
								this.ap_.panelEventList[panelType].defName,
								AppData.STRTBL[AppData.STR_GA_TANZYOU],
								workText
							});
							EventWindow eventWindow = EventWindow.createEventWindow(-1, EventWindow.EVENT_TYPE_OPNE_PANEL, data, "\n");
							eventWindow.eventOpenPanelType = panelType;
							if (panelType == 22)
							{
								eventWindow.eventOpenPanelType = 32;
							}
							if (panelType == 23)
							{
								eventWindow.eventOpenPanelType = 34;
								riverOpened = true;
							}
							if (panelType == 24)
							{
								eventWindow.eventOpenPanelType = 44;
							}
							if (panelType == 25)
							{
								eventWindow.eventOpenPanelType = 34;
							}
							if (panelType == 26)
							{
								eventWindow.eventOpenPanelType = 33;
							}
							this.ap_.subEvent.Add(eventWindow);
						}
					}
					// The first-river event fires only when a type-23 panel opened in this call
					// and checkExeEvent returns true.
					if (riverOpened && this.ap_.checkExeEvent(AppData.EVENT_FIRST_CREATE_RIVER))
					{
						this.ap_.exeFixedEvent(AppData.EVENT_FIRST_CREATE_RIVER);
					}
					// fishingAreaCount counts fishing-area tiles after the card was applied; any such tile
					// triggers the lake event if it has not run yet.
					if (0 < fishingAreaCount && this.ap_.checkExeEvent(AppData.EVENT_CREATE_LAKE))
					{
						this.ap_.exeFixedEvent(AppData.EVENT_CREATE_LAKE);
					}
					// Releases the per-use objects and sets the state back to INIT, so the next
					// call starts a fresh use.
					this.cardEffectBalloon_ = null;
					this.cardChangeCheck_ = false;
					this.useCardDropCount_ = 0;
					this.cardEffect_ = null;
					this.useCardConnectPos_ = null;
					this.useCardNearPos_ = null;
					this.useCardExeNum_ = FieldMapManager.USE_CARD_INIT;
					result = FieldMapManager.USE_CARD_RETURN_STATE_RETURN;
				}
			}
			catch (Exception ex)
			{
				// An exception ends the call with result still THIS, leaving whatever state had
				// been reached, so that state runs again on the next call. Details print only when
				// DEBUG_PRINT is set.
				if (AppData.DEBUG_PRINT)
				{
					Console.WriteLine("use card exe num=" + this.useCardExeNum_);
					Console.WriteLine(ex.StackTrace);
				}
			}
			return result;
		}
	}
}
