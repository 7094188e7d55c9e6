/*
 * Holds one cat's master record, parsed from a tab-separated line, plus its per-save progress:
 * discovery state, a new marker and friend points. newGame resets progress and pre-discovers cats
 * flagged FLAG_INIT, and changeState drives the new_ marker. serialize and deserialize persist
 * only state_ and friendPoint_, in a fixed order. getGameParam turns the 0-100 stat values in
 * param_ into gameplay numbers through two-segment lookup tables. setting scans the shared
 * AppData2 cat list and caches the cat flagged FLAG_INIT_CAT in a static field.
 */
using System.IO;
using UnityEngine;

public class CatData
{
        public const int STATE_UNFINDED = 0;
        public const int STATE_FINDED = 1;
        /// <summary>
        /// CATSTATE_HAVE and STATE_SOLD are aliases of STATE_FINDED (1), so having, sold and found
        /// all compare equal.
        /// </summary>
        public const int CATSTATE_HAVE = STATE_FINDED;
        public const int STATE_SOLD = STATE_FINDED;

        [HideInInspector]
        public AppData2 apdat_;
        public int id_;
        public int flag_;
        public int state_;
        /// <summary>
        /// Reset to 0 on every changeState and not written by serialize.
        /// </summary>
        public int stateCnt_;
        /// <summary>
        /// Set when changeState is called while the cat is still STATE_UNFINDED; newGame clears it
        /// for cats that start found, and it is not saved.
        /// </summary>
        public bool new_;
        public string name_;
        public int imgIndex_;
        /// <summary>
        /// Indexed by PARAM_JAMP, PARAM_TIGHT and PARAM_SPEED (0..2); getGameParam expects at least
        /// three entries on a 0-100 scale.
        /// </summary>
        public int[] param_;
        public string explain_;
        public int friendPoint_;

        /// <summary>
        /// Bit masks tested against flag_ with BitUtil2.check: bit 0 pre-discovers the cat in
        /// newGame, and bit 1 marks the cat that setting caches.
        /// </summary>
        public static int FLAG_INIT = (1<<0);
        public static int FLAG_INIT_CAT = (1<<1);
        public static int FLAG_BLOCKBUSTER = (1<<2);

        public static int PARAM_JAMP = 0;
        public static int PARAM_TIGHT = PARAM_JAMP+1;
        public static int PARAM_SPEED = PARAM_TIGHT+1;
        /// <summary>
        /// PARAM_MAX is 3, the number of stat slots.
        /// </summary>
        public static int PARAM_MAX = PARAM_SPEED+1;
        public static string[] PARAM_NAME = new string[] {"ジャンプ力", "しっかり度", "スピード"};
        /// <summary>
        /// Each table holds three points for stat 0, 50 and 100; getGameParam uses entries 0-1
        /// below 50 and entries 1-2 from 50 up.
        /// </summary>
        public static float[] PARAM_JAMP_DATA_MASS = new float[] {1.04f, 0.8f,0.75f};
        public static float[] PARAM_JAMP_DATA_GRAVITYSCALE = new float[] {0.45f, 0.31f, 0.238f};
        public static float[] PARAM_TIGHT_DATA_RATE = new float[] {0.20f, 0.10f, 0.05f};
        public static int[] PARAM_TIGHT_DATA_MINVALUE = new int[] {10, 5, 2};
        public static int[] PARAM_CHARGE_DATA = new int[] {112, 64, 32};
        public static float[] PARAM_SPEED_DATA = new float[] {0.85f, 1.00f, 1.20f};

        /// <summary>
        /// Expects tab-separated fields in this order: id, name, image index, '&amp;'-separated
        /// stats, explanation, flags. For example "3\tName\t2\t40&amp;60&amp;80\tText\t1" gives id_
        /// 3 and param_ {40,60,80}. A missing field throws on indexing, and a non-numeric one
        /// throws from int.Parse.
        /// </summary>
        public void load(string src) {
                int it = 0;
                string[] lines = StringUtil2.split(src, "\t");
                id_ = int.Parse(lines[it++]);
                name_ = lines[it++];
                imgIndex_ = int.Parse(lines[it++]);
                param_ = StringUtil2.splitIntegers(lines[it++], "&");
                explain_ = lines[it++];
                flag_ = int.Parse(lines[it++]);
        }

        public void init() {
                state_ = STATE_UNFINDED;
                friendPoint_ = 0;
        }

        /// <summary>
        /// init leaves state_ UNFINDED, so changeState sets new_; it is cleared straight after so
        /// that starting cats are not shown as newly found.
        /// </summary>
        public void newGame() {
                init();
                if (BitUtil2.check(flag_, FLAG_INIT)) {
                        changeState(STATE_FINDED);
                        new_ = false;
                }
        }

        public void changeState(int state) {
                // Only a change made while still UNFINDED marks the cat as new; later changes
                // leave new_ as it is.
                if (state_ == STATE_UNFINDED) {
                        new_ = true;
                }
                state_ = state;
                stateCnt_ = 0;
        }

        public static int[] STARTNUM_DATA = new int[] {0, 10, 30, 50, 70, 90, 100};

