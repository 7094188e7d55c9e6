/*
 * Draws the map panel each frame and handles the manager's save and load and the choice of new
 * vehicles. drawPanelMap refreshes the offscreen layers through updataOffScreen, which paints the
 * background, ground chips, top bar and touch areas. It then draws flat chips directly and puts
 * tall chips, vehicles, humans and workers into a depth-sorted list, so objects lower on screen
 * cover those above them. The per-frame lists (connectInfo_, drawWorker_, ZSrotList) are filled
 * and cleared within a single call. startingVehicleCheck adds at most one car or train per call,
 * and load must read fields in exactly the order save writes them.
 */
using System;
using System.Collections.Generic;
using mySystem.ui;
using mySystem.surface;
using mySystem.io;
using mySystem.lib.geom;
using appli.script;
using appli.obj;
using appli.objectBase;
using appli.surface;

namespace appli.resource
{
	public partial class FieldMapManager
	{
        /// <summary>
        /// Runs in a fixed order: offscreen refresh, highlight of connected chips, flat chips,
        /// depth-sorted objects, connection overlays, balloons and icons. The bottom popup window
        /// is drawn last, without camera or scaling. Every per-frame list used here is emptied
        /// again before the method returns.
        /// </summary>
        private void drawPanelMap(Graphics g, bool flash)
        {
            // Recomputed on every call from the current view size, so the draw areas below and the
            // drag touch area registered in updateOffscreenMap track the actual screen height.
            MAP_VIEW_AREA_H = view_.getGameHeight() - view_.getSideSoftHeight() - MAP_VIEW_AREA_Y - 15 - 18;
            // Forcing this makes every updater in updataOffScreen repaint this frame, even when
            // the camera, day and money have not changed.
            flash = true;
            // Runs before any chip is drawn, because it paints the background image and every
            // chip's ANGLE_DOWN layer onto the target that everything below draws over.
            updataOffScreen(g, flash);
            MyCanvas.unuseCamera();
            MyCanvas.setDrawArea(g, MAP_VIEW_AREA_X, MAP_VIEW_AREA_Y, MAP_VIEW_AREA_W, MAP_VIEW_AREA_H);

            MyCanvas.setCamera(panleCamera_);
            MyCanvas.useCamera();
            MapChip2 hoverChip = getMapChip();
            // The current scale is saved here and put back near the end, after the camera is
            // switched off, so the popup window is drawn unscaled.
            int scaleSet = g.getScale();
            // Integer arithmetic: a scale_ of 100 and a ratio of 150 give 150. A product below 100
            // truncates to 0.
            g.scale(scale_ * view_.getScaleRatio() / 100, false);
            // The connection highlight is built only while the cursor counter is below 32 and a
            // chip is under the cursor.
            if (cursorInvisibleCount_ < 32 && hoverChip != null)
            {
                // Fills connectInfo_ with the chips that the loop below marks and that are drawn
                // as overlays after the sorted objects.
                searchConnectChip(connectInfo_, hoverChip.connectID, arrayPos_.x, arrayPos_.y);
                // Clears the searchFindFlag marks on every chip once the search is done.
                for (int i = 0; i < mapData.Length; i++)
                {
                    for (int j = 0; j < mapData[i].Length; j++)
                    {
                        mapData[i][j].searchFindFlag = false;
                    }
                }
                for (int k = 0; k < connectInfo_.Count; k++)
                {
                    MapChip2 chip = (MapChip2)connectInfo_[k];
                    // The flag is reset again after connectDraw below, so a chip stays marked for
                    // this frame only.
                    chip.connectDrawFlag = true;
                }
            }
            for (int i = 0; i < mapData.Length; i++)
            {
                for (int j = 0; j < mapData[i].Length; j++)
                {
                    // Chips whose sprite is no taller than a standard cell lie flat. They are
                    // drawn immediately with angle -1, beneath everything that goes through the
                    // depth sort.
                    int offsetH = MapChip2.drawInfo[mapData[i][j].chipType].h - MapChip2.CHIP_SIZE_H;
                    if (offsetH <= 0)
                    {
                        mapData[i][j].draw(g, -1);
                    }
                }
            }
            for (int i = 0; i < mapData.Length; i++)
            {
                for (int j = 0; j < mapData[i].Length; j++)
                {
                    // Only chips taller than a cell go into the sort. Their base sits 14 pixels
                    // below pos.y, so figures standing in front of the chip's footprint are drawn
                    // over it.
                    int chipH = mapData[i][j].getChipHeight() - MapChip2.CHIP_SIZE_H;
                    if (0 < chipH)
                    {
                        int baseY = mapData[i][j].pos.y + 14;
                        // Row and column are packed into one id using the row length
                        // mapData[0].Length as the divisor. The decode in the draw switch must use
                        // the same divisor. For example, with a row length of 10, row 2 and column
                        // 3 give 23, which unpacks back to 2 and 3.
                        int id = i * mapData[0].Length + j;
                        // Type 1 marks a chip entry. The excess height chipH is passed in the slot
                        // that vehicles use for their angle.
                        insertGameObject(1, id, mapData[i][j].pos.x, MapChip2.CHIP_SIZE_W, baseY, chipH, false);
                    }
                }
            }
            for (int i = 0; i < trains_.Count; i++)
            {
                Vehicle vehicle = (Vehicle)trains_[i];
                // Vehicle positions are in fixed point with 4096 units per pixel. The sort key
                // adds 14 so it lines up with the chip base used above.
                int baseY = 14;
                if (vehicle.moveAngle == AppData.ANGLE_DOWN)
                {
                    // A vehicle moving down gets a deeper key. With a height of 30, baseY becomes
                    // 14 + 10 = 24.
                    baseY += vehicle.getObjHeight() / 3;
                }
                int insertW = vehicle.getObjWidth();
                // A vehicle taller than 15 pixels is queued twice, as a top part and a lower part
                // with different keys. Other sprites can then fall between the two parts. Each
                // entry passes its angle so vehicle.draw renders the matching part.
                if (15 < vehicle.getObjHeight())
                {
                    // Top key example: posy/4096 = 100, height 30 and baseY 14 give 100 + 15 + 14
                    // = 129.
                    insertGameObject(2, i, vehicle.posx / 4096, insertW, vehicle.posy / 4096 + vehicle.getObjHeight() / 2 + baseY, AppData.ANGLE_TOP, false);
                    // Lower key for the same vehicle: 100 + 30 - 10 + 14 = 134. This part sorts
                    // after the top part and draws over it.
                    insertGameObject(2, i, vehicle.posx / 4096, insertW, vehicle.posy / 4096 + vehicle.getObjHeight() - vehicle.getObjHeight() / 3 + baseY, AppData.ANGLE_DOWN, false);
                }
                else
                {
                    // A short vehicle is queued once with angle -1. Its key uses height -
                    // height/2, which for an odd height such as 11 is 6, not 5.
                    insertGameObject(2, i, vehicle.posx / 4096, insertW, vehicle.posy / 4096 + vehicle.getObjHeight() - vehicle.getObjHeight() / 2 + baseY, -1, false);
                }
            }
            for (int i = 0; i < humans_.Count; i++)
            {
                Human human = (Human)humans_[i];
                // Type 0 entries carry the index into humans_. The key is the character's foot
                // line, its y position plus CHAR_H.
                insertGameObject(0, i, human.pos_.x / 4096, Human.CHAR_W, human.pos_.y / 4096 + Human.CHAR_H, -1, false);
            }
            // Workers are held by chips, not in one list, so they are gathered into drawWorker_
            // first to give each one an index the sort entries can refer to.
            for (int i = 0; i < mapData.Length; i++)
            {
                for (int j = 0; j < mapData[i].Length; j++)
                {
                    if (mapData[i][j].workers != null)
                    {
                        for (int k = 0; k < mapData[i][j].workers.Count; k++)
                        {
                            Worker worker1 = (Worker)mapData[i][j].workers[k];
                            drawWorker_.Add(worker1);
                        }
                    }
                }
            }
            for (int k = 0; k < drawWorker_.Count; k++)
            {
                Worker worker = (Worker)drawWorker_[k];
                // Type 3 ids are indexes into drawWorker_. They are valid only until drawWorker_
                // is cleared after the sorted draw.
                insertGameObject(3, k, worker.worker.drawInfo.x / 4096, Human.CHAR_W, worker.worker.drawInfo.y / 4096 + Human.CHAR_H, -1, false);
            }
            // After sorting, ZSrotList holds one int array per queued entry, in drawing order,
            // read through the GOBJP_ offsets.
            Zsort();
            for (int i = 0; i < ZSrotList.Length; i++)
            {
                int[] obj = ZSrotList[i];
                switch (obj[GOBJP_TYPE])
                {
                case 0:
                    Human human = (Human)humans_[obj[GOBJP_ID]];
                    human.draw(g);
                    break;
                case 1:
                    // Unpacks the id built when chips were queued. With a row length of 10, id 23
                    // gives row 23/10 = 2 and column 23 - 20 = 3.
                    int chipID = obj[GOBJP_ID] / mapData[0].Length;
                    int chipID2 = obj[GOBJP_ID] - chipID * mapData[0].Length;
                    // ANGLE_TOP draws the upper part of a tall chip. The ANGLE_DOWN part was
                    // already drawn into the offscreen layer.
                    mapData[chipID][chipID2].draw(g, AppData.ANGLE_TOP);
                    break;
                case 2:
                    Vehicle vehicle = (Vehicle)trains_[obj[GOBJP_ID]];
                    vehicle.draw(g, obj[GOBJP_ANGLE]);
                    break;
                case 3:
                    Worker worker = (Worker)drawWorker_[obj[GOBJP_ID]];
                    worker.draw(g);
                    break;
                }
            }
            // Both lists are emptied right after use, so the next frame starts with no stale
            // entries or indexes.
            ZSrotListClear();
            drawWorker_.Clear();
            // Connection overlays are drawn after the sorted objects, so the highlight stays
            // visible over tall chips and vehicles.
            for (int m = 0; m < connectInfo_.Count; m++)
            {
                MapChip2 chip = (MapChip2)connectInfo_[m];
                chip.connectDraw(g);
                chip.connectDrawFlag = false;
            }
            connectInfo_.Clear();
            // Runs after the overlay loop has consumed and cleared connectInfo_, so the next
            // search starts from reset flags.
            initSearchFlag();
            for (int i = 0; i < workers_.Count; i++)
            {
                ObjectBase obj = (ObjectBase)workers_[i];
                obj.drawWoker(g);
            }
            for (int m = 0; m < mapData.Length; m++)
            {
                for (int j = 0; j < mapData[m].Length; j++)
                {
                    // When a chip has both kinds of balloon, only the fish balloon (source y 60)
                    // is drawn. The card balloon (source y 40) appears only once the fish counter
                    // is zero or less.
                    if (0 < mapData[m][j].newFishBalloonCount)
                    {
                        // The bobbing offset is the counter halved and wrapped on the table. A
                        // count of 7 with a 4-entry table reads entry 3 % 4 = 3, so each entry is
                        // held for two counts.
                        gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_BALLOON), mapData[m][j].pos.x + 15, mapData[m][j].pos.y - 2 + balloonPosTable_[mapData[m][j].newFishBalloonCount / 2 % balloonPosTable_.Length], 0, 60, 50, 20);
                    }
                    if (mapData[m][j].newFishBalloonCount <= 0 && 0 < mapData[m][j].cardBalloonCount)
                    {
                        gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_BALLOON), mapData[m][j].pos.x + 15, mapData[m][j].pos.y - 2 + balloonPosTable_[mapData[m][j].cardBalloonCount / 2 % balloonPosTable_.Length], 0, 40, 50, 20);
                    }
                    if (mapData[m][j].presentFlag == AppData.YES)
                    {
                        // The harvest icon bobs on the shared ballonCount_, so all harvest icons
                        // on the map move in step.
                        gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_HARVEST_ICON), mapData[m][j].pos.x + 32, mapData[m][j].pos.y + 5 + balloonPosTable_[ballonCount_ / 2 % balloonPosTable_.Length], 48, 64, 16, 16);
                    }
                    mapData[m][j].drawChangeEffect(g);
                }
            }
            for (int m = 0; m < moveIcon.Count; m++)
            {
                ObjectBase objectBase = (ObjectBase)moveIcon[m];
                objectBase.drawIcon(g);
            }
            // The camera and scale are switched off before the popup is drawn, so it is placed in
            // screen pixels.
            MyCanvas.unuseCamera();
            MyCanvas.setDefDrawArea(g);
            g.scale(scaleSet);
            // The map area is clipped again so the popup cannot draw outside the panel.
            MyCanvas.setDrawArea(g, MAP_VIEW_AREA_X, MAP_VIEW_AREA_Y, MAP_VIEW_AREA_W, MAP_VIEW_AREA_H);
            if (0 < moveBalloon_.Count)
            {
                ObjectBase pop = (ObjectBase)moveBalloon_[0];
                // Only the first queued balloon is shown. It gets the bottom edge of the map area
                // to align with.
                pop.drawBottomWindow(g, MAP_VIEW_AREA_Y + MAP_VIEW_AREA_H);
            }
            MyCanvas.setDefDrawArea(g);
        }

        /// <summary>
        /// Maps a worker count to one of four icon stages: below 2 gives 0, 2 to 4 gives 1, 5 to 9
        /// gives 2, 10 and above gives 3. For example, 7 returns 2. Zero and negative counts return
        /// 0.
        /// </summary>
        private int colWorkIconNum(int num)
        {
            int anm = 0;
            if (2 <= num)
            {
                anm = 1;
            }
            if (5 <= num)
            {
                anm = 2;
            }
            if (10 <= num)
            {
                anm = 3;
            }
            return anm;
        }

        /// <summary>
        /// Same staging with thresholds 30, 50 and 80. For example, 60 returns 2 and 29 returns 0.
        /// </summary>
        private int colCardIconNum(int num)
        {
            int anm = 0;
            if (30 <= num)
            {
                anm = 1;
            }
            if (50 <= num)
            {
                anm = 2;
            }
            if (80 <= num)
            {
                anm = 3;
            }
            return anm;
        }

        /// <summary>
        /// Picks a random car or train model, estimates its passenger count from appeal, fills each
        /// seat with a randomly chosen destination and adds the new vehicle to trains_. Nothing is
        /// added when no model is eligible or when there are no tour or office destinations. At
        /// most one vehicle is added per call.
        /// </summary>
        private void startingVehicleCheck(int type)
        {
            int[] list = null;
            List<object> tmpList = null;
            int overallPopular = 0;
            int carID = 0;
            int gotHumanID = 0;
            int guestNum = 0;
            int[][] gotList = null;
            int gotNum = 0;
            int isConvention = 0;
            int chipType = -1;
            // Cars use chip type 25 and trains use 27. Any other type keeps -1.
            if (type == Vehicle.TYPE_CAR)
            {
                chipType = 25;
            }
            if (type == Vehicle.TYPE_TRAIN)
            {
                chipType = 27;
            }
            // isConvention becomes 1 if any map chip has the matching type. It is compared with
            // openTerm below, so models with openTerm 1 need that chip on the map.
            for (int i = 0; i < mapData.Length; i++)
            {
                for (int j = 0; j < mapData[i].Length; j++)
                {
                    if (mapData[i][j].chipType == chipType)
                    {
                        isConvention = 1;
                    }
                }
            }
            // vehicleMana_ is rebuilt from the vehicles currently of this type, counted per Lv_.
            for (int i = 0; i < vehicleMana_.Length; i++)
            {
                vehicleMana_[i] = 0;
            }
            for (int i = 0; i < trains_.Count; i++)
            {
                Vehicle vehicle = (Vehicle)trains_[i];
                if (vehicle.type == type)
                {
                    vehicleMana_[vehicle.Lv_]++;
                }
            }
            list = new int[ap_.carList.Length];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = -1;
            }
            for (int i = 0; i < ap_.carList.Length; i++)
            {
                // A model is eligible when its vehicle type matches, its openTerm is met and the
                // count at its index is still below enterMaxMum. Eligible slots keep their own
                // index, and the rest stay -1.
                if (ap_.carList[i].vehicleType == type && ap_.carList[i].openTerm <= isConvention && vehicleMana_[i] < ap_.carList[i].enterMaxMum)
                {
                    list[i] = i;
                }
            }
            int listNum = 0;
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i] != -1)
                {
                    listNum++;
                }
            }
            if (listNum != 0)
            {
                // Destinations are the saved tours plus one pseudo-tour for each unlocked info
                // office that has offices set on it.
                tmpList = new List<object>();
                for (int i = 0; i < tourList.Count; i++)
                {
                    int[] tour = (int[])tourList[i];
                    tmpList.Add(tour);
                }
                for (int i = 0; i < mapData.Length; i++)
                {
                    for (int j = 0; j < mapData[i].Length; j++)
                    {
                        if (mapData[i][j].unLockState == MapChip2.UNLOCK_STATE_OFF && mapData[i][j].defType == MapChip2.DEF_TYPE_INFO_OFFICE && 0 < mapData[i][j].setInfoOffice.Count)
                        {
                            int price = 0;
                            for (int k = 0; k < mapData[i][j].setInfoOffice.Count; k++)
                            {
                                int[] office = (int[])mapData[i][j].setInfoOffice[k];
                                price += ap_.officeList[office[0]].price;
                            }
                            // The pseudo-tour's id is ERR_NUM, its panel id is
                            // DEF_TYPE_INFO_OFFICE and its price is the sum of the prices of the
                            // offices set on that chip.
                            int[] info = new int[TOUR_INFO_ALL_NUM];
                            info[TOUR_INFO_ID] = AppData.ERR_NUM;
                            info[TOUR_INFO_POS_X] = j;
                            info[TOUR_INFO_POS_Y] = i;
                            info[TOUR_INFO_PRICE] = price;
                            info[TOUR_PANEL_ID] = MapChip2.DEF_TYPE_INFO_OFFICE;
                            info[TOUR_OPEN_TIME] = AppData.ERR_NUM;
                            info[TOUR_INFO_GUEST] = 0;
                            tmpList.Add(info);
                        }
                    }
                }
                if (0 < tmpList.Count)
                {
                    overallPopular = 0;
                    // Adds defPramaPopular + 1 for each destination that has a real tour id or is
                    // an office. The + 1 keeps a destination with zero popularity in the total.
                    for (int i = 0; i < tmpList.Count; i++)
                    {
                        int[] info = (int[])tmpList[i];
                        if (info[TOUR_INFO_ID] != AppData.ERR_NUM || info[TOUR_PANEL_ID] == MapChip2.DEF_TYPE_INFO_OFFICE)
                        {
                            MapChip2 chipData = getMapChip(info[TOUR_INFO_POS_X], info[TOUR_INFO_POS_Y]);
                            overallPopular += chipData.defPramaPopular + 1;
                        }
                    }
                    // Draws random indexes until it hits an eligible slot. This ends because at
                    // least one slot was found eligible above.
                    while (true)
                    {
                        carID = gc_.getRandInt(list.Length);
                        if (list[carID] != -1)
                        {
                            // gotHumanID is an index into the model's useHuman array. It also
                            // selects the funList_ row and is matched against cameGuest entries.
                            gotHumanID = gc_.getRandInt(ap_.carList[list[carID]].useHuman.Length);
                            int humanAppeal2 = 0;
                            int guestAppeal = 0;
                            for (int l = 0; l < tmpList.Count; l++)
                            {
                                int[] tour = (int[])tmpList[l];
                                if (tour[TOUR_INFO_ID] != AppData.ERR_NUM)
                                {
                                    // Each cameGuest row holds an id, a kind (0 adds to the human
                                    // appeal, 1 adds to the guest appeal) and an amount.
                                    for (int n = 0; n < ap_.tourList[tour[TOUR_INFO_ID]].cameGuest.Length; n++)
                                    {
                                        if (ap_.tourList[tour[TOUR_INFO_ID]].cameGuest[n][0] == gotHumanID)
                                        {
                                            if (ap_.tourList[tour[TOUR_INFO_ID]].cameGuest[n][1] == 0)
                                            {
                                                humanAppeal2 += ap_.tourList[tour[TOUR_INFO_ID]].cameGuest[n][2];
                                            }
                                            if (ap_.tourList[tour[TOUR_INFO_ID]].cameGuest[n][1] == 1)
                                            {
                                                guestAppeal += ap_.tourList[tour[TOUR_INFO_ID]].cameGuest[n][2];
                                            }
                                        }
                                    }
                                }
                            }
                            // Office appeal is summed from every unlocked info office on the map,
                            // read directly from the chips rather than from tmpList.
                            for (int l = 0; l < mapData.Length; l++)
                            {
                                for (int k = 0; k < mapData[l].Length; k++)
                                {
                                    if (mapData[l][k].unLockState == MapChip2.UNLOCK_STATE_OFF && mapData[l][k].defType == MapChip2.DEF_TYPE_INFO_OFFICE)
                                    {
                                        MapChip2 infoOffice = mapData[l][k];
                                        if (0 < infoOffice.setInfoOffice.Count)
                                        {
                                            for (int m = 0; m < infoOffice.setInfoOffice.Count; m++)
                                            {
                                                int[] office = (int[])infoOffice.setInfoOffice[m];
                                                for (int n = 0; n < ap_.officeList[office[0]].cameGuest.Length; n++)
                                                {
                                                    if (ap_.officeList[office[0]].cameGuest[n][0] == gotHumanID)
                                                    {
                                                        if (ap_.officeList[office[0]].cameGuest[n][1] == 0)
                                                        {
                                                            humanAppeal2 += ap_.officeList[office[0]].cameGuest[n][2];
                                                        }
                                                        if (ap_.officeList[office[0]].cameGuest[n][1] == 1)
                                                        {
                                                            guestAppeal += ap_.officeList[office[0]].cameGuest[n][2];
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The two base values from funList_ and both appeal sums are added
                            // together and halved.
                            int conventionUpper = (funList_[gotHumanID][0] + humanAppeal2 + (funList_[gotHumanID][1] + guestAppeal)) / 2;
                            guestNum = 0;
                            // One extra passenger per threshold reached. For example, 250 reaches
                            // all five thresholds for 5, and the excess of 50 adds 50/200 = 0. A
                            // value of 650 gives 5 + 450/200 = 7.
                            int[] popularThList = new int[]{30, 80, 120, 160, 200};
                            for (int l = 0; l < popularThList.Length; l++)
                            {
                                if (popularThList[l] <= conventionUpper)
                                {
                                    guestNum++;
                                }
                            }
                            if (0 < conventionUpper - 200)
                            {
                                conventionUpper -= 200;
                                guestNum += conventionUpper / 200;
                            }
                            // An active parade adds 2 passengers for type 0 and 1 for type 1.
                            if (paradeList != null)
                            {
                                if (paradeList.type == 0)
                                {
                                    guestNum += 2;
                                }
                                if (paradeList.type == 1)
                                {
                                    guestNum++;
                                }
                            }
                            // One row per seat: the model's humanMaxNum plus the extra passengers.
                            // Each row has five ints, filled in below.
                            gotList = new int[ap_.carList[list[carID]].humanMaxNum + guestNum][];
                            for (int l = 0; l < gotList.Length; l++)
                            {
                                gotList[l] = new int[5];
                            }
                            gotNum = 0;
                            // Rejection sampling: a random destination is kept when the roll is at
                            // or below its popularity share. With popularity 4 out of a total of
                            // 20, the share is 20, so a roll of 0 to 20 fills the seat.
                            while (gotNum < ap_.carList[list[carID]].humanMaxNum + guestNum)
                            {
                                int[] tour = (int[])tmpList[gc_.getRandInt(tmpList.Count)];
                                MapChip2 chipData = getMapChip(tour[TOUR_INFO_POS_X], tour[TOUR_INFO_POS_Y]);
                                conventionUpper = chipData.defPramaPopular * 100 / overallPopular;
                                if (gc_.getRandInt(100) <= conventionUpper)
                                {
                                    // Each row holds the human from useHuman, a constant 2, the
                                    // destination cell x and y, and the destination price.
                                    gotList[gotNum][0] = ap_.carList[list[carID]].useHuman[gotHumanID];
                                    gotList[gotNum][1] = 2;
                                    gotList[gotNum][2] = tour[TOUR_INFO_POS_X];
                                    gotList[gotNum][3] = tour[TOUR_INFO_POS_Y];
                                    gotList[gotNum][4] = tour[TOUR_INFO_PRICE];
                                    gotNum++;
                                }
                            }
                            Vector2D ppos = vehicleCreatePos(type, AppData.ANGLE_TOP);
                            // The new vehicle always starts facing ANGLE_TOP at the spawn point
                            // chosen for its type. The break then leaves the selection loop.
                            trains_.Add(new Vehicle(type, list[carID], gotList, AppData.ANGLE_TOP, ppos.x, ppos.y));
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the map, the people, the camera state and the counters as a flat sequence of
        /// values. load reads them back in exactly this order, so any field added, removed or
        /// reordered must be changed in both methods.
        /// </summary>
        public void save(DataOutputStream output)
        {
            // The outer length comes first and the first row's length second. load uses them in
            // that order to rebuild the array of arrays.
            MyConnection.writeIntToSp(output, ap_.fieldMapMana.mapData.Length);
            MyConnection.writeIntToSp(output, ap_.fieldMapMana.mapData[0].Length);
            for (int i = 0; i < ap_.fieldMapMana.mapData.Length; i++)
            {
                for (int j = 0; j < ap_.fieldMapMana.mapData[i].Length; j++)
                {
                    ap_.fieldMapMana.mapData[i][j].save(output);
                }
            }
            MyConnection.writeIntToSp(output, ap_.fieldMapMana.humans_.Count);
            for (int i = 0; i < ap_.fieldMapMana.humans_.Count; i++)
            {
                Human human = (Human)ap_.fieldMapMana.humans_[i];
                human.save(output);
            }
            MyConnection.writeIntToSp(output, ap_.fieldMapMana.trains_.Count);
            for (int i = 0; i < ap_.fieldMapMana.trains_.Count; i++)
            {
                Vehicle vehicle = (Vehicle)ap_.fieldMapMana.trains_[i];
                vehicle.save(output);
            }
            // Each camera and cursor vector is written as x followed by y, in the same order load
            // restores them.
            MyConnection.writeIntToSp(output, arrayPos_.x);
            MyConnection.writeIntToSp(output, arrayPos_.y);
            MyConnection.writeIntToSp(output, panleCamera_.x);
            MyConnection.writeIntToSp(output, panleCamera_.y);
            MyConnection.writeIntToSp(output, panelCameraPos_.x);
            MyConnection.writeIntToSp(output, panelCameraPos_.y);
            MyConnection.writeIntToSp(output, curCamera_.x);
            MyConnection.writeIntToSp(output, curCamera_.y);
            MyConnection.writeIntToSp(output, curCameraPos_.x);
            MyConnection.writeIntToSp(output, curCameraPos_.y);
            MyConnection.writeIntToSp(output, curDrawPos_.x);
            MyConnection.writeIntToSp(output, curDrawPos_.y);
            MyConnection.writeIntToSp(output, funList_.Length);
            for (int i = 0; i < funList_.Length; i++)
            {
                MyConnection.writeIntArrayToSp(output, funList_[i]);
            }
            MyConnection.writeIntToSp(output, funExpList.Length);
            for (int i = 0; i < funExpList.Length; i++)
            {
                MyConnection.writeIntArrayToSp(output, funExpList[i]);
            }
            MyConnection.writeIntArrayToSp(output, mapNowParam_);
            MyConnection.writeIntArrayToSp(output, mapMaxParam_);
            MyConnection.writeIntToSp(output, carNowCount_);
            MyConnection.writeIntToSp(output, carNextCount_);
            MyConnection.writeIntToSp(output, trainNowCount_);
            MyConnection.writeIntToSp(output, trainNextCount_);
            MyConnection.writeIntArrayToSp(output, vehicleMana_);
            MyConnection.writeIntToSp(output, tourList.Count);
            for (int i = 0; i < tourList.Count; i++)
            {
                int[] tour = (int[])tourList[i];
                MyConnection.writeIntArrayToSp(output, tour);
            }
            // The parade is prefixed with a YES or NO marker, so load knows whether a ParadeList
            // body follows.
            if (paradeList != null)
            {
                MyConnection.writeIntToSp(output, AppData.YES);
                paradeList.save(output);
            }
            else
            {
                MyConnection.writeIntToSp(output, AppData.NO);
            }
            MyConnection.writeIntToSp(output, oldYear_);
            MyConnection.writeIntToSp(output, oldMonth_);
            MyConnection.writeIntToSp(output, oldWeek_);
            MyConnection.writeIntArrayToSp(output, eventParadeList);
        }

        /// <summary>
        /// Builds a new manager from the stream written by save. Fields not stored in the stream
        /// keep the values the constructor gives them, including paradeList when the stored marker
        /// is not YES.
        /// </summary>
        public static FieldMapManager load(DataInputStream input)
        {
            FieldMapManager fieldMapMana = new FieldMapManager();
            int w = MyConnection.readIntFromSp(input);
            int h = MyConnection.readIntFromSp(input);
            fieldMapMana.mapData = new MapChip2[w][];
            for (int i = 0; i < fieldMapMana.mapData.Length; i++)
            {
                fieldMapMana.mapData[i] = new MapChip2[h];
            }
            for (int i = 0; i < fieldMapMana.mapData.Length; i++)
            {
                for (int j = 0; j < fieldMapMana.mapData[i].Length; j++)
                {
                    // MapChip2.load receives the column as its second argument and the row as its
                    // third.
                    fieldMapMana.mapData[i][j] = MapChip2.load(input, j, i);
                }
            }
            int humansSize = MyConnection.readIntFromSp(input);
            fieldMapMana.humans_ = new List<object>();
            for (int i = 0; i < humansSize; i++)
            {
                fieldMapMana.humans_.Add(Human.load(input));
            }
            int trainSize = MyConnection.readIntFromSp(input);
            fieldMapMana.trains_ = new List<object>();
            for (int i = 0; i < trainSize; i++)
            {
                fieldMapMana.trains_.Add(Vehicle.load(input));
            }
            fieldMapMana.arrayPos_ = new Vector2D();
            fieldMapMana.arrayPos_.x = MyConnection.readIntFromSp(input);
            fieldMapMana.arrayPos_.y = MyConnection.readIntFromSp(input);
            fieldMapMana.panleCamera_ = new Vector2D();
            fieldMapMana.panleCamera_.x = MyConnection.readIntFromSp(input);
            fieldMapMana.panleCamera_.y = MyConnection.readIntFromSp(input);
            fieldMapMana.panelCameraPos_ = new Vector2D();
            fieldMapMana.panelCameraPos_.x = MyConnection.readIntFromSp(input);
            fieldMapMana.panelCameraPos_.y = MyConnection.readIntFromSp(input);
            fieldMapMana.curCamera_ = new Vector2D();
            fieldMapMana.curCamera_.x = MyConnection.readIntFromSp(input);
            fieldMapMana.curCamera_.y = MyConnection.readIntFromSp(input);
            fieldMapMana.curCameraPos_ = new Vector2D();
            fieldMapMana.curCameraPos_.x = MyConnection.readIntFromSp(input);
            fieldMapMana.curCameraPos_.y = MyConnection.readIntFromSp(input);
            fieldMapMana.curDrawPos_ = new Vector2D();
            fieldMapMana.curDrawPos_.x = MyConnection.readIntFromSp(input);
            fieldMapMana.curDrawPos_.y = MyConnection.readIntFromSp(input);
            int funListLn = MyConnection.readIntFromSp(input);
            fieldMapMana.funList_ = new int[funListLn][];
            for (int i = 0; i < fieldMapMana.funList_.Length; i++)
            {
                fieldMapMana.funList_[i] = MyConnection.readIntArrayFromSp(input);
            }
            int listLn = MyConnection.readIntFromSp(input);
            fieldMapMana.funExpList = new int[listLn][];
            for (int i = 0; i < fieldMapMana.funExpList.Length; i++)
            {
                fieldMapMana.funExpList[i] = MyConnection.readIntArrayFromSp(input);
            }
            fieldMapMana.mapNowParam_ = MyConnection.readIntArrayFromSp(input);
            fieldMapMana.mapMaxParam_ = MyConnection.readIntArrayFromSp(input);
            fieldMapMana.carNowCount_ = MyConnection.readIntFromSp(input);
            fieldMapMana.carNextCount_ = MyConnection.readIntFromSp(input);
            fieldMapMana.trainNowCount_ = MyConnection.readIntFromSp(input);
            fieldMapMana.trainNextCount_ = MyConnection.readIntFromSp(input);
            fieldMapMana.vehicleMana_ = MyConnection.readIntArrayFromSp(input);
            fieldMapMana.tourList = new List<object>();
            int tourListLn = MyConnection.readIntFromSp(input);
            for (int i = 0; i < tourListLn; i++)
            {
                int[] tmpList = MyConnection.readIntArrayFromSp(input);
                fieldMapMana.tourList.Add(tmpList);
            }
            int ynFlag = MyConnection.readIntFromSp(input);
            if (ynFlag == AppData.YES)
            {
                fieldMapMana.paradeList = ParadeList.load(input);
            }
            fieldMapMana.oldYear_ = MyConnection.readIntFromSp(input);
            fieldMapMana.oldMonth_ = MyConnection.readIntFromSp(input);
            fieldMapMana.oldWeek_ = MyConnection.readIntFromSp(input);
            fieldMapMana.eventParadeList = MyConnection.readIntArrayFromSp(input);
            // Starts the loaded manager with an empty depth-sort list.
            fieldMapMana.ZSrotListClear();
            // Workers are not saved either: one goes back on each chip under work.
            fieldMapMana.setWorkers();
            return fieldMapMana;
        }

        /// <summary>
        /// Refreshes the map layer first, then the top bar, the bottom bar and the fun list bar.
        /// Each updater decides from flash and its own cached values whether to repaint.
        /// </summary>
        private void updataOffScreen(Graphics g, bool flash)
        {
            updateOffscreenMap(g, flash);
            updateOffscreenTopBar(g, flash);
            updateOffscreenBottomBar(g, flash);
            updateOffscreenFunListBar(g, flash);
        }
        /// <summary>
        /// Repaints the background and every chip's ANGLE_DOWN layer, and registers the map touch
        /// areas, only when something changed. Otherwise it only sets the clip on the front
        /// graphics.
        /// </summary>
        private void updateOffscreenMap(Graphics front, bool flash)
        {
            // Camera movement is measured in whole pixels, camera fixed point divided by 4096, so
            // moves of less than one pixel do not trigger a repaint.
            int moveX = oldCameraPos_.x - panleCamera_.x / 4096;
            int moveY = oldCameraPos_.y - panleCamera_.y / 4096;
            if (moveX != 0 || moveY != 0 || flash || updateOffscreenMapFlag)
            {
                oldCameraPos_.x = panleCamera_.x / 4096;
                oldCameraPos_.y = panleCamera_.y / 4096;
                // Clearing the request flag here means one request causes exactly one repaint.
                updateOffscreenMapFlag = false;
                Graphics g = AppData.offScreenGra;
                g = gc_.getGraphics();
                if (proExeNum_ == PRO_MAP_SELECT || proExeNum_ == PRO_USE_CARD_MODE)
                {
                    if (ap_.subEvent.Count == 0)
                    {
                        // While touch 17 is in its first touch, the drag area is widened far
                        // beyond the screen and given top priority, so a drag that leaves the map
                        // keeps panning. Otherwise the area is just the map view.
                        if (view_.checkFirstTouch(17))
                        {
                            GameView.addTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.drag(1, 1).flag(TouchOption.FLAG_CANCEL_SCREEN_LIMIT | TouchOption.FLAG_TOP_PRIORITY));
                        }
                        else
                        {
                            GameView.addTouch(g, 17, VIEW_X, VIEW_Y, VIEW_W, MAP_VIEW_AREA_H, 0, TouchOption.drag(1, 1));
                        }
                    }
                }
                if (proExeNum_ == PRO_MAP_SELECT && ap_.subEvent.Count == 0)
                {
                    // Only in map-select mode with no sub-event pending, a strip above the map
                    // acts as the second soft key.
                    GameView.addTouch(g, 4, VIEW_X, -200, VIEW_W, 200 + VIEW_Y + 10, GameView.KEYID_SOFT2, TouchOption.create(TouchOption.FLAG_CANCEL_SCREEN_LIMIT));
                }
                gc_.setClip(g, MAP_VIEW_AREA_X, MAP_VIEW_AREA_Y, MAP_VIEW_AREA_W, MAP_VIEW_AREA_H);
                MyCanvas.unuseCamera();
                // The background image is drawn without the camera, so it stays fixed while the
                // chips drawn next scroll with panleCamera_.
                gc_.drawImage(g, ap_.getMapImg(50), 0, 0);
                MyCanvas.setCamera(panleCamera_);
                MyCanvas.useCamera();
                int scaleSet = g.getScale();
                g.scale(scale_ * view_.getScaleRatio() / 100, false);
                for (int i = 0; i < mapData.Length; i++)
                {
                    for (int j = 0; j < mapData[i].Length; j++)
                    {
                        // Only the lower layer of each chip is drawn here. drawPanelMap adds the
                        // flat chips and the tall chips' top parts on top of it.
                        mapData[i][j].draw(g, AppData.ANGLE_DOWN);
                    }
                }
                g.scale(scaleSet);
                MyCanvas.unuseCamera();
                MyCanvas.setDefDrawArea(g);
                MyCanvas.setDefDrawArea(front);
            }
            else
            {
                gc_.setClip(front, MAP_VIEW_AREA_X, MAP_VIEW_AREA_Y, MAP_VIEW_AREA_W, MAP_VIEW_AREA_H);
                MyCanvas.setDefDrawArea(front);
            }
        }
        /// <summary>
        /// Redraws the date and money sections when their values change or flash is set. It returns
        /// true if either was redrawn.
        /// </summary>
        private bool updateOffscreenTopBar(Graphics front, bool flash)
        {
            bool updated = false;
            Graphics g = AppData.offScreenGra;
            g = gc_.getGraphics();
            // oldTime_ caches the last day drawn, so the date is redrawn only when the day
            // advances.
            if (ap_.player.stateList[Player.STATE_DAY] != oldTime_ || flash)
            {
                oldTime_ = ap_.player.stateList[Player.STATE_DAY];
                updated = true;
                MyCanvas.unuseCamera();
                gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_MENU_LIST), 0, 0, 0, 0, 110, 21);
                int day = ap_.player.stateList[Player.STATE_DAY];
                // A year is 48 days and a month is 4. Day 53 gives year 53/48 + 1 = 2, month 13 -
                // 12 + 1 = 2 and week 53 % 4 + 1 = 2.
                int year = day / 48 + 1;
                int month = day / 4 - day / 48 * 12 + 1;
                int week = day % 4 + 1;
                gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_MENU_LIST), 34, 5, 0, 59, 13, 13);
                int[] parts = AppData.colScore_4(year);
                bool flag = true;
                // Draws year digits 1 to 3 from the parts array, skipping index 0. Leading zeros
                // are left out at positions 1 and 2, and position 3 is always drawn, so year 5
                // shows a single digit.
                for (int j = 1; j < parts.Length; j++)
                {
                    flag = true;
                    if (j == 1 && parts[1] == 0)
                    {
                        flag = false;
                    }
                    if (j == 2 && parts[1] == 0 && parts[2] == 0)
                    {
                        flag = false;
                    }
                    if (j == 3 && parts[1] == 0 && parts[2] == 0 && parts[3] == 0)
                    {
                        flag = true;
                    }
                    if (flag)
                    {
                        // Digit glyphs are 10 pixels wide, starting at source x 40. The digit d is
                        // read from 40 + d*10.
                        gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_MENU_LIST), 4 + (j - 1) * 10, 4, 40 + parts[j] * 10, 59, 10, 12);
                    }
                }
                gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_MENU_LIST), 68, 6, 13, 60, 13, 12);
                // The tens digit of the month is drawn only for months 10 to 12.
                if (month / 10 != 0)
                {
                    gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_MENU_LIST), 47, 4, 40 + month / 10 * 10, 59, 10, 12);
                }
                gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_MENU_LIST), 57, 4, 40 + month % 10 * 10, 59, 10, 12);
                gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_MENU_LIST), 94, 6, 26, 60, 14, 12);
                gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_MENU_LIST), 83, 4, 40 + week * 10, 59, 10, 12);
                gc_.setClip(front, 0, 0, 240, 21);
                MyCanvas.setDefDrawArea(front);
            }
            if (ap_.player.haveMoney != oldMoney_ || flash)
            {
                oldMoney_ = ap_.player.haveMoney;
                updated = true;
                MyCanvas.unuseCamera();
                // A flash repaints the whole right section's background. A money change only
                // clears the 110 by 13 number box before the new amount is drawn.
                if (flash)
                {
                    gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_MENU_LIST), 110, 0, 110, 0, 130, 21);
                }
                else
                {
                    gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_MENU_LIST), 120, 4, 120, 4, 110, 13);
                }
                gc_.setColor(g, 220, 238, 255);
                // The amount, with thousands separators and the currency string, is right-anchored
                // within a 104-pixel field starting at x 120, so its right edge stays fixed as the
                // number of digits changes.
                gc_.drawAnchorString(g, MyCanvas.commaSeparate(ap_.player.haveMoney) + AppData.STRTBL[AppData.STR_YEN], 120, 15, 104, 0, MyCanvas.ANCHOR_RIGHT);
                gc_.setClip(front, 0, 0, 240, 21);
                MyCanvas.setDefDrawArea(front);
            }
            return updated;
        }
    }
}
