/*
 * Simulates one car, bus or train that slides diagonally across the isometric field map, stops at
 * a matching stop tile, lets passengers off and then drives on until it leaves the map. Positions
 * and speeds are fixed point, with 4096 units per pixel. process is called once per frame and runs
 * a state machine of normal, braking, stopped, restarting and collision braking; it returns true
 * when the vehicle's centre is off the map or on a cell with no map chip. draw renders the current
 * animation frame, either whole or as its top or bottom half. save and load write and read the
 * same fields in the same order.
 */
using System;
using mySystem.io;
using appli.resource;
using mySystem.ui;
using mySystem.lib.graphics;
using mySystem.lib.geom;
using mySystem.lib.counter;
namespace appli.obj
{

	public class Vehicle
	{
		//車描画情報
		public static readonly int IMG_CAR_NORMAL_1 = 0;
		public static readonly int IMG_CAR_NORMAL_2 = 1;
		public static readonly int IMG_CAR_NORMAL_3 = 2;
		public static readonly int IMG_CAR_NORMAL_4 = 3;
		public static readonly int IMG_CAR_BUS_1 = 4;
		//電車描画情報
		public static readonly int IMG_TRAIN_1 = 5;
		public static readonly int IMG_TRAIN_2 = 6;
		public static readonly int IMG_TRAIN_3 = 7;
		//ボート描画情報
		public static readonly int IMG_BOAT = 8;
		//乗り物描画情報テーブル
		//車
		public static readonly int DRAW_INFO_CAR_RISE = 0;
		public static readonly int DRAW_INFO_CAR_DOWN = 1;
		public static readonly int DRAW_INFO_BUS_RISE = 2;
		public static readonly int DRAW_INFO_BUS_DOWN = 3;
		//乗り物描画情報テーブル
		//電車1
		public static readonly int DRAW_INFO_TRAIN_RISE_1 = 4;
		public static readonly int DRAW_INFO_TRAIN_DOWN_1 =5;
		//電車2
		public static readonly int DRAW_INFO_TRAIN_RISE_2 = 6;
		public static readonly int DRAW_INFO_TRAIN_DOWN_2 =7;
		//電車3
		public static readonly int DRAW_INFO_TRAIN_RISE_3 = 8;
		public static readonly int DRAW_INFO_TRAIN_DOWN_3 = 9;
		//乗り物描画情報
		public static readonly MySprite[][] vehicleDrawInfo = new MySprite[][]
		{
				//車 上り
				//普通車1
				new MySprite[]{new MySprite(10,5,0,0,30,25),new MySprite(10,5,0,25,30,25)},
				//バス
				new MySprite[]{new MySprite(46,0,30,0,30,25),new MySprite(46,0,30,25,30,25)},
				//車 下り
				//普通車1
		        new MySprite[]{new MySprite(10,4,0,0,33,24),new MySprite(10,4,0,24,33,24)},
				//バス
				new MySprite[]{new MySprite(35,0,33,0,33,24),new MySprite(35,0,33,24,33,24)},
				//電車1 上り
				new MySprite[]{new MySprite(IMG_TRAIN_1,11,3,0,0,26,24),new MySprite(IMG_TRAIN_1,11,3,0,24,26,24)},
				//電車1 下り
				new MySprite[]{new MySprite(IMG_TRAIN_1,44,0,0,0,26,24),new MySprite(IMG_TRAIN_1,44,0,0,24,26,24)},
				//電車2(アンパンマン) 上り
				new MySprite[]{new MySprite(IMG_TRAIN_2,11,-7,0,0,46,34),new MySprite(IMG_TRAIN_2,11,-7,0,34,46,34)},
				//電車2 下り
				new MySprite[]{new MySprite(IMG_TRAIN_2,25,0,0,0,46,34),new MySprite(IMG_TRAIN_2,25,0,0,34,46,34)},
				//電車3(トーマス) 上り
				new MySprite[]{new MySprite(IMG_TRAIN_3,9,-2,0,0,49,30),new MySprite(IMG_TRAIN_3,9,-2,0,30,49,30)},
				//電車3 下り
				new MySprite[]{new MySprite(IMG_TRAIN_3,25,4,0,0,49,30),new MySprite(IMG_TRAIN_3,25,4,0,30,49,29)},
		};
		//車 or 電車
		public static readonly int TYPE_CAR = 0;
		public static readonly int TYPE_TRAIN = 1;

