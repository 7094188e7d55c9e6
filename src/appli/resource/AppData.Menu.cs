/*
 * Drives the in-game menu and the system screens it opens, one frame at a time. proMenu is a state
 * machine over menuExeNum_: it builds the main list from menuExeList, moves focus and opens
 * sub-lists, and each choice either opens an event window and closes the menu, or switches to a
 * sub-state. For the system choices it hands control to ap_.systemMenuPro through
 * setSystemMenuExeNum. Each system screen (settings, help, net ranking, quit, site) has a process
 * method that returns true when it is done and a draw method, both keyed on inProExeNum_.
 * menuClose resets the shared lists and counters and puts the state back to MENU_WINDOW_OPEN,
 * ready to rebuild.
 */
namespace appli.resource
{
    using appli.obj;
    using appli.surface;
    using bririlin.unity.ui;
    using mySystem.lib.graphics;
    using mySystem.surface;
    using mySystem.ui;
    using mySystem.util;
    using System;
    using System.Runtime.CompilerServices;

    public partial class AppData
    {
        /// <summary>
        /// Draws the settings window, but only while inProExeNum_ is GAME_SETTING_SCENE_SELECT.
        /// Each CONFIG_NAMES row is 24 px below the last. BGM and SE rows show a number with
        /// left/right and drag touch zones. Every other row shows its choices in even slots, with
        /// the current one highlighted and bobbing arrows at both ends. Below the rows goes a
        /// two-line explanation picked by inProFocus_.
        /// </summary>
        private void drawSystemSetteng(Graphics g)
        {
            if (this.inProExeNum_ == GAME_SETTING_SCENE_SELECT)
            {
                String[] strArray = MyCanvas.split(STRTBL[STR_SETTING_TITLE], ",");
                String[] strArray2 = MyCanvas.split(STRTBL[STR_SETTEING_GAMESPEED], ",");
                String[] strArray3 = MyCanvas.split(STRTBL[STR_SETTEING_VOLUME], ",");
                String[] strArray4 = MyCanvas.split(STRTBL[STR_SETTEING_VIB], ",");
                // The window is 210 x 175 (0xaf) pixels.
                int width = 210;
                int height = 0xaf;
                // windowPos[0] and windowPos[1] are used as the window's origin for every later
                // coordinate in this method.
                int[] windowPos = drawWindow(g, WINDOW_TYPE_NORMAL, STRTBL[STR_SETTEI], width, height, 2, null);
                int x = (windowPos[0] + 10) + 3;
                // The first row starts 35 px (10 + 0x19) below the window origin and 13 px in from
                // its left edge.
                int y = (windowPos[1] + 10) + 0x19;
                // Value columns start 65 px right of the label.
                int valueX = x + 0x41;
                // The window width (210) is reused as the right edge of the value column, in the
                // same coordinates as valueX.
                int valueRight = width;
                gc_.setOffsetPos(MyCanvas.drawOffsetPos_x, (y + 0x41) - 0x6b);
                int explY = 0x57;
                int index = 0;
                while (index < CONFIG_NAMES.Length)
                {
                    // The label highlight is 36 px wide, or 54 px for the volume rows, whose
                    // labels get more room.
                    int w = 0x24;
                    if ((index == CONFIG_BGM) || (index == CONFIG_SE))
                    {
                        w = 0x36;
                    }
                    if (this.select_ == index)
                    {
                        g.setColor(0x9f, 0xbd, 0xff);
                        // In Japanese the highlight follows the per-row width. Otherwise it is a
                        // fixed 56 px box.
                        if (Language.japanese())
                        {
                            g.fillRect((float)(x - 1), (float)(y - 1), (float)(w + 2), 14f);
                        }
                        else
                        {
                            g.fillRect((float)(x - 1), (float)(y - 1), 56f, 14f);
                        }
                    }
                    int labelRight = x + 30;
                    // The label touch zone reaches 120 px to the left and ends 30 px past the
                    // label, 24 px tall to match the row pitch. Its value is 0x20000 ORed with the
                    // row index, the same value the value-cell zones carry through extendValues.
                    GameView.addTouch(g, 6, -120, y - 6, 120 + labelRight, 0x18, 0x20000 | index);
                    g.setColor(30, 30, 30);
                    g.drawString(CONFIG_NAMES[index], (float)x, (float)y);
                    // touchValue is the current setting as the display sees it, used to pick the
                    // highlighted choice or the shown number.
                    int touchValue = this.getTouchValue(CONFIG_VALUES[index], 0);
                    // Reversed options swap 0 and 1 so the stored value lines up with the
                    // displayed order. For example, a stored 0 becomes 1 and a stored 1 becomes 0.
                    if (CONFIG_VALUE_REVERSE[index])
                    {
                        touchValue = (touchValue + 1) % 2;
                    }
                    if ((index == CONFIG_BGM) || (index == CONFIG_SE))
                    {
                        g.setColor(Graphics.getColorOfRGB(30, 30, 30));
                        // The volume number is right-aligned 12 px left of valueX.
                        g.drawString((long)touchValue, (float)(valueX - 12), (float)y, Graphics.ANCHOR_RIGHT);
                        // The left-step zone covers from the label's end to valueX + 20 and
                        // carries KEYID_LEFT with the 0x10000 bit.
                        GameView.addTouch(g, 0x15, labelRight, y - 6, (valueX + 20) - labelRight, 0x18, 0x20000 | index, TouchOption.create().extendValues(0x10000 | GameView.KEYID_LEFT));
                        // The right-step zone starts 20 px before valueRight and reaches 240 px to
                        // the right, carrying KEYID_RIGHT.
                        GameView.addTouch(g, 20, valueRight - 20, y - 6, 240, 0x18, 0x20000 | index, TouchOption.create().extendValues(0x10000 | GameView.KEYID_RIGHT));
                        // The drag bar spans from valueX + 25 to valueRight - 25, converted to
                        // screen coordinates by adding the graphics origin, and is flagged max
                        // priority. For example, with valueX 93 the bar is 210 - 93 - 50 = 67 px
                        // wide.
                        GameView.addTouch(g, 0x13, valueX + 0x19, y - 6, ((valueRight - valueX) - 0x19) - 0x19, 0x18, CONFIG_VALUES[index], TouchOption.drag((g.getOriginX() + valueX) + 0x19, g.getOriginY(), ((valueRight - valueX) - 0x19) - 0x19, 0, 6, 0).flag(TouchOption.FLAG_MAX_PRIORITY).extendValues(0x20000 | index));
                    }
                    else
                    {
                        int index2 = 0;
                        while (index2 < CONFIG_VALUE_NAMES[index].Length)
                        {
                            bool flag = false;
                            if (touchValue == index2)
                            {
                                flag = true;
                            }
                            // Choices are spread evenly between valueX and the window width, with
                            // the division count never below 2. A single-choice option is
                            // therefore laid out as if there were two slots.
                            int[] slot = this.getEvenlyDivisionArea(valueX, valueRight, 2, index2, clampMin(CONFIG_VALUE_NAMES[index].Length, 2));
                            if (flag)
                            {
                                // The highlight is 48 px wide, narrowed to 24 px for three-choice
                                // options so it fits the smaller slots.
                                int highlightW = 0x30;
                                if (CONFIG_VALUE_NAMES[index].Length == 3)
                                {
                                    highlightW = 0x18;
                                }
                                g.setColor(0x9f, 0xbd, 0xff);
                                // The box is centred on the slot and is highlightW + 6 wide. For
                                // example, slot [100,140] has centre 120, and with highlightW 48
                                // the box starts at 120 - 26 - 1 = 93 and is 54 px wide.
                                g.fillRect((float)(((slot[0] + ((slot[1] - slot[0]) / 2)) - ((highlightW + 4) / 2)) - 1), (float)(y - 1), (float)((highlightW + 4) + 2), 14f);
                            }
                            g.setColor(30, 30, 30);
                            // The first speed choice is greyed while
                            // systemSettingInfo_[SYSTEM_GAME_SPEED] is 0. Whether it can be tapped
                            // depends on a different field, checked below.
                            if (((index == CONFIG_SPEED) && (index2 == 0)) && (this.systemSettingInfo_[SYSTEM_GAME_SPEED] == 0))
                            {
                                g.setColor(0x80, 0x80, 0x80);
                            }
                            g.drawString(CONFIG_VALUE_NAMES[index][index2], slot[0] + ((slot[1] - slot[0]) / 2), y, Graphics.ANCHOR_CENTER);
                            // No touch zone is added for the first speed choice until
                            // SYSTEM_ENDING_ALREADY is nonzero, so that choice cannot be tapped
                            // before then. Every other choice always gets a zone.
                            if (((index != CONFIG_SPEED) || (index2 != 0)) || (this.systemSettingInfo_[SYSTEM_ENDING_ALREADY] != 0))
                            {
                                // The zone carries the stored value, so reversed options undo the
                                // display swap here before the value is combined by tv with the
                                // config id.
                                int storedIndex = index2;
                                if (CONFIG_VALUE_REVERSE[index])
                                {
                                    storedIndex = (storedIndex + 1) % 2;
                                }
                                // The first choice's zone stretches left to the end of the label,
                                // and the last one stretches 240 px right. Middle choices cover
                                // their slot plus 2 px on each side, so the whole row is tappable.
                                if (index2 == 0)
                                {
                                    GameView.addTouch(g, 6, labelRight, y - 6, (slot[1] + 2) - labelRight, 0x18, this.tv(CONFIG_VALUES[index], storedIndex), TouchOption.create().extendValues(0x20000 | index));
                                }
                                else if (index2 == (CONFIG_VALUE_NAMES[index].Length - 1))
                                {
                                    GameView.addTouch(g, 6, slot[0] - 2, y - 6, 240, 0x18, this.tv(CONFIG_VALUES[index], storedIndex), TouchOption.create().extendValues(0x20000 | index));
                                }
                                else
                                {
                                    GameView.addTouch(g, 6, slot[0] - 2, y - 6, ((slot[1] - slot[0]) + 2) + 2, 0x18, this.tv(CONFIG_VALUES[index], storedIndex), TouchOption.create().extendValues(0x20000 | index));
                                }
                            }
                            index2++;
                        }
                        // (loopCounter_ % 20) / 5 steps through 0..3, so both arrows move outward
                        // by up to 3 px over a 20-frame cycle. Both are 4x8 pieces of the common
                        // image.
                        g.drawImage(ap_.getCommonImg(COMMON_IMG_COMMON), (float)((valueX - 7) - (((this.loopCounter_ % 20) / 5))), (float)(y + 2), (float)0x80, (float)0x32, 4f, 8f);
                        g.drawImage(ap_.getCommonImg(COMMON_IMG_COMMON), (float)(valueRight + (((this.loopCounter_ % 20) / 5))), (float)(y + 2), (float)0x7c, (float)0x32, 4f, 8f);
                    }
                    index++;
                    // The row pitch of 24 px matches the 0x18 height of every touch zone above.
                    y += 0x18;
                }
                // The explanation text is drawn through gc_ relative to the window origin,
                // starting 149 px (0x95) down.
                gc_.setOffsetPos(windowPos[0], windowPos[1]);
                explY = 0x95;
                // The speed row gets its own text. Any focus value other than SETTING_SPEED and
                // SETTING_VIB falls through to the volume text.
                if (this.inProFocus_ == SETTING_SPEED)
                {
                    gc_.drawString(g, STRTBL[STR_SETTING_GAMESPEED_EXPL1], 0x12, explY);
                    // The red colour is set before the second speed line, which is drawn only
                    // until the ending has been reached.
                    g.setColor(Graphics.getColorOfRGB(200, 0, 0));
                    if (this.systemSettingInfo_[SYSTEM_ENDING_ALREADY] == 0)
                    {
                        gc_.drawString(g, STRTBL[STR_SETTING_GAMESPEED_EXPL2], 0x12, explY + 0x12);
                    }
                }
                else if (this.inProFocus_ == SETTING_VIB)
                {
                    gc_.drawString(g, STRTBL[STR_SETTING_VIB_EXPL1], 0x12, explY);
                    gc_.drawString(g, STRTBL[STR_SETTING_VIB_EXPL2], 0x12, explY + 0x12);
                }
                else
                {
                    gc_.drawString(g, STRTBL[STR_SETTING_VOL_EXPL1], 0x12, explY);
                    gc_.drawString(g, STRTBL[STR_SETTING_VOL_EXPL2], 0x12, explY + 0x12);
                }
                // The offset is reset so later drawing in the frame is not shifted.
                gc_.setOffsetPos(0, 0);
            }
        }
        /// <summary>
        /// Help screen input. Left and right page through manualList with wrap-around, and select
        /// also advances. The page's text is rebuilt only when missing or when the page changed
        /// this frame. Returns true when soft key 2 is pressed while inProExeNum_ is 0.
        /// </summary>
        private bool menuSystemHelp()
        {
            // This local keeps the page as it was before this frame's input, so a page change can
            // be detected below.
            int manualPage_ = this.manualPage_;
            if (gc_.getKeyDtoA(MyCanvas.KEY_LEFT))
            {
                // Adding the length before the modulo keeps the index non-negative. For example,
                // page 0 of 5 goes to (0 - 1 + 5) % 5 = 4.
                this.manualPage_ = ((this.manualPage_ - 1) + this.manualList.Length) % this.manualList.Length;
            }
            if (gc_.getKeyDtoA(MyCanvas.KEY_RIGHT) || gc_.getKeyD(MyCanvas.KEY_SELECT))
            {
                this.manualPage_ = (this.manualPage_ + 1) % this.manualList.Length;
            }
            // proMenu sets manualText_ to null when help is chosen, so the first frame always
            // builds page 0.
            if ((this.manualText_ == null) || (manualPage_ != this.manualPage_))
            {
                // Tabs in the manual strings are treated as line breaks before the text is split
                // into lines.
                string text = this.manualList[this.manualPage_].Replace('\t', '\n');
                this.manualText_ = new MyString(MyCanvas.toStrCustomArray(MyCanvas.split(text, "\n", false, false, false), 7, 12), 0x10, 7, 0);
                this.manualText_.process(true, true, false);
            }
            // In any other sub-state this method returns false without setting soft labels.
            if (this.inProExeNum_ != 0)
            {
                return false;
            }
            gc_.setSoftLabel(string.Empty, STRTBL[STR_MODORU]);
            return gc_.getKeyD(MyCanvas.KEY_SOFT_2);
        }

