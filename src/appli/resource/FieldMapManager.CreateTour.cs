/*
 * Runs the tour-creation flow on the field map. proCreateTour is a per-frame state machine driven
 * by tourChangeExeNum_ (INIT, SELECT_PANEL, SELECT_PANEL_2, MONTH, END), and drawCreateTour draws
 * whichever state is current from the same fields. The player picks a panel on the map, then a
 * dialog offers an unlocked tour and a length in months. Confirming deducts money and resources,
 * marks the map chip and appends a record to tourList. Guide messages queue in moveBalloon_:
 * addStewardWindow fills it, deleteStewardWindow empties it, and panel selection steps it one
 * balloon at a time.
 */
namespace appli.resource
{
    using appli.obj;
    using appli.objectBase;
    using appli.script;
    using appli.surface;
    using mySystem;
    using mySystem.lib.graphics;
    using mySystem.surface;
    using mySystem.ui;
    using System;

    public partial class FieldMapManager
    {
        /// <summary>
        /// Advances the tour flow by one frame. It returns true only on the frame the flow
        /// finishes, after resetting the state to INIT so the next call starts fresh. Every other
        /// path, including both early returns, returns false and keeps the state for the next
        /// frame.
        /// </summary>
        private bool proCreateTour()
        {
            // INIT rebuilds the selectable tour list and the month options, then hands off to
            // panel selection within the same call.
            if (this.tourChangeExeNum_ == TOUR_CHANGE_INIT)
            {
                if (AppData.DEBUG_PRINT)
                {
                    Console.WriteLine("tour init");
                }
                this.tourSelectFocus_ = 0;
                this.tourChangeOldExeNum_ = AppData.ERR_NUM;
                this.tourDrawFlash_ = true;
                this.tourSelectList_ = new int[this.ap_.player.openTourList.Length];
                int index = 0;
                // Every slot starts as ERR_NUM so that unused tail slots can be told apart from
                // real tour indexes.
                while (index < this.tourSelectList_.Length)
                {
                    this.tourSelectList_[index] = AppData.ERR_NUM;
                    index++;
                }
                // Compacts open tours to the front in order. For example, openTourList {YES, NO,
                // YES} gives {0, 2, ERR_NUM}, so counting the non-ERR_NUM entries gives the number
                // of tours to cycle through.
                int openCount = 0;
                for (int i = 0; i < this.tourSelectList_.Length; i++)
                {
                    if (this.ap_.player.openTourList[i] == AppData.YES)
                    {
                        this.tourSelectList_[openCount] = i;
                        openCount++;
                    }
                }
                this.tourOpenTimeFocus_ = 0;
                // Month lengths offered for a tour. tourOpenTimeFocus_ indexes this array, and
                // every cost and the stored open time are multiplied from the chosen value.
                this.tourOpenTime_ = new int[] { 3, 6, 12, 0x18 };
                this.tourFocus_ = 0;
                int officeCount = 0;
                for (int j = 0; j < this.mapData.Length; j++)
                {
                    for (int k = 0; k < this.mapData[j].Length; k++)
                    {
                        if ((this.mapData[j][k].unLockState == MapChip2.UNLOCK_STATE_OFF) && (this.mapData[j][k].defType == MapChip2.DEF_TYPE_INFO_OFFICE))
                        {
                            officeCount++;
                        }
                    }
                }
                this.tourChangeExeNum_ = TOUR_CHANGE_SELECT_PANEL;
                // The prompt uses the select-place talk type. This lets deleteStewardWindow remove
                // it once a panel is picked, and addStewardWindow refuses to queue a second copy.
                this.addStewardWindow(AppData.STRTBL[AppData.STR_TOUR_SENTAKU], false, ObjectBase.HITUJI_TALK_TYPE_SELECT_PLACE);
            }
            else if (this.tourChangeExeNum_ == TOUR_CHANGE_SELECT_PANEL)
            {
                // Soft key 2 ends the flow without creating a tour. END is then handled at the
                // bottom of this same call.
                this.gc_.setSoftLabel(string.Empty, AppData.STRTBL[AppData.STR_MODORU]);
                if (this.gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                {
                    this.tourChangeExeNum_ = TOUR_CHANGE_END;
                }
                else
                {
                    // After the map cursor moves, only the oldest queued balloon is stepped. It is
                    // removed once proBottomWindow reports true, so messages show one after
                    // another.
                    this.cursorPro(CURSOR_TYPE_3, CURSOR_MODE_NORMAL);
                    if (0 < this.moveBalloon_.Count)
                    {
                        ObjectBase item = (ObjectBase) this.moveBalloon_[0];
                        if (item.proBottomWindow())
                        {
                            this.moveBalloon_.Remove(item);
                        }
                    }
                    if (this.gc_.getKeyD(MyCanvas.KEY_SELECT))
                    {
                        this.deleteStewardWindow(ObjectBase.HITUJI_TALK_TYPE_SELECT_PLACE);
                        // The checks use the parent panel of the cursor cell and fall back to the
                        // chip under the cursor. If neither exists, SELECT does nothing more.
                        MapChip2 parentPanel = this.getParentPanel(this.arrayPos_.x, this.arrayPos_.y);
                        if (parentPanel == null)
                        {
                            parentPanel = this.getMapChip();
                        }
                        if (parentPanel != null)
                        {
                            // Only ground and fishing-area panels can host a tour. For any other
                            // type the call returns false at once, which leaves the state on
                            // SELECT_PANEL with the select-place prompt already removed.
                            if ((parentPanel.defType != MapChip2.DEF_TYPE_GROUND) && (parentPanel.defType != MapChip2.DEF_TYPE_FISHING_AREA))
                            {
                                return false;
                            }
                            // Rejection messages pass wait=true, so they are dropped while any
                            // balloon is still queued.
                            if (parentPanel.chipType == 0)
                            {
                                this.addStewardWindow(AppData.STRTBL[AppData.STR_NOTTOUR_ARECHI], true, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
                            }
                            else if (parentPanel.tourFlag == AppData.YES)
                            {
                                this.addStewardWindow(AppData.STRTBL[AppData.STR_NOTTOUR_ALREADY], true, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
                            }
                            else if (parentPanel.workFocus != AppData.ERR_NUM)
                            {
                                this.addStewardWindow(AppData.STRTBL[AppData.STR_KOUZITYU], true, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
                            }
                            else
                            {
                                // tourDrawFlash_ makes the next drawCreateTour call repaint the
                                // map under the dialog once before it clears the flag.
                                this.tourDrawFlash_ = true;
                                this.tourChangeExeNum_ = TOUR_CHANGE_SELECT_PANEL_2;
                            }
                        }
                    }
                }
            }
            else if (this.tourChangeExeNum_ == TOUR_CHANGE_SELECT_PANEL_2)
            {
                this.gc_.setSoftLabel(string.Empty, AppData.STRTBL[AppData.STR_MODORU]);
                // Back returns to panel selection with all three focuses reset. Reopening the
                // dialog therefore starts at the first tour, on row 0, with 3 months.
                if (this.gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                {
                    this.tourFocus_ = 0;
                    this.tourSelectFocus_ = 0;
                    this.tourOpenTimeFocus_ = 0;
                    this.tourChangeExeNum_ = TOUR_CHANGE_SELECT_PANEL;
                }
                else
                {
                    // The chip under the cursor is the one checked for its event type and later
                    // marked. It can differ from the parent panel tested in SELECT_PANEL.
                    MapChip2 mapChip = this.getMapChip();
                    // tourCount is the number of open tours and serves as the wrap modulus for
                    // left/right cycling.
                    int tourCount = 0;
                    for (int i = 0; i < this.tourSelectList_.Length; i++)
                    {
                        if (this.tourSelectList_[i] != AppData.ERR_NUM)
                        {
                            tourCount++;
                        }
                    }
                    // canOpen is recomputed every frame for the current tour and month. Each
                    // openScript row is {harvest id, amount per month}, and rows with a negative
                    // id are skipped. The need is amount × months: 5 per month over 6 months needs
                    // 30, compared with sightseeing stock, food stock or work points depending on
                    // harvestTypeList.
                    bool canOpen = true;
                    for (int j = 0; j < this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openScript.Length; j++)
                    {
                        int[] script = this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openScript[j];
                        if (script[0] < 0)
                        {
                            continue;
                        }
                        if (PanelData.harvestTypeList[script[0]] == PanelData.HARVEST_TYPE_SIGHTSEEING)
                        {
                            if ((script[1] * this.tourOpenTime_[this.tourOpenTimeFocus_]) > this.ap_.player.harvestList[script[0]][0])
                            {
                                canOpen = false;
                            }
                        }
                        if (PanelData.harvestTypeList[script[0]] == PanelData.HARVEST_TYPE_FOOD)
                        {
                            if ((script[1] * this.tourOpenTime_[this.tourOpenTimeFocus_]) > this.ap_.player.stateList[Player.STATE_FOOD_STOCK])
                            {
                                canOpen = false;
                            }
                        }
                        if (PanelData.harvestTypeList[script[0]] == PanelData.HARVEST_TYPE_WORK)
                        {
                            if ((script[1] * this.tourOpenTime_[this.tourOpenTimeFocus_]) > this.ap_.player.stateList[Player.STATE_WORK_POINT])
                            {
                                canOpen = false;
                            }
                        }
                    }
                    // A non-negative openPanel[0] limits the tour to panels whose event type
                    // equals it.
                    if (this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openPanel[0] >= 0)
                    {
                        if (mapChip.getEventType() != this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openPanel[0])
                        {
                            canOpen = false;
                        }
                    }
                    // Money check: openPrice × months must not exceed haveMoney, so an exactly
                    // equal balance is enough.
                    if ((this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openPrice * this.tourOpenTime_[this.tourOpenTimeFocus_]) > this.ap_.player.haveMoney)
                    {
                        canOpen = false;
                    }
                    // When the tour is blocked, the focus ring has only rows 0 and 1, so the
                    // confirm row 2 cannot be reached. From row 0, UP gives (0 - 1 + 3) % 3 = 2
                    // with three rows, but 1 with two.
                    int focusCount = 3;
                    if (!canOpen)
                    {
                        focusCount = 2;
                    }
                    if (this.gc_.getKeyDtoA(MyCanvas.KEY_UP))
                    {
                        this.tourFocus_ = ((this.tourFocus_ - 1) + focusCount) % focusCount;
                    }
                    if (this.gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                    {
                        this.tourFocus_ = (this.tourFocus_ + 1) % focusCount;
                    }
                    // Row 0 cycles through the open tours with wrap-around in both directions.
                    if (this.tourFocus_ == 0)
                    {
                        if (this.gc_.getKeyDtoA(MyCanvas.KEY_LEFT))
                        {
                            this.tourSelectFocus_ = ((this.tourSelectFocus_ - 1) + tourCount) % tourCount;
                        }
                        if (this.gc_.getKeyDtoA(MyCanvas.KEY_RIGHT))
                        {
                            this.tourSelectFocus_ = (this.tourSelectFocus_ + 1) % tourCount;
                        }
                    }
                    // Row 1 steps the month index, clamped to the array bounds rather than
                    // wrapped.
                    if (this.tourFocus_ == 1)
                    {
                        if (this.gc_.getKeyDtoA(MyCanvas.KEY_RIGHT))
                        {
                            this.tourOpenTimeFocus_++;
                            if ((this.tourOpenTime_.Length - 1) < this.tourOpenTimeFocus_)
                            {
                                this.tourOpenTimeFocus_ = this.tourOpenTime_.Length - 1;
                            }
                        }
                        if (this.gc_.getKeyDtoA(MyCanvas.KEY_LEFT))
                        {
                            this.tourOpenTimeFocus_--;
                            if (this.tourOpenTimeFocus_ < 0)
                            {
                                this.tourOpenTimeFocus_ = 0;
                            }
                        }
                    }
                    // SELECT acts only on row 2 when canOpen holds. On rows 0 and 1 it changes
                    // nothing.
                    if (this.gc_.getKeyD(MyCanvas.KEY_SELECT))
                    {
                        if (this.tourFocus_ != 0)
                        {
                            if (canOpen && (this.tourFocus_ == 1))
                            {
                                return false;
                            }
                            if (canOpen && (this.tourFocus_ == 2))
                            {
                                // Payment: the total leaves haveMoney, and the same total is
                                // logged as outflow in the TABLE_TOUR ledger row.
                                this.ap_.player.haveMoney -= this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openPrice * this.tourOpenTime_[this.tourOpenTimeFocus_];
                                this.ap_.player.moneyTableAdd[Player.TABLE_TOUR][Player.TABLE_MONEY_OUT] += this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openPrice * this.tourOpenTime_[this.tourOpenTimeFocus_];
                                // Resource costs are taken only when the first openScript row has
                                // a non-negative id. Sightseeing stock is reduced with no ledger
                                // entry, while food and work points are also logged as outflow in
                                // their own tables.
                                if (0 <= this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openScript[0][0])
                                {
                                    for (int k = 0; k < this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openScript.Length; k++)
                                    {
                                        int[] cost = this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openScript[k];
                                        if (PanelData.harvestTypeList[cost[0]] == PanelData.HARVEST_TYPE_SIGHTSEEING)
                                        {
                                            this.ap_.player.harvestList[cost[0]][0] -= cost[1] * this.tourOpenTime_[this.tourOpenTimeFocus_];
                                        }
                                        if (PanelData.harvestTypeList[cost[0]] == PanelData.HARVEST_TYPE_FOOD)
                                        {
                                            this.ap_.player.stateList[Player.STATE_FOOD_STOCK] -= cost[1] * this.tourOpenTime_[this.tourOpenTimeFocus_];
                                            this.ap_.player.moneyTableAdd[Player.TABLE_FOOD][Player.TABLE_MONEY_OUT] += cost[1] * this.tourOpenTime_[this.tourOpenTimeFocus_];
                                        }
                                        if (PanelData.harvestTypeList[cost[0]] == PanelData.HARVEST_TYPE_WORK)
                                        {
                                            this.ap_.player.stateList[Player.STATE_WORK_POINT] -= cost[1] * this.tourOpenTime_[this.tourOpenTimeFocus_];
                                            this.ap_.player.moneyTableAdd[Player.TABLE_WORK_POINT][Player.TABLE_MONEY_OUT] += cost[1] * this.tourOpenTime_[this.tourOpenTimeFocus_];
                                        }
                                    }
                                }
                                // tourInfo is the record kept in tourList for a running tour: the
                                // panel's event type, tour id, cursor cell, guest price and a day
                                // value. TOUR_OPEN_TIME stores STATE_DAY + months × 4, so day 10
                                // with 6 months stores 34.
                                int[] tourInfo = new int[TOUR_INFO_ALL_NUM];
                                tourInfo[TOUR_PANEL_ID] = mapChip.getEventType();
                                int tourId = this.tourSelectList_[this.tourSelectFocus_];
                                mapChip.tourFocus = tourId;
                                // Setting tourFlag makes SELECT_PANEL refuse this panel from now
                                // on, and makes drawCreateTour highlight it.
                                mapChip.tourFlag = AppData.YES;
                                tourInfo[TOUR_INFO_ID] = tourId;
                                tourInfo[TOUR_INFO_POS_X] = this.arrayPos_.x;
                                tourInfo[TOUR_INFO_POS_Y] = this.arrayPos_.y;
                                tourInfo[TOUR_INFO_PRICE] = this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].guestPrice;
                                tourInfo[TOUR_OPEN_TIME] = this.ap_.player.stateList[Player.STATE_DAY] + (this.tourOpenTime_[this.tourOpenTimeFocus_] * 4);
                                this.tourList.Add(tourInfo);
                                // Setting END here lets the END block below finish the flow within
                                // this same call, before the open-tour event window and the
                                // message are queued for later frames.
                                this.tourChangeExeNum_ = TOUR_CHANGE_END;
                                this.ap_.subEvent.Add(EventWindow.createOpenTourWindow(-1, this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]]));
                                this.addStewardWindow(this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].name + AppData.STRTBL[AppData.STR_GA_KAISAI], false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
                            }
                        }
                    }
                }
            }
            else if (this.tourChangeExeNum_ == TOUR_CHANGE_MONTH)
            {
                // In MONTH, up raises and down lowers the month index, both clamped. SELECT and
                // back both return to the dialog.
                if (this.gc_.getKeyDtoA(MyCanvas.KEY_UP))
                {
                    this.tourOpenTimeFocus_++;
                    if ((this.tourOpenTime_.Length - 1) < this.tourOpenTimeFocus_)
                    {
                        this.tourOpenTimeFocus_ = this.tourOpenTime_.Length - 1;
                    }
                }
                if (this.gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                {
                    this.tourOpenTimeFocus_--;
                    if (this.tourOpenTimeFocus_ < 0)
                    {
                        this.tourOpenTimeFocus_ = 0;
                    }
                }
                this.gc_.setSoftLabel(string.Empty, AppData.STRTBL[AppData.STR_MODORU]);
                if (this.gc_.getKeyD(MyCanvas.KEY_SELECT) || this.gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                {
                    this.tourChangeExeNum_ = TOUR_CHANGE_SELECT_PANEL_2;
                }
            }
            // This check sits after the state chain, so END set earlier in this call completes on
            // the same frame. If tourList is empty, a message is queued without waiting.
            if (this.tourChangeExeNum_ == TOUR_CHANGE_END)
            {
                if (this.tourList.Count <= 0)
                {
                    this.addStewardWindow(AppData.STRTBL[AppData.STR_TOUR_KAISAI_SIMASEN], false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
                }
                this.tourChangeExeNum_ = TOUR_CHANGE_INIT;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws the current tour state. It shows the map view with tour highlights during panel
        /// selection, or once more after tourDrawFlash_, and shows the tour dialog in
        /// SELECT_PANEL_2 and MONTH. The dialog's affordability colouring repeats proCreateTour's
        /// checks so that the confirm button appears exactly when SELECT would act.
        /// </summary>
        private void drawCreateTour(Graphics g)
        {
            // tourDrawFlash_ is one-shot: it is cleared here, so outside SELECT_PANEL the map
            // repaints only on this frame.
            if ((this.tourChangeExeNum_ == TOUR_CHANGE_SELECT_PANEL) || this.tourDrawFlash_)
            {
                this.tourDrawFlash_ = false;
                this.drawPanelMap(g, false);
                this.gc_.setClip(g, MAP_VIEW_AREA_X, MAP_VIEW_AREA_Y, MAP_VIEW_AREA_W, MAP_VIEW_AREA_H);
                MyCanvas.setCamera(this.panleCamera_);
                MyCanvas.useCamera();
                // Each panel already holding a tour gets a highlight at isometric coordinates x =
                // (j - i) × STEP_X and y = (i + j) × STEP_Y. Row 1, column 2 lands at (STEP_X, 3 ×
                // STEP_Y) before the (8, 4) offset.
                for (int i = 0; i < this.mapData.Length; i++)
                {
                    for (int j = 0; j < this.mapData[i].Length; j++)
                    {
                        if (this.mapData[i][j].tourFlag == AppData.YES)
                        {
                            int x = (j * MapChip2.STEP_X) - (i * MapChip2.STEP_X);
                            int y = (i * MapChip2.STEP_Y) + (j * MapChip2.STEP_Y);
                            this.gc_.drawImage(g, this.ap_.getCommonImg(AppData.COMMON_IMG_SELECT_PANEL), x + 8, y + 4, 0x80, 0, 0x40, 0x1f);
                        }
                    }
                }
                MyCanvas.setCamera(this.curCamera_);
                MyCanvas.useCamera();
                // curDrawPos_ holds fixed-point values with 12 fractional bits, so dividing by
                // 0x1000 gives pixels; 0x5000 becomes 5.
                this.gc_.drawImage(g, this.ap_.getCommonImg(AppData.COMMON_IMG_COMMON), this.curDrawPos_.x / 0x1000, this.curDrawPos_.y / 0x1000, 0x88, 0x1f, 12, 0x12);
                // The cursor marker blinks: it is drawn only on frames where countType2 returns
                // true and a chip exists under the cursor. It uses the same isometric formula,
                // with arrayPos_.x as the column and arrayPos_.y as the row.
                if (this.useCardBlinkCount_.countType2() && (this.getMapChip() != null))
                {
                    int cursorX = (this.arrayPos_.x * MapChip2.STEP_X) - (this.arrayPos_.y * MapChip2.STEP_X);
                    int cursorY = (this.arrayPos_.y * MapChip2.STEP_Y) + (this.arrayPos_.x * MapChip2.STEP_Y);
                    this.gc_.drawImage(g, this.ap_.getCommonImg(AppData.COMMON_IMG_COMMON), cursorX + 0x26, cursorY - 3, 0xaf, 1, 0x17, 0x17);
                }
                MyCanvas.unuseCamera();
                this.drawUpBarPanelInfo(g, this.getMapChip(), true);
                // Restores the full draw area after the map clip so the dialog below is not
                // clipped.
                MyCanvas.setDefDrawArea(g);
            }
            if ((this.tourChangeExeNum_ == TOUR_CHANGE_SELECT_PANEL_2) || (this.tourChangeExeNum_ == TOUR_CHANGE_MONTH))
            {
                // The dialog is 200 × 166 pixels. windowH also places the confirm row near the
                // bottom.
                int windowW = 200;
                int windowH = 0xa6;
                int tourCount = 0;
                for (int i = 0; i < this.tourSelectList_.Length; i++)
                {
                    if (this.tourSelectList_[i] != AppData.ERR_NUM)
                    {
                        tourCount++;
                    }
                }
                string messageText = AppData.STRTBL[AppData.STR_TOUR_SAKUSEI];
                // The title gets an "n/m" counter after a full-width space only when more than one
                // tour exists; the second of three shows 2/3.
                if (1 < tourCount)
                {
                    messageText = messageText + "\x3000" + (this.tourSelectFocus_ + 1) + "/" + tourCount;
                }
                int[] windowPos = AppData.drawWindow(g, -1, messageText, windowW, windowH, 1, null);
                // Draw calls after this are relative to the window origin returned by drawWindow.
                // Touch rectangles add MyCanvas.drawOffsetPos_x/y to the same numbers.
                this.gc_.setOffsetPos(windowPos[0], windowPos[1]);
                AppData.drawBox(g, 6, 0x2b, 0xbc, 100);
                // Touch ids are 0x20000 for the tour-name row, 0x20001 for the month box and
                // 0x20002 for the confirm button.
                GameView.addTouch(g, 3, 0x2e + MyCanvas.drawOffsetPos_x, 0x17 + MyCanvas.drawOffsetPos_y, 0x6a, 0x10, 0x20000, TouchOption.create(TouchOption.FLAG_TOUCH_F_RECT).margin(60, 60, 10, 10));
                if (this.tourFocus_ == 0)
                {
                    this.gc_.setColor(g, MyCanvas.DEFAULT_CURSOR_COLOR);
                    this.gc_.fillRect(g, 0x2e, 0x17, 0x6a, 0x10);
                }
                if (1 < tourCount)
                {
                    AppData.smallLRMoveArrow(g, AppData.ARROW_TYPE_M, AppData.MOVE_LR_ARROW_LR, 0x20, 0x1a, 0x81, true, TouchOption.create(TouchOption.FLAG_THROUGH).margin(60, 10, 20, 20), TouchOption.create(TouchOption.FLAG_THROUGH).margin(5, 60, 20, 20));
                }
                this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                this.gc_.drawAnchorString(g, this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].name, 0, 0x25, windowW, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                this.gc_.setOffsetPos(windowPos[0], windowPos[1]);
                this.gc_.setColor(g, 60, 100, 200);
                this.gc_.drawString(g, "期間", 0x3d, 0x3a);
                this.gc_.drawString(g, "費用", 0x1c, 0x4b);
                this.gc_.drawString(g, "消費", 0x1c, 90);
                this.gc_.drawString(g, "客層", 0x1c, 0x69);
                // tourState and tourBlocked together use the same tests as canOpen in
                // proCreateTour. Keep them in step, or the confirm button can be shown while
                // SELECT does nothing, or the reverse.
                int tourState = TOUR_ALL_OK;
                bool tourBlocked = false;
                // Sightseeing shortages only set tourBlocked: they draw no icon and no red
                // message. Food and work rows draw their icon and required total, greyed and
                // setting tourState when the stock falls short.
                for (int j = 0; j < this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openScript.Length; j++)
                {
                    int[] script = this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openScript[j];
                    if (script[0] < 0)
                    {
                        continue;
                    }
                    if ((PanelData.harvestTypeList[script[0]] == PanelData.HARVEST_TYPE_SIGHTSEEING) && ((script[1] * this.tourOpenTime_[this.tourOpenTimeFocus_]) > this.ap_.player.harvestList[script[0]][0]))
                    {
                        tourBlocked = true;
                    }
                    if (PanelData.harvestTypeList[script[0]] == PanelData.HARVEST_TYPE_FOOD)
                    {
                        if ((script[1] * this.tourOpenTime_[this.tourOpenTimeFocus_]) <= this.ap_.player.stateList[Player.STATE_FOOD_STOCK])
                        {
                            this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                        }
                        else
                        {
                            this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_GRAY);
                            tourState = TOUR_NOT_FOOD;
                        }
                        this.gc_.drawImage(g, this.ap_.getCommonImg(AppData.COMMON_IMG_HARVEST_ICON), 0x52, 0x4d, 0x20, 0, 0x10, 0x10);
                        this.gc_.drawAnchorString(g, string.Empty + (script[1] * this.tourOpenTime_[this.tourOpenTimeFocus_]), 0x66, 90, 20, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                    }
                    if (PanelData.harvestTypeList[script[0]] == PanelData.HARVEST_TYPE_WORK)
                    {
                        if ((script[1] * this.tourOpenTime_[this.tourOpenTimeFocus_]) <= this.ap_.player.stateList[Player.STATE_WORK_POINT])
                        {
                            this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                        }
                        else
                        {
                            this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_GRAY);
                            tourState = TOUR_NOT_SHIZAI;
                        }
                        this.gc_.drawImage(g, this.ap_.getCommonImg(AppData.COMMON_IMG_HARVEST_ICON), 0x89, 0x4d, 0, 0, 0x10, 0x10);
                        this.gc_.drawAnchorString(g, string.Empty + (script[1] * this.tourOpenTime_[this.tourOpenTimeFocus_]), 0x9d, 90, 20, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                    }
                }
                // A panel-limited tour shows the event's defName with a fixed suffix. A mismatch
                // with the cursor chip greys it and blocks confirmation, again without a red
                // message.
                if (this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openPanel[0] >= 0)
                {
                    this.gc_.drawImage(g, this.ap_.getCommonImg(AppData.COMMON_IMG_HARVEST_ICON), 0x2d, 0x6d, 0x30, 0, 0x10, 0x10);
                    this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                    if (this.getMapChip().getEventType() != this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openPanel[0])
                    {
                        this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_GRAY);
                        tourBlocked = true;
                    }
                    this.gc_.drawString(g, this.ap_.panelEventList[this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openPanel[0]].defName + "限定ツアー", 60, 0x7a);
                }
                // A money shortfall greys the price and sets tourState last, so it replaces any
                // earlier food or work value.
                if ((this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openPrice * this.tourOpenTime_[this.tourOpenTimeFocus_]) <= this.ap_.player.haveMoney)
                {
                    this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                }
                else
                {
                    tourState = TOUR_NOT_MONEY;
                    this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_GRAY);
                }
                this.gc_.drawAnchorString(g, MyCanvas.commaSeparate(this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].openPrice * this.tourOpenTime_[this.tourOpenTimeFocus_]) + AppData.STRTBL[AppData.STR_YEN], 0x51, 0x4b, 70, 0, MyCanvas.ANCHOR_RIGHT);
                this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                // Only the first cameGuest row is shown. A negative first value shows the STR_NASI
                // text; otherwise guest[0] indexes the comma-split fan list and guest[1] the
                // gender list.
                int[] guest = this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].cameGuest[0];
                if (guest[0] < 0)
                {
                    this.gc_.drawString(g, AppData.STRTBL[AppData.STR_NASI], 0x73, 0x88);
                }
                else
                {
                    string[] genders = MyCanvas.split(AppData.STRTBL[AppData.STR_GENDER], ",");
                    this.gc_.drawString(g, genders[guest[1]], 0x98, 0x6a);
                    string[] fans = MyCanvas.split(AppData.STRTBL[AppData.STR_FANS], ",");
                    this.gc_.drawAnchorString(g, fans[guest[0]], 0x4a, 0x6a, 0x38, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                }
                this.gc_.setColor(g, 0xb6, 0xe9, 0xff);
                this.gc_.drawLine(g, 6, 0x7d, 0xc0, 0x7d);
                int[] touchPos = null;
                int width = 0;
                // In MONTH the selector box fits the text width. Otherwise it uses a fixed
                // 44-pixel box shifted 8 pixels right, with the side arrows drawn around it. Both
                // are right-anchored at x 0x68 with 8 pixels of padding added to the width.
                if (this.tourChangeExeNum_ == TOUR_CHANGE_MONTH)
                {
                    width = this.gc_.getFont().stringWidth(this.tourOpenTime_[this.tourOpenTimeFocus_] + AppData.STRTBL[AppData.STR_KA_GETSU]);
                    int[] anchorPos = MyCanvas.getAnchorPos((4 + width) + 4, 0x10, 0x68, 60, 0x2a, 0, MyCanvas.ANCHOR_RIGHT);
                    touchPos = new int[] { anchorPos[0] + MyCanvas.drawOffsetPos_x, (anchorPos[1] - 0x10) + 2 + MyCanvas.drawOffsetPos_y };
                }
                else
                {
                    width = 0x2c;
                    int[] anchorPos = MyCanvas.getAnchorPos((4 + width) + 4, 0x10, 0x68, 60, 0x2a, 0, MyCanvas.ANCHOR_RIGHT);
                    touchPos = new int[] { (anchorPos[0] + 4) + 4 + MyCanvas.drawOffsetPos_x, (anchorPos[1] - 0x10) + 2 + MyCanvas.drawOffsetPos_y };
                }
                GameView.addTouch(g, 3, touchPos[0], touchPos[1], (4 + width) + 4, 0x10, 0x20001, TouchOption.create(TouchOption.FLAG_TOUCH_F_RECT).margin(60, 60, 10, 10));
                if (this.tourChangeExeNum_ == TOUR_CHANGE_MONTH)
                {
                    this.gc_.setColor(g, MyCanvas.DEFAULT_CURSOR_COLOR);
                    int textWidth = this.gc_.getFont().stringWidth(this.tourOpenTime_[this.tourOpenTimeFocus_] + AppData.STRTBL[AppData.STR_KA_GETSU]);
                    int[] cursorPos = MyCanvas.getAnchorPos((4 + textWidth) + 4, 0x10, 0x68, 60, 0x2a, 0, MyCanvas.ANCHOR_RIGHT);
                    if (this.tourFocus_ == 1)
                    {
                        this.gc_.fillRect(g, cursorPos[0], (cursorPos[1] - 0x10) + 2, (4 + textWidth) + 4, 0x10);
                    }
                }
                else
                {
                    this.gc_.setColor(g, MyCanvas.DEFAULT_CURSOR_COLOR);
                    int boxWidth = 0x2c;
                    int[] cursorPos = MyCanvas.getAnchorPos((4 + boxWidth) + 4, 0x10, 0x68, 60, 0x2a, 0, MyCanvas.ANCHOR_RIGHT);
                    if (this.tourFocus_ == 1)
                    {
                        this.gc_.fillRect(g, (cursorPos[0] + 4) + 4, (cursorPos[1] - 0x10) + 2, (4 + boxWidth) + 4, 0x10);
                    }
                    // Arrow hints follow the clamping: only right at the first month, only left at
                    // the last, both in between.
                    int curFocus = AppData.MOVE_LR_ARROW_LR;
                    if (this.tourOpenTimeFocus_ == 0)
                    {
                        curFocus = AppData.MOVE_LR_ARROW_RIGHT;
                    }
                    if ((this.tourOpenTime_.Length - 1) <= this.tourOpenTimeFocus_)
                    {
                        curFocus = AppData.MOVE_LR_ARROW_LEFT;
                    }
                    AppData.smallLRMoveArrow(g, AppData.ARROW_TYPE_M, curFocus, 0x5f, 0x33, 0x3f, true, TouchOption.create(TouchOption.FLAG_THROUGH).margin(60, 10, 20, 20), TouchOption.create(TouchOption.FLAG_THROUGH).margin(5, 60, 20, 20));
                }
                this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                this.gc_.drawAnchorString(g, this.tourOpenTime_[this.tourOpenTimeFocus_] + AppData.STRTBL[AppData.STR_KA_GETSU], 0x68, 60, 0x2a, 0, MyCanvas.ANCHOR_RIGHT);
                this.gc_.setColor(g, 60, 100, 200);
                this.gc_.drawString(g, "料金", 0x10, 140);
                this.gc_.drawString(g, "人気", 0x7e, 140);
                this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                this.gc_.drawAnchorString(g, MyCanvas.commaSeparate(this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].guestPrice) + "円", 0x27, 140, 0x33, 0, MyCanvas.ANCHOR_RIGHT);
                this.gc_.drawAnchorString(g, this.ap_.tourList[this.tourSelectList_[this.tourSelectFocus_]].guestPopular, 0x9a, 140, 0x26, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                this.gc_.setOffsetPos(windowPos[0], windowPos[1]);
                if ((tourState == TOUR_ALL_OK) && !tourBlocked && (this.tourFocus_ == 2))
                {
                    this.gc_.setColor(g, MyCanvas.DEFAULT_CURSOR_COLOR);
                    // The confirm button is 52 × 16 and centred across the window. Its y works out
                    // to 146 when windowH is 166.
                    int[] buttonPos = MyCanvas.getAnchorPos(0x34, 0x10, 0, ((((((windowH - 0x10) - 2) + 1) - 1) - 3) + 1) + 2 - 1 - 1, windowW, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                    this.gc_.fillRect(g, buttonPos[0], buttonPos[1], 0x34, 0x10);
                    AppData.drawFingerSelectArrow(g, AppData.ANGLE_LEFT, true, 0x7e, 0x95);
                }
                // The confirm label and its touch area appear only when nothing blocks. Otherwise
                // the red shortage message shows, but only when tourState is not TOUR_ALL_OK, so
                // sightseeing or panel blocks show neither a button nor a message.
                if ((tourState == TOUR_ALL_OK) && !tourBlocked)
                {
                    this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                    this.gc_.drawAnchorString(g, AppData.STRTBL[AppData.STR_KETTEI], 0, ((windowH - 3) - 2) - 3 + 2, windowW, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                    int[] buttonPos = MyCanvas.getAnchorPos(0x34, 0x10, 0, ((((((windowH - 0x10) - 2) + 1) - 1) - 3) + 1) + 2 - 1 - 1, windowW, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                    GameView.addTouch(g, 3, buttonPos[0] + MyCanvas.drawOffsetPos_x, buttonPos[1] + MyCanvas.drawOffsetPos_y, 0x34, 0x10, 0x20002, TouchOption.create(TouchOption.FLAG_TOUCH_F_RECT).margin(60, 60, 10, 10));
                }
                else
                {
                    this.gc_.setColor(g, MyCanvas.DEFAULT_COLOR_RED);
                    int index = 0;
                    // tourState is overwritten rather than combined, and the bitCheck tests run
                    // food, work, money in order. The resource named is therefore whichever
                    // shortage was assigned last.
                    string[] shortNames = new string[] { "エサ", "資材", "お金" };
                    if (bitCheck(tourState, TOUR_NOT_FOOD))
                    {
                        index = 0;
                    }
                    if (bitCheck(tourState, TOUR_NOT_SHIZAI))
                    {
                        index = 1;
                    }
                    if (bitCheck(tourState, TOUR_NOT_MONEY))
                    {
                        index = 2;
                    }
                    if (tourState != TOUR_ALL_OK)
                    {
                        this.gc_.drawAnchorString(g, shortNames[index] + "が足りません", 0, ((windowH - 3) - 2) - 3 + 2, windowW, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                    }
                }
                // Clears the offset so that later drawing in the frame is not shifted into the
                // window.
                this.gc_.setOffsetPos(0, 0);
            }
        }

        /// <summary>
        /// True when flag and bit share at least one set bit. For example, flag 6 with bit 2 gives
        /// true, and with bit 1 gives false.
        /// </summary>
        public static bool bitCheck(int flag, int bit)
        {
            return !((flag & bit) == 0);
        }

        /// <summary>
        /// Queues a guide balloon at the end of moveBalloon_. With wait=true the message is dropped
        /// if any balloon is still queued, and a select-place prompt is never queued twice. The
        /// word text is split on newlines into the lines of a MyString.
        /// </summary>
        public void addStewardWindow(string word, bool wait, int talkType)
        {
            if (wait && (0 < this.moveBalloon_.Count))
            {
                return;
            }
            for (int i = 0; i < this.moveBalloon_.Count; i++)
            {
                ObjectBase balloon = (ObjectBase) this.moveBalloon_[i];
                if ((balloon.hitujiTalkType == ObjectBase.HITUJI_TALK_TYPE_SELECT_PLACE) && (talkType == ObjectBase.HITUJI_TALK_TYPE_SELECT_PLACE))
                {
                    return;
                }
            }
            ObjectBase steward = new ObjectBase(ObjectBase.OBJ_TYPE_BOTTOM_INFO_WINDO_2);
            steward.bottomWindowInfoMyStr = new MyString(MyCanvas.split(word, "\n"), 0, 1, 1);
            steward.hitujiTalkType = talkType;
            this.moveBalloon_.Add(steward);
        }

        /// <summary>
        /// Removes every queued balloon of the given talk type. The i-- after each removal makes up
        /// for the shift, so adjacent matches are not skipped.
        /// </summary>
        public void deleteStewardWindow(int type)
        {
            for (int i = 0; i < this.moveBalloon_.Count; i++)
            {
                ObjectBase item = (ObjectBase) this.moveBalloon_[i];
                if (item.hitujiTalkType == type)
                {
                    this.moveBalloon_.Remove(item);
                    i--;
                }
            }
        }

        /// <summary>
        /// Returns one slot per work type. Slot i holds i when work i is not yet opened
        /// (openWorkType[i] == ERR_NUM) and some chip on ap_.fieldMapMana's map meets its term;
        /// every other slot stays ERR_NUM. Unlike tourSelectList_, the result is not compacted, and
        /// openWorkType is indexed with workList's length.
        /// </summary>
        private int[] getOpenWorkList()
        {
            int[] openList = new int[this.ap_.workList.Length];
            int index = 0;
            while (index < openList.Length)
            {
                openList[index] = AppData.ERR_NUM;
                index++;
            }
            for (int i = 0; i < this.ap_.workList.Length; i++)
            {
                if (this.ap_.player.openWorkType[i] == AppData.ERR_NUM)
                {
                    bool found = false;
                    for (int j = 0; j < this.ap_.fieldMapMana.mapData.Length; j++)
                    {
                        for (int k = 0; k < this.ap_.fieldMapMana.mapData[j].Length; k++)
                        {
                            // term[0] must equal the chip's event type, and the chip's level must
                            // be at least term[1] - 1. For example, term {5, 3} is met by an
                            // event-5 chip at level 2 or higher.
                            if ((this.ap_.workList[i].term[0] == this.ap_.fieldMapMana.mapData[j][k].getEventType()) && ((this.ap_.workList[i].term[1] - 1) <= this.ap_.fieldMapMana.mapData[j][k].getLv()))
                            {
                                found = true;
                            }
                        }
                    }
                    if (found)
                    {
                        openList[i] = i;
                    }
                }
            }
            return openList;
        }
    }
}
