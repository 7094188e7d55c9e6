/*
 * Subclass of Graphics whose setRenderMode hides the base method with an empty body.
 */
using UnityEngine;


namespace mySystem.ui
{
    public class Graphics2 : Graphics
    {

        public void setRenderMode(int op, int srcRatio, int dstRatio)
        {
        }

    }
}
