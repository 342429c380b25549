using UnityEngine;
using UnityEngine.UI;

public class RobotHealthSlider : MonoBehaviour {

    public Image rollover;
    // Use this for initialization
    void Start () {

    }

    public void SetScale(float scale)
    {
        rollover.fillAmount = scale;
    }
	// Update is called once per frame
	void Update () {
	}
}