		//車のレベル
		public static readonly int LV_1 = 0;
		public static readonly int LV_2 = 1;
		public static readonly int LV_3 = 2;
		public static readonly int LV_4 = 3;
		public static readonly int LV_5 = 4;

		/// <summary>
		/// humanWait counts down from this value and a passenger leaves when it falls below zero,
		/// so one leaves every 6 frames while stopped.
		/// </summary>
		private static readonly int HUMAN_WAIT = 5;
		public static readonly int TRAIN_DEF_STOP_TIME = 30;
		 //動作のステータス
		public static readonly int STATE_NORMAL = 0;
		public static readonly int STATE_BREAKE = 1;
		public static readonly int STATE_STOP = 2;
		public static readonly int STATE_RESTART =3;
		public static readonly int STATE_COL_BREAKE = 4;

		Counter animeCount_ = new Counter(2);
		/// <summary>
		/// Row of vehicleDrawInfo chosen in the constructor from type, level and direction; it
		/// stays fixed for the vehicle's life and is restored by load.
		/// </summary>
		private int drawInfoType_;

		public int type;
		public int Lv_;
		/// <summary>
		/// posx and posy are in 1/4096 pixel units.
		/// </summary>
		public int posx;
		public int posy;
		public int nowSpeed;
		public int maxSpeed;
		public int moveAngle;
		public int humanWait;
		private int trainStopTime_;
		//性格、どこからどこに行くか
		private int[][] humanInfo;
		/// <summary>
		/// Number of passengers not yet dropped; it reaches -1 once the list is exhausted.
		/// </summary>
		private int humanNum_;
		//降りる場所
		Vector2D humanGetOffPos_ = new Vector2D();
		Vector2D stopPos = new Vector2D();
		public bool returnHomeMode;
		public int scriptState_;
		/// <summary>
		/// Buffer reused by stopCheck for the cell under the vehicle's centre, created on first
		/// use.
		/// </summary>
		private int[] Apos;
		public int getObjHeight()
		{
			return vehicleDrawInfo[drawInfoType_][0].h;
		}
		
		public int getObjWidth()
		{
			return vehicleDrawInfo[drawInfoType_][0].w;
		}

