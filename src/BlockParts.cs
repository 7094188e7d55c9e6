/*
 * A fragment of a broken block: it shows one rectangle of its block type's texture, and it removes
 * itself once it is more than 4 units below the camera or has nearly stopped moving.
 * BlockManager.setBreakBlock creates it through _Instantiate() and then calls setImageData().
 */
using UnityEngine;

public class BlockParts : MonoBehaviour {

	public BlockParts()
	{
	}
		
	public static BlockParts _Instantiate()
	{
		GameObject gameObj = (GameObject)Instantiate(Resources.Load("Prefabs/game/BlockParts"));
		BlockParts parts = (BlockParts)gameObj.GetComponent("BlockParts");
		parts.init();
		return parts;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void init()
	{
	}

	public void delete() {
		Destroy( this.gameObject );
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
	{
		float diffY = Camera.main.transform.position.y - transform.position.y;
		if( diffY > 4f ) {
			delete();
			return;
		}

		
		// A speed below 0.005 units per second ends the piece.
		float vv = Mathf.Sqrt( rigidbody2D.velocity.x * rigidbody2D.velocity.x + rigidbody2D.velocity.y * rigidbody2D.velocity.y );
		if( vv < 0.005f ) {
			delete();
		}
	}
	
	public void setImageData(Block block, float drawW, float drawH, float sx, float sy, float sw, float sh)
	{
		Texture2D tex = (Texture2D)Resources.Load (BlockManager.BLOCK_FILENAME [block.type_]);
		renderer.material.SetTexture (0, tex);
		float imgW = tex.width;
		float imgH = tex.height;
		// Converts a source y counted from the top into the bottom-origin coordinates that the
		// texture offset uses.
		sy = imgH - (sy + sh);
		transform.localScale = new Vector3 (drawW / 100f, drawH  / 100f,0);
		renderer.material.SetTextureOffset ("_MainTex", new Vector2 ( sx / imgW, sy / imgH));
		renderer.material.SetTextureScale ("_MainTex", new Vector2 ( sw / imgW, sh / imgH));
	}
}
