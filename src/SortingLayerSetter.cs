/*
 * Assigns the serialized sorting layer name to this object's renderer once, in Awake.
 */
using UnityEngine;

public class SortingLayerSetter : MonoBehaviour {
    [SerializeField]
    private string _sortingLayerName = "Default";

	// Use this for initialization
    void Awake(){
        renderer.sortingLayerName = _sortingLayerName;
    }
}
