/*
 * Static math helpers. They cover range mapping and clamping, easing, colour from 0-255
 * components, and vector angles, normals and products. They also cover rectangle overlap, weighted
 * random picks, a parabola step and a cubic Bezier point. Several helpers build on rateConvert and
 * on dot, len and each other. The angle helpers treat a vector shorter than 0.001 as pointing
 * straight up (0, 1).
 */
using UnityEngine;
using System;

public class UtilGame : MonoBehaviour
{
	public static float EVA_MAX = 1000;
	void Start()
	{
	}

	void Update()
	{
	}
	
	/// <summary>
	/// Maps x linearly from the range c1min..c1max onto c2min..c2max. Either range may run
	/// downward.
	/// </summary>
	public static float rateConvert( float x , float c1min , float c1max , float c2min , float c2max , bool ch_limit = false )
	{
		// With ch_limit, x beyond either end returns that end's output value, for either direction
		// of the input range.
		if( ch_limit ){
			if( ( x < c1min && c1min < c1max ) || ( x > c1min && c1min > c1max ) ){
				return( c2min );
			} else if( ( x > c1max && c1min < c1max ) || ( x < c1max && c1min > c1max ) ){
				return( c2max );
			}
		}
		
		
		// A zero-width input range would divide by zero, so it returns c2min.
		if( c1max - c1min == 0 ) {
			return( c2min );
		}

		float ret = ( ( x - c1min ) * ( c2max - c2min ) ) / ( c1max - c1min ) + c2min;
		return( ret );
	}
	
	//! 緩緩の値を求める
	/*!
		@param v0 開始値
		@param v1 最終値
		@param length 済む値に到達する必要経過時間
		@param frame 現在の経過時間
		@param edging +の時は最後の方に勢いつける感じになり、-:最初に一気に行って調整みたいな感じになるのでおもしろおかしく調整するべし
		@return 値を返す
	*/
	public static float easing(float v0 , float v1 , float length , float frame , float edging )
	{
		float ret;
		if( frame < 0 ){
			ret = v0;
		} else if( frame >= length ) {
			ret = v1;
		} else {
			// x is progress from 0 to 1, and sin(pi x) is a bump that is 0 at both ends and 1
			// halfway. Example: v0 0, v1 10, length 10, frame 5, edging 100 gives 10 * (0.5 + 1 /
			// pi), about 8.18. The result is then clamped to lie between v0 and v1.
			float x = frame / length;
			float frame_factor = Mathf.Sin( x * Mathf.PI );
			ret = v0 + (v1 - v0) * ( x + edging/100 / Mathf.PI * frame_factor );
			if( v0 < v1 ) {
				if( ret < v0  ) {
					ret = v0;
				}
				if( ret > v1){
					ret = v1;
				}
			} else {
				if( ret > v0  ) {
					ret = v0;
				}
				if( ret < v1){
					ret = v1;
				}
			}
		}
		return( ret );
	}

	public static Color getColorOfRGB( int r  , int g , int b )
	{
		Color ret_col;
		// Each component is clamped to 0..255 and divided by 255, so 128 gives about 0.502 and 300
		// gives 1.
		float norm_r = rateConvert( r , 0 , 255 , 0 , 1 , true );
		float norm_g = rateConvert( g , 0 , 255 , 0 , 1 , true );
		float norm_b = rateConvert( b , 0 , 255 , 0 , 1 , true );
		ret_col = new Color( norm_r , norm_g , norm_b );
		
		return( ret_col );
	}
	
	
	
	// 原点から見てのdegreeが正しい場合は+ならば左回転
	public static float getSinFromVec( Vector2 v )
	{
		float ret = 0.0f;
		
		if( Mathf.Sqrt( v.x * v.x + v.y * v.y ) < 0.001f ){
			ret = 1.0f;
		} else {
			ret = v.y / Mathf.Sqrt( v.x * v.x + v.y * v.y );	
		}
				
		return( ret );
	}
	
	
	// 原点から見てのdegreeが正しい場合は-ならば左回転
	public static float getCosFromVec( Vector2 v )
	{
		float ret = 0.0f;
		if( Mathf.Sqrt( v.x * v.x + v.y * v.y ) < 0.001f ){
			ret = 0.0f;
		} else {
			ret = v.x / Mathf.Sqrt( v.x * v.x + v.y * v.y );	
		}
		
		
		return( ret );
	}

	// -180~180
	public static float getDegFromVec( Vector2 v )
	{
		float sin = 0.0f;
		float cos = 0.0f;
		
		if( Mathf.Sqrt( v.x * v.x + v.y * v.y ) < 0.001f ){
			sin = 1.0f;
			cos = 0.0f;
		} else {
			sin = v.y / Mathf.Sqrt( v.x * v.x + v.y * v.y );
			cos = v.x / Mathf.Sqrt( v.x * v.x + v.y * v.y );
		}

		// Acos gives 0..180 degrees from +x. Results: (0, 1) gives 0, (1, 0) gives -90, (-1, 0)
		// gives 90, (0, -1) gives 180, and (1, -1) gives -45 + 270 = 225.
		float rad = Mathf.Acos( cos );
		float deg = rad * Mathf.Rad2Deg ;
		
		float ret; 
		if( sin >= 0 ) {
			ret = deg - 90.0f;
		} else {
			ret = - deg + ( 270.0f );
		}
		
		return( ret );
	}
	
