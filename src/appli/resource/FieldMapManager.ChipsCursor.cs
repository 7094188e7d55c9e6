using System;
using System.Collections.Generic;
using appli.obj;
using appli.script;
using mySystem.lib.geom;
using mySystem.ui;

namespace appli.resource
{
	public partial class FieldMapManager
	{
		/// <summary>The chip under the cursor (arrayPos_), or null.</summary>
		public MapChip2 getMapChip()
		{
			return getMapChip(arrayPos_.x, arrayPos_.y);
		}

		/// <summary>The chip at column x, row y, or null off the map.</summary>
		public MapChip2 getMapChip(int x, int y)
		{
			if (y < 0 || mapData.Length <= y || x < 0 || mapData[y].Length <= x)
			{
				return null;
			}
			return mapData[y][x];
		}

		/// <summary>
		/// The 4 neighbours of a cell: up (y-1), right (x+1), down (y+1), left (x-1); null off the
		/// map.
		/// </summary>
		private MapChip2[] getAngleChip(int x, int y)
		{
			return new MapChip2[] { getMapChip(x, y - 1), getMapChip(x + 1, y), getMapChip(x, y + 1), getMapChip(x - 1, y) };
		}

		/// <summary>
		/// Adds to result every chip joined to (x,y) through neighbours of the same connectID,
		/// marking each with searchFindFlag (initSearchFlag clears them). No group (-1) finds nothing.
		/// </summary>
		private void searchConnectChip(List<object> result, int connectID, int x, int y)
		{
			MapChip2 chip = getMapChip(x, y);
			if (connectID == -1 || chip == null || chip.searchFindFlag || chip.connectID != connectID)
			{
				return;
			}
			chip.searchFindFlag = true;
			result.Add(chip);
			searchConnectChip(result, connectID, x, y - 1);
			searchConnectChip(result, connectID, x + 1, y);
			searchConnectChip(result, connectID, x, y + 1);
			searchConnectChip(result, connectID, x - 1, y);
		}

		/// <summary>As searchConnectChip, keeping to chips of one defType.</summary>
		private void searchEqualDefTypeChip(List<object> result, int defType, int connectID, int x, int y)
		{
			MapChip2 chip = getMapChip(x, y);
			if (connectID == -1 || chip == null || chip.searchFindFlag || chip.connectID != connectID || chip.defType != defType)
			{
				return;
			}
			chip.searchFindFlag = true;
			result.Add(chip);
			searchEqualDefTypeChip(result, defType, connectID, x, y - 1);
			searchEqualDefTypeChip(result, defType, connectID, x + 1, y);
			searchEqualDefTypeChip(result, defType, connectID, x, y + 1);
			searchEqualDefTypeChip(result, defType, connectID, x - 1, y);
		}

		// 川の絵 (33..43) をつながる向き (上1 右2 下4 左8) で選ぶ:
		// 33 左右 34 上下 35..38 曲がり 39..42 三叉 43 十字
		private static readonly int[] WATER_WAY_CHIP = { 33, 34, 33, 35, 34, 34, 36, 39, 33, 38, 33, 42, 37, 41, 40, 43 };

		/// <summary>Gives each river chip of a fishing area the image of its joins within the area.</summary>
		private void refreshWaterWay(List<object> fishingChips)
		{
			for (int i = 0; i < fishingChips.Count; i++)
			{
				MapChip2 chip = (MapChip2)fishingChips[i];
				if (chip.fishingAreaType != MapChip2.FISHING_AREA_TYPE_RIVER && chip.fishingAreaType != MapChip2.FISHING_AREA_TYPE_LARGE_RIVER)
				{
					continue;
				}
				MapChip2[] angleChip = getAngleChip(chip.Apos.x, chip.Apos.y);
				int way = 0;
				for (int j = 0; j < angleChip.Length; j++)
				{
					if (angleChip[j] != null && fishingChips.Contains(angleChip[j]))
					{
						way |= 1 << j;
					}
				}
				chip.chipType = WATER_WAY_CHIP[way];
			}
		}

		/// <summary>The pixel box of all chips, for the camera limits.</summary>
		private void colMapBBox()
		{
			int minX = int.MaxValue;
			int minY = int.MaxValue;
			int maxX = int.MinValue;
			int maxY = int.MinValue;
			for (int i = 0; i < mapData.Length; i++)
			{
				for (int j = 0; j < mapData[i].Length; j++)
				{
					Vector2D p = mapData[i][j].pos;
					minX = Math.Min(minX, p.x);
					minY = Math.Min(minY, p.y);
					maxX = Math.Max(maxX, p.x + MapChip2.CHIP_SIZE_W);
					maxY = Math.Max(maxY, p.y + MapChip2.CHIP_SIZE_H);
				}
			}
			mapBBox.x = minX;
			mapBBox.y = minY;
			mapBBox.w = maxX - minX;
			mapBBox.h = maxY - minY;
		}

