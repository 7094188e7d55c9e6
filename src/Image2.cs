/*
 * Wraps an image held as a Unity Sprite, an int RGB array, raw bytes or a file path, and decodes
 * packed block-layout tables attached to it. A per-block, per-pass access table yields an entry
 * whose high bit picks a compact byte table or a wide short table, and whose low bits index a
 * seven-field record. getOptimize unpacks that record into a static buffer shared by every
 * instance, and getOptimizeSeb does the same for four-field records. overwritePaletteData copies
 * RGB triplets from a palette into an image's palette area, clamped to both sizes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

using mySystem;

public class Image2 {
  protected int[] rgb_ = null;
  public Sprite image_ = null;

  /// <summary>
  /// The byte-array and file constructors set both to 240; the Sprite constructor leaves them at 0.
  /// </summary>
  protected int width_ = 0, height_ = 0;
  protected byte[] src_ = null;
  protected string file_ = null;
  protected string paletteFile_ = null;
 
	/// <summary>
	/// Shared by all instances; the two static setters below write the max values.
	/// </summary>
	protected static int sourceImagePixels_;
	protected static int sourceImageMaxCount_;
	protected static int sourceImageMaxPixels_;
	protected static List<string> sourceImageList_ = new List<string>();

  /// <summary>
  /// optimize_ holds records of OPT_END (7) bytes each; optimizeEx_ uses the same layout as shorts
  /// for values that do not fit a byte.
  /// </summary>
  protected byte[] optimize_ = null;
  protected short[] optimizeEx_ = null;
  /// <summary>
  /// One entry per block per pass, indexed by (by * optimizeWidthNum_ + bx) * optimizePass_ +
  /// passIndex; when both tables exist, the byte table wins.
  /// </summary>
  protected byte[] optimizeAccess_ = null;
  protected short[] optimizeAccessL_ = null;
  protected int optimizeWidthNum_ = 0;
  protected int optimizeHeightNum_ = 0;
  protected int optimizePass_ = 0;

  /// <summary>
  /// Records of OPTSEB_END (4) bytes; a first byte of 0xFF means the second byte indexes
  /// optimizeSebEx_ instead.
  /// </summary>
  protected byte[] optimizeSeb_ = null;
  protected short[] optimizeSebEx_ = null;
  protected Image2[] images_ = null;
  protected byte optimizeBlockWidth_ = 0, optimizeBlockHeight_ = 0;
  
  protected int checkCount_ = 0;
  
  /// <summary>
  /// Field offsets inside one record.
  /// </summary>
  protected static int OPT_REF = 0, OPT_X = 1, OPT_Y = 2;
  protected static int OPT_SRCX = 3, OPT_SRCY = 4, OPT_SRCW = 5, OPT_SRCH = 6, OPT_END = 7;
  protected static int OPTSEB_U = 0, OPTSEB_V = 1, OPTSEB_W = 2, OPTSEB_H = 3, OPTSEB_END = 4;

  /// <summary>
  /// getOptimize and getOptimizeSeb return these same arrays every time, so each call overwrites
  /// the previous result for all instances; copy the values before calling again.
  /// </summary>
  private static int[] getOptimize_result = new int[OPT_END];
  private static int[] getOptimizeSeb_result  = new int[OPTSEB_END];
	
  protected string name_ = string.Empty;
	
  void Start () {
  }
	
  void Update () {
  }

  public Image2(Sprite image)
  {
    image_ = image;
  }

  public Image2(int[] rgb, int width, int height) 
  {
    rgb_ = rgb;
    width_ = width;
    height_ = height;
  }

  public Image2(byte[] src) 
  {
    src_ = src;
    width_ = 240;
    height_ = 240;
  }

  public Image2(string file) 
  {
    file_ = file;
    width_ = 240;
    height_ = 240;
  }

  public Image2(string file, string paletteFile) 
  {
    file_ = file;
    width_ = 240;
    height_ = 240;
    paletteFile_ = paletteFile;
  }

  public static Image2 createImage(int w, int h)
  {
    return null;
  }

  public Sprite getImage()
  {
    return image_;
  }

  public int[] getRGB()
  {
    return rgb_;
  }

  // static methods
  private static int[] getPaletteInfo_result = new int[2];

  public static Image2 load(BinaryReader br) 
  {
    return load(br, false);
  }

  public static Image2 load(byte[] data) 
  {
    return load(data, false);
  }

  public static Image2 load(BinaryReader br, bool rgb) 
  {
    return null;
  }

  public static Image2 load(byte[] data, bool rgb) 
  {
    return null;
  }
	
  public void loadOptimize(BinaryReader br, Image2[] images)
  {
  }

  public void loadOptimize(byte[] data, Image2[] images)
  {
  }

  /// <summary>
  /// Example: optimizeWidthNum_ 4, optimizePass_ 2, bx 1, by 2, passIndex 1 gives entry (2*4+1)*2+1
  /// = 19. An entry of 0x85 has the high bit set, so it selects the wide table at index 5. 0xFF
  /// (byte) or -1 (short) marks an empty block and yields null.
  /// </summary>
  public int[] getOptimize(int bx, int by, int passIndex) 
  {
    if(optimizeAccess_ != null) {
      byte a = optimizeAccess_[(by * optimizeWidthNum_ + bx) * optimizePass_ + passIndex];
      if(a != 0xFF) {
        return getOptimize((a & 128) == 0 ? 0 : 1, a & 127);
      }
    } else if(optimizeAccessL_ != null) {
      short b = optimizeAccessL_[(by * optimizeWidthNum_ + bx) * optimizePass_ + passIndex];
      if(b != -1) {
        return getOptimize((b & 32768) == 0 ? 0 : 1, b & 32767);
      }
    }
    return null;
  }
	
  public int[] getOptimize(byte access) 
  {
    return getOptimize((access & 128) == 0 ? 0 : 1, access & 127);
  }
	
  public int[] getOptimize(short access) 
  {
    return getOptimize((access & 32768) == 0 ? 0 : 1, access & 32767);
  }

  /// <summary>
  /// The record starts at index * 7. In the byte table, OPT_REF is read as a signed byte
  /// (-128..127) and the other fields are masked to 0..255; the short table is read as stored.
  /// </summary>
  public int[] getOptimize(int type, int index) 
  {
    int o = index * OPT_END;
    int[] ret = getOptimize_result;
    if(type == 0) {
      ret[OPT_REF]  = (sbyte)optimize_[o + OPT_REF];
      ret[OPT_X]    = optimize_[o + OPT_X] & 255;
      ret[OPT_Y]    = optimize_[o + OPT_Y] & 255;
      ret[OPT_SRCX] = optimize_[o + OPT_SRCX] & 255;
      ret[OPT_SRCY] = optimize_[o + OPT_SRCY] & 255;
      ret[OPT_SRCW] = optimize_[o + OPT_SRCW] & 255;
      ret[OPT_SRCH] = optimize_[o + OPT_SRCH] & 255;
    } else {
      ret[OPT_REF] = optimizeEx_[o + OPT_REF];
      ret[OPT_X] = optimizeEx_[o + OPT_X];
      ret[OPT_Y] = optimizeEx_[o + OPT_Y];
      ret[OPT_SRCX] = optimizeEx_[o + OPT_SRCX];
      ret[OPT_SRCY] = optimizeEx_[o + OPT_SRCY];
      ret[OPT_SRCW] = optimizeEx_[o + OPT_SRCW];
      ret[OPT_SRCH] = optimizeEx_[o + OPT_SRCH];
    }
    return ret;
  }

  /// <summary>
  /// Example: bytes [0xFF, 3, ...] read optimizeSebEx_[12..15]. Because 0xFF is the escape, a U of
  /// 255 can only be stored in the wide table.
  /// </summary>
  public int[] getOptimizeSeb(int index) {
    int o = index * OPTSEB_END;
    int[] ret = getOptimizeSeb_result;
    if(optimizeSeb_[o] != 0xFF) {
      ret[OPTSEB_U] = optimizeSeb_[o + OPTSEB_U] & 255;
      ret[OPTSEB_V] = optimizeSeb_[o + OPTSEB_V] & 255;
      ret[OPTSEB_W] = optimizeSeb_[o + OPTSEB_W] & 255;
      ret[OPTSEB_H] = optimizeSeb_[o + OPTSEB_H] & 255;
    } else {
      o = optimizeSeb_[o + 1] * OPTSEB_END;
      ret[OPTSEB_U] = optimizeSebEx_[o + OPTSEB_U];
      ret[OPTSEB_V] = optimizeSebEx_[o + OPTSEB_V];
      ret[OPTSEB_W] = optimizeSebEx_[o + OPTSEB_W];
      ret[OPTSEB_H] = optimizeSebEx_[o + OPTSEB_H];
    }
    return ret;
  }

  public void use() {
  }
	
  public void unuse() 
  {
  }
	
  public UnityEngine.Graphics getGraphics() 
  {
    return null;
  }

  public int getHeight() 
  {
    return height_;
  }

  public int getWidth() 
  {
    return width_;
  }
	
  public int getAlpha() 
  {
    return 0;
  }

  public int getTransparentColor() 
  {
    return 0;
  }
  
  public void setAlpha(int alpha) 
  {
  }
  
  public void setTransparentColor(int color) 
  {
  }
  
  public void setTransparentEnabled(bool enabled) 
  {
  }

  public void dispose () {
  }

  public static void setSourceImageMaxCount(int max) 
  {
    sourceImageMaxCount_ = max;
  }
	
  public static void setSourceImageMaxPixels(int max) 
  {
    sourceImageMaxPixels_ = max;
  }

  public void setName(string name) 
  {
    name_ = name;
  }
	
  public string getName() 
  {
    return name_;
  }
	
  /// <summary>
  /// Lowercase name, so it does not override object.ToString.
  /// </summary>
  public string toString() 
  {
    return "[" + name_ + "] ";
  }

  /// <summary>
  /// Copies the whole palette (palette.Length / 3 colours) to the start of the image palette.
  /// </summary>
  public static byte[] overwritePaletteData(byte[] image, byte[] palette)
  {
    if(palette == null || image == null) {
      return image;
    }
    return overwritePaletteData(image, palette, 0, 0, palette.Length / 3);
  }

  /// <summary>
  /// Works in place and returns the same image array. info[0] is the byte offset of the palette in
  /// the image, and info[1] is its colour count. Example: a 30-byte palette (10 colours),
  /// paletteOffset 4 and colors 10 clamps to 6; with imageOffset 2 and info[1] 7 it clamps to 5, so
  /// 15 bytes are copied from palette[12] to image[info[0] + 6]. An offset past either end leaves
  /// colors negative, and Array.Copy then throws.
  /// </summary>
  public static byte[] overwritePaletteData(byte[] image, byte[] palette, int imageOffset, int paletteOffset, int colors)
  {
    if(palette == null || image == null) {
      return image;
    }

    int[] info = getPaletteInfo(image);
    if(info == null) {
      return image;
    }

    if(paletteOffset + colors > palette.Length / 3) {
      colors = palette.Length / 3 - paletteOffset;
    }
    if(imageOffset + colors > info[1]) {
      colors = info[1] - imageOffset;
    }
    Array.Copy(palette, paletteOffset * 3, image, info[0] + imageOffset * 3, colors * 3);

    return image;
  }

  private static int[] getPaletteInfo(byte[] data)
  {
    if(data == null) {
      return null;
    }

    return null;
  }

}
