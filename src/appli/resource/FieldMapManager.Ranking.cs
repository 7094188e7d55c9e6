/*
 * Applies the effects of finished research and of newly reached rankings to the field map and the
 * player's state, and queues the windows that announce them. readBonusScript runs a research
 * entry's bonus commands and changes map chips, player state lists, card and item counts or
 * traffic counters. checkGetRanking tests the three ranking tracks through checkRanking and
 * records at most one new step per track. It then grants card rewards, queues ranking windows and
 * fixed events, and hands the chosen values to player.rankingShuffle. The open*Pro methods push
 * talk and event windows onto ap_.subEvent, so the order in which they are called is the order in
 * which the windows are queued. The stay-table methods keep stayTable_, a per-tile array of Human
 * slots, in step with humans_; resetStayTable indexes the slots by each Human's paradeNum.
 */
namespace appli.resource {
  using System;
  using System.Collections.Generic;
  using appli.obj;
  using appli.objectBase;
  using appli.script;
  using mySystem.ui;
  public partial class FieldMapManager {
    /// <summary>
    /// Runs every bonus command of research entry num in order. In each command, element 0 selects
    /// the effect and the later elements are its parameters. When skip is true, map unlocks are
    /// applied at once instead of being flagged for the panel-open effect. Returns true only if a
    /// tour-unlock command ran.
    /// </summary>
    public bool readBonusScript(int num, bool skip) {
      bool retFlag = false;
      for (int i = 0; i < ap_.researchList[num].bonusScript.Length; i++) {
        int[] bonus_scr = ap_.researchList[num].bonusScript[i];
        if (AppData.DEBUG_PRINT) {
          Console.WriteLine("bonus type=" + bonus_scr[0]);
        }
        // Each chip whose unLockNum equals bonus_scr[1] gets exactly one of two changes. Without
        // skip it is flagged to play its open effect later; with skip it is switched straight to
        // UNLOCK_STATE_OFF.
        if (bonus_scr[0] == Research.BONUS_SCR_MAP_OK) { //map unlock
          for (int y = 0; y < mapData.Length; y++) {
            for (int x = 0; x < mapData[y].Length; x++) {
              if (mapData[y][x].unLockNum == bonus_scr[1]) {
                if (!skip) {
                  mapData[y][x].panelOpenEffectFlag = AppData.YES;
                } else {
                  mapData[y][x].unLockState = MapChip2.UNLOCK_STATE_OFF;
                }
              }
            }
          }
        } else if (bonus_scr[0] == Research.BONUS_SCR_NEW_ROAD) { //new road
          // Changes chip type 24 to 25 and type 22 to 23 across the whole map. Neither result is
          // the other check's input, so each chip changes at most once per command.
          for (int y = 0; y < mapData.Length; y++) {
            for (int x = 0; x < mapData[y].Length; x++) {
              if (mapData[y][x].chipType == 24) {
                mapData[y][x].chipType = 25;
              }
              if (mapData[y][x].chipType == 22) {
                mapData[y][x].chipType = 23;
              }
            }
          }
        } else if (bonus_scr[0] == Research.BONUS_SCR_TRAIN) { //train
          for (int y = 0; y < mapData.Length; y++) {
            for (int x = 0; x < mapData[y].Length; x++) {
              // Chips of types 26, 27 and 28 only get the open-effect flag here; their type is
              // left unchanged.
              if (mapData[y][x].chipType == 26 ||
                  mapData[y][x].chipType == 27 ||
                  mapData[y][x].chipType == 28) {
                mapData[y][x].panelOpenEffectFlag = AppData.YES;
              }
            }
          }
        } else if (bonus_scr[0] == Research.BONUS_SCR_NEW_TRAIN) { //train
          for (int y = 0; y < mapData.Length; y++) {
            for (int x = 0; x < mapData[y].Length; x++) {
              // Only type 26 becomes 27; chips of types 27 and 28 are not touched.
              if (mapData[y][x].chipType == 26) {
                mapData[y][x].chipType = 27;
              }
            }
          }
        } else if (bonus_scr[0] == Research.BONUS_SCR_FIND_SEA) { //find sea
          for (int y = 0; y < mapData.Length; y++) {
            for (int x = 0; x < mapData[y].Length; x++) {
              // Like the train branch, this only flags chips of types 29, 30 and 31 for the open
              // effect and does not change their type.
              if (mapData[y][x].chipType == 29 ||
                  mapData[y][x].chipType == 30 ||
                  mapData[y][x].chipType == 31) {
                mapData[y][x].panelOpenEffectFlag = AppData.YES;
              }
            }
          }
        } else if (bonus_scr[0] == Research.BONUS_SCR_TOUR_OK) {
          // Opens tours in the player state and queues a steward window with the place-selection
          // talk type. This is the only branch that makes the method return true.
          ap_.player.stateList[Player.STATE_TOUR_OPEN] = AppData.YES;
          addStewardWindow(AppData.STRTBL[AppData.STR_TOUR_SENTAKU], false,
                           ObjectBase.HITUJI_TALK_TYPE_SELECT_PLACE);
          retFlag = true;
        } else if (bonus_scr[0] == Research.BONUS_SCR_CARD) {
          // bonus_scr[1] is the card index and bonus_scr[2] is the amount to add. The card is
          // marked found and its count is clamped, so holding CARD_MAX - 1 and adding 3 leaves
          // CARD_MAX.
          ap_.player.cardList[bonus_scr[1]][Player.CARD_STATE_HAVE_NUM] += bonus_scr[2];
          ap_.player.cardList[bonus_scr[1]][Player.CARD_STATE_FIND] = AppData.YES;
          if (ap_.player.cardList[bonus_scr[1]][Player.CARD_STATE_HAVE_NUM] > Player.CARD_MAX) {
            ap_.player.cardList[bonus_scr[1]][Player.CARD_STATE_HAVE_NUM] = Player.CARD_MAX;
          }
        } else if (bonus_scr[0] == Research.BONUS_SCR_FISH_ITEM) {
          // bonus_scr[1] and bonus_scr[2] are the two indexes into itemList. The item is marked as
          // held and its EXP is set to 0, even if it was already held.
          ap_.player.itemList[bonus_scr[1]][bonus_scr[2]][Item.EXP] = 0;
          ap_.player.itemList[bonus_scr[1]][bonus_scr[2]][Item.HAVE] = AppData.YES;
        } else if (bonus_scr[0] == Research.BONUS_SCR_PARADE) {
          // paradeList takes the getCopy result of parade bonus_scr[1]. Type 5 restarts both
          // traffic counters with gaps derived from TimeDayWidth, using integer math. A
          // TimeDayWidth of 700 gives carNextCount_ = 700 / 7 * 25 / 3 = 833 and trainNextCount_ =
          // 833 * 300 / 100 = 2499. Any other parade type only zeroes the two next counts.
          paradeList = ap_.paradeList[bonus_scr[1]].getCopy();
          if (paradeList.type != 5) {
            carNextCount_ = 0;
            trainNextCount_ = 0;
          } else {
            carNowCount_ = 0;
            carNextCount_ = TimeDayWidth / 7 * 25 / 3;
            trainNowCount_ = 0;
            trainNextCount_ = carNextCount_ * 300 / 100;
          }
        } else if (bonus_scr[0] == Research.BONUS_SCR_HARVEST) {
          ap_.player.stateList[Player.STATE_HARVEST_UP_TIME] = bonus_scr[1];
        } else if (bonus_scr[0] == Research.BONUS_SCR_INFO_OFFICE) {
          if (AppData.DEBUG_PRINT) {
            Console.WriteLine("custom num=" + bonus_scr[1]);
          }
          // openServeicePro reads this value and switches its panel type to 48 once it is 4 or
          // more.
          ap_.player.stateList[Player.STATE_CUSTOM_OFFICE] = bonus_scr[1];
        } else if (bonus_scr[0] == Research.BONUS_SCR_ADD_FUN) {
          // Builds four up/down pairs that default to zero. Only entries of funList_ whose two
          // values sum above zero get random values from gc_.getRand(1, 4). upDownList is indexed
          // by funList_'s index, so funList_ must not have more than four entries.
          int[][] upDownList = new int[4][];
          for (int i2 = 0; i2 < upDownList.Length; i2++) {
            upDownList[i2] = new int[2];
          }
          for (int j = 0; j < funList_.Length; j++) {
            if (0 < funList_[j][0] + funList_[j][1]) {
              upDownList[j][0] = gc_.getRand(1, 4);
              upDownList[j][1] = gc_.getRand(1, 4);
            }
          }
          ap_.subEvent.Add(EventWindow.createFunListWindow(PRO_FUN_ADD, EventWindow.FUN_LIST_MODE_UP_DOWN, funList_, upDownList));
        }
      }
      return retFlag;
    }

