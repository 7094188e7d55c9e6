using System.Collections.Generic;
using appli.objectBase;
using appli.resource;
using mySystem.io;
using mySystem.lib.counter;
using mySystem.lib.geom;
using mySystem.ui;

namespace appli.obj
{
	/// <summary>
	/// A visitor. It gets off a vehicle at a stop, walks to the tile it came for (a tour or an
	/// info office), pays and takes a place there (paradeNum), and when its stay is over lodges a
	/// day at an inn with a dish set, if there is one, then walks back to the stop and waits for a
	/// vehicle of its kind to take it home.
	/// </summary>
	public class Human
	{
		//大きさ
		public const int CHAR_W = 16;
		public const int CHAR_H = 24;

		//動作のステータス
		public const int SCR_GO_STAY = 0;
		public const int SCR_STAY = 1;
		public const int SCR_GO_HOME = 2;
		public const int SCR_GO_HOME_PARADE = 3;

		// 4096ths of a pixel walked per step.
		private const int WALK_SPEED = 4096;
		// Steps a visitor stays at an info office or an inn. One day.
		private static readonly int STAY_TIME = FieldMapManager.TimeDayWidth;
		// Places at a stay tile are lined up PARADE_ROW to a row.
		private const int PARADE_ROW = 4;

		//位置 (1/4096ピクセル、左上)
		public Vector2D pos_ = new Vector2D();
		//滞在先、帰る駅 (マップの升目)
		public Vector2D stayPos_;
		private Vector2D homePos_ = new Vector2D();
		//滞在先での場所
		public int paradeNum = AppData.ERR_NUM;
		public int scriptState_;
		public int vehicleType_;

		private int humanId_;
		private int sex_;
		private int price_;
		private int stayTime_;
		private int dir_;
		private Counter animeCount_ = new Counter(4);

		private Human()
		{
		}

		/// <summary>
		/// A visitor of kind humanId who came by vehicleType and gets off at cell (x, y) to visit
		/// cell (stayX, stayY) for price. sex 0 is a man, 1 a woman, anything else one of the two at
		/// random.
		/// </summary>
		public Human(int vehicleType, int humanId, int sex, int price, int x, int y, int stayX, int stayY)
		{
			vehicleType_ = vehicleType;
			humanId_ = humanId;
			sex_ = sex;
			if (sex_ != 0 && sex_ != 1)
			{
				sex_ = MyCanvas.getInstance().getRandInt(2);
			}
			price_ = price;
			homePos_.setPos(x, y);
			stayPos_ = new Vector2D(stayX, stayY);
			Vector2D start = getCellPos(x, y, 0);
			pos_.copy(start);
			scriptState_ = SCR_GO_STAY;
		}

		/// <summary>Where the visitor stands on cell (x, y) at place num: its feet on the tile's middle.</summary>
		private static Vector2D getCellPos(int x, int y, int num)
		{
			int px = x * MapChip2.STEP_X - y * MapChip2.STEP_X + MapChip2.CHIP_SIZE_W / 2 - CHAR_W / 2;
			int py = y * MapChip2.STEP_Y + x * MapChip2.STEP_Y + MapChip2.CHIP_SIZE_H / 2 - CHAR_H;
			if (0 < num)
			{
				px += (num % PARADE_ROW - PARADE_ROW / 2) * (CHAR_W / 2);
				py += num / PARADE_ROW * 4;
			}
			return new Vector2D(px * 4096, py * 4096);
		}

		/// <summary>One step toward target. True when it is reached.</summary>
		private bool walk(Vector2D target)
		{
			int dx = target.x - pos_.x;
			int dy = target.y - pos_.y;
			int dist = MyCanvas.sqrt((dx / 4096) * (dx / 4096) + (dy / 4096) * (dy / 4096)) * 4096;
			if (dist <= WALK_SPEED)
			{
				pos_.copy(target);
				return true;
			}
			pos_.x += (int)((long)dx * WALK_SPEED / dist);
			pos_.y += (int)((long)dy * WALK_SPEED / dist);
			dir_ = (dx < 0 ? 1 : 0) + (dy < 0 ? 2 : 0);
			animeCount_.count();
			return false;
		}

