/*
 * Applies a played card's effects to the field map and draws the card-use screen.
 * checkConnectPanel runs several passes over the touched chip's connected group and over the whole
 * grid: it converts chips, builds 2x2 lakes, turns lake or large-river groups of fewer than four
 * into ponds, refreshes waterways, sets area levels and picks one parent per fishing-area group.
 * Each converted chip gets a balloon from createCardEffectBalloon, which drawUseCard animates
 * later. A search and a call to initSearchFlag come in pairs so the next search starts from
 * cleared flags. _getMagicSquareRange and mapArrayRangeCheck test the pattern held in
 * MapChip2.connectPanel[0] against the grid.
 */
using System.Collections.Generic;

using mySystem.lib.counter;
using mySystem.lib.geom;


using mySystem.ui;

using appli.objectBase;


namespace appli.resource
{
	public partial class FieldMapManager
	{
		/// <summary>
		/// Finds the cell under the chip's centre and turns it into isometric screen coordinates, x
		/// = (loc[0]-loc[1])*STEP_X and y = (loc[0]+loc[1])*STEP_Y. It then moves the result 15
		/// right and 10 up so the balloon sits above the tile. For example, cell (3,1) gives x =
		/// 2*STEP_X+15 and y = 4*STEP_Y-10.
		/// </summary>
		ObjectBase createCardEffectBalloon( Vector2D pos ){
			ObjectBase drawObj = new ObjectBase( ObjectBase.OBJ_TYPE_COL_ICON_ANIME );

			int[] loc = AppData.getCellLocation( pos.x + MapChip2.CHIP_SIZE_W/2, pos.y + MapChip2.CHIP_SIZE_H/2 );
			
			drawObj.drawInfo.x = loc[0]*MapChip2.STEP_X-loc[1]*MapChip2.STEP_X;
			drawObj.drawInfo.y = loc[1]*( MapChip2.STEP_Y )+loc[0]*( MapChip2.STEP_Y );
			drawObj.drawInfo.x += 15;
			drawObj.drawInfo.y -= 10;
			
			
			drawObj.moveIconDelayFrame_ = 15;

			// A wait time of 0 makes drawUseCard skip the bobbing offset for this balloon.
			drawObj.moveIconWaitTime = 0;

			drawObj.moveIconDivRate_ = 20;
			
			// The balloon starts hidden; drawUseCard only draws balloons whose moveIconDrawFlag is
			// true.
			drawObj.moveIconDrawFlag = false;

			return drawObj;
		}
		
