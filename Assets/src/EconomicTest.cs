using UnityEngine;

public class EconomicTest : MonoBehaviour {
    public double source;
    public string unit;
    public bool start;
    // Update is called once per frame
    void Update() {
        if(!start) {
            return;
        }
        // Clearing the flag means that each time start is set, source is logged on only one frame.
        start = false;
        Debug.LogWarning("result :  " + GameParse.UnitStringFromDouble(source));
    }
}