		/// <summary>
		/// The cell a new vehicle enters at: on the first road (cars, 22..25) or track (trains,
		/// 26..28) column of the edge row it comes from. ANGLE_TOP runs towards row 0, so it enters
		/// at the last row; ANGLE_DOWN at row 0.
		/// </summary>
		private Vector2D vehicleCreatePos(int vehicleType, int angle)
		{
			int row = (angle == AppData.ANGLE_DOWN) ? 0 : mapData.Length - 1;
			for (int x = 0; x < mapData[row].Length; x++)
			{
				int type = mapData[row][x].chipType;
				if ((vehicleType == Vehicle.TYPE_CAR && 22 <= type && type <= 25) ||
					(vehicleType == Vehicle.TYPE_TRAIN && 26 <= type && type <= 28))
				{
					return new Vector2D(x, row);
				}
			}
			return new Vector2D(0, row);
		}

		/// <summary>
		/// Once a week: every open panel yields its harvests of its level (a fishing area through
		/// its parent), twice as much while STATE_HARVEST_UP_TIME lasts. Work points and food go to
		/// the player's stock, sightseeing harvests to harvestList {stock, found, total}.
		/// </summary>
		private void oneWeekProcess()
		{
			int rate = 1;
			if (0 < ap_.player.stateList[Player.STATE_HARVEST_UP_TIME])
			{
				rate = 2;
			}
			for (int i = 0; i < mapData.Length; i++)
			{
				for (int j = 0; j < mapData[i].Length; j++)
				{
					MapChip2 chip = mapData[i][j];
					if (chip.unLockState != MapChip2.UNLOCK_STATE_OFF || chip.defType == MapChip2.DEF_TYPE_ROAD ||
						(chip.defType == MapChip2.DEF_TYPE_FISHING_AREA && chip.fishingAreaParent != AppData.YES))
					{
						continue;
					}
					PanelData panel = ap_.panelEventList[chip.getEventType()];
					for (int k = 0; k < panel.harvestList.Length; k++)
					{
						if (panel.harvestList[k] == -1 || chip.getLv() < panel.harvestGetLv[k] - 1)
						{
							continue;
						}
						int id = panel.harvestList[k];
						int num = panel.harvestRate[k] * rate;
						int type = PanelData.harvestTypeList[id];
						if (type == PanelData.HARVEST_TYPE_WORK)
						{
							ap_.player.stateList[Player.STATE_WORK_POINT] += num;
							ap_.player.moneyTableAdd[Player.TABLE_WORK_POINT][Player.TABLE_MONEY_IN] += num;
						}
						else if (type == PanelData.HARVEST_TYPE_FOOD)
						{
							ap_.player.stateList[Player.STATE_FOOD_STOCK] += num;
							ap_.player.moneyTableAdd[Player.TABLE_FOOD][Player.TABLE_MONEY_IN] += num;
						}
						else
						{
							ap_.player.harvestList[id][0] += num;
							ap_.player.harvestList[id][1] = AppData.YES;
							ap_.player.harvestList[id][2] += num;
						}
					}
				}
			}
		}

