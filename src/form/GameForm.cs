/*
 * Runs and draws the park map each frame by handing the work to AppData's FieldMapManager. It
 * routes picked touch values to AppData or to the map manager, depending on the menu state.
 * Presses, drags, clicks and pinches on the map area go to the map manager's camera.
 */
namespace form
{
	using appli.resource;
	using mySystem.surface;
	using mySystem.ui;

	// 公園のマップ画面 (FORMID_GAME, AppData.frmGame_): マップを進めて描く
	public class GameForm : MyFormBase
	{
		// AppData と FieldMapManager が知らない種類の値は frmGame_ (このフォーム) へ戻ってくる: その間は基底の -1 / 何もしない
		private bool touchRouting_;

		public GameForm()
			: base(AppData.FORMID_GAME)
		{
		}

		// 速い設定では1フレームに2歩進める; 入力を読むのは最初の1歩だけ (FieldMapManager.process)
		public override bool update()
		{
			base.update();
			// Runs setting + 1 times: speed 0 gives one step, speed 1 gives two, and the index
			// tells process which step this is.
			for (int i = 0; i <= apdat_.systemSettingInfo_[AppData.SYSTEM_GAME_SPEED]; i++)
			{
				apdat_.fieldMapMana.process(i);
			}
			return true;
		}

		public override void draw(Graphics g)
		{
			base.draw(g);
			apdat_.fieldMapMana.drawMap(g);
		}

		// タッチした値: メニューから開いた画面 (設定, 釣果, 図鑑…) は AppData, メニューの行とマップの窓は FieldMapManager が持つ
		public override int getTouchValue(int type, int index)
		{
			int value = -1;
			// A nested call made while routing answers -1 instead of going back into AppData or
			// the map manager again.
			if (!touchRouting_)
			{
				touchRouting_ = true;
				value = menuScreen() ? apdat_.getTouchValue(type, index) : apdat_.fieldMapMana.getTouchValue(type, index);
				touchRouting_ = false;
			}
			return value;
		}

		public override void setTouchValue(int type, int value)
		{
			if (touchRouting_)
			{
				return;
			}
			touchRouting_ = true;
			if (menuScreen())
			{
				apdat_.setTouchValue(type, value);
			}
			else
			{
				apdat_.fieldMapMana.setTouchValue(type, value);
			}
			touchRouting_ = false;
		}

		private bool menuScreen()
		{
			// True in every menu state except MENU_WINDOW_OPEN and MENU_MAIN_SELECT, the two
			// states whose values the map manager handles.
			return apdat_.menuState != AppData.MENU_WINDOW_OPEN && apdat_.menuState != AppData.MENU_MAIN_SELECT;
		}

		// マップの範囲 (drawMap が登録する 17) のタッチをカメラへ: 押す, 動かす, はなす, クリック, 二本指の開閉 (ズーム)
		public override bool onTouchEvent(TouchEvent e)
		{
			if (e.component.id != 17)
			{
				return false;
			}
			int type;
			switch (e.type)
			{
				case TouchEvent.TYPE_PRESSED: type = TouchComponent.POINTER_DOWN; break;
				case TouchEvent.TYPE_DRAGGED: type = TouchComponent.POINTER_DRAG; break;
				case TouchEvent.TYPE_RELEASED: type = TouchComponent.POINTER_UP; break;
				case TouchEvent.TYPE_CLICKED: type = TouchComponent.POINTER_CLICK; break;
				case TouchEvent.TYPE_PINCH: type = TouchComponent.PINCH_VALUE_CHANGE; break;
				default: return false;
			}
			apdat_.fieldMapMana.onTouchCamera(type, e.component.value, e);
			return true;
		}
	}
}
