/*
 * Provides AppData's fishing-history and picture-book menu windows, small text, number and
 * scrollbar drawing helpers, the loading and running of fixed events, play-point scoring with
 * high-score storage, and a screen that uploads the save data. The high scores are 64-bit values
 * kept as high/low int pairs in systemSettingInfo_, which updatePlayPoint raises after
 * colPlayPoint refreshes the playPoint counters. loadEvent must fill fixedEvent and
 * endFixedEventCount before checkExeEvent or exeFixedEvent index them. For the upload,
 * sendSaveData sets up the text, timestamp and state, and processSendSaveData is then polled until
 * it returns true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using appli.obj;
using appli.objectBase;
using appli.script;
using appli.surface;
using mySystem.common;
using mySystem.io;
using mySystem.util;
using UnityEngine;
using Graphics = mySystem.ui.Graphics;
using Image = mySystem.ui.Image;
using MyCanvas = mySystem.ui.MyCanvas;

namespace appli.resource
{
    public partial class AppData
    {
        /// <summary>
        /// Draws the menu layer for the current menuExeNum_: the main list with its optional
        /// submenu, the fishing-history or picture-book window (each returning early), or the
        /// system menu. Nothing is drawn until menuExeList and menuMainList both exist.
        /// </summary>
        public void drawMenu(Graphics g, int drawOffx, int drawOffy)
        {
            if (menuExeList == null || menuMainList == null)
            {
                return;
            }
            else
            {
                // The character object is created once, on first draw, and kept in its throw-wait
                // pose for later frames.
                if (drawChar == null)
                {
                    drawChar = new ObjectBase(ObjectBase.OBJ_TYPE_PLAYER_CHAR);
                    drawChar.drawInfo.animeState = PLAYER_ANIME_ID_THROW_WAIT;
                }
                if (menuExeNum_ == MENU_MAIN_SELECT)
                {
                    // The final argument is true only while no submenu is open.
                    drawMenu(g, menuMainList, 5 + drawOffx, 23 + drawOffy, menuMainFocus_, menuOpenTime_, subMenuList == null);
                    if (subMenuList != null)
                    {
                        // The submenu's top follows the focused main row at 19 pixels per row;
                        // with menuMainFocus_ = 2 and no offset, y = 23 + 38 = 61.
                        drawSubMenu(g, subMenuList, 69 + drawOffx, 23 + menuMainFocus_ * 19 + 19 - 19 + drawOffy, subMenuFocus_, subMenuOpenTime_, menuOpenTime_);
                    }
                }
                // Both information windows reset the drawing offset and return, so the system-menu
                // branch below is never reached from here.
                if (menuExeNum_ == MENU_INFO_FISHING_HISTORY || menuExeNum_ == MENU_INFO_PICTURE_BOOK)
                {
                    if (menuExeNum_ == MENU_INFO_FISHING_HISTORY)
                    {
                        int winW = 221;
                        int winH = 171;
                        int[] winPos = drawWindow(g, WINDOW_TYPE_INFO_ADD_SCROLLBAR, STRTBL[STR_TURI_RIREKI], winW, winH, 1, null);
                        // Counts the non-null history slots; this count, not the array length,
                        // sizes the scrollbar and chooses the empty message.
                        int historyCount = 0;
                        for (int i = 0; i < ap_.player.fishHistory.Length; i++)
                        {
                            if (ap_.player.fishHistory[i] != null)
                            {
                                historyCount++;
                            }
                        }
                        gc_.setOffsetPos(winPos[0], winPos[1]);
                        // fishHistoryWorkFocus_ is the first visible entry, so an absolute focus
                        // 0, 1 or 2 rows below it becomes that visible row; with a work focus of 4
                        // and a focus of 6, cursorRow is 2.
                        int cursorRow = fishHistoryFocus_;
                        if (fishHistoryWorkFocus_ == fishHistoryFocus_) {cursorRow = 0;}
                        if (fishHistoryWorkFocus_ + 1 == fishHistoryFocus_) {cursorRow = 1;}
                        if (fishHistoryWorkFocus_ + 2 == fishHistoryFocus_) {cursorRow = 2;}
                        // The scrollbar shows the top visible entry out of historyCount - 1, three
                        // rows per page. With three or fewer entries (scrollMax - 2 <= 0) it
                        // collapses to value 0, maximum 0, page 1.
                        int scrollValue = fishHistoryWorkFocus_;
                        int scrollMax = historyCount - 1;
                        if (scrollValue < 0) {scrollValue = 0;}
                        int scrollPage = 3;
                        if (scrollMax - 2 <= 0)
                        {
                            scrollValue = 0;
                            scrollMax = 0;
                            scrollPage = 1;
                        }
                        drawVerticalScroll(g, 224 + winPos[0] - 20 + 7 + 2 - 2, 28 + winPos[1] + 2 + 10 + 2, 5, 108, scrollValue, scrollMax, scrollPage);
                        int offsetX = -2;
                        gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                        gc_.drawAnchorString(g, STRTBL[STR_SAIKIN_TUTTA], 0, 36, winW, 0, MyCanvas.ANCHOR_WIDTH_CENTER);
                        if (historyCount <= 0)
                        {
                            gc_.drawAnchorString(g, STRTBL[STR_NANIMO_TUTTENAI], 0, 0, winW, winH, MyCanvas.ANCHOR_CENTER);
                        }
                        else
                        {
                            gc_.setColor(g, MyCanvas.DEFAULT_CURSOR_COLOR);
                            // The highlight bar spans one 32-pixel row at the cursor row, drawn
                            // before the text so the text stays on top.
                            gc_.fillRect(g, 17 + offsetX, 49 + cursorRow * 32, 188, 32);
                            gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                            int row = 0;
                            // Looks at the three slots from the work focus; slots past the array
                            // end or null are skipped without advancing row, so later entries move
                            // up and no gaps are left.
                            for (int j = fishHistoryWorkFocus_; j < fishHistoryWorkFocus_ + 3; j++)
                            {
                                if (j >= ap_.player.fishHistory.Length || ap_.player.fishHistory[j] == null)
                                {
                                    continue;
                                }
                                // The icon's source x is sizeCategory * 16, picking one 16x16 cell
                                // of the shared fish-icon sheet per size category.
                                gc_.drawImage(g, ap_.getCommonImg(COMMON_IMG_FISH_ICON), 21 + offsetX, 57 + row * 32, ap_.player.fishHistory[j].sizeCategory * 16, 0, 16, 16);
                                gc_.drawString(g, ap_.player.fishHistory[j].name, 40 + offsetX, 62 + row * 32);
                                gc_.drawAnchorString(g, ap_.player.fishHistory[j].fishState[Fish.STATE_SIZE] + "cm", 40 + offsetX, 77 + row * 32, 67, 0, MyCanvas.ANCHOR_RIGHT);
                                // The fish's living-area state is used as an index into the
                                // fishing-area name table.
                                gc_.drawString(g, MapChip2.getFishingAreaNameArray()[ap_.player.fishHistory[j].fishState[Fish.STATE_LIVING_AREA]], 112 + offsetX, 62 + row * 32);
                                gc_.drawAnchorString(g, MyCanvas.commaSeparate(ap_.player.fishHistory[j].fishState[Fish.STATE_PRICE]) + "円", 113 + offsetX, 76 + row * 32, 88, 0, MyCanvas.ANCHOR_RIGHT);
                                // Each drawn row registers a touch area whose id carries the
                                // history index j ORed with the 131072 bit; screen offsets are
                                // added because touch areas use absolute positions.
                                GameView.addTouch(g, 11, 17 + offsetX + MyCanvas.drawOffsetPos_x, 49 + row * 32 + MyCanvas.drawOffsetPos_y, 188, 32, 131072 | j);
                                row++;
                            }
                        }
                        gc_.setOffsetPos(0, 0);
                    }
                    else if (menuExeNum_ == MENU_INFO_PICTURE_BOOK)
                    {
                        int winW = 221;
                        int winH = 171;
                        int pageMax = 0;
                        string title = string.Empty;
                        if (menuExeNum_ == MENU_INFO_PICTURE_BOOK)
                        {
                            title = STRTBL[STR_ZUKAN];
                            if (fishPictureBook_ != null)
                            {
                                // Six entries fill a page, and the page counter appears in the
                                // title only when pageMax > 0; with 14 entries pageMax is 2 and
                                // the first page reads "1/3".
                                pageMax = fishPictureBook_.Length / 6;
                                if (0 < pageMax)
                                {
                                    title = title + "  " + (pictureBookPageFocus_ + 1) + "/" + (pageMax + 1);
                                }
                            }
                        }
                        int[] winPos = drawWindow(g, WINDOW_TYPE_INFO, title, winW, winH, 1, null);
                        gc_.setOffsetPos(winPos[0], winPos[1]);
                        if (pageMax != 0)
                        {
                            // Left/right arrows are shown only when there is more than one page by
                            // the same pageMax test.
                            smallLRMoveArrow(g, ARROW_TYPE_M, MOVE_LR_ARROW_LR, 20, 6, winW - 40, true);
                        }
                        gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                        if (menuExeNum_ == MENU_INFO_PICTURE_BOOK)
                        {
                            gc_.setColor(g, MyCanvas.DEFAULT_COLOR_GRAY);
                            gc_.drawString(g, STRTBL[STR_SAKANA_NAMAE], 35, 36);
                            gc_.drawString(g, STRTBL[STR_TURI_SU], 101, 36);
                            gc_.drawString(g, STRTBL[STR_SAIDAI_SIZE], 158, 36);
                            gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                            if (fishPictureBook_ == null)
                            {
                                gc_.drawAnchorString(g, STRTBL[STR_NANIMO_TUTTENAI], 0, 0, winW, winH, MyCanvas.ANCHOR_CENTER);
                            }
                            else
                            {
                                // Shows the total number of entries in the book, not only those on
                                // the current page.
                                gc_.drawAnchorString(g, STRTBL[STR_ZEN] + fishPictureBook_.Length + STRTBL[STR_SYURUI], 143, 166, 61, 0, MyCanvas.ANCHOR_RIGHT);
                                gc_.setColor(g, MyCanvas.DEFAULT_CURSOR_COLOR);
                                // pictureBookFocus_ is a row within the page (16 pixels per row),
                                // not an absolute entry index.
                                gc_.fillRect(g, 17, 49 + pictureBookFocus_ * 16, 188, 16);
                                gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                                int row = 0;
                                // Shows entries pictureBookPageFocus_ * 6 to + 5; on the last
                                // page, indexes past the book's length are skipped.
                                for (int k = pictureBookPageFocus_ * 6; k < pictureBookPageFocus_ * 6 + 6; k++)
                                {
                                    if (k < fishPictureBook_.Length)
                                    {
                                        // Column 2 of a book entry is the index into defFishData,
                                        // which supplies the icon category and the name; the count
                                        // and maximum size come from the entry itself.
                                        gc_.drawImage(g, ap_.getCommonImg(COMMON_IMG_FISH_ICON), 17, 49 + row * 16, ap_.defFishData[fishPictureBook_[k][2]].sizeCategory * 16, 0, 16, 16);
                                        gc_.drawString(g, ap_.defFishData[fishPictureBook_[k][2]].name, 36, 60 + row * 16 + 1 + 1);
                                        gc_.drawAnchorString(g, fishPictureBook_[k][Player.FISHING_NUM] + STRTBL[STR_KAI], 86, 61 + row * 16 + 1, 38, 0, MyCanvas.ANCHOR_RIGHT);
                                        gc_.drawAnchorString(g, fishPictureBook_[k][Player.FISHING_MAX_SIZE] + STRTBL[STR_CM], 145, 61 + row * 16 + 1, 59, 0, MyCanvas.ANCHOR_RIGHT);
                                        // The touch id carries the absolute entry index k, not the
                                        // row within the page.
                                        GameView.addTouch(g, 10, 17 + MyCanvas.drawOffsetPos_x, 49 + row * 16 + MyCanvas.drawOffsetPos_y, 188, 16, 131072 | k);
                                        row++;
                                    }
                                }
                            }
                        }
                    }
                    gc_.setOffsetPos(0, 0);
                    return;
                }
                // The system menu is drawn by ap_ and takes no drawing offset.
                if (menuExeNum_ == MENU_SYSTEM_EXE)
                {
                    ap_.drawSystemMenu(g);
                    return;
                }
            }
        }

        /// <summary>
        /// Uses zero for the custom rectangle, which is only read by STR_DRAW_TYPE_ANOTHER_RECT.
        /// </summary>
        public void stringAreaFillRect(Graphics g, int strDrawType, string str, int x, int y)
        {
            stringAreaFillRect(g, strDrawType, str, x, y, 0, 0, 0, 0);
        }

        /// <summary>
        /// Draws text and/or a background box in the colour fields str_* and rect_*, with y as the
        /// text baseline. Type NONE draws nothing; each other type is tested in turn, so at most
        /// one branch runs for a given value.
        /// </summary>
        public void stringAreaFillRect(Graphics g, int strDrawType, string str, int x, int y, int re_x, int re_y, int re_w, int re_h)
        {
            if (strDrawType != STR_DRAW_TYPE_NONE)
            {
                int strWidth = gc_.getFont().stringWidth(str);
                int height = gc_.getFont().getHeight();
                if (strDrawType == STR_DRAW_TYPE_STR)
                {
                    gc_.setColor(g, str_r, str_g, str_b);
                    gc_.drawString(g, str, x, y);
                }
                if (strDrawType == STR_DRAW_TYPE_RECT)
                {
                    gc_.setColor(g, rect_r, rect_g, rect_b);
                    // The box runs from 2 pixels left of the text to 2 pixels past its width, and
                    // from one pixel above the text's top (baseline minus font height) for font
                    // height + 4 pixels.
                    gc_.fillRect(g, x - 2, y - height - 1, strWidth + 4, height + 4);
                }
                if (strDrawType == STR_DRAW_TYPE_ALL)
                {
                    gc_.setColor(g, rect_r, rect_g, rect_b);
                    // When text is drawn on top, the box is trimmed by one pixel at the top and
                    // one at the bottom.
                    gc_.fillRect(g, x - 2, y - height - 1 + 1, strWidth + 4, height + 4 - 2);
                    gc_.setColor(g, str_r, str_g, str_b);
                    gc_.drawString(g, str, x, y);
                }
                if (strDrawType == STR_DRAW_TYPE_ANOTHER_RECT)
                {
                    gc_.setColor(g, rect_r, rect_g, rect_b);
                    // The caller's box is placed relative to the text's x and its top (y -
                    // height), so re_y = 0 lines it up with the top of the text.
                    gc_.fillRect(g, x + re_x, re_y + y - height, re_w, re_h);
                    gc_.setColor(g, str_r, str_g, str_b);
                    gc_.drawString(g, str, x, y);
                }
            }
        }

        /// <summary>
        /// Turns a pixel position into a cell on the diagonal MapChip2 grid by projecting onto both
        /// axes. If result is given, it is filled and returned, so one array can be reused across
        /// calls.
        /// </summary>
        public static int[] getCellLocation(int x, int y, int[] result = null)
        {
            if (result == null)
            {
                result = new int[2];
            }
            // Adding 100 steps before dividing keeps the dividend positive for positions down to
            // about 100 steps below zero; C# integer division rounds toward zero, so without the
            // bias small negative positions would land in the same cell as small positive ones.
            result[0] = x + y * MapChip2.STEP_X / MapChip2.STEP_Y - MapChip2.STEP_X + MapChip2.STEP_X * 100;
            result[1] = y - x * MapChip2.STEP_Y / MapChip2.STEP_X + MapChip2.STEP_Y + MapChip2.STEP_Y * 100;
            // Dividing by the step and removing the 100 bias gives half-step units; the final / 2
            // turns these into whole cells.
            result[0] = (result[0] / MapChip2.STEP_X - 100) / 2;
            result[1] = (result[1] / MapChip2.STEP_Y - 100) / 2;
            return result;
        }

        /// <summary>
        /// Draws value one glyph at a time from a digit strip in img, where digit d sits at u + d *
        /// w on row v. Returns the width that was used for anchoring.
        /// </summary>
        public static int drawNumImage(Graphics g, Image img, string value, int x, int y, int u, int v, int w, int h, int padding, int anchor)
        {
            // The anchor width assumes every character takes w + padding, with no padding after
            // the last one: "123" with w = 7 and padding 1 gives 3 * 8 - 1 = 23, so ANCHOR_CENTER
            // moves x left by 11.
            int totalWidth = value.Length * (w + padding) - padding;
            if ((anchor & ANCHOR_CENTER) != 0)
            {
                x -= totalWidth / 2;
            }
            else if ((anchor & ANCHOR_RIGHT) != 0)
            {
                x -= totalWidth;
            }
            if ((anchor & ANCHOR_MIDDLE) != 0)
            {
                y -= h / 2;
            }
            else if ((anchor & ANCHOR_BOTTOM) != 0)
            {
                y -= h;
            }
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                // '+', '/', ',' and '.' take their own fixed source rectangles in img rather than
                // the digit strip. '+' and '/' advance one pixel less than a digit, ',' does not
                // advance, and '.' advances 5 + padding.
                if (c == '+')
                {
                    gc_.drawImage(g, img, x + 7 - 1 - w + 1 - 1, y + 2, 127, 10, 7, 7);
                    x += w + padding - 1;
                    continue;
                }
                if (c == '/')
                {
                    gc_.drawImage(g, img, x + 7 - 1 - w + 1, y, 110, 71, 6, 9);
                    x += w + padding - 1;
                    continue;
                }
                if (c == ',')
                {
                    gc_.drawImage(g, img, x + 7 - 1 - w, y + 7 - 1, 89, 82, 3, 4);
                    continue;
                }
                if (c == '.')
                {
                    gc_.drawImage(g, img, x + 7 - 1 - w + 2, y + 7 - 1, 186, 114, 3, 3);
                    x += 5 + padding;
                    continue;
                }
                // A space draws nothing but still takes a full digit advance; every other
                // character is treated as a digit by subtracting 48 ('0').
                if (c != ' ')
                {
                    gc_.drawImage(g, img, x, y, (c - 48) * w + u, v, w, h);
                }
                x += w + padding;
            }
            return totalWidth;
        }

        /// <summary>
        /// Same as the longer overload with touch = true.
        /// </summary>
        public static void drawVerticalScroll(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
        {
            drawVerticalScroll(g, x, y, w, h, value, maximum, largeChange, true);
        }

        /// <summary>
        /// With touch, the area is registered with GameView as a touch area whose option array
        /// holds maximum, largeChange and the 131072 bit, and value is not passed. Without touch,
        /// GameView draws the bar straight away with value.
        /// </summary>
        public static void drawVerticalScroll(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange, bool touch)
        {
            if (touch)
            {
                GameView.addTouch(g, 12, x, y, w, h, 262144, mySystem.surface.TouchOption.create(new int[] { maximum, largeChange, 131072 }));
            }
            else
            {
                GameView.getInstance().drawVerticalScroll(g, x, y, w, h, value, maximum, largeChange, false, 0);
            }
        }

        /// <summary>
        /// Parses one fixed event script from each string and resets every run counter to zero.
        /// This replaces any events that were loaded earlier.
        /// </summary>
        public void loadEvent(string[] data)
        {
            fixedEvent = new int[data.Length][][];
            endFixedEventCount = new int[fixedEvent.Length];
            for (int i = 0; i < data.Length; i++)
            {
                endFixedEventCount[i] = 0;
                fixedEvent[i] = _load(data[i]);
            }
        }

        /// <summary>
        /// The string is a comma-separated count followed by that many pairs: "2,1,5,3,7" gives
        /// {{1,5},{3,7}}. Fields after the last pair are ignored; too few fields, or a field that
        /// is not a number, throws.
        /// </summary>
        private int[][] _load(string s)
        {
            int[][] result = null;
            string[] parts = MyCanvas.split(s, ",");
            int pos = 0;
            result = new int[int.Parse(parts[pos++])][];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new int[2];
                result[i][0] = int.Parse(parts[pos++]);
                result[i][1] = int.Parse(parts[pos++]);
            }
            return result;
        }

        /// <summary>
        /// True until exeFixedEvent has run event num at least once.
        /// </summary>
        public bool checkExeEvent(int num)
        {
            bool result = true;
            if (0 < endFixedEventCount[num])
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Same as exeFixedEvent with ap_.subEvent as the target list.
        /// </summary>
        public void exeFixedEvent(int index)
        {
            exeFixedEvent(ap_.subEvent, index, true);
        }

        public void exeFixedEvent(List<object> v, int index)
        {
            exeFixedEvent(v, index, true);
        }

        /// <summary>
        /// Runs one fixed event from ap_'s tables by turning its command/parameter pairs into
        /// windows added to v, or into changes to the player's money. flag is not read.
        /// </summary>
        public void exeFixedEvent(List<object> v, int index, bool flag)
        {
            // The event is queued and its run counter raised before anything runs, so
            // checkExeEvent reports it as done even if a command below throws.
            ap_.fixedEventStock.Add(ap_.fixedEvent[index]);
            ap_.endFixedEventCount[index]++;
            if (0 < ap_.fixedEventStock.Count)
            {
                // Runs the oldest queued script, which is the one just added only when the queue
                // was empty beforehand.
                int[][] script = (int[][])ap_.fixedEventStock[0];
                // The player's name plus a tab is passed to every window that gets created, for
                // use as text replacement.
                string replace = ap_.player.playerName + "\t";
                for (int i = 0; i < script.Length; i++)
                {
                    if (script[i][SCR_COMMAND] == EVENT_TYPE_TALK)
                    {
                        TalkData talkData = ap_.talkList[script[i][SCR_PARAM]];
                        v.Add(EventWindow.createTalkWindow(-1, talkData.charID, talkData.charName, talkData.talkList, replace));
                    }
                    if (script[i][SCR_COMMAND] == EVENT_TYPE_MONEY)
                    {
                        // Money commands change the balance straight away, while windows only take
                        // effect when the caller shows v.
                        ap_.player.haveMoney += script[i][SCR_PARAM];
                    }
                    // String-parameter commands are accepted but do nothing.
                    if (script[i][SCR_COMMAND] == EVENT_TYPE_STR_PARAM)
                    {
                    }
                    if (script[i][SCR_COMMAND] == EVENT_TYPE_DIALOG)
                    {
                        v.Add(EventWindow.createDialogWindow(-1, ap_.dialogList[script[i][SCR_PARAM]], replace));
                    }
                    if (script[i][SCR_COMMAND] == EVENT_TYPE_NEWS)
                    {
                        v.Add(EventWindow.createNewsWindow(-1, string.Empty, ap_.newsList[script[i][SCR_PARAM]], replace));
                    }
                    if (script[i][SCR_COMMAND] == EVENT_TYPE_MESSAGE)
                    {
                        v.Add(EventWindow.createEventWindow(-1, script[i][SCR_PARAM], replace));
                    }
                }
                // Removes the script that was run by reference, so any other queued scripts stay.
                ap_.fixedEventStock.Remove(script);
            }
        }

        public long getNetHighscore()
        {
            // The low word is cast to uint so that it is not sign-extended over the high word; hi
            // = 1 and lo = 705032704 give 5000000000.
            return (long)systemSettingInfo_[SYSTEM_NET_HIGHSCORE_HI] << 32 | (uint)systemSettingInfo_[SYSTEM_NET_HIGHSCORE_LO];
        }

        public void setNetHighscore(long value)
        {
            // Splits value into its upper and lower 32 bits; 5000000000 is stored as 1 and
            // 705032704.
            systemSettingInfo_[SYSTEM_NET_HIGHSCORE_HI] = (int)(value >> 32) & -1;
            systemSettingInfo_[SYSTEM_NET_HIGHSCORE_LO] = (int)(value & -1);
        }

        /// <summary>
        /// The local, look and play slots below use the same high/low layout as the net slot.
        /// </summary>
        public long getLocalHighscore()
        {
            return (long)systemSettingInfo_[SYSTEM_LOCAL_HIGHSCORE_HI] << 32 | (uint)systemSettingInfo_[SYSTEM_LOCAL_HIGHSCORE_LO];
        }

        public void setLocalHighscore(long value)
        {
            systemSettingInfo_[SYSTEM_LOCAL_HIGHSCORE_HI] = (int)(value >> 32) & -1;
            systemSettingInfo_[SYSTEM_LOCAL_HIGHSCORE_LO] = (int)(value & -1);
        }

        public long getLookHighscore()
        {
            return (long)systemSettingInfo_[SYSTEM_LOOK_HIGHSCORE_HI] << 32 | (uint)systemSettingInfo_[SYSTEM_LOOK_HIGHSCORE_LO];
        }

        public void setLookHighscore(long value)
        {
            systemSettingInfo_[SYSTEM_LOOK_HIGHSCORE_HI] = (int)(value >> 32) & -1;
            systemSettingInfo_[SYSTEM_LOOK_HIGHSCORE_LO] = (int)(value & -1);
        }

        public long getPlayHighscore()
        {
            return (long)systemSettingInfo_[SYSTEM_PLAY_HIGHSCORE_HI] << 32 | (uint)systemSettingInfo_[SYSTEM_PLAY_HIGHSCORE_LO];
        }

        public void setPlayHighscore(long value)
        {
            systemSettingInfo_[SYSTEM_PLAY_HIGHSCORE_HI] = (int)(value >> 32) & -1;
            systemSettingInfo_[SYSTEM_PLAY_HIGHSCORE_LO] = (int)(value & -1);
        }

        /// <summary>
        /// Prepares an upload: sets the header text, clears both soft keys, stamps the time and
        /// enters the wait state. processSendSaveData then drives the rest.
        /// </summary>
        public void sendSaveData(string text)
        {
            // The device model and APPLI_VERSION go at the front of the caller's text; this text
            // later follows the player name in the info chunk.
            text_ = "dev=" + UnityEngine.SystemInfo.deviceModel + "\nver" + APPLI_VERSION + "\n" + text;
            gc_.setSoftLabel(mySystem.ui.Frame.SOFT_KEY_1, string.Empty);
            gc_.setSoftLabel(mySystem.ui.Frame.SOFT_KEY_2, string.Empty);
            // The stamp uses the 12-hour clock ("hh") and is sent with every chunk of this upload.
            date_ = System.DateTime.Now.ToString("yyyy.MM.dd_hh.mm.ss");
            sendState_ = SENDSTATE_WAIT;
            // Clearing the key buffer keeps an earlier key press from confirming the send at once.
            gc_.clearKeyBuffer();
        }

        /// <summary>
        /// Polled once per frame. Returns true when the upload finishes or the user declines to
        /// retry, and false while it is still waiting for confirmation.
        /// </summary>
        public bool processSendSaveData()
        {
            try
            {
                // In the wait state it only draws the prompt and moves to connecting when select
                // is pressed.
                if (sendState_ == SENDSTATE_WAIT)
                {
                    draw();
                    if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                    {
                        sendState_ = SENDSTATE_CONNECTING;
                    }
                }
                else if (sendState_ == SENDSTATE_CONNECTING)
                {
                    // The connecting state builds the payload, sends every chunk and shows the
                    // result within this one call.
                    draw();
                    RecordStore recordStore = null;
                    ByteArrayInputStream byteArrayInputStream = null;
                    ByteArrayOutputStream byteArrayOutputStream = null;
                    DataInputStream dataInputStream = null;

                    byte[] saveBytes;
                    try
                    {
                        byteArrayOutputStream = new ByteArrayOutputStream();
                        // Payload layout: a fixed five-byte header, the APPLI_TYPE byte, a zero
                        // byte, a four-byte record length and then the record read from RS_SYSTEM
                        // slot RSSYS_SAVE1.
                        byteArrayOutputStream.write(115);
                        byteArrayOutputStream.write(97);
                        byteArrayOutputStream.write(118);
                        byteArrayOutputStream.write(101);
                        byteArrayOutputStream.write(48);
                        byteArrayOutputStream.write((byte)mySystem.common.Config.APPLI_TYPE);
                        byte[] record = RecordStore.readRecord(RS_SYSTEM, RSSYS_SAVE1);
                        byteArrayOutputStream.write(0);
                        byteArrayOutputStream.write(mySystem.util.EncodeUtil.intToByteAry(record.Length));
                        byteArrayOutputStream.write(record);
                        saveBytes = byteArrayOutputStream.toByteArray();
                    }
                    finally
                    {
                        // Only the output stream is opened above; the other handles stay null, so
                        // their close branches are skipped.
                        if (recordStore != null)
                        {
                            recordStore.closeRecordStore();
                            recordStore = null;
                        }
                        if (byteArrayInputStream != null)
                        {
                            byteArrayInputStream.close();
                            byteArrayInputStream = null;
                        }
                        if (dataInputStream != null)
                        {
                            dataInputStream.close();
                            dataInputStream = null;
                        }
                        if (byteArrayOutputStream != null)
                        {
                            byteArrayOutputStream.close();
                            byteArrayOutputStream = null;
                        }
                    }

                    string baseUrl = Config.URL_SP + "&ver=" + APPLI_VERSION;
                    // One slot for the info text plus the save bytes split into 51200-byte pieces,
                    // rounded up: 120000 bytes gives 3 + 1 = 4 chunks, and the save pieces are
                    // 51200, 51200 and 17600 bytes.
                    byte[][] chunks = new byte[(saveBytes.Length + 51200 - 1) / 51200 + 1][];
                    string[] fileNames = new string[chunks.Length];
                    string[] indexes = new string[fileNames.Length];
                    // Chunk 0 is the player name (empty when there is no player) followed by
                    // text_, in UTF-8.
                    chunks[0] = System.Text.Encoding.UTF8.GetBytes((player != null ? player.playerName : string.Empty) + "\n" + text_);
                    fileNames[0] = "info";
                    indexes[0] = "0";
                    int offset = 0;
                    for (int i = 0; i < chunks.Length - 1; i++)
                    {
                        int size = saveBytes.Length - offset;
                        if (size > 51200)
                        {
                            size = 51200;
                        }
                        int chunkIndex = i + 1;
                        chunks[chunkIndex] = new byte[size];
                        System.Array.Copy(saveBytes, offset, chunks[chunkIndex], 0, size);
                        fileNames[chunkIndex] = "save";
                        // Save chunks are numbered from 0, so the first save chunk and the info
                        // chunk both carry index "0"; they differ by file name.
                        indexes[chunkIndex] = i.ToString();
                        offset += size;
                    }
                    for (int j = 0; j < chunks.Length; j++)
                    {
                        draw();
                        try
                        {
                            // On success, continue moves on to the next chunk and skips the j--
                            // below.
                            post(baseUrl, fileNames[j], indexes[j], date_, chunks[j]);
                            continue;
                        }
                        catch (System.Exception)
                        {
                            Log.println(STRTBL[STR_ERROR_RETRY]);
                            mySystem.ui.Dialog dialog = new mySystem.ui.Dialog(mySystem.ui.Dialog.DIALOG_YESNO, STRTBL[STR_ERROR]);
                            dialog.setText(STRTBL[STR_ERROR_RETRY]);
                            // Answering no ends the upload and returns true; any other answer runs
                            // j--, so the loop sends the same chunk again.
                            if (dialog.show() == mySystem.ui.Dialog.BUTTON_NO)
                            {
                                return true;
                            }
                        }
                        j--;
                    }
                    // After every chunk has gone through, the log is cleared and the settings are
                    // saved, with save errors ignored.
                    clearLog();
                    try
                    {
                        saveSettingData();
                    }
                    catch (System.Exception)
                    {
                    }
                    mySystem.ui.Dialog doneDialog = new mySystem.ui.Dialog(mySystem.ui.Dialog.DIALOG_INFO, STRTBL[STR_KANRYOU]);
                    doneDialog.setText(STRTBL[STR_SOUSIN_FIN]);
                    doneDialog.show();
                    // Returns true unless sendState_ has been set back to SENDSTATE_WAIT.
                    return sendState_ != SENDSTATE_WAIT;
                }
                // The wait state throttles polling to about ten checks a second.
                Thread.Sleep(100);
            }
            catch (System.Exception)
            {
                // Any failure outside the per-chunk retry loop returns false unless the user
                // declines the retry, so the next call starts again from the current state.
                mySystem.ui.Dialog errorDialog = new mySystem.ui.Dialog(mySystem.ui.Dialog.DIALOG_YESNO, STRTBL[STR_ERROR]);
                errorDialog.setText(STRTBL[STR_ERROR_RETRY]);
                if (errorDialog.show() == mySystem.ui.Dialog.BUTTON_NO)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Paints the full 240x240 upload screen for the current state between Lock and
        /// unlock(true).
        /// </summary>
        private void draw()
        {
            if (sendState_ == SENDSTATE_WAIT)
            {
                Graphics graphics = gc_.getGraphics();
                graphics.Lock();
                mySystem.ui.Font font = gc_.getFont();
                graphics.setColor(Graphics.getColorOfRGB(0, 0, 64));
                graphics.fillRect(0f, 0f, 240f, 240f);
                graphics.setColor(Graphics.getColorOfRGB(255, 255, 255));
                string text = STRTBL[STR_KETTEI_SOUSIN];
                // Text is centred on x = 120, the middle of the 240-pixel area.
                graphics.drawString(text, (float)(120 - font.stringWidth(text) / 2), 100f);
                graphics.unlock(true);
                // Select is also checked here, so a press seen while drawing moves to connecting
                // as well.
                if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                {
                    sendState_ = SENDSTATE_CONNECTING;
                }
            }
            else if (sendState_ == SENDSTATE_CONNECTING)
            {
                Graphics graphics = gc_.getGraphics();
                graphics.Lock();
                mySystem.ui.Font font = gc_.getFont();
                graphics.setColor(Graphics.getColorOfRGB(0, 0, 64));
                graphics.fillRect(0f, 0f, 240f, 240f);
                graphics.setColor(Graphics.getColorOfRGB(255, 255, 255));
                string text = STRTBL[STR_SAVE_SOUSINTYU1];
                graphics.drawString(text, (float)(120 - font.stringWidth(text) / 2), 100f);
                text = STRTBL[STR_SAVE_SOUSINTYU2];
                graphics.drawString(text, (float)(120 - font.stringWidth(text) / 2), 116f);
                graphics.unlock(true);
            }
        }

        /// <summary>
        /// Sends one chunk synchronously; a connection error is passed up to the retry loop in
        /// processSendSaveData.
        /// </summary>
        private void post(string url, string file, string index, string date, byte[] data)
        {
            if (DEBUG_PRINT)
            {
                Log.println("post:" + url + "," + file + "," + data.Length);
            }
            // The file name, index and the date in parentheses are added as query parameters to a
            // URL that already holds the version.
            MyConnection.connect(url + "&file=" + file + "&index=" + index + "&date=(" + date + ")", data, true);
        }

        /// <summary>
        /// Empties the stored log and saves the settings, ignoring save errors. Does nothing when
        /// the settings strings are not loaded.
        /// </summary>
        public void clearLog()
        {
            if (systemSettingString_ == null)
            {
                return;
            }
            systemSettingString_[SYSTEMSTR_LOG] = string.Empty;
            try
            {
                saveSettingData();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Adds a line to the stored log, cuts it down to the size limit and saves the settings,
        /// ignoring save errors.
        /// </summary>
        public void addLog(string text)
        {
            if (systemSettingString_ == null)
            {
                return;
            }
            if (systemSettingString_[SYSTEMSTR_LOG] == null)
            {
                systemSettingString_[SYSTEMSTR_LOG] = string.Empty;
            }
            // A newline goes in only between entries, so the first entry has none before it.
            if (systemSettingString_[SYSTEMSTR_LOG].Length > 0)
            {
                systemSettingString_[SYSTEMSTR_LOG] += "\n";
            }
            systemSettingString_[SYSTEMSTR_LOG] += text;
            // The size is counted in UTF-16 bytes, two per ordinary character, with 4 bytes kept
            // in reserve.
            int limit = SPSIZE_LOG - 4;
            // The oldest characters are dropped one at a time until the log fits: with a 100-byte
            // limit, a 60-character log (120 bytes) loses its first 10 characters.
            for (int over = System.Text.Encoding.Unicode.GetBytes(systemSettingString_[SYSTEMSTR_LOG]).Length - limit; over > 0; over = System.Text.Encoding.Unicode.GetBytes(systemSettingString_[SYSTEMSTR_LOG]).Length - limit)
            {
                systemSettingString_[SYSTEMSTR_LOG] = systemSettingString_[SYSTEMSTR_LOG].Substring(1);
            }
            try
            {
                saveSettingData();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Refreshes the playPoint counters from the player's progress and returns false, changing
        /// nothing, when openPanel is null. Each counter only ever goes up, so a smaller value
        /// recounted later leaves the recorded best in place.
        /// </summary>
        public bool colPlayPoint()
        {
            if (ap_.player.openPanel == null)
            {
                return false;
            }
            int count = 0;
            for (int i = 0; i < ap_.player.openPanel.Length; i++)
            {
                if (ap_.player.openPanel[i] == YES)
                {
                    count++;
                }
            }
            if (playPoint[PLAY_POINT_OPEN_PANEL_NUM] < count)
            {
                playPoint[PLAY_POINT_OPEN_PANEL_NUM] = count;
            }
            count = 0;
            for (int j = 0; j < ap_.player.openWorkType.Length; j++)
            {
                // A work type counts as open when it is not ERR_NUM, unlike the YES tests used for
                // the other lists.
                if (ap_.player.openWorkType[j] != ERR_NUM)
                {
                    count++;
                }
            }
            if (playPoint[PLAY_POINT_OPEN_WORK] < count)
            {
                playPoint[PLAY_POINT_OPEN_WORK] = count;
            }
            count = 0;
            for (int k = 0; k < ap_.player.openDish.Length; k++)
            {
                if (ap_.player.openDish[k] == YES)
                {
                    count++;
                }
            }
            if (playPoint[PLAY_POINT_OPEN_DISH] < count)
            {
                playPoint[PLAY_POINT_OPEN_DISH] = count;
            }
            count = 0;
            for (int l = 0; l < ap_.player.openTourList.Length; l++)
            {
                if (ap_.player.openTourList[l] == YES)
                {
                    count++;
                }
            }
            if (playPoint[PLAY_POINT_OPEN_TOUR_NUM] < count)
            {
                playPoint[PLAY_POINT_OPEN_TOUR_NUM] = count;
            }
            count = 0;
            for (int m = 0; m < ap_.player.fishPictureBook.Length; m++)
            {
                // A fish species counts as found once its catch count is non-zero.
                if (ap_.player.fishPictureBook[m][Player.FISHING_NUM] != 0)
                {
                    count++;
                }
            }
            if (playPoint[PLAY_POINT_OPEN_FISH_NUM] < count)
            {
                playPoint[PLAY_POINT_OPEN_FISH_NUM] = count;
            }
            count = 0;
            for (int n = 0; n < ap_.player.harvestList.Length; n++)
            {
                // Harvest entries are open when field 1 is YES; research entries use field 0.
                if (ap_.player.harvestList[n][1] == YES)
                {
                    count++;
                }
            }
            if (playPoint[PLAY_POINT_OPEN_HARVEST] < count)
            {
                playPoint[PLAY_POINT_OPEN_HARVEST] = count;
            }
            count = 0;
            for (int i = 0; i < ap_.player.openService.Length; i++)
            {
                if (ap_.player.openService[i] == YES)
                {
                    count++;
                }
            }
            if (playPoint[PLAY_POINT_OPNE_SERVICE] < count)
            {
                playPoint[PLAY_POINT_OPNE_SERVICE] = count;
            }
            count = 0;
            for (int i = 0; i < ap_.player.openResearch.Length; i++)
            {
                if (ap_.player.openResearch[i][0] == YES)
                {
                    count++;
                }
            }
            if (playPoint[PLAY_POINT_OPEN_RESEARCH] < count)
            {
                playPoint[PLAY_POINT_OPEN_RESEARCH] = count;
            }
            // The total catch is the sum of the catch counts over all species.
            count = 0;
            for (int i = 0; i < ap_.player.fishPictureBook.Length; i++)
            {
                count += ap_.player.fishPictureBook[i][Player.FISHING_NUM];
            }
            if (playPoint[PLAY_POINT_FISH_NUM] < count)
            {
                playPoint[PLAY_POINT_FISH_NUM] = count;
            }
            // Finds the largest maximum size over all species.
            count = 0;
            for (int i = 0; i < ap_.player.fishPictureBook.Length; i++)
            {
                if (count < ap_.player.fishPictureBook[i][Player.FISHING_MAX_SIZE])
                {
                    count = ap_.player.fishPictureBook[i][Player.FISHING_MAX_SIZE];
                }
            }
            if (playPoint[PLAY_POINT_MAX_FISH_SIZE] < count)
            {
                playPoint[PLAY_POINT_MAX_FISH_SIZE] = count;
            }
            return true;
        }

        /// <summary>
        /// Works out the play score from the refreshed playPoint counters. It stores the score,
        /// with the player's name, only when it beats the play high score, and also updates the
        /// local high score if it beats that too.
        /// </summary>
        public void updatePlayPoint()
        {
            if (!colPlayPoint())
            {
                return;
            }
            // Fewer PLAY_POINT_TITLE_ALL_OK means a larger bonus: 100 gives 21 - (2 + 1) = 18,
            // worth 18000000 points. Zero gives no bonus, and values from 960 up give 0 after the
            // clamp.
            int titleOk = playPoint[PLAY_POINT_TITLE_ALL_OK];
            int titleBonus = 0;
            if (titleOk != 0)
            {
                titleBonus = 21 - (titleOk / 48 + 1);
                if (titleBonus < 0)
                {
                    titleBonus = 0;
                }
            }
            // Each unlocked item is worth 10000 points; the money term is playPointMaxMoney /
            // 1000. Fish caught are worth 1000 each, each unit of maximum size 2000, and each unit
            // of the guest maximum 100.
            int unit = 10000;
            long[] points = new long[13]
            {
                titleBonus * 1000000, playPointMaxMoney / (unit / 10), playPoint[PLAY_POINT_OPEN_PANEL_NUM] * unit, playPoint[PLAY_POINT_OPEN_TOUR_NUM] * unit, playPoint[PLAY_POINT_OPEN_DISH] * unit, playPoint[PLAY_POINT_OPEN_WORK] * unit, playPoint[PLAY_POINT_OPEN_FISH_NUM] * unit, playPoint[PLAY_POINT_OPEN_HARVEST] * unit, playPoint[PLAY_POINT_OPNE_SERVICE] * unit, playPoint[PLAY_POINT_OPEN_RESEARCH] * unit,
                playPoint[PLAY_POINT_FISH_NUM] * 1000,
                playPoint[PLAY_POINT_MAX_FISH_SIZE] * 2000,
                playPoint[PLAY_POINT_MAX_GUEST] * 100
            };
            long total = 0L;
            for (int i = 0; i < points.Length; i++)
            {
                total += points[i];
            }
            // A score that only equals the stored play high score changes nothing and is not
            // saved.
            if (total <= getPlayHighscore())
            {
                return;
            }
            setPlayHighscore(total);
            // The play and local high-score names are updated only together with their own scores.
            systemSettingString_[SYSTEMSTR_PLAY_NAME] = player.playerName;
            if (total > getLocalHighscore())
            {
                setLocalHighscore(total);
                systemSettingString_[SYSTEMSTR_HIGHSCORE_NAME] = player.playerName;
            }
            try
            {
                saveSettingData();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the two-argument overload with 0 as the second argument.
        /// </summary>
        public bool isPushSoftLabel(int softlabel)
        {
            return isPushSoftLabel(softlabel, 0);
        }
    }
}
