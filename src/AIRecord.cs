/*
 * Holds one learned move: the pull vector used and the displacement it produced. AI.setting turns
 * each row of the table into a record to seed the shared list that AI.decidePullVec searches.
 */
using UnityEngine;

public class AIRecord {
	/// <summary>
	/// Each row is one seed record: pull x, pull y, displacement x, displacement y. Some rows
	/// repeat a pull vector with different displacements.
	/// </summary>
	public static float[][] INIT_RECORD_DATA = new float[][]{
	// pullVecX, pullVecY, distanceVecX, distanceVecY
	new float[]{-0.7223479f, -0.9233876f, 				0, 				0},	// @BLOCKMEMO キー入力x -1, キー入力y -1
	new float[]{-0.3718676f,         -1f, 	  0.7886895f, 	  0.8974595f},	// @BLOCKMEMO キー入力x -1, キー入力y -1
	new float[]{1.0f*0.3522631f, -0.947978f, -1.0f*0.5776263f, 	  0.7248473f},	// キー入力部左, 上
	new float[]{ 0.1800818f, -0.7046827f, 				0,			    0},	// @BLOCKMEMO0.2 キー入力y-1 0.5左 0.4上
	new float[]{-0.6020583f, -0.7252249f, -0.3831952f, 	 	  0.2368906f},	// x-1, y-1
	new float[]{-0.6020583f, -0.7252249f, 	  0.8758268f, 	  0.242574f},	// x-1, y-1
	new float[]{-0.3718676f,         -1f, 	 0.479997f, 	  0.5725526f},	// キー入力部左, 上
	new float[]{ 0.3522631f, -0.947978f,  				0,				  0},	// キー入力部右, 上
	new float[]{-0.6020583f, -0.7252249f,  				0,		  		  0},	// キー入力部左, 上
	new float[]{ 0.4861248f, -0.557858f, -0.8550233f, 	  0.226501f},	// キー入力部右, 上
	new float[]{-0.3718676f,          -1f, 	0.479997f, 	   0.5725527f},	// キー入力部左, 上
	new float[]{ 0.1800818f, -0.7046827f, 			0,				0},	// キー入力部中, 上
	new float[]{-0.3718676f,          -1f, 0.6115029f, 	  0.7521223f},
	new float[]{ 0.3522631f, -0.947978f, -0.5979763f, 0.7248752f},
	new float[]{ 0.1800818f, -0.7046827f, 		   0,				0},
	new float[]{-0.6020583f, -0.7252249f, 		   0,				0},
	new float[]{ 0.4861248f, -0.557858f, -0.8550233f, 	 0.226501f},
	new float[]{-0.6020583f, -0.7252249f,  0.8758268f, 	  0.242574f},
	new float[]{ 0.1800818f, -0.7046827f,-0.2500035f,    0.2111354f},	// キー入力部中, 上
	};
	
	/// <summary>
	/// Pull input for the move, with components in -1..1 as clamped by AI.
	/// </summary>
	public Vector2 	 pullVec_;
	/// <summary>
	/// Displacement from startPos_ to the stop position. It stays zero until AI.recordStop sets it.
	/// </summary>
	public Vector2 	 disVec_;
	public Vector3	 startPos_;
	public Vector3	 goalPos_;
	/// <summary>
	/// Scratch distance to the current target, rewritten by each AI.decidePullVec call.
	/// </summary>
	public float	 dis_;

	/// <summary>
	/// Every vector starts at zero, so a record that is never stopped still has a zero
	/// displacement.
	/// </summary>
	public AIRecord() {
		init();
	}
	public void init(){
		pullVec_  	= new Vector2();
		disVec_ 	= new Vector2();
		startPos_	= new Vector3();
		goalPos_	= new Vector3();
	}
}
