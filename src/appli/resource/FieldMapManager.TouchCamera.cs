/*
 * Part of FieldMapManager that grants title bonuses, calls in vehicles for people heading home,
 * keeps the zoom scale within bounds, passes touch values to and from menu state, and turns
 * pointer and pinch input into camera and cursor movement. onTouchCamera records up to five recent
 * drag deltas in touchCameraPoint_, newest first. On release it uses them to set a fling speed in
 * touchCameraSpeed_. Pinch input builds up in pinchScaleValue_ and reaches scale_ through
 * setScale. getGameWidth and getGameHeight divide by that scale_. getTouchValue and setTouchValue
 * choose a branch from the upper 16 bits of the type code only.
 */
using System;

namespace appli.resource
{

    using mySystem.ui;
    using mySystem.lib;
    using mySystem.lib.geom;
    using mySystem.surface;
    using mySystem.io;

    using form;

    using appli.obj;
    using appli.objectBase;

    using appli.script;

    public partial class FieldMapManager
    {
        /// <summary>
        /// Applies every bonus entry of the title at getTitlefocus_. Each entry is an int array:
        /// [0] is the kind, [1] is a card index or an amount, and [2] is the card count. Each kind
        /// has its own if rather than an else chain, so one entry could match more than one kind
        /// only if the kind constants were equal.
        /// </summary>
        public void titleBonus()
        {
            var bonusScrs = ap_.titleList[getTitlefocus_].bonusScript;
            // The header message is queued before any item messages, so the steward window lists
            // the title first and then each gift.
            this.addStewardWindow("「" + ap_.titleList[getTitlefocus_].name + AppData.STRTBL[AppData.STR_WO_SYUTOKU], false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
            for (var i = 0 ; i < bonusScrs.Length; i++)
            {
                var bonusScr = bonusScrs[i];
                if (bonusScr[0] == TitleList.BONUS_SCR_CARD)
                {
                    // The count is added first and capped afterwards. Holding CARD_MAX - 1 and
                    // receiving 3 ends at CARD_MAX.
                    ap_.player.cardList[bonusScr[1]][Player.CARD_STATE_HAVE_NUM] += bonusScr[2];
                    // A gifted card is marked as found even if it was never found before.
                    ap_.player.cardList[bonusScr[1]][Player.CARD_STATE_FIND] = AppData.YES;
                    if (ap_.player.cardList[bonusScr[1]][Player.CARD_STATE_HAVE_NUM] > Player.CARD_MAX)
                    {
                        ap_.player.cardList[bonusScr[1]][Player.CARD_STATE_HAVE_NUM] = Player.CARD_MAX;
                    }
                    // The message shows the gifted count bonusScr[2], not the amount actually kept
                    // after the cap.
                    this.addStewardWindow(ap_.cardList[bonusScr[1]].name + "が" + bonusScr[2] + AppData.STRTBL[AppData.STR_MAI_OKURAREMASITA], false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
                }
                if (bonusScr[0] == TitleList.BONUS_SCR_WORK)
                {
                    ap_.player.stateList[Player.STATE_WORK_POINT] += bonusScr[1];
                    // The amount is also added to the work-point income row of moneyTableAdd, so
                    // the ledger matches the stock increase.
                    ap_.player.moneyTableAdd[Player.TABLE_WORK_POINT][Player.TABLE_MONEY_IN] += bonusScr[1];
                    this.addStewardWindow(AppData.STRTBL[AppData.STR_SIZAIGA] + bonusScr[1] + AppData.STRTBL[AppData.STR_KO_OKURAREMASITA], false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
                }
                if (bonusScr[0] == TitleList.BONUS_SCR_FOOD)
                {
                    ap_.player.moneyTableAdd[Player.TABLE_FOOD][Player.TABLE_MONEY_IN] += bonusScr[1];
                    ap_.player.stateList[Player.STATE_FOOD_STOCK] += bonusScr[1];
                    this.addStewardWindow(AppData.STRTBL[AppData.STR_ESAGA] + bonusScr[1] + AppData.STRTBL[AppData.STR_KO_OKURAREMASITA], false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
                }
                if (bonusScr[0] == TitleList.BONUS_SCR_MONEY)
                {
                    // Money goes to haveMoney and to the income row at TABLE_AOTHR. The message
                    // shows the amount with comma separators.
                    ap_.player.haveMoney += bonusScr[1];
                    ap_.player.moneyTableAdd[Player.TABLE_AOTHR][Player.TABLE_MONEY_IN] += bonusScr[1];
                    this.addStewardWindow(MyCanvas.commaSeparate(bonusScr[1]) + AppData.STRTBL[AppData.STR_SYOUKIN], false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
                }
            }
        }

        /// <summary>
        /// Scans humans_ for people in SCR_GO_HOME_PARADE to find which vehicle types they need. It
        /// then counts the cars and trains in trains_ that are not returning home, and spawns one
        /// of each needed type at the top edge only when none is available. Each element of humans_
        /// and trains_ is cast directly, so any other element type throws.
        /// </summary>
        private void receiveVehicle()
        {
            bool needCar = false;
            bool needTrain = false;
            for (var i = 0; i < humans_.Count; i++)
            {
                var parade1 = (Human)humans_[i];
                if (parade1.scriptState_ == Human.SCR_GO_HOME_PARADE)
                {
                    if (parade1.vehicleType_ == Vehicle.TYPE_TRAIN)
                    {
                        needTrain = true;
                    }
                    if (parade1.vehicleType_ == Vehicle.TYPE_CAR)
                    {
                        needCar = true;
                    }
                }
            }

            int carCount = 0;
            int tranCount = 0;
            for (var i = 0; i < trains_.Count; i++)
            {
                var vh = (Vehicle)trains_[i];
                // Vehicles already in return-home mode are leaving, so they do not count as
                // available pickups.
                if (!vh.returnHomeMode)
                {
                    if (vh.type == Vehicle.TYPE_CAR)
                    {
                        carCount++;
                    }
                    if (vh.type == Vehicle.TYPE_TRAIN)
                    {
                        tranCount++;
                    }
                }
            }

            // At most one car and one train are added per call. The new vehicle has returnHomeMode
            // unset, so the next call counts it and adds no duplicate.
            if (needCar && carCount <= 0)
            {
                if (AppData.DEBUG_PRINT) Console.WriteLine("迎え:車");
                Vector2D v = this.vehicleCreatePos(Vehicle.TYPE_CAR, AppData.ANGLE_TOP);
                trains_.Add(new Vehicle(Vehicle.TYPE_CAR, Vehicle.IMG_CAR_NORMAL_1, null, AppData.ANGLE_TOP, v.x, v.y));
            }
            if (needTrain && tranCount <= 0)
            {
                if (AppData.DEBUG_PRINT) Console.WriteLine("迎え:電車");
                Vector2D v = this.vehicleCreatePos(Vehicle.TYPE_TRAIN, AppData.ANGLE_TOP);
                trains_.Add(new Vehicle(Vehicle.TYPE_TRAIN, Vehicle.IMG_TRAIN_1, null, AppData.ANGLE_TOP, v.x, v.y));
            }
        }

        /// <summary>
        /// Fills and returns the shared getScaleRange_tmp array instead of a new one. A caller must
        /// read both values before calling again.
        /// </summary>
        private int[] getScaleRange()
        {
            this.getScaleRange_tmp[0] = this.getScaleMin();
            this.getScaleRange_tmp[1] = this.getScaleMax();
            return this.getScaleRange_tmp;
        }

        /// <summary>
        /// Clamps the requested scale to [getScaleMin, 200]. On a game width of 240 or less, 50
        /// becomes 60 and 250 becomes 200.
        /// </summary>
        private void setScale(int scale)
        {
            System.Int32[] a = this.getScaleRange();
            scale = AppData.clamp(scale, a[0], a[1]);
            if (scale == scale_)
            {
                return;
            }

            scale_ = scale;
        }

        private int getScaleMin()
        {
            // Game views wider than 240 may zoom out only to 75 percent. Narrower ones may go down
            // to 60.
            return (this.view_.getGameWidth() > 240) ? 75 : 60;
        }

        private int getScaleMax()
        {
            return 200;
        }

        /// <summary>
        /// scale_ is a percentage, so the visible world width is the view width minus VIEW_X, times
        /// 100 / scale_. A 400-pixel area at scale 200 shows 200 units, and at 80 it shows 500.
        /// setScale keeps scale_ at least 60, so the divisor is never zero.
        /// </summary>
        public int getGameWidth()
        {
            return (this.view_.getGameWidth() - VIEW_X) * 100 / scale_;
        }

        public int getGameHeight()
        {
            return (this.view_.getGameHeight() - VIEW_Y) * 100 / scale_;
        }

        /// <summary>
        /// The mask drops the low 16 bits, so only the category selects a branch. The masked type,
        /// not the original, is what the form receives in the default case.
        /// </summary>
        public Int32 getTouchValue(Int32 type, Int32 index)
        {
            type &= unchecked((Int32)0xffff0000);
            switch (type)
            {
                default:
                    {
                        return ((MyFormBase)ap_.frmGame_).getTouchValue(type, index);
                    }

                case 0x00020000:
                    {
                        if (this.ap_.menuState == AppData.MENU_MAIN_SELECT)
                        {
                            // For the main menu, index below 1000 reads the main-menu focus and
                            // any other index reads the sub-menu focus.
                            return (index < 1000) ? this.ap_.menuMainFocus_ : this.ap_.subMenuFocus_;
                        }
                        return select_;
                    }

                case 0x00040000:
                    {
                        // Outside the fishing-history menu this category reads as 0.
                        return this.ap_.menuState == AppData.MENU_INFO_FISHING_HISTORY ? this.ap_.fishHistoryWorkFocus_ : 0;
                    }
                case 0x00010000:
                    {
                        return 0;
                    }
            }
        }

        /// <summary>
        /// Mirrors getTouchValue, but also handles the settings categories 0x7, 0x8, 0x9 and 0xc.
        /// getTouchValue has no cases for these, so reads for them go to the form.
        /// </summary>
        public void setTouchValue(Int32 type, Int32 value)
        {
            type &= unchecked((Int32)0xffff0000);
            switch (type)
            {
                default:
                    {
                        ((MyFormBase)ap_.frmGame_).setTouchValue(type, value);
                        break;
                    }

                case 0x00020000:
                    {
                        if (this.ap_.menuState == AppData.MENU_MAIN_SELECT)
                        {
                            if (value < 1000)
                            {
                                this.ap_.menuMainFocus_ = value;
                            }
                            else
                            {
                                // Values of 1000 and above encode sub-menu focus offset by 1000,
                                // so 1003 sets subMenuFocus_ to 3.
                                this.ap_.subMenuFocus_ = value - 1000;
                            }
                        }
                        else
                        {
                            select_ = value;
                        }
                        break;
                    }

                case 0x00040000:
                    {
                        if (this.ap_.menuState == AppData.MENU_INFO_FISHING_HISTORY)
                        {
                            this.ap_.fishHistoryWorkFocus_ = value;
                        }
                        break;
                    }
                case 0x00010000:
                    {
                        // value is a bit position turned into a key mask. In C# the shift count
                        // uses only its low 5 bits, so 32 acts like 0.
                        this.gc_.keyClick(1 << value);
                        break;
                    }
                case 0x00070000:
                    {
                        // Settings values are stored as given, with no clamping here.
                        this.ap_.systemSettingInfo_[AppData.SYSTEM_GAME_SPEED] = value;
                        break;
                    }

                case 0x00080000:
                    {
                        this.ap_.systemSettingInfo_[AppData.SYSTEM_BGM_VOLUME] = value;
                        break;
                    }

                case 0x00090000:
                    {
                        this.ap_.systemSettingInfo_[AppData.SYSTEM_SE_VOLUME] = value;
                        break;
                    }

                case 0x000c0000:
                    {
                        this.ap_.systemSettingInfo_[AppData.SYSTEM_USE_VIB] = value;
                        break;
                    }
            }
        }

        /// <summary>
        /// Turns screen input into world units. The camera position is fixed point, divided by
        /// 4096, and screen offsets are scaled by 100 / scale_. At scale 200, e.x of 100 adds 50 to
        /// cursorX.
        /// </summary>
        public void onTouchCamera(Int32 type, System.Int32 v, TouchEvent e)
        {
            var component_ = e.component;
            System.Int32[] point = null;
            var cursorX = panleCamera_.x / 4096 + e.x * 100 / this.scale_;
            var cursorY = panleCamera_.y / 4096 + e.y * 100 / this.scale_;
            float dragX = e.dx * 100 / this.scale_;
            float dragY = e.dy * 100 / this.scale_;
            switch (type)
            {
                case TouchComponent.POINTER_DOWN:
                    // A new press clears the drag history and fling speed, enables camera drag,
                    // and records the press point for the dead-zone test.
                    this.touchCameraPoint_.Clear();
                    this.touchCameraSpeed_.Set(0f, 0f, 0f);
                    this.touchDragCamera_ = true;
                    this.touchBuildDrag_ = false;
                    this.cursorInvisibleCount_ = 0;
                    this.buildDownX_ = e.x;
                    this.buildDownY_ = e.y;
                    this.isBuildTrack_ = false;
                    this.buildLock_ = true;
                    this.touchBuildDragFrame_ = 0;
                    this.setCursor(cursorX, cursorY, CURSOR_MODE_NORMAL);
                    this.touchCursorRevision_ = true;
                    break;
                case TouchComponent.POINTER_DRAG:
                    // Dead zone: while locked, moves under 4 pixels on both axes are ignored and
                    // leave no history. A press at (100,100) ignores (103,102), but (104,100)
                    // unlocks, and the lock stays off until the next press.
                    if (this.buildLock_ &&
                        System.Math.Abs(buildDownX_ - e.x) < 4 && System.Math.Abs(buildDownY_ - e.y) < 4)
                    {
                        break;
                    }
                    this.buildLock_ = false;
                    if (this.touchDragCamera_) {
                        if (this.touchCursorRevision_) {
                            this.touchCursorRevision_ = false;
                        }
                        // A single drag step longer than 25 world units, whose square is over 625,
                        // sets touchSkip_.
                        if (dragX * dragX + dragY * dragY > 625f) {
                            this.touchSkip_ = true;
                        }
                        this.cursorInvisibleCount_ = 0;
                        // The cursor moves opposite to the drag, so the map follows the finger.
                        this.moveCursor(-((int)dragX), -((int)dragY), CURSOR_MODE_NORMAL);
                    }
                    if (this.touchBuildDrag_) {
                        this.setCursor(cursorX, cursorY, CURSOR_MODE_NORMAL);
                        this.touchCursorRevision_ = true;
                    }
                    point = null;
                    // The history holds at most five deltas, newest at index 0. Once it is full,
                    // the oldest array is reused as the new head instead of allocating a new one.
                    if (this.touchCameraPoint_.Count < 5) {
                        point = new int[] { (int)dragX, (int)dragY };
                    }
                    else {
                        point = this.touchCameraPoint_[this.touchCameraPoint_.Count - 1];
                        point[0] = (int)dragX;
                        point[1] = (int)dragY;
                        this.touchCameraPoint_.RemoveAt(this.touchCameraPoint_.Count - 1);
                    }
                    this.touchCameraPoint_.Insert(0, point);
                    break;
                case TouchComponent.POINTER_CLICK:
                    // A click counts as select only if no drag got past the dead zone since the
                    // press.
                    if (this.touchCameraPoint_.Count == 0) {
                        this.gc_.keyClick(MyCanvas.KEY_SELECT);
                        this.touchCursorRevision_ = true;
                    }
                    break;
                case TouchComponent.POINTER_UP:
                    // The fling speed is the release delta minus the newest recorded delta, stored
                    // on x and z. The fractional accumulator is reset so no leftover carries over.
                    if (this.touchCameraPoint_.Count > 0 && this.touchDragCamera_) {
                        var p = this.touchCameraPoint_[0];
                        this.touchCameraSpeed_.Set((float)((int)dragX - p[0]), 0f, (float)((int)dragY - p[1]));
                        this.touchCameraDecimal_.Set(0f, 0f, 0f);
                    }
                    this.touchDragCamera_ = false;
                    break;

                case TouchComponent.PINCH_VALUE_CHANGE:
                    this.touchBuildDrag_ = false;
                    // pinchScaleValue_ ranges from the minimum to 200 plus PINCH_SACLE_PADDING.
                    // Values above 100 lose the padding but not below 100, so the pinch range 100
                    // to 100 + padding holds at 100 before growing, and the top maps to 200.
                    this.pinchScaleValue_ = AppData.clamp(this.pinchScaleValue_ + e.pinch, this.getScaleMin(), this.getScaleMax() + PINCH_SACLE_PADDING);
                    var scale = this.pinchScaleValue_;
                    if (scale > 100)
                    {
                        scale = AppData.clampMin(scale - PINCH_SACLE_PADDING, 100);
                    }
                    this.setScale(scale);
                    // Pinching ends camera drag, so the next release sets no fling speed.
                    this.touchDragCamera_ = false;
                    break;
            }
        }
    }
}
