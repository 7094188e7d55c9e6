/*
 * Holds the shared drawing helpers and the save and system-menu logic of AppData. The arrow
 * helpers step static frame counters through an offset table to make cursor arrows bob, and
 * drawMenu and drawSubMenu draw list rows with touch regions and a blinking pointer. drawWindow
 * centres a framed window on the game screen and returns its top-left corner. Settings are written
 * to one record and game state to another, length-prefixed, and save writes the game record before
 * the settings record. systemMenuPro and drawSystemMenu dispatch on systemMenuExeNum_, while
 * inProExeNum_ holds the current step of that screen and returns to IN_PROCESS_INIT when the
 * screen changes or finishes.
 */
using System;
using mySystem.io;
using mySystem.ui;
using mySystem.surface;
using mySystem.util;
using mySystem.resource;
using appli.surface;

namespace appli.resource
{
	public partial class AppData {

		//************ここから名前こうした(このドローメニュー)で使われる関数**************
		//ここから
		//カーソルを押すタイプのドローメニュー
		public static void smallLRMoveArrow(Graphics g, int imgType, int type, int x, int y, int w, int[] posTable, bool move ) {
			// The counter is static and shared by every left/right arrow, so each call with move
			// true advances it once; two such calls in one frame make it advance twice as fast.
			if( move ){ 
				 smallLRMoveArrowCount_++;
			}
			// Wraps to the first entry once the counter passes the last index; with an 8-entry
			// table, a counter of 8 becomes 0.
			if( posTable.Length -1 < smallLRMoveArrowCount_) {
				smallLRMoveArrowCount_ = 0;
			}
			
			// The left arrow is moved left by the table offset and the right arrow is moved right,
			// so a positive offset pushes both outward from the span x..x+w.
			if( ( type == MOVE_LR_ARROW_LEFT ) || ( type == MOVE_LR_ARROW_LR ) ){
				if( imgType == ARROW_TYPE_S){
				    // Crops a 3×5 piece at (0, 66) of the sheet; the right arrow below uses the
				    // neighbouring piece at (4, 66).
				    gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_FISH_INFO_WINDOW ), x - posTable[smallLRMoveArrowCount_], y , 0, 71 - 5, 3, 5 );
                }
				if( imgType == ARROW_TYPE_M){
				    gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_COMMON ), x - posTable[smallLRMoveArrowCount_], y , 128, 50, 4, 8 );
                }
			}
			if( ( type == MOVE_LR_ARROW_RIGHT ) || ( type == MOVE_LR_ARROW_LR ) ){
				if( imgType == ARROW_TYPE_S){
				    gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_FISH_INFO_WINDOW ), x + w + posTable[smallLRMoveArrowCount_], y , 4, 71 - 5, 3, 5 );
                }
				if( imgType == ARROW_TYPE_M){
				gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_COMMON ), x+w+posTable[smallLRMoveArrowCount_], y , 124, 50, 4, 8 );
                }
			}
		}
		
		/// <summary>
		/// The default table {0,0,1,1,2,1,1,0} gives an eight-step bob that moves out at most 2
		/// pixels. A new array is made on every call.
		/// </summary>
		public static void smallTBMoveArrow(Graphics g, int imgType, int type, int x, int y, int h, bool move){
			int[] posi = { 0, 0, 1, 1, 2, 1, 1, 0};
			smallTBMoveArrow(g, imgType, type, x, y, h, posi, move);
		}

		/// <summary>
		/// This is the vertical twin of smallLRMoveArrow. It has its own static counter, so
		/// vertical and horizontal arrows animate on their own.
		/// </summary>
		public static void smallTBMoveArrow(Graphics g, int imgType, int type, int x, int y, int h,
             int[] posTable, bool move ) {		// 上下
			if( move ){ 
				 smallTBMoveArrowCount_++;
			}
			if( posTable.Length - 1 < smallTBMoveArrowCount_ ) {
				smallTBMoveArrowCount_=0;
			}
			
			if( ( type == MOVE_TB_ARROW_TOP ) || ( type == MOVE_TB_ARROW_TB ) ){
				if( imgType == ARROW_TYPE_S){
				    gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_FISH_INFO_WINDOW ), x, y - posTable[smallTBMoveArrowCount_], 0, 59, 5, 3 );
                }
				if( imgType == ARROW_TYPE_M){
				    gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_COMMON ), x, y - posTable[smallTBMoveArrowCount_], 190, 54, 8, 4 );
                }
			}
			// The bottom arrow is placed at y + h plus the offset, so h is the gap between the two
			// arrow anchors.
			if( ( type == MOVE_TB_ARROW_BOTTOM ) || ( type == MOVE_TB_ARROW_TB ) ){
				if( imgType == ARROW_TYPE_S){
				    gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_FISH_INFO_WINDOW ), x, y + h + posTable[smallTBMoveArrowCount_], 0, 66 - 3, 5, 3 );
                }
				if( imgType == ARROW_TYPE_M){
				    gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_COMMON ), x, y + h + posTable[smallTBMoveArrowCount_], 190, 50, 8, 4 );
                }
			}
		}

		//ドローメニュー
		public static void drawMenu(Graphics g, string[] T_Menu, int tx, int ty, int curPos, int openTime, bool nowFocus) {
			// openTime is capped at 3 and scales each row: 0, 1, 2 and 3 give widths 0, 21, 42 and
			// 64 and heights 0, 6, 12 and 18, so the menu grows open over three frames.
			if(3 < openTime){ openTime = 3; }
			for ( int i=0; i < T_Menu.Length; i++ ) {
				gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_MENU_LIST ),
					tx, ty+i*19, 0, 189, 64*openTime/3, 18*openTime/3 );
				// Each row gets a touch area 19 pixels tall, one pitch, with the row index ORed
				// into a fixed flag so the id carries the row.
				GameView.addTouch(g, 8, tx, ty+19*i, 64, 19, 131072 | i);
			}
			
			// The highlight is drawn after all rows so it sits on top of the current row. It is
			// always full size, even while the rows are still growing.
			gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_MENU_LIST ), tx, ty+curPos*19, 64, 189, 64, 18 );
			
			gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
			for ( int i=0; i < T_Menu.Length; i++ ) {
				// The label baseline is 15 pixels below the row top, and the label is centred
				// across the 64-pixel row width.
				gc_.drawAnchorString( g, T_Menu[i], tx, ty + 15 + i * 19, 64, 0, MyCanvas.ANCHOR_WIDTH_CENTER );
			}
			
		
			if( nowFocus ) {
				// The modulo keeps the shared counter bounded. KeyAnimeT_ / 6 % 2 switches between
				// 0 and 1 every 6 frames, so the pointer at tx + 54 shakes by one pixel.
				KeyAnimeT_++;
				KeyAnimeT_ %= 100000;
				gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_COMMON ),
						tx + 1 + 40 + KeyAnimeT_ / 6 % 2 + 13, ty + 7 + 19 * curPos, 174, 50, 16, 10 ); 
			}
			
			// Registers soft key 2 as a touch target at minimum priority, so other touch areas win
			// where they overlap.
			GameView.addTouch(4, GameView.KEYID_SOFT2, TouchOption.create(TouchOption.FLAG_MIN_PRIORITY));
		}
		
		// サブメニューのドローメニュー(ちょっと浮かすから注意)
		public static void drawSubMenu(Graphics g, string[] T_Menu, int tx, int ty, int curPos, int openTime, int parentTime) {
			// Unlike drawMenu, the submenu advances the shared animation counter on every call,
			// with no focus check.
			KeyAnimeT_++;
			KeyAnimeT_ %= 100000;
			
			if(3 <= openTime){ openTime = 3;}
			for ( int i=0; i < T_Menu.Length; i++ ) {
				gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_MENU_LIST ),
					tx, ty+i*19, 0, 113, 86*openTime/3, 18*openTime/3 );
				// Adding 1000 to the index keeps submenu touch ids apart from drawMenu row ids
				// while the main menu has fewer than 1000 rows.
				GameView.addTouch(g, 9, tx, ty+19*i, 64, 19, 131072 | (i+1000));
			}
			
			gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_MENU_LIST ), tx, ty+curPos*19, 86, 113, 86, 18 );
			
			gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
			for ( int i=0; i < T_Menu.Length; i++ ) {
				gc_.drawAnchorString( g, T_Menu[i], tx, ty + 15 + i * 19, 86, 0, MyCanvas.ANCHOR_WIDTH_CENTER );
			}
			// Works out to x = tx + 74 (+1 on odd phases) and y = ty + 5 + curPos * 19, placing
			// the pointer near the right side of the 86-pixel row.
			gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_COMMON ),
				6 + tx - 52 +120 + KeyAnimeT_ / 6 % 2, ty + 20 - 19 + curPos * 19 +4, 174, 50, 16, 10 );
		}

		//ここまで


		//***************************************以下はすべてのメニューで使用されているもの************************

		//DrawWindow関連
		//ゲームごとの枠使用

		public int[] DrawWindow(Graphics g, int GWidth, int GHeight, int GTop, string T_S) {
			// Forwards with type -1, no buttons and no footer text.
			return drawWindow( g, -1, T_S, GWidth, GHeight, 0, null);
		}

		
		public static int[] drawWindow(Graphics g, int w, int h, int offset, string title) {
			return drawWindow(g, WINDOW_TYPE_NORMAL, title, w, h, 0, null);
		}

		
		public static int[] drawWindow(Graphics g, string title, int w, int h) {
			return drawWindow(g, WINDOW_TYPE_NORMAL, title, w, h, 0, null );
		}
		
		
		public static int[] drawWindow(Graphics g, int type, string title, int w, int h, int buttonNum, string[] s) {
			// st begins as the position that centres the window in a 240×240 area. The two shifts
			// then centre that area on the real game size; for a game width of 320, x moves by 40.
			int[] st = MyCanvas.getAnchorPos(w, h, 0, 0, 240, 240, MyCanvas.ANCHOR_CENTER);
			
			GameView gv = GameView.getInstance();
			st[0] += (gv.getGameWidth()-240)/2;
			// Vertical centring first takes VIEW_Y and the fixed 18 and 15 off the game height.
			st[1] += (gv.getGameHeight()-FieldMapManager.VIEW_Y-18-15-240)/2;
			
			int x = st[0];
			int y = st[1];
				
			int barHeight = 0;
			
			// The bar height moves the body fill and every inner box down, so the title bar is
			// never painted over.
			barHeight = ap_.getCommonImg(AppData  .COMMON_IMG_SYSTEM_WINDOW_BAR ) .getHeight();

			//画面外枠
			gc_.setColor( g, 80, 80, 80 );
			// The dark outline is drawn first. The fill begins under the bar, and the grey right
			// and bottom lines drawn last give a shadow edge.
			gc_.drawRect( g, x, y, w, h );
			gc_.setColor( g, 228, 250, 227 );
			gc_.fillRect( g, x + 1, y + 1 + barHeight, w - 1, h - 1 - barHeight );
			gc_.setColor( g, 144, 144, 144 );
			gc_.drawLine( g, x + w - 1, y + 1, x + w - 1, y + h - 1 );
			gc_.drawLine( g, x + 1, y + h - 1, x + w - 1, y + h - 1 );

			//ボタン数×18の高さを確保
			int buttonHeight = buttonNum * 18;

			//中身の枠
			if( type == WINDOW_TYPE_NORMAL) {
				drawBox( g, x + 7 - 1, y + 6 - 1 + barHeight, w - 12, h - 12 - barHeight - buttonHeight);
			}
			//doialgの基本
			if( type == WINDOW_TYPE_TALK) {
				drawBox( g, x + 11, y + barHeight + 12, w - 22, h - barHeight - buttonHeight - 26 + 3 );
			}
			//情報画面用ligt
			if( type == WINDOW_TYPE_INFO) {
				// The INFO, scrollbar and NEWS layouts use fixed box sizes and ignore w and h.
				drawBox( g, x + 10, y + barHeight + 20 + 1, 201, 107 );
			}
			
			//スクロールバー付き
			if( type == WINDOW_TYPE_INFO_ADD_SCROLLBAR) {
				drawBox( g, x + 10, y + barHeight + 20 + 1, 197, 107 );
			}
			
			if( type == WINDOW_TYPE_NEWS) {
				drawBox( g, x + 6, y + barHeight + 37, 176, 124);
			}
			//上部の部分枠
			int cnt    = w / ap_.getCommonImg(AppData  .COMMON_IMG_SYSTEM_WINDOW_BAR ) .getWidth();
			int remain = w - cnt * ap_.getCommonImg(AppData  .COMMON_IMG_SYSTEM_WINDOW_BAR ) .getWidth();
			for( int i = 0; i < cnt; i++ ) {
				gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_SYSTEM_WINDOW_BAR ),
				 x + 1 + i * ap_.getCommonImg(AppData  .COMMON_IMG_SYSTEM_WINDOW_BAR ) .getWidth(), y + 1, 0, 0, ap_.getCommonImg(AppData  .COMMON_IMG_SYSTEM_WINDOW_BAR ) .getWidth(), ap_.getCommonImg(AppData  .COMMON_IMG_SYSTEM_WINDOW_BAR ) .getHeight() );
			} 
			if( remain != 0 ) {
				gc_.drawImage( g, ap_.getCommonImg(AppData  .COMMON_IMG_SYSTEM_WINDOW_BAR ),
				 x + 1 + cnt * ap_.getCommonImg(AppData  .COMMON_IMG_SYSTEM_WINDOW_BAR ) .getWidth(), y + 1, 0, 0, remain - 1, ap_.getCommonImg(AppData  .COMMON_IMG_SYSTEM_WINDOW_BAR ) .getHeight() );
			}
			
			//タイトルのテキスト
			gc_.setColor( g, 30, 30, 30 );
			// The title is centred across the full window width, 16 pixels below the top edge.
			gc_.drawAnchorString( g, title, x, y + 12 + 4, w, 0, MyCanvas.ANCHOR_WIDTH_CENTER );
			
			//任意のテキスト
			if( s != null){
				gc_.setColor( g, MyCanvas.DEFAULT_COLOR_BLACK );
				for ( int i=0; i < s.Length; i++ ) {
					// Footer lines start 7 pixels above the bottom edge and go 18 pixels lower for
					// each line.
					gc_.drawAnchorString( g, s[i], x, y + h - 9 + 2 + i*18,
					w, 0, MyCanvas.ANCHOR_WIDTH_CENTER );
				}
			}
			// Returns the centred top-left corner so callers can place contents inside the window.
			return st;
		}
		
		//一部のゲームクラスで使用
		public void DrawBox(Graphics g, int BoxX1, int BoxY1, int BoxX2, int BoxY2 ) {
			DrawBox(g, BoxX1, BoxY1, BoxX2, BoxY2, 0);
		}
		
		/// <summary>
		/// Converts corner coordinates to a size; corners (10,20) and (110,70) give w 100 and h 50.
		/// </summary>
		public void DrawBox(Graphics g, int BoxX1, int BoxY1, int BoxX2, int BoxY2, int head ) {
			int w = BoxX2 - BoxX1;
			int h = BoxY2 - BoxY1;
			drawBox(g, BoxX1, BoxY1, w, h);
		}
		
		//グッドの枠(公開用)
		public static void drawBox(Graphics g, int x, int y, int w, int h) {
			//下の枠
			gc_.setColor( g, 182, 233, 255 );
			// Draws the plain rectangle, then a rounded outline one pixel outside it, then fills
			// the inside so only the edges stay visible.
			gc_.drawRect( g, x, y, w, h );
			gc_.setColor( g, 185, 218, 184 );
			gc_.drawArcRect( g, x-1, y-1, w+2, h+2, 3 );
			gc_.setColor( g, 246, 246, 246 );	
			gc_.fillRect( g, x + 1, y + 1, w - 1, h - 1 );	
		}
		
		
		//以下ここまでになります
		//対象の数値をベジュエと基いて変更して求める
		public static int[] bezier(long x1, long y1, long x2, long y2, long x3, long y3
        , int t, int[] result)
        {
			// The caller may pass an array to reuse, which avoids an allocation on every call.
			if(result == null){
				result = new int[2];
			}
			// Quadratic Bezier in fixed point, where t from 0 to 4096 means 0 to 1. The three
			// weights add up to 4096², so the division scales back; with t = 2048 and x = 0, 100,
			// 200 the result is 100.
			long x = x1 * (4096 - t) * (4096 - t) + 2 * x2 * t * (4096 - t) + x3 * t * t;
			long y = y1 * (4096 - t) * (4096 - t) + 2 * y2 * t * (4096 - t)+ y3 * t * t;
			// Integer division cuts fractions toward zero. A t outside 0..4096 goes past the end
			// points.
			result[0] = (int)(( x ) / (4096 * 4096));
			result[1] = (int)(( y ) / (4096 * 4096));
			return result;
		}
		
		
		//システムデータの保存
		public void saveSystem() {
			saveSettingData();//セーブ
		}
		
		//設定データ部分のセーブ
		public void saveSettingData() {
			RecordStore bLose = null;
			ByteArrayOutputStream bo = null;
			DataOutputStream dos = null;
			try {
				bo = new ByteArrayOutputStream();
				dos = new DataOutputStream(bo);
				// Record layout: start stamp, int settings, string settings, a long, the playPoint
				// array, end stamp. loadSettingData reads the fields in this same order.
				MyConnection.writeStringToSp(dos, SETTING_SAVE_START_STAMP);
				MyConnection.writeIntArrayToSp(dos, systemSettingInfo_);
				MyConnection.writeStringArrayToSp(dos, systemSettingString_);
				MyConnection.writeLongToSp(dos, playPointMaxMoney);
				MyConnection.writeIntArrayToSp(dos, playPoint);
				MyConnection.writeStringToSp(dos, SETTING_SAVE_END_STAMP);
				byte[] data = bo.toByteArray();
				Log.println("system save size = " + data.Length + "byte");
				
				bLose = RecordStore.openRecordStore(RS_SYSTEM);
				bLose.writeRecord(RSSYS_SYSSAVE, data);
			}finally {
				// There is no catch, so write errors reach the caller, but the streams and store
				// are still closed.
				if( bo != null ) { bo.close(); bo = null; }
				MyConnection.streamSafeClose(dos);
				if( bLose != null ) { bLose.closeRecordStore(); bLose = null; }
			}
			System.GC.Collect();
		}
		
		//設定データのロード
		public bool loadSettingData() {
			RecordStore bLose = null;
			DataInputStream stream= null;
			try {
				bLose = RecordStore.openRecordStore(RS_SYSTEM);
				// An empty store returns false with every field unchanged; finally still closes
				// the store.
				if( bLose.getNumRecords() == 0) {
					return false;
				}
				
				byte[] data = RecordStore.readRecord(RS_SYSTEM, RSSYS_SYSSAVE);
				ByteArrayInputStream bi = new ByteArrayInputStream(data);
				stream = new DataInputStream(bi);
				//ゲームは始まったかの確認
				string start = MyConnection.readStringToSp(stream);
				// A missing or different start stamp returns false before any field is replaced.
				if( start == null || !start.Equals(SETTING_SAVE_START_STAMP) ) { return false; }
				// The full-size arrays are made fresh and the saved data is copied in. A shorter
				// saved array leaves the remaining entries 0 or null, and a longer one makes
				// Array.Copy throw.
				systemSettingInfo_ = new int[SYSTEM_ALL_NUM];
				int[] settingInfo_ = MyConnection.readIntArrayFromSp(stream); //gameスピードゲーム音楽など
				Array.Copy(settingInfo_, 0, systemSettingInfo_, 0, settingInfo_.Length);
				
				systemSettingString_ = new string[SYSTEMSTR_ALL_NUM];
				string[] settingString_ = MyConnection.readStringArrayFromSp(stream);		//文字
				Array.Copy(settingString_, 0, systemSettingString_, 0, settingString_.Length);
				
				//最大値を記憶させるのも追加
				playPointMaxMoney = MyConnection.readLongFromSp(stream);
				
				// playPoint takes the read array as is, with no fixed size.
				playPoint = MyConnection.readIntArrayFromSp(stream);
				string end = MyConnection.readStringToSp(stream);
			} finally {
				MyConnection.streamSafeClose(stream);
				if( bLose != null ) { bLose.closeRecordStore(); bLose = null; }
			}
			System.GC.Collect();
			return true;
		}
		
		
		//システムの初期化
		public void initSystemSaveData() {
		}
		
		/// <summary>
		/// Writes a version int, then player, map, cards, fixed-event counts, guest events and
		/// research. Array lengths are not written, so unpackSaveData depends on the same array
		/// sizes being in place.
		/// </summary>
		public byte[] packSaveData() {
			ByteArrayOutputStream bo = null;
			DataOutputStream dos = null;
			try {
				bo = new ByteArrayOutputStream();
				dos = new DataOutputStream(bo);
				
				//バージョン
				dos.writeInt( APPLI_VERSION );
				
				//プレイヤーデーター
				AppData.ap_.player.savePlayerData( dos );
				
				//マップの情報とプレイヤーの位置
				AppData.ap_.fieldMapMana.save(dos);
				
				//カードリストを移行
				//捨て札カード
				for (int i = 0; i < ap_.cardList.Length; i++) {
					ap_.cardList[i].save(dos);
				}
				//固定イベント数
				MyConnection.writeIntArrayToSp(dos, ap_.endFixedEventCount);
				
				//お客さんのイベント
				for (int i = 0; i < ap_.guestEvent.Length; i++) {
					ap_.guestEvent[i].save(dos);
				}
				//リサーチ
				for (int i = 0; i < ap_.researchList.Length; i++) {
					ap_.researchList[i].save(dos);
				}
				
				// The closing marker is the last field; unpackSaveData stops reading before it.
				MyConnection.writeStringToSp(dos, "save end");
				
				return bo.toByteArray();
			} finally {
				MyConnection.streamSafeClose(dos);
				MyConnection.streamSafeClose(bo);
			}
		}
		
		public void unpackSaveData(byte[] save) {
			ByteArrayInputStream bi = null;
			DataInputStream stream = null;
			try {
				bi = new ByteArrayInputStream(save);
				stream = new DataInputStream(bi);
				// The version is read first so the later reads line up with the written fields.
				int saveVer = stream.readInt();

				//プレイヤーデータの読み込む
				AppData.ap_.player.loadPlayerData( stream );
				
				//マップの情報とプレイヤーの位置
				AppData.ap_.fieldMapMana = FieldMapManager.load(stream);
				
				//カードリストを移行
				//捨て札カード
				for (int i = 0; i < ap_.cardList.Length; i++) {
					ap_.cardList[i].load(stream);
				}
				//固定イベント
				ap_.endFixedEventCount = MyConnection.readIntArrayFromSp(stream);
				
				//お客さんのイベント
				for (int i = 0; i < ap_.guestEvent.Length; i++) {
					ap_.guestEvent[i].load(stream);
				}
				//リサーチ
				for (int i = 0; i < ap_.researchList.Length; i++) {
					ap_.researchList[i].load(stream);
				}
				
				
			} finally {
				MyConnection.streamSafeClose(stream);
				MyConnection.streamSafeClose(bi);
			}
			System.GC.Collect();
		}
		

		//共通関数
		
		//システムメニューの押し数
		public void setSystemMenuExeNum(int num) {
			// Switching to a different menu resets its step, while selecting the current menu
			// again keeps the step.
			if( systemMenuExeNum_ != num) {
				inProExeNum_ = IN_PROCESS_INIT;
			}
			
			if(num == SYSTEM_MENU_NETRANK) {
				//ランキングの画面を開く
				form.FormManager.getInstance().push(new form.RankForm());
				// Opening the ranking form also marks this step finished at once.
				inProExeNum_ = IN_PROCESS_END;
			}
			
			systemMenuExeNum_ = num;
		}

		//システムメニューの更新
		public bool systemMenuPro() {
			bool endFlag_ = false;
			if( systemMenuExeNum_ == SYSTEM_MENU_SAVE) {
					endFlag_ = menuSystemSave();
			}
			if( systemMenuExeNum_ == SYSTEM_MENU_SETTING) {
				endFlag_ = menuSystemGameSetting();
			}
			
			if( systemMenuExeNum_ == SYSTEM_MENU_HELP) {
				endFlag_ = menuSystemHelp();
			}
			
			if( systemMenuExeNum_ == SYSTEM_MENU_NETRANK) {
				endFlag_ = menuNetRank();
			}
			if( systemMenuExeNum_ == SYSTEM_MENU_GAMEEND) {
				endFlag_ = menuGameEnd();
			}
			
			if( systemMenuExeNum_ == SYSTEM_MENU_GO_SITE) {
				endFlag_ = menuGoSite();
			}
			
			// A step still at INIT after the handler has run becomes 0, so a handler sees INIT for
			// only one pass unless it moved the step itself.
			if(inProExeNum_ == IN_PROCESS_INIT){
				//ここでは何もない
				inProExeNum_ = 0;
			}
			
			// A finished menu goes back to INIT so the next opening starts fresh.
			if(endFlag_ ) {
				inProExeNum_ = IN_PROCESS_INIT;
			}
			return endFlag_;
		}
		
		//システムメニューの描画
		public void drawSystemMenu(Graphics g) {
			if( systemMenuExeNum_ == SYSTEM_MENU_SAVE) {
				drawSystemSave(g);
			}
			if( systemMenuExeNum_ == SYSTEM_MENU_SETTING) {
				drawSystemSetteng(g);
			}
			if( systemMenuExeNum_ == SYSTEM_MENU_HELP) {
				drawMenuHelp(g);
			}
			if( systemMenuExeNum_ == SYSTEM_MENU_NETRANK) {
				drawMenuNetRank(g);
			}
			if( systemMenuExeNum_ == SYSTEM_MENU_GAMEEND) {
				drawMenuGameEnd(g);
			}
			if( systemMenuExeNum_ == SYSTEM_MENU_GO_SITE) {
				drawMenuGoSite(g);
			}
		}
		
		
		//選ばれた順番または番号
		public int select_ {
			// Chooses the focus field by menuExeNum_, not systemMenuExeNum_: picture book and
			// fishing history keep their own focus, and every other screen shares inProFocus_.
			get {
				if( menuExeNum_ == MENU_INFO_PICTURE_BOOK) {
					return pictureBookFocus_;
				}
				if( menuExeNum_ == MENU_INFO_FISHING_HISTORY) {
					return fishHistoryFocus_;
				}
				return inProFocus_;
			}
			set {
				if( menuExeNum_ == MENU_INFO_PICTURE_BOOK) {
					pictureBookFocus_ = value;
				} else if( menuExeNum_ == MENU_INFO_FISHING_HISTORY) {
					fishHistoryFocus_ = value;
				} else {
					inProFocus_ = value;
				}
			}
		}
		
		//スクロール数の取得-初期化
		private int scrollValue_ {
			// Only fishing history tracks scrolling; elsewhere reads give 0 and writes are
			// dropped.
			get {
				if( menuExeNum_ == MENU_INFO_FISHING_HISTORY) {
					return fishHistoryWorkFocus_;
				}
				return 0;
			}
			set {
				if( menuExeNum_ == MENU_INFO_FISHING_HISTORY) {
					fishHistoryWorkFocus_ = value;
				}
			}
		}




		public void save() {
			RecordStore bLose = null;
			ByteArrayOutputStream bo = null;
			DataOutputStream dos = null;
			try {
				//byte形式で保存
				byte[] data = packSaveData();
				if (DEBUG_INFO) {
					// Prints the size in KB to two decimals; 2560 bytes prints 2560(2.50k).
					Log.println("保存サイズ:" + data.Length + "(" + (data.Length / 1024) + "." + ((data.Length % 1024) * 100 / 1024) + "k)");
				}
				
				bo = new ByteArrayOutputStream();
				dos = new DataOutputStream(bo);
				
				//まず始まり部分に保存のサイズを書き込んでデータ保存
				dos.writeInt(data.Length);
				dos.write(data);
				bLose = RecordStore.openRecordStore(RS_SYSTEM);
				bLose.writeRecord(RSSYS_SAVE1, bo.toByteArray());
			}finally {
				MyConnection.streamSafeClose(bo);
				MyConnection.streamSafeClose(dos);
				if( bLose != null ) { bLose.closeRecordStore(); bLose = null; }
			}
			
			//セーブしたことを名言させて設定情報を保存する
			systemSettingInfo_[SYSTEM_SAVE_LOAD_CHECK] = YES;
			saveSettingData();
		}

		public void loadSaveData() {
			RecordStore bLose = null;
			ByteArrayInputStream bi = null;
			DataInputStream stream = null;
			try {
				bLose = RecordStore.openRecordStore(RS_SYSTEM);
				//プレイヤーデータの読み込む
				byte[] data = RecordStore.readRecord(RS_SYSTEM, RSSYS_SAVE1);
				bi = new ByteArrayInputStream(data);
				stream = new DataInputStream(bi);
				//データのbyteの大きさを求める
				int pDataLen = stream.readInt();
				data = new byte[pDataLen];
				stream.read(data);
				
				unpackSaveData(data);
			} finally {
				MyConnection.streamSafeClose(bi);
				MyConnection.streamSafeClose(stream);
				if( bLose != null ) { bLose.closeRecordStore(); bLose = null; }
			}
		}
		



		//以下セーブ関数

		//メニューのセーブ関数
		//この時のドローメニュー参照
		private bool menuSystemSave() {
			if( inProExeNum_ == IN_PROCESS_INIT) {
			}
			// The soft labels are cleared and the save runs synchronously within this one call
			// before moving to the finished step.
			if(inProExeNum_ == SVAE_PRO_SVAE_NOW) {
				//ソフトキー２を消してセーブ
				gc_.setSoftLabel(string.Empty, string.Empty);
				save();
				inProExeNum_ = SVAE_PRO_SVAE_END;
			}
			if(inProExeNum_ == SVAE_PRO_SVAE_END) {
				//ソフトキー２を構成
				gc_.setSoftLabel(string.Empty, STRTBL[STR_MODORU]);
				// In the finished step, select or soft key 2 ends the menu, and the next pass
				// returns true.
				if(gc_.getKeyD(MyCanvas.KEY_SELECT) || gc_.getKeyD(MyCanvas.KEY_SOFT_2)) {
					inProExeNum_ = IN_PROCESS_END;
				}
			}
			
			if(inProExeNum_ == IN_PROCESS_END) {
				return true;//終わり
			}
			return false;
		}
		
		//セーブメニューの描画
		private void drawSystemSave(Graphics g) {
			// The saving and finished dialogs match the two save steps; nothing is drawn in other
			// steps.
			if(inProExeNum_ == SVAE_PRO_SVAE_NOW || inProExeNum_ == SVAE_PRO_SVAE_END) {
				//トークで描画
				
				if(inProExeNum_ == SVAE_PRO_SVAE_NOW) {
					EventWindow.drawDialog(g, new string[] { STRTBL[STR_SAVE_CHU] }, EventWindow.DIALOG_TYPE_OK, -1);
				}
				
				if(inProExeNum_ == SVAE_PRO_SVAE_END) {
					EventWindow.drawDialog(g, new string[] { STRTBL[STR_SAVE_FIN] }, EventWindow.DIALOG_TYPE_OK, -1);
				}
			}
		}
		
		//ゲームの設定ドローメニュー参照
		private bool menuSystemGameSetting() {
			
			//初期化
			//使いたい数字を代入
			if( inProExeNum_ == IN_PROCESS_INIT) {
				// Opening the menu puts the focus on the speed item.
				inProFocus_ = SETTING_SPEED;
			}
			
			
			//上下の動作かつ説明項目の表示
			if( inProExeNum_ == GAME_SETTING_SCENE_SELECT) {
				//ソフトキー２を構成して設定項目操作
				gc_.setSoftLabel(string.Empty, STRTBL[STR_MODORU]);
				
				//上下
				if(gc_.getKeyDtoA(MyCanvas.KEY_UP)) {
					// Up and down wrap over SETTING_END items: if SETTING_END is 4, up from 0
					// gives 3.
					inProFocus_ = (inProFocus_ -1 + SETTING_END) % SETTING_END;
				} else if(gc_.getKeyDtoA(MyCanvas.KEY_DOWN)) {
					inProFocus_ = (inProFocus_ +1) % SETTING_END;
				}
				
				//ゲームスピード
				if(inProFocus_ == SETTING_SPEED) {
					if( gc_.getKeyDtoA(MyCanvas.KEY_RIGHT) || gc_.getKeyDtoA(MyCanvas.KEY_LEFT)) {
						// Left or right switches speed between 0 and 1, but only when the ending
						// flag equals 1.
						if( systemSettingInfo_[SYSTEM_ENDING_ALREADY] == 1 ) {
							systemSettingInfo_[SYSTEM_GAME_SPEED] = (systemSettingInfo_[SYSTEM_GAME_SPEED] + 1) % 2;					
						}
					}
				}
				//BGMを何にするか
				if(inProFocus_ == SETTING_BGM_VOLUME) {
					if( gc_.getKeyDtoA(MyCanvas.KEY_LEFT) ) {
						// Volume cycles through 0 to 5 both ways: left from 0 gives 5 and right
						// from 5 gives 0. The new level goes to the BGM channel at once.
						ap_.systemSettingInfo_[SYSTEM_BGM_VOLUME] = ( ap_.systemSettingInfo_[SYSTEM_BGM_VOLUME] - 1 + 6 ) % 6;
						sndManager.setVol(SoundManager.SOUND_BGM, SoundManager.toVol( ap_.systemSettingInfo_[SYSTEM_BGM_VOLUME]) );
					}
					if( gc_.getKeyDtoA(MyCanvas.KEY_RIGHT) ) {
						ap_.systemSettingInfo_[SYSTEM_BGM_VOLUME] = ( ap_.systemSettingInfo_[SYSTEM_BGM_VOLUME] + 1 ) % 6;
						sndManager.setVol(SoundManager.SOUND_BGM, SoundManager.toVol( ap_.systemSettingInfo_[SYSTEM_BGM_VOLUME]) );
					}
				}
				//SEを何にするか
				if(inProFocus_ == SETTING_SE_VOLUME) {
					if( gc_.getKeyDtoA(MyCanvas.KEY_LEFT) ) {
						ap_.systemSettingInfo_[SYSTEM_SE_VOLUME] = ( ap_.systemSettingInfo_[SYSTEM_SE_VOLUME] - 1 + 6 ) % 6;
						sndManager.setVol(SoundManager.SOUND_SE, SoundManager.toVol( ap_.systemSettingInfo_[SYSTEM_SE_VOLUME]) );
						// The sample sound plays only when the level is above 0, so stepping to 0
						// makes no sound.
						if( 0 < ap_.systemSettingInfo_[SYSTEM_SE_VOLUME]) {
							sndManager.playSe( SE_1 );
						}
					}
					if( gc_.getKeyDtoA(MyCanvas.KEY_RIGHT) ) {
						ap_.systemSettingInfo_[SYSTEM_SE_VOLUME] = ( ap_.systemSettingInfo_[SYSTEM_SE_VOLUME] +1 ) % 6;
						sndManager.setVol(SoundManager.SOUND_SE, SoundManager.toVol( ap_.systemSettingInfo_[SYSTEM_SE_VOLUME]) );
						if( 0 < ap_.systemSettingInfo_[SYSTEM_SE_VOLUME]) {
							sndManager.playSe( SE_1 );
						}
					}
				}

				//バイブの使用・未使用
				if(inProFocus_ == SETTING_VIB) {
					
					if( gc_.getKeyDtoA(MyCanvas.KEY_RIGHT) || gc_.getKeyDtoA(MyCanvas.KEY_LEFT) ) {
						// Left or right switches vibration. Turning it on also starts a short
						// vibration as feedback.
						if( systemSettingInfo_[SYSTEM_USE_VIB] == YES) {
							gc_.setUseVib(false);
							systemSettingInfo_[SYSTEM_USE_VIB] = NO;
						} else {
							gc_.setUseVib(true);
							gc_.VibStart(2);
							systemSettingInfo_[SYSTEM_USE_VIB] = YES;
						}
					}
				}
				
				//終了
				if(gc_.getKeyD(MyCanvas.KEY_SELECT) || gc_.getKeyD(MyCanvas.KEY_SOFT_2)) {
					
					 inProExeNum_ = IN_PROCESS_END;
				}
			}
			if(inProExeNum_ == IN_PROCESS_END) {
				// Settings are written to storage every time the menu closes, which keeps the
				// volume and speed changes.
				ap_.saveSettingData();//設定情報を保存
				return true;//終わり
			}
			
			// The counter wraps before int.MaxValue so it never overflows.
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			return false;
		}
	}
}
