/*
 * Queues 2D draw commands and replays them through Unity's immediate-mode GUI. The instance draw
 * methods for strings, images, filled rects, lines and clip changes do not render anything
 * themselves. Each one packs the current colour, origin offset and scale into a DrawingInfo
 * subclass and appends it to drawingInfoList_. On every Repaint event OnGUI walks that list in
 * order and wraps each entry in a GUI group built from clipRect_, which clip entries overwrite as
 * they are reached. Start must run before any draw call, because it creates the list, the fill
 * material and the line texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using mySystem.common;
using mySystem.util;
using UnityEngine;
using UnityEngine.SceneManagement;
using bririlin.unity.ui;
using UnityEngine.UI;

namespace mySystem.ui
{
    public class Graphics : MonoBehaviour
    {

        /// <summary>
        /// Base record for one queued command; type selects the subclass OnGUI casts to, x and y
        /// are logical coordinates with the origin already added, and scale is a percentage
        /// captured when the command was queued.
        /// </summary>
        private class DrawingInfo
        {

            public static readonly int TYPE_STRING = 0;

            public static readonly int TYPE_IMAGE = 1;

            public static readonly int TYPE_SHAPE = 2;

            public static readonly int TYPE_CLIP = 3;

            public int type;

            public int x;

            public int y;

            public int scale;

            public DrawingInfo(int type, int x, int y, int scale)
            {
                this.type = type;
                this.x = x;
                this.y = y;
                this.scale = scale;
            }
        }

        /// <summary>
        /// Holds its own Color and a Font built with new from the current one, so later font or
        /// colour changes do not alter text that is already queued.
        /// </summary>
        private class StringInfo : Graphics.DrawingInfo
        {

            public string str;

            public Color color;

            public Font font;

            public StringInfo(string str, int x, int y, Color color, Font font, int scale) : base(Graphics.DrawingInfo.TYPE_STRING, x, y, scale)
            {
                this.str = str;
                this.color = new Color(color.r, color.g, color.b, color.a);
                this.font = new Font(font);
            }
        }

        /// <summary>
        /// x, y, w and h give the destination in logical units; sx, sy, sw and sh give the source
        /// rectangle in texture pixels, counted from the top; color is the tint copied from
        /// imageColor_.
        /// </summary>
        private class ImageInfo : Graphics.DrawingInfo
        {

            public Image image;

            public int sx;

            public int sy;

            public int w;

            public int h;

            public int sw;

            public int sh;

            public Color color;

            public ImageInfo(Image image, int x, int y, int sx, int sy, int w, int h, int sw, int sh, int scale, Color color) : base(Graphics.DrawingInfo.TYPE_IMAGE, x, y, scale)
            {
                this.image = image;
                this.sx = sx;
                this.sy = sy;
                this.w = w;
                this.h = h;
                this.sw = sw;
                this.sh = sh;
                this.color = color;
            }
        }

        /// <summary>
        /// For fill rects, w and h are the size; for lines they are the signed deltas from the
        /// start point to the end point.
        /// </summary>
        private class ShapeInfo : Graphics.DrawingInfo
        {

            public static readonly int SHAPE_TYPE_FILL_RECT = 0;

            public static readonly int SHAPE_TYPE_LINE = 1;

            public int shapeType;

            public int w;

            public int h;

            public Color color;

            public ShapeInfo(int shapeType, int x, int y, int w, int h, Color color, int scale) : base(Graphics.DrawingInfo.TYPE_SHAPE, x, y, scale)
            {
                this.shapeType = shapeType;
                this.w = w;
                this.h = h;
                this.color = color;
            }
        }

        /// <summary>
        /// When OnGUI reaches this entry it replaces clipRect_ and the group scale outright, with
        /// no intersection against the previous clip.
        /// </summary>
        private class ClipInfo : Graphics.DrawingInfo
        {

            public int w;

            public int h;

            public ClipInfo(int x, int y, int w, int h, int scale) : base(Graphics.DrawingInfo.TYPE_CLIP, x, y, scale)
            {
                this.w = w;
                this.h = h;
            }
        }

        /// <summary>
        /// Colours are ARGB packed into an int, with alpha in the top byte, which is the layout
        /// setColor(int) unpacks and getColorOfRGB builds.
        /// </summary>
        public static readonly int AQUA = -16711681;

        public static readonly int BLACK = -16777216;

        public static readonly int BLUE = -16776961;

        public static readonly int FUCHSIA = -65281;

        public static readonly int GRAY = -8355712;

        public static readonly int GREEN = -16744448;

        public static readonly int LIME = -16711936;

        public static readonly int MAROON = -8388608;

        public static readonly int NAVY = -16777088;

        public static readonly int OLIVE = -8355840;

        public static readonly int PURPLE = -8388480;

        public static readonly int RED = -65536;

        public static readonly int SILVER = -4144960;

        public static readonly int TEAL = -16744320;

        public static readonly int WHITE = -1;

        public static readonly int YELLOW = -256;

        /// <summary>
        /// Bit flags combined with |; drawString tests CENTER before RIGHT and MIDDLE before
        /// BOTTOM, and LEFT or TOP cause no shift.
        /// </summary>
        public static readonly int ANCHOR_LEFT = 1;

        public static readonly int ANCHOR_CENTER = 2;

        public static readonly int ANCHOR_RIGHT = 4;

        public static readonly int ANCHOR_TOP = 16;

        public static readonly int ANCHOR_MIDDLE = 32;

        public static readonly int ANCHOR_BOTTOM = 64;

        public static readonly int OP_ADD = 1;

        public static readonly int OP_SUB = 2;

        public static readonly int OP_REPL = 0;

        /// <summary>
        /// font_ is the font used for measuring and queuing text; backupFont_ is the single
        /// instance handed out by getFont.
        /// </summary>
        protected Font font_ = new Font();
        protected Font backupFont_ = new Font();
        /// <summary>
        /// Holds x, y, w and h. setRenderRect and clearRenderRect write it, and so do clip entries
        /// during OnGUI, so a value set during one repaint carries into the next.
        /// </summary>
        protected int[] clipRect_ = new int[4];
        /// <summary>
        /// Scale as a percentage, where 100 is 1:1; clipScale_ is tracked separately so clip
        /// entries can keep a different scale.
        /// </summary>
        protected int scale_ = 100;
        protected int clipScale_ = 100;

        public GUISkin skin_;

        /// <summary>
        /// The list, colours and textures are created here, so any draw or clip call made before
        /// Start runs has no list to append to.
        /// </summary>
        private void Start()
        {
            init();
            color_ = new Color();
            imageColor_ = new Color();
            drawingInfoList_ = new List<DrawingInfo>();
			// Pass 0 of this material is selected before the GL quads in OnGUI's fill-rect branch.
			material_ = new Material("Shader \"Fill Shader\" {Properties {_MainTex (\"Base (RGB)\", 2D) = \"white\" {}}SubShader {Tags {\"Queue\"=\"Transparent\" \"IgnoreProjector\"=\"True\" \"RenderType\"=\"Transparent\"}Pass { Blend SrcAlpha OneMinusSrcAlpha Color (1,0,0,0) }Pass { Blend SrcAlpha OneMinusSrcAlpha Lighting Off SetTexture [_MainTex] { combine texture } }}}");
            // A single white pixel, stretched by GUI.DrawTexture, serves as the texture for
            // diagonal lines.
            lineTexture_ = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            lineTexture_.SetPixel(0, 0, Color.white);
            lineTexture_.Apply();
        }

        /// <summary>
        /// Order matters here: setRenderMode with OP_REPL at 255 first sets both colour and image
        /// tint to opaque white, then setColor switches the drawing colour to black while the image
        /// tint stays white.
        /// </summary>
        public void resetRender()
        {
            clearRenderRect();
            setRenderMode(OP_REPL, 255, 0);
            setColor(getColorOfRGB(0, 0, 0));
            clearClip();
			originX_ = originY_ = 0;
            scale_ = 100;
            scale(bririlin.unity.ui.IApplication.getCurrentApp().getScaleRatio());
        }

        private void init()
        {
        }

        public int getOriginX()
        {
            return originX_;
        }

        public int getOriginY()
        {
            return originY_;
        }

        /// <summary>
        /// Draws from the queue but never clears it, so entries are replayed on every repaint until
        /// clearDrawingInfoList is called.
        /// </summary>
        private void OnGUI()
        {
            try
            {
                if ((skin_ == null) && (skin_ == null))
                {
                    skin_ = Resources.Load<GUISkin>("Skin/New GUISkin");
                }
                GUI.skin = skin_;
                IApplication app = IApplication.getCurrentApp();
                // Only Repaint events draw; layout and input events pass through without touching
                // the queue.
                if (Event.current.type == EventType.Repaint)
                {
                    // groupScale starts from the first entry's scale and afterwards changes only
                    // when a clip entry is reached.
                    int groupScale = 0;
                    GUIStyle style = new GUIStyle();
                    foreach (DrawingInfo info in drawingInfoList_)
                    {
                        int infoScale = info.scale;
                        if (groupScale == 0)
                        {
                            groupScale = infoScale;
                        }
                        // Example: with clipRect_ at (100, 50, 200, 100) and groupScale 150, the
                        // group is (150, 75, 300, 150), and an entry at x = 130 becomes drawX 30,
                        // which is 45 pixels into the group.
                        int groupX = (clipRect_[0] * groupScale) / 100;
                        int groupY = (clipRect_[1] * groupScale) / 100;
                        int groupW = (clipRect_[2] * groupScale) / 100;
                        int groupH = (clipRect_[3] * groupScale) / 100;
                        GUI.BeginGroup(new Rect((float)groupX, (float)groupY, (float)groupW, (float)groupH));
                        float drawX = (float)info.x - (float)clipRect_[0];
                        float drawY = (float)info.y - (float)clipRect_[1];
                        if (info.type == DrawingInfo.TYPE_IMAGE)
                        {
                            ImageInfo imageInfo = (ImageInfo)info;
                            Image image = imageInfo.image;
                            float srcX = (float)imageInfo.sx;
                            float srcY = (float)imageInfo.sy;
                            float destW = (float)(imageInfo.w * infoScale) / 100f;
                            float destH = (float)(imageInfo.h * infoScale) / 100f;
                            float texW = (float)image.getWidth();
                            float texH = (float)image.getHeight();
                            float srcW = (float)imageInfo.sw;
                            float srcH = (float)imageInfo.sh;
                            float uvW = srcW / texW;
                            float uvH = srcH / texH;
                            float uvX = srcX / texW;
                            // Texture v runs upward from the bottom, so the source row is flipped;
                            // with texH 256, srcY 0 and srcH 64, uvY is 192 / 256 = 0.75, which
                            // selects the top 64 rows.
                            float uvY = ((texH - srcH) - srcY) / texH;
                            Texture2D texture = image.getImage() as Texture2D;
                            // EndGroup is called before continue so that every BeginGroup in the
                            // loop stays paired.
                            if (texture == null)
                            {
                                Log.println("texture = null, name = " + image.getName());
                                GUI.EndGroup();
                                continue;
                            }
                            GUI.color = imageInfo.color;
                            GUI.DrawTextureWithTexCoords(new Rect((drawX * (float)infoScale) / 100f, (drawY * (float)infoScale) / 100f, destW, destH), texture, new Rect(uvX, uvY, uvW, uvH), true);
                            
                        }
                        else if (info.type == DrawingInfo.TYPE_STRING)
                        {
                            StringInfo stringInfo = (StringInfo)info;
                            // Font height is scaled by the entry's percentage; a 20-pixel font at
                            // scale 150 becomes fontSize 30.
                            style.fontSize = (stringInfo.font.getHeight() * infoScale) / 100;
                            style.normal.textColor = stringInfo.color;
                            // The 1×1 rect only supplies the label's position.
                            GUI.Label(new Rect((drawX * (float)infoScale) / 100f, (drawY * (float)infoScale) / 100f, 1f, 1f), stringInfo.str, style);
                        }
                        else if (info.type == DrawingInfo.TYPE_SHAPE)
                        {
                            ShapeInfo shapeInfo = (ShapeInfo)info;
                            float shapeW = ((float)shapeInfo.w * (float)infoScale) / 100f;
                            // shapeH gains half a pixel, and the fill rect's bottom edge is
                            // lowered by another half below, so the quad covers the full scaled
                            // height.
                            float shapeH = ((float)shapeInfo.h * (float)infoScale) / 100f + 0.5f;
                            // drawX is converted to screen scale here, before the two shape
                            // branches, and both branches use that value.
                            drawX = (drawX * (float)infoScale) / 100f;
                            if (shapeInfo.shapeType == ShapeInfo.SHAPE_TYPE_FILL_RECT)
                            {
                                // GL drawing ignores GUI groups and uses a bottom-left origin, so
                                // the group offset is added by hand and the y axis is flipped.
                                material_.SetPass(0);
                                GL.PushMatrix();
                                GL.LoadPixelMatrix();
                                GL.Viewport(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height));
                                GL.Begin(GL.QUADS);
                                GL.Color(shapeInfo.color);
                                // Example: with Screen.height 480, drawY 10, scale 100, groupY 0
                                // and h 20, this gives 450, so the quad spans 449.5 to 470 from
                                // the bottom.
                                drawY = (((Screen.height - (drawY * (float)infoScale) / 100f - (float)groupY) - ((shapeInfo.h * (float)infoScale) / 100f)));
                                float left = drawX + (float)groupX;
                                float bottom = drawY - 0.5f;
                                GL.Vertex3(left, bottom, 0f);
                                GL.Vertex3(left, bottom + shapeH, 0f);
                                GL.Vertex3(left + shapeW, bottom + shapeH, 0f);
                                GL.Vertex3(left + shapeW, bottom, 0f);
                                GL.End();
                                GL.PopMatrix();
                            }
                            else if (shapeInfo.shapeType == ShapeInfo.SHAPE_TYPE_LINE)
                            {
                                // Lines are drawn through GUI rather than GL, so drawY stays
                                // top-down and only needs scaling.
                                drawY = (drawY * (float)infoScale) / 100f;
                                // The rotation comes from the scaled deltas, including the half
                                // pixel added to shapeH, and the length drawn below is their
                                // hypotenuse.
                                float angle = (((float)Math.Atan2((double)shapeH, (double)shapeW)) * 180f) / Mathf.PI;
                                GUIUtility.RotateAroundPivot(angle, new Vector2(drawX, drawY));
                                GUI.DrawTexture(new Rect(drawX, drawY, (float)Math.Sqrt(shapeW * shapeW + shapeH * shapeH), 1f), lineTexture_);
                                // The rotation is undone by resetting GUI.matrix to identity, not
                                // to a saved matrix.
                                GUI.matrix = Matrix4x4.identity;
                            }
                        }
                        else if (info.type == DrawingInfo.TYPE_CLIP)
                        {
                            // Clip entries draw nothing; they change clipRect_ and groupScale for
                            // every entry that follows them in the list.
                            ClipInfo clipInfo = (ClipInfo)info;
                            clipRect_[0] = clipInfo.x;
                            clipRect_[1] = clipInfo.y;
                            clipRect_[2] = clipInfo.w;
                            clipRect_[3] = clipInfo.h;
                            groupScale = clipInfo.scale;
                        }
                        GUI.EndGroup();
                    }
                }
            }
            catch (Exception e)
            {
                Log.println(e);
            }
        }

        /// <summary>
        /// Draws immediately, without going through the queue. It saves GUI.color and GUI.matrix
        /// and restores both afterwards.
        /// </summary>
        public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width)
        {
            // Both endpoints are truncated to whole pixels before the angle and length are
            // computed.
            pointA.x = (int)pointA.x;
            pointA.y = (int)pointA.y;
            pointB.x = (int)pointB.x;
            pointB.y = (int)pointB.y;
            // shapeTexture_ is static, so all Graphics instances share the one texture created
            // here on first use.
            if (!shapeTexture_)
            {
                shapeTexture_ = new Texture2D(1, 1);
            }
            Color savedColor = GUI.color;
            GUI.color = color;
            // Save the current GUI matrix, since we're going to make changes to it.
            Matrix4x4 savedMatrix = GUI.matrix;
            // Generate the angle of the line
            float angle = Mathf.Atan2(pointB.y - pointA.y, pointB.x - pointA.x) * 180f / Mathf.PI;
            float length = (pointA - pointB).magnitude;
            // Rotate around pointA
            GUIUtility.RotateAroundPivot(angle, pointA);
            // Draw the line in the simplest way possible, a 1x1 image scaled up
            GUI.DrawTexture(new Rect(pointA.x, pointA.y, length, width), shapeTexture_);
            // Restore the default matrix
            GUI.matrix = savedMatrix;
            GUI.color = savedColor;
        }

        public void clearDrawingInfoList()
        {
            if (drawingInfoList_ == null)
            {
                return;
            }
            drawingInfoList_.Clear();
        }

        /// <summary>
        /// Returns its argument unchanged, since colours are already passed around as packed ints.
        /// </summary>
        public static int getColorOfName(int name)
        {
            return name;
        }

        public void drawString(long v, float x, float y, int anchor)
        {
            drawString(null, v.ToString(), x, y, anchor);
        }

        public void drawString(string str, float x, float y, int anchor)
        {
            drawString(null, str, x, y, anchor);
        }

        /// <summary>
        /// Unlike the anchored overloads, this one skips translation, TextFormat and anchor
        /// offsets, and queues the raw string.
        /// </summary>
        public void drawString(string str, float x, float y)
        {
            drawingInfoList_.Add(new StringInfo(str, (int)x + originX_, (int)y + originY_, color_, font_, scale_));
        }

        public void drawString(TextFormat lf, string str, float x, float y)
        {
            drawString(lf, str, x, y, Graphics.ANCHOR_LEFT | Graphics.ANCHOR_TOP);
        }

        public void drawString(string str, int x, int y, int anchor)
        {
            drawString(null, str, x, y, anchor);
        }

        /// <summary>
        /// When not Japanese and lf is given, lf can swap the font size and remap x, y and anchor.
        /// The text is then translated, shifted for its anchor and queued with the origin added.
        /// </summary>
        public void drawString(TextFormat lf, string str, float x, float y, int anchor)
        {
            // engineFont holds the font size to restore, or -1 when lf did not change it.
            int engineFont = -1;
            if (!Language.japanese() && lf != null)
            {
                if (lf.getFont() != -1 && lf.getFont() != font_.getSize())
                {
                    engineFont = font_.getSize();
                    font_.setSize(lf.getFont());
                }
                x = lf.getX(x);
                y = lf.getY(y);
                anchor = lf.getAnchor(anchor);
            }
            // Translation happens before measuring, so the anchor offsets use the width of the
            // displayed text.
            str = Language.translateText(str);
            // Example: a string 40 wide at x 100 with ANCHOR_CENTER starts at 80, and with
            // ANCHOR_RIGHT it starts at 60.
            if ((anchor & Graphics.ANCHOR_CENTER) != 0)
            {
                x -= font_.stringWidthF(str) / 2.0f;
            }
            else if ((anchor & Graphics.ANCHOR_RIGHT) != 0)
            {
                x -= font_.stringWidthF(str);
            }
            if ((anchor & Graphics.ANCHOR_MIDDLE) != 0)
            {
                y -= font_.getHeight() / 2;
            }
            else if ((anchor & Graphics.ANCHOR_BOTTOM) != 0)
            {
                y -= font_.getHeight();
            }
            drawingInfoList_.Add(new StringInfo(str, (int)x + originX_, (int)y + originY_, color_, font_, scale_));
            // Restoring the size after queuing does not affect the entry, because the StringInfo
            // holds its own Font.
            if (engineFont != -1)
            {
                font_.setSize(engineFont);
            }
        }

        public void drawStringBold(String str, float x, float y, int color)
        {
            drawStringBold(null, str, x, y, color, Graphics.ANCHOR_TOP | Graphics.ANCHOR_LEFT);
        }

        public void drawStringBold(TextFormat lf, String str, float x, float y, int color)
        {
            drawStringBold(lf, str, x, y, color, Graphics.ANCHOR_TOP | Graphics.ANCHOR_LEFT);
        }

        public void drawStringBold(String str, float x, float y, int color, int anchor)
        {
            drawStringBold(null, str, x, y, color, anchor);
        }

        /// <summary>
        /// Produces an outline by queuing eight offset copies in the given colour, then the text
        /// once more in the previous colour, so it is drawn on top.
        /// </summary>
        public void drawStringBold(TextFormat lf, String str, float x, float y, int color, int anchor)
        {
            int engineFont = -1;
            if (!Language.japanese() && lf != null)
            {
                if (lf.getFont() != -1 && lf.getFont() != font_.getSize())
                {
                    engineFont = font_.getSize();
                    font_.setSize(lf.getFont());
                }
                // Adding 0.01 before truncating keeps values just under a whole number from
                // falling to the integer below.
                x = (int)(lf.getX(x)+0.01f);
                y = (int)(lf.getY(y)+0.01f);
                anchor = lf.getAnchor(anchor);
            }
            // color is a packed ARGB int, so its top byte also sets alpha for the outline copies.
            int currentColor = getColor();
            setColor(color);
            // These calls pass null as the TextFormat, so lf is not applied a second time. Because
            // drawString truncates to int, at x = 100 the -0.7 and +0.7 copies land on 99 and 100.
            drawString(str, x - 0.7f, y - 0.7f, anchor);
            drawString(str, x, y - 0.7f, anchor);
            drawString(str, x + 0.7f, y - 0.7f, anchor);
            drawString(str, x - 0.7f, y, anchor);
            drawString(str, x + 0.7f, y, anchor);
            drawString(str, x - 0.7f, y + 1, anchor);
            drawString(str, x, y + 1, anchor);
            drawString(str, x + 0.7f, y + 1, anchor);
            setColor(currentColor);
            drawString(str, x, y, anchor);
            if (engineFont != -1)
            {
                font_.setSize(engineFont);
            }
        }

        /// <summary>
        /// There is no stack of clips; popping queues the same full-screen clip as clearClip.
        /// </summary>
        public void popClip()
        {
            clearClip();
        }

        /// <summary>
        /// The full-screen clip queued by clearClip comes first, then this rectangle replaces it
        /// when rendered; the coordinates get no origin offset.
        /// </summary>
        public void setClip(int x, int y, int w, int h)
        {
            clearClip();
            drawingInfoList_.Add(new ClipInfo(x, y, w, h, clipScale_));
            clipCount_ = 1;
        }

        private int clipCount_;

        /// <summary>
        /// Queues a rectangle that replaces the current clip at render time rather than
        /// intersecting with it; only clipCount_ accumulates.
        /// </summary>
        public void clipRect(float x, float y, float w, float h)
        {
            drawingInfoList_.Add(new ClipInfo((int)x, (int)y, (int)w, (int)h, clipScale_));
            clipCount_++;
        }

        /// <summary>
        /// Queues a clip covering the current app's width and height at clipScale_, and resets
        /// clipCount_.
        /// </summary>
        public void clearClip()
        {
            IApplication app = IApplication.getCurrentApp();
            drawingInfoList_.Add(new ClipInfo(0, 0, app.getWidth(), app.getHeight(), clipScale_));
            clipCount_ = 0;
        }

        /// <summary>
        /// Builds a new RawImage under the first Canvas found, with a bottom-left pivot and
        /// anchors, sized and placed at scale_. It uses the same flipped v coordinate as OnGUI's
        /// image branch.
        /// </summary>
        private void drawImageUGUI(Image image, float dx, float dy, float width, float height, int sx, int sy, int swidth, int sheight)
        {
            Canvas canvas = FindObjectOfType(typeof(Canvas)) as Canvas;
            GameObject go = new GameObject("RawImage");
            go.transform.SetParent(canvas.transform);
            RawImage rawimage = go.AddComponent<RawImage>();
            rawimage.rectTransform.sizeDelta = new Vector2(width * ((float)scale_ / 100f), height * ((float)scale_ / 100f));
            rawimage.rectTransform.localPosition = new Vector3(dx * ((float)scale_ / 100f), dy * ((float)scale_ / 100f), 0);
            rawimage.rectTransform.localScale = new Vector3(1f, 1f, 1f);

            rawimage.rectTransform.pivot = new Vector2(0, 0);
            rawimage.rectTransform.anchorMax = new Vector2(0, 0);
            rawimage.rectTransform.anchorMin = new Vector2(0, 0);

            rawimage.texture = image.getImage() as Texture2D;
            rawimage.uvRect = new Rect(sx/(float)image.getWidth(), (image.getHeight() - sheight - sy)/ (float) image.getHeight(), swidth/(float)image.getWidth(), sheight/(float)image.getHeight());
        }

        /// <summary>
        /// Draws the whole texture at its natural size.
        /// </summary>
        public void drawImage(Image image, float x, float y)
        {
            drawScaledImage(image, x, y, image.getWidth(), image.getHeight(), 0, 0, image.getWidth(), image.getHeight());
        }

        /// <summary>
        /// The source rectangle and the destination size are the same w and h, so the region is
        /// copied without stretching.
        /// </summary>
        public void drawImage(Image image, float x, float y, float sx, float sy, float w, float h)
        {
            drawScaledImage(image, x, y, w, h, (int)sx, (int)sy, (int)w, (int)h);
        }

        /// <summary>
        /// Queues the image with the origin added and a copy of the current image tint; an Image
        /// whose texture is missing throws instead of being queued.
        /// </summary>
        public void drawScaledImage(Image image, float dx, float dy, float width, float height, int sx, int sy, int swidth, int sheight)
        {
            // With Config.PRINT off, a null image is skipped with no message.
            if (image == null)
            {
                if (Config.PRINT)
                {
                    Log.println("[drawImage] image=null");
                }
                return;
            }
            else if (image != null && image.getImage() == null)
            {
                throw new NullReferenceException("[drawImage] image.image_=null");
            }
            drawingInfoList_.Add(new ImageInfo(image, (int)dx + originX_, (int)dy + originY_, sx, sy, (int)width, (int)height, swidth, sheight, scale_, new Color(imageColor_.r, imageColor_.g, imageColor_.b, imageColor_.a)));
        }

        /// <summary>
        /// Example: getColorOfRGB(255, 128, 0) unpacks here to alpha 1, red 1, green 128/255 and
        /// blue 0.
        /// </summary>
        public void setColor(int color)
        {
            color_.a = ((color >> 24) & 0xff) / 255f;
            color_.r = ((color >> 16) & 0xff) / 255f;
            color_.g = ((color >> 8) & 0xff) / 255f;
            color_.b = ((color >> 0) & 0xff) / 255f;
        }

        public void setColor(int r, int g, int b)
        {
            setColor(r, g, b, 255);
        }

        /// <summary>
        /// Each component is divided by 255 and expected to be in 0–255.
        /// </summary>
        public void setColor(int r, int g, int b, int a)
        {
            color_.a = a / 255f;
            color_.r = r / 255f;
            color_.g = g / 255f;
            color_.b = b / 255f;
        }

        /// <summary>
        /// Packs color_ back into the same ARGB layout that setColor(int) reads, truncating each
        /// channel.
        /// </summary>
        public int getColor()
        {
            return (int)(color_.a * 255) << 24 | (int)(color_.r * 255) << 16 | (int)(color_.g * 255) << 8 | (int)(color_.b * 255);
        }

        /// <summary>
        /// Lines include both endpoints, so the outline covers (w + 1) × (h + 1) pixels.
        /// </summary>
        public void drawRect(int x, int y, int w, int h)
        {
            drawLine(x, y, x + w, y);
            drawLine(x + w, y, x + w, y + h);
            drawLine(x, y + h, x + w, y + h);
            drawLine(x, y, x, y + h);
        }

        /// <summary>
        /// Example: drawRect2(0, 0, 10, 4) calls drawRect(0, 0, 9, 3), whose top edge becomes
        /// fillRect(0, 0, 10, 1), so the outline covers exactly 10 × 4 pixels.
        /// </summary>
        public void drawRect2(float x, float y, float width, float height)
        {
            drawRect((int)x, (int)y, (int)width - 1, (int)height - 1);
        }

        /// <summary>
        /// Coordinates are truncated to int and offset by the origin; the current colour and scale_
        /// are captured.
        /// </summary>
        public void fillRect(float x, float y, float w, float h)
        {
            drawingInfoList_.Add(new ShapeInfo(ShapeInfo.SHAPE_TYPE_FILL_RECT, (int)x + originX_, (int)y + originY_, (int)w, (int)h, color_, scale_));
        }

        /// <summary>
        /// Alpha is fixed at 0xFF; r, g and b are shifted without masking, so each must already fit
        /// in 0–255.
        /// </summary>
        public static int getColorOfRGB(int r, int g, int b)
        {
            return 0xFF << 24 | r << 16 | g << 8 | b;
        }

        public void setPixel(int x, int y)
        {
        }

        /// <summary>
        /// When either delta is under one pixel, the line is queued as a filled rect one pixel
        /// longer in each direction so it includes its end pixel; for example, (10, 5)–(20, 5)
        /// becomes fillRect(10, 5, 11, 1). Other lines are queued as rotated textures.
        /// </summary>
        public void drawLine(int x1, int y1, int x2, int y2)
        {
            float x = x1;
            float y = y1;
            float w = x2 - x1;
            float h = y2 - y1;
            if (Math.Abs(w) < 1 || Math.Abs(h) < 1)
            {
                fillRect(x, y, w + 1, h + 1);
                return;
            }
            drawingInfoList_.Add(new ShapeInfo(ShapeInfo.SHAPE_TYPE_LINE, (int)x + originX_, (int)y + originY_, (int)w, (int)h, color_, scale_));
        }

        public void drawArc(int x, int y, int width, int height, int startAngle, int arcAngle)
        {
        }

        public void Lock()
        {
        }

        public void unlock(bool forced)
        {
        }

        public void setRenderMode()
        {
            setRenderMode(OP_REPL, 255, 0);
        }

        /// <summary>
        /// For OP_ADD the destination ratio is the complement of the source ratio; other operators
        /// keep 255.
        /// </summary>
        public void setRenderMode(int op, int srcRatio)
        {
            int dstRatio = 255;
            if (op == OP_ADD)
            {
                dstRatio = 255 - srcRatio;
            }
            setRenderMode(op, srcRatio, dstRatio);
        }

        public void setRenderMode(int op, int srcRatio, int dstRatio)
        {
			// Example: OP_ADD with 128 and 128 sums to 256, so dstRatio becomes 127.
			if (op == OP_ADD && srcRatio + dstRatio == 256) {dstRatio--;}
            renderOperator_ = op;
            renderSrcRatio_ = srcRatio;
            renderDstRatio_ = dstRatio;
            renderModeStackNum_ = 0;
            // OP_REPL makes both the drawing colour and the image tint an opaque grey of level
            // srcRatio; OP_ADD only sets their alpha; other operators leave both colours alone.
            if (op == OP_REPL)
            {
                color_.r = srcRatio / 255f;
                color_.g = srcRatio / 255f;
                color_.b = srcRatio / 255f;
                color_.a = 1f;
                imageColor_.r = srcRatio / 255f;
                imageColor_.g = srcRatio / 255f;
                imageColor_.b = srcRatio / 255f;
                imageColor_.a = 1f;
            }
            else if (op == OP_ADD)
            {
                color_.a = srcRatio / 255f;
                imageColor_.a = srcRatio / 255f;
            }
        }

        protected int renderModeStackNum_;

        /// <summary>
        /// The origin is added to every queued draw position except clips; resetRender sets it back
        /// to zero.
        /// </summary>
        protected int originX_;
        protected int originY_;

        public void setOrigin(int x, int y)
        {
        }

        public void fillPolygon(int[] xPoints, int[] yPoints, int nPoints)
        {
        }

        /// <summary>
        /// 指定座標(x, y)から幅w,高さhで構成される矩形領域を白で塗りつぶします
        /// </summary>
        /// <param name="x">矩形のX座標</param>
        /// <param name="y">矩形のY座標</param>
        /// <param name="w">矩形の横幅</param>
        /// <param name="h">矩形の高さ</param>
        public void clearRect(int x, int y, int w, int h)
        {
            // Color is a struct, so savedColor is an independent copy that can be restored after
            // the white fill.
            Color savedColor = color_;
            setColor(WHITE);
            fillRect(x, y, w, h);
            color_ = savedColor;
        }

        protected int width_;

        protected int height_;

        protected int renderOperator_;

        protected int renderSrcRatio_;

        protected int renderDstRatio_;

        protected float bkColorAlpha_;

        public void scale(int scaleRatio)
        {
            scale(scaleRatio, true);
        }

        /// <summary>
        /// scale_ applies to every draw call queued after this; clipScaling controls whether clip
        /// entries follow the same ratio.
        /// </summary>
        public void scale(int scaleRatio, bool clipScaling)
        {
            scale_ = scaleRatio;
            if (clipScaling)
            {
                clipScale_ = scaleRatio;
            }
        }

        public int getScale()
        {
            return scale_;
        }

        public void setClipScale(int scaleRatio)
        {
            clipScale_ = scaleRatio;
        }

        public int getClipScale()
        {
            return clipScale_;
        }

        /// <summary>
        /// Copies f into font_ and then adjusts its size to the current scale_, so setFont should
        /// come after any scale change it depends on.
        /// </summary>
        public void setFont(Font f)
        {
            font_.copy(f);
            font_.adjustFontSize(getScale());
        }

        /// <summary>
        /// Returns the same backupFont_ instance each time, refilled from font_, so the next call
        /// overwrites what an earlier caller holds.
        /// </summary>
        public Font getFont()
        {
            backupFont_.copy(font_);
            return backupFont_;
        }

        /// <summary>
        /// The rectangle is stored scaled by scale_ with integer division, so at scale 150 an x of
        /// 5 becomes 7. The clearClip call at the end queues a clip entry that replaces clipRect_
        /// once OnGUI reaches it.
        /// </summary>
        public void setRenderRect(int x, int y, int w, int h)
        {
            clearRenderRect();
            clipRect_[0] = (x * scale_) / 100;
            clipRect_[1] = (y * scale_) / 100;
            clipRect_[2] = (w * scale_) / 100;
            clipRect_[3] = (h * scale_) / 100;
            setOrigin(0, 0);
            clearClip();
        }

        private int[] getRenderRect_tmp = new int[4];

        /// <summary>
        /// Returns a shared array that the next call overwrites.
        /// </summary>
        public int[] getRenderRect()
        {
            Array.Copy(clipRect_, 0, getRenderRect_tmp, 0, getRenderRect_tmp.Length);
            return getRenderRect_tmp;
        }

        /// <summary>
        /// Resets clipRect_ to width_ by height_ at the top-left, then queues a full-app clip.
        /// </summary>
        public void clearRenderRect()
        {
            clipRect_[0] = 0;
            clipRect_[1] = 0;
            clipRect_[2] = width_;
            clipRect_[3] = height_;
            setOrigin(0, 0);
            clearClip();
        }

        /// <summary>
        /// Draw commands in the order they were queued, replayed by OnGUI on every repaint.
        /// </summary>
        private System.Collections.Generic.List<DrawingInfo> drawingInfoList_;

        private RenderTexture rt_;

        private Material material_;

        private Color color_;

        private Color imageColor_;

        private Texture2D lineTexture_;

		private RenderTexture m_PreviousActiveTexture;

        private static float angle_;

        /// <summary>
        /// Static texture shared across instances by DrawLine.
        /// </summary>
        private static Texture2D shapeTexture_;
    }

}
