using UnityEngine;
using UnityEngine.UI;
using IronGiant;

public class EnterNameScreen : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