        /// <summary>
        /// Returns the first index whose threshold is &gt;= param, or the last index if none is.
        /// For example 35 gives 3 (30 &lt; 35 &lt;= 50), 0 or below gives 0, and 150 gives 6.
        /// </summary>
        public static int getParamStarNum(int param) {
            int ret = 0;
            for (int i = 0; i < STARTNUM_DATA.GetLength(0); i++) {
                if (param <= STARTNUM_DATA[i] || i == STARTNUM_DATA.GetLength(0)-1) {
                    ret = i;
                    break;
                }
            }
            return ret;
        }

        public float getGameParam(int paramId) {
                return getGameParam(paramId, false);
        }

        /// <summary>
        /// value2 selects the second table of each stat: mass versus gravity scale for PARAM_JAMP,
        /// rate versus minimum value for PARAM_TIGHT, and charge versus speed for PARAM_SPEED. A
        /// stat below 50 is passed to UtilGame.rateConvert with range 0-50 and table entries 0 and
        /// 1. Otherwise it is passed with range 50-100 and entries 1 and 2, so exactly 50 falls in
        /// the upper segment. Any other paramId returns 0.
        /// </summary>
        public float getGameParam(int paramId, bool value2) {
                float ret = 0.0f;
                if (paramId == PARAM_JAMP) {
                        if (!value2) {
                                if (param_[paramId] < 50) {
                                        ret = UtilGame.rateConvert(param_[paramId], 0.0f,50.0f,PARAM_JAMP_DATA_MASS[0],PARAM_JAMP_DATA_MASS[1]);
                                } else {
                                        ret = UtilGame.rateConvert(param_[paramId], 50.0f,100.0f,PARAM_JAMP_DATA_MASS[1],PARAM_JAMP_DATA_MASS[2]);
                                }
                        } else {
                                if (param_[paramId] < 50) {
                                        ret = UtilGame.rateConvert(param_[paramId], 0.0f,50.0f,	PARAM_JAMP_DATA_GRAVITYSCALE[0],PARAM_JAMP_DATA_GRAVITYSCALE[1]);
                                } else {
                                        ret = UtilGame.rateConvert(param_[paramId], 50.0f,100.0f,PARAM_JAMP_DATA_GRAVITYSCALE[1],PARAM_JAMP_DATA_GRAVITYSCALE[2]);
                                }

                        }
                }
                else if (paramId == PARAM_TIGHT) {
                        if (!value2) {
                                if (param_[paramId] < 50) {
                                        ret = UtilGame.rateConvert(param_[paramId], 0.0f,50.0f,PARAM_TIGHT_DATA_RATE[0],PARAM_TIGHT_DATA_RATE[1]);
                                } else {
                                        ret = UtilGame.rateConvert(param_[paramId], 50.0f,100.0f,PARAM_TIGHT_DATA_RATE[1],PARAM_TIGHT_DATA_RATE[2]);
                                }
                        } else {
                                if (param_[paramId] < 50) {
                                        ret = UtilGame.rateConvert(param_[paramId], 0.0f,50.0f,	PARAM_TIGHT_DATA_MINVALUE[0],PARAM_TIGHT_DATA_MINVALUE[1]);
                                } else {
                                        ret = UtilGame.rateConvert(param_[paramId], 50.0f,100.0f,PARAM_TIGHT_DATA_MINVALUE[1],PARAM_TIGHT_DATA_MINVALUE[2]);
                                }
                        }
                }
                else if (paramId == PARAM_SPEED) {
                        if (!value2) {
                                if (param_[paramId] < 50) {
                                        ret = UtilGame.rateConvert(param_[paramId], 0.0f,50.0f,PARAM_CHARGE_DATA[0],PARAM_CHARGE_DATA[1]);
                                } else {
                                        ret = UtilGame.rateConvert(param_[paramId], 50.0f,100.0f,PARAM_CHARGE_DATA[1],PARAM_CHARGE_DATA[2]);
                                }
                        } else {
                                if (param_[paramId] < 50) {
                                        ret = UtilGame.rateConvert(param_[paramId], 0.0f,50.0f,	PARAM_SPEED_DATA[0],PARAM_SPEED_DATA[1]);
                                } else {
                                        ret = UtilGame.rateConvert(param_[paramId], 50.0f,100.0f,PARAM_SPEED_DATA[1],PARAM_SPEED_DATA[2]);
                                }
                        }
                }

                return ret;
        }

        public static CatData data_initCatData_;

        public CatData() {
                // Both constructors bind the record to the AppData2 singleton.
                apdat_ = AppData2.getInstance();
        }

        public CatData(string src) {
                apdat_ = AppData2.getInstance();
                load(src);
        }

        /// <summary>
        /// Run this after apdat_.catData_ is filled. If several cats carry FLAG_INIT_CAT, the last
        /// one wins; if none does, the field stays null.
        /// </summary>
        public static void setting() {
                AppData2 apdat_ = AppData2.getInstance();
                data_initCatData_ = null;
                foreach (var catdat in apdat_.catData_) {
                        if (BitUtil2.check(catdat.flag_, FLAG_INIT_CAT)) {
                                data_initCatData_ = catdat;
                        }
                }
        }

        /// <summary>
        /// deserialize must read the same two ints in the same order; new_, stateCnt_ and the
        /// loaded master fields are not part of the save.
        /// </summary>
        public void serialize(BinaryWriter bw) {
                StreamUtil2.writeInt(bw, state_);
                StreamUtil2.writeInt(bw, friendPoint_);
        }

        public void deserialize(BinaryReader br) {
                state_ = StreamUtil2.readInt(br);
                friendPoint_ = StreamUtil2.readInt(br);
        }
}
