/*
 * Checks on the field map for newly unlockable content and runs guest and title event scripts.
 * Most checks scan the two-dimensional mapData grid of MapChip2 and compare scripted conditions
 * with player state: fish-book counts, harvest counts, and each chip's event type and level. They
 * return the index of the first content entry that qualifies, or -1. Guest events are chosen by
 * fan-layer conditions and run by exeScript, which changes player state and queues windows on
 * ap_.subEvent. Each chip-group search is followed by initSearchFlag, which clears searchFindFlag
 * on every chip before the next search.
 */
namespace appli.resource
{
    //フィールド用マップ検索ツール
    using System;
    using System.Collections.Generic;
    using mySystem.ui;
    using appli.script;
    using appli.obj;

    public partial class FieldMapManager
    {
        /// <summary>
        /// Finds the parent chip of the fishing area that holds the chip at (ax, ay). It gathers
        /// the fishing-area chips that share that chip's connectID and returns the one with
        /// fishingAreaParent set to YES. If several are flagged, the last one in the list wins.
        /// Returns null if the address is out of range, if the search finds one chip or none, or if
        /// no chip is flagged.
        /// </summary>
        private MapChip2 getParentPanel(int ax, int ay)
        {
            MapChip2 mapChip = getMapChip(ax, ay);
            //アドレスが範囲外
            if (mapChip == null)
            {
                return null;
            }

            List<object> list = new List<object>();
            MapChip2 parent = null;

            // The search marks the chips it visits, so the flags are cleared right after it,
            // before any other search runs.
            searchEqualDefTypeChip(list, MapChip2.DEF_TYPE_FISHING_AREA, mapChip.connectID, ax, ay);
            initSearchFlag();

            // An area with just one chip yields null, even when that chip is flagged as parent.
            if (1 < list.Count)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    MapChip2 candidate = (MapChip2)list[i];
                    if (candidate.fishingAreaParent == AppData.YES)
                    {
                        parent = candidate;
                    }
                }
            }
            else
            {
                parent = null;
            }