    //check new ranking
    private bool checkGetRanking() {
      // Checks the fish, popular and nature tracks in that order and returns true if any of them
      // gained a step. This array holds eight display labels, one per step index. A track's newly
      // reached step selects its label when the announcement text is built.
      string[] rankingNameList = new string[] { "200位以内", "100位以内", "50位以内", "20位以内", "10位以内", "5位", "3位", "1位" };
      // One slot per track, indexed by Player.RANKING_TYPE_*; -1 means the track gained nothing on
      // this call. setCom holds the per-track value for rankingShuffle and stays AppData.ERR_NUM
      // for tracks that gained nothing.
      int[] setRankList = new int[] { -1, -1, -1 };
      int[] setCom = new int[] { AppData.ERR_NUM, AppData.ERR_NUM, AppData.ERR_NUM };
      // Scans the fish steps from index 0 up and stops at the first step that is not yet earned
      // and whose script passes. So each call grants at most one new step per track, even if
      // several steps' conditions already hold; later steps wait for later calls.
      for (int i = 0; i < ap_.fishRankList.Length; i++) {
        if (ap_.player.getRankList[Player.RANKING_TYPE_FISH][i] == AppData.NO) {
          if (checkRanking(Player.RANKING_TYPE_FISH, ap_.fishRankList[i].getScript, i)) {
            setRankList[Player.RANKING_TYPE_FISH] = i;
            ap_.player.getRankList[Player.RANKING_TYPE_FISH][i] = AppData.YES;

            // Steps COM_RANK_IN_10, COM_RANK_IN_5 and COM_RANK_IN_1 each grant one card of every
            // card definition whose changeAfter is 7, 12 or 17 respectively. Each such card is
            // also marked found, and a steward notice is queued.
            if (Ranking.COM_RANK_IN_10 == i) {
              for (int j = 0; j < ap_.cardList.Length; j++) {
                if (ap_.cardList[j].changeAfter == 7) {
                  ap_.player.cardList[j][Player.CARD_STATE_FIND] = AppData.YES;
                  ap_.player.cardList[j][Player.CARD_STATE_HAVE_NUM] += 1;
                }
              }
              addStewardWindow("桜カードが贈られました", false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
            }
            if (Ranking.COM_RANK_IN_5 == i) {
              ap_.player.getRankList[Player.RANKING_TYPE_FISH][i] = AppData.YES;
              for (int j = 0; j < ap_.cardList.Length; j++) {
                if (ap_.cardList[j].changeAfter == 12) {
                  ap_.player.cardList[j][Player.CARD_STATE_FIND] = AppData.YES;
                  ap_.player.cardList[j][Player.CARD_STATE_HAVE_NUM] += 1;
                }
              }
              addStewardWindow("雪山カードが贈られました", false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
            }
            if (Ranking.COM_RANK_IN_1 == i) {
              ap_.player.getRankList[Player.RANKING_TYPE_FISH][i] = AppData.YES;
              for (int j = 0; j < ap_.cardList.Length; j++) {
                if (ap_.cardList[j].changeAfter == 17) {
                  ap_.player.cardList[j][Player.CARD_STATE_FIND] = AppData.YES;
                  ap_.player.cardList[j][Player.CARD_STATE_HAVE_NUM] += 1;
                }
              }
              addStewardWindow("神社カードが贈られました", false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
            }
            // Turns the step into the value for rankingShuffle. COM_RANK_IN_1 gives 0, and every
            // other listed step draws from its own band, so COM_RANK_IN_20 uses getRand(10, 15).
            // Any step not listed falls to getRand(150, 180).
            if (Ranking.COM_RANK_IN_1 == i) {
              setCom[Player.RANKING_TYPE_FISH] = 0;
            } else if (Ranking.COM_RANK_IN_3 == i) {
              setCom[Player.RANKING_TYPE_FISH] = gc_.getRand(1, 2);
            } else if (Ranking.COM_RANK_IN_5 == i) {
              setCom[Player.RANKING_TYPE_FISH] = gc_.getRand(3, 4);
            } else if (Ranking.COM_RANK_IN_10 == i) {
              setCom[Player.RANKING_TYPE_FISH] = gc_.getRand(5, 9);
            } else if (Ranking.COM_RANK_IN_20 == i) {
              setCom[Player.RANKING_TYPE_FISH] = gc_.getRand(10, 15);
            } else if (Ranking.COM_RANK_IN_50 == i) {
              setCom[Player.RANKING_TYPE_FISH] = gc_.getRand(30, 45);
            } else if (Ranking.COM_RANK_IN_100 == i) {
              setCom[Player.RANKING_TYPE_FISH] = gc_.getRand(70, 90);
            } else {
              setCom[Player.RANKING_TYPE_FISH] = gc_.getRand(150, 180);
            }
            break;
          }
        }
      }
      // The popular track repeats the fish logic exactly, with the same card rewards and random
      // bands, but uses its own getRankList row and setCom slot.
      for (int i = 0; i < ap_.popularRankList.Length; i++) {
        if (ap_.player.getRankList[Player.RANKING_TYPE_POPULAR][i] == AppData.NO) {
          if (checkRanking(Player.RANKING_TYPE_POPULAR, ap_.popularRankList[i].getScript, i)) {
            setRankList[Player.RANKING_TYPE_POPULAR] = i;
            ap_.player.getRankList[Player.RANKING_TYPE_POPULAR][i] = AppData.YES;
            if (Ranking.COM_RANK_IN_10 == i) {
              ap_.player.getRankList[Player.RANKING_TYPE_POPULAR][i] = AppData.YES;
              for (int j = 0; j < ap_.cardList.Length; j++) {
                if (ap_.cardList[j].changeAfter == 7) {
                  ap_.player.cardList[j][Player.CARD_STATE_FIND] = AppData.YES;
                  ap_.player.cardList[j][Player.CARD_STATE_HAVE_NUM] += 1;
                }
              }
              addStewardWindow("桜カードが贈られました", false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
            }
            if (Ranking.COM_RANK_IN_5 == i) {
              ap_.player.getRankList[Player.RANKING_TYPE_POPULAR][i] = AppData.YES;
              for (int j = 0; j < ap_.cardList.Length; j++) {
                if (ap_.cardList[j].changeAfter == 12) {
                  ap_.player.cardList[j][Player.CARD_STATE_FIND] = AppData.YES;
                  ap_.player.cardList[j][Player.CARD_STATE_HAVE_NUM] += 1;
                }
              }
              addStewardWindow("雪山カードが贈られました", false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
            }
            if (Ranking.COM_RANK_IN_1 == i) {
              ap_.player.getRankList[Player.RANKING_TYPE_POPULAR][i] = AppData.YES;
              for (int j = 0; j < ap_.cardList.Length; j++) {
                if (ap_.cardList[j].changeAfter == 17) {
                  ap_.player.cardList[j][Player.CARD_STATE_FIND] = AppData.YES;
                  ap_.player.cardList[j][Player.CARD_STATE_HAVE_NUM] += 1;
                }
              }
              addStewardWindow("神社カードが贈られました", false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
            }
            if (Ranking.COM_RANK_IN_1 == i) {
              setCom[Player.RANKING_TYPE_POPULAR] = 0;
            } else if (Ranking.COM_RANK_IN_3 == i) {
              setCom[Player.RANKING_TYPE_POPULAR] = gc_.getRand(1, 2);
            } else if (Ranking.COM_RANK_IN_5 == i) {
              setCom[Player.RANKING_TYPE_POPULAR] = gc_.getRand(3, 4);
            } else if (Ranking.COM_RANK_IN_10 == i) {
              setCom[Player.RANKING_TYPE_POPULAR] = gc_.getRand(5, 9);
            } else if (Ranking.COM_RANK_IN_20 == i) {
              setCom[Player.RANKING_TYPE_POPULAR] = gc_.getRand(10, 15);
            } else if (Ranking.COM_RANK_IN_50 == i) {
              setCom[Player.RANKING_TYPE_POPULAR] = gc_.getRand(30, 45);
            } else if (Ranking.COM_RANK_IN_100 == i) {
              setCom[Player.RANKING_TYPE_POPULAR] = gc_.getRand(70, 90);
            } else {
              setCom[Player.RANKING_TYPE_POPULAR] = gc_.getRand(150, 180);
            }
            break;
          }
        }
      }
      // The nature track follows the same pattern, again with its own row and slot.
      for (int i = 0; i < ap_.natureRankList.Length; i++) {
        if (ap_.player.getRankList[Player.RANKING_TYPE_NATURE][i] == AppData.NO) {
          if (checkRanking(Player.RANKING_TYPE_NATURE, ap_.natureRankList[i].getScript, i)) {
            setRankList[Player.RANKING_TYPE_NATURE] = i;
            ap_.player.getRankList[Player.RANKING_TYPE_NATURE][i] = AppData.YES;
            if (Ranking.COM_RANK_IN_10 == i) {
              ap_.player.getRankList[Player.RANKING_TYPE_NATURE][i] = AppData.YES;
              for (int j = 0; j < ap_.cardList.Length; j++) {
                if (ap_.cardList[j].changeAfter == 7) {
                  ap_.player.cardList[j][Player.CARD_STATE_FIND] = AppData.YES;
                  ap_.player.cardList[j][Player.CARD_STATE_HAVE_NUM] += 1;
                }
              }
              addStewardWindow("桜カードが贈られました", false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
            }
            if (Ranking.COM_RANK_IN_5 == i) {
              ap_.player.getRankList[Player.RANKING_TYPE_NATURE][i] = AppData.YES;
              for (int j = 0; j < ap_.cardList.Length; j++) {
                if (ap_.cardList[j].changeAfter == 12) {
                  ap_.player.cardList[j][Player.CARD_STATE_FIND] = AppData.YES;
                  ap_.player.cardList[j][Player.CARD_STATE_HAVE_NUM] += 1;
                }
              }
              addStewardWindow("雪山カードが贈られました", false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
            }
            if (Ranking.COM_RANK_IN_1 == i) {
              ap_.player.getRankList[Player.RANKING_TYPE_NATURE][i] = AppData.YES;
              for (int j = 0; j < ap_.cardList.Length; j++) {
                if (ap_.cardList[j].changeAfter == 17) {
                  ap_.player.cardList[j][Player.CARD_STATE_FIND] = AppData.YES;
                  ap_.player.cardList[j][Player.CARD_STATE_HAVE_NUM] += 1;
                }
              }
              addStewardWindow("神社カードが贈られました", false, ObjectBase.HITUJI_TALK_TYPE_OTHERS);
            }
            if (Ranking.COM_RANK_IN_1 == i) {
              setCom[Player.RANKING_TYPE_NATURE] = 0;
            } else if (Ranking.COM_RANK_IN_3 == i) {
              setCom[Player.RANKING_TYPE_NATURE] = gc_.getRand(1, 2);
            } else if (Ranking.COM_RANK_IN_5 == i) {
              setCom[Player.RANKING_TYPE_NATURE] = gc_.getRand(3, 4);
            } else if (Ranking.COM_RANK_IN_10 == i) {
              setCom[Player.RANKING_TYPE_NATURE] = gc_.getRand(5, 9);
            } else if (Ranking.COM_RANK_IN_20 == i) {
              setCom[Player.RANKING_TYPE_NATURE] = gc_.getRand(10, 15);
            } else if (Ranking.COM_RANK_IN_50 == i) {
              setCom[Player.RANKING_TYPE_NATURE] = gc_.getRand(30, 45);
            } else if (Ranking.COM_RANK_IN_100 == i) {
              setCom[Player.RANKING_TYPE_NATURE] = gc_.getRand(70, 90);
            } else {
              setCom[Player.RANKING_TYPE_NATURE] = gc_.getRand(150, 180);
            }

            break;
          }
        }
      }
      bool flag = false;
      // int_count counts the tracks that advanced. The before-talk fixed event runs once, ahead of
      // every ranking window, if at least one track advanced.
      int int_count = 0;
      for (int i = 0; i < setRankList.Length; i++) {
        if (setRankList[i] != -1) {
          int_count++;
        }
      }
      if (0 != int_count) {
        ap_.exeFixedEvent(AppData.EVENT_GET_BEFORE_RANK_TALK);
      }
      // Queues one ranking window per advanced track, in fish, popular, nature index order.
      // Ranking.rankName[i] gives the track name and rankingNameList gives the step label.
      for (int i = 0; i < setRankList.Length; i++) {
        if (setRankList[i] != -1) {
          int_count += 1;
          flag = true;
          string tmp = "ついに" + Ranking.rankName[i] + "の\n" + rankingNameList[setRankList[i]] + "にﾗﾝｸｲﾝしました！";
          ap_.subEvent.Add(EventWindow.createEventWindow(-1, EventWindow.EVENT_TYPE_GET_RANKING, tmp, "\n"));
        }
      }

      // The second loop only adds to int_count, so it is non-zero here exactly when the first
      // count was. As a result, the after-talk event fires under the same condition as the
      // before-talk event.
      if (0 != int_count) {
        ap_.exeFixedEvent(AppData.EVENT_GET_AFTER_RANK_TALK);
      }
      // Each track's rank-in event runs only if that track advanced on this call and
      // ap_.checkExeEvent allows that event.
      if ((setRankList[Player.RANKING_TYPE_FISH] != -1) &&
          (ap_.checkExeEvent(AppData.EVENT_FISH_RANK_IN))) {
        ap_.exeFixedEvent(AppData.EVENT_FISH_RANK_IN);
      }
      if ((setRankList[Player.RANKING_TYPE_POPULAR] != -1) &&
          (ap_.checkExeEvent(AppData.EVENT_POPLUR_RANK_IN))) {
        ap_.exeFixedEvent(AppData.EVENT_POPLUR_RANK_IN);
      }
      if ((setRankList[Player.RANKING_TYPE_NATURE] != -1) &&
          (ap_.checkExeEvent(AppData.EVENT_NATUR_RANK_IN))) {
        ap_.exeFixedEvent(AppData.EVENT_NATUR_RANK_IN);
      }
      // Called on every call to this method, even when no track advanced and every setCom entry is
      // still ERR_NUM.
      ap_.player.rankingShuffle(setCom);
      return flag;
    }
    private bool checkRanking(int rankType, int[][] scr, int index) {
      // Returns true only when every command in scr passes. The commands are ANDed by comparing
      // the count of true flags with the script length, so an empty script counts as met. A
      // command whose type matches none of the tests below keeps its flag false and fails the
      // whole script.
      bool[] flagList = new bool[scr.Length];
      for (int i = 0; i < scr.Length; i++) {
        int[] com = scr[i];
        // A RANK command requires step com[1] of the same track to be earned already, which lets
        // later steps depend on earlier ones.
        if (com[0] == Ranking.COMMNAD_TYPE_RANK) {
          if (ap_.player.getRankList[rankType][com[1]] == AppData.YES) {
            flagList[i] = true;
          }
        }
        if (com[0] == Ranking.COMMNAD_TYPE_FISH) {
          // If com[1] is -99, any fish qualifies: the largest FISHING_MAX_SIZE across the whole
          // picture book must reach com[2]. For example, sizes 12, 40 and 25 with com[2] = 30
          // pass, because the maximum is 40. Otherwise only fish com[1] is checked.
          if (com[1] == -99) {
            int max = 0;
            for (int j = 0; j < ap_.player.fishPictureBook.Length; j++) {
              if (max < ap_.player.fishPictureBook[j][Player.FISHING_MAX_SIZE]) {
                max = ap_.player.fishPictureBook[j][Player.FISHING_MAX_SIZE];
              }
            }
            if (com[2] <= max) {
              flagList[i] = true;
            }
          } else {
            if (com[2] <= ap_.player.fishPictureBook[com[1]][Player.FISHING_MAX_SIZE]) {
              flagList[i] = true;
            }
          }
        }
        // Sightseeing and nature commands compare com[1] with the map's current totals in
        // mapNowParam_; reaching the value exactly also passes.
        if (com[0] == Ranking.COMMNAD_TYPE_ALL_SIGHTSEEING) {
          if (com[1] <= mapNowParam_[PARAM_SIGHTSEEING]) {
            flagList[i] = true;
          }
        }
        if (com[0] == Ranking.COMMNAD_TYPE_ALL_NATURE) {
          if (com[1] <= mapNowParam_[PARAM_NATURE]) {
            flagList[i] = true;
          }
        }
        // Collects every chip whose event type is com[1]. The command passes if any one of those
        // chips reaches com[3]: in defParamSightseeing when com[2] is 0, or in defParamNature for
        // any other com[2]. If no chip has that event type, the command fails.
        if (com[0] == Ranking.COMMNAD_TYPE_PANEL) {
          List<object> paramList = new List<object>();
          for (int y = 0; y < mapData.Length; y++) {
            for (int x = 0; x < mapData[y].Length; x++) {
              if (mapData[y][x].getEventType() == com[1]) {
                paramList.Add(mapData[y][x]);
              }
            }
          }
          for (int j = 0; j < paramList.Count; j++) {
            MapChip2 tmp = (MapChip2)paramList[j];
            if (com[2] == 0) {
              if (com[3] <= tmp.defParamSightseeing) {
                flagList[i] = true;
              }
            } else {
              if (com[3] <= tmp.defParamNature) {
                flagList[i] = true;
              }
            }
          }
        }
      }
      int flag_count = 0;
      for (int i = 0; i < flagList.Length; i++) {
        if (flagList[i]) {
          flag_count++;
        }
      }
      return (flagList.Length == flag_count);
    }

    //service open pro
    public void openServeicePro(int num) {
      // Marks service num as open and queues two windows. The first is a talk built from
      // player.playerName and the fish selected by COMMAND_NAME of the office's first script
      // command. The second is the new-service event window.
      ap_.player.openService[num] = AppData.YES;
      if (AppData.DEBUG_PRINT) {
        Console.WriteLine("open service num=" + num);
      }
      int[] scr = ap_.officeList[num].script[0];
      string[] talk = new string[] { ap_.player.playerName + "にいる" + ap_.defFishData[scr[InfoOffice.COMMAND_NAME]].name + "を使い…\\@新たなサービスを発見しました" };
      ap_.subEvent.Add(EventWindow.createTalkWindow(-1, -1, string.Empty, talk, "\n"));
      string tmp = AppData.STRTBL[AppData.STR_NEW_SERVICE1] + ap_.officeList[num].name + AppData.STRTBL[AppData.STR_NEW_SERVICE2];
      EventWindow tmpEvent = EventWindow.createEventWindow(-1, EventWindow.EVENT_TYPE_OPEN_SERVICE, tmp, "\n");

      // The panel type is 21 by default and becomes 48 once STATE_CUSTOM_OFFICE, which
      // readBonusScript sets from an office bonus, is 4 or more.
      tmpEvent.eventOpenPanelType = 21;
      if (4 <= ap_.player.stateList[Player.STATE_CUSTOM_OFFICE]) {
        tmpEvent.eventOpenPanelType = 48;
      }
      ap_.subEvent.Add(tmpEvent);
      // The first-service fixed event runs only after both windows are queued, and only if
      // checkExeEvent allows it.
      if (ap_.checkExeEvent(AppData.EVENT_FIRST_OPEN_SERVICE)) {
        ap_.exeFixedEvent(AppData.EVENT_FIRST_OPEN_SERVICE);
      }

    }

    // dish open pro
    public void openDishPro(int num) {
      // Marks dish num as open and queues its windows. hotelType 0, 1 or 2 chooses both the hotel
      // label and panel type 18, 19 or 20. Any other type leaves the label empty and
      // eventOpenPanelType unassigned here.
      ap_.player.openDish[num] = AppData.YES;
      int[] scr = ap_.hotelList[num].script[0];
      string hotel = string.Empty;
      if (ap_.hotelList[num].hotelType == 0) {
        hotel = AppData.STRTBL[AppData.STR_MINSYUKU];
      }
      if (ap_.hotelList[num].hotelType == 1) {
        hotel = AppData.STRTBL[AppData.STR_ONSENYADO];
      }
      if (ap_.hotelList[num].hotelType == 2) {
        hotel = AppData.STRTBL[AppData.STR_HOTEL];
      }
      // The first script command chooses the lead-in talk: a FISH command names a fish from
      // defFishData, and a CONNECT command names a panel event from panelEventList. If it is
      // neither, only the new-dish event window is queued.
      if (scr[HotelList.CHECK_SCR_TYPE] == HotelList.SCR_TYPE_FISH) {
        string dish = ap_.defFishData[scr[HotelList.CHECK_EFFECT_TYPE]].name;
        string[] talk = new string[] { ap_.player.playerName + "にいる" + dish + "を使い…\\@新たな料理を発見しました" };
        ap_.subEvent.Add(EventWindow.createTalkWindow(-1, -1, string.Empty, talk, "\n"));
      }
      if (scr[HotelList.CHECK_SCR_TYPE] == HotelList.SCR_TYPE_CONNECT) {
        string father = ap_.panelEventList[scr[HotelList.CHECK_EFFECT_TYPE]].defName;
        string[] talk = new string[] { hotel + "と" + father + "が接続されたことで…\\@新たな料理を発見しました" };
        ap_.subEvent.Add(EventWindow.createTalkWindow(-1, -1, string.Empty, talk, "\n"));
      }
      string tmp = hotel + AppData.STRTBL[AppData.STR_NEW_COOK1] + ap_.hotelList[num].name + AppData.STRTBL[AppData.STR_NEW_COOK2];
      EventWindow tmpEvent = EventWindow.createEventWindow(-1, EventWindow.EVENT_TYPE_OPEN_DISH, tmp, "\n");
      if (ap_.hotelList[num].hotelType == 0) {
        tmpEvent.eventOpenPanelType = 18;
      }
      if (ap_.hotelList[num].hotelType == 1) {
        tmpEvent.eventOpenPanelType = 19;
      }
      if (ap_.hotelList[num].hotelType == 2) {
        tmpEvent.eventOpenPanelType = 20;
      }
      ap_.subEvent.Add(tmpEvent);
      // As with services, the first-dish fixed event comes after the dish windows and only when
      // checkExeEvent allows it.
      if (ap_.checkExeEvent(AppData.EVENT_FIRST_OPNE_DISH)) {
        ap_.exeFixedEvent(AppData.EVENT_FIRST_OPNE_DISH);
      }
    }

    //tour open pro
    public void openTourPro(int num) {
      // Builds a hint from the tour's first find command and queues it with the new-tour line as a
      // two-string talk tagged PRO_FIND_NEW_TOUR. Command 0 names a panel event; a parameter above
      // 1, for example 3, adds that level with the level wording, and 1 or less uses the build
      // wording. Command 1 names a harvest and command 2 names a fish, each followed by its
      // parameter. Any other command leaves the first string empty.
      string tmpText = string.Empty;
      if (ap_.tourList[num].findScript[0][TourList.FIND_SCRIPT_COMMAND] == 0) {
        if (1 < ap_.tourList[num].findScript[0][TourList.FIND_SCRIPT_PARAM]) {
          tmpText = ap_.panelEventList[ap_.tourList[num].findScript[0][TourList.FIND_SCRIPT_NAME]].defName +
            AppData.STRTBL[AppData.STR_NEWTOUR_LEVEL1] +
            ap_.tourList[num].findScript[0][TourList.FIND_SCRIPT_PARAM] +
            AppData.STRTBL[AppData.STR_NEWTOUR_LEVEL2];
        } else {
          tmpText = ap_.panelEventList[ap_.tourList[num].findScript[0][TourList.FIND_SCRIPT_NAME]].defName + AppData.STRTBL[AppData.STR_NEWTOUR_BUILD];
        }
      }
      if (ap_.tourList[num].findScript[0][TourList.FIND_SCRIPT_COMMAND] == 1) {
        tmpText = PanelData.harvestNameList[ap_.tourList[num].findScript[0][TourList.FIND_SCRIPT_NAME]] + AppData.STRTBL[AppData.STR_NEWTOUR_HARVEST1] +
          ap_.tourList[num].findScript[0][TourList.FIND_SCRIPT_PARAM] + AppData.STRTBL[AppData.STR_NEWTOUR_HARVEST2];
      }
      if (ap_.tourList[num].findScript[0][TourList.FIND_SCRIPT_COMMAND] == 2) {
        tmpText = ap_.defFishData[ap_.tourList[num].findScript[0][TourList.FIND_SCRIPT_NAME]].name + AppData.STRTBL[AppData.STR_WO] +
          ap_.tourList[num].findScript[0][TourList.FIND_SCRIPT_PARAM] + AppData.STRTBL[AppData.STR_NEWTOUR_FISH];
      }
      string[] talk = new string[] { tmpText, AppData.STRTBL[AppData.STR_NEW_TOUR1] + ap_.tourList[num].name + AppData.STRTBL[AppData.STR_NEW_TOUR2] };
      ap_.subEvent.Add(EventWindow.createTalkWindow(PRO_FIND_NEW_TOUR, EventWindow.TALK_CHAR_HITUJI, string.Empty, talk, string.Empty));
    }

    //human stay Table 
    public void resetStayTable() {
      // Nulls every slot while keeping each tile array's current length. It then re-registers each
      // Human that has a stayPos_ at that tile, under its paradeNum. Humans whose stayPos_ is null
      // stay out of the table.
      for (int y = 0; y < stayTable_.Length; y++) {
        for (int x = 0; x < stayTable_[y].Length; x++) {
          for (int i = 0; i < stayTable_[y][x].Length; i++) {
            stayTable_[y][x][i] = null;
          }
        }
      }
      for (int i = 0; i < humans_.Count; i++) {
        Human tmp = (Human)humans_[i];
        if (tmp.stayPos_ != null) {
          setStayTable(tmp.stayPos_.x, tmp.stayPos_.y, tmp.paradeNum, tmp);
        }
      }
    }
    /// <summary>
    /// Stores human in slot index of tile (x, y). A negative x, y or index is ignored, while x and
    /// y must lie inside stayTable_. Passing null clears the slot.
    /// </summary>
    public void setStayTable(int x, int y, int index, Human human) {
      if (x < 0 || y < 0 || index < 0) {
        return;
      }
      // If the tile's array is too short, it is replaced by one of length index + 1 with the old
      // entries copied over. For example, a length-2 array and index 4 give length 5, with the new
      // slots null.
      if (stayTable_[y][x].Length <= index) {
        Human[] tmp = new Human[index + 1];
        Array.Copy(stayTable_[y][x], 0, tmp, 0, stayTable_[y][x].Length);
        stayTable_[y][x] = tmp;
      }
      stayTable_[y][x][index] = human;
    }
    /// <summary>
    /// Compare-and-set form of setStayTable. It grows the tile's array the same way but overwrites
    /// the slot only while it still holds check. For example, check = h and human = null clears the
    /// slot only if h is still its occupant.
    /// </summary>
    public void setStayTable(Human check, int x, int y, int index, Human human) {
      if (x < 0 || y < 0 || index < 0) {
        return;
      }
      if (stayTable_[y][x].Length <= index) {
        Human[] tmp = new Human[index + 1];
        Array.Copy(stayTable_[y][x], 0, tmp, 0, stayTable_[y][x].Length);
        stayTable_[y][x] = tmp;
      }
      // The comparison is by reference, so a different Human in the slot is left in place.
      if (stayTable_[y][x][index] == check) {
        stayTable_[y][x][index] = human;
      }
    }
  }
}
