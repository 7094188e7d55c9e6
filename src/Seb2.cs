/*
 * Decodes per-layer keyframe records and yields the sprite state of any frame. layerHeads_ gives
 * each layer's first record in spriteFrames_ and spriteBuffer_. getSprite and getSpriteLocal
 * search a layer's records for the frame, then either decode an exact keyframe with
 * convBufferToSprite or interpolate between the two keyframes around it, with the mirroring set by
 * reverse applied. Results go into reused arrays: per-instance works_, static buffers shared by
 * every instance, or the optional cache_. A returned array therefore holds only until the next
 * call that reuses it; the clip rectangle is static too.
 */
using UnityEngine;
using UnityEngine.UI;

public class Seb2 {
	public Seb2(string filePath) {
		_load(filePath);
	}

	/// <summary>
	/// Array fields are shared by reference with seb, not copied; currentFrame_, flip_ and cache_
	/// keep their defaults.
	/// </summary>
	public Seb2(Seb2 seb) {
		name_ = seb.name_;
		maxFrame_ = seb.maxFrame_;
		layerHeads_ = seb.layerHeads_;
		spriteFrames_ = seb.spriteFrames_;
		spriteBuffer_ = seb.spriteBuffer_;
		spritesBufferEx_ = seb.spritesBufferEx_;
		boundingRect_ = seb.boundingRect_;
		boundingRects_ = seb.boundingRects_;
		boundingRectsEx_ = seb.boundingRectsEx_;
		manager_ = seb.manager_;
	}

	/// <summary>
	/// SP_ constants index the decoded sprite arrays returned by getSprite; SP_END is their length.
	/// </summary>
	public static int SP_FRAME_NO = 0;
	public static int SP_TEX_ID = 1;
	public static int SP_U = 2;
	public static int SP_V = 3;
	public static int SP_W = 4;
	public static int SP_H = 5;
	public static int SP_TRANS_X = 6;
	public static int SP_TRANS_Y = 7;
	public static int SP_REVERS_U = 8;
	public static int SP_REVERS_V = 9;
	public static int SP_BLEND = 10;
	public static int SP_COLOR = 11;
	public static int SP_END = 12;

	public static int TEXID_NONE = -1;
	public static int TEXID_FRECT = -2;
	public static int TEXID_RECT = -3;
	public static int TEXID_LINE = -4;

	public static int TEXID_HIDELINE = -8;
	public static int TEXID_HIDERECT = -9;

	/// <summary>
	/// spriteBuffer_ holds one 8-byte record per keyframe at these SPBUF_ offsets, and
	/// spriteFrames_ holds the frame number of the record with the same index.
	/// </summary>
	private static int SPBUF_TEX = 0;
	private static int SPBUF_X = 1;
	private static int SPBUF_Y = 2;
	private static int SPBUF_U = 3;
	private static int SPBUF_V = 4;
	private static int SPBUF_W = 5;
	private static int SPBUF_H = 6;
	private static int SPBUF_FLAG = 7;
	private static int SPBUF_END = 8;

	/// <summary>
	/// spritesBufferEx_ entries are 7 shorts each, picked by a record whose first byte is 0.
	/// </summary>
	private static int SPBUFEX_TEX = 0;
	private static int SPBUFEX_X = 1;
	private static int SPBUFEX_Y = 2;
	private static int SPBUFEX_U = 3;
	private static int SPBUFEX_V = 4;
	private static int SPBUFEX_W = 5;
	private static int SPBUFEX_H = 6;
	private static int SPBUFEX_END = 7;

	private string name_ = "";
	private int currentFrame_;
	private int maxFrame_;
	private int[] layerHeads_;
	private short[] spriteFrames_;
	private byte[] spriteBuffer_;
	private short[] spritesBufferEx_;
	private byte flip_;
	private int[][][] cache_;
	private int[][] works_;
	private int[][] result_;

