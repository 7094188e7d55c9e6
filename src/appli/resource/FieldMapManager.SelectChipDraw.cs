/*
 * Draws the overlay shown when a map panel is selected, in two passes keyed by
 * selectMapChipExeNum_. The first pass runs for every state except INIT. It clips to the map view
 * and draws the selected chip, together with any chips joined to it, centred on screen. Over that
 * go the command menu, a name plate and a bottom info strip chosen by the panel's defType. In the
 * EXE state, a second pass reads the focused command and its own sub-state field to pick and draw
 * one sub-window: office service change, fish change or picture book, hotel cook change, food
 * throwing, or its result. Rows register touch areas through GameView.addTouch with the row index
 * ORed into 131072, and each window sets an offset with setOffsetPos that is reset to (0, 0)
 * before the next part draws.
 */
using appli.surface;
using mySystem.ui;
using System;
using System.Collections.Generic;

namespace appli.resource {
	public partial class FieldMapManager {
		/// <summary>
		/// Called with the target Graphics for each draw. Besides drawing, it advances
		/// AppData.KeyAnimeT_ and registers touch rectangles, so the set of touch areas depends on
		/// which branches run in this call.
		/// </summary>
		private void drawSelectMapChip( mySystem.ui.Graphics g ) {
			try {
				// In the INIT state nothing is drawn, and the trailing dialog draw is skipped as
				// well.
				if ( this.selectMapChipExeNum_ == SELECT_MAP_CHIP_INIT ) {
					return;
				}

				// The flag is set true right before the test, so this block runs on every call
				// that gets past the INIT check, whatever the state is, and the flag is always
				// false afterwards.
				this.flashDrawFlag_ = true;
				if ( ( ( this.selectMapChipExeNum_ == SELECT_MAP_CHIP_SELECT ) || flashDrawFlag_ ) ) {
					this.flashDrawFlag_ = false;

					// Clip height is the usable game height, less the top of the view area and 15
					// + 18 more pixels. For example, a usable height of 320 with MAP_VIEW_AREA_Y
					// of 40 gives a clip 247 pixels tall.
					this.gc_.setClip( g,
							  MAP_VIEW_AREA_X,
							  MAP_VIEW_AREA_Y,
							  MAP_VIEW_AREA_W,
							  ( view_.getGameHeight() - view_.getSideSoftHeight() ) - MAP_VIEW_AREA_Y - 15 - 18 );

					// The background image and both bars are drawn before the chips so that the
					// chips and the menu paint on top of them.
					this.gc_.drawImage( g, this.ap_.getMapImg( 50 ), 0, 0 );

					this.updateOffscreenTopBar( g, true );
					this.updateOffscreenBottomBar( g, true );

					// pc holds the top-left position that centres one chip-sized box in a 240-wide
					// area as tall as the usable game height. The selected chip is drawn there.
					int[] pc = MyCanvas.getAnchorPos( MapChip2.CHIP_SIZE_W,
					   MapChip2.CHIP_SIZE_H,
					   0,
					   0,
					   240,
					   ( view_.getGameHeight() - view_.getSideSoftHeight() ),
					  MyCanvas.ANCHOR_CENTER );

					//そのポジションの情報から
					MapChip2 gm = getMapChip( this.selectPanelPos_.x, this.selectPanelPos_.y );
					// A connectID of -1 means the chip stands alone and is drawn once at pc. Any
					// other value gathers every joined chip and draws them as a group.
					if ( ( gm.connectID != -1 ) ) {
						List<Object> vector = new List<object>();
						//ここで結合している床の情報がvecに入る
						searchConnectChip( vector,
						   gm.connectID,
						   this.selectPanelPos_.x,
						   this.selectPanelPos_.y );

						// The searchFindFlag of every cell is reset to false here, right after the
						// search, and again after drawing, so no cell keeps a set flag once this
						// block ends.
						for ( int j = 0; ( j < this.mapData.Length ); j++ ) {
							for ( int n = 0; ( n < this.mapData[j].Length ); n++ ) {
								this.mapData[j][n].searchFindFlag = false;
							}
						}

						// The selected chip's position is the origin for the group. Each joined
						// chip is drawn at its offset from this chip, added to pc.
						int pos_x = gm.pos.x;
						int pos_y = gm.pos.y;

						//繋がってるチップの数でループする
						for ( int n = 0; ( n < vector.Count ); n++ ) {
							MapChip2 mapchip = (MapChip2)vector[n];
							// Each joined chip is inserted with object type 1 and id n, its index
							// in vector, so that the sorted entries can be mapped back to the chip
							// after Zsort.
							this.insertGameObject( 1,
							   n,
							   mapchip.pos.x,
							   MapChip2.CHIP_SIZE_W,
							   mapchip.pos.y,
							   0,
							   true );
						}
						this.Zsort();

						// Only entries whose GOBJP_TYPE is 1 are drawn, in Z-sorted order.
						// GOBJP_ID is the vector index given at insertion.
						for ( int j = 0; ( j < this.ZSrotList.Length ); j++ ) {
							int[] s = this.ZSrotList[j];
							if ( ( s[GOBJP_TYPE] == 1 ) ) {
								MapChip2 mapchip = (MapChip2)vector[s[GOBJP_ID]];
								// Example: pc[0] is 104 and a joined chip lies 32 to the right of
								// the selected one, so it is drawn at x 136.
								int x_p = mapchip.pos.x - pos_x + pc[0];
								int y_p = mapchip.pos.y - pos_y + pc[1];
								mapchip.draw( g, x_p, y_p );
							}
						}
						// The sorted list is emptied once it has been drawn, so its entries do not
						// remain for another pass.
						this.ZSrotListClear();

						for ( int j = 0; ( j < this.mapData.Length ); j++ ) {
							for ( int n = 0; ( n < this.mapData[j].Length ); n++ ) {
								this.mapData[j][n].searchFindFlag = false;
							}
						}
					} else {
						// A single chip is drawn at the centred position with no sorting.
						gm.draw( g, pc[0], pc[1] );
					}

					// The menu appears only when a command table exists and the first row's id is
					// not COMMAND_NONE. Rows are 19 pixels apart from y 42, and the focused row
					// takes its background from x 86 of the menu image instead of x 0.
					if ( ( ( this.selectMapCommand_ != null )
							   && ( this.selectMapCommand_[0][0] != COMMAND_NONE ) ) ) {
						for ( int j = 0; ( j < this.selectMapCommand_.Length ); j++ ) {
							//選択位置の色
							if ( ( j == this.selectMapChipFocus_ ) ) {
								this.gc_.drawImage( g, this.ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), 4, 42 + ( j * 19 ), 86, 113, 86, 18 );
							}
							else {
								this.gc_.drawImage( g, this.ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ), 4, 42 + ( j * 19 ), 0, 113, 86, 18 );
							}

							//文字色
							if ( ( this.selectMapCommand_[j][1] == AppData.YES ) ) {
								// Column 1 of a command row sets the text colour: YES gives black,
								// and anything else gives light grey, which marks the row as
								// unavailable.
								this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
							}
							else {
								this.gc_.setColor( g, 208, 208, 208 );
							}
							// Column 0 of a command row is the command id. It also indexes
							// selectMapCommandList_ to get the label, which is centred in the
							// 86-pixel row.
							this.gc_.drawAnchorString(
							   g,
							   selectMapCommandList_[this.selectMapCommand_[j][0]],
							   4, 56 + ( j * 19 ), 86, 0,
							   MyCanvas.ANCHOR_WIDTH_CENTER
							);
							if ( this.selectMapCommand_[j][0] == COMMAND_CHANGE_FISH ) {
								bool flag2 = false;
								// The scan starts at index 1, so entry 0 of the picture book never
								// sets the flag. Any later entry whose new-icon column is YES
								// does.
								for ( int n = 1; ( n < this.ap_.player.fishPictureBook.Length ); n++ ) {
									if ( ( this.ap_.player.fishPictureBook[n][appli.obj.Player.FISHING_NEW_ICON] == AppData.YES ) ) {
										flag2 = true;
									}
								}
								//もし新しい魚を釣っていてかつ、NEWを点滅させるとき
								if ( flag2
								   && this.blink_.getFlag() ) {
									// The icon sits at x 2 on the fish-change row and shows only
									// on frames when blink_ reports true, which makes it flash.
									this.gc_.drawImage(
									   g,
									   this.ap_.getCommonImg( AppData.COMMON_IMG_NEW_ICON ),
									   2, 42 + ( j * 19 )
									);
								}
							}

							// A menu row takes touches only while the panel's own sub-process is
							// idle. That is OFFICE_INIT for an info office, HOTEL_INIT for a
							// hotel, and, for a fishing area, both the fish-change and add-food
							// states at INIT. Other defTypes register no menu touches here.
							if ( ( ( ( this.selectPanel_.defType == MapChip2.DEF_TYPE_INFO_OFFICE )
										 && ( this.officeExeNum_ == OFFICE_INIT ) )
									|| ( ( ( this.selectPanel_.defType == MapChip2.DEF_TYPE_FISHING_AREA )
											   && ( this.fishChangeExeNum_ == FISH_CHANGE_INIT ) )
											 && ( this.addFoodExeNum_ == ADD_FOOD_INIT ) )
									|| ( ( this.selectPanel_.defType == MapChip2.DEF_TYPE_HOTEL )
											 && ( this.hotelProExeNum_ == HOTEL_INIT ) ) ) ) {
								// The touch rectangle is 64 pixels wide, narrower than the
								// 86-pixel row image. The row index j is ORed into 131072 as the
								// id.
								appli.surface.GameView.addTouch(
								   g,
								   9,
								   4,
								   ( 42 + ( j * 19 ) ),
								   64,
								   19,
								   ( 131072 | j )
								);
							}
						}

						//下キー点滅
						if ( ( this.ap_.subEvent.Count <= 0 ) ) {
							// The shared counter advances once per drawn frame, and only while the
							// subEvent list is empty. It wraps at 100000 so it never overflows.
							AppData.KeyAnimeT_++;
							AppData.KeyAnimeT_ %= 100000;
						}
						// The arrow's x switches between 86 and 87 every 6 ticks: KeyAnimeT_ 0 to
						// 5 gives 86, and 6 to 11 gives 87. Its y follows the focused menu row.
						this.gc_.drawImage( g, this.ap_.getCommonImg( AppData.COMMON_IMG_COMMON ), ( 4 + ( ( ( AppData.KeyAnimeT_ / 6 ) % 2 ) )
						   + ( 86 - 4 ) ), ( 49 + ( 19 * this.selectMapChipFocus_ ) ), 174, 50, 16, 10 );
					}

					//建物の名前を出してるとこ
					string str = string.Empty;

					// Chip type 31 takes a fixed string table entry for its name, and later a
					// fixed explanation. Every other panel looks up its name by event type and
					// level.
					if ( ( this.selectPanel_.chipType == 31 ) ) {
						str = AppData.STRTBL[AppData.STR_UMI];
					}
					else {
						str = this.ap_.panelEventList[this.selectPanel_.getEventType()].panelName[this.selectPanel_.getLv()];
					}
					// The plate is built from three parts around a centre of x 120: a 22-pixel
					// left cap, a middle stretched to the text width, and a 22-pixel right cap.
					// For a text width of 60, these go at x 68, 90 and 150.
					int string_W = this.gc_.getFont().stringWidth( str );
					this.gc_.drawImage( g,
					   this.ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ),
					  120 - ( string_W / 2 ) - 22, 21, 0, 39, 22, 20 );
					this.gc_.drawImage( g,
					   this.ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ),
					  120 - ( string_W / 2 ), 21, 22, 39, string_W, 20 );
					this.gc_.drawImage( g,
					   this.ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ),
					  120 + ( string_W / 2 ), 21, 213, 39, 22, 20 );
					this.gc_.setColor( g, 12, 76, 109 );
					this.gc_.drawAnchorString( g, str, 0, 36, 240, 0, MyCanvas.ANCHOR_WIDTH_CENTER );

					// The info strip is 58 pixels tall and sits just above the same 15 + 18 pixel
					// band used by the clip. A usable height of 320 puts it at y 229.
					int buyside_pos_y = ( ( ( view_.getGameHeight() - view_.getSideSoftHeight() ) - 15 ) - 18 ) - 58;
					this.gc_.drawImage( g, this.ap_.getCommonImg( AppData.COMMON_IMG_MENU_LIST ),
					  0, buyside_pos_y, 0, 131, 240, 58 );

					// Only one strip layout is drawn, checked in this order: chip type 31, info
					// office, hotel, event type 0, then the general stats layout.
					if ( this.selectPanel_.chipType == 31 ) {
						this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
						this.gc_.drawAnchorString(
						   g,
						   AppData.STRTBL[AppData.STR_UMI_EXPL],
							0,
							( buyside_pos_y + 35 ),
							240,
							0, MyCanvas.ANCHOR_WIDTH_CENTER
						);
					}
					else if ( ( this.selectPanel_.defType == MapChip2.DEF_TYPE_INFO_OFFICE ) ) {
						this.gc_.setColor( g, 50, 131, 174 );

						int text_y = ( buyside_pos_y + 19 );
						this.gc_.drawString( g, AppData.STRTBL[AppData.STR_RYOUKIN], 49, text_y );
						this.gc_.drawString( g, AppData.STRTBL[AppData.STR_NENKAN_RAIKYAKU], 49, ( text_y + 16 ) );
						this.gc_.drawString( g, AppData.STRTBL[AppData.STR_UPKEEP], 49, ( ( text_y + 16 ) + 16 ) );

						int fee = 0;
						int cost_num = 0;
						// The office rank is read once, outside the loop, and scales the upkeep of
						// each installed service.
						int rank_num = this.ap_.player.stateList[( appli.obj.Player.STATE_CUSTOM_OFFICE )];
						for ( int i = 0; ( i < this.selectPanel_.setInfoOffice.Count ); i++ ) {
							int[] setting_place = (int[])this.selectPanel_.setInfoOffice[i];
							fee += this.ap_.officeList[setting_place[0]].price;

							// Upkeep multiplier in percent by rank: rank 3 gives 105, rank 4 gives
							// 120, rank 5 gives 150 and rank 6 gives 200. Any other rank,
							// including 2 or below, stays at 100.
							int bonus_rank = 100;
							if ( ( 2 < rank_num ) ) {
								if ( ( rank_num == 3 ) ) {
									bonus_rank = 105;
								}
								if ( ( rank_num == 4 ) ) {
									bonus_rank = 120;
								}
								if ( ( rank_num == 5 ) ) {
									bonus_rank = 150;
								}
								if ( ( rank_num == 6 ) ) {
									bonus_rank = 200;
								}
							}
							// Example: a cost of 2550 at rank 4 gives 2550 × 120 = 306000.
							// Dividing by 100 gives 3060, and the next two steps truncate that to
							// 3000, so each service adds a whole multiple of 100.
							int cost_by_rank = ( this.ap_.officeList[setting_place[0]].cost * bonus_rank );
							int mem_money = ( cost_by_rank / 100 );
							mem_money /= 100;
							mem_money *= 100;
							cost_num += mem_money;
						}
						// The three values are fee, yearly guests and monthly upkeep. Each is
						// right-aligned in a 138-pixel column starting at x 49, one 16-pixel line
						// apart, beside the labels drawn above.
						string[] string_w = {
											   MyCanvas.commaSeparate(fee)+AppData.STRTBL[AppData.STR_YEN],
											   MyCanvas.commaSeparate(this.selectPanel_.infoOfficeGuest)+AppData.STRTBL[AppData.STR_NIN],
											   AppData.STRTBL[AppData.STR_MONTH_SLA_S]+MyCanvas.commaSeparate(cost_num)+AppData.STRTBL[AppData.STR_YEN]
										   };
						this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );//黒色
						for ( int n = 0; ( n < string_w.Length ); n++ ) {
							this.gc_.drawAnchorString(
							   g,
							   string_w[n],
							   49, ( text_y + ( n * 16 ) ),
							   138, 0, MyCanvas.ANCHOR_RIGHT
							);
						}
					}
					else if ( this.selectPanel_.defType == MapChip2.DEF_TYPE_HOTEL )
					{
						int text_y = buyside_pos_y + 19;
						this.gc_.setColor( g, 50, 131, 174 );
						this.gc_.drawString( g, AppData.STRTBL[AppData.STR_RYOUKIN], 49, text_y );
						this.gc_.drawString( g, AppData.STRTBL[AppData.STR_NENKAN_RAIKYAKU], 49, ( text_y + 16 ) );
						this.gc_.drawString( g, AppData.STRTBL[AppData.STR_UPKEEP], 49, ( ( text_y + 16 ) + 16 ) );

						int fee = 0;	//料金
						int cost_num = 0;	//維持費
						// Hotel totals add price and cost directly with no rank scaling. The
						// upkeep line uses a literal prefix instead of the STR_MONTH_SLA_S entry
						// that the office strip uses.
						for ( int i = 0; ( i < this.selectPanel_.setHotelInfo.Count ); i++ ) {
							int[] setting_place = (int[])this.selectPanel_.setHotelInfo[i];
							fee += this.ap_.hotelList[setting_place[0]].price;
							cost_num += this.ap_.hotelList[setting_place[0]].cost;
						}

						string[] string_w = {
											  MyCanvas.commaSeparate(fee)+AppData.STRTBL[AppData.STR_YEN],
											  MyCanvas.commaSeparate(this.selectPanel_.hotelComeGuest)+AppData.STRTBL[AppData.STR_NIN],
											  "月/ "+MyCanvas.commaSeparate(cost_num)+AppData.STRTBL[AppData.STR_YEN]
										  };

						this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
						for ( int k = 0; ( k < string_w.Length ); k++ ) {
							this.gc_.drawAnchorString(
							   g,
							   string_w[k],
							   49, ( text_y + ( k * 16 ) ),
							   138, 0, MyCanvas.ANCHOR_RIGHT
							);
						}
					}
					else if ( this.selectPanel_.getEventType() == 0 ) {
						// Event type 0 shows only one centred message instead of the stats.
						this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
						this.gc_.drawAnchorString(
						   g,
						   AppData.STRTBL[AppData.STR_HARVEST_NOTHING],
						   0,
						   ( buyside_pos_y + 35 ),
						   240,
						   0, MyCanvas.ANCHOR_WIDTH_CENTER
						);
					}
					else {
						int text_y = buyside_pos_y + 19;

						this.gc_.setColor( g, 50, 131, 174 );

						// The three stat labels go at x 25, 95 and 165. Each value is
						// right-aligned in a 23-pixel box starting at x 54, 124 or 206.
						this.gc_.drawString( g, AppData.STRTBL[AppData.STR_NINKI], 25, text_y );
						this.gc_.drawString( g, AppData.STRTBL[AppData.STR_KANKYOU], 95, text_y );
						this.gc_.drawString( g, AppData.STRTBL[AppData.STR_CHIMEIDO], 165, text_y );

						this.gc_.setColor( g, mySystem.ui.MyCanvas.DEFAULT_COLOR_BLACK );
						this.gc_.drawAnchorString(
						   g,
						   string.Empty + this.selectPanel_.defParamSightseeing,
						   54, text_y,
						   23, 0, MyCanvas.ANCHOR_RIGHT
						);
						this.gc_.drawAnchorString(
						   g,
						   string.Empty + selectPanel_.defParamNature,
						   124, text_y,
						   23, 0, MyCanvas.ANCHOR_RIGHT
						);
						this.gc_.drawAnchorString(
						   g,
						   string.Empty + selectPanel_.defPramaPopular,
						   206, text_y,
						   23, 0, MyCanvas.ANCHOR_RIGHT
						);

						int ypos_ofst = 0;
						// The join-effect line appears only when the connection bonus is positive.
						// It shares y with the harvest and fishing rows' upper line, at
						// buyside_pos_y + 35.
						if ( 0 < this.selectPanelConnectAddRatio_ ) {
							ypos_ofst = 0;
							this.gc_.setColor( g, 50, 131, 174 );
							String string_buf = AppData.STRTBL[AppData.STR_JOIN_EFFECT] + " +" + this.selectPanelConnectAddRatio_ + AppData.STRTBL[AppData.STR_PER_UP];
							// The full string is measured only to centre it across the game width.
							// It is then drawn in three pieces, each starting at the previous
							// piece's end, so the label and suffix can be blue while the number is
							// black.
							int[] join_pc = MyCanvas.getAnchorPos( this.gc_.getFont().stringWidth( string_buf ),
															0, 0, 0,
															view_.getGameWidth(), 0,
															MyCanvas.ANCHOR_WIDTH_CENTER );

							this.gc_.drawString(
							   g,
							   AppData.STRTBL[AppData.STR_JOIN_EFFECT],
							   join_pc[0], buyside_pos_y + 35 );
							this.gc_.setColor( g, 50, 131, 174 );
							string int_string_p = " " + this.selectPanelConnectAddRatio_ + string.Empty;
							this.gc_.setColor( g, mySystem.ui.MyCanvas.DEFAULT_COLOR_BLACK );
							this.gc_.drawString( g, int_string_p, join_pc[0] + this.gc_.getFont().stringWidth( AppData.STRTBL[AppData.STR_JOIN_EFFECT] ), buyside_pos_y + 35 );

							this.gc_.setColor( g, 50, 131, 174 );
							this.gc_.drawString(
							   g, AppData.STRTBL[AppData.STR_PER_UP],
							   join_pc[0] + this.gc_.getFont().stringWidth( ( AppData.STRTBL[AppData.STR_JOIN_EFFECT] + int_string_p ) ),
							   buyside_pos_y + 35
							);
						}

						if ( ( this.selectPanel_.defType == MapChip2.DEF_TYPE_GROUND ) ) {
							int food_value = 0;
							int work_value = 0;

							for ( int number = 0;
							   ( number
							   < this.ap_.panelEventList[this.selectPanel_.getEventType()].harvestRate.Length ); number++ ) {
								// A harvest entry counts only if its harvest id is not negative
								// and the panel level reaches harvestGetLv − 1. For example, an
								// entry with harvestGetLv 3 needs level 2 or higher.
								if ( ( ( 0 <= this.ap_.panelEventList[this.selectPanel_.getEventType()].harvestList[number] )
										   && ( ( this.ap_.panelEventList[this.selectPanel_.getEventType()]
									   .harvestGetLv[number] - 1 )
										   <= this.selectPanel_.getLv() ) ) ) {
									// Each counted entry's rate is added to the food total or the
									// work total by its type. Entries of any other type are
									// ignored.
									int harvest_type_now = appli.script.PanelData
										.harvestTypeList[this.ap_.panelEventList[this.selectPanel_.getEventType()].harvestList[number]];

									if ( ( harvest_type_now == appli.script.PanelData.HARVEST_TYPE_FOOD ) ) {
										food_value += this.ap_.panelEventList[this.selectPanel_.getEventType()].harvestRate[number];
									}
									if ( ( harvest_type_now == appli.script.PanelData.HARVEST_TYPE_WORK ) ) {
										work_value += this.ap_.panelEventList[this.selectPanel_.getEventType()].harvestRate[number];
									}
								}
							}

							//食材
							int text_w = ( buyside_pos_y + 51 );
							this.gc_.setColor( g, 50, 131, 174 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_HARVEST_NUM], 19, text_w );
							// An offset of 20 shifts the icons, numbers and unit labels that
							// follow 20 pixels to the right. The heading drawn just before it is
							// not shifted, and the offset is cleared again after the last unit
							// label.
							this.gc_.setOffsetPos( 20, 0 );
							this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
							this.gc_.drawImage( g, this.ap_.getCommonImg( AppData.COMMON_IMG_HARVEST_ICON ), 61, ( text_w - 14 ) + ypos_ofst + 1, 32, 0, 16, 16 );
							this.gc_.drawAnchorString( g, string.Empty + food_value, 76, text_w + ypos_ofst, 24, 0, MyCanvas.ANCHOR_RIGHT );
							this.gc_.drawImage( g, this.ap_.getCommonImg( AppData.COMMON_IMG_HARVEST_ICON ), 136, ( text_w - 14 ) + ypos_ofst + 1, 0, 0, 16, 16 );
							this.gc_.drawAnchorString( g, string.Empty + work_value, 151, text_w + ypos_ofst, 24, 0, MyCanvas.ANCHOR_RIGHT );
							this.gc_.setColor( g, 50, 131, 174 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_KO], 103, text_w );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_KO], 178, text_w );
							this.gc_.setOffsetPos( 0, 0 );
						}

						// Fishing areas show the number of fish entries, which is the count of
						// setFishInfo, and the sum of their fish counts.
						if ( ( this.selectPanel_.defType == MapChip2.DEF_TYPE_FISHING_AREA ) ) {
							int text_w = ( buyside_pos_y + 40 );

							this.gc_.drawImage( g, this.ap_.getCommonImg( AppData.COMMON_IMG_PARAM_ICON ), 54, text_w, 36, 0, 12, 12 );
							this.gc_.setColor( g, 50, 131, 174 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_SAKANA], 71, text_w + 12 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_SYURYUI], 113, text_w + 12 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_HIKI], 167, text_w + 12 );
							this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );

							this.gc_.drawAnchorString( g, this.selectPanel_.setFishInfo.Count + string.Empty,
							   84, text_w + 12, 28, 0, MyCanvas.ANCHOR_RIGHT );

							int fish_num = 0;
							for ( int i = 0; ( i < this.selectPanel_.setFishInfo.Count ); i++ ) {
								int[] setting_place = (int[])this.selectPanel_.setFishInfo[i];
								fish_num += setting_place[MapChip2.SET_FISH_INFO_FISH_NUM];
							}

							this.gc_.drawAnchorString(
							   g, string.Empty + fish_num,
							   138, text_w + 12,
							   28, 0, MyCanvas.ANCHOR_RIGHT
							);
						}

						// The offset is cleared for every branch, and setDefDrawArea then removes
						// the clip set at the start of this pass.
						this.gc_.setOffsetPos( 0, 0 );
					}

					MyCanvas.setDefDrawArea( g );
				}

				// Second pass for the EXE state, drawn over the first. A null command table
				// returns at once, which also skips the dialog draw.
				if ( ( this.selectMapChipExeNum_ == SELECT_MAP_CHIP_EXE ) ) {
					if ( this.selectMapCommand_ == null ) {
						return;
					}

					// The sub-window is chosen by the command id in column 0 of the focused menu
					// row. Going to the fishing area draws nothing in this pass.
					if ( ( this.selectMapCommand_[this.selectMapChipFocus_][0] == COMMAND_GO_FISHING_AREA ) ) {
						//釣り場へ移動するときはダイアログだけ描く
					}
					else if ( ( this.selectMapCommand_[this.selectMapChipFocus_][0] == COMMAND_INFO_CHANGE_SERVICE ) ) {
						// While any subEvent is pending, the office window is not drawn, and the
						// early return also skips the dialog draw for this call.
						if ( ( 0 < this.ap_.subEvent.Count ) ) {
							return;
						}
						if ( ( this.officeExeNum_ == OFFICE_SELECT ) ) {
							int window_w = 228;
							int window_h = 182;
							int[] pos = AppData.drawWindow( g,
							  -1,
							  AppData.STRTBL[AppData.STR_SERVICE_HENKOU],
							   window_w, window_h,
							   1,
							   null
							);
							this.gc_.setOffsetPos( pos[0], pos[1] );

							AppData.drawBox( g, 10, 42, 207, 120 );

							this.gc_.setColor( g, 255, 184, 97 );
							this.gc_.fillRect( g, 14, 46 + ( this.officeFocus_ * 19 ), 199, 19 );

							this.gc_.setColor( g, 169, 169, 169 );
							this.gc_.drawString( g, "現在のサービス", 26, 37 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_RYOUKIN], 175, 37 );

							// The office rank sets how many service slots exist. With rank 5 and 2
							// services installed, the text shows 3 more are possible, and the list
							// below is capped at 3 rows: the two services plus one add row.
							int cal_rank = this.ap_.player.stateList[appli.obj.Player.STATE_CUSTOM_OFFICE];
							bool flag2 = false;
							if ( ( this.selectPanel_.setInfoOffice.Count < cal_rank ) ) {
								flag2 = true;
							}
							if ( ( flag2 == true ) ) {
								this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
								this.gc_.drawAnchorString(
								   g, string.Empty + ( cal_rank - this.selectPanel_.setInfoOffice.Count ) + AppData.STRTBL[AppData.STR_SYU_TUIKA_KANOU],
								   144, 178,
								   69, 0, MyCanvas.ANCHOR_RIGHT
								);
							}

							if ( ( this.selectPanel_.setInfoOffice.Count + 1 ) < cal_rank ) {
								cal_rank = ( this.selectPanel_.setInfoOffice.Count + 1 );
							}
							for ( int i = 0; ( i < cal_rank ); i++ ) {
								if ( ( i < this.selectPanel_.setInfoOffice.Count ) ) {
									this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
									int[] setting_place = (int[])this.selectPanel_.setInfoOffice[i];
									string str = this.ap_.officeList[setting_place[0]].name;
									this.gc_.drawString(
									   g,
									   str,
									   27, 61 + ( i * 19 )
									);
									this.gc_.drawAnchorString(
									   g, MyCanvas.commaSeparate( this.ap_.officeList[setting_place[0]].price ) + AppData.STRTBL[AppData.STR_YEN],
									   167, 61 + ( i * 19 ),
									   41, 0, MyCanvas.ANCHOR_WIDTH_CENTER
									);
									// The drawing offset is set by setOffsetPos, but the touch
									// rectangle adds drawOffsetPos by hand so it lines up with the
									// drawn row.
									appli.surface.GameView.addTouch(
									   g,
									   10,
									   14 + MyCanvas.drawOffsetPos_x,
									   46 + ( i * 19 ) + MyCanvas.drawOffsetPos_y,
									   199, 19,
									   ( 131072 | i )
									);
									continue;
								}
								// A row past the installed services is the add row, drawn in blue.
								// It registers a touch with the same id scheme, so input can tell
								// it apart only by its index.
								this.gc_.setColor( g, 28, 28, 255 );
								this.gc_.drawString( g, AppData.STRTBL[AppData.STR_SERVICE_TUIKA], 27, 61 + ( i * 19 ) );
								appli.surface.GameView.addTouch(
								   g,
								   10,
								   ( 14 + MyCanvas.drawOffsetPos_x ),
								   ( 46 + ( i * 19 ) + MyCanvas.drawOffsetPos_y ),
								   199, 19,
								   ( 131072 | i )
								);
							}

							this.gc_.setOffsetPos( 0, 0 );
						}
						else if ( ( this.officeExeNum_ == OFFICE_LIST_SELECT ) ) {
							// The page count is the list length divided by 6, rounded up. For
							// example, 13 entries give 13 / 6 = 2 with a remainder of 1, so 3
							// pages.
							int allListCount = this.officeList_.Count;
							int pageMax = allListCount / 6;
							if ( 0 < allListCount - ( pageMax * 6 ) ) {
								pageMax++;
							}
							String title = AppData.STRTBL[AppData.STR_SERVICE_HENKOU];
							// The page indicator, for example "2/3", is added to the title only
							// when there is more than one page.
							if ( ( ( 1 < pageMax ) && ( 0 < pageMax ) ) ) {
								title += "  " + ( this.officePageFocus_ + 1 ) + "/" + pageMax;
							}
							int window_w = 228;
							int window_h = 182;
							int[] pc = AppData.drawWindow(
							   g,
							   -1,
							  title, window_w, window_h,
							   1, null
							);
							this.gc_.setOffsetPos( pc[0], pc[1] );

							// Left and right arrows show only when there are several pages to move
							// between.
							if ( ( 1 < pageMax ) ) {
								AppData.smallLRMoveArrow(
								   g,
								   AppData.ARROW_TYPE_M,
								   AppData.MOVE_LR_ARROW_LR,
								   20, 6,
								   ( window_w - 40 ),
								   true
								);
							}

							AppData.drawBox( g, 10, 42, 207, 120 );

							this.gc_.setColor( g, 169, 169, 169 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_MEISYOU], 36, 37 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_RYOUKIN], 125, 37 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_UPKEEP], 171, 37 );
							this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );

							int pageSlct_ListNum = 0;
							if ( 0 < this.officeList_.Count ) {
								this.gc_.setColor( g, 255, 184, 97 );
								this.gc_.fillRect( g, 14, 46 + ( this.officeChangeFocus_ * 19 ), 199, 19 );
								// Each page covers list indexes from page × 6 up to five beyond
								// it. pageSlct_ListNum restarts at 0 each page, so row y and touch
								// id are relative to the page, and the highlight uses
								// officeChangeFocus_ as a row within the page.
								for ( int j = this.officePageFocus_ * 6; j < ( ( this.officePageFocus_ * 6 ) + 6 ); j++ ) {
									if ( j < this.officeList_.Count ) {
										int[] setting_place = (int[])this.officeList_[j];
										appli.script.InfoOffice machine_data_office = this.ap_.officeList[setting_place[0]];

										this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
										//文字=施設名「サービスの種類」
										this.gc_.drawString( g, machine_data_office.name, 18, ( 61 + ( pageSlct_ListNum * 19 ) ) );

										this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLUE );
										//計料金部分
										String string_goukei = MyCanvas.commaSeparate( machine_data_office.price ) + AppData.STRTBL[AppData.STR_YEN];
										this.gc_.drawAnchorString(
										   g, string_goukei,
										   106, ( 61 + ( pageSlct_ListNum * 19 ) ),
										   54, 0, MyCanvas.ANCHOR_RIGHT
										);

										this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_RED );

										//維持費部分
										int rank_num = this.ap_.player.stateList[appli.obj.Player.STATE_CUSTOM_OFFICE];
										// Upkeep uses the same rank multiplier and hundreds
										// truncation as the office info strip, so the listed cost
										// matches what a new service would add there.
										int rank_no = 100;
										if ( ( 2 < rank_num ) ) {
											if ( ( rank_num == 3 ) ) {
												rank_no = 105;
											}
											if ( ( rank_num == 4 ) ) {
												rank_no = 120;
											}
											if ( ( rank_num == 5 ) ) {
												rank_no = 150;
											}
											if ( ( rank_num == 6 ) ) {
												rank_no = 200;
											}
										}
										int cost_num = ( machine_data_office.cost * rank_no ) / 100;
										cost_num /= 100;
										cost_num *= 100;
										this.gc_.drawAnchorString(
										   g, MyCanvas.commaSeparate( cost_num ) + AppData.STRTBL[AppData.STR_YEN],
										   159, ( 61 + ( pageSlct_ListNum * 19 ) ),
										   54, 0, MyCanvas.ANCHOR_RIGHT
										);
										appli.surface.GameView.addTouch(
										   g,
										   10,
										   14 + MyCanvas.drawOffsetPos_x,
										   46 + ( pageSlct_ListNum * 19 ) + MyCanvas.drawOffsetPos_y,
										   199, 19,
										   ( 131072 | pageSlct_ListNum )
										);
										pageSlct_ListNum++;
									}
								}
							}
							//サービスが無い時の表示の仕方
							else {
								this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
								// An empty office list draws only a centred message, with no
								// highlight and no touch rows.
								this.gc_.drawAnchorString( g, AppData.STRTBL[AppData.STR_NO_ADD_SERVICE], 0, 61, window_w, 0, MyCanvas.ANCHOR_WIDTH_CENTER );
							}

							this.gc_.setOffsetPos( 0, 0 );
						}
					}
					else if ( ( this.selectMapCommand_[this.selectMapChipFocus_][0] == COMMAND_CHANGE_FISH ) ) {
						// The fish list window is drawn in both the INIT and SELECT sub-states of
						// fish change.
						if ( ( ( this.fishChangeExeNum_ == FISH_CHANGE_SELECT ) || ( this.fishChangeExeNum_ == FISH_CHANGE_INIT ) ) ) {
							int window_w = 228;
							int window_h = 182;
							int[] window_data = AppData.drawWindow(
							   g,
							   -1, AppData.STRTBL[AppData.STR_SAKANA_HENKOU], window_w, window_h,
							   1, null
							);
							this.gc_.setOffsetPos( window_data[0], window_data[1] );
							AppData.drawBox( g, 9, 42, 204, 120 );
							this.gc_.setColor( g, 169, 169, 169 );
							this.gc_.drawString( g, "現在の魚", 26, 37 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_KAZU], 190, 37 );

							bool flag2 = false;
							// The remaining-slots message appears only while fewer fish entries
							// are set than fishChangeSetMaxNum_ allows.
							if ( ( this.selectPanel_.setFishInfo.Count < this.fishChangeSetMaxNum_ ) ) {
								flag2 = true;
							}
							if ( ( flag2 == true ) ) {
								this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
								this.gc_.drawAnchorString(
								  g, string.Empty + ( this.fishChangeSetMaxNum_ - this.selectPanel_.setFishInfo.Count ) + AppData.STRTBL[AppData.STR_SYU_TUIKA_KANOU],
								  144, 178,
								  69, 0, MyCanvas.ANCHOR_RIGHT
								);
							}
							// Rows shown are the smaller of the slot maximum and the entry count
							// plus one. For example, a maximum of 10 with 3 entries shows 4 rows,
							// the last being the add row.
							int fish_nm_disp = this.fishChangeSetMaxNum_;

							if ( ( this.selectPanel_.setFishInfo.Count + 1 ) < this.fishChangeSetMaxNum_ ) {
								fish_nm_disp = ( this.selectPanel_.setFishInfo.Count + 1 );
							}

							// With 4 rows, scroll_max is 3, and 3 − 5 ≤ 0, so the bar is drawn
							// full with position 0, maximum 0 and view 1. Only lists longer than 6
							// rows get a movable bar.
							int scroll_pos = this.fishChangeWorkFocus_;
							int scroll_max = fish_nm_disp - 1;
							if ( scroll_pos < 0 ) {
								scroll_pos = 0;
							}
							int scroll_view = 6;
							if ( ( scroll_max - 5 ) <= 0 ) {
								scroll_pos = 0;
								scroll_max = 0;
								scroll_view = 1;
							}
							AppData.drawVerticalScroll( g, 222, 138, 5, 119, scroll_pos, scroll_max, scroll_view );

							// The cursor row is fishChangeFocus_ minus fishChangeWorkFocus_
							// whenever that difference is from 0 to 5. Otherwise it stays at the
							// raw fishChangeFocus_ value.
							int cursor_row = this.fishChangeFocus_;
							for ( int j = 0; ( j < 6 ); j++ ) {
								if ( ( this.fishChangeWorkFocus_ + j ) == this.fishChangeFocus_ ) {
									cursor_row = j;
								}
							}

							this.gc_.setColor( g, MyCanvas.DEFAULT_CURSOR_COLOR );
							this.gc_.fillRect( g,
								14,
							  ( 47 + ( cursor_row * 19 ) ),
								195,
								17
							);

							int viewy = 0;
							// The window shows up to six list indexes from fishChangeWorkFocus_.
							// viewy counts only the rows actually drawn, so entries whose fish id
							// equals ERR_NUM are skipped, and the rows below move up to fill the
							// gap.
							for ( int j = this.fishChangeWorkFocus_; ( j < ( this.fishChangeWorkFocus_ + 6 ) ); j++ ) {
								if ( ( j < fish_nm_disp ) ) {
									if ( ( j < this.selectPanel_.setFishInfo.Count ) ) {
										int[] setting_place = (int[])this.selectPanel_.setFishInfo[j];
										if ( ( setting_place[MapChip2.SET_FISH_INFO_FISH_ID] != AppData.ERR_NUM ) ) {
											this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
											this.gc_.drawString( g, this.ap_.defFishData[setting_place[MapChip2.SET_FISH_INFO_FISH_ID]].name, 27, ( 61 + ( viewy * 19 ) ) );
											this.gc_.drawAnchorString( g, string.Empty + setting_place[MapChip2.SET_FISH_INFO_FISH_NUM], 175, ( 61 + ( viewy * 19 ) ), 43, 0, MyCanvas.ANCHOR_WIDTH_CENTER );
											appli.surface.GameView.addTouch(
											   g,
											   11,
											   14 + MyCanvas.drawOffsetPos_x, 47 + ( viewy * 19 ) + MyCanvas.drawOffsetPos_y, 195, 17,
											   ( 131072 | j )
											);
											viewy++;
										}
										// Existing entries skip the add-row code below, whether or
										// not they were drawn.
										continue;
									}
									//魚資源を増やす
									this.gc_.setColor( g, 28, 28, 255 );
									this.gc_.drawString( g, AppData.STRTBL[AppData.STR_ADD_SAKANA], 27, 61 + ( viewy * 19 ) );
									appli.surface.GameView.addTouch(
									  g,
									   11,
									   14 + MyCanvas.drawOffsetPos_x,
									   47 + ( viewy * 19 ) + MyCanvas.drawOffsetPos_y,
									   195, 17,
									   ( 131072 | j )
									);
									viewy++;
								}
							}
							this.gc_.setOffsetPos( 0, 0 );
						}

						// Picture-book list for choosing a fish, checked separately from the
						// branch above.
						if ( ( this.fishChangeExeNum_ == FISH_CHANGE_LIST_SELECT ) ) {
							int window_w = 221;
							int window_h = 171;
							int number = 0;
							String title_str = string.Empty;
							title_str = AppData.STRTBL[AppData.STR_ZUKAN];

							// The page count is the entry count divided by 6, rounded up. A null
							// book leaves it at 0, so no title suffix and no arrows appear.
							if ( ( null != this.fishPictureBook_ ) ) {
								number = this.fishPictureBook_.Count / 6;
								if ( ( 0 != this.fishPictureBook_.Count % 6 ) ) {
									number++;
								}
								if ( ( 0 < number ) ) {
									title_str += "  " + ( this.pictureBookPageFocus_ + 1 ) + "/" + number;
								}
							}
							int[] pos =
							   AppData.drawWindow( g, AppData.WINDOW_TYPE_INFO, title_str,
							   window_w, window_h,
							   1,
							   null );
							this.gc_.setOffsetPos( pos[0], pos[1] );
							if ( ( 0 != number ) ) {
								AppData.smallLRMoveArrow(
								   g,
								   AppData.ARROW_TYPE_M,
								   AppData.MOVE_LR_ARROW_LR,
								   20,
								   6,
								   ( window_w - 40 ), true
								);
							}

							this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_GRAY );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_SAKANA_NAMAE], 35, 36 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_TURI_SU], 101, 36 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_SAIDAI_SIZE], 158, 36 );
							this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );

							// A null book and an empty book show different centred messages. Only
							// a non-empty book draws the total, the cursor and the rows.
							if ( ( null == this.fishPictureBook_ ) ) {
								this.gc_.drawAnchorString( g, AppData.STRTBL[AppData.STR_FISHING_ZERO], 0, 0, window_w, window_h, MyCanvas.ANCHOR_CENTER );
							} else if ( ( this.fishPictureBook_.Count <= 0 ) ) {
								this.gc_.drawAnchorString( g, AppData.STRTBL[AppData.STR_NO_ADD_SAKANA], 0, 0, window_w, window_h, MyCanvas.ANCHOR_CENTER );
							} else {
								this.gc_.drawAnchorString( g, AppData.STRTBL[AppData.STR_ZEN] + this.fishPictureBook_.Count + AppData.STRTBL[AppData.STR_SYURUI],
								   143, 166,
								   61, 0, MyCanvas.ANCHOR_RIGHT );
								this.gc_.setColor( g, MyCanvas.DEFAULT_CURSOR_COLOR );
								this.gc_.fillRect( g, 17, 49 + ( this.pictureBookFocus_ * 16 ), 188, 16 );

								this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
								int row = 0;
								// Rows here are 16 pixels tall. Index 2 of each entry selects the
								// fish definition, which gives the icon column (sizeCategory × 16)
								// and the name. The catch count and maximum size come from
								// Player's column constants.
								for ( int j = this.pictureBookPageFocus_ * 6; ( j < ( ( this.pictureBookPageFocus_ * 6 ) + 6 ) ); j++ ) {
									if ( ( j < this.fishPictureBook_.Count ) ) {
										int[] setting_place = (int[])this.fishPictureBook_[j];

										this.gc_.drawImage( g, this.ap_.getCommonImg( AppData.COMMON_IMG_FISH_ICON ),
										   17,
										   49 + ( row * 16 ),
										   ( this.ap_.defFishData[setting_place[2]].sizeCategory * 16 ),
										   0,
										   16,
										   16
										);
										this.gc_.drawString( g, this.ap_.defFishData[setting_place[2]].name, 36, 60 + ( row * 16 ) + 1 + 1 );
										this.gc_.drawAnchorString( g, setting_place[appli.obj.Player.FISHING_NUM] + AppData.STRTBL[AppData.STR_KAI],
										   86, 61 + ( row * 16 ) + 1,
										   38, 0, MyCanvas.ANCHOR_RIGHT );
										this.gc_.drawAnchorString( g,
										   setting_place[appli.obj.Player.FISHING_MAX_SIZE] + AppData.STRTBL[AppData.STR_CM],
										   145, 61 + ( row * 16 ) + 1,
										   59,
										   0, MyCanvas.ANCHOR_RIGHT );
										appli.surface.GameView.addTouch(
												g,
												10,
												17 + MyCanvas.drawOffsetPos_x,
												49 + ( row * 16 ) + MyCanvas.drawOffsetPos_y,
												188, 16,
												( 131072 | row )
										 );
										row++;
									}
								}
							}
							this.gc_.setOffsetPos( 0, 0 );
						}
					}
					else if ( ( this.selectMapCommand_[this.selectMapChipFocus_][0] == COMMAND_CHANGE_SERVICE ) ) {
						if ( ( 0 < this.ap_.subEvent.Count ) ) {
							return;
						}
						// The hotel cook window follows the same layout and slot logic as the
						// office service window, with its own focus and list.
						if ( ( this.hotelProExeNum_ == HOTEL_SELECT ) ) {
							int window_w = 228;
							int window_h = 182;
							int[] pos = AppData.drawWindow( g,
							   -1,
							   AppData.STRTBL[AppData.STR_COOK_HENKOU],
							   window_w, window_h,
							   1,
							   null );
							this.gc_.setOffsetPos( pos[0], pos[1] );

							AppData.drawBox( g, 10, 42, 207, 120 );

							this.gc_.setColor( g, 255, 184, 97 );
							this.gc_.fillRect( g, 14, 46 + ( this.hotelSelectFocus_ * 19 ), 199, 19 );

							this.gc_.setColor( g, 169, 169, 169 );
							this.gc_.drawString( g, "現在の料理", 26, 37 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_RYOUKIN], 175, 37 );

							// Chip types 18, 19 and 20 each take their own slot maximum from
							// MapChip2. Any other chip type leaves setMax at 0, so no message and
							// no rows are drawn.
							int setMax = 0;
							if ( ( this.selectPanel_.chipType == 18 ) ) {
								setMax = MapChip2.SET_HOTEL_LV_1_MAX;
							}
							if ( ( this.selectPanel_.chipType == 19 ) ) {
								setMax = MapChip2.SET_HOTEL_LV_2_MAX;
							}
							if ( ( this.selectPanel_.chipType == 20 ) ) {
								setMax = MapChip2.SET_HOTEL_LV_3_MAX;
							}
							bool flag2 = false;
							if ( ( this.selectPanel_.setHotelInfo.Count < setMax ) ) {
								flag2 = true;
							}
							if ( ( flag2 == true ) ) {
								this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
								this.gc_.drawAnchorString(
								   g, string.Empty + ( setMax - this.selectPanel_.setHotelInfo.Count ) + AppData.STRTBL[AppData.STR_SYU_TUIKA_KANOU],
								   144, 178,
								   69,
								   0, MyCanvas.ANCHOR_RIGHT
								);
							}

							// As with offices, the rows are capped at the installed count plus
							// one, which leaves room for a single add row.
							if ( ( this.selectPanel_.setHotelInfo.Count + 1 ) < setMax ) {
								setMax = ( this.selectPanel_.setHotelInfo.Count + 1 );
							}
							for ( int i = 0; ( i < setMax ); i++ ) {
								if ( ( i < this.selectPanel_.setHotelInfo.Count ) ) {
									this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
									int[] setting_place = (int[])this.selectPanel_.setHotelInfo[i];
									string str = this.ap_.hotelList[setting_place[0]].name;
									this.gc_.drawString(
									   g,
									   str,
									   27, 61 + ( i * 19 )
									);
									this.gc_.drawAnchorString(
									   g,
									   MyCanvas.commaSeparate( this.ap_.hotelList[setting_place[0]].price ) + AppData.STRTBL[AppData.STR_YEN],
									   167, 61 + ( i * 19 ),
									   41, 0, MyCanvas.ANCHOR_WIDTH_CENTER
									);
									appli.surface.GameView.addTouch(
									   g,
									   10,
									   14 + MyCanvas.drawOffsetPos_x,
									   46 + ( i * 19 ) + MyCanvas.drawOffsetPos_y,
									   199, 19,
									   ( 131072 | i )
									);
									continue;
								}
								this.gc_.setColor( g, 28, 28, 255 );
								this.gc_.drawString( g, AppData.STRTBL[AppData.STR_ADD_COOK], 27, 61 + ( i * 19 ) );
								appli.surface.GameView.addTouch(
								   g,
								   10,
								   ( 14 + MyCanvas.drawOffsetPos_x ),
								   ( 46 + ( i * 19 ) + MyCanvas.drawOffsetPos_y ),
								   199, 19,
								   ( 131072 | i )
								);
							}

							this.gc_.setOffsetPos( 0, 0 );
						}
						// The hotel list pages in sixes, like the office list, but shows raw
						// upkeep with no rank scaling.
						if ( ( this.hotelProExeNum_ == HOTEL_LIST_SELECT ) ) {
							int allListCount = this.hotelSelectList_.Count;
							int pageMax = allListCount / 6;
							if ( 0 < allListCount - ( pageMax * 6 ) ) {
								pageMax++;
							}
							String title = AppData.STRTBL[AppData.STR_COOK_HENKOU];
							if ( ( ( 1 < pageMax ) && ( 0 < pageMax ) ) ) {
								title += "  " + ( this.hotelPageFocus_ + 1 ) + "/" + pageMax;
							}
							int window_w = 228;
							int window_h = 182;
							int[] pos = AppData.drawWindow( g,
							   -1,
							   title, window_w, window_h,
							   1,
							   null
							);
							this.gc_.setOffsetPos( pos[0], pos[1] );
							if ( ( 1 < pageMax ) ) {
								AppData.smallLRMoveArrow(
								   g,
								   AppData.ARROW_TYPE_M,
								   AppData.MOVE_LR_ARROW_LR,
								   20, 6,
								   ( window_w - 40 ),
								   true
								);
							}
							AppData.drawBox( g, 10, 42, 207, 120 );
							this.gc_.setColor( g, 169, 169, 169 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_MEISYOU], 36, 37 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_RYOUKIN], 125, 37 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_UPKEEP], 171, 37 );
							this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );

							int pageSlct_ListNum = 0;
							// hotelFocus_ is used as a row index within the current page to place
							// the highlight bar.
							if ( 0 < this.hotelSelectList_.Count ) {
								this.gc_.setColor( g, 255, 184, 97 );
								this.gc_.fillRect( g, 14, 46 + ( this.hotelFocus_ * 19 ), 199, 19 );
								for ( int j = this.hotelPageFocus_ * 6; j < ( ( this.hotelPageFocus_ * 6 ) + 6 ); j++ ) {
									if ( j < this.hotelSelectList_.Count ) {
										int[] setting_place = (int[])this.hotelSelectList_[j];
										appli.script.HotelList machine_data_hotel = this.ap_.hotelList[setting_place[0]];

										this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
										this.gc_.drawString( g, machine_data_hotel.name, 18, ( 61 + ( pageSlct_ListNum * 19 ) ) );
										//計料金部分
										this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLUE );
										String string_goukei = MyCanvas.commaSeparate( machine_data_hotel.price ) + AppData.STRTBL[AppData.STR_YEN];
										this.gc_.drawAnchorString(
										   g, string_goukei,
										   106, ( 61 + ( pageSlct_ListNum * 19 ) ),
										   54, 0, MyCanvas.ANCHOR_RIGHT
										);
										//維持費部分
										this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_RED );
										this.gc_.drawAnchorString(
										   g, MyCanvas.commaSeparate( machine_data_hotel.cost ) + AppData.STRTBL[AppData.STR_YEN],
										   159, ( 61 + ( pageSlct_ListNum * 19 ) ),
										   54, 0, MyCanvas.ANCHOR_RIGHT
										);
										appli.surface.GameView.addTouch(
										   g,
										   10,
										   ( 14 + MyCanvas.drawOffsetPos_x ),
										   ( 46 + ( pageSlct_ListNum * 19 ) + MyCanvas.drawOffsetPos_y ),
										   199, 19,
										   ( 131072 | pageSlct_ListNum )
										);
										pageSlct_ListNum++;
									}
								}
							}
							//サービスが無い時の表示の仕方
							else {
								this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
								this.gc_.drawAnchorString( g, AppData.STRTBL[AppData.STR_NO_ADD_COOK], 0, 61, window_w, 0, MyCanvas.ANCHOR_WIDTH_CENTER );
							}

							this.gc_.setOffsetPos( 0, 0 );
						}
					}
					else if ( ( this.selectMapCommand_[this.selectMapChipFocus_][0] == COMMAND_ADD_FOOD ) ) {
						if ( ( 0 < this.ap_.subEvent.Count ) ) {
							return;
						}
						// Food throwing shares one window across the select, throwing and
						// throw-end sub-states. A small side-view scene is drawn inside a clipped
						// area.
						if ( ( ( this.addFoodExeNum_ == ADD_FOOD_SELECT )
						   || ( this.addFoodExeNum_ == ADD_FOOD_THROW_FOOD )
						   || ( this.addFoodExeNum_ == ADD_FOOD_THROW_END ) ) ) {
							//エサまく
							int window_w = 232;
							int window_h = 156;
							int[] wid_l = AppData.drawWindow( g,
							  AppData.WINDOW_TYPE_NORMAL,
							  "エサをまく",
							  window_w, window_h,
							  1,
							  null
							);
							GameView view = GameView.getInstance();

							// Drawing is limited to the 217 × 74 inner area, 8 pixels in from the
							// window's left and 26 down from its top, so the scene cannot spill
							// over the frame.
							MyCanvas.setDrawArea( g, wid_l[0] + 8, wid_l[1] + 26, 217, 74 );
							int[] pi = MyCanvas.getAnchorPos( window_w, window_h,
							   0, 0,
							   240, 240,
							   MyCanvas.ANCHOR_CENTER );
							int[] pj = MyCanvas.getAnchorPos( window_w, window_h,
							   0, 0,
							   240,
							   240,
							   MyCanvas.ANCHOR_CENTER );
							// pi and pj are the same centred position at first. pj is then moved
							// down by half of the height beyond 240 left after VIEW_Y and the
							// 33-pixel band. If that remaining height is 280, pj[1] − pi[1] is 20.
							pj[1] += ( view.getGameHeight() - VIEW_Y - 18 - 15 - 240 ) / 2;
							// The camera position is a negated pixel position multiplied by 4096.
							// The vertical part adds the centring shift to 112, so the scene
							// follows the window when the screen is taller.
							this.miniWindowCamera_.setPos( -( 78 * 4096 ), -( ( 112 + ( pj[1] - pi[1] ) ) * 4096 ) );
							MyCanvas.setCamera( this.miniWindowCamera_ );

							// Drawing order inside the camera sets overlap: the back map layer,
							// thrown food, splashes, the front map layer, then the fishing
							// player's animation.
							MyCanvas.useCamera();
							this.ap_.fishAreaMana.drawSideScrollMap( g,
								FishAreaManager.SIDE_SCROLL_DRAW_STATE_BACK );

							// Food appears only after the player animation's pass count reaches 2.
							// At most throwCount_'s pass count items are shown, limited by the
							// addFoods_ size, and items whose drawFlag is false are skipped.
							if ( 2 <= this.ap_.fishAreaMana.fishPlayer_.animeCount.getPassCount() ) {
								int throw_num = this.throwCount_.getPassCount();
								for ( int k = 0; ( k < throw_num ); k++ ) {
									if ( ( k < this.addFoods_.Count ) ) {
										appli.objectBase.ObjectBase addFood =
										   (appli.objectBase.ObjectBase)this.addFoods_[k];
										if ( addFood.drawInfo.drawFlag ) {
											this.gc_.drawImage( g,
											   this.ap_.getCommonImg( AppData.COMMON_IMG_HARVEST_ICON ),
											   addFood.drawInfo.x,
											   addFood.drawInfo.y,
											   16, 0, 16, 16 );
										}
									}
								}
							}
							for ( int k = 0; ( k < this.addFoodSplash_.Count ); k++ ) {
								appli.objectBase.ObjectBase addFoodSplash =
								   (appli.objectBase.ObjectBase)this.addFoodSplash_[k];
								gc_.drawImage( g,
								   this.ap_.getCommonImg( addFoodSplash.drawInfo.imageID ),
								   addFoodSplash.drawInfo, 0, 0 );
							}
							this.ap_.fishAreaMana.drawSideScrollMap( g,
								FishAreaManager.SIDE_SCROLL_DRAW_STATE_FRONT );
							ap_.fishAreaMana.fishPlayer_.drawAnime( g, this.ap_.getCommonImg(), AppData.fishManAnime[this.ap_.fishAreaMana.fishPlayer_.drawInfo.animeState] );
							// The cooler box uses a 22 × 23 sprite once the animation has passed
							// twice during select or throw. Otherwise, and always at throw end, it
							// uses the smaller 17 × 14 sprite.
							if ( ( this.addFoodExeNum_ == ADD_FOOD_THROW_FOOD ) ||
							   ( this.addFoodExeNum_ == ADD_FOOD_SELECT ) ) {
								if ( 2 <= this.ap_.fishAreaMana.fishPlayer_.animeCount.getPassCount() ) {
									this.gc_.drawImage( g, this.ap_.getCommonImg( AppData.COMMON_IMG_COOLER_BOX ),
									   -47, -26, 0, 0, 22, 23 );
								} else {
									this.gc_.drawImage( g, this.ap_.getCommonImg( AppData.COMMON_IMG_COOLER_BOX ),
									   -42, -17, 23, 9, 17, 14 );
								}
							} else if ( this.addFoodExeNum_ == ADD_FOOD_THROW_END ) {
								this.gc_.drawImage( g, this.ap_.getCommonImg( AppData.COMMON_IMG_COOLER_BOX ),
								   -42, -17, 23, 9, 17, 14 );
							}

							// The camera and clip are released before the frame and text are drawn
							// in window coordinates.
							MyCanvas.unuseCamera();
							MyCanvas.setDefDrawArea( g );

							this.gc_.setOffsetPos( wid_l[0], wid_l[1] ); //これがないと座標がずれる

							this.gc_.setColor( g, 47, 61, 67 );
							this.gc_.drawRect( g, 7, 25, 218, 75 );

							// The balloon bobs: its y comes from balloonPosTable_, whose index
							// advances once every two counts and wraps at the table length.
							if ( this.addFoodAddFishCheck_ ) {
								this.gc_.drawImage( g,
								   this.ap_.getCommonImg( AppData.COMMON_IMG_BALLOON ),
								   147,
								   ( 70 + this.balloonPosTable_[this.addFoodNewFishBalloonCount_ / 2
									 % this.balloonPosTable_.Length] ),
								   0, 60, 50, 20 );
							}

							// The amount row shows during select and throwing. Its touch area and
							// arrows are added only in select, and the cursor box marks the number
							// when addFoodDicedeFocus_ is 0.
							if ( ( this.addFoodExeNum_ == ADD_FOOD_SELECT ) ||
							   ( this.addFoodExeNum_ == ADD_FOOD_THROW_FOOD ) ) {
								this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
								this.gc_.drawString( g, AppData.STRTBL[AppData.STR_ESA_WO], 50, 122 );
								if ( ( this.addFoodExeNum_ == ADD_FOOD_SELECT ) ) {
									appli.surface.GameView.addTouch(
									   g,
									   3,
									   ( 98 + MyCanvas.drawOffsetPos_x ),
									   ( 110 + MyCanvas.drawOffsetPos_y ),
									   28, 13,
									   131072,
									   mySystem.surface.TouchOption.create().margin( 60, 60, 10, 10 )
									);

									AppData.smallLRMoveArrow(
									   g,
									   AppData.ARROW_TYPE_M,
									   AppData.MOVE_LR_ARROW_LR,
									   92, 112, 36,
									   ( this.addFoodExeNum_ == ADD_FOOD_SELECT ),
									   mySystem.surface.TouchOption.create( mySystem.surface.TouchOption.FLAG_THROUGH ).margin( 60, 10, 20, 20 ),
									   mySystem.surface.TouchOption.create( mySystem.surface.TouchOption.FLAG_THROUGH ).margin( 5, 60, 20, 20 )
									);
								}
								if ( ( this.addFoodDicedeFocus_ == 0 ) ) {
									this.gc_.setColor( g, MyCanvas.DEFAULT_CURSOR_COLOR );
									this.gc_.fillRect( g, 98, 110, 28, 13 );
									this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
								}
								this.gc_.drawAnchorString( g, string.Empty + this.addFoodFocus_, 97, 122, 32, 0, MyCanvas.ANCHOR_WIDTH_CENTER );
								this.gc_.drawString( g, AppData.STRTBL[AppData.STR_KO_TOUNYU], 138, 122 );
							} else {
								// The result message slides by the animation value divided by 10,
								// so a value of 35 draws 3 pixels lower, and the clip hides any
								// part outside the 22-pixel band. Word focus 0, 1 or 2 picks the
								// no-effect, pollution or more-fish message.
								int slideY = this.addFoodEndFontAnime_ / 10;
								this.gc_.setClip( g, 12, 104, 210, 22 );
								if ( ( this.addFoodWordFocus_ == 0 ) ) {
									this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
									this.gc_.drawAnchorString( g, AppData.STRTBL[AppData.STR_KOUKA_NASI], 0, 122 + slideY, window_w, 0, MyCanvas.ANCHOR_WIDTH_CENTER );
								}
								if ( ( this.addFoodWordFocus_ == 1 ) ) {
									this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_RED );
									this.gc_.drawAnchorString( g, AppData.STRTBL[AppData.STR_KANKYOUGA_S] + this.addFoodPollution_ + AppData.STRTBL[AppData.STR_S_AKKA], 0, 122 + slideY, window_w, 0, MyCanvas.ANCHOR_WIDTH_CENTER );
								}
								if ( ( this.addFoodWordFocus_ == 2 ) ) {
									this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLUE );
									this.gc_.drawAnchorString( g, AppData.STRTBL[AppData.STR_INC_SAKANA], 0, 122 + slideY, window_w, 0, MyCanvas.ANCHOR_WIDTH_CENTER );
								}

								MyCanvas.setDefDrawArea( g );
							}

							// The && binds before ||, so the button cursor shows either in select
							// with decide focus 1, or at any time in throw end.
							if ( ( this.addFoodExeNum_ == ADD_FOOD_SELECT ) && ( this.addFoodDicedeFocus_ == 1 ) ||
							   ( this.addFoodExeNum_ == ADD_FOOD_THROW_END ) ) {
								this.gc_.setColor( g, MyCanvas.DEFAULT_CURSOR_COLOR );
								int[] pos = MyCanvas.getAnchorPos(
								   38, 14, 0,
								   ( window_h - 16 - 2 + 1 - 1 ),
								   window_w,
								   0, MyCanvas.ANCHOR_WIDTH_CENTER
								);
								// This fills directly on g, so the window offset from
								// drawOffsetPos is added by hand.
								g.fillRect(
								   pos[0] + MyCanvas.drawOffsetPos_x,
								   pos[1] + 1 + MyCanvas.drawOffsetPos_y,
								   38, 14
								);
								AppData.drawFingerSelectArrow(
								   g, AppData.ANGLE_LEFT,
								   true, 134, 141
								);
							}
							this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
							this.gc_.drawAnchorString(
							   g, AppData.STRTBL[AppData.STR_KETTEI],
							   0, ( window_h - 5 ),
							   window_w,
							   0, MyCanvas.ANCHOR_WIDTH_CENTER
							);
							// The confirm touch, id 131072 | 1, is registered in the select and
							// throw-end sub-states but not while food is being thrown.
							if ( ( this.addFoodExeNum_ == ADD_FOOD_SELECT ) ||
							   ( this.addFoodExeNum_ == ADD_FOOD_THROW_END ) ) {
								int[] pos = MyCanvas.getAnchorPos( 38, 14, 0,
								   window_h - 16 - 2 + 1 - 1,
								   window_w,
								   0, MyCanvas.ANCHOR_WIDTH_CENTER );
								appli.surface.GameView.addTouch(
								   g,
								   3,
								   pos[0] + MyCanvas.drawOffsetPos_x,
								   pos[1] + 1 + MyCanvas.drawOffsetPos_y,
								   38, 14,
								   131072 | 1,
								   mySystem.surface.TouchOption.create( mySystem.surface.TouchOption.FLAG_TOUCH_F_RECT ).margin( 30, 30, 5, 20 )
								);
							}
							this.gc_.setOffsetPos( 0, 0 );
						}
						//エサまき終わり
						else if ( ( this.addFoodExeNum_ == ADD_FOOD_RESULT ) ||
						   ( this.addFoodExeNum_ == ADD_FOOD_RESULT_END ) ) {
							// The result window lists each fish entry of the panel in rows 16
							// pixels apart.
							int window_w = 231;
							int window_h = 198;
							int[] pos = AppData.drawWindow( g,
								-1,
								AppData.STRTBL[AppData.STR_SAKANA_INC_DETAIL],
								window_w, window_h,
								1,
								null
							);
							this.gc_.setOffsetPos( pos[0], pos[1] );

							this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_GRAY );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_NAMAE], 42, 36 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_GOUKEI], 112, 36 );
							this.gc_.drawString( g, AppData.STRTBL[AppData.STR_ZOUKA], 174, 36 );

							AppData.drawBox( g, 10, 40, 210, 150 );

							for ( int i = 0; ( i < this.selectPanel_.setFishInfo.Count ); i++ ) {
								int[] setting_place = (int[])this.selectPanel_.setFishInfo[i];
								appli.obj.Fish item = this.ap_.defFishData[setting_place[MapChip2.SET_FISH_INFO_FISH_ID]];

								this.gc_.drawImage( g, this.ap_.getCommonImg( AppData.COMMON_IMG_FISH_ICON ), 25, 44 + ( 16 * i ), item.sizeCategory * 16, 0, 16, 16 );
								this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
								this.gc_.drawString( g, item.name, 45, 57 + ( 16 * i ) );

								// The increase amount is added to the shown total only once the
								// row's slide value has dropped to 10 or below. Until then, the
								// total shows the original count while the "+" label slides in.
								int slideY = this.addFoodAddFishAnime_[i] / 10;
								int added = 0;
								if ( ( slideY <= 0 ) ) {
									slideY = 0;
									added = this.addFoodAddFish_[i];
								}
								this.gc_.drawString( g, ( ( this.addFoodAddOrgFishNum_[i] + added ) ) + AppData.STRTBL[AppData.STR_HIKI], 119, 57 + ( 16 * i ) );
								this.gc_.setClip( g, 165, 46 + ( 16 * i ), 41, 16 );
								this.gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLUE );
								// The blue "+N" is drawn only for positive increases, inside a 41
								// × 16 clip per row so the sliding text is cut off. The default
								// area is restored after each row.
								if ( 0 < this.addFoodAddFish_[i] ) {
									this.gc_.drawString( g, "+" + this.addFoodAddFish_[i] + AppData.STRTBL[AppData.STR_HIKI], 174, 57 + ( 16 * i ) + slideY );
								}
								MyCanvas.setDefDrawArea( g );
							}
							this.gc_.setOffsetPos( 0, 0 );
							// A single touch registration with type 2 is made for the whole result
							// window.
							appli.surface.GameView.addTouch( 2 );
						}
					}
				}

				// The dialog is drawn last, over everything else, but only when no early return
				// happened in this call.
				if ( ( this.selectMapChipDialog != null ) ) {
					this.selectMapChipDialog.draw( g );
				}
			}
			catch ( System.Exception ex ) {
				// Any exception ends the draw for this call without being passed on. It is logged
				// with the current state number only when DEBUG_PRINT is set.
				if ( AppData.DEBUG_PRINT ) {
					mySystem.util.Log.println( ex );
					mySystem.util.Log.println( "exe num=" + this.selectMapChipExeNum_ );
				}
			}
		}

	}
}