		//コンストラクタ
		private Vehicle()
		{
		}
		/// <summary>
		/// x and y are map cells turned into screen pixels by the isometric transform, e.g. cell
		/// (3,1) gives vx = 2*STEP_X and vy = 4*STEP_Y; the first frame's offset is then added and
		/// the sum scaled by 4096. For trains, Lv is an image id from IMG_TRAIN_1 to IMG_TRAIN_3
		/// mapped to a pair of rows, e.g. Lv 6 heading down gives row 5 + 1*2 = 7. Car levels below
		/// IMG_CAR_BUS_1 use the car rows and higher ones the bus rows. Passengers are kept only
		/// for vehicles heading ANGLE_TOP.
		/// </summary>
		public Vehicle(int type,int Lv,int[][] humanInfo,int angle,int x,int y)
		{
			this.returnHomeMode = false;
			this.type = type;
			this.Lv_ = Lv;
			int vx = x * MapChip2.STEP_X - y * MapChip2.STEP_X;
			int vy = y * MapChip2.STEP_Y + x * MapChip2.STEP_Y;

			this.nowSpeed = 0;
			//車
			this.maxSpeed = 6144;


			MySprite sp = null;
			if (type == TYPE_TRAIN)
			{
				// 8192 is 2 pixels per frame along x and, since y moves by half the x step, 1
				// pixel along y.
				maxSpeed = 8192;
				Lv -= IMG_TRAIN_1;
				int info = DRAW_INFO_TRAIN_RISE_1 + Lv * 2;
				if(angle == AppData.ANGLE_DOWN)
				{
					info = DRAW_INFO_TRAIN_DOWN_1 + Lv * 2;
				}
				drawInfoType_ = info;
				sp = vehicleDrawInfo[drawInfoType_][0];
			}
			if (type == TYPE_CAR)
			{
				maxSpeed = 8192;
				if(Lv < IMG_CAR_BUS_1)
				{
					int info = DRAW_INFO_CAR_RISE;
					if(angle == AppData.ANGLE_DOWN)
					{
						info = DRAW_INFO_CAR_DOWN;
					}
					drawInfoType_ = info;
					sp = vehicleDrawInfo[drawInfoType_][0];
				}
				else
				{
					int info = DRAW_INFO_BUS_RISE;
					if(angle == AppData.ANGLE_DOWN)
					{
						info = DRAW_INFO_BUS_DOWN;
					}
					drawInfoType_ = info;
					sp = vehicleDrawInfo[drawInfoType_][0];
				}
			}
			posx = (vx + sp.x) * 4096;
			posy = (vy + sp.y) * 4096;
			moveAngle = angle;
			if(angle == AppData.ANGLE_TOP && humanInfo != null)
            {
				//性格、どこに行くか
				this.humanInfo = humanInfo;
				this.humanNum_ = this.humanInfo.Length;
            }
			humanWait = HUMAN_WAIT;
			trainStopTime_ = 0;
			scriptState_ = Vehicle.STATE_NORMAL;
		}

