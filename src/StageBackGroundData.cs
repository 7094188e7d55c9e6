/*
 * Holds one stage background definition read from a tab-separated record. Both constructors fetch
 * the shared AppData2 instance, and the string constructor passes the record to load.
 */
using UnityEngine;

public class StageBackGroundData{
	[HideInInspector]
	public AppData2 apdat_;
	public int		id_;
	public int		flag_;
	public int		state_;
	public int		stateCnt_;
	public bool		new_;
	public string	name_;
	public string	img1F_;
	public string[]	imgCenter_;
	public string	imgRoof_;
	public string	imgGround_;
	public string	imgBill_;
	public string	imgSky_;

	public int		backGroundScrollSpeed_;

	public StageBackGroundData(){
		apdat_ = AppData2.getInstance();
	}

	public StageBackGroundData(string src){
		apdat_ = AppData2.getInstance();
		load(src);
	}

	/// <summary>
	/// Reads ten columns in a fixed order. The fourth is split on &amp; into imgCenter_, so it can
	/// list several names, and flag_ comes last.
	/// </summary>
	public void load(string src){
		int setRow = 0;
		string[] parameters = StringUtil2.split(src, "\t");

		id_					= int.Parse(parameters[setRow++]);
		name_				= parameters[setRow++];
		img1F_				= parameters[setRow++];
		imgCenter_			= StringUtil2.split(parameters[setRow++], "&");
		imgRoof_			= parameters[setRow++];
		imgGround_			= parameters[setRow++];
		imgBill_			= parameters[setRow++];
		imgSky_				= parameters[setRow++];
		backGroundScrollSpeed_	= int.Parse(parameters[setRow++]);
		flag_				= int.Parse(parameters[setRow++]);
	}
}