		/// <summary>
		/// One frame of the map cursor: the arrow keys step it a cell (onto open chips only), a touch
		/// fling carries it on, and when no finger holds it it eases to the centre of its cell.
		/// The camera follows it. cursorInvisibleCount_ counts the frames since it last moved.
		/// </summary>
		private void cursorPro(int cursorType, int cursorMode)
		{
			cursorType_ = cursorType;
			int dx = 0;
			int dy = 0;
			if (gc_.getKeyDtoA(MyCanvas.KEY_UP))
			{
				dy = -1;
			}
			else if (gc_.getKeyDtoA(MyCanvas.KEY_DOWN))
			{
				dy = 1;
			}
			else if (gc_.getKeyDtoA(MyCanvas.KEY_LEFT))
			{
				dx = -1;
			}
			else if (gc_.getKeyDtoA(MyCanvas.KEY_RIGHT))
			{
				dx = 1;
			}
			if ((dx != 0 || dy != 0) && mapArrayRangeCheck(arrayPos_.x + dx, arrayPos_.y + dy))
			{
				arrayPos_.setPos(arrayPos_.x + dx, arrayPos_.y + dy);
				cursorInvisibleCount_ = 0;
			}
			else if (cursorInvisibleCount_ < int.MaxValue)
			{
				cursorInvisibleCount_++;
			}

			// 指をはなしたあとの慣性 (1フレームごとに8割に)
			bool fling = !touchDragCamera_ && (touchCameraSpeed_.x != 0f || touchCameraSpeed_.z != 0f);
			if (fling)
			{
				touchCameraDecimal_.x += touchCameraSpeed_.x;
				touchCameraDecimal_.z += touchCameraSpeed_.z;
				int mx = (int)touchCameraDecimal_.x;
				int mz = (int)touchCameraDecimal_.z;
				touchCameraDecimal_.x -= mx;
				touchCameraDecimal_.z -= mz;
				moveCursor(-mx, -mz, cursorMode);
				touchCameraSpeed_ *= 0.8f;
				if (Math.Abs(touchCameraSpeed_.x) < 0.5f && Math.Abs(touchCameraSpeed_.z) < 0.5f)
				{
					touchCameraSpeed_.Set(0f, 0f, 0f);
				}
			}
			else if (!touchDragCamera_)
			{
				// マスの中心へ 1/3 ずつ
				int x = (arrayPos_.x * MapChip2.STEP_X - arrayPos_.y * MapChip2.STEP_X + MapChip2.STEP_X) * 4096;
				int y = (arrayPos_.y * MapChip2.STEP_Y + arrayPos_.x * MapChip2.STEP_Y + MapChip2.STEP_Y) * 4096;
				if (Math.Abs(x - curDrawPos_.x) < 4096 && Math.Abs(y - curDrawPos_.y) < 4096)
				{
					curDrawPos_.setPos(x, y);
				}
				else
				{
					curDrawPos_.setPos(curDrawPos_.x + (x - curDrawPos_.x) / 3, curDrawPos_.y + (y - curDrawPos_.y) / 3);
				}
			}

			MyCanvas.centerCamera(panleCamera_, curDrawPos_,
					MyCanvas.DISPLAY_AREA_WIDTH,
					MyCanvas.DISPLAY_AREA_HEIGHT, 100, 1);
			MyCanvas.centerCamera(curCamera_, curDrawPos_,
					MyCanvas.DISPLAY_AREA_WIDTH,
					MyCanvas.DISPLAY_AREA_HEIGHT, 100, 1);
		}

		/// <summary>Puts the cursor on the chip at map pixel (x, y), if there is an open one.</summary>
		private void setCursor(int x, int y, int cursorMode)
		{
			int[] cell = AppData.getCellLocation(x, y, null);
			if (mapArrayRangeCheck(cell[0], cell[1]))
			{
				arrayPos_.setPos(cell[0], cell[1]);
				cursorInvisibleCount_ = 0;
			}
		}

		/// <summary>
		/// Moves the cursor dx, dy map pixels within the map's box; it stands on the chip under
		/// it when that one is open.
		/// </summary>
		private void moveCursor(int dx, int dy, int cursorMode)
		{
			// ロードしたマップでは initCamera がまだなので、ここで箱を求める
			colMapBBox();
			int x = AppData.clamp(curDrawPos_.x / 4096 + dx, mapBBox.x, mapBBox.x + mapBBox.w);
			int y = AppData.clamp(curDrawPos_.y / 4096 + dy, mapBBox.y, mapBBox.y + mapBBox.h);
			curDrawPos_.setPos(x * 4096, y * 4096);
			// curDrawPos_ はチップの (STEP_X, STEP_Y) にあるので、チップの中心にずらしてマスを求める
			int[] cell = AppData.getCellLocation(x - MapChip2.STEP_X + MapChip2.CHIP_SIZE_W / 2, y - MapChip2.STEP_Y + MapChip2.CHIP_SIZE_H / 2, null);
			if (mapArrayRangeCheck(cell[0], cell[1]))
			{
				arrayPos_.setPos(cell[0], cell[1]);
			}
		}

		// A worker on every chip under work; process() ends a work when its worker reports done.
		private void setWorkers()
		{
			workers_.Clear();
			for (int i = 0; i < mapData.Length; i++)
			{
				for (int j = 0; j < mapData[i].Length; j++)
				{
					if (mapData[i][j].workFocus != AppData.ERR_NUM)
					{
						appli.objectBase.ObjectBase worker = new appli.objectBase.ObjectBase(0);
						worker.workerArrayPos.setPos(mapData[i][j].Apos.x, mapData[i][j].Apos.y);
						worker.workerWorkType = appli.objectBase.ObjectBase.WORKER_WORK_HAMMER;
						workers_.Add(worker);
					}
				}
			}
		}
	}
}