		//毎フレームの処理
		public bool process(FieldMapManager mapMana)
		{
			// Runs one step of the state machine. Only NORMAL and RESTART return stopCheck's
			// result; every other path, including any exception caught below, returns false.
			try
			{
				if(scriptState_ == Vehicle.STATE_NORMAL)
				{
					animeCount_.setInterval(2);
					animeCount_.count();
					// Direction is only a sign: ANGLE_DOWN negates the step, and y moves by minus
					// half the x step, so the path is an isometric diagonal.
					int normalMoveX = maxSpeed;
					if(moveAngle == AppData.ANGLE_DOWN)
					{
						normalMoveX *= -1;
					}
					//当たり判定
					if(colCheck(mapMana,normalMoveX))
					{
						// The vehicle does not move on a frame where a collision is predicted; the
						// collision state takes over from the next frame.
						scriptState_ = Vehicle.STATE_COL_BREAKE;
					}
					else
					{
						posx += normalMoveX;
						posy -= normalMoveX / 2;
						
					}

					//駅についているかどうか
					return stopCheck(mapMana);
				}
				else
				if(scriptState_ == Vehicle.STATE_BREAKE)
				{
					animeCount_.setInterval(4);
					animeCount_.count();
					// Eases toward stopPos. Each axis moves by the full speed step while that is
					// smaller than an eighth of the remaining gap, and by an eighth of the gap
					// after that; e.g. 10 pixels away in x (40960) it moves 5120 instead of 8192.
					int diffx = stopPos.x - posx;
					int diffy = stopPos.y - posy;

					int normalMoveX = maxSpeed;
					if(moveAngle == AppData.ANGLE_DOWN)
					{
						normalMoveX *= -1;
					}
					if(Math.Abs(normalMoveX) < Math.Abs(diffx / 8))
					{
						posx += normalMoveX;
					}
					else
					{
						posx += diffx / 8;
					}
					if(Math.Abs(normalMoveX / 2) < Math.Abs(diffy / 8))
					{
						posy -= normalMoveX / 2;
					}
					else
					{
						posy += diffy / 8;
					}

					// The gaps are truncated to whole pixels, so arrival is declared once the
					// pixel distance computed from them is zero.
					diffx = (stopPos.x - posx) / 4096;
					diffy = (stopPos.y - posy) / 4096;
					
					int dist = MyCanvas.sqrt(diffx*diffx+diffy*diffy);
					if(dist <= 0)
					{
						nowSpeed = 0;
						scriptState_ = Vehicle.STATE_STOP;
					}
				}
				else
				if(scriptState_ == Vehicle.STATE_STOP)
				{
					// The animation is held while the vehicle is stopped.
					animeCount_.reset();
					humanWait--;
					if(humanInfo != null && humanWait < 0)
                    {
						//移動先を決定
						humanWait = HUMAN_WAIT;
						// humanNum_ is decremented before it is used as an index. A list of 3
						// entries therefore gives indices 2, 1 and 0, and the fourth timeout
						// restarts the vehicle in return-home mode.
						humanNum_--;
						if(0 <= humanNum_)
                        {
							MapChip2 mapTip = mapMana.getMapChip(humanInfo[humanNum_][2],humanInfo[humanNum_][3]);
							// A destination that is not marked as a tourist spot is skipped unless
							// it is an info office with offices set. Any destination whose parade
							// count has reached TOUR_PARADE_MAX_NUM is skipped regardless. A
							// skipped entry is still consumed.
							bool skip = false;
							//人口 と 観光地 施設数 制限
							if(mapTip.tourFlag == AppData.NO)
                            { skip = true; }
							if (mapTip.defType == MapChip2.DEF_TYPE_INFO_OFFICE && 0 < mapTip.setInfoOffice.Count)
							{ skip = false; }
							if (MapChip2.TOUR_PARADE_MAX_NUM <= mapTip.tourParadeHumanList)
							{ skip = true; }
							
							if (!skip)
							{
								// The passenger starts at the cell that stopCheck recorded when
								// braking began.
								mapMana.humans_.Add(new Human(this.type, humanInfo[humanNum_][0], humanInfo[humanNum_][1], humanInfo[humanNum_][4], humanGetOffPos_.x, humanGetOffPos_.y, humanInfo[humanNum_][2], humanInfo[humanNum_][3]));
							}
						}
						else
                        {
							returnHomeMode = true;
							scriptState_ = Vehicle.STATE_RESTART;
						}
					}
					// Trains, and vehicles with no passenger list, wait TRAIN_DEF_STOP_TIME frames
					// after stopping. This block resets the state to STOP, so a train with a list
					// leaves only once the time has passed and humanNum_ is zero or below.
					if(type == TYPE_TRAIN || humanInfo == null)
					{
						//とまってる状態にする
						scriptState_ = Vehicle.STATE_STOP;
						//待つ
						trainStopTime_++;
						// Replacing humanInfo with a one-entry array makes it non-null while
						// humanNum_ stays at or below zero. stopCheck then no longer brakes at
						// stops, so the vehicle drives on. This array is also what save writes
						// afterwards.
						if(TRAIN_DEF_STOP_TIME < trainStopTime_ && humanNum_ <= 0)
						{
							returnHomeMode = true;
							//仮のdummy
							humanInfo = new int[1][];
							for(int i = 0; i < humanInfo.Length; i++)
							{
								humanInfo[i] = new int[1];
							}
							//動き出す
							//スクリプト再開
							scriptState_ = Vehicle.STATE_RESTART;
						}
					}
				}
				else
				if(scriptState_ == Vehicle.STATE_RESTART)
				{
					//スクリプト再開後の走行
					animeCount_.setInterval(4);
					animeCount_.count();
					// スピード計画 最大速度を上げる
					
					nowSpeed += maxSpeed / 8;
					// Speed rises by an eighth of maxSpeed per frame, so from 0 it reaches full
					// speed on the eighth frame and returns to NORMAL. This state does not call
					// colCheck.
					if(maxSpeed <= nowSpeed)
					{
						nowSpeed = maxSpeed;
						scriptState_ = Vehicle.STATE_NORMAL;
					}
					int normalMoveX = nowSpeed;
					if(moveAngle == AppData.ANGLE_DOWN)
					{
						normalMoveX *= -1;
					}
					
					posx += normalMoveX;
					posy -= normalMoveX / 2;
					//駅についているかどうか
					return stopCheck(mapMana);
				}
				else
				if(scriptState_ == Vehicle.STATE_COL_BREAKE)
				{
					animeCount_.setInterval(4);
					animeCount_.count();
					
					nowSpeed -= maxSpeed / 4;
					
					// colCheck sets nowSpeed to maxSpeed on a hit, and each frame here removes a
					// quarter of it, so 8192 becomes 6144, 4096, 2048 and then 0. At zero,
					// nowSpeed is set back to maxSpeed, so the next RESTART frame is already at
					// full speed and switches to NORMAL.
					if(nowSpeed <= 0)
					{
						nowSpeed = maxSpeed;
						scriptState_ = Vehicle.STATE_RESTART;
					}
					int normalMoveX = nowSpeed;
					if(moveAngle == AppData.ANGLE_DOWN)
					{
						normalMoveX *= -1;
					}
					// Each slower step is checked again. A predicted hit keeps this state and,
					// through colCheck, resets nowSpeed to maxSpeed, so the slowdown starts over.
					if(colCheck(mapMana,normalMoveX))
					{
						scriptState_ = Vehicle.STATE_COL_BREAKE;
					}
					else
					{
						
						posx += normalMoveX;
						posy -= normalMoveX / 2;
						
					}
				}
            }
            catch(System.Exception e)
            {
				if (AppData.DEBUG_PRINT)
				{
					Console.WriteLine("err state=" + scriptState_);
					Console.WriteLine(e.StackTrace);
				}
			}
			return false;
		}
		
