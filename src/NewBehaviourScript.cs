/*
 * Each frame writes the time scale, the scaled time and the real time since startup into guiText,
 * and slows time to a tenth while the left mouse button is held.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

    // Use this for initialization

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        guiText.text = "timeScale  = " + Time.timeScale.ToString();
        guiText.text += "\ntime = " + Time.time.ToString();
        guiText.text += "\nrealTime = " + Time.realtimeSinceStartup.ToString();

        if (Input.GetMouseButtonDown(0))
        {
            Time.timeScale = 0.1f;
        }
        if (Input.GetMouseButtonUp(0))
        {
            Time.timeScale = 1.0f;
        }
    }
}
