/*
 * Fills public arrays with every Sprite, Texture2D and animator controller found under a Resources
 * subfolder; each load replaces all three arrays.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
  public Sprite[] spr;
  public Texture2D[] tex;
  public RuntimeAnimatorController[] ani;

  void Start () 
  {
  }

  void Update () 
  {
  }

  public void load(string directory)
  {
    spr = Resources.LoadAll<Sprite> ("Sprites/" + directory);
    tex = Resources.LoadAll<Texture2D> ("Sprites/" + directory);
    ani = Resources.LoadAll<RuntimeAnimatorController> ("Animations/" + directory);
  }
}