	/// <summary>
	/// Packs x, y, width and height as four 16-bit fields, x in the highest.
	/// </summary>
	private long boundingRect_;
	private byte[] boundingRects_;
	private short[] boundingRectsEx_;
	/// <summary>
	/// null means no clip; once set it points at clipRectBuf_, shared by every instance.
	/// </summary>
	private static int[] clipRect_;

	private static int[][][] staticWorks_ = new int[][][] { new int[0][] };
	private static int[][][] staticResult_ = new int[0][][];
	private static int[] clipRectBuf_ = new int[4];
	private static int[] getBoundingRectI_result = new int[4];
	private static short[] getBoundingRect_result = new short[4];
	/// <summary>
	/// Scratch buffers for the two keyframes being interpolated, shared by every instance.
	/// </summary>
	private static int[] getSprite_sp1 = new int[SP_END];
	private static int[] getSprite_sp2 = new int[SP_END];
	public ResourceManager2 manager_ = null;

	/// <summary>
	/// getClip returns this same static array, so a later setClip changes values already handed
	/// out.
	/// </summary>
	public static void setClip(int x, int y, int w, int h) {
		if (clipRect_ == null) {
			clipRect_ = clipRectBuf_;
		}
		clipRect_[0] = x;
		clipRect_[1] = y;
		clipRect_[2] = w;
		clipRect_[3] = h;
	}

	public static int[] getClip() {
		return clipRect_;
	}

	public static void clearClip() {
		clipRect_ = null;
	}

	/// <summary>
	/// Resets the frame counters and releases the cache and sprite arrays; the bounding-rect fields
	/// are kept.
	/// </summary>
	public void dispose() {
		currentFrame_ = 0;
		maxFrame_ = 0;
		if (cache_ != null) {
			for (int i = cache_.GetLength(0) - 1; i >= 0; i--) {
				cache_[i] = null;
			}
		}
		cache_ = null;
		layerHeads_ = null;
		spriteFrames_ = null;
		spriteBuffer_ = null;
		spritesBufferEx_ = null;
	}

	private void _load(string filePath) {
	}

	public int[] getBoundingRect() {
		// x, y, width, heightの配列を返す
		int[] result = getBoundingRectI_result;
		// Each field is shifted down and cast to short, which sign-extends it, so 0xFFFF gives -1.
		result[0] = (short)((boundingRect_ & (((long)-1) << 48)) >> 48);
		result[1] = (short)((boundingRect_ & (((long)-1) << 32)) >> 32);
		result[2] = (short)((boundingRect_ & (((long)-1) << 16)) >> 16);
		result[3] = (short)(boundingRect_ & (((long)-1) << 00));

		// Flip bit value 2 mirrors x about 0: width 10 and x 3 give -5 + (-5 - 3) = -13, turning
		// the span 3..13 into -13..-3.
		if ((flip_ & 2) != 0) {
			result[0] = -result[2] / 2 + (-result[2] / 2 - result[0]);
		}
		if ((flip_ & 1) != 0) {
			result[1] = -result[3] / 2 + (-result[3] / 2 - result[1]);
		}

		return result;
	}

	/// <summary>
	/// Four bytes per frame; a first byte of 0 means the next byte indexes a 4-short entry in
	/// boundingRectsEx_, otherwise the bytes are x, y, width and height as 0 to 255. The returned
	/// array is static and shared.
	/// </summary>
	public short[] getBoundingRect(int frame) {
		short[] result = getBoundingRect_result;
		int f = frame * 4;

		if (boundingRects_[f] == 0) {
			f = boundingRects_[f + 1] * 4;
			result[0] = boundingRectsEx_[f + 0];
			result[1] = boundingRectsEx_[f + 1];
			result[2] = boundingRectsEx_[f + 2];
			result[3] = boundingRectsEx_[f + 3];
		} else {
			result[0] = boundingRects_[f + 0];
			result[1] = boundingRects_[f + 1];
			result[2] = boundingRects_[f + 2];
			result[3] = boundingRects_[f + 3];
		}

		if ((flip_ & 2) != 0) {
			result[0] = (short)(-result[2] / 2 + (-result[2] / 2 - result[0]));
		}
		if ((flip_ & 1) != 0) {
			result[1] = (short)(-result[3] / 2 + (-result[3] / 2 - result[1]));
		}

		return result;
	}

