/*
 * Draws the field map screen and runs the step-by-step result of a finished work. drawMap first
 * clamps the player's food stock and work point, then rebuilds the panel sheet when needed and
 * draws the cursor and current-panel highlight through the map cameras. It then adds the overlay
 * chosen by proExeNum_ and ends with the first queued event window. insertGameObject, Zsort and
 * ZSrotListClear fill, order and reset the rows of ZSrotList, a table keyed by each object's Y
 * position. proWorkEnd is a state machine that is called repeatedly and keeps its progress in
 * workEndExeNum_ and the other workEnd fields. It works out the parameter gains, counts down their
 * animation and applies them on a key press, then shows the level-up pages and may place a card in
 * a fishing area. It then returns to WORK_END_PRO_INIT and returns true.
 */
using UnityEngine;
using mySystem;
using mySystem.ui;
using mySystem.lib.geom;
using mySystem.io;
using System.Collections.Generic;
using appli;
using appli.obj;
using appli.objectBase;
using appli.script;
using appli.surface;

namespace appli.resource {
    public partial class FieldMapManager{

        //*********************************************//
        //　メソッド
        //*********************************************//
        public void drawMap(mySystem.ui.Graphics g) {

            //****************************************//
            //　デバックのため各ステート
            //****************************************//
            if (ap_.player.stateList[Player.STATE_FOOD_STOCK] < 0) {
                // This runs on every draw, so a value changed elsewhere between frames is pulled
                // back into 0..999 before anything shows it. For example, a food stock of -5
                // becomes 0.
                ap_.player.stateList[Player.STATE_FOOD_STOCK] = 0;
            }
            // The upper bound matches the 999 cap that proWorkEnd uses for panel parameters. For
            // example, a stock of 1200 is stored back as 999.
            if (999 < ap_.player.stateList[Player.STATE_FOOD_STOCK]) {
                ap_.player.stateList[Player.STATE_FOOD_STOCK] = 999;
            }
            // The work point gets the same 0..999 clamp as the food stock.
            if (ap_.player.stateList[Player.STATE_WORK_POINT] < 0) {
                ap_.player.stateList[Player.STATE_WORK_POINT] = 0;
            }
            if (999 < ap_.player.stateList[Player.STATE_WORK_POINT]) {
                ap_.player.stateList[Player.STATE_WORK_POINT] = 999;
            }

            //****************************************//
            //　マップの描画
            //****************************************//
            bool chkFlag = false;

            //****************************************//
            //　実行を更新したら、プレイ状態を確認する
            //****************************************//
            if (proExeNum_ != oldExeNum_) {
                // Recording the new state means updatePlayPoint runs once per change of proExeNum_
                // rather than on every frame.
                oldExeNum_ = proExeNum_;
                ap_.updatePlayPoint();
                chkFlag = true;
            }
            // From here on, chkFlag is true in every state except PRO_FISHING, whatever the
            // comparison above found.
            chkFlag = true;
            if (proExeNum_ == PRO_FISHING) {
                //　友達を釣ってるときはオフスクリーン書き直さない
                chkFlag = false;
            }
            // The panel sheet is drawn in map select or card mode, after a one-off request through
            // updateOffscreenMapFlag, or whenever chkFlag holds. The second argument tells
            // drawPanelMap whether a rebuild is wanted.
            if (proExeNum_ == PRO_MAP_SELECT ||
                proExeNum_ == PRO_USE_CARD_MODE ||
                updateOffscreenMapFlag ||
                chkFlag) {
                //　パネルシート
                drawPanelMap(g, chkFlag || updateOffscreenMapFlag);
                // Clearing the flag after use makes a single request, such as the level-up in
                // proWorkEnd, cause just one rebuild.
                updateOffscreenMapFlag = false;

            // The clip keeps the panel sheet, cursor and highlight inside the map view rectangle
            // until setDefDrawArea restores the full area.
            gc_.setClip(g, MAP_VIEW_AREA_X, MAP_VIEW_AREA_Y, MAP_VIEW_AREA_W, MAP_VIEW_AREA_H);
            // The panel camera is applied first. It is then replaced by curCamera_, so the cursor
            // and highlight drawn below are positioned by the cursor camera.
            MyCanvas.setCamera(panleCamera_);

                //　カメラを描画
                MyCanvas.useCamera();
                // From this point on, useCamera applies curCamera_ and no longer panleCamera_.
                MyCanvas.setCamera(curCamera_);

            //　カメラを描画
                MyCanvas.useCamera();
                //　カレントの描画
                if (proExeNum_ != PRO_USE_CARD_MODE &&
                    cursorInvisibleCount_ < 32) {
                    // The current scale is saved so the map scale is applied only while the
                    // highlight and cursor are drawn, and restored right after.
                    int otX2 = g.getScale();
                    // The ratio is treated as a percentage. For example, scale_ 200 with a ratio
                    // of 50 gives 200 * 50 / 100 = 100.
                    g.scale(scale_ * view_.getScaleRatio() / 100, false);
                    //　下部のパネル情報に背景をつける
                    MapChip2 mp = getMapChip(arrayPos_.x, arrayPos_.y);
                // The highlight is skipped on plain road chips unless their chipType is 31. A null
                // chip, for example outside the map, draws nothing.
                if (mp != null) {
                    if (mp.defType != MapChip2.DEF_TYPE_ROAD ||
                        mp.chipType == 31) {
                            // This converts the grid position into a diamond layout, where each
                            // axis moves diagonally. For example, x=3, y=1 gives wk_x = 2 * STEP_X
                            // and wk_y = 4 * STEP_Y.
                            int wk_x = arrayPos_.x * MapChip2.STEP_X - arrayPos_.y * MapChip2.STEP_X;
                            int wk_y = arrayPos_.y * MapChip2.STEP_Y + arrayPos_.x * MapChip2.STEP_Y;
                            // This copies a 64x31 region from the select-panel image, offset by
                            // (8, 4) from the chip's projected corner.
                            gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_SELECT_PANEL),
                                        wk_x + 8,
                                        wk_y + 4, 0, 0, 64, 31);
                        }
                    }
                    // curDrawPos_ is divided by 4096 to get the drawing coordinate. For example,
                    // 40960 maps to 10. The 12x18 cursor comes from the common image at (136, 31).
                    gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_COMMON), curDrawPos_.x / 4096, curDrawPos_.y / 4096, 136, 31, 12, 18);
                    // This restores the scale saved in otX2, so the panel info below is drawn at
                    // the normal size.
                    g.scale(otX2);

