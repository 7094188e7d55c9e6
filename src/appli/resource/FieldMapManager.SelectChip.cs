/*
 * Runs a step-by-step state machine for one selected map chip, advancing one step per call and
 * returning a code that tells the caller to stay, go back to the map, or open the fishing area.
 * The first step resolves the chip at arrayPos_, using getParentPanel first and the plain chip
 * when that yields null. It then totals the connection bonus of linked chips and builds a command
 * table whose rows depend on the chip's kind. Later calls move a cursor over that table and, once
 * a command is chosen, run one sub-flow: setting office services, setting or removing fish
 * species, setting hotel entries, or throwing food to grow the placed fish. Each sub-flow keeps
 * its own step field, starts at its INIT value, and on reaching its END value resets itself and
 * hands control back to the menu step. The panel, command table, cursors and dialog are fields
 * kept across calls, so a sub-flow must pass through its END branch for the next visit to start
 * clean.
 */
using System;
using System.Collections.Generic;
using mySystem.lib.geom;
using mySystem.ui;
using appli.obj;
using appli.objectBase;
using appli.resource;

namespace appli.resource
{
    public partial class FieldMapManager
    {
        /// <summary>
        /// Advances the selection by exactly one step per call. It returns
        /// SELECT_MAP_CHIP_RETURN_STATE_MAP when the back key is pressed on the command menu and
        /// SELECT_MAP_CHIP_RETURN_STATE_FISH_AREA when the go-to-fishing-area command runs. In
        /// every other case it returns SELECT_MAP_CHIP_RETURN_STATE_THIS, including the early
        /// returns taken after a fixed event is started at the end of the food flow.
        /// </summary>
        private int proSelectMapChip()
        {
            blink_.countType2();
            // Only the back key on the menu and the go-to-fishing-area command overwrite this
            // value, so every other path reports that the selection is still running.
            int newState = SELECT_MAP_CHIP_RETURN_STATE_THIS;

            // The INIT branch runs once per visit, because reaching SELECT_MAP_CHIP_END at the
            // bottom of the method puts the step back to INIT for the next entry. Since the steps
            // are chained with else-if, the menu built here is first read for keys on the
            // following call.
            if (selectMapChipExeNum_ == SELECT_MAP_CHIP_INIT)
            {
                // The position captured here is reused by the fish, hotel and food sub-flows to
                // look the panel up again. Those sub-flows therefore act on the chip chosen at
                // entry, even if arrayPos_ changes later.
                selectPanelPos_ = new Vector2D(arrayPos_);
                // The parent panel is tried first, and the chip at the position is used only when
                // getParentPanel yields null. The fish-change and food sub-flows repeat this same
                // order when they look the panel up again; the hotel sub-flow calls getMapChip
                // alone.
                selectPanel_ = getParentPanel(selectPanelPos_.x, selectPanelPos_.y);
                if (selectPanel_ == null)
                {
                    selectPanel_ = getMapChip(selectPanelPos_.x, selectPanelPos_.y);
                }

                List<object> serchList = new List<object>();
                // searchConnectChip collects the chips linked to the selected one through its
                // connectID. The nested loop after it sets searchFindFlag to false on every chip
                // in mapData, so no chip is left marked for the next search.
                searchConnectChip(serchList, selectPanel_.connectID, selectPanelPos_.x, selectPanelPos_.y);

                for (int i = 0; i < mapData.Length; i++)
                {
                    for (int j = 0; j < mapData[i].Length; j++)
                    {
                        mapData[i][j].searchFindFlag = false;
                    }
                }

                // The bonus ratio sums connectAddParam over the linked chips, taken from
                // panelEventList by each chip's event type. The selected panel itself is skipped.
                // A fishing-area chip counts only when it is a fishing-area parent. Example: the
                // list holds the selected chip, a fishing-area chip whose fishingAreaParent is not
                // YES, and one other chip whose event entry has connectAddParam 5. The first two
                // add nothing, so the ratio is 5.
                int ratio = 0;
                for (int i = 0; i < serchList.Count; i++)
                {
                    MapChip2 elem = (MapChip2)serchList[i];
                    // Chips are compared by Apos. This way the selected panel never adds its own
                    // value to its own bonus, even though the search returns it along with its
                    // neighbours.
                    if ((selectPanel_.Apos.x != elem.Apos.x) || (selectPanel_.Apos.y != elem.Apos.y))
                    {
                        // Non-fishing chips always count. Fishing-area chips count only when
                        // fishingAreaParent is YES, so a fishing area spread over several chips is
                        // counted through its parent chips alone.
                        if(((elem.defType == MapChip2.DEF_TYPE_FISHING_AREA && elem.fishingAreaParent == AppData.YES) || 
                            (elem.defType != MapChip2.DEF_TYPE_FISHING_AREA)))
                        {
                            ratio += ap_.panelEventList[elem.getEventType()].connectAddParam;
                        }
                        

                    }
                    // Every chip in the list has both balloon counters cleared, the selected panel
                    // included, whether or not it added to the ratio.
                    elem.newFishBalloonCount = 0;
                    elem.cardBalloonCount = 0;
                }
                selectPanelConnectAddRatio_ = ratio;

                // Each command row is a pair: the command id and an enabled flag. The menu step
                // accepts a row only when its flag is AppData.YES. Chip type 31 gets the same
                // three rows as a fishing area, but without the lake event check.
                if (selectPanel_.chipType == 31)
                {
                    deleteStewardWindow(ObjectBase.HITUJI_TALK_TYPE_CARD_BIRTH);
                    selectPanel_.newFishBalloonCount = 0;
                    selectPanel_.cardBalloonCount = 0;

                    // The row order fixes the cursor index: 0 goes to the fishing area, 1 changes
                    // fish and 2 adds food. All three rows start enabled.
                    selectMapCommand_ = new int[3][];
                    for (int cnt = 0; cnt < selectMapCommand_.Length; cnt++)
                    {
                        selectMapCommand_[cnt] = new int[2];
                    }
                    selectMapCommand_[0][0] = COMMAND_GO_FISHING_AREA;
                    selectMapCommand_[0][1] = AppData.YES;
                    selectMapCommand_[1][0] = COMMAND_CHANGE_FISH;
                    selectMapCommand_[1][1] = AppData.YES;
                    selectMapCommand_[2][0] = COMMAND_ADD_FOOD;
                    selectMapCommand_[2][1] = AppData.YES;
                }
                else if (selectPanel_.defType == MapChip2.DEF_TYPE_FISHING_AREA)
                {
                    deleteStewardWindow(ObjectBase.HITUJI_TALK_TYPE_CARD_BIRTH);
                    selectPanel_.newFishBalloonCount = 0;
                    selectPanel_.cardBalloonCount = 0;

                    // The lake event starts only when checkExeEvent allows it. The command table
                    // is built either way.
                    if (ap_.checkExeEvent(AppData.EVENT_SELECT_LAKE))
                    {
                        ap_.exeFixedEvent(AppData.EVENT_SELECT_LAKE);
                    }
                    // The rows match the chip type 31 case, so both kinds of chip give the same
                    // menu and the same cursor indexes.
                    selectMapCommand_ = new int[3][];
                    for (int cnt = 0; cnt < selectMapCommand_.Length; cnt++)
                    {
                        selectMapCommand_[cnt] = new int[2];
                    }
                    selectMapCommand_[0][0] = COMMAND_GO_FISHING_AREA;
                    selectMapCommand_[0][1] = AppData.YES;
                    selectMapCommand_[1][0] = COMMAND_CHANGE_FISH;
                    selectMapCommand_[1][1] = AppData.YES;
                    selectMapCommand_[2][0] = COMMAND_ADD_FOOD;
                    selectMapCommand_[2][1] = AppData.YES;
                }
                else if (selectPanel_.defType == MapChip2.DEF_TYPE_HOTEL)
                {
                    // A hotel chip has a single row that opens the hotel service sub-flow.
                    selectMapCommand_ = new int[1][];
                    for(int cnt=0;cnt<selectMapCommand_.Length;cnt++)
                    {
                        selectMapCommand_[cnt] = new int[2];
                    }
                    selectMapCommand_[0][0] = COMMAND_CHANGE_SERVICE;
                    selectMapCommand_[0][1] = AppData.YES;
                    // When the hotel has no entries yet, a talk window with notDishStr is queued
                    // on ap_.subEvent. The same message is queued again if the hotel sub-flow is
                    // left while the list is still empty.
                    if (selectPanel_.setHotelInfo.Count <= 0)
                    {
                        ap_.subEvent.Add(EventWindow.createTalkWindow(PRO_SELECT_MAP_CHIP, -1, "", notDishStr,""));
                    }
                }
                else if (selectPanel_.defType == MapChip2.DEF_TYPE_GROUND)
                {
                    // A ground chip gets one COMMAND_NONE row. Choosing it sets the step to END,
                    // which the bottom of the method turns back into INIT, so the next call
                    // rebuilds the menu instead of leaving the screen.
                    selectMapCommand_ = new int[1][];
                    for (int cnt = 0; cnt < selectMapCommand_.Length; cnt++)
                    {
                        selectMapCommand_[cnt] = new int[2];
                    }
                    selectMapCommand_[0][0] = COMMAND_NONE;
                    selectMapCommand_[0][1] = AppData.YES;
                }
                else if (selectPanel_.defType == MapChip2.DEF_TYPE_INFO_OFFICE)
                {
                    // The info-office event starts only when checkExeEvent allows it. After that,
                    // the chip gets the single service-change row.
                    if (ap_.checkExeEvent(AppData.EVENT_SELECT_INFO_OFFICE))
                    {
                        ap_.exeFixedEvent(AppData.EVENT_SELECT_INFO_OFFICE);
                    }
                    selectMapCommand_ = new int[1][];
                    for (int cnt = 0; cnt < selectMapCommand_.Length; cnt++)
                    {
                        selectMapCommand_[cnt] = new int[2];
                    }
                    selectMapCommand_[0][0] = COMMAND_INFO_CHANGE_SERVICE;
                    selectMapCommand_[0][1] = AppData.YES;
                    // The message about missing services is shown here when nothing is set yet,
                    // and again when the office sub-flow is left with the list still empty.
                    if (selectPanel_.setInfoOffice.Count <= 0)
                    {
                        ap_.subEvent.Add(EventWindow.createTalkWindow(PRO_SELECT_MAP_CHIP, -1, "", notServiceStr, ""));
                    }
                }

                // The focus values are reset on every entry, so the menu always opens on row 0. If
                // the chip matched none of the kinds above, selectMapCommand_ keeps whatever it
                // held before, which the menu step checks for null.
                flashDrawFlag_ = true;
                fishChangeFocus_ = 0;
                selectMapChipFocus_ = 0;
                selectMapChipExeNum_ = SELECT_MAP_CHIP_SELECT;
            }
            else if (selectMapChipExeNum_ == SELECT_MAP_CHIP_SELECT)
            {
                // The second soft key is labelled from the string table. Pressing it sets END and
                // returns the map code, and END is turned into INIT at the bottom of this same
                // call.
                gc_.setSoftLabel("", AppData.STRTBL[AppData.STR_MODORU]);
                if (gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                {
                    selectMapChipExeNum_ = SELECT_MAP_CHIP_END;
                    newState = SELECT_MAP_CHIP_RETURN_STATE_MAP;
                }
                else
                {
                    // Without a command table the menu ignores the cursor and select keys, and
                    // only the back key can leave.
                    if (selectMapCommand_ != null)
                    {
                        if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
                        {
                            // The cursor wraps in both directions. With three rows, up from 0
                            // gives (0 - 1 + 3) % 3 = 2, and down from 2 gives (2 + 1) % 3 = 0.
                            selectMapChipFocus_ = (selectMapChipFocus_ - 1 + selectMapCommand_.Length) % selectMapCommand_.Length;
                        }

                        if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                        {
                            selectMapChipFocus_ = (selectMapChipFocus_ + 1) % selectMapCommand_.Length;
                        }

                        // A row whose flag is not YES ignores the select key. Because the EXE
                        // block below is a separate if and not part of the else-if chain, the
                        // chosen command starts running in this same call.
                        if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                        {
                            if (selectMapCommand_[selectMapChipFocus_][1] == AppData.YES)
                            {
                                selectMapChipExeNum_ = SELECT_MAP_CHIP_EXE;
                                // The focus used by the command blocks is selectMapChipFocus_, the
                                // row picked here, which stays fixed while its sub-flow runs.
                                selectMapChipExeFocus_ = 0;
                            }
                        }
                    }
                }
            }
            else if (selectMapChipExeNum_ == SELECT_MAP_CHIP_ERR_DIALOG)
            {
                // The dialog is processed on every call in this step. Only a YES result goes back
                // to the menu and drops the dialog; any other result keeps waiting.
                int dialogState = selectMapChipDialog.process();
                if (dialogState == EventWindow.RETURN_STATE_DIALOG_YES)
                {
                    selectMapChipExeNum_ = SELECT_MAP_CHIP_SELECT;
                    selectMapChipDialog = null;
                }
            }


            // Each command block below is a separate if on the id in the focused row. Only one id
            // matches, so exactly one sub-flow advances per call while the step is EXE.
            if (selectMapChipExeNum_ == SELECT_MAP_CHIP_EXE)
            {
                // COMMAND_NONE ends the selection at once, and the bottom of the method sends it
                // back to INIT.
                if (selectMapCommand_[selectMapChipFocus_][0] == COMMAND_NONE)
                {
                    selectMapChipExeNum_ = SELECT_MAP_CHIP_END;
                }

                // Going to the fishing area ends the selection and is the only place that returns
                // the fishing-area code.
                if (selectMapCommand_[selectMapChipFocus_][0] == COMMAND_GO_FISHING_AREA)
                {
                    selectMapChipExeNum_ = SELECT_MAP_CHIP_END;
                    newState = SELECT_MAP_CHIP_RETURN_STATE_FISH_AREA;
                }

                // The office sub-flow moves through OFFICE_INIT, OFFICE_SELECT,
                // OFFICE_LIST_SELECT, OFFICE_DELETE_CHECK and OFFICE_END, kept in officeExeNum_
                // across calls.
                if (selectMapCommand_[selectMapChipFocus_][0] == COMMAND_INFO_CHANGE_SERVICE)
                {
                    // officeList_ holds the choosable services: every index whose openService
                    // entry is YES and that no entry in setInfoOffice already names in element 0.
                    // Example: openService is YES, NO, YES, YES and setInfoOffice holds {2}. Index
                    // 1 is not open and index 2 is in use, so the list becomes {0}, {3}.
                    if (officeExeNum_ == OFFICE_INIT)
                    {
                        officeFocus_ = 0;
                        officeChangeFocus_ = 0;
                        officePageFocus_ = 0;
                        officeList_ = new List<object>();
                        int count = 0;
                        for(int cnt=0;cnt<ap_.player.openService.Length;cnt++)
                        {
                            if (ap_.player.openService[cnt] == AppData.YES)
                            {
                                int countSub = 0;
                                for(int cnt2=0;cnt2<selectPanel_.setInfoOffice.Count;cnt2++)
                                {
                                    int[] param = (int[])selectPanel_.setInfoOffice[cnt2];
                                    if (param[0] == cnt)
                                    {
                                        countSub++;
                                    }
                                }
                                if (countSub == 0)
                                {
                                    officeList_.Add(new int[]{cnt});
                                    count++;
                                }
                            }
                        }
                        officeExeNum_ = OFFICE_SELECT;
                    }
                    else if (officeExeNum_ == OFFICE_SELECT)
                    {
                        // The back key leaves the sub-flow through OFFICE_END. If no service has
                        // been set, the empty-service talk window is queued first.
                        gc_.setSoftLabel("", AppData.STRTBL[AppData.STR_MODORU]);
                        if (gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                        {
                            if (selectPanel_.setInfoOffice.Count <= 0)
                            {
                                ap_.subEvent.Add(EventWindow.createTalkWindow(PRO_SELECT_MAP_CHIP, -1, "", notServiceStr, ""));
                            }
                            officeExeNum_ = OFFICE_END;
                        }
                        else
                        {
                            // The visible rows are the filled slots plus one empty slot, capped at
                            // the player's STATE_CUSTOM_OFFICE value. Example: with a cap of 4 and
                            // two services set, three rows are shown. With all four set, four rows
                            // are shown and no empty slot remains.
                            int dispNum = ap_.player.stateList[Player.STATE_CUSTOM_OFFICE];
                            if (selectPanel_.setInfoOffice.Count + 1 < ap_.player.stateList[Player.STATE_CUSTOM_OFFICE])
                            {
                                dispNum = selectPanel_.setInfoOffice.Count + 1;
                            }

                            //カーソルの移動-------------------

                            if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
                            {
                                // Up and down wrap within dispNum rows, using the same modular
                                // form as the command menu.
                                officeFocus_ = (officeFocus_ - 1 + dispNum) % dispNum;
                            }

                            if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                            {
                                officeFocus_ = (officeFocus_ + 1) % dispNum;
                            }


                            if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                            {
                                flashDrawFlag_ = true;
                                
                                // A focus below setInfoOffice.Count points at a filled slot, which
                                // asks for a YES/NO confirmation before removal. A focus on the
                                // trailing empty slot leaves setParam null.
                                int[] setParam = null;

                                if (officeFocus_ < selectPanel_.setInfoOffice.Count)
                                {
                                    setParam = (int[])selectPanel_.setInfoOffice[officeFocus_];
                                }

                                if (setParam == null)
                                {
                                   officeExeNum_ = HOTEL_LIST_SELECT;
                                }
                                else
                                {
                                    flashDrawFlag_ = true;
                                    // The confirmation dialog starts with NO as its default
                                    // answer, so a quick press does not remove the service.
                                    selectMapChipDialog = EventWindow.createDialogWindow(-1, AppData.STRTBL[AppData.STR_HENKOUSIMASUKA], EventWindow.DIALOG_TYPE_YES_NO, AppData.NO);
                                    officeExeNum_ = OFFICE_DELETE_CHECK;
                                }

                            }
                        }
                    }
                    else if (officeExeNum_ == OFFICE_LIST_SELECT)
                    {
                        // The list step shows officeList_ in pages of six rows. The back key
                        // returns to the slot view without changing anything.
                        gc_.setSoftLabel("", AppData.STRTBL[AppData.STR_MODORU]);
                        if (gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                        {
                            officeExeNum_ = OFFICE_SELECT;
                        }
                        else
                        {
                            int allListCount = officeList_.Count;
                            // pageMax is the list count divided by six, rounded up. Thirteen
                            // entries give 13 / 6 = 2 with 1 left over, so 3 pages. Twelve entries
                            // give exactly 2 pages. An empty list gives 0 pages, and then the page
                            // keys are ignored, which also avoids a modulo by zero.
                            int pageMax = allListCount / 6;
                            if (0 < allListCount - pageMax * 6)
                            {
                                pageMax++;
                            }
                            if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
                            {
                                // The row cursor always wraps over six rows, even on a last page
                                // with fewer entries. A select on a row past the end is dropped by
                                // the dispFocus check below.
                                officeChangeFocus_ = (officeChangeFocus_ - 1 + 6) % 6;
                            }

                            if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                            {
                                officeChangeFocus_ = (officeChangeFocus_ + 1) % 6;
                            }

                            if (0 < pageMax)
                            {
                                if (gc_.getKeyDtoA(MyCanvas.KEY_LEFT))
                                {
                                    officePageFocus_ = (officePageFocus_ - 1 + pageMax) % pageMax;
                                }

                                if (gc_.getKeyDtoA(MyCanvas.KEY_RIGHT))
                                {
                                    officePageFocus_ = (officePageFocus_ + 1) % pageMax;
                                }
                            }

                            if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                            {
                                // The list index combines page and row. Page 1, row 2 gives 1 * 6
                                // + 2 = 8.
                                int dispFocus = officePageFocus_ * 6 + officeChangeFocus_;

                                if (dispFocus < allListCount)
                                {
                                    int[] setParam = (int[])officeList_[dispFocus];
                                    
                                    // The chosen entry array is added to setInfoOffice as it is.
                                    // The list is then rebuilt, so the service just set no longer
                                    // shows as a choice.
                                    selectPanel_.setInfoOffice.Add(setParam);
                                    officeList_ = new List<object>();
                                    int count = 0;
                                    for(int cnt=0;cnt<ap_.player.openService.Length;cnt++)
                                    {
                                        if (ap_.player.openService[cnt] == AppData.YES)
                                        {
                                            int countSub = 0;
                                            for(int cnt2=0;cnt2<selectPanel_.setInfoOffice.Count;cnt2++)
                                            {
                                                int[] param = (int[])selectPanel_.setInfoOffice[cnt2];
                                                if (param[0] == cnt)
                                                {
                                                    countSub++;
                                                }
                                            }
                                            if (countSub == 0)
                                            {
                                                officeList_.Add(new int[]{cnt});
                                                count++;
                                            }
                                        }
                                    }

                                    // After the rebuild the page focus is clamped to the new page
                                    // count. Example: a list that shrinks from seven entries to
                                    // six while page 1 is shown has one page, so the focus becomes
                                    // 0. An empty list gives -1, which is raised to 0.
                                    pageMax = officeList_.Count / 6;
                                    if (0 < officeList_.Count - pageMax * 6)
                                    {
                                        pageMax++;
                                    }
                                    if (pageMax <= officePageFocus_)
                                    {
                                        officePageFocus_ = pageMax - 1;
                                        if (officePageFocus_ < 0)
                                        {
                                            officePageFocus_ = 0;
                                        }
                                    }

                                    officeExeNum_ = OFFICE_SELECT;
                                }
                            }
                        }
                        
                    }
                    else if (officeExeNum_ == OFFICE_DELETE_CHECK)
                    {
                        // The confirmation dialog is processed on every call. YES removes the slot
                        // under officeFocus_ and rebuilds the choosable list, so the removed
                        // service can be picked again. NO returns to the slot view unchanged. Any
                        // other result keeps waiting.
                        int state = selectMapChipDialog.process();

                        if (state == EventWindow.RETURN_STATE_DIALOG_YES)
                        {

                            selectPanel_.setInfoOffice.RemoveAt(officeFocus_);
                            officeList_ = new List<object>();
                            int count = 0;
                            for(int cnt=0;cnt<ap_.player.openService.Length;cnt++)
                            {
                                if (ap_.player.openService[cnt] == AppData.YES)
                                {
                                    int countSub = 0;

                                    for(int cnt2=0;cnt2<selectPanel_.setInfoOffice.Count;cnt2++)
                                    {
                                        int[] param = (int[])selectPanel_.setInfoOffice[cnt2];
                                        if (param[0] == cnt)
                                        {
                                            countSub++;
                                        }
                                    }
                                    if (countSub == 0)
                                    {
                                        officeList_.Add(new int[]{cnt});
                                        count++;
                                    }
                                }
                            }



                            officeExeNum_ = OFFICE_SELECT;
                            selectMapChipDialog = null;
                        }

                        if (state == EventWindow.RETURN_STATE_DIALOG_NO)
                        {
                            officeExeNum_ = OFFICE_SELECT;
                            selectMapChipDialog = null;
                        }
                    }

                    // Reaching OFFICE_END resets the office step to INIT, so the next time this
                    // command is chosen the list is rebuilt from the current player and panel
                    // data.
                    if (officeExeNum_ == OFFICE_END)
                    {
                        officeExeNum_ = OFFICE_INIT;
                        selectMapChipExeNum_ = SELECT_MAP_CHIP_SELECT;
                    }
                }


                // The fish sub-flow moves through FISH_CHANGE_INIT, FISH_CHANGE_SELECT,
                // FISH_CHANGE_LIST_SELECT, FISH_CHANGE_DIALOG and FISH_CHANGE_END. Each slot in
                // setFishInfo holds a species id and a fish count.
                if (selectMapCommand_[selectMapChipFocus_][0] == COMMAND_CHANGE_FISH)
                {
                    if (fishChangeExeNum_ == FISH_CHANGE_INIT)
                    {
                        fishPictureBook_ = new List<object>();
                        int fishCount = 0;

                        //なぜかセレクトパネルにゴミが残っていることがあるので掃除
                        selectPanel_ = getParentPanel(selectPanelPos_.x, selectPanelPos_.y);
                        if (selectPanel_ == null)
                        {
                            selectPanel_ = getMapChip(selectPanelPos_.x, selectPanelPos_.y);
                        }



                        // First the caught species are counted: those with a non-zero FISHING_NUM.
                        // When none are caught, fishPictureBook_ is set to null, and the list step
                        // then only lets the select key go back.
                        for (int i = 0; i < ap_.player.fishPictureBook.Length; i++)
                        {
                            if (ap_.player.fishPictureBook[i][Player.FISHING_NUM] != 0)
                            {
                                fishCount++;
                            }
                        }
                        if (0 < fishCount)
                        {
                            // Each candidate is a caught species not already placed on this panel.
                            // Its array keeps the catch count and the maximum size through the
                            // Player index constants, and element 2 holds the species index used
                            // later to look up defFishData.
                            for (int i = 0; i < ap_.player.fishPictureBook.Length; i++)
                            {
                                if (ap_.player.fishPictureBook[i][Player.FISHING_NUM] != 0)
                                {
                                    int flag = 0;
                                    for (int j = 0; j < selectPanel_.setFishInfo.Count; j++)
                                    {
                                        int[] nowList = (int[])selectPanel_.setFishInfo[j];
                                        // Slots whose id is AppData.ERR_NUM do not block any
                                        // species, so they never hide a candidate.
                                        if ((nowList[MapChip2.SET_FISH_INFO_FISH_ID] != AppData.ERR_NUM) && (nowList[MapChip2.SET_FISH_INFO_FISH_ID] == i))
                                        {
                                            flag++;
                                        }
                                    }
                                    if (flag == 0)
                                    {
                                        int[] param = new int[3];
                                        param[Player.FISHING_NUM] = ap_.player.fishPictureBook[i][Player.FISHING_NUM];
                                        param[Player.FISHING_MAX_SIZE] = ap_.player.fishPictureBook[i][Player.FISHING_MAX_SIZE];
                                        param[2] = i;
                                        fishPictureBook_.Add(param);
                                    }
                                }
                            }
                        }
                        else
                        {
                            fishPictureBook_ = null;
                        }

                        // The number of species slots depends on the area type. A pond or a
                        // negative type gives 3. A valley gives 5. A lake, large river or sea
                        // gives 9. A river gives 7 when three connected fishing chips are found
                        // and 5 otherwise. Any other type keeps 0.
                        int nextSetMax = 0;
                        if (AppData.DEBUG_PRINT)
                        {
                            Console.WriteLine("area type="+selectPanel_.fishingAreaType);
                        }
                        if ((selectPanel_.fishingAreaType == MapChip2.FISHING_AREA_TYPE_POND) || (selectPanel_.fishingAreaType < 0))
                        {
                            nextSetMax = 3;
                        }
                        if (selectPanel_.fishingAreaType == MapChip2.FISHING_AREA_TYPE_RIVER)
                        {
                            List<object> checkList = new List<object>();
                            // searchEqualDefTypeChip gathers the connected fishing-area chips that
                            // share this panel's connectID. The flag-clearing loop then leaves no
                            // chip marked for the next search.
                            searchEqualDefTypeChip(checkList, MapChip2.DEF_TYPE_FISHING_AREA, selectPanel_.connectID, selectPanel_.Apos.x, selectPanel_.Apos.y);
                            for (int i = 0; i < mapData.Length; i++)
                            {
                                for (int j = 0; j < mapData[i].Length; j++)
                                {
                                    mapData[i][j].searchFindFlag = false;
                                }
                            }

                            if (AppData.DEBUG_PRINT)
                            {
                                Console.WriteLine("river size=" + checkList.Count);
                            }
                            nextSetMax = 5;
                            if (checkList.Count == 2)
                            {
                                nextSetMax = 5;
                            }
                            if (checkList.Count == 3)
                            {
                                nextSetMax = 7;
                            }

                        }

                        if (selectPanel_.fishingAreaType == MapChip2.FISHING_AREA_TYPE_LAKE)
                        {
                            nextSetMax = 9;
                        }
                        if (selectPanel_.fishingAreaType == MapChip2.FISHING_AREA_TYPE_LARGE_RIVER)
                        {
                            nextSetMax = 9;
                        }
                        if (selectPanel_.fishingAreaType == MapChip2.FISHING_AREA_TYPE_VALLEY)
                        {
                            nextSetMax = 5;
                        }
                        if (selectPanel_.fishingAreaType == MapChip2.FISHING_AREA_TYPE_SEA)
                        {
                            nextSetMax = 9;
                        }

                        // fishChangeWorkFocus_ is the first row of the visible window of six slot
                        // rows, and it starts at the top.
                        fishChangeSetMaxNum_ = nextSetMax;
                        fishChangeWorkFocus_ = 0;
                        fishChangeExeNum_ = FISH_CHANGE_SELECT;
                    }
                    else if (fishChangeExeNum_ == FISH_CHANGE_SELECT)
                    {
                        gc_.setSoftLabel("", AppData.STRTBL[AppData.STR_MODORU]);
                        if (gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                        {
                            fishChangeExeNum_ = FISH_CHANGE_END;
                        }
                        else
                        {
                            // The visible rows are the filled slots plus one empty slot, capped at
                            // fishChangeSetMaxNum_. Example: with a cap of 9 and four species set,
                            // five rows are shown.
                            int dispNum = fishChangeSetMaxNum_;
                            if (selectPanel_.setFishInfo.Count + 1 < fishChangeSetMaxNum_)
                            {
                                dispNum = selectPanel_.setFishInfo.Count + 1;
                            }

                            //カーソルの移動-------------------

                            if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
                            {
                                // When more than five rows exist, only six are shown at a time,
                                // starting at fishChangeWorkFocus_. Moving up above the window
                                // shifts it up by one. Wrapping to the last row puts the window at
                                // the bottom. Example: with nine rows and the focus on 0, pressing
                                // up gives focus 8, so the window starts at 9 - 6 = 3 and shows
                                // rows 3 to 8.
                                fishChangeFocus_ = (fishChangeFocus_ - 1 + dispNum) % dispNum;

                                //カーソル移動に伴ってページ移動させる必要があるかどうかをチェックする
                                //5匹以下の場合はしない，dispNumが最大数と一致しているかで判定
                                if (5 < dispNum)
                                {
                                    if (fishChangeFocus_ < fishChangeWorkFocus_)
                                    {
                                        fishChangeWorkFocus_--;
                                    }
                                    //末尾を選択したとき，移動するページが変わる
                                    if (fishChangeFocus_ == dispNum - 1)
                                    {
                                        fishChangeWorkFocus_ = dispNum - 6; //dispNumによって処理位置を変える
                                    }
                                }
                                //頭を選択したとき，最上位にせって位置が変わる
                                if (fishChangeFocus_ == 0)
                                {
                                    fishChangeWorkFocus_ = 0;
                                }
                            }

                            if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                            {
                                // Moving down shifts the window by one once the focus passes its
                                // last row. Example: the window starts at 0 and the focus moves
                                // from 5 to 6; since 0 + 6 - 1 < 6, the window starts at 1.
                                // Wrapping back to row 0 returns the window to the top.
                                fishChangeFocus_ = (fishChangeFocus_ + 1 ) % dispNum;

                                //カーソル移動に伴ってページ移動させる必要があるかどうかをチェックする
                                //5匹以下の場合はしない，dispNumが最大数と一致しているかで判定
                                if ((5 < dispNum) && (fishChangeWorkFocus_ + 6 - 1 < fishChangeFocus_))
                                {
                                    fishChangeWorkFocus_++;
                                }

                                //配列を変えて頭を選択したとき，最上位にせって位置が変わる
                                if (fishChangeFocus_ == 0)
                                {
                                    fishChangeWorkFocus_ = 0;
                                }
                            }


                            if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                            {
                                flashDrawFlag_ = true;

                                int[] setParam = null;

                                // The trailing empty slot, or a slot whose id is ERR_NUM, opens
                                // the species list. A slot holding a real species asks for
                                // confirmation before it is removed.
                                if (fishChangeFocus_ < selectPanel_.setFishInfo.Count)
                                {
                                    setParam = (int[])selectPanel_.setFishInfo[fishChangeFocus_];
                                }

                                if (setParam == null)
                                {
                                    fishChangeExeNum_ = FISH_CHANGE_LIST_SELECT;
                                }
                                else
                                {
                                    if (setParam[MapChip2.SET_FISH_INFO_FISH_ID] == AppData.ERR_NUM)
                                    {
                                        fishChangeExeNum_ = FISH_CHANGE_LIST_SELECT;
                                    }
                                    else
                                    {
                                        selectMapChipDialog = EventWindow.createDialogWindow(-1, AppData.STRTBL[AppData.STR_HENKOUSIMASUKA], EventWindow.DIALOG_TYPE_YES_NO, AppData.NO);
                                        fishChangeExeNum_ = FISH_CHANGE_DIALOG;
                                    }
                                }

                            }
                        }
                    }
                    else if (fishChangeExeNum_ == FISH_CHANGE_LIST_SELECT)
                    {
                        // Going back from the list resets its page and row cursors, so the list
                        // opens on its first row next time.
                        gc_.setSoftLabel("", AppData.STRTBL[AppData.STR_MODORU]);
                        if (gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                        {
                            pictureBookPageFocus_ = 0;
                            pictureBookFocus_ = 0;
                            fishChangeExeNum_ = FISH_CHANGE_SELECT;
                        }
                        else
                        {
                            // While the list is open, the new-icon mark is cleared on every
                            // species in the player's picture book on every call.
                            for (int i = 0; i < ap_.player.fishPictureBook.Length; i++)
                            {
                                ap_.player.fishPictureBook[i][Player.FISHING_NEW_ICON] = AppData.NO;
                            }
                            if (fishPictureBook_ != null)
                            {
                                int allListCount = fishPictureBook_.Count;
                                // Paging works as in the office list: six rows per page, with the
                                // page count rounded up and page keys ignored when there are no
                                // entries.
                                int pageMax = allListCount / 6;
                                if (0 < allListCount - pageMax * 6)
                                {
                                    pageMax++;
                                }
                                if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
                                {
                                    pictureBookFocus_ = (pictureBookFocus_ - 1 + 6) % 6;
                                }

                                if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                                {
                                    pictureBookFocus_ = (pictureBookFocus_ + 1) % 6;
                                }

                                if (0 < pageMax)
                                {
                                    if (gc_.getKeyDtoA(MyCanvas.KEY_LEFT))
                                    {
                                        pictureBookPageFocus_ = (pictureBookPageFocus_ - 1 + pageMax) % pageMax;
                                    }

                                    if (gc_.getKeyDtoA(MyCanvas.KEY_RIGHT))
                                    {
                                        pictureBookPageFocus_ = (pictureBookPageFocus_ + 1) % pageMax;
                                    }
                                }

                                if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                                {
                                    int dispFocus = pictureBookPageFocus_ * 6 + pictureBookFocus_;

                                    if (dispFocus < fishPictureBook_.Count)
                                    {
                                        // The chosen species goes into a new slot with a count of
                                        // 0, and its per-fish parameters are added to the panel
                                        // once. That one share is the +1 taken back when the slot
                                        // is removed. The candidate is then dropped from the list
                                        // and the page focus is clamped as in the office list.
                                        int[] param = (int[])fishPictureBook_[dispFocus];

                                        int[] changeParam = new int[2];
                                        changeParam[MapChip2.SET_FISH_INFO_FISH_ID] = param[2];
                                        changeParam[MapChip2.SET_FISH_INFO_FISH_NUM] = 0;

                                        Fish nowFish = ap_.defFishData[changeParam[MapChip2.SET_FISH_INFO_FISH_ID]];

                                        selectPanel_.defParamSightseeing += nowFish.addParamSightseeing;
                                        selectPanel_.defParamNature += nowFish.addParamNature;
                                        selectPanel_.defPramaPopular += nowFish.addPramaPopular;

                                        selectPanel_.setFishInfo.Add(changeParam);


                                        fishPictureBook_.Remove(param);
                                        allListCount = fishPictureBook_.Count;
                                        pageMax = allListCount / 6;
                                        if (0 < allListCount - pageMax * 6)
                                        {
                                            pageMax++;
                                        }
                                        if (pageMax <= pictureBookPageFocus_)
                                        {
                                            pictureBookPageFocus_ = pageMax - 1;
                                            if (pictureBookPageFocus_ < 0)
                                            {
                                                pictureBookPageFocus_ = 0;
                                            }
                                        }
                                        fishChangeExeNum_ = FISH_CHANGE_SELECT;
                                    }
                                }
                            }
                            else
                            {
                                // With no caught species there is nothing to choose, so the select
                                // key simply returns to the slot view.
                                if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                                {
                                    fishChangeExeNum_ = FISH_CHANGE_SELECT;
                                }
                            }
                        }

                    }
                    else if (fishChangeExeNum_ == FISH_CHANGE_DIALOG)
                    {
                        // Nothing happens while the dialog reports RETURN_STATE_THIS. Once it
                        // answers, the dialog reference is dropped after the answer has been
                        // handled.
                        int state = selectMapChipDialog.process();

                        if (state != EventWindow.RETURN_STATE_THIS)
                        {
                            if (state == EventWindow.RETURN_STATE_DIALOG_YES)
                            {
                                if (fishChangeFocus_ < selectPanel_.setFishInfo.Count)
                                {
                                    int[] changeParam = (int[])selectPanel_.setFishInfo[fishChangeFocus_];

                                    Fish nowFish = ap_.defFishData[changeParam[MapChip2.SET_FISH_INFO_FISH_ID]];
                                    // Removing a species takes back its per-fish parameters
                                    // multiplied by its current count, plus the one share
                                    // applied at placement.
                                    selectPanel_.defParamSightseeing -= nowFish.addParamSightseeing * (changeParam[MapChip2.SET_FISH_INFO_FISH_NUM] + 1);
                                    // Example: a species with addParamNature 2 and a count of 4
                                    // takes 2 * (4 + 1) = 10 away from the panel's nature value.
                                    selectPanel_.defParamNature -= nowFish.addParamNature * (changeParam[MapChip2.SET_FISH_INFO_FISH_NUM] + 1);
                                    selectPanel_.defPramaPopular -= nowFish.addPramaPopular * (changeParam[MapChip2.SET_FISH_INFO_FISH_NUM] + 1);

                                    selectPanel_.setFishInfo.RemoveAt(fishChangeFocus_);
 
                                }

                                // The candidate list is rebuilt after a removal, so the removed
                                // species can be chosen again.
                                fishPictureBook_ = new List<object>();
                                int fishCount = 0;
                                for (int cnt = 0; cnt < ap_.player.fishPictureBook.Length; cnt++)
                                {
                                    if (ap_.player.fishPictureBook[cnt][Player.FISHING_NUM] != 0)
                                    {
                                        fishCount++;
                                    }
                                }
                                if (0 < fishCount)
                                {
                                    for (int cnt = 0; cnt < ap_.player.fishPictureBook.Length; cnt++)
                                    {
                                        if (ap_.player.fishPictureBook[cnt][Player.FISHING_NUM] != 0)
                                        {
                                            int flag = 0;
                                            for (int cnt2 = 0; cnt2 < selectPanel_.setFishInfo.Count; cnt2++)
                                            {
                                                int[] nowList = (int[])selectPanel_.setFishInfo[cnt2];
                                                if ((nowList[MapChip2.SET_FISH_INFO_FISH_ID] != AppData.ERR_NUM) && (nowList[MapChip2.SET_FISH_INFO_FISH_ID] == cnt))
                                                {
                                                    flag++;

                                                }
                                            }
                                            if (flag == 0)
                                            {
                                                int[] param = new int[3];
                                                param[Player.FISHING_NUM] = ap_.player.fishPictureBook[cnt][Player.FISHING_NUM];
                                                param[Player.FISHING_MAX_SIZE] = ap_.player.fishPictureBook[cnt][Player.FISHING_MAX_SIZE];
                                                param[2] = cnt;
                                                fishPictureBook_.Add(param);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    fishPictureBook_ = null;
                                }

                                //カーソル移動に伴ってページ移動させる必要があるかどうかをチェックする
                                //5匹以下の場合はしない，dispNumが最大数と一致しているかで判定
                                int dispNum = fishChangeSetMaxNum_;
                                if (selectPanel_.setFishInfo.Count + 1 < fishChangeSetMaxNum_)
                                {
                                    dispNum = selectPanel_.setFishInfo.Count + 1;
                                }

                                if (5 < dispNum)
                                {
                                    if (fishChangeFocus_ < fishChangeWorkFocus_)
                                    {
                                        fishChangeWorkFocus_--;
                                    }
                                    //末尾を選択したとき，移動するページが変わる
                                    if (fishChangeFocus_ == dispNum - 1)
                                    {
                                        fishChangeWorkFocus_ = dispNum - 6; //dispNumによって処理位置を変える
                                    }
                                }
                                //頭を選択したとき，最上位にせって位置が変わる
                                if (fishChangeFocus_ == 0)
                                {
                                    fishChangeWorkFocus_ = 0;
                                }
                                fishChangeExeNum_ = FISH_CHANGE_SELECT;
                            }

                            if (state == EventWindow.RETURN_STATE_DIALOG_NO)
                            {
                                fishChangeExeNum_ = FISH_CHANGE_SELECT;
                            }
                            selectMapChipDialog = null;
                        }
                    }

                    // FISH_CHANGE_END resets the step, the slot cursor and both list cursors, and
                    // drops the candidate list, so the next visit starts from INIT. The window
                    // start is reset there.
                    if (fishChangeExeNum_ == FISH_CHANGE_END)
                    {
                        fishChangeExeNum_ = FISH_CHANGE_INIT;
                        fishChangeFocus_ = 0;
                        fishPictureBook_ = null;
                        pictureBookFocus_ = 0;
                        pictureBookPageFocus_ = 0;
                        selectMapChipExeNum_ = SELECT_MAP_CHIP_SELECT;
                    }
                }

               // The hotel sub-flow moves through HOTEL_INIT, HOTEL_SELECT, HOTEL_LIST_SELECT,
               // HOTEL_DELETE_CHECK and HOTEL_END. Its panel lookup uses getMapChip directly,
               // without trying the parent panel.
               if (selectMapCommand_[selectMapChipFocus_][0] == COMMAND_CHANGE_SERVICE)
               {
                    if (hotelProExeNum_ == HOTEL_INIT)
                    {
                        hotelFocus_ = 0;
                        hotelPageFocus_ = 0;
                        hotelSelectFocus_ = 0;
                        hotelSelectList_ = new List<object>();
                        selectPanel_ = getMapChip(selectPanelPos_.x, selectPanelPos_.y);
                        // initHotelList runs after hotelSelectList_ is replaced with an empty
                        // list, and runs again after every add or removal, so the choices are
                        // rebuilt from the panel's current entries.
                        initHotelList();

                        hotelProExeNum_ = HOTEL_SELECT;
                    }
                    else if (hotelProExeNum_ == HOTEL_SELECT)
                    {
                        gc_.setSoftLabel("", AppData.STRTBL[AppData.STR_MODORU]);
                        if (gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                        {
                            if (selectPanel_.setHotelInfo.Count <= 0)
                            {
                                // As with the office, leaving with no entries set queues the
                                // notDishStr talk window before ending the sub-flow.
                                ap_.subEvent.Add(EventWindow.createTalkWindow(PRO_SELECT_MAP_CHIP, -1, "", notDishStr, ""));
                            }
                            hotelProExeNum_ = HOTEL_END;
                        }
                        else
                        {
                            // The slot limit comes from the chip type: 18, 19 and 20 map to the
                            // level 1, 2 and 3 maxima in MapChip2. Any other type leaves 0.
                            int setMax = 0;
                            if (selectPanel_.chipType == 18)
                            {
                                setMax = MapChip2.SET_HOTEL_LV_1_MAX;
                            }
                            if (selectPanel_.chipType == 19)
                            {
                                setMax = MapChip2.SET_HOTEL_LV_2_MAX;
                            }
                            if (selectPanel_.chipType == 20)
                            {
                                setMax = MapChip2.SET_HOTEL_LV_3_MAX;
                            }

                            // The visible rows are the filled entries plus one empty slot, capped
                            // at setMax. Example: with a level maximum of 3 and one entry set, two
                            // rows are shown.
                            int dispNum = setMax;
                            if (selectPanel_.setHotelInfo.Count + 1 < setMax)
                            {
                                dispNum = selectPanel_.setHotelInfo.Count + 1;
                            }

                            //カーソルの移動-------------------

                            if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
                            {
                                hotelSelectFocus_ = (hotelSelectFocus_ - 1 + dispNum) % dispNum;

                            }

                            if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                            {
                                hotelSelectFocus_ = (hotelSelectFocus_ + 1) % dispNum;
                            }


                            if (gc_.getKeyD(MyCanvas.KEY_SELECT) && gc_.getKeyD(MyCanvas.KEY_SELECT))
                            {
                                flashDrawFlag_ = true;

                                // A focus on a filled entry leads to a removal confirmation. The
                                // trailing empty slot leaves setParam null and opens the choice
                                // list.
                                int[] setParam = null;

                                if (hotelSelectFocus_ < selectPanel_.setHotelInfo.Count)
                                {
                                    setParam = (int[])selectPanel_.setHotelInfo[hotelSelectFocus_];
                                }

                                if (setParam == null)
                                {
                                    hotelProExeNum_ = HOTEL_LIST_SELECT;
                                }
                                else
                                {
                                    flashDrawFlag_ = true;
                                    selectMapChipDialog = EventWindow.createDialogWindow(-1, AppData.STRTBL[AppData.STR_HENKOUSIMASUKA], EventWindow.DIALOG_TYPE_YES_NO, AppData.NO);
                                    hotelProExeNum_ = HOTEL_DELETE_CHECK;
                                }

                            }
                        }
                    }
                    else if (hotelProExeNum_ == HOTEL_LIST_SELECT)
                    {
                        gc_.setSoftLabel("", AppData.STRTBL[AppData.STR_MODORU]);
                        if (gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                        {
                            hotelProExeNum_ = HOTEL_SELECT;
                        }
                        else
                        {
                            // The choice list uses the same six-row pages as the office and fish
                            // lists, with the page count rounded up.
                            int allListCount = hotelSelectList_.Count;
                            int pageMax = allListCount / 6;
                            if (0 < allListCount - pageMax * 6)
                            {
                                pageMax++;
                            }
                            if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
                            {
                                hotelFocus_ = (hotelFocus_ - 1 + 6) % 6;
                            }

                            if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                            {
                                hotelFocus_ = (hotelFocus_ + 1) % 6;
                            }

                            if (0 < pageMax)
                            {
                                if (gc_.getKeyDtoA(MyCanvas.KEY_LEFT))
                                {
                                    hotelPageFocus_ = (hotelPageFocus_ - 1 + pageMax) % pageMax;
                                }

                                if (gc_.getKeyDtoA(MyCanvas.KEY_RIGHT))
                                {
                                    hotelPageFocus_ = (hotelPageFocus_ + 1) % pageMax;
                                }
                            }

                            if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                            {
                                int dispFocus = hotelPageFocus_ * 6 + hotelFocus_;

                                if (dispFocus < allListCount)
                                {
                                    int[] setParam = (int[])hotelSelectList_[dispFocus];
                                    
                                    // The chosen entry is stored on the panel, and the list is
                                    // rebuilt at once so that the next visit to the list reflects
                                    // the panel's current entries.
                                    selectPanel_.setHotelInfo.Add(setParam);
                                    initHotelList();

                                    hotelProExeNum_ = HOTEL_SELECT;
                                }
                            }
                        }

                    }
                    else if (hotelProExeNum_ == HOTEL_DELETE_CHECK)
                    {
                        // YES removes the entry under hotelSelectFocus_ and rebuilds the choices.
                        // NO keeps everything. In both cases the step returns to the slot view and
                        // the dialog is dropped.
                        int state = selectMapChipDialog.process();

                        if (state == EventWindow.RETURN_STATE_DIALOG_YES)
                        {
                            selectPanel_.setHotelInfo.RemoveAt(hotelSelectFocus_);
                            initHotelList();

                            hotelProExeNum_ = HOTEL_SELECT;
                            selectMapChipDialog = null;
                        }

                        if (state == EventWindow.RETURN_STATE_DIALOG_NO)
                        {
                            hotelProExeNum_ = HOTEL_SELECT;
                            selectMapChipDialog = null;
                        }
                    }

                    // HOTEL_END resets the step, so the next visit rebuilds the list from INIT.
                    if (hotelProExeNum_ == HOTEL_END)
                    {
                        hotelProExeNum_ = HOTEL_INIT;
                        selectMapChipExeNum_ = SELECT_MAP_CHIP_SELECT;
                    }
                }

                // The food sub-flow moves through ADD_FOOD_INIT, ADD_FOOD_SELECT,
                // ADD_FOOD_THROW_FOOD, ADD_FOOD_THROW_END, ADD_FOOD_RESULT, ADD_FOOD_RESULT_END,
                // ADD_FOOD_ERR and ADD_FOOD_END.
                if (selectMapCommand_[selectMapChipFocus_][0] == COMMAND_ADD_FOOD)
                {

                    if (addFoodExeNum_ == ADD_FOOD_INIT)
                    {
                        addFoods_ = new List<object>();
                        addFoodSplash_ = new List<object>();

                        throwCount_.resetNextTime();
                        throwCount_.resetPassCount();
                        // A FishAreaManager is created for the selected chip and stored on ap_.
                        // The chip is taken from mapData indexed row first, by y and then x. The
                        // manager is released again in ADD_FOOD_END.
                        ap_.fishAreaMana = new FishAreaManager(AppData.STRTBL[AppData.STR_IKESU]);
                        ap_.fishAreaMana.init(mapData[selectPanelPos_.y][selectPanelPos_.x]);
                        ap_.fishAreaMana.fishPlayer_.drawInfo.animeState = AppData.PLAYER_ANIME_ID_NO_THROW;
                        // The amount starts from the value left by the previous visit. If that
                        // value is 5 or less and the stock holds at least 5, it becomes 5. It is
                        // then capped at the stock. Example: 2 with a stock of 12 becomes 5; 40
                        // with a stock of 12 becomes 12; 3 with a stock of 4 stays 3.
                        if ((addFoodFocus_ <= 5) && (5 <= ap_.player.stateList[Player.STATE_FOOD_STOCK]))
                        {
                            addFoodFocus_ = 5;
                        }
                        if (ap_.player.stateList[Player.STATE_FOOD_STOCK] < addFoodFocus_)
                        {
                            addFoodFocus_ = ap_.player.stateList[Player.STATE_FOOD_STOCK];
                        }
 
                        addFoodAddFishCheck_ = false;
                        addFoodSECheck_ = false;
                        addFoodNewFishBalloonCount_ = 0;
                        addFoodDicedeFocus_ = 0;
                        addFoodEndCount_ = 0;
                        addFoodWordFocus_ = 0;
                        addFoodPollution_ = 0;
                        // addFoodEndFontAnime_ counts down from 200 in steps of 15 during
                        // THROW_END. Input is accepted there only after it drops below zero.
                        addFoodEndFontAnime_ = 200;

                        selectPanel_ = getParentPanel(selectPanelPos_.x, selectPanelPos_.y);
                        if (selectPanel_ == null)
                        {
                            selectPanel_ = getMapChip(selectPanelPos_.x, selectPanelPos_.y);
                        }

                        throwCount_.setInterval(3);
                        // The fish count of each slot is copied when the flow starts, before any
                        // food is thrown.
                        addFoodAddOrgFishNum_ = new int[selectPanel_.setFishInfo.Count];
                        for (int i = 0; i < addFoodAddOrgFishNum_.Length; i++)
                        {
                            int[] nowParam = (int[])selectPanel_.setFishInfo[i];
                            addFoodAddOrgFishNum_[i] = nowParam[MapChip2.SET_FISH_INFO_FISH_NUM];
                        }

                        // With no food stock an OK dialog is shown, and the ERR step waits for it
                        // to return RETURN_STATE_DIALOG_YES before ending.
                        if(ap_.player.stateList[Player.STATE_FOOD_STOCK] <= 0)
                        {
                            selectMapChipDialog = EventWindow.createDialogWindow(-1, AppData.STRTBL[AppData.STR_ESAGA_ARIMASEN], EventWindow.DIALOG_TYPE_OK);
                            addFoodExeNum_ = ADD_FOOD_ERR;
                        }
                        else
                        {
                            addFoodExeNum_ = ADD_FOOD_SELECT;
                        }
                    }
                    else if (addFoodExeNum_ == ADD_FOOD_SELECT)
                    {
                        gc_.setSoftLabel("", AppData.STRTBL[AppData.STR_MODORU]);

                        if (gc_.getKeyD(MyCanvas.KEY_SOFT_2))
                        {
                            addFoodExeNum_ = ADD_FOOD_END;
                        }
                        else
                        {
                            // addFoodDicedeFocus_ picks the focused row: 0 is the amount row,
                            // where left and right change the amount, and 1 is the confirm row. Up
                            // or down toggles between the two.
                            if (addFoodDicedeFocus_ == 0)
                            {
                                if (gc_.getKeyDtoA(MyCanvas.KEY_LEFT))
                                { 
                                    // Holding the key speeds up the change. A wait time of 20 or
                                    // less changes the amount by 1. Longer holds change it by
                                    // (time / 20) * 10, so a wait time of 45 changes it by 20.
                                    // Left keeps the amount at 1 or more.
                                    int btnPressTime = gc_.getKeyWaitTime(MyCanvas.KEY_LEFT);
                                    if (btnPressTime <= 20)
                                    {
                                        addFoodFocus_--;
                                    }
                                    else
                                    {
                                        addFoodFocus_ -= (btnPressTime / 20) * 10;
                                    }

                                    if (addFoodFocus_ < 1)
                                    {
                                        addFoodFocus_ = 1;
                                    }
                                }

                                if (gc_.getKeyDtoA(MyCanvas.KEY_RIGHT))
                                {
                                    int btnPressTime = gc_.getKeyWaitTime(MyCanvas.KEY_RIGHT);
                                    if (btnPressTime <= 20)
                                    {
                                        addFoodFocus_++;
                                    }
                                    else
                                    {
                                        addFoodFocus_ += (btnPressTime / 20) * 10;
                                    }
                                    // Right caps the amount at the current food stock.
                                    if (ap_.player.stateList[Player.STATE_FOOD_STOCK] < addFoodFocus_)
                                    {
                                        addFoodFocus_ = ap_.player.stateList[Player.STATE_FOOD_STOCK];
                                    }
                                }
                            }
                            if (gc_.getKeyDtoA(MyCanvas.KEY_UP) || gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
                            {
                                if (addFoodDicedeFocus_ == 0)
                                {
                                    addFoodDicedeFocus_ = 1;
                                }
                                else
                                {
                                    addFoodDicedeFocus_ = 0;
                                }
                            }

                            if (gc_.getKeyD(MyCanvas.KEY_SELECT) && (addFoodDicedeFocus_ == 1))
                            {

                                // At most 30 food objects are created for the animation, but the
                                // full amount is taken from the stock and added to the food
                                // expense table. Example: an amount of 50 spawns 30 pieces and
                                // spends 50.
                                int maxThrowCount = addFoodFocus_;
                                if (30 <= maxThrowCount)
                                {
                                    maxThrowCount = 30;
                                }
                                for (int i = 0; i < maxThrowCount; i++)
                                {
                                    ObjectBase work = new ObjectBase(ObjectBase.OBJ_TYPE_NONE);
                                    work.drawInfo.x = flyingStartPos_x_;
                                    work.drawInfo.y = flyingStartPos_y_;
                                    work.drawInfo.drawFlag = false;
                                    work.flyingCount = 0;
                                    addFoods_.Add(work);
                                }
                                ap_.player.stateList[Player.STATE_FOOD_STOCK] -= addFoodFocus_;
                                ap_.player.moneyTableAdd[Player.TABLE_FOOD][Player.TABLE_MONEY_OUT] += addFoodFocus_;

                                addFoodExeNum_ = ADD_FOOD_THROW_FOOD;
                            }
                        }
                    }
                    else if (addFoodExeNum_ == ADD_FOOD_THROW_FOOD)
                    {

                        gc_.setSoftLabel("", "");
                        // Food pieces only start moving once the throw animation has passed at
                        // least once. The throw sound plays only on the first such call, which
                        // addFoodSECheck_ ensures.
                        ap_.fishAreaMana.fishPlayer_.playAnime(AppData.fishManAnime, 
                            AppData.PLAYER_ANIME_ID_NO_THROW, 5, false);
                        if (1 <= ap_.fishAreaMana.fishPlayer_.animeCount.getPassCount())
                        {

                            if (addFoodSECheck_ == false)
                            {
                                addFoodSECheck_ = true;
                                ap_.sndManager.playSe(AppData.SE_FOOD_THROW);
                            }

                            throwCount_.count();
                            // actCount is the number of food pieces released so far. The release
                            // interval shortens with the amount: 3 below 10, 2 from 10 to 19, and
                            // 1 from 20 up.
                            int actCount = throwCount_.getPassCount();

                            throwCount_.setInterval(3);
                            if (10 <= addFoodFocus_)
                            {
                                throwCount_.setInterval(2);
                            }
                            if (20 <= addFoodFocus_)
                            {
                                throwCount_.setInterval(1);
                            }
                            if (30 <= addFoodFocus_)
                            {
                                throwCount_.setInterval(1);
                            }

                            // maxFlyCount sets how many calls a piece takes to finish its flight,
                            // from 32 for small amounts down to 20 at 30 or more. Each call adds
                            // 4096 / maxFlyCount to flyingCount. At 32 that is 128, so a piece is
                            // visible for 32 calls; at 20 it is 204, and the piece leaves after
                            // the 21st call.
                            int maxFlyCount = 32;
                            if (5 <= addFoodFocus_)
                            {
                                maxFlyCount = 30;
                            }
                            if (10 <= addFoodFocus_)
                            {
                                maxFlyCount = 28;
                            }
                            if (15 <= addFoodFocus_)
                            {
                                maxFlyCount = 26;
                            }
                            if (20 <= addFoodFocus_)
                            {
                                maxFlyCount = 24;
                            }
                            if (25 <= addFoodFocus_)
                            {
                                maxFlyCount = 22;
                            }
                            if (30 <= addFoodFocus_)
                            {
                                maxFlyCount = 20;
                            }

                            for (int i = 0; i < actCount; i++)
                            {
                                if (i < addFoods_.Count)
                                {
                                    ObjectBase work = (ObjectBase)addFoods_[i];

                                    work.flyingCount = work.flyingCount + (4096 / maxFlyCount);
                                    if (work.flyingCount <= 4096)
                                    {
                                        work.drawInfo.drawFlag = true;
                                        // The curve is computed in fixed point scaled by 4096. The
                                        // start position and the two fixed points are multiplied
                                        // by 4096, flyingCount serves as the parameter, and the
                                        // first two results are divided back into pixel x and y.
                                        int[] points = AppData.bezier(
                                        flyingStartPos_x_ * 4096, flyingStartPos_y_ * 4096,
                            69 * 4096, -70 * 4096,
                            93 * 4096, 27 * 4096,
                            work.flyingCount,
                            null);
                                        work.drawInfo.x = points[0] / 4096;
                                        work.drawInfo.y = points[1] / 4096;
                                        if (work.splashFlag == false)
                                        {
                                            // The first time a piece's y becomes positive it
                                            // spawns one splash at its x. splashFlag keeps each
                                            // piece to a single splash.
                                            if (0 < work.drawInfo.y)
                                            {
                                                work.splashFlag = true;
                                                ObjectBase splash = new ObjectBase(ObjectBase.OBJ_TYPE_SPLASH);
                                                splash.initSplash(work.drawInfo.x * 4096);
                                                addFoodSplash_.Add(splash);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A finished piece is hidden, and addFoodEndCount_ records
                                        // i + 1. Because the loop runs in index order, this equals
                                        // the number of pieces that have finished once the last
                                        // one has.
                                        addFoodEndCount_ = i + 1;
                                        work.drawInfo.drawFlag = false;
                                    }
                                }
                            }
                        }

                        for (int i = 0; i < addFoodSplash_.Count; i++)
                        {
                            ObjectBase work = (ObjectBase)addFoodSplash_[i];
                            // Each splash advances on every call in this step and is dropped once
                            // splashPro reports it has finished.
                            if (work.splashPro() == true)
                            {
                                addFoodSplash_.Remove(work);
                            }
                        }

                        // The throw ends when every piece has finished flying and no splash is
                        // left.
                        if ((addFoods_.Count == addFoodEndCount_) && (addFoodSplash_.Count == 0))
                        {
                            addFoodAddFish_ = new int[selectPanel_.setFishInfo.Count];
                            for (int i = 0; i < selectPanel_.setFishInfo.Count; i++)
                            {
                                int[] nowSet = (int[])selectPanel_.setFishInfo[i];
                                
                                // The number of fish added per species is amount / addRate. A
                                // remainder gives one extra fish by chance, with a threshold of
                                // rest * 100 / (2 * addRate). Example: an amount of 17 with
                                // addRate 5 gives 3 fish; the remainder 2 gives 2 * 100 / 10 = 20,
                                // so getRandInt(100) must return 20 or less for a fourth fish. The
                                // full amount is used here, not the 30-piece cap.
                                int ratio = ap_.defFishData[nowSet[MapChip2.SET_FISH_INFO_FISH_ID]].addRate;
                                int baseLine = addFoodFocus_ / ratio;

                                int rest = addFoodFocus_ % ratio;
                                if (0 < rest)
                                {
                                    int remRatio = (rest * 100 / (ratio * 2));
                                    if (gc_.getRandInt(100) <= remRatio)
                                    {
                                        baseLine++;
                                    }
                                }
                                // If the new count would exceed MapChip2.FISH_MAX_NUM, the
                                // addition shrinks until it fits or reaches 0. Example: a slot two
                                // below the maximum with 5 to add ends up adding 2.
                                if(MapChip2.FISH_MAX_NUM < nowSet[MapChip2.SET_FISH_INFO_FISH_NUM] + baseLine)
                                {
                                    do
                                    {
                                        baseLine--;
                                    } while (MapChip2.FISH_MAX_NUM < (nowSet[MapChip2.SET_FISH_INFO_FISH_NUM] + baseLine) &&
                                        0 < baseLine);

                                }

                                addFoodAddFish_[i] = baseLine;
                            }
                            // checkNewFish receives the panel and the planned additions. Its
                            // result decides which new-fish event may run in ADD_FOOD_END.
                            addFoodAddFishCheck_ = checkNewFish(selectPanel_, addFoodAddFish_);

                            // The pollution chance is half the amount, as a percentage: 60 food
                            // gives 60 * 100 / 200 = 30. When getRandInt(100) is at or below it,
                            // the nature loss grows with the chance. It is 1 below 40, then 2 +
                            // getRandInt(2), then 4 + getRandInt(3) from 60, 5 + getRandInt(5)
                            // from 80, and 5 + getRandInt(10) from 100.
                            int pollutionRatio = addFoodFocus_ * 100 / 200;
                            int playFish = 0;
                            for (int i = 0; i < addFoodAddFish_.Length; i++)
                            {
                                playFish += addFoodAddFish_[i];
                            }
                            addFoodWordFocus_ = 0;

                            if (AppData.DEBUG_PRINT)
                            {
                                Console.WriteLine("ratio=" + pollutionRatio);
                            }
                            if (gc_.getRandInt(100) <= pollutionRatio)
                            {
                                addFoodPollution_ = 1;
                                if (20 <= pollutionRatio)
                                {
                                    addFoodPollution_ = 1;
                                }
                                if (40 <= pollutionRatio)
                                {
                                    addFoodPollution_ = 2 + gc_.getRandInt(2);
                                }
                                if (60 <= pollutionRatio)
                                {
                                    addFoodPollution_ = 4 + gc_.getRandInt(3);
                                }
                                if (80 <= pollutionRatio)
                                {
                                    addFoodPollution_ = 5 + gc_.getRandInt(5);
                                }
                                if (100 <= pollutionRatio)
                                {
                                    addFoodPollution_ = 5 + gc_.getRandInt(10);
                                }
                                if (AppData.DEBUG_PRINT)
                                {
                                    Console.WriteLine("汚染=" + addFoodPollution_);
                                }
                                // The nature value never goes below 0 after pollution.
                                selectPanel_.defParamNature -= addFoodPollution_;
                                if (selectPanel_.defParamNature < 0)
                                {
                                    selectPanel_.defParamNature = 0;
                                }
                                // addFoodWordFocus_ records the outcome for the result text and
                                // for ADD_FOOD_END. It is 1 when pollution happened, 2 when fish
                                // were added without pollution, and 0 when neither happened.
                                addFoodWordFocus_ = 1;

                            }

                            if ((addFoodWordFocus_ == 0) && (0 < playFish))
                            {
                                addFoodWordFocus_ = 2;
                            }
                            addFoodEndFontAnime_ = 200;
                            addFoodExeNum_ = ADD_FOOD_THROW_END;
                        }
                    }
                    else if (addFoodExeNum_ == ADD_FOOD_THROW_END)
                    {
                        gc_.setSoftLabel("", "");
                        // The balloon counter increases on every call and wraps through
                        // int.MaxValue, so it never overflows into negative values.
                        addFoodNewFishBalloonCount_ = (addFoodNewFishBalloonCount_ + 1) % int.MaxValue;
                        // Dropping 15 per call from 200 means the value first falls below zero on
                        // the 14th call, since 200 - 15 * 14 = -10. Only from then on is the
                        // select key read.
                        addFoodEndFontAnime_ -= 15;
                        if (addFoodEndFontAnime_ < 0)
                        {
                            addFoodEndFontAnime_ = 0;
                            if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                            {
                                int testcount = 0;
                                // When no fish are added, the select key goes straight to
                                // ADD_FOOD_END. Otherwise each species that gains fish gets a
                                // staggered delay of 200, 400, 600 and so on in slot order, and
                                // the others are marked -1.
                                for (int i = 0; i < addFoodAddFish_.Length; i++)
                                {
                                    testcount += addFoodAddFish_[i];
                                    if (AppData.DEBUG_PRINT)
                                    {
                                        Console.WriteLine("fish add" + addFoodAddFish_[i]);
                                    }
                                }



                                addFoodExeNum_ = ADD_FOOD_END;
                                if (0 < testcount)
                                {
                                    addFoodAddFishAnime_ = new int[addFoodAddFish_.Length];
                                    int plusAnimeCount=1;
                                    for (int i = 0; i < addFoodAddFishAnime_.Length; i++)
                                    {
                                        if (0 < addFoodAddFish_[i])
                                        {
                                            addFoodAddFishAnime_[i] = 200 * plusAnimeCount++;
                                        }
                                        else
                                        {
                                            addFoodAddFishAnime_[i] = -1;
                                        }
                                    }

                                    addFoodExeNum_ = ADD_FOOD_RESULT;
                                }
                            }
                        }
                    }
                    else if (addFoodExeNum_ == ADD_FOOD_RESULT)
                    {
                        // Each delay drops by 15 per call, and the sound plays on the call where
                        // it reaches 0 or below. Example: 200 finishes on the 14th call and 400 on
                        // the 27th. Entries at 0 or below count as done.
                        int endCount = 0;
                        for (int i = 0; i < addFoodAddFishAnime_.Length; i++)
                        {
                            if (addFoodAddFishAnime_[i] <= 0)
                            {
                                addFoodAddFishAnime_[i] = 0;
                                endCount++;
                            } 
                            else
                            {
                                addFoodAddFishAnime_[i] -= 15;
                                if (addFoodAddFishAnime_[i] <= 0)
                                {
                                    ap_.sndManager.playSe(AppData.SE_7);
                                }
                            }
                        }
                        // Only after every delay has run out are the added fish written into the
                        // slot counts. At that point the panel's parameters rise by each species'
                        // per-fish values times the number added.
                        if (addFoodAddFishAnime_.Length <= endCount)
                        {
                            for (int i = 0; i < selectPanel_.setFishInfo.Count; i++)
                            {
                                int[] nowSet = (int[])selectPanel_.setFishInfo[i];
                                nowSet[MapChip2.SET_FISH_INFO_FISH_NUM] += addFoodAddFish_[i];
                                Fish nowFish = ap_.defFishData[nowSet[MapChip2.SET_FISH_INFO_FISH_ID]];
                                selectPanel_.defParamSightseeing += nowFish.addParamSightseeing * addFoodAddFish_[i];
                                selectPanel_.defParamNature += nowFish.addParamNature * addFoodAddFish_[i];
                                selectPanel_.defPramaPopular += nowFish.addPramaPopular * addFoodAddFish_[i];
                            }
                            addFoodExeNum_ = ADD_FOOD_RESULT_END;
                        }
                    }
                    else if (addFoodExeNum_ == ADD_FOOD_RESULT_END)
                    {
                        // The result stays on screen until the select key is pressed.
                        if (gc_.getKeyD(MyCanvas.KEY_SELECT))
                        {
                            addFoodExeNum_ = ADD_FOOD_END;
                        }
                    }
                    else if (addFoodExeNum_ == ADD_FOOD_ERR)
                    {
                        int state = selectMapChipDialog.process();

                        if (state == EventWindow.RETURN_STATE_DIALOG_YES)
                        {
                            selectMapChipDialog = null;
                            addFoodExeNum_ = ADD_FOOD_END;
                        }
                    }

                    // ADD_FOOD_END drops the food objects, splashes, planned additions and the
                    // FishAreaManager, resets the step, and returns to the menu. Only then are the
                    // follow-up events checked.
                    if (addFoodExeNum_ == ADD_FOOD_END)
                    {
                        addFoods_ = null;
                        addFoodSplash_ = null;

                        ap_.fishAreaMana = null;
                        addFoodAddFish_ = null;
                        addFoodExeNum_ = ADD_FOOD_INIT;
                        selectMapChipExeNum_ = SELECT_MAP_CHIP_SELECT;
                        // The first-pollution event, when allowed, returns at once. In that case
                        // the new-fish events are not checked on this visit.
                        if (addFoodWordFocus_ == 1)
                        {
                            if (ap_.checkExeEvent(AppData.EVENT_FIRST_POLLUTION))
                            {
                                ap_.exeFixedEvent(AppData.EVENT_FIRST_POLLUTION);
                                    return SELECT_MAP_CHIP_RETURN_STATE_THIS;
                            }
                        }

                        // When new fish appeared, the first-new-fish event runs if checkExeEvent
                        // allows it, and the method returns. Otherwise the second new-fish event
                        // is started.
                        if (addFoodAddFishCheck_)
                        {
                            if (ap_.checkExeEvent(AppData.EVENT_FIRST_NEW_FISH))
                            {
                                ap_.exeFixedEvent(AppData.EVENT_FIRST_NEW_FISH);
                                flashDrawFlag_ = true;
                                return SELECT_MAP_CHIP_RETURN_STATE_THIS;
                            }
                            else
                            {
                                ap_.exeFixedEvent(AppData.EVENT_SECOND_NEW_FISH);
                            }
                        }
                    }
                }
            }


            // SELECT_MAP_CHIP_END lasts only until the end of the call: it is turned back into
            // INIT here, so the next entry rebuilds the panel and menu from scratch.
            if (selectMapChipExeNum_ == SELECT_MAP_CHIP_END)
            {
                selectMapChipExeNum_ = SELECT_MAP_CHIP_INIT;
            }

            return newState;
        }
    }
}