		/// <summary>
		/// angle selects what is drawn: -1 draws the whole frame, ANGLE_TOP only its upper half,
		/// and ANGLE_DOWN only its lower half placed h/2 lower, so a caller can draw the halves in
		/// separate passes. The pixel position is the fixed-point position divided by 4096.
		/// </summary>
		public void draw(Graphics g,int angle)
		{
			
			AppData appData = AppData.getInstance();
			MyCanvas myCanvas = MyCanvas.getInstance();
			MySprite sprite = null;
			// The counter's pass count is the frame index within the row; the bound passed here is
			// the row's last index.
			animeCount_.autoResetPassCount(vehicleDrawInfo[drawInfoType_].Length - 1);
			int imgId = 0;
			int drawAddY = 0;
			if(type == TYPE_TRAIN)
			{
				imgId = vehicleDrawInfo[drawInfoType_][animeCount_.getPassCount()].imageID;
				if(IMG_TRAIN_3 == imgId && animeCount_.getPassCount() == 1)
				{
					drawAddY = 1;
				}
			}
			else
			if(type == TYPE_CAR)
			{
				// Car images are chosen by level rather than by the row's image id. The car is
				// also shifted down by the frame index, so it sits one pixel lower on the second
				// frame.
				imgId = Lv_;
				drawAddY = animeCount_.getPassCount();
			}
			sprite = vehicleDrawInfo[drawInfoType_][animeCount_.getPassCount()];
			if(angle == -1)
			{
				myCanvas.drawImage(g,
							appData.getVehicleImg(imgId),
							posx / 4096,posy / 4096 +drawAddY,
							sprite.u,sprite.v,sprite.w,sprite.h);
			}else
			if(angle == AppData.ANGLE_TOP)
			{
				myCanvas.drawImage(g,
							appData.getVehicleImg(imgId),
							posx / 4096,posy / 4096 +drawAddY,
							sprite.u,sprite.v,sprite.w,sprite.h/2);
			}else
			if(angle == AppData.ANGLE_DOWN)
			{
				myCanvas.drawImage(g,
							appData.getVehicleImg(imgId),
							posx / 4096,posy / 4096 +drawAddY + sprite.h/2,
							sprite.u,sprite.v+sprite.h/2,sprite.w,sprite.h/2);
			}
		}
		//自身の駅の座標を返す
		private Vector2D getStopPos(int ax,int ay)
		{
			// Uses the same cell-to-pixel conversion and first-frame offset as the constructor, so
			// a vehicle stopping here sits where one created on that cell would.
			Vector2D ret = new Vector2D();
			int vx = ax * MapChip2.STEP_X - ay * MapChip2.STEP_X;
			int vy = ay * MapChip2.STEP_Y + ax * MapChip2.STEP_Y;
			MySprite sp = vehicleDrawInfo[drawInfoType_][0];
			ret.x = (vx + sp.x) * 4096;
			ret.y = (vy + sp.y) * 4096;
			return ret;
		}
		
		
		/// <summary>
		/// Finds the cell under the sprite's centre pixel and returns true when that cell lies
		/// outside mapData or has no map chip. Otherwise, while passengers remain or there is no
		/// list, a stop tile of the vehicle's own kind records the drop-off cell and stop position
		/// and switches to braking.
		/// </summary>
		private bool stopCheck(FieldMapManager mapMana)
		{
			//情報をセーブ
			MySprite sp = null;
			//主要になる情報
			if(this.Apos == null)
            {
				this.Apos = new int[2];
            }
			sp = vehicleDrawInfo[drawInfoType_][0];
			Apos[0] = posx/4096+sp.w/2;
			Apos[1] = posy/4096+sp.h/2;
			// After this call, Apos is read as cell coordinates rather than pixels.
			AppData.getCellLocation(Apos[0],Apos[1],Apos);
			//マップ外に消える処理
			if((Apos[1] < 0 || mapMana.mapData.Length -1 < Apos[1]))
				return true;

			if((Apos[0] < 0 || mapMana.mapData[0].Length -1 < Apos[0]))
				return true;
			
			if(0 <= Apos[1] && Apos[1] < mapMana.mapData.Length &&
				0 <= Apos[0] && Apos[0] < mapMana.mapData[0].Length &&
				mapMana.getMapChip(Apos[0],Apos[1]) == null)
			{
				return true;
			}
			
			if(this.humanNum_ > 0 || humanInfo == null)
            {
			//駅に止まる処理
				int i = mapMana.getMapChip(Apos[0],Apos[1]).vehicleStopType;
				if(
				(i == MapChip2.VEHICLE_STOP_TYPE_TRAIN && type == Vehicle.TYPE_TRAIN) ||
				(i == MapChip2.VEHICLE_STOP_TYPE_CAR && type == Vehicle.TYPE_CAR)
				)
				{
					//降りる場所
					humanGetOffPos_.setPos(Apos[0],Apos[1]);
					//自分の停車位置を探す
					stopPos = this.getStopPos(Apos[0],Apos[1]);
					//ブレーキを掛ける
					scriptState_ = Vehicle.STATE_BREAKE;
				}
			}
			return false;
		}