	public int getCurFrame() {
		return currentFrame_;
	}

	public void setCurFrame(int frame) {
		currentFrame_ = frame;
	}

	public int getMaxFrame() {
		return maxFrame_;
	}

	/// <summary>
	/// maxFrame_ must be positive, or the modulo throws DivideByZeroException.
	/// </summary>
	public void frame() {
		currentFrame_ = (currentFrame_ + 1) % maxFrame_;
	}

	/// <summary>
	/// works_ is sized from the layer count at first use and never resized; result_ is reused, so
	/// each call overwrites the last result.
	/// </summary>
	public int[][] getSprites(int frameNo) {
		int layerNum = getLayersNum();
		if (works_ == null) {
			works_ = new int[layerNum][];
			for (int i = 0; i < works_.GetLength(0); i++) {
				works_[i] = new int[SP_END];
			}
		}

		if (result_ == null) {
			result_ = new int[layerNum][];
		}

		for (int i = 0; i < layerNum; i++) {
			result_[i] = getSprite(frameNo, i);
		}

		return result_;
	}

	/// <summary>
	/// staticResult_[n] is an array of length n, grown to cover the largest layer count seen and
	/// shared by instances with that count.
	/// </summary>
	private int[][] getSpritesLocal(int frameNo) {
		int layerNum = getLayersNum();
		if (staticResult_ == null || staticResult_.GetLength(0) <= layerNum) {
			staticResult_ = new int[layerNum + 1][][];
			for (int i = 0; i < staticResult_.GetLength(0); i++) {
				staticResult_[i] = new int[i][];
			}
		}

		int[][] result = staticResult_[layerNum];

		for (int i = 0; i < layerNum; i++) {
			result[i] = getSpriteLocal(frameNo, i);
		}

		return result;
	}

