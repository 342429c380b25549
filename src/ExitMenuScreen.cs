using UnityEngine;
using UnityEngine.UI;
using IronGiant;

public class ExitMenuScreen : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public void ExitScreenExitPressed()
    {
        Application.Quit();
    }

    public void ExitScreenNoPressed()
    {
        gameObject.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
