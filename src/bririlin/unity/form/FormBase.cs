using System;
using mySystem.ui;
using mySystem.surface;

namespace bririlin.unity.form
{
	/// <summary>
	/// Panel base.
	/// </summary>
	public abstract class FormBase : TouchValueAccessor
	{
		protected int id_;
		public string leftSoftLabel_;
		public string rightSoftLabel_;
		public int formProcMode_;
		public FormManager formManager_;
		public int continuousUpdate_;

	    /// <summary>
	    /// Form lifecycle hooks called by the form manager; each one reports success as a bool.
	    /// </summary>
	    public abstract bool init(); 
		public abstract void draw(Graphics g);
		public abstract bool update();
		public abstract bool resume();
		public abstract bool finish();

        public abstract int getTouchValue(int type, int index);
        public abstract void setTouchValue(int type, int value);

		public FormBase(int id){
            id_ = id;
			leftSoftLabel_ = String.Empty;
			rightSoftLabel_ = String.Empty;
		}
		
		public void suspend(){}

		/// <summary>
		/// Hears every touch of the game view's areas while this form is on top, before the
		/// view applies the area's value. Returns whether the form took notice.
		/// </summary>
		public virtual bool onTouchEvent(TouchEvent e){
			return false;
		}

		/**
		 * ソフトキーを表示する場合はここでセットすること
		 * @param left ソフトキーの左に表示する文字列。不要な場合はnull
		 * @param right ソフトキーの右に表示する文字列。。不要な場合はnull
		 */
		public void setSoftLabel(string left, string right){
			// Labels change only while the form manager reports this form as usable; otherwise the
			// call does nothing.
			if(!checkUsable()) return;
			leftSoftLabel_ = left;
			rightSoftLabel_ = right;
			MyCanvas.getInstance().setSoftLabel(left, right);
		}

		public string getLeftSoftLabel(){ return leftSoftLabel_; }
		public string getRightSoftLabel(){ return rightSoftLabel_; }

		public bool push(FormBase form){
			// Without a manager, push and pop do nothing but still return true.
			if( formManager_ != null )
				formManager_.push( this, form );
			return true;
		}

		public bool pop(){
			if( formManager_ != null )
				formManager_.pop( this );
			return true;
		}

		public bool checkMainWindow(){
			return true;
		}

		/**
		 * このインスタンスが使用できる状態か否か調べる。
		 * @return
		 */
		public bool checkUsable(){
			if( formManager_ == null ) return false;
			return formManager_.checkUsable( this );
		}

		/** ID を返す */
		public int getId(){ return id_; }
		
		/** モードを返す */
		public int getProcessMode(){ return formProcMode_; }
		
		/** プロセスモードを設定する */
		public void setProcessMode( int mode ){
			formProcMode_ = mode;
		}
		
		/** 生きているか調べる */
		public bool isAlive(){
			// A form counts as alive in the draw, preupdate and update modes only.
			return formProcMode_ == FormManager.MODE_DRAW
				|| formProcMode_ == FormManager.MODE_PREUPDATE
				|| formProcMode_ == FormManager.MODE_UPDATE;
		}
	}
}