	/// <summary>
	/// Returns null when the layer has no records or frameNo lies outside its first and last
	/// keyframe.
	/// </summary>
	public int[] getSprite(int frameNo, int lineNo) {
		if (works_ == null) {
			works_ = new int[getLayersNum()][];
			for (int i = 0; i < getLayersNum(); i++) {
				works_[i] = new int[SP_END];
			}
		}

		// The cache keeps a most-recently-used order per layer: a hit moves its entry to slot 0,
		// and the scan stops at the first slot whose frame is -1, meaning unused.
		if (cache_ != null) {
			for (int i = 0; i < cache_.GetLength(0); i++) {
				int f = cache_[i][lineNo][SP_FRAME_NO];
				if (f == -1) {
					break;
				}
				if (f == frameNo) {
					int[] swap = cache_[i][lineNo];
					for (int j = i - 1; j >= 0; j--) {
						cache_[j + 1][lineNo] = cache_[j][lineNo];
					}
					cache_[0][lineNo] = swap;
					return cache_[0][lineNo];
				}
			}

			// On a miss the least recently used slot moves to the front and is overwritten with
			// the new result.
			int[] tmp = cache_[cache_.GetLength(0) - 1][lineNo];
			for (int i = cache_.GetLength(0) - 1; i >= 1; i--) {
				cache_[i][lineNo] = cache_[i - 1][lineNo];
			}
			cache_[0][lineNo] = tmp;
		}

		int[] sprite = cache_ != null ? cache_[0][lineNo] : works_[lineNo];
		int index1 = 0;
		int index2 = 0;
		int frame1 = 0;
		int frame2 = 0;
		int head = layerHeads_[lineNo];
		// A layer's records run from its head to the next layer's head minus 1, or to the last
		// record for the last layer.
		int end = spriteBuffer_.GetLength(0) / SPBUF_END - 1;
		if (lineNo + 1 < layerHeads_.GetLength(0)) {
			end = layerHeads_[lineNo + 1] - 1;
		}

		if (head > end) {
			return null;
		}

		if (frameNo < spriteFrames_[head] || frameNo > spriteFrames_[end]) {
			return null;
		}

		// Narrows head toward a record whose frame is at most frameNo, so spriteFrames_ must
		// ascend within a layer; the linear scan below finishes from head. Frames 0 and 1 scan
		// from the layer start.
		if (frameNo >= 2) {
			while (true) {
				int c = head + (end - head) / 2;
				if (c == head || spriteFrames_[c] == frameNo) {
					break;
				} else if (spriteFrames_[c] < frameNo) {
					head = c;
				} else {
					end = c;
				}
			}
		}

		int idx = head;
		int offset = head * SPBUF_END;

		while (idx <= end) {
			if (frameNo == spriteFrames_[idx]) {
				convBufferToSprite(idx, sprite);
				return sprite;
			} else if (frameNo < spriteFrames_[idx]) {
				index1 = idx - 1;
				index2 = idx;
				frame1 = spriteFrames_[index2] - spriteFrames_[index1];
				frame2 = frameNo - spriteFrames_[index1];
				break;
			}
			idx++;
			offset += SPBUF_END;
		}

		int[] sp1 = convBufferToSprite(index1, getSprite_sp1);
		int[] sp2 = convBufferToSprite(index2, getSprite_sp2);

		sprite[SP_FRAME_NO] = frameNo;
		sprite[SP_TEX_ID] = sp1[SP_TEX_ID];

		// Integer interpolation a + (b - a) * 4096 / frame1 * frame2 / 4096: a 10, b 30, frame1 4,
		// frame2 1 give 81920 / 4 = 20480, / 4096 = 5, so 15. Only negative texture ids
		// interpolate U, V, W and H.
		if (sprite[SP_TEX_ID] < 0) {
			sprite[SP_U] = sp1[SP_U] + (sp2[SP_U] - sp1[SP_U]) * 4096 / frame1 * frame2 / 4096;
			sprite[SP_V] = sp1[SP_V] + (sp2[SP_V] - sp1[SP_V]) * 4096 / frame1 * frame2 / 4096;
			sprite[SP_W] = sp1[SP_W] + (sp2[SP_W] - sp1[SP_W]) * 4096 / frame1 * frame2 / 4096;
			sprite[SP_H] = sp1[SP_H] + (sp2[SP_H] - sp1[SP_H]) * 4096 / frame1 * frame2 / 4096;
		} else {
			sprite[SP_U] = sp1[SP_U];
			sprite[SP_V] = sp1[SP_V];
			sprite[SP_W] = sp1[SP_W];
			sprite[SP_H] = sp1[SP_H];
		}
		sprite[SP_TRANS_X] = sp1[SP_TRANS_X] + (sp2[SP_TRANS_X] - sp1[SP_TRANS_X]) * 4096 / frame1 * frame2 / 4096;
		sprite[SP_TRANS_Y] = sp1[SP_TRANS_Y] + (sp2[SP_TRANS_Y] - sp1[SP_TRANS_Y]) * 4096 / frame1 * frame2 / 4096;
		// Reversal, blend and colour always come from the earlier keyframe.
		sprite[SP_REVERS_U] = sp1[SP_REVERS_U];
		sprite[SP_REVERS_V] = sp1[SP_REVERS_V];
		sprite[SP_BLEND] = sp1[SP_BLEND];
		sprite[SP_COLOR] = sp1[SP_COLOR];

		return sprite;
	}

