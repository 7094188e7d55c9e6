/*
 * Input and layout helpers: soft-key press checks, a top-form test, integer clamps, evenly spaced
 * slot bounds and packed touch values. In a packed value the high 16 bits pick a target and the
 * low 16 bits carry the value. getTouchValue and setTouchValue route known target codes to
 * selection, scroll or system settings and pass any other code to the game form.
 */
using UnityEngine;

using bririlin.unity.form;
using System;
using form;
using FormManager = form.FormManager;
using UnityEngine.UI;
using mySystem.ui;

namespace appli.resource
{
	public partial class AppData
	{
		public bool isPushSoftLabel(int softlabel, int key)
		{
			string softLabelL = gc_.getSoftLabelL();
			string softLabelR = gc_.getSoftLabelR();
			// && binds tighter than ||, so a pulse on key alone returns true whatever the labels
			// are.
			if (softLabelL.Equals(softLabels_[softlabel]) && gc_.checkKeyPulse(MyCanvas.KEY_SOFT_1) || gc_.checkKeyPulse(key))
			{
				return true;
			}
			if (softLabelR.Equals(softLabels_[softlabel]) && gc_.checkKeyPulse(MyCanvas.KEY_SOFT_2) || gc_.checkKeyPulse(key))
			{
				return true;
			}
			return false;
		}

		public bool isTopForm(FormBase formBase)
		{
			return object.ReferenceEquals(formBase, FormManager.getInstance().getTopForm());
		}

		public static int clamp(int val, int min, int max)
		{
			if (val > max) val = max;
			if (val < min) val = min;
			return val;
		}
		public static int clampMax(int val, int max)
		{
			if (val > max) return max;
			return val;
		}
		public static int clampMin(int val, int min)
		{
			if (val < min) return min;
			return val;
		}

		/// マージン付き、左から何番目かの左端と右端を求める
		public int[] getEvenlyDivisionArea(int left, int right, int padding, int index, int max)
		{
			// Example: left 0, right 100, padding 10, max 3 gives cw = 80/3 = 26, so index 1 spans
			// 36 to 62. max must not be zero.
			int cw = (right - left - (padding * (max-1))) / max;
			getEvenlyDivisionArea_tmp_[0] = left + ((index * (cw+padding)));
			getEvenlyDivisionArea_tmp_[1] = left + ((index * (cw+padding)))+cw;
			// The same array is reused by every call, so copy the result before calling again.
			return getEvenlyDivisionArea_tmp_;
		}

		public int tv(int type, int value)
		{
			// value is cut to 16 bits, so -1 packs as 0xFFFF.
			return type | (((short)value) & 0xFFFF);
		}

		public int getTouchValue(int type, int index)
		{
			// Masking drops the low 16 bits, so a value packed by tv can be passed directly.
			type &= unchecked((int)0xFFFF0000);
			switch (type)
			{
			case 0x20000: return select_;
			case 0x40000: return scrollValue_;
			case 0x10000: return 0;
			case 0x70000: return systemSettingInfo_[SYSTEM_GAME_SPEED];
			case 0x80000: return systemSettingInfo_[SYSTEM_BGM_VOLUME];
			case 0x90000: return systemSettingInfo_[SYSTEM_SE_VOLUME];
			case 0xC0000: return systemSettingInfo_[SYSTEM_USE_VIB];
			default:
				return ((MyFormBase)ap_.frmGame_).getTouchValue(type, index);
			}
		}
		public void setTouchValue(int type, int value)
		{
			type &= unchecked((int)0xFFFF0000);
			switch (type)
			{
			case 0x20000:
				select_ = value;
				break;
			case 0x40000:
				scrollValue_ = value;
				break;
			case 0x10000:
				// value is a bit index here, not a key mask.
				gc_.keyClick(1 << value);
				break;
			case 0x70000:
				systemSettingInfo_[SYSTEM_GAME_SPEED] = value;
				break;
			case 0x80000:
				systemSettingInfo_[SYSTEM_BGM_VOLUME] = value;
				break;
			case 0x90000:
				systemSettingInfo_[SYSTEM_SE_VOLUME] = value;
				break;
			case 0xC0000:
				systemSettingInfo_[SYSTEM_USE_VIB] = value;
				break;
			default:
				((MyFormBase)ap_.frmGame_).setTouchValue(type, value);
				break;
			}
		}
	}
}