		/// <summary>
		/// Considers only vehicles in mapMana.trains_ of the same type and direction that are
		/// ahead: smaller posy when heading ANGLE_TOP, larger when heading ANGLE_DOWN. It tests
		/// whether this vehicle's first-frame rectangle, moved by speed and shifted left by a third
		/// of its height, would overlap theirs.
		/// </summary>
		private bool colCheck(FieldMapManager mapMana,int speed)
		{
			for (int i = 0; i < mapMana.trains_.Count; i++)
			{
				//自身以外
				if (!Equals(mapMana.trains_,this))
				{
					Vehicle train = (Vehicle)mapMana.trains_[i];
					if (this.type == train.type && this.moveAngle == train.moveAngle)
					{
						if ((this.moveAngle == AppData.ANGLE_TOP && train.posy < this.posy)
							|| this.moveAngle == AppData.ANGLE_DOWN && train.posy > this.posy)
						{
							MySprite selfdrawImageInfo = null;
							MySprite traindrawImageInfo = null;
							selfdrawImageInfo = vehicleDrawInfo[this.drawInfoType_][0];
							traindrawImageInfo = vehicleDrawInfo[train.drawInfoType_][0];

							//引数のspeed分移動させれば次に衝突するかどうかを判定
							int x1 = (this.posx + speed) / 4096;
							int y1 = (this.posy - speed / 2) / 4096;
							if(AppData.checkHitRect(x1 - this.getObjHeight() / 3,y1,selfdrawImageInfo.w,selfdrawImageInfo.h,
							train.posx/4096, train.posy/4096,
							traindrawImageInfo.w ,traindrawImageInfo.h))
							{
								//急停止
								nowSpeed = maxSpeed;
								return true;
							}
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// The field order here is the format that load reads, so changing one means changing both.
		/// humanInfo is written as its length followed by each array, or as 0 when it is null.
		/// </summary>
		public void save(DataOutputStream output)
		{
			MyConnection.writeIntToSp(output,drawInfoType_);
			MyConnection.writeIntToSp(output,type);
			MyConnection.writeIntToSp(output,Lv_);
			MyConnection.writeIntToSp(output,posx);
			MyConnection.writeIntToSp(output,posy);
			MyConnection.writeIntToSp(output,nowSpeed);
			MyConnection.writeIntToSp(output,maxSpeed);
			MyConnection.writeIntToSp(output,moveAngle);
			MyConnection.writeIntToSp(output,humanNum_);
			MyConnection.writeIntToSp(output,humanWait);
			MyConnection.writeIntToSp(output,trainStopTime_);
			MyConnection.writeIntToSp(output,humanGetOffPos_.x);
			MyConnection.writeIntToSp(output,humanGetOffPos_.y);
			MyConnection.writeIntToSp(output,stopPos.x);
			MyConnection.writeIntToSp(output,stopPos.y);
			MyConnection.writeIntToSp(output,scriptState_);
			
			if(humanInfo != null)
			{
				MyConnection.writeIntToSp(output,humanInfo.Length);
				for(int i = 0; i < humanInfo.Length; i++)
				{
					MyConnection.writeIntArrayToSp(output,humanInfo[i]);
				}
			}
			else
			{
				MyConnection.writeIntToSp(output,0);
			}
		}
		
		/// <summary>
		/// Uses the private constructor, so animeCount_ and Apos start fresh from their
		/// initialisers. A stored length of 0 leaves humanInfo null, so an empty list comes back as
		/// no list.
		/// </summary>
		public static Vehicle load(DataInputStream input)
		{
			Vehicle vehicle = new Vehicle();
			vehicle.drawInfoType_ = MyConnection.readIntFromSp(input);
			vehicle.type = MyConnection.readIntFromSp(input);
			vehicle.Lv_ = MyConnection.readIntFromSp(input);
			vehicle.posx = MyConnection.readIntFromSp(input);
			vehicle.posy = MyConnection.readIntFromSp(input);
			vehicle.nowSpeed = MyConnection.readIntFromSp(input);
			vehicle.maxSpeed = MyConnection.readIntFromSp(input);
			vehicle.moveAngle = MyConnection.readIntFromSp(input);
			vehicle.humanNum_ = MyConnection.readIntFromSp(input);
			vehicle.humanWait = MyConnection.readIntFromSp(input);
			vehicle.trainStopTime_ = MyConnection.readIntFromSp(input);
			
			vehicle.humanGetOffPos_ = new Vector2D();
			vehicle.humanGetOffPos_.x = MyConnection.readIntFromSp(input);
			vehicle.humanGetOffPos_.y = MyConnection.readIntFromSp(input);
			vehicle.stopPos = new Vector2D();
			vehicle.stopPos.x = MyConnection.readIntFromSp(input);
			vehicle.stopPos.y = MyConnection.readIntFromSp(input);
			vehicle.scriptState_ = MyConnection.readIntFromSp(input);
			
			int humanInfoLen = MyConnection.readIntFromSp(input);
			if(0 < humanInfoLen)
			{
				vehicle.humanInfo = new int[humanInfoLen][];
				for(int i = 0;i < vehicle.humanInfo.Length;i++)
				{
					vehicle.humanInfo[i] = MyConnection.readIntArrayFromSp(input);
				}
			}
			return vehicle;
		}
	}
}