            return parent;
        }

        /// <summary>
        /// Resets searchFindFlag on every chip. Every entry of mapData must be non-null, or this
        /// throws. Callers run it after each search, and exeGuestEvent runs it only after all of
        /// its group searches, so that chips already grouped are skipped.
        /// </summary>
        public void initSearchFlag()
        {
            for (int i = 0; i < mapData.Length; i++)
            {
                for (int j = 0; j < mapData[i].Length; j++)
                {
                    mapData[i][j].searchFindFlag = false;
                }
            }
        }

        /// <summary>
        /// Sums the running cost of every office and hotel set on the map's office and hotel chips.
        /// Each call also adds each cost into the money-out columns of moneyTableAdd, so a second
        /// call adds the same amounts again.
        /// </summary>
        private int colAllCost()
        {
            int officeCost = 0;
            int hotelCost = 0;
            for (int i = 0; i < mapData.Length; i++)
            {
                for (int j = 0; j < mapData[i].Length; j++)
                {
                    if (mapData[i][j].defType == MapChip2.DEF_TYPE_INFO_OFFICE)
                    {
                        for (int k = 0; k < mapData[i][j].setInfoOffice.Count; k++)
                        {
                            int[] officeInfo = (int[])mapData[i][j].setInfoOffice[k];
                            // Office cost rate by custom level: levels up to 2 keep 100, 3 gives
                            // 105, 4 gives 120, 5 gives 150, 6 gives 200, and any level above 6
                            // keeps 100.
                            int rate = 100;
                            int customLv = ap_.player.stateList[Player.STATE_CUSTOM_OFFICE];
                            if (2 < customLv)
                            {
                                if (customLv == 3)
                                {
                                    rate = 105;
                                }
                                if (customLv == 4)
                                {
                                    rate = 120;
                                }
                                if (customLv == 5)
                                {
                                    rate = 150;
                                }
                                if (customLv == 6)
                                {
                                    rate = 200;
                                }
                            }
                            int cost = ap_.officeList[officeInfo[0]].cost * rate / 100;
                            // Truncates to a multiple of 100. For example, a base cost of 1234 at
                            // level 4 gives 1234*120/100 = 1480, which becomes 1400. Hotel costs
                            // are added as they are, with no rate and no rounding.
                            cost /= 100;
                            cost *= 100;
                            officeCost += cost;
                            ap_.player.moneyTableAdd[Player.TABLE_INFO_OFFICE][Player.TABLE_MONEY_OUT] += cost;
                        }
                    }
                    if (mapData[i][j].defType == MapChip2.DEF_TYPE_HOTEL)
                    {
                        for (int l = 0; l < mapData[i][j].setHotelInfo.Count; l++)
                        {
                            int[] hotelInfo = (int[])mapData[i][j].setHotelInfo[l];
                            hotelCost += ap_.hotelList[hotelInfo[0]].cost;
                            ap_.player.moneyTableAdd[Player.TABLE_HOTEL][Player.TABLE_MONEY_OUT] += ap_.hotelList[hotelInfo[0]].cost;
                        }
                    }
                }
            }
            return officeCost + hotelCost;
        }

        /// <summary>
        /// Returns the index of the first tour whose find conditions all hold and that is not yet
        /// open, and marks it open. At most one tour opens per call. Returns -1 when the tour-open
        /// state is NO or nothing qualifies. The loop runs over openTourList, so tourList must be
        /// at least as long. A tour with an empty findScript opens as soon as it is reached.
        /// </summary>
        public int checkOpenTour(int harvestIndex)
        {
            if (ap_.player.stateList[Player.STATE_TOUR_OPEN] == AppData.NO)
            {
                //ツアー解放ができるフラグがたってない
                return -1;
            }
            //--------------------------------
            // 各ツアー毎に開放されているか
            //--------------------------------
            for (int i = 0; i < ap_.player.openTourList.Length; i++)
            {
                // One flag per condition. A condition of a command the current mode does not check
                // stays false and keeps the tour closed.
                bool[] found = new bool[ap_.tourList[i].findScript.Length];
                //--------------------------------
                // ツアー毎に開放されているか
                //--------------------------------
                for (int j = 0; j < ap_.tourList[i].findScript.Length; j++)
                {
                    // With a harvest index, only command 1 entries naming that same harvest are
                    // checked. So a tour that opens on a harvest call must have every condition be
                    // that harvest. Map and fish conditions are checked only when no harvest index
                    // is given.
                    if (harvestIndex != AppData.ERR_NUM)
                    {
                        //--------------------------------
                        // 収穫をしたかどうか
                        //--------------------------------
                        if (ap_.tourList[i].findScript[j][TourList.FIND_SCRIPT_COMMAND] == 1 && ap_.tourList[i].findScript[j][TourList.FIND_SCRIPT_NAME] == harvestIndex && ap_.tourList[i].findScript[j][TourList.FIND_SCRIPT_PARAM] <= ap_.player.harvestList[harvestIndex][2])
                        {
                            //この収穫で開放されるツアー
                            found[j] = true;
                        }
                    }
                    else
                    {
                        // Command 0 holds when any chip has the named event type and a level of at
                        // least PARAM-1. For example, PARAM 3 matches getLv values of 2 or more.
                        if (ap_.tourList[i].findScript[j][TourList.FIND_SCRIPT_COMMAND] == 0)
                        {
                            for (int k = 0; k < ap_.fieldMapMana.mapData.Length; k++)
                            {
                                for (int l = 0; l < ap_.fieldMapMana.mapData[k].Length; l++)
                                {
                                    // getMapChip takes the column first and then the row, so l
                                    // (the x) comes before k (the y).
                                    MapChip2 mapChip = ap_.fieldMapMana.getMapChip(l, k);
                                    if (mapChip != null)
                                    {
                                        //--------------------------------
                                        // マップが見つかったかどうか
                                        //--------------------------------
                                        if (mapChip.getEventType() == ap_.tourList[i].findScript[j][TourList.FIND_SCRIPT_NAME] && ap_.tourList[i].findScript[j][TourList.FIND_SCRIPT_PARAM] - 1 <= mapChip.getLv())
                                        {
                                            //この釣りスポットで開放されるツアー
                                            found[j] = true;
                                        }
                                    }
                                }
                            }
                        }
                        if (ap_.tourList[i].findScript[j][TourList.FIND_SCRIPT_COMMAND] == 2)
                        {
                            //--------------------------------
                            // お魚を捕まえたかどうか
                            //--------------------------------
                            int[] tmpScr = ap_.tourList[i].findScript[j];
                            // Command 2 holds once the fish-book catch count for the named fish
                            // reaches PARAM.
                            if (tmpScr[TourList.FIND_SCRIPT_PARAM] <= ap_.player.fishPictureBook[tmpScr[TourList.FIND_SCRIPT_NAME]][Player.FISHING_NUM])
                            {
                                //この魚で開放されるツアー
                                found[j] = true;
                            }
                        }
                    }
                }
                //--------------------------------
                // 開放されているかどうか
                //--------------------------------
                int foundCount = 0;
                for (int m = 0; m < found.Length; m++)
                {
                    if (found[m])
                    {
                        foundCount++;
                    }
                }
                // Counting every flag means all conditions are needed. The open-list check keeps
                // an already opened tour from being returned again.
                if (foundCount == found.Length && ap_.player.openTourList[i] == AppData.NO)
                {
                    ap_.player.openTourList[i] = AppData.YES;
                    //デバッグ
                    if (AppData.DEBUG_PRINT) Console.WriteLine(ap_.tourList[i].name);
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the first hotel-list dish that a hotel chip on the map now
        /// qualifies for and that is not yet open, or -1. Unlike checkOpenTour, it does not set
        /// openDish; the caller must do that. Each hotel chip is tried against every hotel-list
        /// entry. An entry needs a matching hotel type, a chip level of at least checkLv-1, and
        /// every script condition cleared.
        /// </summary>
        public int checkOpenDish(int harvestIndex)
        {
            List<object> hotelChips = new List<object>();
            for (int i = 0; i < mapData.Length; i++)
            {
                for (int j = 0; j < mapData[i].Length; j++)
                {
                    if (mapData[i][j].defType == MapChip2.DEF_TYPE_HOTEL)
                    {
                        hotelChips.Add(mapData[i][j]);
                    }
                }
            }
            for (int k = 0; k < hotelChips.Count; k++)
            {
                MapChip2 mapChip = (MapChip2)hotelChips[k];
                for (int l = 0; l < ap_.hotelList.Length; l++)
                {
                    int hotelType = -1;
                    // chipType 18, 19 and 20 map to hotel types 0, 1 and 2. Any other chip type
                    // keeps -1 and matches only entries whose hotelType is -1.
                    if (mapChip.chipType == 18)
                    {
                        hotelType = 0;
                    }
                    if (mapChip.chipType == 19)
                    {
                        hotelType = 1;
                    }
                    if (mapChip.chipType == 20)
                    {
                        hotelType = 2;
                    }
                    if (ap_.hotelList[l].hotelType == hotelType && ap_.hotelList[l].checkLv - 1 <= mapChip.getLv())
                    {
                        int clearCount = 0;
                        for (int m = 0; m < ap_.hotelList[l].script.Length; m++)
                        {
                            int scrType = ap_.hotelList[l].script[m][HotelList.CHECK_SCR_TYPE];
                            // A NONE condition always counts as cleared, in both modes.
                            if (scrType == HotelList.SCR_TYPE_NONE)
                            {
                                clearCount++;
                            }
                            // The else-if below belongs to this test. So FISH and CONNECT
                            // conditions are checked only without a harvest index, and HARVEST
                            // conditions only with one.
                            if (harvestIndex == AppData.ERR_NUM)
                            {
                                if (scrType == HotelList.SCR_TYPE_FISH)
                                {
                                    int fishId = ap_.hotelList[l].script[m][HotelList.CHECK_EFFECT_TYPE];
                                    if (ap_.hotelList[l].script[m][HotelList.CHECK_EFFECT_NUM] <= ap_.player.fishPictureBook[fishId][Player.FISHING_NUM])
                                    {
                                        clearCount++;
                                    }
                                }
                                if (scrType == HotelList.SCR_TYPE_CONNECT)
                                {
                                    List<object> connectList = new List<object>();
                                    // Collects every chip connected to the hotel chip, starting
                                    // from its own grid position. The condition clears when at
                                    // least EFFECT_NUM of those chips have the event type in
                                    // EFFECT_TYPE.
                                    searchConnectChip(connectList, mapChip.connectID, mapChip.Apos.x, mapChip.Apos.y);
                                    initSearchFlag();
                                    int matchCount = 0;
                                    for (int n = 0; n < connectList.Count; n++)
                                    {
                                        MapChip2 connectChip = (MapChip2)connectList[n];
                                        if (connectChip.getEventType() == ap_.hotelList[l].script[m][HotelList.CHECK_EFFECT_TYPE])
                                        {
                                            matchCount++;
                                        }
                                    }
                                    if (ap_.hotelList[l].script[m][HotelList.CHECK_EFFECT_NUM] <= matchCount)
                                    {
                                        clearCount++;
                                    }
                                }
                            }
                            else if (scrType == HotelList.SCR_TYPE_HARVEST)
                            {
                                int harvestId = ap_.hotelList[l].script[m][HotelList.CHECK_EFFECT_TYPE];
                                if (harvestIndex == harvestId && ap_.hotelList[l].script[m][HotelList.CHECK_EFFECT_NUM] <= ap_.player.harvestList[harvestIndex][2])
                                {
                                    clearCount++;
                                }
                            }
                        }
                        // The count must equal the script length exactly. An entry with an empty
                        // script qualifies as soon as its type and level match.
                        if (ap_.hotelList[l].script.Length == clearCount && ap_.player.openDish[l] == AppData.NO)
                        {
                            return l;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Tries to add one newly available fish to a chip, using fish counts raised by addNum.
        /// addNum is read by the index of each fish script entry, so it needs at least as many
        /// entries as the longest fish script. For each fish definition, it checks that the chip
        /// suits it and has a free slot. It then checks that the fish's script thresholds are met,
        /// that the fish is not already in a slot, and that the player has never caught it. The
        /// fish goes into the first free slot of the chip and of its connected fishing-area chips.
        /// Returns true after the first fish is placed, false if none qualifies.
        /// </summary>
        private bool checkNewFish(MapChip2 chip, int[] addNum)
        {
            for (int fishId = 0; fishId < (ap_.defFishData).Length; ++fishId)
            {
                appli.obj.Fish fish = ap_.defFishData[fishId];
                // A chip of type 31 accepts any fish whose panelCheck[0] is 99, and the level
                // check is skipped for it.
                bool anyPanel = (chip.chipType == 31) && fish.panelCheck[0] == 99;
                bool hasSpace = false;
                if ((chip.getEventType() == fish.panelCheck[0]) || anyPanel)
                {
                    // Otherwise the chip's event type must equal panelCheck[0], and its level must
                    // be at least panelCheck[1]-1.
                    if (anyPanel || ((fish.panelCheck[1] - 1) <= chip.getLv()))
                    {
                        int usedCount = 0;
                        for (int s = 0; s < (chip.addNewFishID).Length; ++s)
                        {
                            // ERR_NUM marks a free slot in addNewFishID. The fish is considered
                            // only while at least one slot is free.
                            if (chip.addNewFishID[s] != AppData.ERR_NUM)
                            {
                                ++usedCount;
                            }
                        }
                        if (usedCount < (chip.addNewFishID).Length)
                        {
                            hasSpace = true;
                        }
                    }
                }
                if (hasSpace)
                {
                    int clearCount = 0;
                    for (int sc = 0; sc < (fish.script).Length; ++sc)
                    {
                        for (int info = 0; info < (chip.setFishInfo).Count; ++info)
                        {
                            int[] fishInfo = (int[])chip.setFishInfo[info];
                            if (fishInfo[MapChip2.SET_FISH_INFO_FISH_ID] == fish.script[sc][0])
                            {
                                if (AppData.DEBUG_PRINT)
                                {
                                    Console.WriteLine("" + info + ":org=" + fishInfo[MapChip2.SET_FISH_INFO_FISH_NUM]);
                                    Console.WriteLine("" + info + ":add=" + addNum[sc]);
                                }
                                // A script entry is [fish id, needed count], checked against the
                                // chip's setFishInfo row for that fish plus the added amount. For
                                // example, a stored 7 plus an addNum of 3 meets a need of 10.
                                if (fish.script[sc][1] <= (fishInfo[MapChip2.SET_FISH_INFO_FISH_NUM] + addNum[sc]))
                                {
                                    ++clearCount;
                                }
                            }
                        }
                    }
                    if ((fish.script).Length <= clearCount)
                    {
                        int sameCount = 0;
                        for (int s = 0; s < (chip.addNewFishID).Length; ++s)
                        {
                            if (chip.addNewFishID[s] == fishId)
                            {
                                ++sameCount;
                            }
                        }
                        if (sameCount == 0)
                        {
                            for (int slot = 0; slot < (chip.addNewFishID).Length; ++slot)
                            {
                                // The slot is free and the fish has a catch count of 0 or less in
                                // the fish book. A fish already caught is never announced, and the
                                // search moves on to the next fish definition.
                                if (chip.addNewFishID[slot] == AppData.ERR_NUM && ap_.player.fishPictureBook[fishId][Player.FISHING_NUM] <= 0)
                                {
                                    //デバッグ用
                                    if (AppData.DEBUG_PRINT)
                                    {
                                        Console.WriteLine("pictur num=" + ap_.player.fishPictureBook[fishId][Player.FISHING_NUM]);
                                        Console.WriteLine("new fish id=" + fishId);
                                        Console.WriteLine("new fish name=" + ap_.defFishData[fishId].name);
                                    }

                                    chip.addNewFishID[slot] = fishId;
                                    chip.newFishBalloonCount = MapChip2.BALLOON_COUNT;

                                    List<object> list = new List<object>();
                                    // Every fishing-area chip connected to this one gets the same
                                    // fish id in the same slot index and a restarted balloon
                                    // count. Those chips need at least slot+1 entries in
                                    // addNewFishID.
                                    searchEqualDefTypeChip(list, MapChip2.DEF_TYPE_FISHING_AREA, chip.connectID, chip.Apos.x, chip.Apos.y);
                                    initSearchFlag();

                                    for (int n = 0; n < list.Count; ++n)
                                    {
                                        MapChip2 areaChip = (MapChip2)list[n];
                                        areaChip.newFishBalloonCount = MapChip2.BALLOON_COUNT;
                                        areaChip.addNewFishID[slot] = fishId;
                                    }
                                    return true;
                                }
                            }

                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the first office-list service whose conditions are all cleared and
        /// that is not yet open, or -1. It returns -1 at once when no info-office chip is on the
        /// map. It does not set openService.
        /// </summary>
        public int checkNewService(int harvestIndex)
        {
            bool hasOffice = false;
            for (int i = 0; i < mapData.Length; i++)
            {
                for (int j = 0; j < mapData[i].Length; j++)
                {
                    if (mapData[i][j].defType == MapChip2.DEF_TYPE_INFO_OFFICE)
                    {
                        hasOffice = true;
                    }
                }
            }
            if (!hasOffice)
            {
                return -1;
            }
            for (int k = 0; k < ap_.officeList.Length; k++)
            {
                InfoOffice infoOffice = ap_.officeList[k];
                int clearCount = 0;
                for (int l = 0; l < infoOffice.script.Length; l++)
                {
                    int[] scr = infoOffice.script[l];
                    int scrType = scr[InfoOffice.COMMAND_TYPE];
                    // NONE always counts. FISH conditions are checked only without a harvest
                    // index. HARVEST conditions are checked only with one, and only when they name
                    // that harvest. Because the test is <=, extra counts never hurt.
                    if (scrType == InfoOffice.SCR_TYPE_NONE)
                    {
                        clearCount++;
                    }
                    if (harvestIndex == AppData.ERR_NUM)
                    {
                        if (scrType == InfoOffice.SCR_TYPE_FISH && scr[InfoOffice.COMMAND_NUM] <= ap_.player.fishPictureBook[scr[InfoOffice.COMMAND_NAME]][Player.FISHING_NUM])
                        {
                            clearCount++;
                        }
                    }
                    else if (scrType == InfoOffice.SCR_TYPE_HARVEST && scr[InfoOffice.COMMAND_NAME] == harvestIndex && scr[InfoOffice.COMMAND_NUM] <= ap_.player.harvestList[harvestIndex][2])
                    {
                        clearCount++;
                    }
                }
                if (infoOffice.script.Length <= clearCount && ap_.player.openService[k] == AppData.NO)
                {
                    return k;
                }
            }
            return -1;
        }

        /// <summary>
        /// Picks and runs a guest event for a fan layer (type) and sex. It keeps the events whose
        /// fan conditions and appear conditions all hold. Events with a positive appearNum are
        /// preferred; if none has one, a random event is run from all matching events. Always
        /// returns true, even when nothing runs.
        /// </summary>
        private bool exeGuestEvent(int type, int sex)
        {
            if (AppData.DEBUG_PRINT)
            {
                Console.WriteLine("ファン層" + type);
                Console.WriteLine("性別" + sex);
            }
            List<object> candidates = new List<object>();
            for (int i = 0; i < ap_.guestEvent.Length; i++)
            {
                GuestEvent guestEvent = ap_.guestEvent[i];
                bool funMatch = false;
                // An appearNum of 0 excludes the event. Both completeFun and funParam must name
                // this layer and sex, and the fan count in funList_ must reach funParam[2].
                if (guestEvent.appearNum != 0 && 
                    guestEvent.completeFun[0] == type &&
                    guestEvent.completeFun[1] == sex && 
                    guestEvent.funParam[0] == type && 
                    guestEvent.funParam[1] == sex && 
                    guestEvent.funParam[2] <= funList_[type][sex])
                {
                    funMatch = true;
                }
                if (funMatch)
                {
                    bool[] found = new bool[guestEvent.appearScript.Length];
                    for (int j = 0; j < guestEvent.appearScript.Length; j++)
                    {
                        int[] scr = guestEvent.appearScript[j];
                        if (scr[0] == GuestEvent.APPEAR_SCRIPT_PANEL)
                        {
                            for (int k = 0; k < mapData.Length; k++)
                            {
                                for (int l = 0; l < mapData[k].Length; l++)
                                {
                                    MapChip2 mapChip = mapData[k][l];
                                    // A PANEL condition [type, event, level] holds when any chip
                                    // has that event type and a level of at least level-1.
                                    if (mapChip.getEventType() == scr[1] && scr[2] - 1 <= mapChip.getLv())
                                    {
                                        found[j] = true;
                                    }
                                }
                            }
                        }
                        if (scr[0] == GuestEvent.APPEAR_SCRIPT_FISH && scr[2] <= ap_.player.fishPictureBook[scr[1]][Player.FISHING_NUM])
                        {
                            found[j] = true;
                        }
                        // A CONNECT condition is laid out as [type, event1, level1, event2,
                        // level2, ...]. It holds when some connected group of two or more chips
                        // has at least as many event and level matches as there are pairs.
                        if (scr[0] == GuestEvent.APPEAR_SCRIPT_CONNECT)
                        {
                            List<object> groups = new List<object>();
                            for (int m = 0; m < ap_.fieldMapMana.mapData.Length; m++)
                            {
                                for (int n = 0; n < ap_.fieldMapMana.mapData[m].Length; n++)
                                {
                                    // Chips already gathered into a group keep their flag set, so
                                    // each chip joins at most one group. The flags are cleared
                                    // only after the whole grid has been scanned.
                                    if (!ap_.fieldMapMana.mapData[m][n].searchFindFlag)
                                    {
                                        List<object> group = new List<object>();
                                        // The search is given the column n as x and the row m as
                                        // y.
                                        searchConnectChip(group, ap_.fieldMapMana.mapData[m][n].connectID, n, m);
                                        if (1 < group.Count)
                                        {
                                            groups.Add(group);
                                        }
                                    }
                                }
                            }
                            initSearchFlag();
                            for (int g = 0; g < groups.Count; g++)
                            {
                                List<object> groupChips = (List<object>)groups[g];
                                int matchCount = 0;
                                for (int s = 0; s < groupChips.Count; s++)
                                {
                                    MapChip2 groupChip = (MapChip2)groupChips[s];
                                    // Every match of a chip against a pair is counted, so one pair
                                    // matched by two chips counts twice. For example, {CONNECT, 4,
                                    // 2, 7, 1} has (5-1)/2 = 2 pairs. A group with an event-4 chip
                                    // at level 1 or more and an event-7 chip at level 0 or more
                                    // gives a count of 2 and holds.
                                    for (int p = 1; p < scr.Length; p += 2)
                                    {
                                        if (scr[p] == groupChip.getEventType() && scr[p + 1] - 1 <= groupChip.getLv())
                                        {
                                            matchCount++;
                                        }
                                    }
                                }
                                if ((scr.Length - 1) / 2 <= matchCount)
                                {
                                    found[j] = true;
                                }
                            }
                        }
                    }
                    int foundCount = 0;
                    for (int q = 0; q < found.Length; q++)
                    {
                        if (found[q])
                        {
                            foundCount++;
                        }
                    }
                    if (found.Length <= foundCount)
                    {
                        candidates.Add(guestEvent);
                    }
                }
            }
            if (0 < candidates.Count)
            {
                if (AppData.DEBUG_PRINT)
                {
                    Console.WriteLine("event size=" + candidates.Count);
                }
                List<object> vipList = new List<object>();
                for (int v = 0; v < candidates.Count; v++)
                {
                    GuestEvent evtScr = (GuestEvent)candidates[v];
                    // Events with a positive appearNum go to the preferred list. When that list is
                    // empty, all candidates are used. Those then have a negative appearNum, since
                    // 0 was excluded earlier.
                    if (0 < evtScr.appearNum)
                    {
                        vipList.Add(evtScr);
                    }
                }
                if (0 < vipList.Count)
                {
                    if (AppData.DEBUG_PRINT)
                    {
                        Console.WriteLine("guest vip");
                    }
                    exeGuest(vipList);
                }
                else
                {
                    if (AppData.DEBUG_PRINT)
                    {
                        Console.WriteLine("guest normal");
                    }
                    exeGuest(candidates);
                }
            }
            return true;
        }

        /// <summary>
        /// Runs one randomly chosen event from the list, which must not be empty. With a positive
        /// appearNum, the good script always runs, with a long parade. Otherwise the good or bad
        /// script runs, or neither, depending on random draws. appearNum drops by one only when a
        /// script actually ran. A negative count moves further from 0, so such events stay
        /// available.
        /// </summary>
        private void exeGuest(List<object> events)
        {
            GuestEvent tmpScr = (GuestEvent)events[this.gc_.getRandInt(events.Count)];
            bool executed = false;
            if (0 < tmpScr.appearNum)
            {
                executed = true;
                exeScript(tmpScr.goodEventScript, tmpScr.charID, tmpScr.charName, tmpScr.goodRepParam);
                // The good script with a positive appearNum fills the first paradeNum parade slots
                // with the guest's character and clears the rest to ERR_NUM. The count comes from
                // getRand(6, the slot count).
                int paradeNum = this.gc_.getRand(6, this.eventParadeList.Length);
                for (int i = 0; i < this.eventParadeList.Length; i++)
                {
                    if (i < paradeNum)
                    {
                        this.eventParadeList[i] = tmpScr.charID;
                    }
                    else
                    {
                        this.eventParadeList[i] = AppData.ERR_NUM;
                    }
                }
            }
            else if (tmpScr.badEventScript[0][0] >= 0)
            {
                int rand = this.gc_.getRandInt(101);
                // On a draw up to 95, a second draw decides whether the good script runs with a
                // short parade of getRand(2, 4) slots, or nothing runs. Any higher draw runs the
                // bad script, with no parade change.
                if (rand <= 95)
                {
                    if (this.gc_.getRandInt(100) <= 50)
                    {
                        executed = true;
                        exeScript(tmpScr.goodEventScript, tmpScr.charID, tmpScr.charName, tmpScr.goodRepParam);
                        int paradeNum = this.gc_.getRand(2, 4);
                        for (int j = 0; j < this.eventParadeList.Length; j++)
                        {
                            if (j < paradeNum)
                            {
                                this.eventParadeList[j] = tmpScr.charID;
                            }
                            else
                            {
                                this.eventParadeList[j] = AppData.ERR_NUM;
                            }
                        }
                    }
                }
                else
                {
                    executed = true;
                    exeScript(tmpScr.badEventScript, tmpScr.charID, tmpScr.charName, tmpScr.badRepParam);
                }
            }
            else
            {
                int rand = this.gc_.getRandInt(100);
                if (rand <= 50)
                {
                    executed = true;
                    exeScript(tmpScr.goodEventScript, tmpScr.charID, tmpScr.charName, tmpScr.goodRepParam);
                    int paradeNum = this.gc_.getRand(2, 4);
                    for (int k = 0; k < this.eventParadeList.Length; k++)
                    {
                        if (k < paradeNum)
                        {
                            this.eventParadeList[k] = tmpScr.charID;
                        }
                        else
                        {
                            this.eventParadeList[k] = AppData.ERR_NUM;
                        }
                    }
                }
            }
            if (executed)
            {
                tmpScr.appearNum--;
            }
        }

        /// <summary>
        /// Runs a guest event script. Each entry is [command, arg1, arg2, arg3], with as many
        /// arguments as its command uses. Message text starts as the replacement parameter. The
        /// first pass prepends the player name to it, once for each STR_NAME entry, so every window
        /// built in the second pass gets the same final text, whatever the entry order.
        /// </summary>
        public void exeScript(int[][] exeScr, int charID, string charName, string exeRepParam)
        {
            // Edits to text work on a separate string, so the event's stored parameter is not
            // changed.
            string text = string.Copy(exeRepParam);
            for (int i = 0; i < exeScr.Length; i++)
            {
                int[] tempScr = exeScr[i];
                if (tempScr[0] == GuestEvent.EVENT_SCR_STR_NAME)
                {
                    text = this.ap_.player.playerName + "\t" + text;
                }
            }
            for (int j = 0; j < exeScr.Length; j++)
            {
                int[] tempScr = exeScr[j];
                if (tempScr[0] == GuestEvent.EVENT_SCR_HARVEST)
                {
                    // Adds arg2 to the harvest amount in column 0 for harvest arg1, and sets its
                    // column 1 to YES.
                    this.ap_.player.harvestList[tempScr[1]][0] = this.ap_.player.harvestList[tempScr[1]][0] + tempScr[2];
                    this.ap_.player.harvestList[tempScr[1]][1] = AppData.YES;
                }
                if (tempScr[0] == GuestEvent.EVENT_SCR_TALK)
                {
                    TalkData talkData = this.ap_.talkList[tempScr[1]];
                    List<object> subEvent = this.ap_.subEvent;
                    EventWindow item = EventWindow.createTalkWindow(-1, charID, charName, talkData.talkList, text);
                    subEvent.Add(item);
                }
                if (tempScr[0] == GuestEvent.EVENT_SCR_EV_MSG)
                {
                    this.ap_.subEvent.Add(EventWindow.createEventWindow(-1, tempScr[1], text));
                }
                if (tempScr[0] == GuestEvent.EVENT_SCR_PARADE)
                {
                    // The parade is copied from the parade table, so later changes to
                    // this.paradeList leave the table entry as it was.
                    this.paradeList = this.ap_.paradeList[tempScr[1]].getCopy();
                    if (this.paradeList.type != 5)
                    {
                        this.carNextCount_ = 0;
                        this.trainNextCount_ = 0;
                    }
                    else
                    {
                        this.carNowCount_ = 0;
                        // For a type-5 parade, the car interval is set from the day width, using
                        // integer steps in this order. For example, a width of 700 gives 700/7 =
                        // 100, then 2500, then 833, and the train interval is 833*300/100 = 2499.
                        // Other types zero both next counters.
                        this.carNextCount_ = FieldMapManager.TimeDayWidth / 7 * 25 / 3;
                        this.trainNowCount_ = 0;
                        this.trainNextCount_ = this.carNextCount_ * 300 / 100;
                    }
                }
                if (tempScr[0] == GuestEvent.EVENT_SCR_CARD)
                {
                    this.ap_.player.cardList[tempScr[1]][Player.CARD_STATE_FIND] = AppData.YES;
                    // Marks card arg1 as found and adds arg2 copies, capped at CARD_MAX.
                    this.ap_.player.cardList[tempScr[1]][Player.CARD_STATE_HAVE_NUM] = this.ap_.player.cardList[tempScr[1]][Player.CARD_STATE_HAVE_NUM] + tempScr[2];
                    if (this.ap_.player.cardList[tempScr[1]][Player.CARD_STATE_HAVE_NUM] > Player.CARD_MAX)
                    {
                        this.ap_.player.cardList[tempScr[1]][Player.CARD_STATE_HAVE_NUM] = Player.CARD_MAX;
                    }
                }
                if (tempScr[0] == GuestEvent.EVENT_SCR_ITEM_EXP)
                {
                    // Adds arg3 experience to item arg2 of item group arg1.
                    this.ap_.player.itemList[tempScr[1]][tempScr[2]][Item.EXP] += tempScr[3];
                }
                if (tempScr[0] == GuestEvent.EVENT_SCR_MONEY)
                {
                    this.ap_.player.haveMoney += tempScr[1];
                }
                if (tempScr[0] == GuestEvent.EVENT_SCR_WORK)
                {
                    // Work and food gains also add to the money-in column of their moneyTableAdd
                    // row.
                    this.ap_.player.stateList[Player.STATE_WORK_POINT] += tempScr[1];
                    this.ap_.player.moneyTableAdd[Player.TABLE_WORK_POINT][Player.TABLE_MONEY_IN] += tempScr[1];
                }
                if (tempScr[0] == GuestEvent.EVENT_SCR_FOOD)
                {
                    this.ap_.player.stateList[Player.STATE_FOOD_STOCK] += tempScr[1];
                    this.ap_.player.moneyTableAdd[Player.TABLE_FOOD][Player.TABLE_MONEY_IN] += tempScr[1];
                }
                if (tempScr[0] == GuestEvent.EVENT_SCR_NEWS)
                {
                    List<object> subEvent = this.ap_.subEvent;
                    EventWindow item = EventWindow.createNewsWindow(-1, string.Empty, this.ap_.newsList[tempScr[1]], text);
                    subEvent.Add(item);
                }
                if (tempScr[0] == GuestEvent.EVENT_SCR_DIALOG)
                {
                    List<object> subEvent = this.ap_.subEvent;
                    EventWindow item = EventWindow.createDialogWindow(-1, this.ap_.dialogList[tempScr[1]], text);
                    subEvent.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns the index of the first research not yet open whose find conditions all hold, or
        /// -1. It does not open the research. An unknown condition type stays false and blocks the
        /// research. An empty findScript qualifies at once.
        /// </summary>
        private int researchOpenCheck()
        {
            for (int i = 0; i < this.ap_.researchList.Length; i++)
            {
                if (this.ap_.player.openResearch[i][0] == AppData.NO)
                {
                    Research research = this.ap_.researchList[i];
                    bool[] found = new bool[research.findScript.Length];
                    for (int j = 0; j < research.findScript.Length; j++)
                    {
                        int[] tmpScr = research.findScript[j];
                        if (tmpScr[0] == Research.FIND_SCR_TITLE)
                        {
                            // A TITLE condition holds once the player's title-list entry for arg1
                            // is no longer ERR_NUM.
                            if (this.ap_.player.getTitleList[tmpScr[1]] != AppData.ERR_NUM)
                            {
                                found[j] = true;
                            }
                        }
                        else if (tmpScr[0] == Research.FIND_SCR_PANEL)
                        {
                            for (int k = 0; k < this.mapData.Length; k++)
                            {
                                for (int l = 0; l < this.mapData[k].Length; l++)
                                {
                                    MapChip2 mapChip = getMapChip(l, k);
                                    if (mapChip != null)
                                    {
                                        if (mapChip.getEventType() == tmpScr[1] && tmpScr[2] - 1 <= mapChip.getLv())
                                        {
                                            found[j] = true;
                                        }
                                    }
                                }
                            }
                        }
                        else if (tmpScr[0] == Research.FIND_SCR_FISH)
                        {
                            if (tmpScr[2] <= this.ap_.player.fishPictureBook[tmpScr[1]][Player.FISHING_NUM])
                            {
                                found[j] = true;
                            }
                        }
                        else if (tmpScr[0] == Research.FIND_SCR_HARVEST)
                        {
                            if (tmpScr[2] <= this.ap_.player.harvestList[tmpScr[1]][2])
                            {
                                found[j] = true;
                            }
                        }
                        else if (tmpScr[0] == Research.FIND_SCR_MONEY)
                        {
                            // A MONEY condition uses arg1 as the amount, and holds when the player
                            // has at least that much money.
                            if (tmpScr[1] <= this.ap_.player.haveMoney)
                            {
                                found[j] = true;
                            }
                        }
                        else if (tmpScr[0] == Research.FIND_SCR_RESEARCH && this.ap_.player.openResearch[tmpScr[1]][1] != 0)
                        {
                            found[j] = true;
                        }
                    }
                    int foundCount = 0;
                    for (int m = 0; m < found.Length; m++)
                    {
                        if (found[m])
                        {
                            foundCount++;
                        }
                    }
                    if (found.Length <= foundCount)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Runs the entries of a title script in order. Each entry is [command, arg1]. Talk and
        /// news windows get the player name as their text. Event-message and dialog windows get an
        /// empty string.
        /// </summary>
        private void exeTitleScript(int[][] scr)
        {
            for (int i = 0; i < scr.Length; i++)
            {
                if (scr[i][0] == TitleList.SCR_TYPE_TALK)
                {
                    TalkData talkData = this.ap_.talkList[scr[i][1]];
                    List<object> subEvent = this.ap_.subEvent;
                    EventWindow item = EventWindow.createTalkWindow(-1, talkData.charID, talkData.charName, talkData.talkList, this.ap_.player.playerName);
                    subEvent.Add(item);
                }
                if (scr[i][0] == TitleList.SCR_TYPE_EV_MSG)
                {
                    this.ap_.subEvent.Add(EventWindow.createEventWindow(-1, scr[i][1], string.Empty));
                }
                if (scr[i][0] == TitleList.SCR_TYPE_NEWS)
                {
                    List<object> subEvent = this.ap_.subEvent;
                    EventWindow item = EventWindow.createNewsWindow(-1, string.Empty, this.ap_.newsList[scr[i][1]], this.ap_.player.playerName);
                    subEvent.Add(item);
                }
                if (scr[i][0] == TitleList.SCR_TYPE_PARADE)
                {
                    // The fixed human-parade event is triggered before the parade is copied. Both
                    // next counters are then zeroed, with no type-5 special case as in exeScript.
                    this.ap_.exeFixedEvent(AppData.EVENT_HUMAN_PARADE);
                    this.paradeList = this.ap_.paradeList[scr[i][1]].getCopy();
                    this.carNextCount_ = 0;
                    this.trainNextCount_ = 0;
                }
                if (scr[i][0] == TitleList.SCR_TYPE_DIALOG)
                {
                    List<object> subEvent = this.ap_.subEvent;
                    EventWindow item = EventWindow.createDialogWindow(-1, this.ap_.dialogList[scr[i][1]], string.Empty);
                    subEvent.Add(item);
                }
                if (scr[i][0] == TitleList.SCR_TYPE_ENDING)
                {
                    // The play points are updated before the two highscores are read. If the look
                    // highscore is below the local one, the talk at arg1+1 is used instead of
                    // arg1, so talkList must hold both entries.
                    this.ap_.updatePlayPoint();
                    long lookHighscore = this.ap_.getLookHighscore();
                    long localHighscore = this.ap_.getLocalHighscore();
                    int talkIndex = scr[i][1];
                    TalkData endTalk = this.ap_.talkList[talkIndex];
                    if (lookHighscore < localHighscore)
                    {
                        endTalk = this.ap_.talkList[talkIndex + 1];
                    }
                    List<object> subEvent = this.ap_.subEvent;
                    EventWindow item = EventWindow.createTalkWindow(-1, endTalk.charID, endTalk.charName, endTalk.talkList, string.Empty);
                    subEvent.Add(item);
                }
            }
        }

        /// <summary>
        /// Overload that calls readBonusScript with false as the second argument.
        /// </summary>
        public bool readBonusScript(int num)
        {
            return readBonusScript(num, false);
        }
    }
}
