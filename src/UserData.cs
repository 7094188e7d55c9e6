/*
 * Holds the player's money and stamina in SecureLong and SecureInt wrappers behind a lazily
 * created singleton, and writes them to or reads them from binary streams.
 */
using UnityEngine;
using System.IO;


//-------------------------------------------------------
/// <summary>
/// ユーザデータ.
/// </summary>
//-------------------------------------------------------
public class UserData
{

	public SecureLong  money_;       // 現在の持ち金
	public SecureInt stamina_;			// スタミナ

	//---------------------------------------------------------------
	/// <summary>
	/// インスタンスを取得する.
	/// </summary>
	/// <returns>The instance.</returns>
	//---------------------------------------------------------------
	public static UserData getInstance() {
		
		if( instance_ == null ){
			instance_ = new UserData();
			instance_.init();
		}
		return instance_;
	}



	/// 各種インスタンス
	private static UserData instance_ = null;
	

	//---------------------------------------------------------------
	/// <summary>
	/// initialize.
	/// </summary>
	//---------------------------------------------------------------
	public void init() {
		
		// A new instance starts with 10 money and 5 stamina until deserialize replaces both
		// wrappers.
		money_ = new SecureLong(10);
		stamina_ = new SecureInt( 5 );
	}

	/// <summary>
	/// Money is written as a long, then stamina as an int. deserialize must read in the same order,
	/// or the values shift.
	/// </summary>
	public void serialize(BinaryWriter bw) {
		StreamUtil2.writeLong( bw, money_.get()	);
		StreamUtil2.writeInt( bw, stamina_.get() );
	}

	public void deserialize(BinaryReader br) {
		money_ = new SecureLong( StreamUtil2.readLong( br ) );
		stamina_ = new SecureInt( StreamUtil2.readInt( br ) );
	}

}