		/// <summary>
		/// Mutates mapData and the shared card fields (cardChangeType_, cardChangeScrNum_,
		/// waterConnectType_, waterConnectNum_, cardEffectBalloon_). It does this in passes whose
		/// order matters, because each pass reads the chip types and defTypes that the earlier
		/// passes left behind.
		/// </summary>
		private void checkConnectPanel( MapChip2 chip ,bool unConnect ){
			List<object> connect = new List<object>();
			
			// The cell is taken from the chip's centre, not its top-left corner, so that it
			// matches createCardEffectBalloon and the grid.
			int[] pLoc = AppData.getCellLocation( chip.pos.x + MapChip2.CHIP_SIZE_W/2, chip.pos.y + MapChip2.CHIP_SIZE_H/2 );
			
			searchConnectChip( connect, chip.connectID ,pLoc[0], pLoc[1] );

			// Resets the per-chip search flags after each search so that a later search can visit
			// the same chips again.
			initSearchFlag();

			// Gives each chip in the group its index in the group, for MapChip2.connectCheck to
			// read. The index is cleared back to 0 once every change-list entry has been tried.
			for( int j= 0; j< connect.Count; j++ ){
				MapChip2 sChip = ((MapChip2)connect[j]);
				sChip.connectCheckNum = j;
			}

			// Tries every change-list entry against every chip in the group. Any result other than
			// ERR_NUM is the chip type to convert to. Because the loops keep running,
			// cardChangeScrNum_ ends up holding the last entry index that converted any chip.
			for( int i= 0; i< ap_.changeList.Length; i++ ){
				for( int j= 0; j< connect.Count; j++ ){
					MapChip2 sChip = ((MapChip2)connect[j]);
					
					int createId = MapChip2.connectCheck( connect, sChip, ap_.changeList[i] );

					if( createId != AppData.ERR_NUM ){
						cardChangeType_ = CARD_CHANGE_TYPE_CONNECT;
						cardChangeScrNum_ = i;

						cardEffectBalloon_.Add( createCardEffectBalloon( sChip.pos ) );
						// The checker's result 26 is stored as 33 before init.
						if( createId == 26 ){
							createId = 33;
						}						
						sChip.init( createId );
						if( AppData.DEBUG_PRINT ){
							System.Console.WriteLine( "type="+sChip.chipType );
						}
						// defType is worked out again from the new chipType, so the later passes,
						// which filter on defType, see the converted chip.
						sChip.defType = MapChip2.getImgIDtoDefType( sChip.chipType );
					}
				}
			}

			for( int i= 0; i< connect.Count; i++ ){
				MapChip2 sChip = ((MapChip2)connect[i]);
				sChip.connectCheckNum = 0;
			}

			int flagCount = 0;

			// Wherever a cell's connect group fills the whole connectPanel pattern, the cell and
			// the ones to its right, below and below-right become lake tiles, each with a balloon.
			// If the top-left cell is already chip type 44, the block is skipped, so an existing
			// lake is not converted or ballooned twice.
			for( int arrayY= 0; arrayY< mapData.Length; arrayY++ ){
				for( int arrayX= 0; arrayX< mapData[arrayY].Length; arrayX++ ){
					if( mapData[arrayY][arrayX].connectID != -1 && _getMagicSquareRange( mapData[arrayY][arrayX].connectID, arrayX, arrayY ) != null ){
						flagCount++;

						if( mapData[arrayY][arrayX].chipType != 44 ){
							waterConnectType_ = WATER_CONNECT_TYPE_LAKE;
							waterConnectNum_ = 4;
							
							mapData[arrayY][arrayX].init( 44 );
							mapData[arrayY][arrayX].fishingAreaType = MapChip2.FISHING_AREA_TYPE_LAKE;
							cardEffectBalloon_.Add( createCardEffectBalloon( mapData[arrayY][arrayX].pos ) );

							mapData[arrayY][arrayX+1].init( 46 );
							mapData[arrayY][arrayX+1].fishingAreaType = MapChip2.FISHING_AREA_TYPE_LAKE;
							cardEffectBalloon_.Add( createCardEffectBalloon( mapData[arrayY][arrayX+1].pos ) );
							
							mapData[arrayY+1][arrayX].init( 45 );
							mapData[arrayY+1][arrayX].fishingAreaType = MapChip2.FISHING_AREA_TYPE_LAKE;
							cardEffectBalloon_.Add( createCardEffectBalloon( mapData[arrayY+1][arrayX].pos ) );
						
							mapData[arrayY+1][arrayX+1].init( 47 );
							mapData[arrayY+1][arrayX+1].fishingAreaType = MapChip2.FISHING_AREA_TYPE_LAKE;
							cardEffectBalloon_.Add( createCardEffectBalloon( mapData[arrayY+1][arrayX+1].pos ) );							
						}
					}
				}
			}
			
			//湖の養殖場の数を計算
			for( int arrayY= 0; arrayY< mapData.Length; arrayY++ ){
				for( int arrayX= 0; arrayX< mapData[arrayY].Length; arrayX++ ){
					// Each fishing chip starts a search of its connect group, so a group is
					// counted once for each of its members.
					if( mapData[arrayY][arrayX].defType == MapChip2.DEF_TYPE_FISHING_AREA ){
						List<object> resConnect = new List<object>();
						
						searchConnectChip( resConnect, mapData[arrayY][arrayX].connectID , arrayX, arrayY );
						
						initSearchFlag();

						int lakeNum = 0;
						int riverNum = 0;
						for( int j= 0; j< resConnect.Count; j++ ){
							MapChip2 sChip = ((MapChip2)resConnect[j]);
							if( sChip.defType == MapChip2.DEF_TYPE_FISHING_AREA && sChip.fishingAreaType == MapChip2.FISHING_AREA_TYPE_LAKE ){
								lakeNum++;
							}
							if( sChip.defType == MapChip2.DEF_TYPE_FISHING_AREA && sChip.fishingAreaType == MapChip2.FISHING_AREA_TYPE_LARGE_RIVER ){
								riverNum++;
							}
						}
						
						// A group with 1 to 3 lake chips has them all turned into ponds; with 0
						// lake chips the loop changes nothing. The large-river check below works
						// the same way.
						if( lakeNum < 4 ){
							for( int j= 0; j< resConnect.Count; j++ ){
								MapChip2 sChip = ((MapChip2)resConnect[j]);
								if( sChip.defType == MapChip2.DEF_TYPE_FISHING_AREA && sChip.fishingAreaType == MapChip2.FISHING_AREA_TYPE_LAKE ){
									if( AppData.DEBUG_PRINT ){
										System.Console.WriteLine( "break lake init" );
									}
									sChip.init( 32 );
									sChip.fishingAreaType = MapChip2.FISHING_AREA_TYPE_POND;
								}
							}
						}

						if( riverNum < 4 ){
							for( int j= 0; j< resConnect.Count; j++ ){
								MapChip2 sChip = ((MapChip2)resConnect[j]);
								if( sChip.defType == MapChip2.DEF_TYPE_FISHING_AREA && sChip.fishingAreaType == MapChip2.FISHING_AREA_TYPE_LARGE_RIVER ){
									if( AppData.DEBUG_PRINT ){
										System.Console.WriteLine( "break lake init" );
									}
									sChip.init( 32 );
									sChip.fishingAreaType = MapChip2.FISHING_AREA_TYPE_POND;
								}
							}
						}
					}
				}
			}

			initSearchFlag();

			// After the ponds are settled, each fishing-area chip's group of same-defType chips is
			// passed to refreshWaterWay.
			for( int arrayY= 0; arrayY< mapData.Length; arrayY++ ){
				for( int arrayX= 0; arrayX< mapData[arrayY].Length; arrayX++ ){
					if( mapData[arrayY][arrayX].defType == MapChip2.DEF_TYPE_FISHING_AREA ){
						List<object> resConnect = new List<object>();
						searchEqualDefTypeChip( resConnect, MapChip2.DEF_TYPE_FISHING_AREA, mapData[arrayY][arrayX].connectID, arrayX, arrayY );

						refreshWaterWay( resConnect );
					}
				}
			}

			initSearchFlag();
			
			for( int arrayY= 0; arrayY< mapData.Length; arrayY++ ){
				for( int arrayX= 0; arrayX< mapData[arrayY].Length; arrayX++ ){
					// Fishing chips outside any connect group (connectID -1) become ponds with a
					// balloon, unless they are already type 33 or 32.
					if( mapData[arrayY][arrayX].connectID == -1 && mapData[arrayY][arrayX].defType == MapChip2.DEF_TYPE_FISHING_AREA && 
					    mapData[arrayY][arrayX].chipType != 33 &&
					    mapData[arrayY][arrayX].chipType != 32 
					   ){ 
						cardEffectBalloon_.Add( createCardEffectBalloon( mapData[arrayY][arrayX].pos ) );
						mapData[arrayY][arrayX].init( 32 );
						mapData[arrayY][arrayX].fishingAreaType = MapChip2.FISHING_AREA_TYPE_POND;
					}
				}
			}

			//タッチの連結したパネルを取得する
			connect = new List<object>();
			// The touched chip's group is collected again because the passes above changed its
			// chips.
			searchConnectChip( connect, chip.connectID ,pLoc[0], pLoc[1] );
			initSearchFlag();
			// Starting at -1 makes areaLv one less than the number of fishing chips in the group;
			// for example, four fishing chips give level 3.
			int areaLv = -1;
			for( int j= 0; j< connect.Count; j++ ){
				MapChip2 sChip = ((MapChip2)connect[j]);
				
				if( sChip.defType == MapChip2.DEF_TYPE_FISHING_AREA ){
					areaLv++;
				}
			}
			for( int j= 0; j< connect.Count; j++ ){
				MapChip2 sChip = ((MapChip2)connect[j]);
				
				if( sChip.defType == MapChip2.DEF_TYPE_FISHING_AREA ){
					// Every fishing chip in the touched group gets the same level. At level 3,
					// river chips are re-initialised with their own type and marked as large
					// river.
					sChip.fishingAreaLv = areaLv;

					//川の養殖場の数を計算して流れを大きくする
					if( areaLv == (3) && sChip.fishingAreaType == MapChip2.FISHING_AREA_TYPE_RIVER ){
						//川の見た目を大きく
						sChip.init( sChip.chipType );
						
						waterConnectType_ = WATER_CONNECT_TYPE_BIG_RIVER;
						waterConnectNum_ = 4;

						sChip.fishingAreaType = MapChip2.FISHING_AREA_TYPE_LARGE_RIVER;
					}
				}
			}
			
			for( int arrayY= 0; arrayY< mapData.Length; arrayY++ ){
				for( int arrayX= 0; arrayX< mapData[arrayY].Length; arrayX++ ){
					// searchFindFlag skips chips already reached by an earlier search in this
					// pass, so each group gets its parent fixed only once.
					if( mapData[arrayY][arrayX].defType == MapChip2.DEF_TYPE_FISHING_AREA && !mapData[arrayY][arrayX].searchFindFlag ){
						List<object> resConnect = new List<object>();
						searchEqualDefTypeChip( resConnect, MapChip2.DEF_TYPE_FISHING_AREA, mapData[arrayY][arrayX].connectID, arrayX, arrayY );
						if( AppData.DEBUG_PRINT ){
							System.Console.WriteLine( "size="+resConnect.Count );
						}

						if( 0 < resConnect.Count ){
							int checkCount = 0;
							for( int i= 0; i< resConnect.Count; i++ ){
								MapChip2 sChip = ((MapChip2)resConnect[i]);

								if( sChip.fishingAreaParent == AppData.YES ){
									checkCount++;
								}
							}
							// A parent is chosen unless the group has exactly one: the first chip
							// found becomes the parent and the rest are cleared. A group that
							// already has a single parent keeps it.
							if( checkCount != 1 ){
								for( int i= 0; i< resConnect.Count; i++ ){
									MapChip2 sChip = ((MapChip2)resConnect[i]);
									
									if( i == 0 ){
										sChip.fishingAreaParent = AppData.YES;
									}else{
										sChip.fishingAreaParent = AppData.NO;
									}
								}
							}
						}else{
							// If the search returns nothing, the lone chip is its own parent.
							mapData[arrayY][arrayX].fishingAreaParent = AppData.YES;
							
						}
					}
				}
			}
			
			initSearchFlag();

			// With unConnect, waterConnectType_ is cleared to ERR_NUM, which discards any lake or
			// big-river type set above.
			if( unConnect ){
				waterConnectType_ = AppData.ERR_NUM;
			}
		}
		