	/// <summary>
	/// Same lookup as getSprite, but without a cache the result goes into staticWorks_[layer
	/// count][lineNo], shared by instances with that layer count.
	/// </summary>
	private int[] getSpriteLocal(int frameNo, int lineNo) {
		// staticWorks_[n] holds n work arrays; when the layer count reaches its length, new
		// buffers covering 5 more counts replace the old ones.
		if (layerHeads_.GetLength(0) >= staticWorks_.GetLength(0)) {
			int grow = layerHeads_.GetLength(0) + 5;
			staticWorks_ = new int[grow][][];
			for (int i = 0; i < staticWorks_.GetLength(0); i++) {
				staticWorks_[i] = new int[i][];
				for (int j = 0; j < staticWorks_[i].GetLength(0); j++) {
					staticWorks_[i][j] = new int[SP_END];
				}
			}
		}

		if (cache_ != null) {
			for (int i = 0; i < cache_.GetLength(0); i++) {
				int f = cache_[i][lineNo][SP_FRAME_NO];
				if (f == -1) {
					break;
				}
				if (f == frameNo) {
					int[] swap = cache_[i][lineNo];
					for (int j = i - 1; j >= 0; j--) {
						cache_[j + 1][lineNo] = cache_[j][lineNo];
					}
					cache_[0][lineNo] = swap;
					return cache_[0][lineNo];
				}
			}

			int[] tmp = cache_[cache_.GetLength(0) - 1][lineNo];
			for (int i = cache_.GetLength(0) - 1; i >= 1; i--) {
				cache_[i][lineNo] = cache_[i - 1][lineNo];
			}
			cache_[0][lineNo] = tmp;
		}

		int[] sprite = cache_ != null ? cache_[0][lineNo] : staticWorks_[layerHeads_.GetLength(0)][lineNo];
		int index1 = 0;
		int index2 = 0;
		int frame1 = 0;
		int frame2 = 0;
		int head = layerHeads_[lineNo];
		int end = spriteBuffer_.GetLength(0) / SPBUF_END - 1;
		if (lineNo + 1 < layerHeads_.GetLength(0)) {
			end = layerHeads_[lineNo + 1] - 1;
		}

		if (head > end) {
			return null;
		}

		if (frameNo < spriteFrames_[head] || frameNo > spriteFrames_[end]) {
			return null;
		}

		if (frameNo >= 2) {
			while (true) {
				int c = head + (end - head) / 2;
				if (c == head || spriteFrames_[c] == frameNo) {
					break;
				} else if (spriteFrames_[c] < frameNo) {
					head = c;
				} else {
					end = c;
				}
			}
		}

		int idx = head;
		int offset = head * SPBUF_END;

		while (idx <= end) {
			if (frameNo == spriteFrames_[idx]) {
				convBufferToSprite(idx, sprite);
				return sprite;
			} else if (frameNo < spriteFrames_[idx]) {
				index1 = idx - 1;
				index2 = idx;
				frame1 = spriteFrames_[index2] - spriteFrames_[index1];
				frame2 = frameNo - spriteFrames_[index1];
				break;
			}
			idx++;
			offset += SPBUF_END;
		}

		int[] sp1 = convBufferToSprite(index1, getSprite_sp1);
		int[] sp2 = convBufferToSprite(index2, getSprite_sp2);

		sprite[SP_FRAME_NO] = frameNo;
		sprite[SP_TEX_ID] = sp1[SP_TEX_ID];

		if (sprite[SP_TEX_ID] < 0) {
			sprite[SP_U] = sp1[SP_U] + (sp2[SP_U] - sp1[SP_U]) * 4096 / frame1 * frame2 / 4096;
			sprite[SP_V] = sp1[SP_V] + (sp2[SP_V] - sp1[SP_V]) * 4096 / frame1 * frame2 / 4096;
			sprite[SP_W] = sp1[SP_W] + (sp2[SP_W] - sp1[SP_W]) * 4096 / frame1 * frame2 / 4096;
			sprite[SP_H] = sp1[SP_H] + (sp2[SP_H] - sp1[SP_H]) * 4096 / frame1 * frame2 / 4096;
		} else {
			sprite[SP_U] = sp1[SP_U];
			sprite[SP_V] = sp1[SP_V];
			sprite[SP_W] = sp1[SP_W];
			sprite[SP_H] = sp1[SP_H];
		}
		sprite[SP_TRANS_X] = sp1[SP_TRANS_X] + (sp2[SP_TRANS_X] - sp1[SP_TRANS_X]) * 4096 / frame1 * frame2 / 4096;
		sprite[SP_TRANS_Y] = sp1[SP_TRANS_Y] + (sp2[SP_TRANS_Y] - sp1[SP_TRANS_Y]) * 4096 / frame1 * frame2 / 4096;
		sprite[SP_REVERS_U] = sp1[SP_REVERS_U];
		sprite[SP_REVERS_V] = sp1[SP_REVERS_V];
		sprite[SP_BLEND] = sp1[SP_BLEND];
		sprite[SP_COLOR] = sp1[SP_COLOR];

		return sprite;
	}