		//毎ステップの処理 (true で消える)
		public bool process(FieldMapManager mapMana, int index)
		{
			if (scriptState_ == SCR_GO_STAY)
			{
				if (walk(getCellPos(stayPos_.x, stayPos_.y, 0)))
				{
					arrive(mapMana);
				}
			}
			else if (scriptState_ == SCR_STAY)
			{
				walk(getCellPos(stayPos_.x, stayPos_.y, paradeNum));
				// A tour's visitors stay until the tour ends (it sends them home); others stay
				// STAY_TIME steps.
				MapChip2 chip = mapMana.getMapChip(stayPos_.x, stayPos_.y);
				if (chip == null || chip.tourFlag != AppData.YES)
				{
					stayTime_--;
					if (stayTime_ <= 0)
					{
						goHome(mapMana);
					}
				}
			}
			else if (scriptState_ == SCR_GO_HOME)
			{
				if (walk(getCellPos(homePos_.x, homePos_.y, 0)))
				{
					scriptState_ = SCR_GO_HOME_PARADE;
				}
			}
			else if (scriptState_ == SCR_GO_HOME_PARADE)
			{
				// Gets on a vehicle of its kind that is standing at a stop.
				for (int i = 0; i < mapMana.trains_.Count; i++)
				{
					Vehicle vehicle = (Vehicle)mapMana.trains_[i];
					if (vehicle.type == vehicleType_ && vehicle.scriptState_ == Vehicle.STATE_STOP)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// At the stay tile: takes the first free place there, pays, and is counted as a guest of
		/// the year and of the info office or tour; at an inn it pays for the dishes set there (the
		/// inn's 料金) and is counted as the inn's guest. A tile that no longer has a tour, an
		/// office or an inn with a dish sends it straight home.
		/// </summary>
		private void arrive(FieldMapManager mapMana)
		{
			AppData ap = AppData.getInstance();
			MapChip2 chip = mapMana.getMapChip(stayPos_.x, stayPos_.y);
			bool office = chip != null && chip.defType == MapChip2.DEF_TYPE_INFO_OFFICE;
			bool inn = chip != null && chip.defType == MapChip2.DEF_TYPE_HOTEL && 0 < chip.setHotelInfo.Count;
			if (chip == null || (!office && !inn && chip.tourFlag != AppData.YES))
			{
				scriptState_ = SCR_GO_HOME;
				return;
			}
			Human[] places = mapMana.stayTable_[stayPos_.y][stayPos_.x];
			paradeNum = places.Length;
			for (int i = 0; i < places.Length; i++)
			{
				if (places[i] == null)
				{
					paradeNum = i;
					break;
				}
			}
			mapMana.setStayTable(stayPos_.x, stayPos_.y, paradeNum, this);
			if (inn)
			{
				int price = 0;
				for (int i = 0; i < chip.setHotelInfo.Count; i++)
				{
					price += ap.hotelList[((int[])chip.setHotelInfo[i])[0]].price;
				}
				ap.player.haveMoney += price;
				ap.player.moneyTableAdd[Player.TABLE_HOTEL][Player.TABLE_MONEY_IN] += price;
				chip.hotelComeGuest++;
				stayTime_ = STAY_TIME;
				scriptState_ = SCR_STAY;
				return;
			}

			ap.player.stateList[Player.STATE_GUEST_YEAR]++;
			ap.player.haveMoney += price_;
			if (office)
			{
				ap.player.moneyTableAdd[Player.TABLE_INFO_OFFICE][Player.TABLE_MONEY_IN] += price_;
				chip.infoOfficeGuest++;
				stayTime_ = STAY_TIME;
			}
			else
			{
				ap.player.moneyTableAdd[Player.TABLE_TOUR][Player.TABLE_MONEY_IN] += price_;
				chip.tourParadeHumanList++;
				for (int i = 0; i < mapMana.tourList.Count; i++)
				{
					int[] tour = (int[])mapMana.tourList[i];
					if (tour[FieldMapManager.TOUR_INFO_POS_X] == stayPos_.x && tour[FieldMapManager.TOUR_INFO_POS_Y] == stayPos_.y)
					{
						tour[FieldMapManager.TOUR_INFO_GUEST]++;
					}
				}
			}
			scriptState_ = SCR_STAY;
		}

		/// <summary>
		/// Ends the stay: frees its place and walks back to its stop, or, after a stay at a tour or
		/// an office, to an inn to lodge (the tour is ended before its visitors are sent off). A
		/// visitor that had stayed there leaves a fan point for its kind (human ids 0-3 are the
		/// HUMAN_TYPE_* kinds) and sex.
		/// </summary>
		public void goHome(FieldMapManager mapMana)
		{
			if (scriptState_ == SCR_GO_HOME || scriptState_ == SCR_GO_HOME_PARADE)
			{
				return;
			}
			Vector2D inn = null;
			MapChip2 chip = mapMana.getMapChip(stayPos_.x, stayPos_.y);
			if (scriptState_ == SCR_STAY && (chip == null || chip.defType != MapChip2.DEF_TYPE_HOTEL))
			{
				ObjectBase fun = new ObjectBase(ObjectBase.OBJ_TYPE_NONE);
				fun.funHumanType_ = humanId_ % FieldMapManager.HUMAN_TYPE_ALL_NUM;
				fun.funHumanSex_ = sex_;
				mapMana.funExpAddNum.Add(fun);
				inn = findInn(mapMana);
			}
			mapMana.setStayTable(this, stayPos_.x, stayPos_.y, paradeNum, null);
			paradeNum = AppData.ERR_NUM;
			scriptState_ = SCR_GO_HOME;
			if (inn != null)
			{
				stayPos_ = inn;
				scriptState_ = SCR_GO_STAY;
			}
		}

		/// <summary>The cell of an inn with a dish set, one of them at random; null when there is none.</summary>
		private static Vector2D findInn(FieldMapManager mapMana)
		{
			List<Vector2D> inns = new List<Vector2D>();
			for (int y = 0; y < mapMana.mapData.Length; y++)
			{
				for (int x = 0; x < mapMana.mapData[y].Length; x++)
				{
					if (mapMana.mapData[y][x].defType == MapChip2.DEF_TYPE_HOTEL && 0 < mapMana.mapData[y][x].setHotelInfo.Count)
					{
						inns.Add(new Vector2D(x, y));
					}
				}
			}
			if (inns.Count == 0)
			{
				return null;
			}
			return inns[MyCanvas.getInstance().getRandInt(inns.Count)];
		}

		/// <summary>
		/// Draws the visitor from its kind's image: 2 walking frames for each of 4 directions
		/// across, man and woman down.
		/// </summary>
		public void draw(Graphics g)
		{
			AppData ap = AppData.getInstance();
			animeCount_.autoResetPassCount(1);
			int u = (dir_ * 2 + animeCount_.getPassCount()) * CHAR_W;
			int v = sex_ * CHAR_H;
			MyCanvas.getInstance().drawImage(g, ap.getHumanImg(humanId_), pos_.x / 4096, pos_.y / 4096, u, v, CHAR_W, CHAR_H);
		}

		/// <summary>The field order here must match load.</summary>
		public void save(DataOutputStream output)
		{
			MyConnection.writeIntToSp(output, vehicleType_);
			MyConnection.writeIntToSp(output, humanId_);
			MyConnection.writeIntToSp(output, sex_);
			MyConnection.writeIntToSp(output, price_);
			MyConnection.writeIntToSp(output, pos_.x);
			MyConnection.writeIntToSp(output, pos_.y);
			MyConnection.writeIntToSp(output, stayPos_.x);
			MyConnection.writeIntToSp(output, stayPos_.y);
			MyConnection.writeIntToSp(output, homePos_.x);
			MyConnection.writeIntToSp(output, homePos_.y);
			MyConnection.writeIntToSp(output, paradeNum);
			MyConnection.writeIntToSp(output, scriptState_);
			MyConnection.writeIntToSp(output, stayTime_);
			MyConnection.writeIntToSp(output, dir_);
		}

		public static Human load(DataInputStream input)
		{
			Human human = new Human();
			human.vehicleType_ = MyConnection.readIntFromSp(input);
			human.humanId_ = MyConnection.readIntFromSp(input);
			human.sex_ = MyConnection.readIntFromSp(input);
			human.price_ = MyConnection.readIntFromSp(input);
			human.pos_.x = MyConnection.readIntFromSp(input);
			human.pos_.y = MyConnection.readIntFromSp(input);
			human.stayPos_ = new Vector2D();
			human.stayPos_.x = MyConnection.readIntFromSp(input);
			human.stayPos_.y = MyConnection.readIntFromSp(input);
			human.homePos_.x = MyConnection.readIntFromSp(input);
			human.homePos_.y = MyConnection.readIntFromSp(input);
			human.paradeNum = MyConnection.readIntFromSp(input);
			human.scriptState_ = MyConnection.readIntFromSp(input);
			human.stayTime_ = MyConnection.readIntFromSp(input);
			human.dir_ = MyConnection.readIntFromSp(input);
			return human;
		}
	}
}
