/*
 * Reads one TextAsset list per resource type, loads the listed sprites, Seb2 objects and audio
 * clips, then reorders each list by the numeric ids in the file. load runs loadReady, which resets
 * state, trims lines and totals loadNum_, then loadStart. loadStart loads only entries without
 * directory separators while loaded_ is false. After the first call sets loaded_, a repeat load
 * skips loadReady and the reorder, and loads only entries that contain a separator.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class ResourceManager2 {
  /// <summary>
  /// Indexes into LIST_FILE and list_, in the same order.
  /// </summary>
  public static int RES_IMAGE = 0;
  public static int RES_SEB = 1;
  public static int RES_SOUND = 2;
  public static int RES_FIGURE = 3;
  public static int RES_ACT_TABLE = 4;
  public static int RES_TEXTURE = 5;
  public static int RES_GROUP = 6;

  private static int SOUND_MLD = 0;
  private static int SOUND_MMF = 1;
  private static int SOUND_SPF = 2;
  private static int SOUND_MIDI = 3;
  private static int SOUND_WAVE = 4;
  private static int SOUND_JET = 5;
  private static int SOUND_OGG = 6;

  private static string[] SOUND_EXT = {
    "mld", "mmf", "spf", "mid", "wav", "jet", "ogg"
  };
	
  private static string[] LIST_FILE = {
    "img.inf", "seb.inf", "snd.inf", "fig.inf", "act.inf", "tex.inf", "grp.inf"
  };

  public Sprite[] img = null;
  public Seb2[] seb = null;
  public AudioClip[] sound = null;
  public string[][] list_ = null;
  /// <summary>
  /// Static, so it is rewritten by every constructor and shared by all instances.
  /// </summary>
  protected static string[] listFile_;

  protected int loadNum_;
  protected int loadCnt_;
  protected bool loaded_ = false;
  /// <summary>
  /// One bit per RES_ type; 255 sets bits 0 to 7, so bit 1 (RES_SEB) makes each Seb2 get its name.
  /// </summary>
  protected int recordNameBits_ = 255;

  public ResourceManager2() 
  {
    listFile_ = new string[LIST_FILE.GetLength(0)];
    Array.Copy(LIST_FILE, 0, listFile_, 0, LIST_FILE.GetLength(0));
    _init();
  }

  void Start () 
  {
  }

  void Update () 
  {
  }

  protected void _init() 
  {
    _init(false);
  }

  /// <summary>
  /// With keepFileList true, the parsed lists survive while the loaded arrays and counters are
  /// reset.
  /// </summary>
  protected void _init(bool keepFileList) 
  {
    img = new Sprite[0];
    seb = new Seb2[0];
    sound = new AudioClip[0];
    if(!keepFileList) {
      list_ = new string[LIST_FILE.GetLength(0)][];
      for(int i = 0; i < LIST_FILE.GetLength(0); i++) {
        list_[i] = new string[0];
      }
    }
    loadNum_ = loadCnt_ = 0;
    loaded_ = false;
  }

  public void load(string filePath) {
    loadReady(filePath);
    loadStart(filePath);
  }

  /// <summary>
  /// Returns at once when already loaded; otherwise it disposes first. "img.inf" becomes "img" and
  /// is loaded as filePath + "img", so filePath needs its own trailing separator. A missing
  /// TextAsset leaves that type's list empty.
  /// </summary>
  public void loadReady(string filePath)
  {
    if(loaded_) return;

    dispose();

    loadNum_ = 0;
    for(int type = 0; type < listFile_.GetLength(0); type++) {
      if(listFile_[type].Length == 0) continue;
      string fname = listFile_[type].Substring(0,listFile_[type].LastIndexOf("."));
      TextAsset ta = (TextAsset)Resources.Load(filePath + fname);
      if(ta == null) continue;
      string[] dat = StringUtil2.loadStringArray(ta, false);
      if(dat != null) {
        list_[type] = dat;
      }

      for(int i = 0; i < list_[type].GetLength(0); i++) {
        list_[type][i] = list_[type][i].Trim();
      }
      loadNum_ += list_[type].GetLength(0);
    }
  }

  public void dispose() {
    dispose(false);
  }

  /// <summary>
  /// Clears each slot and then hands over to _init, which also replaces the arrays with empty ones.
  /// </summary>
  public void dispose(bool keepFileList) {
    for(int i=sound.GetLength(0)-1; i>=0; i--) {
      sound[i]= null;
    }
    for(int i=seb.GetLength(0)-1; i>=0; i--) {
      seb[i]=null;
    }
    for(int i=img.GetLength(0)-1; i>=0; i--) {
      img[i]=null;
    }
    _init(keepFileList);
  }
  
  public void loadStart(string filePath)
  {
    int[][] orders = null;
    if(!loaded_) {
      loadCnt_ = 0;
      orders = new int[list_.GetLength(0)][];

      for(int type = 0; type < list_.GetLength(0); type++) {
        orders[type] = new int[list_[type].GetLength(0)];

        // A line "id\tpath" stores the id and keeps only the path; lines without a tab get -1 and
        // are placed later. A non-numeric id makes int.Parse throw.
        for(int i = 0; i < list_[type].GetLength(0); i++) {
          orders[type][i] = -1;
          string[] s = StringUtil2.split(list_[type][i], "\t");
          if(s.GetLength(0) >= 2) {
            orders[type][i] = int.Parse(s[0]);
            list_[type][i] = s[1];
          }
        }
      }
    }
	
    if(!loaded_) {
      img = new Sprite[list_[RES_IMAGE].GetLength(0)];
      seb = new Seb2[list_[RES_SEB].GetLength(0)];
      sound = new AudioClip[list_[RES_SOUND].GetLength(0)];
    }
	
    // loadCnt_ advances for skipped entries too, so it ends at the total entry count of the three
    // loops.
    for(int i=0; i<list_[RES_IMAGE].GetLength(0); i++, loadCnt_++) {
      if(!checkFileEffective(list_[RES_IMAGE][i])) continue;
      // getFileName strips the directories and extension; anything after the first comma is
      // options.
      string name = getFileName(list_[RES_IMAGE][i]);
      string[] names = StringUtil2.split(name, ",");
      name = names[0];

      Sprite s = GameSystem.GetSprite(filePath + name);
      img[i] = s;
    }

    string[] seb_pathes = new string[list_[RES_SEB].GetLength(0)];
    for(int i=0; i<list_[RES_SEB].GetLength(0); i++, loadCnt_++) {
      if(!checkFileEffective(list_[RES_SEB][i])) continue;
      string name = getFileName(list_[RES_SEB][i]);
      string[] names = StringUtil2.split(name, ",");

      bool ru = false, lr = false;
      int cache = 0;
      // Options: 'u' sets ru, 'v' sets lr, and 'c' followed by a number sets the cache size.
      // Example: "chara.seb,u,c8" loads "chara", then calls reverse(true, false) and
      // setCacheSize(8).
      for(int j=1; j<names.GetLength(0); j++) {
        char c = names[j][0];
        if(c == 'u') {
          ru = true;
        } else if(c == 'v') {
          lr = true;
        } else if(c == 'c') {
          cache = int.Parse(names[j].Substring(1));
        }
      }
      name = names[0];
      seb_pathes[i] = name;

      try {
        Seb2 m = null;
        // If an earlier entry has the same name and loaded, this one is built directly with the
        // Seb2 constructor; otherwise it goes through loadSeb. Either way it gets its own
        // instance.
        for(int j=0; j<i; j++) {
          if(!name.Equals(seb_pathes[j])) continue;
          m = seb[j];
          break;
        }
        if(m == null) {
          seb[i] = loadSeb(filePath + "seb/" + name);
        } else {
          seb[i] = new Seb2(filePath + "seb/" + name);
        }
        if(((recordNameBits_ & (1 << RES_SEB)) != 0)) {
          seb[i].setName(name);
        }
        seb[i].manager_ = this;
        seb[i].reverse(ru, lr);
        if(cache > 0) {
          seb[i].setCacheSize(cache);
        }
      } catch (Exception) {
        Debug.Log("loadSebに失敗:" + name);
      }
    }
    seb_pathes = null;

    for(int i=0; i<list_[RES_SOUND].GetLength(0); ) {
      if(!checkFileEffective(list_[RES_SOUND][i])) { i++; loadCnt_++; continue; }
      string name = getFileName(list_[RES_SOUND][i]);
      string[] names = StringUtil2.split(name, ",");
      name = names[0];

      AudioClip s = GameSystem.GetSound(filePath + name);
      sound[i] = s;

      i++;
      loadCnt_++;
    }

    if(!loaded_) {
      // num is the larger of the entry count and the highest id + 1, so gaps become null slots.
      for(int type = 0; type < orders.GetLength(0); type++) {
        int num = orders[type].GetLength(0);
        for(int i = 0; i < orders[type].GetLength(0); i++) {
          if(orders[type][i] + 1 > num) {
            num = orders[type][i] + 1;
          }
        }

        for(int i = 0;i < orders[type].GetLength(0); i++) {
          int test = 0;
          // Gives each -1 the smallest id not yet in the array, including ids filled earlier.
          // Example: [-1, -1, 3] becomes [0, 1, 3], num is 4 and slot 2 stays null. With duplicate
          // ids, the later entry overwrites the earlier one.
          while(orders[type][i] == -1) {
            //-1の部分をなくす
            bool exist = false;
            for(int j=0; j<orders[type].GetLength(0); j++) {
              if(orders[type][j] == test) {
                exist = true;
              }
            }
            if(!exist) {
              orders[type][i] = test;
            }
            test++;
          }
        }
        string[] t = new string[num];
        for(int i=0; i<list_[type].GetLength(0); i++) {
          t[orders[type][i]]=list_[type][i];
        }
        list_[type] = t;
        // Only images, Seb2 objects and sounds are moved; the other types just get their list
        // reordered.
        if(type == RES_IMAGE) {
          Sprite[] s = new Sprite[num];
          for(int i=0; i<img.GetLength(0); i++) {
            s[orders[type][i]] = img[i];
          }
          img = s;
        } else if(type == RES_SEB) {
          Seb2[] m = new Seb2[num];
          for(int i=0; i<seb.GetLength(0); i++) {
            m[orders[type][i]] = seb[i];
          }
          seb = m;
        } else if(type == RES_SOUND) {
          AudioClip[] s = new AudioClip[num];
          for(int i=0; i<sound.GetLength(0); i++) {
            s[orders[type][i]] = sound[i];
          }
          sound = s;
        }
      }
    }

    loaded_ = true;
  }

  /// <summary>
  /// Plain names are loaded only before loaded_ is set, and names containing a separator only
  /// after.
  /// </summary>
  private bool checkFileEffective(string file) 
  {
    if(file == null || file.Length == 0) {
      return false;
    }
    if(file.IndexOf("\\") == -1 && file.IndexOf("/") == -1) {
      return !loaded_;
    }
    return loaded_;
  }
	
  /// <summary>
  /// Example: "dir\\sub/hero.png" becomes "hero".
  /// </summary>
  private string getFileName(string file) 
  {
    int d = file.LastIndexOf('\\');

    if(d != -1) {
      file = file.Substring(d + 1);
    }
    d = file.LastIndexOf('/');
    if(d != -1) {
      file = file.Substring(d + 1);
    }
    if(file.LastIndexOf(".") != -1) {
      file = file.Substring(0, file.LastIndexOf("."));
    }
    return file.Trim();
  }

  public static Seb2 loadSeb(string filePath) {
    return new Seb2(filePath);
  }

  /// <summary>
  /// After reordering, imgId is the id from the list file, not the line position.
  /// </summary>
  public string getFileNameFromImgId(int imgId)
  {
    return list_[RES_IMAGE][imgId];
  }
}
