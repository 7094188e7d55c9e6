/*
 * Holds a font's size, style and face as integer codes and maps the size code to a fixed pixel
 * cell. Text width is measured by writing the text into the GUIText of the attached Unity
 * GameObject and reading its screen rectangle.
 */
using System;
using System.Security.Cryptography;
using mySystem.util;

public class Font2 {

	public const int SIZE_SMALL		= 0x00;
	public const int SIZE_MEDIUM	= 0x01;
	public const int SIZE_LARGE		= 0x02;

	public const int STYLE_PLAIN	= 0x00;
	public const int STYLE_BOLD		= 0x01;
	public const int STYLE_ITALIC	= 0x02;

	public const int FACE_SYSTEM	= 0x00;
	public const int FACE_MONOSPACE	= 0x01;
	public const int FACE_PROPORTIONAL	= 0x02;

	private int size_;
	private int style_;
	private int face_;
	private int usedSize_;

	/// <summary>
	/// HEIGHT and WIDTH are indexed by the size code, so SIZE_SMALL gives a 12 by 6 cell and
	/// SIZE_LARGE a 30 by 15 cell. setSize does no range check, so a size outside 0..2 makes
	/// getHeight and getWidth throw IndexOutOfRangeException.
	/// </summary>
	private readonly int[] HEIGHT = {12,24,30};
	private readonly int[] WIDTH = {6,12,15};
	private readonly int[] STYLE = {};
	private readonly int[] FACE = {};
	private readonly int[] USED_SIZE = {};

	public UnityEngine.GameObject font_ = null;

	public Font2() {
		setSize(SIZE_SMALL);
		setStyle(STYLE_PLAIN);
		setFace(FACE_SYSTEM);
	}

	/// <summary>
	/// Copies size, style and face but not font_, so the copy measures 0 until font_ is assigned.
	/// </summary>
	public Font2(Font2 font) {
		setSize(font.size_);
		setStyle(font.style_);
		setFace(font.face_);
	}

	public UnityEngine.GameObject getFont() {
		return this.font_;
	}

	public void draw(UnityEngine.Graphics g, String text, int x, int y) {
	}

	public int getSize() {
		return this.size_;
	}

	public void setSize(int size) {
		this.size_ = size;
	}
	
	public int getStyle() {
		return this.style_;
	}
	
	public void setStyle(int style) {
		this.style_ = style;
	}
	
	public int getFace() {
 		return this.face_;
	}
	
	public void setFace(int face) {
		this.face_= face;
	}

	public int getHeight() {
		return HEIGHT[size_];
	}

	public int getWidth() {
		return WIDTH[size_];
	}
	
	/// <summary>
	/// Returns 0 when text or font_ is null. Otherwise it replaces the GUIText's text as a side
	/// effect and scales the truncated screen width by 4/5. For example, a width of 100.7 becomes
	/// 100, then 400, then 80.
	/// </summary>
	public int stringWidth(String text) {
		if(null == text || null == this.font_) return 0;
		this.font_.guiText.text = text;
		UnityEngine.Rect r = this.font_.guiText.GetScreenRect();
		return (int)this.font_.guiText.GetScreenRect().width * 4 / 5;
	}

	/// <summary>
	/// Only drops the reference, so stringWidth returns 0 afterwards.
	/// </summary>
	public void dispose() {
		this.font_ = null;
	}

	public void copy(UnityEngine.Font font) {
	}

	public bool equals(UnityEngine.Font font) {
		return true;
	}
}