                    //　現在地のパネル情報を表示
                if (mp != null) {
                    if (mp.defType != MapChip2.DEF_TYPE_ROAD ||
                        mp.chipType == 31) {
                            // The camera is switched off so the panel info bar is drawn in screen
                            // coordinates. It is switched back on afterwards so the unuseCamera
                            // below still pairs with an active camera.
                            MyCanvas.unuseCamera();
                            drawUpBarPanelInfo(g, mp, false);
                            MyCanvas.useCamera();
                        }
                    }
                }
                // This ends camera use for the map layer before the overlays, which are drawn in
                // screen space.
                MyCanvas.unuseCamera();
            // This undoes the map-view clip set above, so overlays can cover the whole screen.
            MyCanvas.setDefDrawArea(g);
            }

            //****************************************//
            //　パネル選択中
            //****************************************//
            if (proExeNum_ == PRO_SELECT_MAP_CHIP) {
                // Each overlay below is drawn after the map, so it appears on top. Which one is
                // drawn depends on proExeNum_.
                drawSelectMapChip(g);
            }

            //****************************************//
            //　作業選択中
            //****************************************//
            if (proExeNum_ == PRO_WORK_SELECT) {
                // The work selection overlay appears only while proExeNum_ is PRO_WORK_SELECT.
                drawWorkSelect(g);
            }

            //****************************************//
            //　ツアー作成
            //****************************************//
            if (proExeNum_ == PRO_CREATE_TOUR) {
                // The tour creation screen is drawn over the map in the same way.
                drawCreateTour(g);
            }

            //****************************************//
            //　マップモードでのメニュー描画
            //****************************************//
            if (proExeNum_ == PRO_MENU_MODE) {
                // The info window is shifted up 18 pixels. The offset is reset to 0 before
                // ap_.drawMenu, so the menu itself is not shifted.
                gc_.setOffsetPos(0, -18);
                // This places the 50-pixel-high window 15 pixels above the soft-key area. For
                // example, a game height of 320 with a soft-key height of 20 gives my = 235.
                int my = view_.getGameHeight() - view_.getSideSoftHeight() - 15 - 50;
                gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_ALL_INFO_WINDOW), 0, my, 0, 0, 240, 50);
                // The number of humans is drawn right-anchored at x 75, using 7x9 digit cells
                // taken from (0, 50) of the same info-window image.
                AppData.drawNumImage(g, ap_.getCommonImg(AppData.COMMON_IMG_ALL_INFO_WINDOW), "" + humans_.Count, 75, my + 36, 0, 50, 7, 9, 0, AppData.ANCHOR_RIGHT);
                // A 9x9 glyph from (70, 50) is drawn at x 75, right where the right-anchored count
                // ends.
                gc_.drawImage(g, ap_.getCommonImg(AppData.COMMON_IMG_ALL_INFO_WINDOW), 75, my + 36, 70, 50, 9, 9);

                // The three map parameters use the same digit strip and are right-aligned at x
                // 133, 183 and 233.
                AppData.drawNumImage(g, ap_.getCommonImg(AppData.COMMON_IMG_ALL_INFO_WINDOW), "" + mapNowParam_[PARAM_SIGHTSEEING], 133, my + 36, 0, 50, 7, 9, 0, AppData.ANCHOR_RIGHT);
                AppData.drawNumImage(g, ap_.getCommonImg(AppData.COMMON_IMG_ALL_INFO_WINDOW), "" + mapNowParam_[PARAM_NATURE], 183, my + 36, 0, 50, 7, 9, 0, AppData.ANCHOR_RIGHT);
                AppData.drawNumImage(g, ap_.getCommonImg(AppData.COMMON_IMG_ALL_INFO_WINDOW), "" + mapNowParam_[PARAM_POPULAR], 233, my + 36, 0, 50, 7, 9, 0, AppData.ANCHOR_RIGHT);
                // The offset is reset so the later drawing is not shifted.
                gc_.setOffsetPos(0, 0);

                // The menu is drawn after the info window so it sits on top of it.
                ap_.drawMenu(g);
            }

            //****************************************//
            //　ツアー保存
            //****************************************//
            if (proExeNum_ == PRO_SAVE ||
                proExeNum_ == PRO_MAP_SELECT) {
                // Saving and map selection share the system menu drawing.
                ap_.drawSystemMenu(g);
            }

            //****************************************//
            //　カード利用モード
            //****************************************//
            if (proExeNum_ == PRO_USE_CARD_MODE) {
                // In card mode the cursor and highlight were skipped above, so this overlay is
                // what shows the current choice.
                drawUseCard(g);
            }

            //****************************************//
            //　ツアー詳細
            //****************************************//
            if (proExeNum_ == PRO_TOUR_DELETE_CHECK) {
                // The tour details are drawn while deletion of a tour is being confirmed.
                drawTourDetails(g);
            }

            //****************************************//
            //　作業終了
            //****************************************//
            if (proExeNum_ == PRO_WORK_END) {
                // The result screen is drawn while proWorkEnd steps through its states under
                // PRO_WORK_END.
                drawWorkEnd(g);
            }

            //****************************************//
            //　魚釣り
            //****************************************//
            if (proExeNum_ == PRO_FISHING ||
                updataFishingArea) {
                // The flag is cleared only when fishArea_ exists, so a redraw request made before
                // the area is created stays pending.
                if (fishArea_ != null) {
                    fishArea_.draw(g);
                    updataFishingArea = false;
                }
            }

            //****************************************//
            //　イベント描画
            //****************************************//
            if (0 < ap_.subEvent.Count) {
                // Only the first queued event window is drawn. The others wait until it has been
                // removed from ap_.subEvent.
                EventWindow eventWin = (EventWindow)ap_.subEvent[0];
                eventWin.draw(g);
            }
        }

        //*****************************************************//
        //　並び替え必要なオブジェクトの登録
        //*****************************************************//
        private void insertGameObject(int type, int id, int pos_x, int width, int pos_y, int angle, bool flag) {
            //　招待できる人数の上限は設けたいので…
            if (ZSrotList.Length - 1 < ZsortCount_ + 1) {
                // Inserts stop once ZsortCount_ reaches ZSrotList.Length - 1, so at most Length -
                // 1 rows are filled. For example, with 10 rows the ninth insert is the last one
                // accepted.
                return;
            }
            //　描画オフセットを含めた値に…
            int X = pos_x + MyCanvas.drawOffsetPos_x;
            int Y = pos_y + MyCanvas.drawOffsetPos_y;

            // Each row is filled in place. Its sort key, GOBJP_POS_Y, is pos_y exactly as passed.
            ZSrotList[ZsortCount_][GOBJP_TYPE] = type;
            ZSrotList[ZsortCount_][GOBJP_ID] = id;
            ZSrotList[ZsortCount_][GOBJP_POS_Y] = pos_y;
            ZSrotList[ZsortCount_][GOBJP_ANGLE] = angle;
            // The count moves on only after the row is complete, so ZsortCount_ always equals the
            // number of rows filled this frame.
            ZsortCount_++;
        }

        //　ソート実行
        private void Zsort() {
            // This orders the rows by their GOBJP_POS_Y column. It should run after all
            // insertGameObject calls for the frame.
            MyCanvas.qSort(ZSrotList, GOBJP_POS_Y, true);
        }

        private void ZSrotListClear() {
            // Every cell is reset to -1, including rows past ZsortCount_, so no row keeps data
            // from a previous frame.
            for(int j=0;j<ZSrotList.Length;j++) {
                for(int i=0;i<ZSrotList[j].Length;i++) {
                    ZSrotList[j][i] = -1;
                }
            }
            // Resetting the counters makes the next insertGameObject write to row 0 again.
            ZsortCount_ = 0;
            maxSortNum_ = 0;
        }

        //　作業終了演算専用ルーチン
        private bool proWorkEnd() {
            //　初期セットアップ
            if (workEndExeNum_ == WORK_END_PRO_INIT) {
                // Both soft-key labels are cleared while the result is shown.
                gc_.setSoftLabel(string.Empty, string.Empty);
                // There is one countdown per parameter. Index j lines up with the WorkList.ADD_*
                // slots of workEndAddPoint_.
                workEndAnimeCount_ = new int[3];
                workLvAnimeCount_ = 0;
                workEndLvUpCheck = false;

                //　作業の終了は親パネルで評価する
                MapChip2 mp = null;
                // The result is judged on the parent panel. If there is none, the chip itself is
                // used, and the code after this assumes the fallback is not null.
                mp = getParentPanel(workEndArrayPos_.x, workEndArrayPos_.y);
                if (mp == null) {
                    mp = getMapChip(workEndArrayPos_.x, workEndArrayPos_.y);
                }

                //　上昇前の値を保持しておく
                workEndOrgPoint_ = new int[3];
                // These are the parameter values before the gain, kept for the result display.
                workEndOrgPoint_[0] = mp.defParamSightseeing;
                workEndOrgPoint_[1] = mp.defParamNature;
                workEndOrgPoint_[2] = mp.defPramaPopular;

                mp.workTime = 0;
                mp.workOldTime = 0;
                //　作業中フォーカスのもとになるイベントタイプは保持しておく
                workEndChipFocus_ = mp.workFocus;
                //　作業を終えたので…
                mp.workFocus = AppData.ERR_NUM;

                //　接続パネルを洗いざらい検索する
                List<System.Object> List = new List<System.Object>();
                // This collects every fishing-area chip that shares mp.connectID and clears their
                // work state too. initSearchFlag follows each search so the next search starts
                // with fresh marks.
                searchEqualDefTypeChip(List, MapChip2.DEF_TYPE_FISHING_AREA, mp.connectID, mp.Apos.x, mp.Apos.y);
                //　初期化
                initSearchFlag();
                for (int j = 0; j < List.Count; j++) {
                    MapChip2 workMp = (MapChip2)List[j];
                    workMp.workTime = 0;
                    workMp.workOldTime = 0;
                    workMp.workFocus = AppData.ERR_NUM;
                }

                //　+される値をコピーしておく
                workEndAddPoint_ = new int[3];
                // These base gains are copied so the bonuses below can scale them without touching
                // the shared work list entry.
                workEndAddPoint_[WorkList.ADD_SIGHTSEEING] = ap_.workList[workEndChipFocus_].addPoint[WorkList.ADD_SIGHTSEEING];
                workEndAddPoint_[WorkList.ADD_POPULAR] = ap_.workList[workEndChipFocus_].addPoint[WorkList.ADD_POPULAR];
                workEndAddPoint_[WorkList.ADD_NATURE] = ap_.workList[workEndChipFocus_].addPoint[WorkList.ADD_NATURE];

                //　接続が色々考えられてないので適当実装
                List<System.Object> searcheList = new List<System.Object>();
                // This finds the panels connected to the worked panel. Their connectAddParam
                // values add up to the connection bonus percentage.
                searchConnectChip(searcheList, mp.connectID, workEndArrayPos_.x, workEndArrayPos_.y);
                initSearchFlag();
                int ratio = 0;
                // The worked panel itself is skipped. A fishing area counts only through its
                // parent chip, so a multi-chip area adds its bonus once. For example, neighbours
                // with 10 and 20 give a ratio of 30.
                for (int j = 0; j < searcheList.Count; j++) {
                    MapChip2 workSeaMp = (MapChip2)searcheList[j];
                    if (mp.Apos.x == workSeaMp.Apos.x &&
                        mp.Apos.y == workSeaMp.Apos.y) {
                    } else {
                        if ((workSeaMp.defType == MapChip2.DEF_TYPE_FISHING_AREA &&
                            workSeaMp.fishingAreaParent == AppData.YES) ||
                            workSeaMp.defType != MapChip2.DEF_TYPE_FISHING_AREA) {
                            ratio += ap_.panelEventList[workSeaMp.getEventType()].connectAddParam;
                        }
                    }
                }
                workEndConnectAddRatio_ = ratio;
                if (AppData.DEBUG_PRINT) {
                    System.Console.WriteLine("connect add=" + ratio);
                }

                //　接続ボーナスが取れるか
                if (0 < ratio) {
                    // The flag records whether any connection bonus applies. It is cleared again
                    // below if the panel is at its top level or nothing rises.
                    workEndConnectAddFlag_ = AppData.YES;
                } else {
                    workEndConnectAddFlag_ = AppData.NO;
                }

                //　大ボーナス考える
                workEndBigBonusType = 0;
                // If tmpR is below 45 the rate stays 100. From 45 to 74 it is 120, from 75 to 94
                // it is 135, and at 95 or more it is 200 with big bonus type 2.
                int tmpR = gc_.getRandInt(100);
                int bonusRate = 100;
                if (45 <= tmpR) {
                    bonusRate = 120;
                }
                if (75 <= tmpR) {
                    bonusRate = 135;
                    workEndBigBonusType = 0;
                }

                if (95 <= tmpR) {
                    workEndBigBonusType = 2;
                    bonusRate = 200;
                }
                if (AppData.DEBUG_PRINT) {
                    System.Console.WriteLine("work end add rate=" + bonusRate);
                }

                //　接続ボーナスから乗算する
                ratio += 100;
                if (0 < ratio) {
                        for (int j = 0; j < workEndAddPoint_.Length; j++) {
                            // Integer division truncates here. For example, a gain of 10 at 130
                            // becomes 13, and the 120 rate then makes it 13 * 120 / 100 = 15.
                            workEndAddPoint_[j] = workEndAddPoint_[j] * ratio / 100;
                        }
                }

                //　大ボーナス乗算する
                for (int j = 0; j < workEndAddPoint_.Length; j++) {
                    workEndAddPoint_[j] = workEndAddPoint_[j] * bonusRate / 100;
                }

                //　レベルが上げられない施設の場合は調整する。
                if (mp.getLv() == PanelData.MAX_LV - 1) {
                    workEndBigBonusType = 0;
                    workEndConnectAddFlag_ = AppData.NO;
                    int workR = gc_.getRandInt(2);
                    workEndAddPoint_[WorkList.ADD_SIGHTSEEING] = workR;
                    workEndAddPoint_[WorkList.ADD_POPULAR] = workR;
                    workEndAddPoint_[WorkList.ADD_NATURE] = workR;
                }

                //　上昇した結果値がMAXを超える場合は加算値を調整
                if (999 <= mp.defParamSightseeing + workEndAddPoint_[WorkList.ADD_SIGHTSEEING]) {
                    // The gain is trimmed so the sum stops at 999. For example, 990 plus 15
                    // becomes a gain of 9.
                    workEndAddPoint_[WorkList.ADD_SIGHTSEEING] = 999 - mp.defParamSightseeing;
                }
                if (999 <= mp.defPramaPopular + workEndAddPoint_[WorkList.ADD_POPULAR]) {
                    workEndAddPoint_[WorkList.ADD_POPULAR] = 999 - mp.defPramaPopular;
                }
                if (999 <= mp.defParamNature + workEndAddPoint_[WorkList.ADD_NATURE]) {
                    workEndAddPoint_[WorkList.ADD_NATURE] = 999 - mp.defParamNature;
                }

                //　MAX超えてたら、そのまま処理は行わない
                if (999 <= mp.defParamSightseeing) {
                    // Values already at 999 or above would give a zero or negative trimmed gain,
                    // so the gain is forced to 0.
                    workEndAddPoint_[WorkList.ADD_SIGHTSEEING] = 0;
                }
                if (999 <= mp.defPramaPopular) {
                    workEndAddPoint_[WorkList.ADD_POPULAR] = 0;
                }
                if (999 <= mp.defParamNature) {
                    workEndAddPoint_[WorkList.ADD_NATURE] = 0;
                }

                //　作業によるアニメーションはプラスされるコースがあるか。
                int addTypeCount = 0;
                // Only strictly positive gains count. A gain of 0 from the top-level roll leaves
                // nothing to animate.
                for (int j = 0; j < workEndAddPoint_.Length; j++) {
                    if (0 < workEndAddPoint_[j]) addTypeCount++;
                }
                //　上昇するパラメータがない
                if (addTypeCount <= 0) {
                    workEndConnectAddFlag_ = AppData.NO;
                    workEndNotUpFlag_ = AppData.NO;
                //　上昇するパラメータがある
                } else {
                    workEndNotUpFlag_ = AppData.YES;
                }

                //　アニメを調整
                for (int j = 0; j < workEndAnimeCount_.Length; j++) {
                    // The countdown depends on the work list's base gain, not the adjusted one.
                    // The starts are staggered at 200, 400 and 600, and -1 means the slot has no
                    // animation.
                    if (0 < ap_.workList[workEndChipFocus_].addPoint[j]) {
                        workEndAnimeCount_[j] = 200 * (j+1);
                    } else {
                        workEndAnimeCount_[j] = -1;
                    }
                }
                //　レベルアップ更新ポイント
                workEndLvUpWorkPoint_ = 0;
                // These stay 0 unless the level actually changes in WORK_END_PRO_SELECT.
                workEndLvUpFoodPoint_ = 0;

                //　表情をOFFにして
                workerHappy_ = new ObjectBase(ObjectBase.OBJ_TYPE_NONE);

                //　アニメ開始
                workEndExeNum_ = WORK_END_PRO_ANIME;
            }

            //　作業結果アニメ
            if (workEndExeNum_ == WORK_END_PRO_ANIME) {
                // With no positive gain the countdown is skipped and the state moves straight to
                // WORK_END_PRO_SELECT.
                bool flag = false;
                int chkCount = 0;
                //　パラメータの上昇ポイントがないとアニメしない。
                for (int j = 0; j < workEndAddPoint_.Length; j++) {
                    if (0 < workEndAddPoint_[j]) {
                        flag = true;
                    }
                }
                if (flag) {
                    for (int j = 0; j < workEndAnimeCount_.Length; j++) {
                        // A finished or unused slot (-1) is pinned at 0 and counted as done. Once
                        // all three are done, the state moves on.
                        if (workEndAnimeCount_[j] <= 0) {
                            workEndAnimeCount_[j] = 0;
                            chkCount++;
                        } else {
                            // At 15 per call, the 200, 400 and 600 starts finish after 14, 27 and
                            // 40 calls. The sound plays on the call where each one crosses zero.
                            workEndAnimeCount_[j] -= 15;
                            if (workEndAnimeCount_[j] <= 0) {
                                ap_.sndManager.playSe(AppData.SE_7);
                            }
                        }
                    }
                }
                if (workEndAnimeCount_.Length <= chkCount ||
                    !flag) {
                    workEndExeNum_ = WORK_END_PRO_SELECT;
                }

            } else if (workEndExeNum_ == WORK_END_PRO_SELECT) {
                //　上昇結果があれば、喜ぶアニメにしておく
                if (workEndNotUpFlag_ == AppData.YES) {
                    // The happy animation is requested on each call while waiting for the key, and
                    // only when some gain exists.
                    workerHappy_.playAnime(AppData.workerAnime, AppData.WORKER_ANIME_HAPPY, 6, true);
                }

                //　上昇終了
                if (gc_.getKeyD(MyCanvas.KEY_SELECT)) {
                    //　実際にプラスする
                    MapChip2 mp = getParentPanel(workEndArrayPos_.x, workEndArrayPos_.y);
                    // The same parent-or-self rule as in INIT picks the panel that receives the
                    // gains.
                    if (mp == null) {
                        mp = getMapChip(workEndArrayPos_.x, workEndArrayPos_.y);
                    }

                    // The level and open work list are captured before the gain is added, so a
                    // level change and newly opened works can be detected afterwards.
                    int orgLv = mp.getLv();
                    int[] orgOpenWorkList = getOpenWorkList();

                    //　プラスする前の生成点数を算出
                    int orgWorkPoint = 0;
                    int orgFoodPoint = 0;
                    // An entry counts when it is not -1 and its harvestGetLv minus 1 is at most
                    // the current level. For example, harvestGetLv 2 is counted from level 1
                    // upward.
                    for (int j = 0; j < ap_.panelEventList[mp.getEventType()].harvestList.Length; j++) {
                        if (ap_.panelEventList[mp.getEventType()].harvestList[j] != -1 &&
                            ap_.panelEventList[mp.getEventType()].harvestGetLv[j] - 1 <= mp.getLv()) {
                            int workNo = ap_.panelEventList[mp.getEventType()].harvestList[j];
                            workNo = PanelData.harvestTypeList[workNo];
                            if (workNo == MapChip2.HARVEST_TYPE_WORK_POINT) {
                                orgWorkPoint += ap_.panelEventList[mp.getEventType()].harvestRate[j];
                            }
                            if (workNo == MapChip2.HARVEST_TYPE_FOOD_POINT) {
                                orgFoodPoint += ap_.panelEventList[mp.getEventType()].harvestRate[j];
                            }
                        }
                    }
                    if (AppData.DEBUG_PRINT) {
                        System.Console.WriteLine("old work=" + orgWorkPoint);
                        System.Console.WriteLine("old food=" + orgFoodPoint);
                    }

                    //　プラスする
                    mp.defParamSightseeing += workEndAddPoint_[WorkList.ADD_SIGHTSEEING];
                    mp.defPramaPopular += workEndAddPoint_[WorkList.ADD_POPULAR];
                    mp.defParamNature += workEndAddPoint_[WorkList.ADD_NATURE];
                    // The caps from INIT already limit the gains, and these clamps keep the stored
                    // values at or below 999 regardless.
                    if (999 <= mp.defParamSightseeing) {
                        mp.defParamSightseeing = 999;
                    }
                    if (999 <= mp.defPramaPopular) {
                        mp.defPramaPopular = 999;
                    }
                    if (999 <= mp.defParamNature) {
                        mp.defParamNature = 999;
                    }

                    //　パネルレベルアップ
                    if (orgLv != mp.getLv()) {

                        //　新開放ワークがあるかチェックしておく
                        int[] newOpenWorkList = getOpenWorkList();
                        // The old and new lists are compared index by index. Any slot that differs
                        // marks newly opened work.
                        workEndNewOpenWork_ = AppData.NO;
                        for (int j = 0; j < newOpenWorkList.Length; j++) {
                            if (orgOpenWorkList[j] != newOpenWorkList[j]) {
                                if (AppData.DEBUG_PRINT) {
                                    System.Console.WriteLine("old=" + orgOpenWorkList[j]);
                                    System.Console.WriteLine("new=" + newOpenWorkList[j]);
                                }
                                workEndNewOpenWork_ = AppData.YES;
                            }
                        }

                        //　プラスされた後の生成点数を算出
                        int newWorkPoint = 0;
                        int newFoodPoint = 0;
                        // The same rule as before is re-evaluated at the new level, so entries
                        // unlocked by the level-up are now included.
                        for (int j = 0; j < ap_.panelEventList[mp.getEventType()].harvestList.Length; j++) {
                            if (ap_.panelEventList[mp.getEventType()].harvestList[j] != -1 &&
                                ap_.panelEventList[mp.getEventType()].harvestGetLv[j] - 1 <= mp.getLv()) {
                                int workNo = ap_.panelEventList[mp.getEventType()].harvestList[j];
                                workNo = PanelData.harvestTypeList[workNo];
                                if (workNo == MapChip2.HARVEST_TYPE_WORK_POINT) {
                                    newWorkPoint += ap_.panelEventList[mp.getEventType()].harvestRate[j];
                                }
                                if (workNo == MapChip2.HARVEST_TYPE_FOOD_POINT) {
                                    newFoodPoint += ap_.panelEventList[mp.getEventType()].harvestRate[j];
                                }
                            }
                        }
                        // The differences drive page 2. For example, an old work total of 3 and a
                        // new one of 5 give 2.
                        workEndLvUpWorkPoint_ = newWorkPoint - orgWorkPoint;
                        workEndLvUpFoodPoint_ = newFoodPoint - orgFoodPoint;

                        //　生成ポイントが増えたら、新しい生成ポイントがつく．
                        if (workEndLvUpWorkPoint_ != 0 ||
                            workEndLvUpFoodPoint_ != 0) {
                            workEndNewHarvest_ = AppData.YES;
                        } else {
                            workEndNewHarvest_ = AppData.NO;
                        }
                        // workEndLvUpCheck was reset in INIT, so it is true only when this run
                        // changed the level.
                        workEndLvUpCheck = true;
                    }
                    if (workEndLvUpCheck) {
                        //　レベルアップが生じてる場合．
                        updateOffscreenMapFlag = true;
                        // The offscreen flag makes the next drawMap rebuild the panel sheet so the
                        // new level is shown.
                        workEndExeNum_ = WORK_END_PRO_LV_UP_PAGE_1;
                    } else {
                        //　レベルアップに伴う評価は発しない
                        workEndExeNum_ = WORK_END_PRO_END;
                    }
                }
            //　レベルアップウィンドウ演出ページ1
            } else if (workEndExeNum_ == WORK_END_PRO_LV_UP_PAGE_1) {
                // The key is ignored until the counter passes 52, so the page stays up for at
                // least 53 calls.
                workLvAnimeCount_++;
                //画面クリックされるとページ終了
                if (52 < workLvAnimeCount_) {
                    if (gc_.getKeyD(MyCanvas.KEY_SELECT)) {
                        workEndExeNum_ = WORK_END_PRO_END;
                        // Page 2 is shown only when there is newly opened work or a new harvest.
                        // Otherwise the flow ends here.
                        if (workEndNewOpenWork_ == AppData.YES ||
                            workEndNewHarvest_ == AppData.YES) {
                            workLvAnimeCount_ = 0;
                            workEndExeNum_ = WORK_END_PRO_LV_UP_PAGE_2;
                        }
                    }
                }
            //　レベルアップウィンドウ演出ページ2
            } else if (workEndExeNum_ == WORK_END_PRO_LV_UP_PAGE_2) {
                workLvAnimeCount_++;

                //画面クリックされているとページ終了
                if (52 < workLvAnimeCount_) {
                    if (gc_.getKeyD(MyCanvas.KEY_SELECT)) {

                        //　プレイヤのワークの状態を更新
                        for (int j = 0; j < ap_.workList.Length; j++) {
                            bool flag = false;
                            // For each work type not yet opened, every chip of the map is scanned.
                            // The work opens when some chip has the event type in term[0] and a
                            // level of at least term[1] - 1.
                            if (ap_.player.openWorkType[j] == AppData.ERR_NUM) {
                                for (int i = 0; i < ap_.fieldMapMana.mapData.Length; i++) {
                                    for (int k = 0; k < ap_.fieldMapMana.mapData[i].Length; k++) {
                                        if (ap_.workList[j].term[0] == ap_.fieldMapMana.mapData[i][k].getEventType() &&
                                            ap_.workList[j].term[1]-1 <= ap_.fieldMapMana.mapData[i][k].getLv()) {
                                            flag = true;
                                        }
                                    }
                                }
                            }

                            //　開放作業の条件を満たす場合は、プレイアブルになる
                            if (flag) {
                                // An opened work stores its own index in place of AppData.ERR_NUM.
                                ap_.player.openWorkType[j] = j;
                            }
                        }
                        workEndExeNum_ = WORK_END_PRO_END;
                    }
                }
            }
            
            if (workEndExeNum_ == WORK_END_PRO_END) {
                // Here the chip at workEndArrayPos_ itself is used, not its parent panel.
                MapChip2 mp = getMapChip(workEndArrayPos_.x, workEndArrayPos_.y);
                //　レベルアップ処理。レベルアップしても一回しかイベント発しない
                if (workEndLvUpCheck &&
                    ap_.checkExeEvent(AppData.EVENT_PANEL_LV)) {
                    // The level-up event fires only when checkExeEvent allows it and this run
                    // raised the level.
                    ap_.exeFixedEvent(AppData.EVENT_PANEL_LV);
                }

                //　カード発生確認
                if (AppData.DEBUG_PRINT) {
                    System.Console.WriteLine("rate=" + ap_.workList[workEndChipFocus_].cardCreateRate);
                }
                // The roll passes when it is at or below cardCreateRate. For example, a rate of 30
                // lets any roll from 0 through 30 through.
                if (gc_.getRandInt(100) <= ap_.workList[workEndChipFocus_].cardCreateRate) {
                    //　カード発生の作業だった場合にのみ実行
                    //　魚認定ができるパネルを探す
                    List<System.Object> searchList = new List<System.Object>();
                    for (int j = 0; j < mapData.Length; j++) {
                        for (int i = 0; i < mapData[j].Length; i++) {
                            // Only parent fishing chips that have at least one empty card slot
                            // (AppData.ERR_NUM) are candidates to receive the card.
                            MapChip2 workMp = getMapChip(i, j);
                            if (workMp != null &&
                                workMp.defType == MapChip2.DEF_TYPE_FISHING_AREA &&
                                workMp.fishingAreaParent == AppData.YES) {
                                //　空いている魚マップパネルを調べる
                                int searchCount = 0;
                                for (int k = 0; k < workMp.fishingAreaCardList.Length; k++) {
                                    if (workMp.fishingAreaCardList[k] == AppData.ERR_NUM) {
                                        searchCount++;
                                    }
                                }
                                if (0 < searchCount) {
                                    searchList.Add(mapData[j][i]);
                                }
                            }
                        }
                    }
                    if (AppData.DEBUG_PRINT) {
                        System.Console.WriteLine("area size=" + searchList.Count);
                    }
                    if (0 < searchList.Count) {
                        //アイテム捕獲の確立を上げて、それ以外の釣果を下げてあげないと
                        //アイテムが捕獲できないパネルが多くなるので！
                        int cardR = gc_.getRandInt(20);
                        int cardType = AppData.ERR_NUM;
                        if (cardR == 0) {
                            //　アイテムを求める
                            int classType_A = ap_.workList[workEndChipFocus_].cardCreateType_A;
                            if (AppData.DEBUG_PRINT) {
                                System.Console.WriteLine("class A=" + classType_A);
                            }
                            //　アイテムの絶対数を探る
                            for (int j = 0; j < WorkList.getCardClass.Length; j++) {
                                if (WorkList.getCardClass[j] == classType_A) {
                                    int workNum = ap_.player.cardList[WorkList.getCardType[j]][Player.CARD_STATE_HAVE_NUM];
                                    if (workNum <= WorkList.getCardAbsNum[j]) {
                                        //　取得数の絶対数を満たしていない場合のみセットアップ
                                        cardType = WorkList.getCardType[j];
                                    }
                                }
                            }
                        }
                        if (cardType == AppData.ERR_NUM) {
                            //　汎用性のある食材
                            cardR = gc_.getRandInt(100);
                            int classType = AppData.ERR_NUM;
                            // Rolls of 70 or less draw from class B, and higher rolls draw from
                            // class C.
                            if (cardR <= 70) {
                                //　釣果クラス
                                if (AppData.DEBUG_PRINT) {
                                    System.Console.WriteLine(cardR + ":card B");
                                }
                                classType = ap_.workList[workEndChipFocus_].cardCreateType_B;
                            } else {
                                //　入手不能
                                if (AppData.DEBUG_PRINT) {
                                    System.Console.WriteLine(cardR + ":card C");
                                }
                                classType = ap_.workList[workEndChipFocus_].cardCreateType_C;
                            }

                            //　釣果クラスのカードIDSを求める。
                            int infinityCount = 0;
                            // Indices are drawn at random until one of the wanted class is found.
                            // After 101 misses the loop gives up and leaves cardType as
                            // AppData.ERR_NUM.
                            while (true) {
                                int wk = gc_.getRandInt(WorkList.getCardType.Length);
                                if (WorkList.getCardClass[wk] == classType) {
                                    cardType = WorkList.getCardType[wk];
                                    break;
                                }
                                infinityCount++;
                                if (100 < infinityCount) {
                                    if (AppData.DEBUG_PRINT) {
                                        System.Console.WriteLine("get card infinity");
                                    }
                                    break;
                                }
                            }
                        }

                        //　カード発生
                        if (cardType != AppData.ERR_NUM) {
                            if (AppData.DEBUG_PRINT) {
                                System.Console.WriteLine("card type=" + ap_.cardList[cardType].name);
                            }
                            // The card notice is queued before the first-card event is checked.
                            addStewardWindow(AppData.STRTBL[AppData.STR_CARD_HASSEI], false, ObjectBase.HITUJI_TALK_TYPE_CARD_BIRTH);
                            //　最初にカードをゲットしたタイミングで発生する
                            if (ap_.checkExeEvent(AppData.EVENT_FIRST_GET_CARD)) {
                                ap_.exeFixedEvent(AppData.EVENT_FIRST_GET_CARD);
                            }

                            //　ランダムでパネル選択
                            int tgt_index = gc_.getRandInt(searchList.Count);
                            MapChip2 tgt_mp = (MapChip2)searchList[tgt_index];
                            for (int j = 0; j < tgt_mp.fishingAreaCardList.Length; j++) {
                                if (tgt_mp.fishingAreaCardList[j] == AppData.ERR_NUM) {
                                    //　カード発生
                                    tgt_mp.fishingAreaCardList[j] = cardType;
                                    tgt_mp.cardBalloonCount = MapChip2.BALLOON_COUNT;

                                    //　同種の魚マップを洗いざらい更新処理する
                                    List<System.Object> tmpList = new List<System.Object>();
                                    // Every chip linked to the chosen area gets the same card in
                                    // the same slot j and a new balloon count, so all chips of the
                                    // area show matching card lists.
                                    searchEqualDefTypeChip(tmpList, MapChip2.DEF_TYPE_FISHING_AREA, tgt_mp.connectID, tgt_mp.Apos.x, tgt_mp.Apos.y);
                                    //　初期化
                                    initSearchFlag();
                                    for (int i = 0; i < tmpList.Count; i++) {
                                        MapChip2 workMp = (MapChip2)tmpList[i];
                                        workMp.cardBalloonCount = MapChip2.BALLOON_COUNT;
                                        workMp.fishingAreaCardList[j] = cardType;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }

                // A fishing area spans several chips, so the work mark is cleared on each linked
                // chip as well as on mp.
                if (mp.defType == MapChip2.DEF_TYPE_FISHING_AREA) {
                    //　接続パネルを洗いざらい検索する
                    List<System.Object> List = new List<System.Object>();
                    searchEqualDefTypeChip(List, MapChip2.DEF_TYPE_FISHING_AREA, mp.connectID, mp.Apos.x, mp.Apos.y);
                    //　初期化
                    initSearchFlag();
                    for (int j = 0; j < List.Count; j++) {
                        MapChip2 workMp = (MapChip2)List[j];
                        workMp.workFocus = AppData.ERR_NUM;
                    }
                }

                //　パネルに終了マークが付与されているので削る
                mp.workFocus = AppData.ERR_NUM;
                //　次の結果待ちフラグを立てる
                workEndExeNum_ = WORK_END_PRO_INIT;
                return true;
            }
            return false;
        }
    }
}
