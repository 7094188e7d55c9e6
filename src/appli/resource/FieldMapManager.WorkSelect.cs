/*
 * Drives the resource map's construction-selection mode and draws its bars and panels.
 * proWorkSelect is a two-level state machine held in workSelectExeNum_ and workProExeNum_. Each
 * call reads keys, moves the state on, and returns true only on the call that reaches
 * WORK_SELECT_END and resets to WORK_SELECT_INIT. drawWorkSelect reads those two fields plus
 * workList_, workProFocus_ and workProPageFocus_, so it draws whatever state proWorkSelect left.
 * The bottom bar redraws only when its cached values change or flash is set, while the fun-list
 * bar and the panel header redraw on every call.
 */
using mySystem.surface;
using mySystem.lib.geom;
using mySystem.ui;
using mySystem.lib.counter;
using System.Collections.Generic;

namespace appli.resource
{
	// 資源管理システム
	public partial class FieldMapManager
	{
		// 資源管理システムで、自前のコードだけでつくるオフスクリーン部分(OGL仕様)
		private void updateOffscreenBottomBar( mySystem.ui.Graphics front, bool flash )
		{
			// Total cards held across all card entries, used both to detect a change and as the
			// displayed number.
			int cardAllNum;
			
			cardAllNum = 0;
			for( int i = 0; i < ap_.player.cardList.Length; i ++ )
			{
				cardAllNum += ap_.player.cardList[ i ][ appli.obj.Player.CARD_STATE_HAVE_NUM ];
			}
			
			// 基本にアレすると、最適化イイけど、flash という強制更新フラグを作らないといけないので
			// 正しく再描画されないときだけ再描画すればいい
			if( oldFoodNum_ != ap_.player.stateList[ appli.obj.Player.STATE_FOOD_STOCK ] ||
				oldWorkPoint_ != ap_.player.stateList[ appli.obj.Player.STATE_WORK_POINT ] ||
				cardAllNum != oldCardAllNum_ ||
				oldHumanNum_ != ap_.player.stateList[ appli.obj.Player.STATE_GUEST_YEAR ] ||
				flash )
			{
				// Store the values the comparison above checks, so later calls skip the redraw
				// while nothing changes.
				oldFoodNum_ = ap_.player.stateList[ appli.obj.Player.STATE_FOOD_STOCK ];
				oldWorkPoint_ = ap_.player.stateList[ appli.obj.Player.STATE_WORK_POINT ];
				oldCardAllNum_ = cardAllNum;
				oldHumanNum_ = humans_.Count;
				
				// The camera is turned off so the bar is drawn in screen coordinates instead of
				// scrolled map coordinates.
				MyCanvas.unuseCamera();
				
				mySystem.ui.Graphics offcsrem = AppData.offScreenGra;
				
				offcsrem = gc_.getGraphics();
				
				// The bar is 18 px tall and sits directly above the soft-key area at the bottom of
				// the game view.
				int baseY = view_.getGameHeight() - view_.getSideSoftHeight() - 18;
				
				gc_.drawImage( offcsrem, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), 0, baseY, 0, 21, 240, 18 );
				// The four numbers are right-anchored at x 41, 86, 131 and 224 and built from 7x9
				// px digit sprites.
				AppData.drawNumImage( offcsrem, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), "" + ap_.player.stateList[ appli.obj.Player.STATE_FOOD_STOCK ], 41, baseY + 5, 40, 71, 7, 9, 0, AppData.ANCHOR_RIGHT );
				AppData.drawNumImage( offcsrem, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), "" + ap_.player.stateList[ appli.obj.Player.STATE_WORK_POINT ], 86, baseY + 5, 40, 71, 7, 9, 0, AppData.ANCHOR_RIGHT );
				AppData.drawNumImage( offcsrem, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), "" + cardAllNum, 131, baseY + 5, 40, 71, 7, 9, 0, AppData.ANCHOR_RIGHT );
				AppData.drawNumImage( offcsrem, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), "" + ap_.player.stateList[ appli.obj.Player.STATE_GUEST_YEAR ], 224, baseY + 5, 40, 71, 7, 9, 0, AppData.ANCHOR_RIGHT );

				gc_.setClip( front, 0, 222, 240, 18 );
				// Restores the default drawing area after the clip set on the line above.
				mySystem.ui.MyCanvas.setDefDrawArea( front );
			}
		}
		
		// 資源管理システムで、自前のコードだけでつくるオフスクリーン部分(OGL仕様)
		private void updateOffscreenFunListBar( mySystem.ui.Graphics front, bool flash )
		{
			// This 15 px bar sits just above the 18 px bottom bar, hence 33 = 18 + 15.
			int baseY = view_.getGameHeight() - view_.getSideSoftHeight() - 33;
			
			gc_.setClip( front, 0, baseY, 240, 15 );
			gc_.drawImage( front, ap_.getCommonImg( AppData.COMMON_IMG_FUN_LIST ), 0, baseY, 0, 0, 240, 15 );
			mySystem.ui.MyCanvas.setDefDrawArea( front );
			
			// Each entry gets a 59 px wide column with two 38 px gauges: one at baseY+4 from exp
			// index 0 and MAN_LV, and one at baseY+10 from index 1 and WOMAN_LV.
			for( int i = 0; i < funExpList.Length; i ++ )
			{
				int x, pw;
				
				x = 59 * i;
				
				// The fill is experience as a percent of the level's threshold, then scaled to 38
				// px. getFunLvUpRate never returns less than 30, so this never divides by zero.
				// Example: 45 exp at level 2 gives 45*100/60 = 75, then 38*75/100 = 28 px, with
				// integer truncation at each step.
				pw = funExpList[ i ][ 0 ] * 100 / getFunLvUpRate( funExpList[ i ][ MAN_LV ] );
				pw = 38 * pw / 100;
				
				gc_.drawImage( front, ap_.getCommonImg( AppData.COMMON_IMG_FUN_LIST ), 18 + x, baseY + 4, 0, 15, pw, 3 );
				
				pw = funExpList[ i ][ 1 ] * 100 / getFunLvUpRate( funExpList[ i ][ WOMAN_LV ] );
				pw = 38 * pw / 100;

				gc_.drawImage( front, ap_.getCommonImg( AppData.COMMON_IMG_FUN_LIST ), 18 + x, baseY + 10, 38, 15, pw, 3 );
			}
			
			// Floating add-number objects are drawn after the gauges so they stay on top.
			for( int i = 0; i < funExpAddNum.Count; i ++ )
			{
				appli.objectBase.ObjectBase ob = (appli.objectBase.ObjectBase)funExpAddNum[ i ];
				
				ob.drawFunAddNum( front );
			}
		}
		
		/// <summary>
		/// Draws the header plate for the panel that owns a chip: its name centred on x 120, plus a
		/// second row of three parameters when work is true. A null chip draws nothing.
		/// </summary>
		void drawUpBarPanelInfo( mySystem.ui.Graphics g, MapChip2 chip, bool work )
		{
			if( chip != null )
			{
				MapChip2 _parentChip = null;
				// If no owning panel is found, the chip itself is used so a name can still be
				// shown.
				_parentChip = getParentPanel( chip.Apos.x, chip.Apos.y );
				
				if( _parentChip == null )	// 親がみつかんなかった(は？ッテなるんだけど(´・ω・`))
				{
					_parentChip = chip;
				}

				string panelName = string.Empty;
				// Chip type 31 takes a fixed string instead of the panelEventList lookup.
				if( _parentChip.chipType == 31 )	// 海
				{
					panelName = AppData.STRTBL[ AppData.STR_UMI ];
				}
				else
				{
					// Otherwise the name is indexed by the panel's event type and then its level.
					panelName = ap_.panelEventList[ _parentChip.getEventType() ].panelName[ _parentChip.getLv() ];
				}
				
				// A workFocus other than ERR_NUM means construction is under way; proWorkSelect
				// sets it when work starts.
				if( _parentChip.workFocus != AppData.ERR_NUM )
				{
					panelName += AppData.STRTBL[ AppData.STR_S_KOUZITYU ];
				}
				// The width is measured after the suffix is added, so the plate fits the full
				// text.
				int panelNameW = gc_.getFont().stringWidth( panelName );
				
				// The plate is built from three slices: a 22 px left cap ending at 120 - w/2, a
				// middle strip stretched to the text width, and a right cap starting at 120 + w/2.
				// With w = 60 the left cap starts at 68, the middle runs from 90 to 150, and the
				// right cap starts at 150.
				gc_.drawImage( g, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST  ), 120 - panelNameW / 2 - 22, 21, 0, 39, 22, 20 );
				gc_.drawImage( g, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST  ), 120 - panelNameW / 2, 21, 22, 39, panelNameW, 20 );
				
				gc_.drawImage( g, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST  ), 120 + panelNameW / 2, 21, 213, 39, 22, 20 );
			
				gc_.setColor( g, 12, 76, 109 );
				gc_.drawAnchorString( g, panelName, 0, 36, 240, 0, mySystem.ui.MyCanvas.ANCHOR_WIDTH_CENTER );
				
				if( work == true )
				{
					// The second row is a 220 px strip followed by an 8 px end piece.
					gc_.drawImage( g, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), 6, 41, 0, 39, 220, 20 );
					gc_.drawImage( g, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), 225, 41, 228, 39, 8, 20 );
					
					gc_.setColor( g, 49, 140, 243 );// アップバーブルー
					
					gc_.drawString( g, AppData.STRTBL[ AppData.STR_NINKI  ], 18, 57 );
					gc_.drawString( g, AppData.STRTBL[ AppData.STR_KANKYOU  ], 96, 57 );
					gc_.drawString( g, AppData.STRTBL[ AppData.STR_CHIMEIDO  ], 162, 57 );
					
					gc_.setColor( g, mySystem.ui.MyCanvas.DEFAULT_COLOR_BLACK );
					// Each value is right-anchored in a 22 px field after its label.
					gc_.drawAnchorString( g, "" + _parentChip.defParamSightseeing, 56, 57, 22, 0, mySystem.ui.MyCanvas.ANCHOR_RIGHT );
					gc_.drawAnchorString( g, "" + _parentChip.defParamNature, 122, 57, 22, 0, mySystem.ui.MyCanvas.ANCHOR_RIGHT );
					gc_.drawAnchorString( g, "" + _parentChip.defPramaPopular, 200, 57, 22, 0, mySystem.ui.MyCanvas.ANCHOR_RIGHT );
				}
			}
		}
		
		/// <summary>
		/// Returns the experience threshold for a level: 30 for level 1 or below (including 0 and
		/// negatives), 60 for 2, 100 for 3 to 10, 200 for 11 to 20, and 300 from 21 up.
		/// </summary>
		public int getFunLvUpRate( int Lv )
		{
			int baseNum = 0;
			
			if( 21 <= Lv )
			{
				baseNum = 300;
			}
			else if( 11 <= Lv && Lv <= 20 )
			{
				baseNum = 200;
			}
			else if( 3 <= Lv && Lv <= 10 )
			{
				baseNum = 100;
			}
			else if( Lv == 2 )
			{
				baseNum = 60;
			}
			else
			{
				baseNum = 30;
			}
			
			return baseNum;
		}
		
		// マップチップに建てる施設を選択させて実際に建てる
		bool proWorkSelect()
		{
			// スクロールしても基本問題はないと思うが(スプライトごと動いているかたち)、
			// 問題は建物のかぶさりがあるので、問題になった場合は消去で対応することになる
			if( workSelectExeNum_ == WORK_SELECT_INIT )
			{
				// The state moves on at once so the prompt is added only once; keys are first read
				// on the next call.
				workSelectExeNum_ = WORK_SELECT_SELECT;
				
				addStewardWindow( AppData.STRTBL[ AppData.STR_KOUZI_PANEL_SENTAKU ], false, appli.objectBase.ObjectBase.HITUJI_TALK_TYPE_WORK );
			}
			else if( workSelectExeNum_ == WORK_SELECT_SELECT )
			{
				gc_.setSoftLabel( string.Empty, AppData.STRTBL[ AppData.STR_MODORU ] );
	
				// Soft key 2 leaves the mode without changing any chip.
				if( gc_.getKeyD( MyCanvas.KEY_SOFT_2 ) == true )			// メニューに戻る
				{
					workSelectExeNum_ = WORK_SELECT_END;
				}
				else
				{
					// 移動し終えたバルーンは削除する
					if( 0 < moveBalloon_.Count )
					{
						// Only the first balloon is advanced per call and it is removed once
						// proBottomWindow returns true, so balloons finish one at a time in list
						// order.
						appli.objectBase.ObjectBase ob = (appli.objectBase.ObjectBase)moveBalloon_[ 0 ];
						if( ob.proBottomWindow() == true )
						{
							moveBalloon_.Remove( ob );
						}
					}
						
					// cursorPro moves the cursor; arrayPos_ is the chip position the later checks
					// use.
					cursorPro( CURSOR_TYPE_3, CURSOR_MODE_NORMAL );// 赤カーソル
					
					if( gc_.getKeyD( MyCanvas.KEY_SELECT ) == true )
					{
						deleteStewardWindow( appli.objectBase.ObjectBase.HITUJI_TALK_TYPE_WORK );
						
						MapChip2 chip = getMapChip();
						
						if( chip != null )
						{
							List<System.Object> searchList = new List<object>();
							
							// Collects the chips that share the selected chip's connectID,
							// starting from the cursor position. In this file each search is
							// followed by initSearchFlag.
							searchConnectChip( searchList, getMapChip().connectID, arrayPos_.x, arrayPos_.y );
							initSearchFlag();
							
							int tourExeCount = 0;
							
							// Counts connected chips with a tour under way; any one of them blocks
							// construction on the whole group.
							for( int i = 0; i < searchList.Count; i ++ )
							{
								MapChip2 cr = (MapChip2)searchList[ i ];
								
								if( cr.tourFlag == AppData.YES )
								{
									tourExeCount ++;
								}
							}
							
							// The checks run in order and the first match shows its message while
							// the state stays WORK_SELECT_SELECT: already under construction, a
							// tour on the group or chip, event type 0, info office, then hotel.
							// Only a chip that passes every check reaches WORK_SELECT_WINDOW.
							if( chip.workFocus != AppData.ERR_NUM )
							{
								addStewardWindow( AppData.STRTBL[ AppData.STR_ALREADY_KOUZI ], true, appli.objectBase.ObjectBase.HITUJI_TALK_TYPE_WORK );
							}
							else if( tourExeCount != 0 || chip.tourFlag == AppData.YES )
							{
								addStewardWindow( AppData.STRTBL[ AppData.STR_NOTKOUZI_TOUR ], true, appli.objectBase.ObjectBase.HITUJI_TALK_TYPE_WORK );
							}
							else if( chip.getEventType() == 0 )
							{
								addStewardWindow( AppData.STRTBL[ AppData.STR_NOTKOUZI_ARECHI ], true, appli.objectBase.ObjectBase.HITUJI_TALK_TYPE_WORK );
							}
							else if( chip.defType == appli.resource.MapChip2.DEF_TYPE_INFO_OFFICE )
							{
								addStewardWindow( AppData.STRTBL[ AppData.STR_NOTKOUZI_ANNAIZYO ], true, appli.objectBase.ObjectBase.HITUJI_TALK_TYPE_WORK );
							}
							else if( chip.defType == appli.resource.MapChip2.DEF_TYPE_HOTEL )
							{
								// The hotel message is prefixed with the panel's defName.
								string addStr = ap_.panelEventList[ chip.getEventType() ].defName;
								addStewardWindow( addStr + AppData.STRTBL[ AppData.STR_WA_KOUZI_DEKINAI ], true, appli.objectBase.ObjectBase.HITUJI_TALK_TYPE_WORK );
							}
							else
							{
								workSelectExeNum_ = WORK_SELECT_WINDOW;
							}
						}
					}
				}
			}
			else if( workSelectExeNum_ == WORK_SELECT_WINDOW )
			{
				// work
				if( workProExeNum_ == WORK_INIT )
				{
					// Built once on entry: sized like openWorkType, prefilled with ERR_NUM, then
					// the eligible work ids are packed at the front. Example: openWorkType [4,
					// ERR_NUM, 7], where 4 is type 0 and 7 is type 1 on a non-fishing chip, gives
					// [4, ERR_NUM, ERR_NUM].
					workList_ = new int[ ap_.player.openWorkType.Length ];
					
					// 端折ってして表示できるようにする
					for( int i = 0; i < workList_.Length; i ++ )
					{
						workList_[ i ] = AppData.ERR_NUM;
					}

					MapChip2 work_chip = getMapChip();
					int add = 0;

					for( int i = 0; i < workList_.Length; i ++ )
					{
						if( ap_.player.openWorkType[ i ] != AppData.ERR_NUM )
						{
							int ii = ap_.player.openWorkType[ i ];
													
							// Type 0 works are allowed on any chip; type 1 only on fishing-area
							// chips.
							if( ap_.workList[ ii ].type == 0 ||
								( work_chip.defType ==	appli.resource.MapChip2.DEF_TYPE_FISHING_AREA
								&& ap_.workList[ ii ].type == 1 ) )
							{
								workList_[ add ] = ii;
								if( AppData.DEBUG_PRINT ) System.Console.WriteLine( add + ":" + i );
								
								add ++;
							}
						}
					}
					
					// Focus and page restart at zero each time the list is built.
					workProFocus_ = 0;
					workProPageFocus_ = 0;
					
					workProExeNum_ = WORK_SELECT;
				}
				else if( workProExeNum_ == WORK_SELECT )
				{
					gc_.setSoftLabel( string.Empty, AppData.STRTBL[ AppData.STR_MODORU ] );
					
					if( gc_.getKeyD( MyCanvas.KEY_SOFT_2 ) == true )
					{
						// Returns to chip selection; WORK_INIT makes the list rebuild for the next
						// chip chosen.
						workSelectExeNum_ = WORK_SELECT_SELECT;
						workProExeNum_ = WORK_INIT;
					}
					else
					{
						// Pages of 5 are counted from the filled entries. For example, 7 entries
						// give 7/5 = 1, plus 1 for the remainder, so 2 pages.
						int ss = 0;
						
						for( int i = 0; i < workList_.Length; i ++ )
						{
							if( workList_[ i ] != AppData.ERR_NUM )
							{
								ss ++;
							}
						}

						int pageNum = ss / 5;
						if( ss % 5 != 0 )
						{
							pageNum ++;
						}
						
						if( 0 < pageNum )
						{
							// Left and right wrap around the pages. Adding pageNum before the
							// modulo keeps page 0 minus 1 from going negative. The keys are
							// skipped when the list is empty, so there is no modulo by zero.
							if( gc_.getKeyDtoA( MyCanvas.KEY_LEFT ) == true ) { workProPageFocus_ = ( workProPageFocus_ - 1 + pageNum ) % pageNum; }
							if( gc_.getKeyDtoA( MyCanvas.KEY_RIGHT ) == true ) { workProPageFocus_ = ( workProPageFocus_ + 1 ) % pageNum; }
						}
						
						// Row focus wraps over 0 to 4 however many rows the page holds. Selecting
						// an empty row does nothing because of the check below.
						if( gc_.getKeyDtoA( MyCanvas.KEY_UP ) == true ) { workProFocus_ = ( workProFocus_ - 1 + 5 ) % 5; }
						if( gc_.getKeyDtoA( MyCanvas.KEY_DOWN ) == true ) { workProFocus_ = ( workProFocus_ + 1 ) % 5; }

						if( gc_.getKeyD( MyCanvas.KEY_SELECT ) == true )
						{
							flashDrawFlag_ = true;

							// Flat index into workList_; for example, page 1 row 2 gives 1*5 + 2 =
							// 7.
							int csr = workProPageFocus_ * 5 + workProFocus_;
							
							if( csr < workList_.Length && workList_[ csr ] != AppData.ERR_NUM && workList_[ csr ] != AppData.ERR_NUM )
							{
								// Only work points are compared. On success the cost comes out of
								// money and the points out of the work-point stat, and both
								// amounts are added to the player's table out column.
								if( ap_.workList[ workList_[ csr ] ].workPoint <= ap_.player.stateList[ appli.obj.Player.STATE_WORK_POINT ] )
								{
									ap_.player.haveMoney -= ap_.workList[ workList_[ csr ] ].workCost;
									
									ap_.player.moneyTableAdd[ appli.obj.Player.TABLE_WORK ][ appli.obj.Player.TABLE_MONEY_OUT  ] += ap_.workList[ workList_[ csr ] ].workCost;
									
									ap_.player.stateList[ appli.obj.Player.STATE_WORK_POINT ] -= ap_.workList[ workList_[ csr ] ].workPoint;
									ap_.player.moneyTableAdd[ appli.obj.Player.TABLE_WORK_POINT ][ appli.obj.Player.TABLE_MONEY_OUT ] += ap_.workList[ workList_[ csr ] ].workPoint;

									MapChip2 work_chip = getMapChip();
									
									// Marks the chip as under construction with its timer at zero;
									// drawUpBarPanelInfo shows the suffix from this field.
									work_chip.workFocus = workList_[ csr ];
									work_chip.workTime = 0;

									addStewardWindow( ap_.workList[ workList_[ csr ] ].workName + AppData.STRTBL[ AppData.STR_WO_KAISI ], false, appli.objectBase.ObjectBase.HITUJI_TALK_TYPE_OTHERS );

									// On a fishing area the same work is copied to every connected
									// chip of the same def type.
									if( work_chip.defType == MapChip2.DEF_TYPE_FISHING_AREA )
									{
										List<System.Object> searchList = new List<object>();
										
										searchEqualDefTypeChip( searchList, MapChip2.DEF_TYPE_FISHING_AREA, work_chip.connectID, work_chip.Apos.x, work_chip.Apos.y );
										initSearchFlag();
										
										for( int i = 0; i < searchList.Count; i ++ )
										{
											MapChip2 cr = (MapChip2)searchList[ i ];
											
											cr.workFocus = work_chip.workFocus;
										}
									}
									// setWorkers runs after all affected chips have their
									// workFocus set.
									setWorkers();
									
									workProExeNum_ = WORK_END;
								}
								else
								{
									// When work points are too low, an OK dialog is created and
									// handled in WORK_DIALOG.
									selectMapChipDialog = EventWindow.createDialogWindow( -1, "資材が足りません", EventWindow.DIALOG_TYPE_OK );
									
									flashDrawFlag_ = true;
									workProExeNum_ = WORK_DIALOG;
								}
							}
						}
					}
				}
				else if( workProExeNum_ == WORK_DIALOG )
				{
					// Stays in the dialog until process reports yes, then returns to the list with
					// the same focus.
					if( selectMapChipDialog.process() == EventWindow.RETURN_STATE_DIALOG_YES )
					{
						workProExeNum_ = WORK_SELECT;			// はいなら元に戻る
						selectMapChipDialog = null;
					}
				}
				
				// Checked after the substate branches, so a WORK_END set during this call reaches
				// the exit check below in the same call.
				if( workProExeNum_ == WORK_END )
				{
					workProExeNum_ = WORK_INIT;
					workSelectExeNum_ = WORK_SELECT_END;
				}
			}
			
			// Shared exit for both cancel and completion: removes the prompt, resets to INIT for
			// the next entry, and returns true once.
			if( workSelectExeNum_ == WORK_SELECT_END )
			{
				deleteStewardWindow( appli.objectBase.ObjectBase.HITUJI_TALK_TYPE_WORK );
				workSelectExeNum_ = WORK_SELECT_INIT;
				
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Draws according to the current state; it draws nothing for INIT or END.
		/// </summary>
		private void drawWorkSelect( mySystem.ui.Graphics g )
		{
			if( workSelectExeNum_ == WORK_SELECT_SELECT )
			{
				drawPanelMap( g, false );
								
				// Clips to the map view and uses the scroll camera, so the cursor sprites move
				// with the map.
				gc_.setClip( g, MAP_VIEW_AREA_X, MAP_VIEW_AREA_Y, MAP_VIEW_AREA_W, MAP_VIEW_AREA_H );
				
				MyCanvas.setCamera( curCamera_ );
				MyCanvas.useCamera();
				
				// The cursor position is stored scaled up by 4096 and divided back down here.
				gc_.drawImage( g, ap_.getCommonImg( AppData.COMMON_IMG_COMMON ), curDrawPos_.x / 4096, curDrawPos_.y / 4096, 136, 31, 12, 18 );
				
				// The highlight is drawn only on the counter's active frames, which makes it
				// blink.
				if( useCardBlinkCount_.countType2() == true )
				{
					if( getMapChip() != null )
					{
						// Converts the chip array position to a diamond-grid screen position: x
						// grows with column minus row, and y with column plus row, each times its
						// step size.
						int blinkX = arrayPos_.x * MapChip2.STEP_X - arrayPos_.y * MapChip2.STEP_X;
						int blinkY = arrayPos_.y * MapChip2.STEP_Y + arrayPos_.x * MapChip2.STEP_Y;
					
						gc_.drawImage( g, ap_.getCommonImg( AppData.COMMON_IMG_COMMON ), blinkX + 31, blinkY + 10, 99, 24, 18, 18 );
					}
				}
				
				MyCanvas.unuseCamera();
				
				// パネル情報
				drawUpBarPanelInfo( g, getMapChip(), true );
				mySystem.ui.MyCanvas.setDefDrawArea( g );
			}
			else if( workSelectExeNum_ == WORK_SELECT_WINDOW )
			{
				drawPanelMap( g, false );
				
				if( workProExeNum_ == WORK_SELECT )
				{
					int win_x, win_y;
					
					// The window is 227 by 169; its screen position comes back from drawWindow.
					win_x = 227;
					win_y = 169;
					
					//------------------------------------------
					// 開放された工事の数を取得
					//------------------------------------------
					
					int workNum = 0;
					
					for( int i = 0; i < ap_.player.openWorkType.Length; i ++ )
					{
						if( ap_.player.openWorkType[ i ] != AppData.ERR_NUM )
						{
							workNum ++;
						}
					}
					
					// Pages of 5 for the title are counted from every open work in openWorkType.
					int workPgNum = workNum / 5;
					if( workNum % 5 != 0 )
					{
						workPgNum ++;
					}
					
					string titleStr = AppData.STRTBL[ AppData.STR_KAIRYOU_KOUZI ];
					
					if( 1 < workPgNum )
					{
						// The "n/m" page marker is shown only when there is more than one page.
						titleStr += " " + ( workProPageFocus_ + 1 ) + "/" + workPgNum;
					}
					
					int[] winParamList = AppData.drawWindow( g, -1, titleStr, win_x, win_y, 1, null );
					
					// Later coordinates are relative to the window content origin returned by
					// drawWindow; it is reset at the end.
					gc_.setOffsetPos( winParamList[ 0 ], winParamList[ 1 ] );
					if( 1 < workPgNum )
					{
						AppData.smallLRMoveArrow( g, AppData.ARROW_TYPE_M, AppData.MOVE_LR_ARROW_LR, 20, 6, win_x - 40, true );
					}
					
					AppData.drawBox( g, 11, 27, 206, 89 );
					AppData.drawBox( g, 11, 122, 206, 40 );
					
					gc_.setColor( g, 60, 100, 200 );
					
					gc_.drawString( g, AppData.STRTBL[ AppData.STR_KANKYOU ], 121, 140 );
					gc_.drawString( g, AppData.STRTBL[ AppData.STR_CHIMEIDO ], 20, 156 );
					gc_.drawString( g, AppData.STRTBL[ AppData.STR_NINKI ], 20, 140 );
					gc_.drawString( g, AppData.STRTBL[ AppData.STR_CARD ], 121, 156 );

					// 取得した作業データを表示する
					int exeWork = AppData.ERR_NUM;
					
					// Focused work id. It stays ERR_NUM when the focus points past the list or at
					// an empty slot, and then no effect icons are drawn.
					if( workProPageFocus_ * 5 + workProFocus_ < workList_.Length )
					{
						exeWork = workList_[ workProPageFocus_ * 5 + workProFocus_ ];
					}
					
					// フォーカスがある工事の情報を取得
					if( workProPageFocus_ * 5 + workProFocus_ < workList_.Length && exeWork != AppData.ERR_NUM )
					{
						int add;
						
						// Each effect is a row of 10x11 icons spaced 11 px apart. The count comes
						// from colWorkIconNum of the magnitude (colCardIconNum for the card rate),
						// and negative values use the sprite 11 px further right.
						add = ap_.workList[ exeWork ].addPoint[ appli.script.WorkList.ADD_NATURE ];
						if( add != 0 )
						{
							for( int j = 0; j < colWorkIconNum( System.Math.Abs( add ) ); j ++ )
							{
								int ycol = 0;
								
								if( add < 0 )
								{
									ycol = 11;
								}
								
								gc_.drawImage( g, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), 164 + j * 11, 129, 141 + ycol, 60, 10, 11 );
							}
						}
						
						add = ap_.workList[ exeWork ].addPoint[ appli.script.WorkList.ADD_POPULAR ];
						if( add != 0 )
						{
							for( int j = 0; j < colWorkIconNum( System.Math.Abs( add ) ); j ++ )
							{
								int ycol = 0;
								
								if( add < 0 )
								{
									ycol = 11;
								}
								
								gc_.drawImage( g, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), 62 + j * 11, 145, 141 + ycol, 60, 10, 11 );
							}
						}
						
						add = ap_.workList[ exeWork ].addPoint[ appli.script.WorkList.ADD_SIGHTSEEING ];
						if( add != 0 )
						{
							for( int j = 0; j < colWorkIconNum( System.Math.Abs( add ) ); j ++ )
							{
								int ycol = 0;
								
								if( add < 0 )
								{
									ycol = 11;
								}
								
								gc_.drawImage( g, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), 62 + j * 11, 129, 141 + ycol, 60, 10, 11 );
							}
						}
						
						add = ap_.workList[ exeWork ].cardCreateRate;
						if( add != 0 )
						{
							for( int j = 0; j < colCardIconNum( System.Math.Abs( add ) ); j ++ )
							{
								int ycol = 0;
								
								if( add < 0 )
								{
									ycol = 11;
								}
								
								gc_.drawImage( g, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), 164 + j * 11, 145, 141 + ycol, 60, 10, 11 );
							}
						}
					}

					gc_.setColor( g, mySystem.ui.MyCanvas.DEFAULT_CURSOR_COLOR );
					// The highlight is drawn before the rows so the text appears on top of it.
					gc_.fillRect( g, 13, 31 + workProFocus_ * 16, 203, 17 );
					
					int viewNum = 0;
					
					// Covers only the current page's 5 slots; viewNum counts the rows actually
					// drawn, so filled rows stack from the top.
					for( int i = workProPageFocus_ * 5; i < workProPageFocus_ * 5 + 5; i ++ )
					{
						if( i < workList_.Length && workList_[ i ] != AppData.ERR_NUM )
						{
							// Registers a touch area for each row, with an id made by ORing a
							// constant with the list index i.
							appli.surface.GameView.addTouch( g, 10, mySystem.ui.MyCanvas.drawOffsetPos_x + 13, mySystem.ui.MyCanvas.drawOffsetPos_y + 31 + viewNum * 16, 203, 17, 131072 | i, TouchOption.create( TouchOption.FLAG_MARKER ) );
							
							// A name is red when work points are too low and black otherwise,
							// matching the test used on select.
							gc_.setColor( g, mySystem.ui.MyCanvas.DEFAULT_COLOR_RED );
							if( ap_.workList[ workList_[ i ] ].workPoint <= ap_.player.stateList[ appli.obj.Player.STATE_WORK_POINT ] )
							{
								gc_.setColor( g, mySystem.ui.MyCanvas.DEFAULT_COLOR_BLACK );
							}
							
							gc_.drawImage( g, ap_.getCommonImg( AppData.COMMON_IMG_HARVEST_ICON ), 146, 32 + viewNum * 16, 0, 0, 16, 16 );
							gc_.drawString( g, ap_.workList[ workList_[ i ] ].workName, 34, 45 + viewNum * 16 );
							gc_.setColor( g, mySystem.ui.MyCanvas.DEFAULT_COLOR_BLUE );
							gc_.drawString( g, "消費", 190, 45 + viewNum * 16 );
							AppData.drawNumImage( g, ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), "" + ap_.workList[ workList_[ i ] ].workPoint, 184, 35 + viewNum * 16, 40, 71, 7, 9, 0, AppData.ANCHOR_RIGHT );
							viewNum ++;
						}
					}
				}
				else
				{
					if( workProExeNum_ == WORK_DIALOG )
					{
						if( selectMapChipDialog != null )
						{
							// The dialog is set to null after yes, hence the check.
							selectMapChipDialog.draw( g );
						}
					}
				}
				
				// Clears the window offset set earlier, so later drawing uses screen coordinates
				// again.
				gc_.setOffsetPos( 0, 0 );
			}
		}
	}
}