	// 0~360
	public static float getDegFromVec2( Vector2 v )
	{
		float sin = 0.0f;
		float cos = 0.0f;
		
		if( Mathf.Sqrt( v.x * v.x + v.y * v.y ) < 0.001f ){
			sin = 1.0f;
			cos = 0.0f;
		} else {
			sin = v.y / Mathf.Sqrt( v.x * v.x + v.y * v.y );
			cos = v.x / Mathf.Sqrt( v.x * v.x + v.y * v.y );
		}

		float rad = Mathf.Acos( cos );
		float deg = rad * Mathf.Rad2Deg ;
		
		float ret;
		// Below the x axis the angle is mirrored, giving 0..360 counterclockwise from +x; (0, -1)
		// gives 270.
		if( sin < 0 ){
			deg = 360 - deg;
		}
		ret =  deg ;
		
		return( ret );
	}
	
	
	// 0~180
	public static float getDegFromVec2Plus( Vector2 v )
	{
		float sin = 0.0f;
		float cos = 0.0f;
		
		if( Mathf.Sqrt( v.x * v.x + v.y * v.y ) < 0.001f ){
			sin = 1.0f;
			cos = 0.0f;
		} else {
			sin = v.y / Mathf.Sqrt( v.x * v.x + v.y * v.y );
			cos = v.x / Mathf.Sqrt( v.x * v.x + v.y * v.y );
		}

		// The sign of y is not used, so (0, 1) and (0, -1) both give 90.
		float rad = Mathf.Acos( cos );
		float deg = rad * Mathf.Rad2Deg ;
		
		float ret;
		ret =  deg ;
		
		return( ret );
	}	
	
	
	
	//! 法線ベクトルを求める
	/*!	@param float x1 対象となる線の座標1のX
	 	@param float y1 対象となる線の座標1のY
		@param float x2 対象となる線の座標2のX
	 	@param float y2 対象となる線の座標2のY
	 */
	public static Vector2 getNormalVector2D( float x1 , float y1 , float x2 , float y2 )
	{
		// The segment's direction (dx, dy) is rotated to (dy, -dx); from (0, 0) to (1, 0) this
		// gives (0, -1). A zero-length segment returns (0, 0) unnormalised.
		float a = y2 - y1;
		float b = -(x2 - x1);
		if( a*a + b*b != 0 ){
			float d = Mathf.Sqrt( a*a + b*b );
			a = a / d;
			b = b / d; 
		}
		Vector2 ret = new Vector2( a , b );
		
		return( ret );
	}
	
	
	//! 四角同士が重なっているか判定する
	public static bool chRectHitRect( float x1 , float y1 ,float w1 ,float h1 , float x2 , float y2 , float w2 , float h2 )
	{
		// Rectangles extend right from x and downward from y (bottom edge y - h). The comparisons
		// are strict, so rectangles that only touch at an edge still count as overlapping.
		if ( x1 + w1 < x2) {	return false;	}
		if ( x1 > x2 + w2) {	return false;	}
		
		if ( y1 < y2 - h2) {	return false;	}
		if ( y1 - h1 > y2) {	return false;	}
		return true;
	}
	
	
	//! ベクトルの内積を求める
	public static float dot( Vector2 a , Vector2 b )
	{
		float ret = 0;
		
		ret = a.x * b.x + a.y * b.y;
		
		return( ret );
	}
	
	//! ベクトルの外積を求める
	public static float cross( Vector2 a , Vector2 b )
	{
		float ret = 0;
		
		ret = a.x * b.y - a.y * b.x;
		
		return( ret );
	}	
	
	
	//! ベクトルの長さを求める
	public static float len( Vector2 v )
	{
		float ret;
		
		ret = Mathf.Sqrt( v.x*v.x + v.y*v.y );
		
		return( ret );
	}
	
	//! 二点間の距離を求める
	public static float len( Vector2 v1 , Vector2 v2 )
	{
		float ret;
		
		ret = Mathf.Sqrt( ( v1.x - v2.x) * (v1.x - v2.x) + ( v1.y - v2.y ) * ( v1.y - v2.y ) );
		
		return( ret );
	}	
	
