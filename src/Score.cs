using UnityEngine;
using UnityEngine.UI ;

public class Score : MonoBehaviour {
    public UILabel numberLabel;

    public int currentValue;
    float workValue;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        // The shown value closes half the remaining gap each frame: 0 to 100 goes 50, 75, 87.5. It
        // snaps once within 1, so a drop in the score snaps at once.
        workValue += (currentValue - workValue) * 0.5f;
        if (currentValue - 1 <= workValue){
            workValue = currentValue;
        }
        numberLabel.text = ((int)workValue).ToString();
	}
}
