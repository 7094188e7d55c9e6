/*
 * Sets the attached camera's orthographic size in Awake from a view height shared through
 * GameEnv.CURRENT_VIEW_PORT_HEIGHT, computing that height from the screen's aspect ratio while it
 * still equals 800.
 */
using UnityEngine;

public class ViewPortFit : MonoBehaviour {
    private enum FIT_TYPE_e
    {
        TYPE_HORIZONTAL = 0,
        TYPE_VERTICAL,
    };

    private FIT_TYPE_e FitType = FIT_TYPE_e.TYPE_HORIZONTAL;
    private bool update_fit = false;
    private Camera m_camera;
    void Awake()
    {
        m_camera = GetComponent<Camera>();
        FunctionFit();
    }

    // Update is called once per frame
    void Update () {
        //自動更新
        if (update_fit)
        {
            FunctionFit();
        }
    }

    //リサイズ機能
    void FunctionFit()
    {
        if (m_camera == null) return;
        if(GameEnv.CURRENT_VIEW_PORT_HEIGHT != 800f )
        {
            m_camera.orthographicSize = GameEnv.CURRENT_VIEW_PORT_HEIGHT / 2;
        }
        else
        {
            // For a 1920x1080 screen the GCD is 120, giving 16 by 9, so height = 9 * 480 / 16 =
            // 270 and orthographicSize 135; later cameras then reuse 270.
            int gcd = GCD(Screen.width, Screen.height);
            float gxw = Screen.width / gcd;
            float gyh = Screen.height / gcd;
            if (FitType == FIT_TYPE_e.TYPE_HORIZONTAL)
            {
                float height = gyh * 480f / gxw;
                m_camera.orthographicSize = height / 2;
                GameEnv.CURRENT_VIEW_PORT_HEIGHT = height;
            }
        }
    }
    private int GCD(int m, int n)
    {
        // Subtractive Euclid; returns 0 when either side is 0.
        if (m == 0 || n == 0)
        {
            return 0;
        }
        while (m != n)
        {
            if (m > n)
            {
                m -= n;
            }
            else
            {
                n -= m;
            }
        }
        return m;
    }
}