        /// <summary>
        /// Draws the help window with a "page/total" title, 1-based. Every page but the last draws
        /// the manualText_ built by menuSystemHelp, so that method must run first for the current
        /// page. The last page shows an animated sprite and three fixed strings instead.
        /// </summary>
        private void drawMenuHelp(Graphics g)
        {
            if (this.inProExeNum_ == 0)
            {
                int[] numArray = drawWindow(g, STRTBL[STR_ASOBIKATA] + (this.manualPage_ + 1) + "/" + this.manualList.Length, 180, 180);
                smallLRMoveArrow(g, ARROW_TYPE_M, MOVE_LR_ARROW_LR, 60, numArray[1] + 6, 120, true);
                gc_.setOffsetPos(numArray[0], numArray[1]);
                gc_.setColor(g, MyCanvas.DEFAULT_COLOR_BLACK);
                if (this.manualPage_ == (this.manualList.Length - 1))
                {
                    // The horizontal offset drops to 0 here, so the sprite's x of 100 is measured
                    // from the screen edge while y stays relative to the window.
                    gc_.setOffsetPos(0, numArray[1]);
                    g.setColor(Graphics.getColorOfRGB(0, 0, 0));
                    MySprite[][] spriteArray = null;
                    int index = 0;
                    // The first phase shows fishManAnime[5] at 5 frames per image and lasts
                    // through six full loops (length × 6 × 5 frames). After that, fishManAnime[6]
                    // plays at 2 frames per image.
                    if (this.aboutFrame_ < ((fishManAnime[5].Length * 6) * 5))
                    {
                        spriteArray = fishManAnime[5];
                        index = (this.aboutFrame_ / 5) % spriteArray.Length;
                    }
                    else
                    {
                        spriteArray = fishManAnime[6];
                        index = ((this.aboutFrame_ - ((fishManAnime[5].Length * 6) * 5)) / 2) % spriteArray.Length;
                    }
                    mySystem.ui.Image[] imageArray = ap_.getCommonImg();
                    for (int i = 0; i < spriteArray[index].Length; i++)
                    {
                        gc_.drawImage(g, imageArray[spriteArray[index][i].imageID], spriteArray[index][i], 100, 90);
                    }
                    // The counter advances inside draw and wraps after both phases have each
                    // played six loops. For example, lengths 4 and 3 give 120 + 36 = 156 frames
                    // per cycle.
                    this.aboutFrame_ = (this.aboutFrame_ + 1) % ((fishManAnime[5].Length * 5) * 6 + fishManAnime[6].Length * 2 * 6);
                    gc_.drawString(g, STRTBL[STR_ABOUT1], 0x42, 50);
                    gc_.drawString(g, STRTBL[STR_ABOUT2], 0x48, 140);
                    gc_.drawStringAnchor(g, STRTBL[STR_ABOUT3], 120, 0x9e, Graphics.ANCHOR_CENTER);
                }
                else
                {
                    this.manualText_.drawString(g, 0x13, 50);
                }
                gc_.setOffsetPos(0, 0);
                // This full-screen touch has minimum priority, so any other zone drawn this frame
                // wins over it.
                GameView.addTouch(2, TouchOption.create(TouchOption.FLAG_MIN_PRIORITY));
            }
        }

