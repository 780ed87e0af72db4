/*
 * Tracks the run's elapsed seconds, death count and five best times. seconds grows only while
 * canCount is true and is shown on screen only when showCounter is also true.
 */
using UnityEngine;

public class Score : MonoBehaviour {

    public float score;
    public float seconds;
    public bool canCount;
    public float deaths;

    public bool showCounter;

    public float[] bestTimes;

    // Use this for initialization
    void Start () {
        // Replaces any serialized array with five zeros, the size that SaveLoad writes and reads.
        bestTimes = new float[5];
    }
	
	// Update is called once per frame
	void Update () {
        if (canCount){
            seconds += 1 * Time.deltaTime;
        }
	}

    void OnGUI() {
        if (showCounter && canCount) { 
            GUI.Box(new Rect(0,0,144,55), seconds.ToString());
        }
    }

    public void ArrangeList()
    {
        System.Array.Sort(bestTimes);
    }
}
