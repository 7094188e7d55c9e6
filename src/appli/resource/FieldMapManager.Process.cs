/*
 * Advances the field map by one step as a state machine keyed on proExeNum_. While ap_.subEvent
 * holds windows, only the head window runs, and when it closes its afterExeNum chooses the next
 * state; otherwise the handler for the current state runs. In the map-select state the step also
 * moves the game clock and drives workers, vehicles, humans, research, tours, titles and the
 * monthly accounts. STATE_HOUR counts up to TimeDayWidth, and each STATE_DAY unit is one week: 4
 * per month, 48 per year. Many timed checks queue windows and return at once, which leaves the
 * later checks for a following step.
 */
using System;
using System.Collections.Generic;
using mySystem.ui;
using appli.objectBase;
using appli.script;
using appli.obj;
namespace appli.resource {
	public partial class FieldMapManager {
		/// <summary>
		/// Every path returns GO_TO_THIS, so all the work is done through side effects on
		/// proExeNum_, ap_ and the map lists. A nonzero frameCount marks a step in which key-driven
		/// actions are skipped. Each input handler, and most of the states other than map select,
		/// act only when frameCount is 0.
		/// </summary>
		public int process(int frameCount) {
			// When windows are queued and frameCount is nonzero the step does nothing, not even
			// the animation counter. Windows therefore advance only on steps where frameCount is
			// 0.
			if (frameCount>0 && (0<ap_.subEvent.Count)) {
				return GO_TO_THIS;
			}
			// The remainder keeps the counter in 0..int.MaxValue-1. At int.MaxValue-1 the sum is
			// int.MaxValue, which wraps to 0 and so never overflows on the next step.
			MapChip2.animFrame_=(MapChip2.animFrame_+1)%int.MaxValue;
			flashDrawFlag_=true;
			// This runs before the queue is looked at, so the first-talk event can be queued on
			// any step, including steps where windows are already showing.
			if (ap_.checkExeEvent(AppData.EVENT_FIRST_TALK)) {
				ap_.exeFixedEvent(AppData.EVENT_FIRST_TALK);
			}
			// Only the head of the queue runs each step; later windows wait until it is removed.
			if (0<ap_.subEvent.Count) {
				EventWindow ew=(EventWindow)ap_.subEvent[0];
				int exeID=ew.process();
				// Any of the three closing results ends the window. Any other result keeps it at
				// the head, and the step returns without running a state handler.
				if (exeID == EventWindow.RETURN_STATE_END ||
				    exeID == EventWindow.RETURN_STATE_DIALOG_YES ||
				    exeID == EventWindow.RETURN_STATE_DIALOG_NO) {
					// A negative afterExeNum, such as the -1 given to windows queued elsewhere in
					// this method, leaves proExeNum_ unchanged. Only windows given a state
					// redirect the machine.
					if (0<=ew.afterExeNum) {
						proExeNum_=ew.afterExeNum;
					}
					ap_.subEvent.Remove(ew);
					// Entering fishing only asks for the fishing area to be refreshed. Every other
					// state also gets a redraw of the offscreen map, unless it is the
					// chip-selection state.
					if (proExeNum_ == PRO_FISHING) {
						updataFishingArea=true;
					} else {
						if (proExeNum_ == PRO_USE_CARD_MODE) {
							// Card mode needs a focused card type; with none, control falls back
							// to map select instead of entering a card state that would do
							// nothing.
							if (ap_.player.useCardTypeFocus_ == AppData.ERR_NUM) {
								proExeNum_=PRO_MAP_SELECT;
							}
						}
						if (proExeNum_ != PRO_SELECT_MAP_CHIP) {
							updateOffscreenMapFlag=true;
						}
					}
					return GO_TO_THIS;
				} else {
					return GO_TO_THIS;
				}
			} else {
				// BGM is requested on every step without queued windows, except while fishing, so
				// the fishing BGM set by the PRO_FISHING handler is not replaced. A parade of type
				// 5 plays the map BGM instead of the parade BGM.
				if (proExeNum_ != PRO_FISHING) {
					if (paradeList != null) {
						if (paradeList.type!=5){
							ap_.sndManager.playBgm(AppData.BGM_PRADE,true);
						} else {
							ap_.sndManager.playBgm(AppData.BGM_MAP,true);
						}
					} else {
						// paradeBGMFlag_ is cleared only here, when no parade is active.
						paradeBGMFlag_=false;
						ap_.sndManager.playBgm(AppData.BGM_MAP,true);
					}
				}
				if (proExeNum_ == PRO_MAP_SELECT) {
					///文字盤設定
					gc_.setSoftLabel(AppData.STRTBL[AppData.STR_SOFT_SAVE],AppData.STRTBL[AppData.STR_SOFT_MENU]);
					// Soft key 1 hands control to the save entry of the system menu; PRO_SAVE then
					// polls ap_.systemMenuPro until it reports done.
					if (gc_.getKeyD(MyCanvas.KEY_SOFT_1) && frameCount==0) {
						proExeNum_=PRO_SAVE;
						ap_.setSystemMenuExeNum(AppData.SYSTEM_MENU_SAVE);
						return GO_TO_THIS;
					}
					// Soft key 2 rebuilds ap_.menuExeList from scratch each time, so its entries
					// follow the current state. Card, research and work are always present.
					// Harvest is added when any harvestList row has YES in column 1. menuInfo is
					// added when any title is open, otherwise menuInfo2. Fishing is added when
					// unlocked, and the field system entry goes last.
					if (gc_.getKeyD(MyCanvas.KEY_SOFT_2) && frameCount==0) {
						ap_.menuExeList=null;
						ap_.menuExeList=new List<object>();
						ap_.menuExeList.Add(AppData.menuCard);
						ap_.menuExeList.Add(AppData.menuResearch);
						ap_.menuExeList.Add(AppData.menuWork);
						bool flag=false;
						for (int i=0;i<ap_.player.harvestList.Length;i++){
							if (ap_.player.harvestList[i][1]==AppData.YES) {
								flag=true;
							}
						}
						if (flag) {
							ap_.menuExeList.Add(AppData.menuHarvest);
						}
						bool flag2=false;
						for (int i=0;i<ap_.player.openTitle.Length;i++){
							if (ap_.player.openTitle[i]==AppData.YES) {
								flag2=true;
							}
						}
						if (flag2) {
							ap_.menuExeList.Add(AppData.menuInfo);
						} else {
							ap_.menuExeList.Add(AppData.menuInfo2);
						}
						// The fishing entry latches. Once any chip with UNLOCK_STATE_OFF is a
						// fishing area, STATE_OPEN_FISHING_AREA becomes YES, and later menu
						// openings skip the map scan.
						if (ap_.player.stateList[Player.STATE_OPEN_FISHING_AREA]==AppData.NO) {
							for (int i=0;i<mapData.Length;i++){
								for (int j=0;j<mapData[i].Length;j++){
									if (mapData[i][j].unLockState==MapChip2.UNLOCK_STATE_OFF && mapData[i][j].defType==MapChip2.DEF_TYPE_FISHING_AREA){
										ap_.player.stateList[Player.STATE_OPEN_FISHING_AREA]=AppData.YES;
									}
								}
							}
						}
						if (ap_.player.stateList[Player.STATE_OPEN_FISHING_AREA]==AppData.YES) {
							ap_.menuExeList.Add(AppData.menuFish);
						}
						ap_.menuExeList.Add(AppData.menuFieldSystem);
						
						proExeNum_=PRO_MENU_MODE;
						return GO_TO_THIS;
					}
					
					// From here down, the map-select branch runs the simulation, and it runs on
					// every step, not only when frameCount is 0.
					ballonCount_=(ballonCount_+1)%int.MaxValue;
					// moneyTableAdd collects the amounts booked since the last step. Each row is
					// added to moneyTable for period indexes 0 to 2 and then zeroed, so an amount
					// is counted once in each of those tables. For example, an IN of 500 in row j
					// adds 500 to moneyTable[0][j], [1][j] and [2][j].
					for (int i=0;i<3;i++){
						for (int j=0;j<ap_.player.moneyTableAdd.Length;j++){
							ap_.player.moneyTable[i][j][Player.TABLE_MONEY_IN]+=ap_.player.moneyTableAdd[j][Player.TABLE_MONEY_IN];
							ap_.player.moneyTable[i][j][Player.TABLE_MONEY_OUT]+=ap_.player.moneyTableAdd[j][Player.TABLE_MONEY_OUT];
						}
					}
					for (int j=0;j<ap_.player.moneyTableAdd.Length;j++){
						ap_.player.moneyTableAdd[j][Player.TABLE_MONEY_IN]=0;
						ap_.player.moneyTableAdd[j][Player.TABLE_MONEY_OUT]=0;
					}
					// Keeps running maxima of money held and of yearly guests in the ap_.playPoint
					// records; these values only rise here.
					if (ap_.playPointMaxMoney<ap_.player.haveMoney) {
						ap_.playPointMaxMoney=ap_.player.haveMoney;
					}
					if (ap_.playPoint[AppData.PLAY_POINT_MAX_GUEST]<ap_.player.stateList[Player.STATE_GUEST_YEAR]) {
						ap_.playPoint[AppData.PLAY_POINT_MAX_GUEST]=ap_.player.stateList[Player.STATE_GUEST_YEAR];
					}
					
					///食糧見習いｻｰﾋﾞｽが獲得できるか
					if (ap_.player.stateList[Player.STATE_FOOD_STOCK]<5 && ap_.checkExeEvent(AppData.EVENT_FIRST_FOOD)) {
						ap_.exeFixedEvent(AppData.EVENT_FIRST_FOOD);
						return GO_TO_THIS;
					}
					
					///収穫をｹﾞｯﾄ
					for (int i=0;i<ap_.player.harvestList.Length;i++){
						// Any harvest row with YES in column 1 triggers the first-harvest event
						// when checkExeEvent allows it. The return ends the loop at the first
						// match.
						if (ap_.player.harvestList[i][1]==AppData.YES && ap_.checkExeEvent(AppData.EVENT_FIRST_GET_HARVEST)) {
							ap_.exeFixedEvent(AppData.EVENT_FIRST_GET_HARVEST);
							return GO_TO_THIS;
						}
					}
					
					///初のお金が少なくてﾋﾟﾝﾁ
					if (0<moveBalloon_.Count) {
						ObjectBase ob=(ObjectBase)moveBalloon_[0];
						if (ob.proBottomWindow()) {
							moveBalloon_.Remove(ob);
						}
					} else {
						if (ap_.player.haveMoney<=20000 && ap_.endFixedEventCount[AppData.EVNET_NO_MONEY]<1) {
							ap_.exeFixedEvent(AppData.EVNET_NO_MONEY);
							return GO_TO_THIS;
						}
					}
					///移動中のｱｲｺﾝ
					for (int i=moveIcon.Count-1;0<=i;i--){
						ObjectBase ob=(ObjectBase)moveIcon[i];
						if (ob.moveIconPro()) {
							moveIcon.Remove(ob);
						}
					}
					///作業者ｱｯﾌﾟﾃﾞｰﾄ
					for (int i=workers_.Count-1;0<=i;i--){
						// A worker whose workerProcess returns true is removed at the end of this
						// body, unless a finished hammer job takes the early path below.
						ObjectBase _obj=(ObjectBase)workers_[i];
						if (_obj.workerProcess(this)) {
							if (_obj.workerWorkType == ObjectBase.WORKER_WORK_HAMMER) {
								// Fishing-area chips are judged only on their parent chip; other
								// chip types are judged on the worker's own chip.
								MapChip2 _map=getMapChip(_obj.workerArrayPos.x,_obj.workerArrayPos.y);
								///作業、護岸作業が終了
								if ((_map.defType == MapChip2.DEF_TYPE_FISHING_AREA && _map.fishingAreaParent == AppData.YES) || _map.defType != MapChip2.DEF_TYPE_FISHING_AREA) {
									///終わったらｸﾘｱ
									if (ap_.workList[_map.workFocus].workTime / 10 <= _map.workTime / TimeDayWidth) {
										workEndArrayPos_.setPos(_obj.workerArrayPos.x,_obj.workerArrayPos.y);
										///護岸が終わった場合の特殊処理
										if (_map.defType == MapChip2.DEF_TYPE_FISHING_AREA) {
											// A finished fishing-area job spans the connected
											// chips that share its connectID.
											// searchEqualDefTypeChip collects those chips,
											// initSearchFlag resets the search marks afterwards,
											// and every worker standing on one of them is dropped.
											// If no chip is found, only this worker is removed.
											List<object> _list=new List<object>();
											searchEqualDefTypeChip(_list,MapChip2.DEF_TYPE_FISHING_AREA,_map.connectID,_map.Apos.x,_map.Apos.y);
											initSearchFlag();
											int workCount=0;
											if (0<_list.Count) {
												for (int i1=0;i1<_list.Count;i1++){
													MapChip2 _workMap=(MapChip2)_list[i1];
													for (int j1=0;j1<workers_.Count;j1++){
														ObjectBase _workObj=(ObjectBase)workers_[j1];
														if (_workMap.Apos.x == _workObj.workerArrayPos.x && _workMap.Apos.y == _workObj.workerArrayPos.y) {
															workers_.Remove(_workObj);
															workCount++;
														}
													}
												}
											} else {
												workers_.Remove(_obj);
											}
										} else {
											workers_.Remove(_obj);
										}
										// Switching to PRO_WORK_END and returning ends this step;
										// the remaining workers are processed on a later
										// map-select step.
										proExeNum_=PRO_WORK_END;
										return GO_TO_THIS;
									}
								}
							}
							workers_.Remove(_obj);
						}
					}
					
					///１時間
					ap_.player.stateList[Player.STATE_HOUR]++;
					
					///車計算
					carNowCount_++;
					// addPop adds, for each active tour, the current popularity times that tour's
					// addPopular. Tours thus raise the effective popularity used for vehicle spawn
					// intervals.
					int addPop=0;
					for (int i=0;i<tourList.Count;i++){
						int[] array=(int[])tourList[i];
						addPop+=mapNowParam_[PARAM_POPULAR]*ap_.tourList[array[TOUR_INFO_ID]].addPopular;
					}
					// The next car interval takes popularity as a percentage of
					// mapMaxParam_[PARAM_POPULAR], which must be nonzero. It inverts that, floors
					// it at 1, divides by 4 and floors at 1 again. For example, popularity 40 of
					// 100 with no tours gives 40, then 60, then 15; with a TimeDayWidth of 700 the
					// interval is (100*15)/3 = 500 steps. Popularity at or above the maximum gives
					// par 1, the shortest interval.
					if (carNextCount_<=carNowCount_) {
						carNowCount_=0;
						int par=(mapNowParam_[PARAM_POPULAR]+addPop)*100/mapMaxParam_[PARAM_POPULAR];
						par=100-par;
						if (par<=1) {
							par=1;
						}
						par=par/4;
						if (par<=0) {
							par=1;
						}
						carNowCount_=0;
						carNextCount_=(TimeDayWidth/7*par)/3;
						// Parades change the car interval. Types 0 to 2 set it to 0, so a car
						// starts on every step. Type 3 halves it, type 4 takes four fifths of it,
						// and type 5 replaces it with a fixed TimeDayWidth/7*25/3.
						if (paradeList!=null) {
							if (paradeList.type==0 || paradeList.type==1 || paradeList.type==2) {
								carNextCount_=0;
							} else if (paradeList.type==3) {
								carNextCount_/=2;
							} else if (paradeList.type==4) {
								carNextCount_=carNextCount_*4/5;
							} else if (paradeList.type==5) {
								carNextCount_=TimeDayWidth/7*25/3;
							}
						}
						startingVehicleCheck(Vehicle.TYPE_CAR);
					}
					///電車計算
					bool isTrain=false;
					// Trains run only when some chip with UNLOCK_STATE_OFF has chipType 26 or 27.
					// The whole map is scanned on every step to decide this.
					for (int i=0;i<mapData.Length;i++){
						for (int j=0;j<mapData[i].Length;j++){
							if (mapData[i][j].unLockState==MapChip2.UNLOCK_STATE_OFF) {
								if (mapData[i][j].chipType==26 || mapData[i][j].chipType==27) {
									isTrain=true;
								}
							}
						}
					}
					if (isTrain) {
						trainNowCount_++;
						if (trainNextCount_<=trainNowCount_) {
							carNowCount_=0;
							int par=(mapNowParam_[PARAM_POPULAR]+addPop)*100/mapMaxParam_[PARAM_POPULAR];
							par=100-par;
							if (par<=1) {
								par=1;
							}
							par=par/4;
							if (par<=0) {
								par=1;
							}
							trainNowCount_=0;
							trainNextCount_=(TimeDayWidth/7*par)/3;
							// The train interval is the car formula tripled: with par 15 and a
							// TimeDayWidth of 700, 500 becomes 1500 steps.
							trainNextCount_=trainNextCount_*300/100;
							if (paradeList!=null) {
								if (paradeList.type==0 || paradeList.type==1 || paradeList.type==2) {
									carNextCount_=0;
								} else if (paradeList.type==3) {
									carNextCount_/=2;
								} else if (paradeList.type==4) {
									carNextCount_=carNextCount_*4/5;
								} else if (paradeList.type==5) {
									trainNextCount_=TimeDayWidth/7*25;
								}
							}
							startingVehicleCheck(Vehicle.TYPE_TRAIN);
						}
					}
					
					///１日
					int befor_;
					int after_;
					// after_ keeps the day number from before the rollover. The later checks that
					// compare it with STATE_DAY therefore run only on the step where the day
					// advances.
					befor_=ap_.player.stateList[Player.STATE_DAY];
					after_=ap_.player.stateList[Player.STATE_DAY];
					
					// The day advances when the hour counter reaches TimeDayWidth. At that point a
					// full garbage collection is forced, and oneWeekProcess runs once per advance.
					if (TimeDayWidth<=ap_.player.stateList[Player.STATE_HOUR]) {
						
						///ｺﾞﾐ回収
						System.GC.Collect();
						
						ap_.player.stateList[Player.STATE_HOUR]=0;
						ap_.player.stateList[Player.STATE_DAY]++;
						oneWeekProcess();
					}
					// The day counter is read as weeks. Day 53 gives year 53/48+1 = 2, month 53/4
					// - 12 + 1 = 2 and week 53%4+1 = 2.
					befor_=ap_.player.stateList[Player.STATE_DAY];/// 本日
					int year    =befor_/48+1;			/// X年
					int month   =befor_/4-(befor_/48)*12+1;		/// X月
					int detil   =befor_%4+1;			/// Ｘ週
					
					///ﾗﾝｷﾝｸﾞの説明は1年11月の4週
					if (year == 1 && month==11 && detil==4 && TimeDayWidth/2 == ap_.player.stateList[Player.STATE_HOUR] && ap_.checkExeEvent(AppData.EVENT_RANKING_EXP)) {
						ap_.exeFixedEvent(AppData.EVENT_RANKING_EXP);
					}
					
					/// 新聞処理
					if (year == 1 && month==11 && detil==1 && ap_.checkExeEvent(AppData.EVENT_NEWS_1_11_1)) {
						ap_.exeFixedEvent(AppData.EVENT_NEWS_1_11_1);
					}
					if (year == 2 && month==11 && detil==1 && ap_.checkExeEvent(AppData.EVENT_NEWS_2_11_1)) {
						ap_.exeFixedEvent(AppData.EVENT_NEWS_2_11_1);
					}
					if (year == 3 && month==11 && detil==1 && ap_.checkExeEvent(AppData.EVENT_NEWS_3_11_1)) {
						ap_.exeFixedEvent(AppData.EVENT_NEWS_3_11_1);
					}
					if (year == 4 && month==10 && detil==1 && ap_.checkExeEvent(AppData.EVENT_NEWS_4_10_1)) {
						ap_.exeFixedEvent(AppData.EVENT_NEWS_4_10_1);
					}
					if (year == 5 && month==11 && detil==1 && ap_.checkExeEvent(AppData.EVENT_NEWS_5_11_1)) {
						ap_.exeFixedEvent(AppData.EVENT_NEWS_5_11_1);
					}
					if (year == 7 && month==11 && detil==1 && ap_.checkExeEvent(AppData.EVENT_NEWS_7_11_1)) {
						ap_.exeFixedEvent(AppData.EVENT_NEWS_7_11_1);
					}
					
					///何かを追加がある場合抜ける
					if (0<ap_.subEvent.Count) {
						return GO_TO_THIS;
					}
					
					///4ヶ月ごとのランキング
					if (month%4==0 && detil == 1 && ap_.player.stateList[Player.STATE_HOUR]==0) {
						addStewardWindow("ランキングの更新があります",false,ObjectBase.HITUJI_TALK_TYPE_SELECT_PLACE);
					}
					
					if (month%4==0 && detil == 1 && ap_.player.stateList[Player.STATE_HOUR]==100) {
						checkGetRanking();
						if (0<ap_.subEvent.Count) {
							return GO_TO_THIS;
						}
					}
					
					///1年終わり
					if (month == 12 && detil == 4 && TimeDayWidth*3/4 == ap_.player.stateList[Player.STATE_HOUR]) {
						ap_.exeFixedEvent(AppData.EVENT_ONE_YEAR_END);
						string[] array=new string[] { AppData.STRTBL[AppData.STR_KOTOSI_KEKKA1]+ap_.player.stateList[Player.STATE_GUEST_YEAR]+AppData.STRTBL[AppData.STR_KOTOSI_KEKKA2] };
						ap_.subEvent.Add(EventWindow.createTalkWindow(PRO_MAP_SELECT,EventWindow.TALK_CHAR_HITUJI,string.Empty,array,string.Empty));
						return GO_TO_THIS;
					}
					
					///ｶｰﾄﾞｼｮｯﾌﾟ 1月と7月の3週目
					if (month == 1 || month == 7) {
						// In January and July the shop opens once during week 3.
						// STATE_SHOP_COME_TIME stores the day it appeared, so later steps in the
						// same week skip it.
						if (detil == 3 && ap_.player.stateList[Player.STATE_SHOP_COME_TIME] != ap_.player.stateList[Player.STATE_DAY]) {
							ap_.player.stateList[Player.STATE_SHOP_COME_TIME]=ap_.player.stateList[Player.STATE_DAY];
							ap_.subEvent.Add(EventWindow.createCardShopWindow(PRO_MAP_SELECT));
							return GO_TO_THIS;
						}
					}
					
					///物件完成処理
					List<object> _tmpList=null;
					// The openResearch columns are used as follows. Column 0 is set to YES when a
					// research is opened, 1 counts completions, 2 is the amount added per cycle, 3
					// the accumulated amount, 4 the step counter within a cycle, and 5 a
					// just-finished mark. The notice fires 70 steps before a cycle ends, when that
					// cycle's addition will reach maxMoney.
					for (int i=0;i<ap_.player.openResearch.Length;i++){
						if (ap_.player.openResearch[i][4]==TimeDayWidth-70) {
							if (ap_.researchList[i].maxMoney<=ap_.player.openResearch[i][3]+ap_.player.openResearch[i][2]) {
								Research _research=ap_.researchList[i];
								///研究完了
								addStewardWindow("｢"+_research.name+"｣の研究完了",false,ObjectBase.HITUJI_TALK_TYPE_OTHERS);
							}
						}
					}
					// Column 5 is cleared on every pass. A mark set on completion still survives:
					// the queued windows keep the map-select branch from running until
					// PRO_RESEARCH_END has read the mark and cleared it.
					for (int i=0;i<ap_.player.openResearch.Length;i++){
						ap_.player.openResearch[i][5]=AppData.NO;
						// Only research with a nonzero column 2 advances. Take maxMoney 1000000,
						// column 2 at 300000 and column 3 at 800000. At the cycle end column 3
						// becomes 1100000 and the research completes. Columns 2 to 4 reset, column
						// 1 rises by one, and maxMoney grows to 1500000 for the next completion.
						if (0<ap_.player.openResearch[i][2]) {
							ap_.player.openResearch[i][4]++;/// 日
							if (TimeDayWidth<=ap_.player.openResearch[i][4]) {
								ap_.player.openResearch[i][4]=0;
								ap_.player.openResearch[i][3]+=ap_.player.openResearch[i][2];
								if (ap_.researchList[i].maxMoney <= ap_.player.openResearch[i][3]) {
									if (_tmpList==null) {
										_tmpList=new List<object>();
									}
									///作成完了
									ap_.player.openResearch[i][1]++;
									ap_.player.openResearch[i][2]=0;
									ap_.player.openResearch[i][3]=0;
									ap_.player.openResearch[i][4]=0;
									ap_.player.openResearch[i][5]=AppData.YES;
									Research _research=ap_.researchList[i];
									_research.maxMoney+=500000;
									// Element 0 of each endScript entry picks the window type and
									// element 1 picks its content. All windows are queued with
									// afterExeNum -1, so only the last one, set below, leads
									// onward.
									if (0<_research.endScript.Length) {
										for (int j=0;j<_research.endScript.Length;j++){
											int[] ary=_research.endScript[j];
											if (ary[0] == Research.EVENT_TYPE_TALK) {
												TalkData _td=ap_.talkList[ary[1]];
												_tmpList.Add(EventWindow.createTalkWindow(-1,_td.charID,_td.charName,_td.talkList,ap_.player.playerName));
											}
											if (ary[0] == Research.EVENT_TYPE_MESSAGE) {
												_tmpList.Add(EventWindow.createEventWindow(-1,ary[1],ap_.player.playerName));
											}
											if (ary[0] == Research.EVENT_TYPE_DIALOG) {
												_tmpList.Add(EventWindow.createDialogWindow(-1,ap_.dialogList[ary[1]],_research.name));
											}
											if (ary[0] == Research.EVENT_TYPE_NEWS) {
												_tmpList.Add(EventWindow.createNewsWindow(-1,string.Empty,ap_.newsList[ary[1]],ap_.player.playerName));
											}
										}
									}
								}
							}
						}
					}
					// _tmpList is non-null only when at least one research completed in this pass,
					// even if that research queued no windows.
					if (_tmpList != null) {
						for (int i=0;i<_tmpList.Count;i++){
							EventWindow ew=(EventWindow)_tmpList[i];
							ap_.subEvent.Add(ew);
						}
						// The last queued window, or this step when none is queued, leads to
						// PRO_RESEARCH_END, where the bonus scripts run for every research marked in column 5.
						if (0<ap_.subEvent.Count) {
							EventWindow ew2=(EventWindow)ap_.subEvent[ap_.subEvent.Count-1];
							ew2.afterExeNum=PRO_RESEARCH_END;
						} else {
							proExeNum_=PRO_RESEARCH_END;
						}
						return GO_TO_THIS;
					}
					
					// This block runs only on the step where the day advanced. It clears the
					// weekly money table, then handles the first-news event, the harvest-up
					// countdown, vehicle fees, parade expiry and the tour prompt.
					if (after_ != ap_.player.stateList[Player.STATE_DAY]) {
						///１週間の計算を初期化
						for (int i=0;i<ap_.player.moneyTable[Player.TABLE_TIME_WEEK].Length;i++){
							ap_.player.moneyTable[Player.TABLE_TIME_WEEK][i][Player.TABLE_MONEY_IN]=0;
							ap_.player.moneyTable[Player.TABLE_TIME_WEEK][i][Player.TABLE_MONEY_OUT]=0;
						}
						
						///新聞ＧＥＴ
						if (ap_.checkExeEvent(AppData.EVENT_FIRST_NEWS)) {
							ap_.exeFixedEvent(AppData.EVENT_FIRST_NEWS);
							return GO_TO_THIS;
						}
						
						///リラックス終わり
						if (0<ap_.player.stateList[Player.STATE_HARVEST_UP_TIME]) {
							ap_.player.stateList[Player.STATE_HARVEST_UP_TIME]--;
						}
						///料金納付処理
						receiveVehicle();
						
						///パレード期限切れ
						if (paradeList!=null) {
							// A parade lasts until paradeTime drops below 0, so a paradeTime of 2
							// is cleared on the third day advance.
							paradeList.paradeTime--;
							if (paradeList.paradeTime<0) {
								paradeList=null;
							}
						}
						///ツアー出現確認
						if (ap_.player.stateList[Player.STATE_TOUR_OPEN] == AppData.YES) {
							// With tours enabled but none active, STATE_TOUR_WAIT counts day
							// advances. On the 13th it resets and queues a prompt that leads to
							// PRO_CREATE_TOUR.
							if (tourList.Count<=0) {
								ap_.player.stateList[Player.STATE_TOUR_WAIT]++;
								if (12<ap_.player.stateList[Player.STATE_TOUR_WAIT]) {
									ap_.player.stateList[Player.STATE_TOUR_WAIT]=0;
									string[] array=new string[1];
									array[0]=AppData.STRTBL[AppData.STR_TOUR_SIMASYOU];
									ap_.subEvent.Add(EventWindow.createTalkWindow(PRO_CREATE_TOUR,EventWindow.TALK_CHAR_HITUJI,string.Empty,array,string.Empty));
									return GO_TO_THIS;
								}
							}
						}
					}
					
					///期限の来たツアーを帰らせる処理
					for (int i=0;i<tourList.Count;i++){
						int[] _array=(int[])tourList[i];
						if (_array[TOUR_OPEN_TIME]<=ap_.player.stateList[Player.STATE_DAY]){
							MapChip2 _map;
							///滞在飾り消す
							_map=getMapChip(_array[TOUR_INFO_POS_X],_array[TOUR_INFO_POS_Y]);
							_map.tourStayNow=AppData.NO;
							///ツアーを解除してから帰らせないと滞在施設にいかない
							_map.tourFlag=AppData.NO;
							_map.tourFocus=AppData.ERR_NUM;
							_map.tourParadeHumanList =0;
							for (int j=0;j<humans_.Count;j++){
								Human _human=(Human)humans_[j];
								if (_human.stayPos_ != null && _human.stayPos_.x == _array[TOUR_INFO_POS_X] && _human.stayPos_.y == _array[TOUR_INFO_POS_Y]) {
									_human.goHome(this);
								}
							}
							string[] array=new string[3];
							array[0]=ap_.tourList[_array[TOUR_INFO_ID]].name+AppData.STRTBL[AppData.STR_TOUR_KEKKA1];
							array[1]=AppData.STRTBL[AppData.STR_TOUR_KEKKA2]+_array[TOUR_INFO_GUEST]+AppData.STRTBL[AppData.STR_TOUR_KEKKA3];
							array[2]=AppData.STRTBL[AppData.STR_TOUR_KEKKA4];
							ap_.subEvent.Add(EventWindow.createTalkWindow(PRO_CREATE_TOUR,EventWindow.TALK_CHAR_HITUJI,string.Empty,array,string.Empty));
							tourList.Remove(_array);
							return GO_TO_THIS;
						}
					}
					
					///月
					if (oldMonth_ != month) {
						// oldMonth_ holds the last month seen, so this block runs once per month
						// change. Income sums the IN column of month-table rows below TABLE_GUEST
						// before the table is cleared. The cost from colAllCost is taken from
						// haveMoney, and the reported balance is income minus cost; for example,
						// 300000 income and 120000 cost reports 180000.
						oldMonth_=month;
						
						///お金納付
						int allCost=colAllCost();
						int incomeAll=0;
						for (int i=0;i<ap_.player.moneyTable[Player.TABLE_TIME_MONTH].Length;i++){
							if (i<Player.TABLE_GUEST) {
								incomeAll+=ap_.player.moneyTable[Player.TABLE_TIME_MONTH][i][Player.TABLE_MONEY_IN];
							}
							ap_.player.moneyTable[Player.TABLE_TIME_MONTH][i][Player.TABLE_MONEY_IN]=0;
							ap_.player.moneyTable[Player.TABLE_TIME_MONTH][i][Player.TABLE_MONEY_OUT]=0;
						}
						addStewardWindow("今月の全体の収支は"+MyCanvas.commaSeparate(incomeAll)+"円でした",false,ObjectBase.HITUJI_TALK_TYPE_OTHERS);
						addStewardWindow("維持費は"+MyCanvas.commaSeparate(allCost)+"円でした",false,ObjectBase.HITUJI_TALK_TYPE_OTHERS);
						ap_.player.haveMoney-=allCost;
						int balance=incomeAll-allCost;
						if (balance<0) {
							addStewardWindow(MyCanvas.commaSeparate(balance)+"円の赤字でした",false,ObjectBase.HITUJI_TALK_TYPE_OTHERS);
						} else {
							addStewardWindow(MyCanvas.commaSeparate(balance)+"円の黒字でした",false,ObjectBase.HITUJI_TALK_TYPE_OTHERS);
						}
					}
					
					///年
					if (oldYear_ != year) {
						// On a year change, the yearly money table, each chip's infoOfficeGuest
						// and hotelComeGuest, and the yearly guest count are reset. The step then
						// returns before the map is re-read.
						oldYear_=year;
						for (int i=0;i<ap_.player.moneyTable[Player.TABLE_TIME_YEAR].Length;i++){
							ap_.player.moneyTable[Player.TABLE_TIME_YEAR][i][Player.TABLE_MONEY_IN]=0;
							ap_.player.moneyTable[Player.TABLE_TIME_YEAR][i][Player.TABLE_MONEY_OUT]=0;
						}
						for (int i=0;i<mapData.Length;i++){
							for (int j=0;j<mapData[i].Length;j++){
								mapData[i][j].infoOfficeGuest=0;
								mapData[i][j].hotelComeGuest=0;
							}
						}
						/// 年のお客様の数を初期化
						ap_.player.stateList[Player.STATE_GUEST_YEAR]=0;
						return GO_TO_THIS;
					}
					
					///マップ状態を読み込み
					int allMapParamNature=0;
					int allMapParamSightseeing=0;
					int allMapParamPopular=0;
					for (int i=0;i<mapData.Length;i++){
						for (int j=0;j<mapData[i].Length;j++){
							///状態読み込み
							mapData[i][j].process(this);
							if (mapData[i][j].unLockState==MapChip2.UNLOCK_STATE_OFF) {
								///自然度の加算
								allMapParamNature+=mapData[i][j].defParamNature;
								///観光度の加算
								allMapParamSightseeing+=mapData[i][j].defParamSightseeing;
								///人気度の加算
								allMapParamPopular+=mapData[i][j].defPramaPopular;
							}
						}
					}
					///マップの状態更新
					mapNowParam_[PARAM_NATURE]=allMapParamNature;
					mapNowParam_[PARAM_SIGHTSEEING]=allMapParamSightseeing;
					mapNowParam_[PARAM_POPULAR]=allMapParamPopular;
					
					///称号管理
					if (ap_.player.getTitleFocus!=AppData.ERR_NUM) {
						// While a title is focused, getTitleTermMoney and getTitleTermGuest hold
						// the highest money and yearly guest count seen since the last title was
						// earned. Both are reset when a title is earned.
						if (ap_.player.getTitleTermMoney<ap_.player.haveMoney) {
							ap_.player.getTitleTermMoney=ap_.player.haveMoney;
						}
						if (ap_.player.getTitleTermGuest<ap_.player.stateList[Player.STATE_GUEST_YEAR]) {
							ap_.player.getTitleTermGuest=ap_.player.stateList[Player.STATE_GUEST_YEAR];
						}
					}
					
					///称号開始
					if ((detil%2) == 0 && old2Week_ != detil) {
						// Title checks run once in week 2 and once in week 4. old2Week_ stores the
						// last even week handled, and the even weeks alternate, so each new one
						// differs from the stored value.
						old2Week_=detil;
						///最初の称号
						if (ap_.player.getTitleFocus==0) {
							// Title 0 opens once the yearly guest count exceeds 5. Later titles
							// are opened by the discovery chain further down, which skips focus 0.
							if (5<ap_.player.stateList[Player.STATE_GUEST_YEAR] && ap_.player.openTitle[0]==AppData.NO) {
								ap_.player.openTitle[0]=AppData.YES;
								exeTitleScript(ap_.titleList[0].openScript);
								ap_.subEvent.Add(EventWindow.createTitleWindow(-1));
							}
						}
						// The focused title is earned when it is open, not yet recorded in
						// getTitleList (still ERR_NUM), and both term maxima meet its
						// requirements. The entry then stores the day it was earned.
						int befor=ap_.player.getTitleFocus;
						///次の称号が解放されているか
						if (ap_.player.openTitle[befor]==AppData.YES) {
							///称号がまだｹﾞｯﾄしていなかったら
							if (ap_.player.getTitleList[ap_.player.getTitleFocus]==AppData.ERR_NUM) {
								///ｹﾞｯﾄ条件にあったら
								if (ap_.titleList[befor].termGuest<=ap_.player.getTitleTermGuest &&
								    ap_.titleList[befor].termMoney<=ap_.player.getTitleTermMoney) {
									getTitlefocus_=ap_.player.getTitleFocus;
									ap_.player.getTitleList[getTitlefocus_]=ap_.player.stateList[Player.STATE_DAY];
									titleBonus();
									///恐らく使ってないだろうけど、どれだけお金あるか参照されたら悲しいから、所持金が多かったら残す
									if (ap_.playPointMaxMoney<ap_.player.haveMoney) {
										ap_.playPointMaxMoney=ap_.player.haveMoney;
									}
									///全対象になったか
									bool allOn=true;
									for (int i=0;i<ap_.player.getTitleList.Length;i++){
										if (ap_.player.getTitleList[i]==AppData.ERR_NUM) {
											allOn=false;
										}
									}
									///称号の取得状態を保存
									if (allOn) {
										// Once every getTitleList entry is set, a comma-separated
										// card record is stored. Cards not found are written as
										// -1, and found cards as their held count, except that
										// found cards at indexes 21 to 24 are written as 0. Cards
										// found with 2, not found, and found with 5 give "2,-1,5".
										string cardStr=string.Empty;
										for (int i=0;i<ap_.player.cardList.Length;i++){
											if (i != 0) {
												cardStr+=",";
											}
											
											int card=-1;
											if (ap_.player.cardList[i][Player.CARD_STATE_FIND] == AppData.YES) {
												card=ap_.player.cardList[i][Player.CARD_STATE_HAVE_NUM];
												if (i == 21 || i == 22 || i == 23 || i == 24) {
													card=0;
												}
											}
											cardStr+=card;
										}
										ap_.systemSettingString_[AppData.SYSTEMSTR_ED_CARDS]=cardStr;
										
										
										// PLAY_POINT_TITLE_ALL_OK keeps the earliest day on which
										// all titles were earned. A value of 0 means unset and is
										// replaced by any day, and the settings are saved right
										// after.
										if (ap_.playPoint[AppData.PLAY_POINT_TITLE_ALL_OK]==0 ||
										    ap_.player.stateList[Player.STATE_DAY]<ap_.playPoint[AppData.PLAY_POINT_TITLE_ALL_OK]) {
											ap_.playPoint[AppData.PLAY_POINT_TITLE_ALL_OK]=ap_.player.stateList[Player.STATE_DAY];
										}
										ap_.systemSettingInfo_[AppData.SYSTEM_ENDING_ALREADY]=1;
										
										ap_.saveSettingData();
									}
									
									exeTitleScript(ap_.titleList[befor].getScript);
									///おかね管理をリセット
									ap_.player.getTitleTermMoney=0;
									///ヒトの数をリセット
									ap_.player.getTitleTermGuest=0;
									///称号を次に
									ap_.player.getTitleFocus++;
									// The focus advances but is clamped to the last title. Once
									// that title is earned, its recorded entry keeps this block
									// from running again.
									if (ap_.player.getTitleList.Length-1<ap_.player.getTitleFocus) {
										ap_.player.getTitleFocus=ap_.player.getTitleList.Length-1;
									}
									// Takes the last queued window, so at least one window must be
									// queued by this point; that window returns to map select when
									// closed.
									EventWindow ew=(EventWindow)ap_.subEvent[ap_.subEvent.Count-1];
									ew.afterExeNum=PRO_MAP_SELECT;
									return GO_TO_THIS;
								}
							}
						}
					}
					
					///物件発見
					if (after_!=ap_.player.stateList[Player.STATE_DAY]) {
						///毎日解放物件
						int openNum=researchOpenCheck();
						// Each day advance makes at most one discovery, in priority order: a
						// research opening, a new service, a dish, a title opening, then a tour.
						// The first one found queues its windows and ends the step.
						if (openNum != -1) {
							///イベント発生
							ap_.player.openResearch[openNum][0]=AppData.YES;
							Research _open=ap_.researchList[openNum];
							if (0<_open.script.Length) {
								for (int i=0;i<_open.script.Length;i++){
									int[] ary=_open.script[i];
									if (ary[0] == Research.EVENT_TYPE_TALK) {
										TalkData _td=ap_.talkList[ary[1]];
										ap_.subEvent.Add(EventWindow.createTalkWindow(-1,_td.charID,_td.charName,_td.talkList,_open.name));
									}
									if (ary[0] == Research.EVENT_TYPE_MESSAGE) {
										ap_.subEvent.Add(EventWindow.createEventWindow(-1,ary[1],ap_.player.playerName));
									}
									if (ary[0] == Research.EVENT_TYPE_DIALOG) {
										ap_.subEvent.Add(EventWindow.createDialogWindow(-1,ap_.dialogList[ary[1]],ap_.player.playerName));
									}
									if (ary[0] == Research.EVENT_TYPE_NEWS) {
										ap_.subEvent.Add(EventWindow.createNewsWindow(-1,string.Empty,ap_.newsList[ary[1]],ap_.player.playerName));
									}
								}
							}
							return GO_TO_THIS;
						} else {
							///新規ｻｰﾋﾞｽ
							openNum=checkNewService(AppData.ERR_NUM);
							if (openNum != -1) {
								openServeicePro(openNum);
								return GO_TO_THIS;
							} else {
								///料理解放
								openNum=checkOpenDish(AppData.ERR_NUM);
								if (openNum != -1) {
									openDishPro(openNum);
									return GO_TO_THIS;
								} else {
									///称号発見
									if (ap_.player.getTitleFocus!=0) {
										// Titles after the first are opened here when the focused
										// one is still closed; title 0 is handled by the guest
										// check above.
										if (ap_.player.openTitle[ap_.player.getTitleFocus] == AppData.NO) {
											ap_.player.openTitle[ap_.player.getTitleFocus]=AppData.YES;
											exeTitleScript(ap_.titleList[ap_.player.getTitleFocus].openScript);
											ap_.subEvent.Add(EventWindow.createTitleWindow(-1));
											return GO_TO_THIS;
										}
									}
									///ﾂｱｰ開始
									openNum = checkOpenTour(AppData.ERR_NUM);
									if (openNum != -1) {
										openTourPro(openNum);
										return GO_TO_THIS;
									}
								}
							}
						}
					}
					///経験値の加算
					for (int i=funExpAddNum.Count-1;0<=i;i--){
						// funExpList rows are indexed by human type: column [sex] holds experience
						// and column [MAN_LV+sex] the level. The level sets the experience needed
						// and a base gain. Level 21 and above needs 300 with base 1, 11 to 20
						// needs 200 with base 2, 3 to 10 needs 75 with base 3, level 2 needs 60
						// with base 5, and lower levels need 30 with base 7.
						ObjectBase _obj=(ObjectBase)funExpAddNum[i];
						if (_obj.funAddProcess(this)) {
							///経験値
							int lv=funExpList[_obj.funHumanType_][FieldMapManager.MAN_LV+_obj.funHumanSex_];
							int[][] add=new int[4][];
							for (int j=0;j<4;j++){
								add[j]=new int[2];
							}
							int workAdd=0;
							int inStar=0;
							if (21<=lv) {
								workAdd=300;
								inStar=1;
							} else if (11<=lv && lv<=20) {
								workAdd=200;
								inStar=2;
							} else if (3<=lv && lv<=10) {
								workAdd=75;
								inStar=3;
							} else if (2 == lv) {
								workAdd=60;
								inStar=5;
							} else {
								workAdd=30;
								inStar=7;
							}
							// On reaching the requirement, experience resets to 0, the level rises
							// by one, and the gain comes from gc_.getRand(inStar, inStar*15/10+1),
							// for example getRand(7, 11) for base 7. The add table is 4 by 2, so
							// funHumanType_ must be below 4 and funHumanSex_ below 2. One level-up
							// is handled per step.
							if (workAdd<=funExpList[_obj.funHumanType_][_obj.funHumanSex_]) {
								funExpList[_obj.funHumanType_][_obj.funHumanSex_]=0;
								funExpList[_obj.funHumanType_][FieldMapManager.MAN_LV+_obj.funHumanSex_]++;
								int work=gc_.getRand(inStar,inStar*15/10+1);
								add[_obj.funHumanType_][_obj.funHumanSex_]=work;
								exeGuestEvent(_obj.funHumanType_,_obj.funHumanSex_);
								ap_.subEvent.Add(EventWindow.createFunListWindow(PRO_FUN_ADD,EventWindow.FUN_LIST_MODE_UP_DOWN,funList_,add));
								funExpAddNum.Remove(_obj);
								return GO_TO_THIS;
							} else {
								funExpAddNum.Remove(_obj);
							}
						}
					}
					///電車にもProcess
					for (int i=trains_.Count-1;0<=i;i--){
						Vehicle vc=(Vehicle)trains_[i];
						// A train whose process returns true is removed from trains_.
						if (vc.process(this)) {
							trains_.Remove(vc);
						}
					}
					
					int shakenWindowFlag=0;
					
					///停留所内システム初期化
					resetStayTable();
					
					///人
					for (int i=humans_.Count-1;0<=i;i--){
						Human _obj=(Human)humans_[i];
						///車
						if (_obj.vehicleType_==MapChip2.VEHICLE_STOP_TYPE_CAR) {
							shakenWindowFlag++;
						}
						if (_obj.process(this,i)) {
							if (_obj.stayPos_ != null) {
								setStayTable(_obj,_obj.stayPos_.x,_obj.stayPos_.y,_obj.paradeNum,null);
							}
							humans_.Remove(_obj);
						}
					}
					
					///カーソル
					if (frameCount==0) {
						cursorPro(CURSOR_TYPE_3,CURSOR_MODE_NORMAL);
					}
					///建物があるかどうか
					if (gc_.getKeyD(MyCanvas.KEY_SELECT) && frameCount == 0) {
						// For a chip that is not road, the parent panel, when present, stands in
						// for the whole building. A pending present opens the present window.
						// Otherwise an idle chip opens chip selection, a chip with a tour opens
						// the tour delete check, and a chip under work shows the
						// under-construction notice.
						if (getMapChip() != null && getMapChip().defType != MapChip2.DEF_TYPE_ROAD) {
							///親パネルから持ってくる
							MapChip2 _map=getParentPanel(arrayPos_.x,arrayPos_.y);
							if (_map == null) {
								_map=getMapChip(arrayPos_.x,arrayPos_.y);
							}
							if (_map.presentFlag == AppData.YES) {
								ap_.subEvent.Add(EventWindow.createPresentWindow(-1,_map));
								return GO_TO_THIS;
							} else {
								if (_map.tourFlag==AppData.NO && _map.workFocus == AppData.ERR_NUM) {
									proExeNum_=PRO_SELECT_MAP_CHIP;
								} else if (_map.tourFlag==AppData.YES) {
									proExeNum_=PRO_TOUR_DELETE_CHECK;
								} else if (_map.workFocus != AppData.ERR_NUM) {
									addStewardWindow(AppData.STRTBL[AppData.STR_KOUZITYU],true,ObjectBase.HITUJI_TALK_TYPE_OTHERS);
								}
							}
						} else {
							///地面だった
							MapChip2 _chip=getMapChip(arrayPos_.x,arrayPos_.y);
							// On road, or with no chip under the cursor, only chipType 31 still
							// opens chip selection.
							if (_chip != null && _chip.chipType == 31) {
								proExeNum_=PRO_SELECT_MAP_CHIP;
							}
						}
					}
				} else if (proExeNum_ == PRO_MENU_MODE) {
					if (frameCount == 0) {
						// The menu's result selects the next state. The execute, work and tour
						// results also ask for an offscreen map redraw.
						int ret=ap_.proMenu();
						if (ret == AppData.MENU_RETURN_STATE_EXE_MENU) {
							updateOffscreenMapFlag=true;
						}
						if (ret == AppData.MENU_RETURN_STATE_CLOSE) {
							proExeNum_=PRO_MAP_SELECT;
						}
						if (ret == AppData.MENU_RETURN_STATE_MAP) {
							proExeNum_=PRO_MAP_SELECT;
						}
						if (ret == AppData.MENU_RETURN_STATE_WORK) {
							updateOffscreenMapFlag=true;
							proExeNum_=PRO_WORK_SELECT;
						}
						if (ret == AppData.MENU_RETURN_STATE_TOUR) {
							updateOffscreenMapFlag=true;
							proExeNum_=PRO_CREATE_TOUR;
						}
					}
				} else if (proExeNum_ == PRO_SELECT_MAP_CHIP) {
					if (frameCount == 0) {
						// Chip selection returns either to map select or, for a fishing area, to
						// PRO_FISHING.
						int ret=proSelectMapChip();
						if (ret == SELECT_MAP_CHIP_RETURN_STATE_MAP) {
							proExeNum_=PRO_MAP_SELECT;
						}
						if (ret == SELECT_MAP_CHIP_RETURN_STATE_FISH_AREA) {
							proExeNum_=PRO_FISHING;
						}
					}
				} else if (proExeNum_ == PRO_SAVE) {
					if (frameCount == 0) {
						if (ap_.systemMenuPro()) {
							proExeNum_=PRO_MAP_SELECT;
						}
					}
				} else if (proExeNum_ == PRO_USE_CARD_MODE) {
					if (frameCount == 0) {
						// Nothing happens in this state while no card type is focused.
						if (ap_.player.useCardTypeFocus_ != AppData.ERR_NUM) {
							int ret=proUseCard();
							if (ret == USE_CARD_RETURN_STATE_RETURN) {
								proExeNum_=PRO_MAP_SELECT;
							}
						}
					}
				} else if (proExeNum_ == PRO_TOUR_DELETE_CHECK) {
					if (frameCount == 0) {
						if (proTourDetails()) {
							proExeNum_=PRO_MAP_SELECT;
						}
					}
				} else if (proExeNum_ == PRO_WORK_END) {
					if (frameCount == 0) {
						if (proWorkEnd()) {
							proExeNum_=PRO_MAP_SELECT;
						}
					}
				} else if (proExeNum_ == PRO_FUN_ADD) {
					// PRO_FUN_ADD, PRO_GET_SERVICE, PRO_FIND_NEW_FISH, PRO_FINE_NEW_TITLE and
					// PRO_FIND_NEW_TOUR go back to map select on the next step where frameCount is
					// 0.
					if (frameCount == 0) {
						///特に無いので戻す
						proExeNum_=PRO_MAP_SELECT;
					}
				} else if (proExeNum_ == PRO_GET_TITLE) {
					if (frameCount == 0) {
						// Applies the bonus script of the title whose index was stored in
						// getTitlefocus_ when it was earned. The entry kinds are cards, work
						// points, food and money; card counts are capped at Player.CARD_MAX and
						// the card is marked found. Work points, food and money are also booked in
						// moneyTableAdd, which the next map-select step adds to the period tables.
						int[][] _ary=ap_.titleList[getTitlefocus_].bonusScript;
						addStewardWindow("「"+ap_.titleList[getTitlefocus_].name+AppData.STRTBL[AppData.STR_WO_SYUTOKU],false,ObjectBase.HITUJI_TALK_TYPE_OTHERS);
						for (int i=0;i<_ary.Length;i++){
							int[] ary=_ary[i];
							if (ary[0] == TitleList.BONUS_SCR_CARD) {
								ap_.player.cardList[ary[1]][Player.CARD_STATE_HAVE_NUM]+=ary[2];
								ap_.player.cardList[ary[1]][Player.CARD_STATE_FIND]=AppData.YES;
								if (ap_.player.cardList[ary[1]][Player.CARD_STATE_HAVE_NUM]>Player.CARD_MAX) {
									ap_.player.cardList[ary[1]][Player.CARD_STATE_HAVE_NUM]=Player.CARD_MAX;
								}
								addStewardWindow(ap_.cardList[ary[1]].name+"が"+ary[2]+AppData.STRTBL[AppData.STR_MAI_OKURAREMASITA],false,ObjectBase.HITUJI_TALK_TYPE_OTHERS);
							}
							if (ary[0] == TitleList.BONUS_SCR_WORK) {
								ap_.player.stateList[Player.STATE_WORK_POINT]+=ary[1];
								ap_.player.moneyTableAdd[Player.TABLE_WORK_POINT][Player.TABLE_MONEY_IN]+=ary[1];
								addStewardWindow(AppData.STRTBL[AppData.STR_SIZAIGA]+ary[1]+AppData.STRTBL[AppData.STR_KO_OKURAREMASITA],false,ObjectBase.HITUJI_TALK_TYPE_OTHERS);
							}
							if (ary[0] == TitleList.BONUS_SCR_FOOD) {
								ap_.player.moneyTableAdd[Player.TABLE_FOOD][Player.TABLE_MONEY_IN]+=ary[1];
								ap_.player.stateList[Player.STATE_FOOD_STOCK]+=ary[1];
								addStewardWindow(AppData.STRTBL[AppData.STR_ESAGA]+ary[1]+AppData.STRTBL[AppData.STR_KO_OKURAREMASITA],false,ObjectBase.HITUJI_TALK_TYPE_OTHERS);
							}
							if (ary[0] == TitleList.BONUS_SCR_MONEY) {
								ap_.player.haveMoney+=ary[1];
								ap_.player.moneyTableAdd[Player.TABLE_AOTHR][Player.TABLE_MONEY_IN]+=ary[1];
								addStewardWindow(MyCanvas.commaSeparate(ary[1])+AppData.STRTBL[AppData.STR_SYOUKIN],false,ObjectBase.HITUJI_TALK_TYPE_OTHERS);
							}
						}
						proExeNum_=PRO_MAP_SELECT;
					}
				} else if (proExeNum_ == PRO_GET_SERVICE) {
					if (frameCount == 0) {
						///特に無いので戻す
						proExeNum_=PRO_MAP_SELECT;
					}
				} else if (proExeNum_ == PRO_FIND_NEW_FISH) {
					if (frameCount == 0) {
						proExeNum_=PRO_MAP_SELECT;
					}
				} else if (proExeNum_ == PRO_FINE_NEW_TITLE) {
					if (frameCount == 0) {
						proExeNum_=PRO_MAP_SELECT;
					}
				} else if (proExeNum_ == PRO_WORK_SELECT) {
					if (frameCount == 0) {
						// The first-work-select event is queued here, but proWorkSelect still runs
						// in the same step.
						if (ap_.checkExeEvent(AppData.EVENT_FIRST_WORK_SELECT)) {
							ap_.exeFixedEvent(AppData.EVENT_FIRST_WORK_SELECT);
						}
						if (proWorkSelect()) {
							proExeNum_=PRO_MAP_SELECT;
						}
					}
				} else if (proExeNum_ == PRO_CREATE_TOUR) {
					if (frameCount == 0) {
						if (proCreateTour()) {
							proExeNum_=PRO_MAP_SELECT;
						}
					}
				} else if (proExeNum_ == PRO_FIND_NEW_TOUR) {
					if (frameCount == 0) {
						proExeNum_=PRO_MAP_SELECT;
					}
				} else if (proExeNum_ == PRO_FISHING) {
					if (frameCount == 0) {
						// The first step in this state builds a FishAreaManager from the parent
						// panel at the cursor, or from the cursor's own chip, and switches to the
						// fishing BGM. Later steps only run that manager until its process reports
						// done; it is then dropped and control returns to chip selection.
						if (fishArea_ == null) {
							///メニューｼｯﾀﾞｳﾝ
							ap_.menuMainFocus_=0;
							///sound 釣り場のBGMに変更
							ap_.sndManager.playBgm(AppData.BGM_FISHING,true);
							///セレクトエリアの情報の再取得
							MapChip2 _chip=getParentPanel(arrayPos_.x,arrayPos_.y);
							if (_chip == null) {
								_chip=getMapChip(arrayPos_.x,arrayPos_.y);
							}
							fishArea_=new FishAreaManager(_chip.getFishingAreaName());
							fishArea_.init(_chip);
							updataFishingArea=true;
						}
						if (fishArea_.process()) {
							fishArea_=null;
							///ｼｽﾃﾑﾒﾆｭｰｼｯﾀﾞｳﾝ
							ap_.menuMainFocus_=0;
							flashDrawFlag_=true;
							proExeNum_=PRO_SELECT_MAP_CHIP;
						}
					}
				} else if (proExeNum_ == PRO_RESEARCH_END) {
					// This handler runs without waiting for frameCount 0. Every research marked in
					// column 5 has its bonus script read, and every mark is cleared. If any
					// readBonusScript call returns true the next state is tour creation; otherwise
					// it is map select.
					bool start=false;
					for (int i=0;i<ap_.player.openResearch.Length;i++){
						if (ap_.player.openResearch[i][5] == AppData.YES) {
							if (readBonusScript(i)) {
								start=true;
							}
						}
						ap_.player.openResearch[i][5]=AppData.NO;
					}
					if (start) {
						proExeNum_=PRO_CREATE_TOUR;
					} else {
						proExeNum_=PRO_MAP_SELECT;
					}
				}
				///フードストックは０に留める
				if (ap_.player.stateList[Player.STATE_FOOD_STOCK]<0) {
					ap_.player.stateList[Player.STATE_FOOD_STOCK]=0;
				}
				if (999 < ap_.player.stateList[Player.STATE_FOOD_STOCK]) {
					ap_.player.stateList[Player.STATE_FOOD_STOCK]=999;
				}
				///アイテムは０に留める
				if (ap_.player.stateList[Player.STATE_WORK_POINT]<0) {
					ap_.player.stateList[Player.STATE_WORK_POINT]=0;
				}
				if (999 < ap_.player.stateList[Player.STATE_WORK_POINT]) {
					ap_.player.stateList[Player.STATE_WORK_POINT]=999;
				}
				return GO_TO_THIS;
			}
		}
	}
}
