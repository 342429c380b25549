/*
 * Scales the object between 1 and 2 on x and y in a two-second cycle; at Time.time 1.5, PingPong
 * gives 0.5 and the scale is 1.5.
 */
using UnityEngine;

public class PulseAnimation : MonoBehaviour {

    // Use this for initialization
    void Start () {
        
    }

    void OnEnable()
    {

    }

    // Update is called once per frame
    void Update () 
    {
        transform.localScale= new Vector3(Mathf.PingPong(Time.time,1f)+1f, Mathf.PingPong(Time.time, 1f) + 1f, 1f);
    }
}
