/*
 * Base class for components reached through a static Instance, found by type on first use;
 * DuplicateCheck destroys any second copy or else keeps the object across scene loads.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour
	where T : MonoBehaviour
{
	static T instance;
	public static T Instance
	{
		get {
			//インスタンスが空なら、検索
			if ( instance == null ) {
				instance = ( T )FindObjectOfType( typeof( T ) );

				//それでもない場合はエラー
				if ( instance == null ) {
					Debug.LogError( typeof( T ) + "is nothing" );
				}
			}

			return instance;
		}
	}

	protected bool DuplicateCheck()
	{
		//二重起動確認
		var obj = FindObjectsOfType( typeof( T ) );
		// The count includes this object, so any other instance of T makes it destroy itself.
		if( 1 < obj.Length ){
			Destroy( gameObject );
			return true;
		}

		//消えないようにする
		DontDestroyOnLoad( gameObject );
		return false;
	}
}