	//! ベクトル同士のcosを求める
	public static float getCosFromVec( Vector2 a , Vector2 b )
	{
		float ret;
		ret = dot( a , b ) / ( len( a ) * len( b ) );
		
		return( ret );
	}
	
	
	//! 左にあるかを調べる
	/*!
		始点から２点目が基点から見てベクトルの外積から左にあるかを返す
	*/
	public static bool chLeftTern( Vector2 basePoint , Vector2 firstPoint , Vector2 retPoint )
	{
		bool ret;
		// Sign of the 2D cross product of base-to-first and base-to-retPoint. It is true when
		// retPoint is counterclockwise (left, with y up) and false when the points are collinear.
		ret = (( ( firstPoint.x - basePoint.x ) * ( retPoint.y - basePoint.y )) - ( ( firstPoint.y - basePoint.y ) * ( retPoint.x - basePoint.x ) ) ) > 0;
		
		return( ret );
	}
	
	
	//! 配列の最大値を基準に配列の番号を返す
	public static int getAryRateIndex( int[] ary )
	{
		// Draws an integer from 0 to the array length minus 1 and returns the first index whose
		// value exceeds it; the result is 0 when none does.
		int rand = (int)rateConvert( UnityEngine.Random.value , 0 , 1 , 0 , ( ary.GetLength( 0 ) - 1 ) , true );
	
		int ret = 0;
		for( int i = 0 ; i < ary.GetLength( 0 ) ; i ++ )
		{
			if( rand < ary[ i ] ){
				ret = i ;
				break;
			}
		}		
		return( ret );
	}
	
	
	//! 重み付けされた配列から確率的に値を返す
	public static int getAryRateIndex2( int[] ary )
	{
		int weight = 0;
		for( int i = 0 ; i < ary.GetLength( 0 ) ; i ++ ){
			weight += ary[ i ];	
		}
		
		if( weight == 0 ){		// 重みが0だったら
			return( 0 );	// 0返して終る
		}
		
		// Example: weights {1, 3} give weight 4. A draw of 0 picks index 0, and 1 to 3 pick index
		// 1 after subtracting 1. If no index matches, the loop ends and 0 is returned.
		int rand = (int)rateConvert( UnityEngine.Random.value , 0 , 1 , 0 , weight , true );
		
		int ret = 0;
		for( int i = 0 ; i < ary.GetLength( 0 ) ; i ++ ){
			if( rand < ary[ i ] ){
				ret = i;
				break;
			} else {
				rand -= ary[ i ];	
			}
		}	
		
		return( ret );
	}
	
	
	
	//! 放物線の値を求める
	/*!	@param int TIME 物理計算する時の放物線の終る時間	 
	 */
	public static float getParabolaValue( float DIS , int TIME , int nowCnt )
	{
		// TIME / 2 is integer division. Example: DIS 10, TIME 10 gives t 5, v_stop 5 and a_stop
		// -1. nowCnt 3 then gives 15 - 6 = 9, and nowCnt 4 and 5 both give DIS, 10.
		float v_stop = setVStop( DIS , TIME / 2 );	
		float a_stop = setAStop( DIS , TIME/2  );
		
		float ret = v_stop * nowCnt + a_stop * nowCnt * ( nowCnt + 1 ) / 2;
		// Past the arc the sum turns negative and is held at 0.
		if( ret < 0 ){
			ret = 0;	
		}
		
		return( ret );
	}
	
	
	//! 等速で移動したときの等速部分の移動量を求める
	public static float setVStop( float dis , int t )
  {
	  if( t == 1 ) return( 0 );
	  return 2 * dis / (float)( t - 1 );
  }
  public static float setAStop( float dis , int t )
  {
	  if( t == 0 || t == 1 ){
		  return 0;
	  }
	  
    return -2 * dis / ( float )( t * ( t - 1 ) );
  }
  
  public static int clamp( int val , int min , int max ){
  	// max is applied before min, so when min exceeds max the result is min.
  	if( val > max ){
  		val = max;
  	}
  	if( val < min ){
  		val = min;
  	}
  	return( val );
  }
  
  public static float clamp( float val , float min , float max ){
  	if( val > max ){
  		val = max;
  	}
  	if( val < min ){
  		val = min;
  	}
  	return( val );
  }
  
  public static long clamp( long val , long min , long max ){
  	
  	if( val > max ){
  		val = max;
  	}
  	if( val < min ){
  		val = min;
  	}
  	return( val );
  }
  
  public static int clampMin( int val , int min ){
 	if( val < min ){
 		return( min );
 	}
 	return( val );
  }
  
  public static int clampMax( int val , int max ){
  	if( val > max ){
  		return( max );
  	}
  	return( val );
  }
  
  public static long clampMin( long val , long min ){
 	if( val < min ){
 		return( min );
 	}
 	return( val );
  }
  
  public static long clampMax( long val , long max ){
  	if( val > max ){
  		return( max );
  	}
  	return( val );
  }

  //! ベジェ曲線で着弾位置を求める
  public static Vector3 getBezierPos(float t , Vector3 p0 , Vector3 p1 , Vector3 p2 , Vector3 p3 )
  {
	// u weights p0 and v weights p3, so t = 0 yields p3 and t = 1 yields p0. Only x and y are
	// computed, and z is always 0.
	float u = t;
	float v = 1.0f - t;
	  
	var x1 = u*u*u*p0.x + 3*u*u*v*p1.x + 3*u*v*v*p2.x + v*v*v*p3.x;
	var y1 = u*u*u*p0.y + 3*u*u*v*p1.y + 3*u*v*v*p2.y + v*v*v*p3.y;
	
	return( new Vector3( x1 , y1 , 0 ) );
  }
}