		/// <summary>
		/// While a card dialog is open, only the dialog is drawn. Otherwise it draws, clipped to
		/// the map view with the camera on, the cell highlights, the card icon and cursor, the drop
		/// effects and the balloons, then the top-bar panel info with the camera off.
		/// </summary>
		private void drawUseCard( Graphics g ){
			int drawAdjY = -12;
			
			if( useCardDialog != null ){
				useCardDialog.draw( g );
				return;
			}

			
			// curDrawPos_ and useCardConnectPos_ are fixed-point, with 4096 units per pixel. For
			// example, an x of 409600 draws at pixel 100, minus these 6-pixel offsets.
			int offy = 0 +6;
			int offx = 0 +6;
			
			panleCamera_.copy( curCamera_ );
			
			gc_.setClip( g, MAP_VIEW_AREA_X, MAP_VIEW_AREA_Y, MAP_VIEW_AREA_W, MAP_VIEW_AREA_H );
			MyCanvas.useCamera();
			
			// In the select state the cursor cell is highlighted with the first highlight frame,
			// unless it is a road.
			if( useCardExeNum_ == USE_CARD_SELECT ){
				MapChip2 sChip = getMapChip();
				if( sChip != null && sChip.defType != MapChip2.DEF_TYPE_ROAD ){
					int x = arrayPos_.x*MapChip2.STEP_X-arrayPos_.y*MapChip2.STEP_X;
					int y = arrayPos_.y*(MapChip2.STEP_Y)+arrayPos_.x*(MapChip2.STEP_Y);				
					gc_.drawImage( g, ap_.getCommonImg(AppData.COMMON_IMG_SELECT_PANEL), x+8, y+4, 0, 0, 64, 31 );
				}
			}
			
			if( useCardExeNum_ == USE_CARD_CONNECT_PANEL || (useCardConnectPos_ != null && useCardDropCount_ != 0)){
				if( useCardExeNum_ == USE_CARD_CONNECT_PANEL ){
					MapChip2 sChip = getMapChip( useCardArrayPos_.x, useCardArrayPos_.y );
					// In the connect state the neighbours from getAngleChip that are not roads are
					// highlighted with the frame at source x 128. Null entries are skipped.
					if( sChip.defType != MapChip2.DEF_TYPE_ROAD ){
						MapChip2[] angleChip = getAngleChip( useCardArrayPos_.x, useCardArrayPos_.y ); 
						for(int num= 0; num< angleChip.Length; num++){
							if( angleChip[num] != null && angleChip[num].defType != MapChip2.DEF_TYPE_ROAD ){
								int px = angleChip[num].pos.x;
								int py = angleChip[num].pos.y;
								int[] loc = AppData.getCellLocation( px+MapChip2.CHIP_SIZE_W/2, py+MapChip2.CHIP_SIZE_H/2 );
								
								int xx = loc[0] * MapChip2.STEP_X - loc[1] * MapChip2.STEP_X;
								int yy = loc[1] * (MapChip2.STEP_Y) + loc[0] * (MapChip2.STEP_Y);
								
								gc_.drawImage( g, ap_.getCommonImg(AppData.COMMON_IMG_SELECT_PANEL), xx+8, yy+4, 128, 0, 64, 31 );
							}
						}
					}
				}
				
				
				if( !cardChangeCheck_ ){
					// The card icon is drawn at the connect position on blink frames, and on every
					// frame while it drops. Its y grows with useCardDropCount_, so it slides down
					// inside the 12x29 clip.
					if( (useCardBlinkCount_.countType2() || useCardDropCount_ != 0 ) ){
						gc_.setClip( g, useCardConnectPos_.x/4096-offx, useCardConnectPos_.y/4096-offy, 12, 29 );
						gc_.drawImage( g, ap_.getCommonImg(AppData.COMMON_IMG_COMMON), useCardConnectPos_.x/4096+1-offx, useCardConnectPos_.y/4096+5+useCardDropCount_-offy+drawAdjY, 52, 0, 10, 13 );
					
						MyCanvas.setDefDrawArea( g );
						// The two images switch with useCardDropCount_: one while the card is
						// still and a wider one during the drop.
						if( useCardDropCount_ == 0 ){
							gc_.drawImage( g, ap_.getCommonImg(AppData.COMMON_IMG_COMMON), useCardConnectPos_.x/4096-offx, useCardConnectPos_.y/4096-offy+drawAdjY, 208, 33, 12, 13 );
						}else{
							gc_.drawImage( g, ap_.getCommonImg(AppData.COMMON_IMG_COMMON), useCardConnectPos_.x/4096-2-offx, useCardConnectPos_.y/4096-offy+drawAdjY, 192, 33, 16, 11 );
						}
					}
					
					if( useCardExeNum_ == USE_CARD_CONNECT_PANEL ){
						MapChip2 sChip = getMapChip();
						if( sChip != null && sChip.defType != MapChip2.DEF_TYPE_ROAD ){
							int x = arrayPos_.x*MapChip2.STEP_X-arrayPos_.y*MapChip2.STEP_X;
							int y = arrayPos_.y*(MapChip2.STEP_Y)+arrayPos_.x*(MapChip2.STEP_Y);
							gc_.drawImage( g, ap_.getCommonImg(AppData.COMMON_IMG_SELECT_PANEL), x+8, y+4, 0, 0, 64, 31 );				
						}
					}
				}
			}
			
			// Draws the icon at the cursor position through the same 12x29 clip, then resets the
			// draw area.
			gc_.clipRect(g, curDrawPos_.x/4096-offx, curDrawPos_.y/4096-offy, 12, 29 );
			gc_.drawImage( g, ap_.getCommonImg(AppData.COMMON_IMG_COMMON), curDrawPos_.x/4096+1-offx, curDrawPos_.y/4096+5+useCardDropCount_-offy+drawAdjY, 52, 0, 10, 13 );
		
			MyCanvas.setDefDrawArea( g );
			
			MyCanvas.unuseCamera();
			gc_.setClip( g, MAP_VIEW_AREA_X, MAP_VIEW_AREA_Y, MAP_VIEW_AREA_W, MAP_VIEW_AREA_H );
			MyCanvas.useCamera();
			
			if( !cardChangeCheck_ ){
				// The cursor top is hidden while balloons are pending, so that the two do not
				// overlap.
				if( cardEffectBalloon_ == null || ( cardEffectBalloon_ != null && cardEffectBalloon_.Count <= 0 )  ){
					if( useCardDropCount_ == 0 ){
						gc_.drawImage( g, ap_.getCommonImg(AppData.COMMON_IMG_COMMON), curDrawPos_.x/4096-offx, curDrawPos_.y/4096-offy+drawAdjY, 208, 33, 12, 12 );
					}else{
						gc_.drawImage( g, ap_.getCommonImg(AppData.COMMON_IMG_COMMON), curDrawPos_.x/4096-2-offx, curDrawPos_.y/4096-offy+drawAdjY, 192, 33, 16, 11 );
					}
				}
			}
			
			
			
			if( useCardExeNum_ == USE_CARD_CARD_DROP ){
				// Effect animations are drawn only once the drop counter reaches
				// USE_CARD_DROP_WAIT.
				if( USE_CARD_DROP_WAIT <= useCardDropCount_ ){
					for( int i= 0; i< cardEffectList_.Count; i++ ){
						ObjectBase dObj = ((ObjectBase)cardEffectList_[i]);
	dObj.drawAnime( g, ap_.getCommonImg(), AppData.cardEffectAnime[0], dObj.drawInfo.x, dObj.drawInfo.y );
						
					}
				}
			}
			
			
			if( cardEffectBalloon_ != null ){
				for(int i= 0; i< cardEffectBalloon_.Count; i++){
					ObjectBase drawObj = ((ObjectBase)cardEffectBalloon_[i]);
					if( drawObj.objType == ObjectBase.OBJ_TYPE_COL_ICON_ANIME ){
						if( drawObj.moveIconDrawFlag ){
							int adjustY = 0;
							if( 0 < drawObj.moveIconWaitTime ){
								// The bobbing angle advances 360/moveIconWaitTime degrees per
								// count, with integer division. For example, a wait time of 36
								// gives 10 degrees per count, and at count 9 the angle passed to
								// sin is 0. The sin value is divided by 10000 to get the pixel
								// offset.
								int wait = (360/drawObj.moveIconWaitTime);
								wait = wait * drawObj.moveIconWaitCount;
								adjustY = ( (1 * MyCanvas.sin( wait -90 ))/10000 );	
							}
							
							gc_.drawImage( g, ap_.getCommonImg(AppData.COMMON_IMG_BALLOON), drawObj.drawInfo.x, drawObj.getMoveIconHeight(0)+adjustY, 0, 0, 50, 20 );
						}
					}
				}
			}
			
			MyCanvas.unuseCamera();
			// Panel info is drawn after the camera is turned off, so it stays fixed on screen.
			if( useCardExeNum_ == USE_CARD_SELECT || useCardExeNum_ == USE_CARD_CONNECT_PANEL ){
				drawUpBarPanelInfo( g, getMapChip(), true );
			}
			
			
			MyCanvas.setDefDrawArea( g );
		}