	private int[] convBufferToSprite(int index, int[] sprite) {
		sprite[SP_FRAME_NO] = spriteFrames_[(short)index];
		int offset = index * SPBUF_END;

		// First byte 0 marks an extended record: bytes 2 to 5 form a 32-bit colour, byte 2
		// highest, and byte 1 picks the entry with texture id, position and UV rectangle.
		// Otherwise id and position are signed bytes, U, V, W, H unsigned, and SP_COLOR is left
		// unchanged.
		if (spriteBuffer_[offset] == 0) {
			sprite[SP_COLOR] = ((spriteBuffer_[offset + 2] & 0xff) << 24) |
				((spriteBuffer_[offset + 3] & 0xff) << 16) |
				((spriteBuffer_[offset + 4] & 0xff) << 8) |
				(spriteBuffer_[offset + 5] & 0xff);
			int exOffset = (spriteBuffer_[offset + 1] & 0xff) * SPBUFEX_END;
			sprite[SP_TEX_ID] = spritesBufferEx_[exOffset + SPBUFEX_TEX];
			sprite[SP_TRANS_X] = spritesBufferEx_[exOffset + SPBUFEX_X];
			sprite[SP_TRANS_Y] = spritesBufferEx_[exOffset + SPBUFEX_Y];
			sprite[SP_U] = spritesBufferEx_[exOffset + SPBUFEX_U];
			sprite[SP_V] = spritesBufferEx_[exOffset + SPBUFEX_V];
			sprite[SP_W] = spritesBufferEx_[exOffset + SPBUFEX_W];
			sprite[SP_H] = spritesBufferEx_[exOffset + SPBUFEX_H];
		} else {
			sprite[SP_TEX_ID] = (sbyte)spriteBuffer_[offset + SPBUF_TEX];
			sprite[SP_TRANS_X] = (sbyte)spriteBuffer_[offset + SPBUF_X];
			sprite[SP_TRANS_Y] = (sbyte)spriteBuffer_[offset + SPBUF_Y];
			sprite[SP_U] = spriteBuffer_[offset + SPBUF_U] & 0xff;
			sprite[SP_V] = spriteBuffer_[offset + SPBUF_V] & 0xff;
			sprite[SP_W] = spriteBuffer_[offset + SPBUF_W] & 0xff;
			sprite[SP_H] = spriteBuffer_[offset + SPBUF_H] & 0xff;
		}
		// Low 4 bits of the flag byte are the blend value, bit 6 the U reversal, bit 5 the V
		// reversal.
		sprite[SP_BLEND] = spriteBuffer_[offset + SPBUF_FLAG] & 0x0f;
		sprite[SP_REVERS_U] = (spriteBuffer_[offset + SPBUF_FLAG] >> 6) & 0x01;
		sprite[SP_REVERS_V] = (spriteBuffer_[offset + SPBUF_FLAG] >> 5) & 0x01;

		// Mirroring toggles the reversal flag; TEXID_HIDELINE records negate position, U and
		// width, others mirror position about 0 as in getBoundingRect, and bit value 1 does the
		// same vertically.
		if ((flip_ & 2) != 0) {
			sprite[SP_REVERS_U] = (sprite[SP_REVERS_U] + 1) % 2;
			if (sprite[SP_TEX_ID] == TEXID_HIDELINE) {
				sprite[SP_TRANS_X] *= -1;
				sprite[SP_U] *= -1;
				sprite[SP_W] *= -1;
			} else {
				sprite[SP_TRANS_X] = -sprite[SP_W] / 2 + (-sprite[SP_W] / 2 - sprite[SP_TRANS_X]);
			}
		}
		if ((flip_ & 1) != 0) {
			sprite[SP_REVERS_V] = (sprite[SP_REVERS_V] + 1) % 2;
			if (sprite[SP_TEX_ID] == TEXID_HIDELINE) {
				sprite[SP_TRANS_Y] *= -1;
				sprite[SP_V] *= -1;
				sprite[SP_H] *= -1;
			} else {
				sprite[SP_TRANS_Y] = -sprite[SP_H] / 2 + (-sprite[SP_H] / 2 - sprite[SP_TRANS_Y]);
			}
		}

		return sprite;
	}

