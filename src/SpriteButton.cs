/*
 * Turns a sprite with a 2D collider into a button: while the pointer is pressed on it, it shows
 * off_image or a gray tint, and releasing on it after a press sends ExeMethodName to ExeObject.
 * button_keep links the press to the release.
 */
using UnityEngine;

// ボタン用スクリプト（途中様子の変えられるタイプ）
public class SpriteButton : MonoBehaviour {
    public string ExeMethodName = string.Empty;
    public GameObject ExeObject;
    public Sprite off_image;
    //普通にゲームオブジェクトに渡されるスプライト
    private Sprite normal_image;

    private SpriteRenderer spr_renderer;
    private bool button_keep = false;

    public bool use_gray_color = true;

	void Start () {
        // The sprite present at Start is kept as the image to restore.
        spr_renderer = GetComponent<SpriteRenderer>();
        normal_image = spr_renderer.sprite;
    }

    void Update () {
        bool discovery = false;
        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            Vector3 mouse_pos_2d = Vector3.zero;
            if (Input.touchCount > 0)
            {
                // A touch is read before the mouse; OverlapPoint returns a single collider, so the
                // press counts only when that collider belongs to this object.
                mouse_pos_2d = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
            }
            else
            {
                mouse_pos_2d = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }

            Collider2D col = Physics2D.OverlapPoint(mouse_pos_2d);
            if (col != null && col.transform.gameObject == gameObject)
            {
                if (Input.GetMouseButtonUp(0) && button_keep && ExeMethodName != string.Empty)
                {
                    ExeObject.SendMessage(ExeMethodName, SendMessageOptions.DontRequireReceiver);
                }
                if (Input.GetMouseButtonDown(0))
                {
                    if (off_image != null)
                    {
                        spr_renderer.sprite = off_image;
                    }
                    else if (use_gray_color)
                    {
                        spr_renderer.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                    }
                    button_keep = true;
                }
                discovery = true;
            }
            else
            {
                // Pressing or dragging off the object clears button_keep, so a release elsewhere
                // sends nothing.
                button_keep = false;
            }
        }
        // Whenever the pointer is not on the button, including frames with no press, the normal
        // image or white color is restored.
        if (!discovery)
        {
            if (off_image != null)
            {
                if (spr_renderer.sprite != normal_image)
                {
                    spr_renderer.sprite = normal_image;
                }
            }
            else if (use_gray_color)
            {
                spr_renderer.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }
	}
}