		/// <summary>
		/// Lays the pattern MapChip2.connectPanel[0] over the grid with its top-left at (px,py). It
		/// returns the matched chips only when every 1 in the pattern covers an in-range fishing
		/// chip with the same connectID; otherwise it returns null.
		/// </summary>
		private List<object> _getMagicSquareRange( int connectID, int px, int py ){
			int coPanelIndexX = MapChip2.connectPanel[0].Length;
			int coPanelIndexY = MapChip2.connectPanel[0][0].Length;
			
			// The first pattern dimension is used as rows (y) and the second as columns (x), in
			// both the array and the loops below.
			Vector2D[][] array2 = new Vector2D[coPanelIndexX][];
			for(int i= 0; i< array2.Length; i++){
				array2[i] = new Vector2D[coPanelIndexY];
			}
			
			List<object> connectList = new List<object>();

			//同じコネクトが登録されているすべての箇所をarray2に格納する
			for(int arrayY= 0; arrayY< coPanelIndexX; arrayY++){
				for(int arrayX= 0; arrayX< coPanelIndexY; arrayX++){
					if( mapArrayRangeCheck( px + arrayX, py + arrayY ) && mapData[py + arrayY][px + arrayX].connectID == connectID && mapData[py + arrayY][px + arrayX].defType == MapChip2.DEF_TYPE_FISHING_AREA ){
						array2[arrayY][arrayX] = new Vector2D( px + arrayX, py + arrayY );
					}
				}
			}

			int flagCount = 0;
			for(int arrayY= 0; arrayY< coPanelIndexX; arrayY++){
				for(int arrayX= 0; arrayX< coPanelIndexY; arrayX++){
					if( MapChip2.connectPanel[0][arrayY][arrayX] == 1 && array2[arrayY][arrayX] != null ){
						flagCount++;
						connectList.Add( mapData[ array2[arrayY][arrayX].y ][ array2[arrayY][arrayX].x ] );
					}
				}
			}
			
			// requestCount adds up the pattern's values. With a pattern of four 1s, all four cells
			// must match, or null is returned.
			int requestCount = 0;
			for(int i= 0; i< MapChip2.connectPanel[0].Length; i++){
				for(int j= 0; j< MapChip2.connectPanel[0][i].Length; j++){
					requestCount += MapChip2.connectPanel[0][i][j];
				}
			}

			if( flagCount == requestCount ){
				return connectList;
			}else{
				return null;
			}
		}
		
		/// <summary>
		/// Returns true only for an in-bounds, non-null chip whose unLockState is UNLOCK_STATE_OFF.
		/// Any other cell fails the pattern match.
		/// </summary>
		private bool mapArrayRangeCheck( int x, int y ){
			if( 0 <= y && y < mapData.Length ){
				if( 0 <= x && x < mapData[y].Length ){
					if( mapData[y][x] != null && mapData[y][x].unLockState == MapChip2.UNLOCK_STATE_OFF ){
						return true;
					}
				}
			}
			return false;
		}
	}
}
