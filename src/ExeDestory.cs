/*
 * Destroys its own GameObject destory_time seconds after DestoryThisObject is called.
 */
using UnityEngine;

public class ExeDestory : MonoBehaviour {
	public float destory_time = 0.01f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void DestoryThisObject()
	{
		GameObject.Destroy( this.gameObject , destory_time );
	}
}
