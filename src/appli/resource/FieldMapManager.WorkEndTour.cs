/*
 * Draws the popup shown when a work order finishes, and the popup for a tour running on a map
 * panel, and handles input for the tour popup. drawWorkEnd picks between the completion page
 * (point totals with sliding increments) and the level-up pages from workEndExeNum_, reading
 * counters and flags kept elsewhere in the partial class. proTourDetails is a per-frame
 * INIT/RUN/END state machine that toggles proTourDetailsFocus_ and, on confirm, removes the
 * selected panel's tour. drawTourDetails reads the same focus field to place its cursor, so the
 * two tour methods share state and are meant to run each frame together.
 */
using System.Collections.Generic;
using appli.objectBase;
using mySystem.lib.geom;
using mySystem.lib.counter;
using mySystem.ui;
using appli.surface;
using mySystem;

namespace appli.resource{
	public partial class FieldMapManager{
		/// <summary>
		/// Renders whichever work-end page is active; each page shifts the draw offset to the
		/// window's corner and must reset it to 0,0 before returning, otherwise later drawing would
		/// be displaced.
		/// </summary>
		private void drawWorkEnd(Graphics g){
            if (workEndExeNum_ == WORK_END_PRO_ANIME || workEndExeNum_ == WORK_END_PRO_SELECT) {
                int WINDOW_WIDTH = 232;
                int WINDOW_HEIGHT = 156;
                // drawWindow returns the window's top-left corner; every coordinate below is
                // relative to it once the offset is set.
                int[] positionArray = AppData.drawWindow(g, -1, ap_.workList[workEndChipFocus_].workName + "が完了", WINDOW_WIDTH, WINDOW_HEIGHT, 1, null);
                gc_.setOffsetPos(positionArray[0], positionArray[1]);
                AppData.drawBox(g, 6, 26, 219, 104);
                MapChip2 chip = mapData[workEndArrayPos_.y][workEndArrayPos_.x];
                chip.draw(g, 17, 53);
                // A single blink value is shared by the connection bonus and the big-bonus badge,
                // so they flash in step.
                bool blink = workLvAnimeBlink_.countType2();
                if (workEndConnectAddFlag_ == AppData.YES && blink) {
                    gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLUE);
                    string perStr = " +" + workEndConnectAddRatio_ + "%";
                    // Centres the combined width of the 52-pixel image plus the percentage text
                    // inside a 110-pixel span starting at x 8, then draws the text straight after
                    // the image.
                    int[] statusPositionArray = MyCanvas.getAnchorPos(52 + gc_.getFont().stringWidth(perStr), 0, 8, 32, 110, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                    gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_WORK_END), statusPositionArray[0], statusPositionArray[1], 0, 0, 52, 14);
                    gc_.drawString(g, perStr, statusPositionArray[0] + 52, statusPositionArray[1] + 12 + 1);
                }
                // Type 1 draws a 14-pixel-high slice and type 2 a 28-pixel slice of the same
                // image, moved up 7 pixels so both stay centred; any other non-zero type draws
                // nothing.
                if (workEndBigBonusType != 0 && blink) {
                    if (workEndBigBonusType == 1) {
                        gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_WORK_END), 30, 81, 0, 42, 54, 14);
                    }
                    if (workEndBigBonusType == 2) {
                        gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_WORK_END), 30, 74, 0, 42, 54, 28);
                    }
                }
                // The same animation object is drawn four times, 32 pixels apart, so all four
                // figures move in sync.
                for (int i = 0; i < 4; i++) {
                    workerHappy_.drawAnime(g, ap_.getCommonImg(), AppData.workerAnime[AppData.WORKER_ANIME_HAPPY], 63 + i * 32, 108);
                }
                gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                gc_.drawAnchorString(g, ap_.panelEventList[chip.getEventType()].panelName[chip.getLv()], 123, 45, 80, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLUE);
                gc_.drawString(g, AppData.STRTBL[AppData.STR_NINKI], 117, 66);
                gc_.drawString(g, AppData.STRTBL[AppData.STR_KANKYOU], 117, 82);
                gc_.drawString(g, AppData.STRTBL[AppData.STR_CHIMEIDO], 117, 98);
                gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                // Shows the original value until the row's counter divided by 10 reaches 0 or
                // less, then shows original plus increase; for example a counter of 9 gives 9/10 =
                // 0, so the total already includes the increase.
                for (int i = 0; i < workEndOrgPoint_.Length; i++) {
                    int l = 0;
                    if (workEndAnimeCount_[i] / 10 <= 0) {
                        l = workEndAddPoint_[i];
                    }
                    gc_.drawAnchorString(g, "" + (workEndOrgPoint_[i] + l), 182, 66 + i * 16, 20, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                }
                int m;
                // Only rows with a positive increase get the small sliding label.
                for (int i = 0; i < workEndAddPoint_.Length; i++) {
                    if (0 < workEndAddPoint_[i]) {
                        // Clip to a small box at y 54 to 67 so the label is visible only as it
                        // slides into place.
                        gc_.setClip(g, 203, 54 + i * 16, 18, 13);
                        string str = "";
                        if (workEndAddPoint_[i] < 0){
                            str = "-" + workEndAddPoint_[i];
                            gc_.setColor(g, MyCanvas.DEFAULT_COLOR_RED);
                        } else {
                            str = "+" + workEndAddPoint_[i];
                            gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLUE);
                        }
                        // The label's vertical offset is the row counter divided by 10, floored at
                        // 0; a counter of 100 puts it at y 76, below the clip, and 0 puts it at
                        // its resting y 66.
                        m = workEndAnimeCount_[i] / 10;
                        if (m < 0){
                            m = 0;
                        }
                        gc_.drawString(g, str, 203, 66 + m + i * 16);
                        MyCanvas.setDefDrawArea(g);
                    }
                }
                if (workEndExeNum_ == WORK_END_PRO_SELECT) {
                    gc_.setColor(g, MyCanvas.DEFAULT_CURSOR_COLOR);
                    gc_.setColor(g, MyCanvas.DEFAULT_CURSOR_COLOR);
					// The y here works out to 156 - 20 = 136, giving a 14-pixel cursor bar that
					// sits under the centred confirm label drawn at y 148.
					int[] ketteiBtnPos = MyCanvas.getAnchorPos(38, 14, 0, WINDOW_HEIGHT - 16 - 2 + 1 - 1 - 3 + 1, WINDOW_WIDTH, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                    gc_.fillRect(g, ketteiBtnPos[0], ketteiBtnPos[1], 38, 14);
                    AppData.drawFingerSelectArrow(g, AppData.ANGLE_LEFT, true, 130, 138);
                }
                gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                gc_.drawAnchorString(g, AppData.STRTBL[AppData.STR_KETTEI], 0, WINDOW_HEIGHT - 3 - 2 - 3, WINDOW_WIDTH, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                gc_.setOffsetPos(0, 0);
            } else if (workEndExeNum_ == WORK_END_PRO_LV_UP_PAGE_1 || workEndExeNum_ == WORK_END_PRO_LV_UP_PAGE_2) {
                // j and k are this page's window width and height; j is reused to centre the text
                // lines.
                int j = 200;
                int k = 170;
                int[] pos2 = AppData.drawWindow(g, AppData.WINDOW_TYPE_NORMAL, AppData.STRTBL[AppData.STR_LEVELUP], j, k, 0, null);
                gc_.setOffsetPos(pos2[0], pos2[1]);
                gc_.setColor(g, 121, 151, 183);
                gc_.drawRect(g, 10, 32, 180, 80);
                bool d = workLvAnimeBlinkCount_.countType2();
                MapChip2 chip = mapData[workEndArrayPos_.y][workEndArrayPos_.x];
                chip.draw(g, 59, 59);
                if (d) {
                    gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_COMMON), 75, 38, 1, 121, 54, 13);
                }
                // The reveal counter is capped at 52; once it reaches the cap, a small blinking
                // marker is drawn in the bottom corner.
                if (52 < workLvAnimeCount_) {
                    workLvAnimeCount_ = 52;
                    if (d) {
                        gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_COMMON), 183, 159, 168, 50, 6, 3);
                    }
                }
                // The clip height grows with workLvAnimeCount_, so the text below y 113 is
                // uncovered line by line as the counter rises.
                gc_.setClip(g, 8, 113, 185, workLvAnimeCount_);
                if (workEndExeNum_ == WORK_END_PRO_LV_UP_PAGE_1) {
                    gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                    gc_.drawAnchorString(g, AppData.STRTBL[AppData.STR_LEVEL_GA_AGARI], 0, 128, j, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                    string panelName = ap_.panelEventList[chip.getEventType()].panelName[chip.getLv()];
                    // m is the width of the bracketed name and kakkoStrLen one bracket's width;
                    // the name is centred as a whole, then drawn in red between black brackets
                    // placed at its two ends.
                    int m = gc_.getFont().stringWidth("「" + panelName + "」");
                    int kakkoStrLen = gc_.getFont().stringWidth("「");
					int[] anchorPos = MyCanvas.getAnchorPos(m, 0, 0, 144, j, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                    gc_.drawString(g, "「", anchorPos[0], anchorPos[1]);
                    gc_.setColor(g, MyCanvas.DEFAULT_COLOR_RED);
                    gc_.drawString(g, panelName, anchorPos[0] + kakkoStrLen, anchorPos[1]);
                    gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                    gc_.drawString(g, "」", anchorPos[0] + m - kakkoStrLen, anchorPos[1]);
                    gc_.drawAnchorString(g, AppData.STRTBL[AppData.STR_NI_NARIMASITA], 0, 160, j, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                }
                if (workEndExeNum_ == WORK_END_PRO_LV_UP_PAGE_2) {
                    // Builds up to three lines, each 16 pixels apart from y 134, only for harvest
                    // increases that are non-zero and for a newly opened work type.
                    List<object> list = new List<object>();
                    if (workEndNewHarvest_ == AppData.YES) {
                        if (workEndLvUpWorkPoint_ != 0) {
                            list.Add(string.Copy("資材の収穫量  " + workEndLvUpWorkPoint_ + "アップ"));
                        }
                        if (workEndLvUpFoodPoint_ != 0) {
                            list.Add(string.Copy("エサの収穫量  " + workEndLvUpFoodPoint_ + "アップ"));
                        }
                    }
                    if (workEndNewOpenWork_ == AppData.YES) {
                        list.Add(string.Copy("改良工事の種類が増えた"));
                    }
                    gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLUE);
                    for (int l = 0; l < list.Count; l++) {
                        string text = (string)list[l];
                        gc_.drawAnchorString(g, text, 0, 134 + l * 16, j, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                    }
                }
                MyCanvas.setDefDrawArea(g);
                gc_.setOffsetPos(0, 0);
            }
            // Registers touch handling for this popup on every call, whichever page was drawn.
            GameView.addTouch(2);
		}

		/// <summary>
		/// Returns true for exactly one frame when the popup closes, after resetting its state to
		/// INIT so the next opening starts with focus off.
		/// </summary>
		private bool proTourDetails(){
			if(proTourDetailsExeNum_ == IN_PROCESS_INIT){
				proTourDetailsFocus_ = AppData.NO;
				proTourDetailsExeNum_ = IN_PROCESS_RUN;
            }
            // The back soft key closes without changes; left or right only toggles between the two
            // buttons.
            if (proTourDetailsExeNum_ == IN_PROCESS_RUN) {
                this.gc_.setSoftLabel(string.Empty, AppData.STRTBL[AppData.STR_MODORU]);
                if (this.gc_.getKeyD(MyCanvas.KEY_SOFT_2)) {
                    this.proTourDetailsExeNum_ = IN_PROCESS_END;
                } else {
                    if (this.gc_.getKeyDtoA(MyCanvas.KEY_LEFT) || this.gc_.getKeyDtoA(MyCanvas.KEY_RIGHT)) {
                        if (this.proTourDetailsFocus_ == AppData.YES) {
                            this.proTourDetailsFocus_ = AppData.NO;
                        } else {
                            this.proTourDetailsFocus_ = AppData.YES;
                        }
                    }
                    if (this.gc_.getKeyD(MyCanvas.KEY_SELECT)) {
                        if (this.proTourDetailsFocus_ == AppData.YES){
                            // The tour is stored against the parent panel when there is one,
                            // otherwise against the chip under the cursor, matching the lookup in
                            // drawTourDetails.
                            MapChip2 p = this.getParentPanel(this.arrayPos_.x, this.arrayPos_.y);
                            if (p == null) {
                                p = this.getMapChip(this.arrayPos_.x, this.arrayPos_.y);
                            }
                            // Removes the list entries whose stored position equals the panel's
                            // position, then clears the panel's tour fields so it no longer counts
                            // as hosting a tour.
                            for (int i = 0; i < this.tourList.Count; i++) {
                                int[] tourInfo = (int[])tourList[i];
                                if (tourInfo[FieldMapManager.TOUR_INFO_POS_X] == p.Apos.x && tourInfo[FieldMapManager.TOUR_INFO_POS_Y] == p.Apos.y) {
                                    tourList.Remove(tourInfo);
                                }
                            }
                            p.tourStayNow = AppData.NO;
                            p.tourFlag = AppData.NO;
                            p.tourFocus = AppData.ERR_NUM;
                            p.tourParadeHumanList = 0;
                        }
                        proTourDetailsExeNum_ = IN_PROCESS_END;
                    }
                }
            }
            if (proTourDetailsExeNum_ == IN_PROCESS_END) {
                proTourDetailsExeNum_ = IN_PROCESS_INIT;
                proTourDetailsFocus_ = AppData.NO;
                return true;
            }
            return false;
		}

        /// <summary>
        /// Draws the tour popup for the panel under the cursor, using the same parent-panel lookup
        /// as proTourDetails.
        /// </summary>
        private void drawTourDetails(Graphics g) {
            int windowWidth = 231;
            int windowHeight = 155;
            MapChip2 mapChip = getParentPanel(arrayPos_.x, arrayPos_.y);
            if (mapChip == null) {
                mapChip = getMapChip(arrayPos_.x, arrayPos_.y);
            }
            int[] tourInfo = null;
            // When several entries match the position, the last one found is shown.
            for (int i = 0; i < tourList.Count; i++) {
                int[] entry = (int[])tourList[i];
                if (entry[TOUR_INFO_POS_X] == mapChip.Apos.x && entry[TOUR_INFO_POS_Y] == mapChip.Apos.y) {
                    tourInfo = entry;
                }
            }
            int[] positionArray = AppData.drawWindow(g, AppData.WINDOW_TYPE_NORMAL, ap_.tourList[tourInfo[TOUR_INFO_ID]].name, windowWidth, windowHeight, 1, null);
            gc_.setOffsetPos(positionArray[0], positionArray[1]);
            mapChip.draw(g, 15, 43);
            // The label table is split on commas and paired by index with the four values: three
            // panel parameters and the formatted price.
            string[] labels = MyCanvas.split(AppData.STRTBL[AppData.STR_TOUR_DETAILS], ",");
            string[] values = new string[]{ string.Empty + mapChip.defParamSightseeing, string.Empty + mapChip.defParamNature, string.Empty + mapChip.defPramaPopular, string.Empty + MyCanvas.commaSeparate(tourInfo[TOUR_INFO_PRICE]) + AppData.STRTBL[AppData.STR_YEN] };
            for (int i = 0; i < labels.Length; i++) {
                gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLUE);
                gc_.drawAnchorString(g, labels[i], 112, 43 + i * 16, 38, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                gc_.drawAnchorString(g, values[i], 160, 43 + i * 16, 64, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
            }
            gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLUE);
            gc_.drawString(g, AppData.STRTBL[AppData.STR_SYUURYOU_BI], 58, 111);
            gc_.drawString(g, AppData.STRTBL[AppData.STR_RAIKYAKUSU], 58, 126);
            gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
            int openTime = tourInfo[TOUR_OPEN_TIME];
            // openTime counts weeks, with 4 weeks per month and 48 per year, all shown from 1; for
            // example 53 gives year 53/48+1 = 2, month 13-12+1 = 2, week 53%4+1 = 2.
            int year = openTime / 48 + 1;
            int month = openTime / 4 - openTime / 48 * 12 + 1;
            int week = openTime % 4 + 1;
            gc_.drawAnchorString(g, string.Concat(new object[]{ year, AppData.STRTBL[AppData.STR_YEAR], month, AppData.STRTBL[AppData.STR_MONTH], week, AppData.STRTBL[AppData.STR_WEEK] }), 113, 110, 78, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
            gc_.drawAnchorString(g, MyCanvas.commaSeparate(tourInfo[TOUR_INFO_GUEST]) + "人", 113, 126, 78, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
            gc_.setColor(g, MyCanvas.DEFAULT_CURSOR_COLOR);
            // The focus value is used directly as a button index times 48 pixels; the focused
            // button's highlight is sized to its label, the other uses a fixed 40-pixel width.
            if (proTourDetailsFocus_ == AppData.YES) {
                gc_.fillRect(g, 77 + proTourDetailsFocus_ * 48 - 20 + 3 + 4, windowHeight - 16 - 2 + 1, 4 + gc_.getFont().stringWidth(AppData.STRTBL[AppData.STR_TOUR_SYUURYOU]) + 4, 14);
            } else {
                gc_.fillRect(g, 77 + proTourDetailsFocus_ * 48 - 2 - 2, windowHeight - 16 - 2 + 1, 40, 14);
            }
            for (int button = 0; button < 2; button++) {
                // Touch areas are registered in screen coordinates, so the current draw offset is
                // added back; each button's id is a shared base plus its index.
                int touchX = 77 + button * 48 - 20 + 3 + 4 + 8 + MyCanvas.drawOffsetPos_x;
                int touchY = windowHeight - 16 - 2 + 1 + MyCanvas.drawOffsetPos_y;
                GameView.addTouch(g, 2, touchX, touchY, 38, 14, 131072 + button);
            }
            gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
            gc_.drawAnchorString(g, AppData.STRTBL[AppData.STR_TOUR_SYUURYOU_TOZIRU], 0, windowHeight - 3 - 2, windowWidth, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
            gc_.setOffsetPos(0, 0);
        }
    }
}