        /// <summary>
        /// Net ranking process. On init it creates and initialises a RankSample. While running, it
        /// calls update each frame until update returns true. If errState is set, it stops updating
        /// until select or soft key 2 clears the error, and the next frame retries. Nothing here
        /// moves inProExeNum_ from IN_PROCESS_INIT to NET_RANK_PRO_RUN; that step happens outside
        /// this method.
        /// </summary>
        private bool menuNetRank()
        {
            if (this.inProExeNum_ == IN_PROCESS_INIT)
            {
                this.netRank_ = new NetRank.RankSample();
                this.netRank_.init();
            }
            if (this.inProExeNum_ == NET_RANK_PRO_RUN)
            {
                if (this.netRank_.errState == NetRank.RankSample.ERR_STATE_NONE)
                {
                    if (this.netRank_.update())
                    {
                        this.inProExeNum_ = IN_PROCESS_END;
                    }
                }
                else if (gc_.getKeyD(MyCanvas.KEY_SELECT) || gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                {
                    // Clearing the error closes the dialog drawn by drawMenuNetRank and lets
                    // update run again on the next frame.
                    this.netRank_.errState = NetRank.RankSample.ERR_STATE_NONE;
                }
            }
            if (this.inProExeNum_ == IN_PROCESS_END)
            {
                // The object is dropped so the next entry builds a fresh one.
                this.netRank_ = null;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Draws the ranking screen and, while an error is set, an OK dialog on top with the HTTP
        /// error text split into lines. A zero-score error shows a single fixed message instead.
        /// </summary>
        private void drawMenuNetRank(Graphics g)
        {
            if (this.inProExeNum_ == NET_RANK_PRO_RUN)
            {
                this.netRank_.draw(g);
                if (this.netRank_.errState != NetRank.RankSample.ERR_STATE_NONE)
                {
                    String[] strArray = MyCanvas.split(NetRank.getHttpErrorText(), "\n");
                    if (this.netRank_.errState == NetRank.RankSample.ERR_STATE_SCORE_ZERO)
                    {
                        strArray = new string[] { STRTBL[STR_TOUROKU_DEKINAI] };
                    }
                    EventWindow.drawDialog(g, strArray, EventWindow.DIALOG_TYPE_OK, 0);
                }
            }
        }
        /// <summary>
        /// Quit confirmation. Focus starts on NO, and left or right toggles it. Select on YES only
        /// sets the terminate flag and stays in this state. Select on NO ends the process, and the
        /// method returns true.
        /// </summary>
        private bool menuGameEnd()
        {
            if (this.inProExeNum_ == IN_PROCESS_INIT)
            {
                this.inProFocus_ = NO;
            }
            else if (this.inProExeNum_ == GAME_END_PRO_RUN)
            {
                // Soft labels are cleared so the dialog's own YES/NO is the only choice offered.
                gc_.setSoftLabel(string.Empty, string.Empty);
                if (gc_.getKeyD(MyCanvas.KEY_LEFT) || gc_.getKeyD(MyCanvas.KEY_RIGHT))
                {
                    if (this.inProFocus_ == YES)
                    {
                        this.inProFocus_ = NO;
                    }
                    else
                    {
                        this.inProFocus_ = YES;
                    }
                }
                if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                {
                    if (this.inProFocus_ == YES)
                    {
                        gc_.setAppliTerminateFlag(true);
                    }
                    if (this.inProFocus_ == NO)
                    {
                        this.inProExeNum_ = IN_PROCESS_END;
                    }
                }
            }
            if (this.inProExeNum_ == IN_PROCESS_END)
            {
                return true;
            }
            return false;
        }
        private void drawMenuGameEnd(Graphics g)
        {
            if (this.inProExeNum_ == GAME_END_PRO_RUN)
            {
                EventWindow.drawDialog(g, new string[] { STRTBL[STR_SHURYOU_SHIMASU] }, EventWindow.DIALOG_TYPE_YES_NO, this.inProFocus_);
            }
        }
        /// <summary>
        /// Site confirmation. Focus starts on YES and left or right toggles it. Select launches the
        /// browser with NetRank.siteURL only when YES is focused, and ends the process either way.
        /// </summary>
        private bool menuGoSite()
        {
            if (this.inProExeNum_ == IN_PROCESS_INIT)
            {
                this.inProFocus_ = YES;
            }
            if (this.inProExeNum_ == GO_SITE_SLECT)
            {
                gc_.setSoftLabel(string.Empty, string.Empty);
                if (gc_.getKeyDtoA(MyCanvas.KEY_LEFT) || gc_.getKeyDtoA(MyCanvas.KEY_RIGHT))
                {
                    if (this.inProFocus_ == YES)
                    {
                        this.inProFocus_ = NO;
                    }
                    else
                    {
                        this.inProFocus_ = YES;
                    }
                }
                if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                {
                    if (this.inProFocus_ == YES)
                    {
                        IApplication.getCurrentApp().launch(IApplication.LAUNCH_BROWSER, new string[] { NetRank.siteURL });
                    }
                    this.inProExeNum_ = IN_PROCESS_END;
                }
            }
            if (this.inProExeNum_ == IN_PROCESS_END)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Two-line YES/NO dialog for the site step, showing the focus set by menuGoSite.
        /// </summary>
        private void drawMenuGoSite(Graphics g)
        {
            if (this.inProExeNum_ == GO_SITE_SLECT)
            {
                string[] tx = new string[] { STRTBL[STR_SITE1], STRTBL[STR_SITE2] };
                EventWindow.drawDialog(g, tx, EventWindow.DIALOG_TYPE_YES_NO, this.inProFocus_);
            }
        }
        /// <summary>
        /// Exposes menuExeNum_ directly, so callers can read or force the menu state without any
        /// checks.
        /// </summary>
        public int menuState
        {
            get
            {
                return this.menuExeNum_;
            }
            set
            {
                this.menuExeNum_ = value;
            }
        }
        /// <summary>
        /// Called once per frame. It returns MENU_RETURN_STATE_EXE_MENU while a list has focus and
        /// MENU_RETURN_STATE_THIS during other open states. On the frame the menu closes it returns
        /// num: CLOSE by default, MAP after a go-map choice, WORK after a work choice. Choices that
        /// open an event window close the menu at once and return CLOSE.
        /// </summary>
        public int proMenu()
        {
            // Counts frames since the menu opened, capped at 3. menuClose resets it to 0.
            this.menuOpenTime_++;
            if (3 < this.menuOpenTime_)
            {
                this.menuOpenTime_ = 3;
            }
            int num = MENU_RETURN_STATE_CLOSE;
            // The opening frame builds the main list and then returns THIS. menuExeList must have
            // been assigned by then, since menuClose leaves it null.
            if (this.menuExeNum_ == MENU_WINDOW_OPEN)
            {
                this.subMenuOpenTime_ = 0;
                ap_.player.reflectionItemPow();
                this.menuMainList = new string[this.menuExeList.Count];
                for (int i = 0; i < this.menuMainList.Length; i++)
                {
                    // Each menuExeList entry is an int[][]. [0][0] is the action code, which also
                    // indexes menuStrlist for the label, and [1] lists the codes of its sub-items.
                    int[][] numArray = (int[][])this.menuExeList[i];
                    this.menuMainList[i] = string.Copy(this.menuStrlist[numArray[0][0]]);
                }
                this.subMenuList = null;
                this.menuExeNum_ = MENU_MAIN_SELECT;
            }
            else
            {
                if (this.menuExeNum_ == MENU_MAIN_SELECT)
                {
                    // A null subMenuList means the main list has focus.
                    if (this.subMenuList == null)
                    {
                        gc_.setSoftLabel(string.Empty, STRTBL[STR_MODORU]);
                        // Setting MENU_WINDOW_CLOSE here takes effect on the next call, since this
                        // branch always ends with the EXE_MENU return. The next call skips every
                        // state branch and closes with num still CLOSE.
                        if (gc_.getKeyD(MyCanvas.KEY_SOFT_2) || gc_.getKeyD(MyCanvas.KEY_LEFT))
                        {
                            this.menuExeNum_ = MENU_WINDOW_CLOSE;
                        }
                        if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
                        {
                            // Focus wraps at both ends, using the same add-length trick as the
                            // help pages.
                            this.menuMainFocus_ = ((this.menuMainFocus_ - 1) + this.menuMainList.Length) % this.menuMainList.Length;
                        }
                        if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                        {
                            this.menuMainFocus_ = (this.menuMainFocus_ + 1) % this.menuMainList.Length;
                        }
                        if (gc_.getKeyD(MyCanvas.KEY_SELECT) || gc_.getKeyD(MyCanvas.KEY_RIGHT))
                        {
                            int[][] numArray2 = (int[][])this.menuExeList[this.menuMainFocus_];
                            this.subMenuFocus_ = 0;
                            // Only these four codes open a sub-list. Every other code acts right
                            // away.
                            if (((numArray2[0][0] != CALL_SUB_MENU_ACTION) && (numArray2[0][0] != CALL_SUB_MENU_FISH)) && ((numArray2[0][0] != CALL_SUB_MENU_INFO) && (numArray2[0][0] != CALL_SUB_MENU_SYSTEM)))
                            {
                                // The first-card event is run first, if it is still pending, and
                                // then the use-card window is queued.
                                if (numArray2[0][0] == CALL_MENU_USE_CRAD)
                                {
                                    if (ap_.checkExeEvent(EVENT_FIRST_CARD))
                                    {
                                        ap_.exeFixedEvent(EVENT_FIRST_CARD);
                                    }
                                    ap_.subEvent.Add(EventWindow.crerateUseCardWindow(FieldMapManager.PRO_USE_CARD_MODE));
                                    this.menuClose();
                                    return MENU_RETURN_STATE_CLOSE;
                                }
                                // Go-map and work only set a state here. The matching branch
                                // further down closes the menu and returns MAP or WORK on the next
                                // call.
                                if (numArray2[0][0] == CALL_MENU_GO_MAP)
                                {
                                    this.menuExeNum_ = MENU_GO_MAP;
                                }
                                if (numArray2[0][0] == CALL_MENU_ACTION_TITLE)
                                {
                                    ap_.subEvent.Add(EventWindow.createTitleWindow(-1));
                                    this.menuClose();
                                    return MENU_RETURN_STATE_CLOSE;
                                }
                                if (numArray2[0][0] == CALL_MENU_ACTION_WORK)
                                {
                                    this.menuExeNum_ = MENU_WORK_SELECT;
                                }
                                if (numArray2[0][0] == CALL_MENU_RESEARCH)
                                {
                                    if (ap_.checkExeEvent(EVENT_FIRST_RESEARCH_SELECT))
                                    {
                                        ap_.exeFixedEvent(EVENT_FIRST_RESEARCH_SELECT);
                                    }
                                    ap_.subEvent.Add(EventWindow.createResearchWindow(-1));
                                    this.menuClose();
                                    return MENU_RETURN_STATE_CLOSE;
                                }
                                if (numArray2[0][0] == CALL_MENU_INFO_HARVEST)
                                {
                                    ap_.subEvent.Add(EventWindow.createHarvestWindow(-1));
                                    this.menuClose();
                                    return MENU_RETURN_STATE_CLOSE;
                                }
                                // Direct actions that keep the menu open leave no sub-list.
                                this.subMenuList = null;
                            }
                            else
                            {
                                // Sub-item labels come from menuStrlist, indexed by the codes in
                                // [1].
                                this.subMenuList = new string[numArray2[1].Length];
                                for (int j = 0; j < this.subMenuList.Length; j++)
                                {
                                    this.subMenuList[j] = string.Copy(this.menuStrlist[numArray2[1][j]]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Counts frames the sub-list has been open. It has no cap and is reset
                        // when the sub-list closes or the menu is rebuilt.
                        this.subMenuOpenTime_++;
                        int[][] numArray3 = (int[][])this.menuExeList[this.menuMainFocus_];
                        // Only the system sub-list has an extra soft key 1 shortcut. It starts the
                        // site step straight away and returns THIS before any other key in this
                        // frame is read.
                        if (numArray3[0][0] == CALL_SUB_MENU_SYSTEM)
                        {
                            gc_.setSoftLabel("ｻｲﾄ", STRTBL[STR_MODORU]);
                            if (gc_.getKeyD(MyCanvas.KEY_SOFT_1))
                            {
                                ap_.setSystemMenuExeNum(SYSTEM_MENU_GO_SITE);
                                this.menuExeNum_ = MENU_SYSTEM_EXE;
                                ap_.fieldMapMana.updateOffscreenMapFlag = true;
                                return MENU_RETURN_STATE_THIS;
                            }
                        }
                        else
                        {
                            gc_.setSoftLabel(string.Empty, STRTBL[STR_MODORU]);
                        }
                        if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
                        {
                            this.subMenuFocus_ = ((this.subMenuFocus_ - 1) + this.subMenuList.Length) % this.subMenuList.Length;
                        }
                        if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                        {
                            this.subMenuFocus_ = (this.subMenuFocus_ + 1) % this.subMenuList.Length;
                        }
                        // Back closes only the sub-list. The main focus is kept, so the same main
                        // item stays selected.
                        if (gc_.getKeyD(MyCanvas.KEY_LEFT) || gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                        {
                            this.subMenuFocus_ = 0;
                            this.subMenuOpenTime_ = 0;
                            this.subMenuList = null;
                        }
                        if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                        {
                            int[][] numArray4 = (int[][])this.menuExeList[this.menuMainFocus_];
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_GO_MAP)
                            {
                                this.menuExeNum_ = MENU_GO_MAP;
                            }
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_ACTION_WORK)
                            {
                                this.menuExeNum_ = MENU_WORK_SELECT;
                                num = MENU_RETURN_STATE_WORK;
                            }
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_ACTION_TITLE)
                            {
                                ap_.subEvent.Add(EventWindow.createTitleWindow(-1));
                                this.menuClose();
                                return MENU_RETURN_STATE_CLOSE;
                            }
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_INFO_RANKING)
                            {
                                ap_.subEvent.Add(EventWindow.createRankingWindow(-1));
                                this.menuClose();
                                return MENU_RETURN_STATE_CLOSE;
                            }
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_INFO_FAN)
                            {
                                ap_.subEvent.Add(EventWindow.createFunListWindow(-1, EventWindow.FUN_LIST_MODE_LOCK, ap_.fieldMapMana.funList_, null));
                                this.menuClose();
                                return MENU_RETURN_STATE_CLOSE;
                            }
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_INFO_MONEY)
                            {
                                ap_.subEvent.Add(EventWindow.createMoneyTable(-1));
                                this.menuClose();
                                return MENU_RETURN_STATE_CLOSE;
                            }
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_FISH_CHANGE_ITEM)
                            {
                                ap_.subEvent.Add(EventWindow.createChangeItem(-1));
                                this.menuClose();
                                return MENU_RETURN_STATE_CLOSE;
                            }
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_FISH_HISTORY)
                            {
                                this.menuExeNum_ = MENU_INFO_FISHING_HISTORY;
                            }
                            // Builds a compact picture book from the player's full book, keeping
                            // only fish caught at least once. Each entry holds the catch count and
                            // max size at their Player indices, plus the source index in slot 2.
                            // FISHING_NUM and FISHING_MAX_SIZE must both be 0 or 1 to fit these
                            // three-element entries.
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_FISH_BOOK)
                            {
                                this.menuExeNum_ = MENU_INFO_PICTURE_BOOK;
                                int length = 0;
                                int index = 0;
                                while (index < ap_.player.fishPictureBook.Length)
                                {
                                    if (ap_.player.fishPictureBook[index][Player.FISHING_NUM] != 0)
                                    {
                                        length++;
                                    }
                                    index++;
                                }
                                if (0 < length)
                                {
                                    this.fishPictureBook_ = new int[length][];
                                    int entry = 0;
                                    while (entry < this.fishPictureBook_.Length)
                                    {
                                        this.fishPictureBook_[entry] = new int[3];
                                        entry++;
                                    }
                                    // Example: a book whose entries 1 and 3 have counts 3 and 1
                                    // becomes two entries, holding source indices 1 and 3 in slot
                                    // 2.
                                    int filled = 0;
                                    for (int k = 0; k < ap_.player.fishPictureBook.Length; k++)
                                    {
                                        if (ap_.player.fishPictureBook[k][Player.FISHING_NUM] != 0)
                                        {
                                            this.fishPictureBook_[filled][Player.FISHING_NUM] = ap_.player.fishPictureBook[k][Player.FISHING_NUM];
                                            this.fishPictureBook_[filled][Player.FISHING_MAX_SIZE] = ap_.player.fishPictureBook[k][Player.FISHING_MAX_SIZE];
                                            this.fishPictureBook_[filled][2] = k;
                                            filled++;
                                        }
                                    }
                                }
                                else
                                {
                                    // With nothing caught the book is null. The picture-book state
                                    // then lets only select or soft key 2 close it.
                                    this.fishPictureBook_ = null;
                                }
                                this.menuExeNum_ = MENU_INFO_PICTURE_BOOK;
                            }
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_SYSTEM_SAVE)
                            {
                                this.menuExeNum_ = MENU_SYSTEM_EXE;
                                ap_.setSystemMenuExeNum(SYSTEM_MENU_SAVE);
                            }
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_SYSTEM_SETTING)
                            {
                                this.menuExeNum_ = MENU_SYSTEM_EXE;
                                ap_.setSystemMenuExeNum(SYSTEM_MENU_SETTING);
                            }
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_SYSTEM_HELP)
                            {
                                this.menuExeNum_ = MENU_SYSTEM_EXE;
                                // The page and text are reset so menuSystemHelp rebuilds from page
                                // 0 on its first frame.
                                this.manualPage_ = 0;
                                this.manualText_ = null;
                                ap_.setSystemMenuExeNum(SYSTEM_MENU_HELP);
                            }
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_NETRANK)
                            {
                                this.menuExeNum_ = MENU_SYSTEM_EXE;
                                ap_.setSystemMenuExeNum(SYSTEM_MENU_NETRANK);
                            }
                            if (numArray4[1][this.subMenuFocus_] == CALL_MENU_APPLI_END)
                            {
                                this.menuExeNum_ = MENU_SYSTEM_EXE;
                                ap_.setSystemMenuExeNum(SYSTEM_MENU_GAMEEND);
                            }
                        }
                    }
                    return MENU_RETURN_STATE_EXE_MENU;
                }
                // The history list shows a three-row window. fishHistoryWorkFocus_ is its top row
                // and fishHistoryFocus_ is the selected row, both counted over the non-null
                // history entries.
                if (this.menuExeNum_ == MENU_INFO_FISHING_HISTORY)
                {
                    gc_.setSoftLabel(string.Empty, STRTBL[STR_MODORU]);
                    // In this state soft key 2 closes the menu on the same call, because control
                    // reaches the close check below.
                    if (gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                    {
                        this.menuExeNum_ = MENU_WINDOW_CLOSE;
                    }
                    int historyCount = 0;
                    int slot = 0;
                    while (slot < ap_.player.fishHistory.Length)
                    {
                        if (ap_.player.fishHistory[slot] != null)
                        {
                            historyCount++;
                        }
                        slot++;
                    }
                    if (0 < historyCount)
                    {
                        if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
                        {
                            this.fishHistoryFocus_ = ((this.fishHistoryFocus_ - 1) + historyCount) % historyCount;
                            // With more than two entries the window scrolls up when focus moves
                            // above it. Wrapping to the last entry shows the last three, for
                            // example top 2 when there are 5 entries.
                            if (2 < historyCount)
                            {
                                if (this.fishHistoryFocus_ < this.fishHistoryWorkFocus_)
                                {
                                    this.fishHistoryWorkFocus_--;
                                }
                                if (this.fishHistoryFocus_ == (historyCount - 1))
                                {
                                    this.fishHistoryWorkFocus_ = historyCount - 3;
                                }
                            }
                            if (this.fishHistoryFocus_ == 0)
                            {
                                this.fishHistoryWorkFocus_ = 0;
                            }
                        }
                        if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                        {
                            this.fishHistoryFocus_ = (this.fishHistoryFocus_ + 1) % historyCount;
                            // Moving down past the window's third row scrolls it by one. For
                            // example, with 5 entries, top 0 and focus 2, down gives focus 3 and
                            // top 1.
                            if (((2 < historyCount) && (this.fishHistoryWorkFocus_ + (3 - 1)) < this.fishHistoryFocus_))
                            {
                                this.fishHistoryWorkFocus_++;
                            }
                            // Wrapping back to the first entry resets the window to the top.
                            if (this.fishHistoryFocus_ == 0)
                            {
                                this.fishHistoryWorkFocus_ = 0;
                            }
                        }
                    }
                }
                else if (this.menuExeNum_ == MENU_INFO_PICTURE_BOOK)
                {
                    gc_.setSoftLabel(string.Empty, STRTBL[STR_MODORU]);
                    if (gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                    {
                        this.menuExeNum_ = MENU_WINDOW_CLOSE;
                    }
                    if (this.fishPictureBook_ != null)
                    {
                        // Six entries per page, rounded up. For example, 13 entries give 2 full
                        // pages plus 1 partial page, 3 in all.
                        int pageCount = this.fishPictureBook_.Length / 6;
                        if (0 < (this.fishPictureBook_.Length - (pageCount * 6)))
                        {
                            pageCount++;
                        }
                        if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
                        {
                            this.pictureBookFocus_ = ((this.pictureBookFocus_ - 1) + 6) % 6;
                        }
                        if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                        {
                            this.pictureBookFocus_ = (this.pictureBookFocus_ + 1) % 6;
                        }
                        if (0 < pageCount)
                        {
                            if (gc_.getKeyDtoA(MyCanvas.KEY_LEFT))
                            {
                                this.pictureBookPageFocus_ = ((this.pictureBookPageFocus_ - 1) + pageCount) % pageCount;
                            }
                            if (gc_.getKeyDtoA(MyCanvas.KEY_RIGHT))
                            {
                                this.pictureBookPageFocus_ = (this.pictureBookPageFocus_ + 1) % pageCount;
                            }
                        }
                    }
                    else if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                    {
                        this.menuExeNum_ = MENU_WINDOW_CLOSE;
                    }
                }
                else if (this.menuExeNum_ == MENU_GO_MAP)
                {
                    num = MENU_RETURN_STATE_MAP;
                    this.menuExeNum_ = MENU_WINDOW_CLOSE;
                }
                else if (this.menuExeNum_ == MENU_SYSTEM_EXE)
                {
                    if (ap_.systemMenuPro())
                    {
                        this.menuExeNum_ = MENU_WINDOW_CLOSE;
                    }
                }
                else if (this.menuExeNum_ == MENU_WORK_SELECT)
                {
                    this.menuExeNum_ = MENU_WINDOW_CLOSE;
                    num = MENU_RETURN_STATE_WORK;
                }
            }
            // Every state that set MENU_WINDOW_CLOSE, outside the main-select branch, ends here on
            // the same call.
            if (this.menuExeNum_ == MENU_WINDOW_CLOSE)
            {
                this.menuClose();
                return num;
            }
            return MENU_RETURN_STATE_THIS;
        }
        /// <summary>
        /// Clears the lists, the open counters and menuExeList, and returns to MENU_WINDOW_OPEN, so
        /// the next proMenu call rebuilds everything. menuExeList must be set again before that
        /// call. The main focus index is left as it was.
        /// </summary>
        public void menuClose()
        {
            this.menuExeList = null;
            this.menuMainList = null;
            this.subMenuList = null;
            this.subMenuOpenTime_ = 0;
            this.menuOpenTime_ = 0;
            this.menuExeNum_ = MENU_WINDOW_OPEN;
        }
        /// <summary>
        /// Dropping the sub-list hands focus back to the main list, the same as the back key does.
        /// </summary>
        public void closeSubMenu()
        {
            this.subMenuList = null;
        }
        /// <summary>
        /// The menu is in sub-list mode exactly when subMenuList is non-null.
        /// </summary>
        public bool subMenuIsOpen()
        {
            return (this.subMenuList != null);
        }
        /// <summary>
        /// Draws the menu at a zero offset.
        /// </summary>
        public void drawMenu(Graphics g)
        {
            this.drawMenu(g, 0, 0);
        }
    }
}