	public void draw(Graphics g, float x, float y, Image2[] img) {
		for (int i = 0; i < layerHeads_.GetLength(0); i++) {
			draw(g, x, y, img, i);
		}
	}

	/// <summary>
	/// currentFrame_ is swapped for the call and restored afterwards.
	/// </summary>
	public void drawFrame(Graphics g, float x, float y, Image2[] img, int frame) {
		// 任意フレームの描画
		int current = currentFrame_;
		currentFrame_ = frame;
		for (int i = 0; i < layerHeads_.GetLength(0); i++) {
			draw(g, x, y, img, i);
		}
		currentFrame_ = current;
	}

	/// <summary>
	/// lineNo -1 draws every layer.
	/// </summary>
	public void drawFrame(Graphics g, int x, int y, Image2[] img, int frame, int lineNo) {
		if (lineNo == -1) {
			drawFrame(g, x, y, img, frame);
		} else {
			int current = currentFrame_;
			currentFrame_ = frame;
			draw(g, x, y, img, lineNo);
			currentFrame_ = current;
		}
	}

	public void draw(Graphics g, float x, float y, Image2[] img, int lineNo) {
		if (lineNo == -1) {
			draw(g, x, y, img);
		} else {
			// 指定行の描画
			int[] sp = getSpriteLocal(currentFrame_, lineNo);
			draw(g, x, y, img, sp);
		}
	}

	public void draw(Graphics g, float x, float y, Image2[] img, int[] sp) {
		if (sp == null) {
			return;
		}
	}

	public int getLayersNum() {
		return layerHeads_.GetLength(0);
	}

	public void setName(string name) {
		name_ = name;
	}

	public string getName() {
		return name_;
	}

	public string toString() {
		return "[" + name_ + "] " + ToString();
	}

	public ResourceManager2 getManager() {
		return manager_;
	}

	public void reverse(bool u, bool v) {
		// 反転フラグを設定した時は、cacheをクリア
		if (cache_ != null) {
			for (int i = 0; i < cache_.GetLength(0); i++) {
				for (int j = 0; j < cache_[i].GetLength(0); j++) {
					cache_[i][j][SP_FRAME_NO] = -1;
				}
			}
		}

		flip_ = 0;
		if (u) {
			flip_ |= 0b10;
		}
		if (v) {
			flip_ |= 0b01;
		}
		return;
	}

	/// <summary>
	/// layerHeads_ must already be set, and size must be at least 1 because a miss reads slot size
	/// - 1.
	/// </summary>
	public void setCacheSize(int size) {
		cache_ = new int[size][][];
		for (int i = 0; i < cache_.GetLength(0); i++) {
			cache_[i] = new int[layerHeads_.GetLength(0)][];
			for (int j = 0; j < cache_[i].GetLength(0); j++) {
				cache_[i][j] = new int[SP_END];
			}
			for (int j = 0; j < cache_[i].GetLength(0); j++) {
				cache_[i][j][SP_FRAME_NO] = -1;
			}
		}
	}

}
