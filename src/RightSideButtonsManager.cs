using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RightSideButtonsManager : MonoBehaviour
{
    [HideInInspector]
    public List<Image> rightButtonsList = new List<Image>();

    List<GameObject> buttons = new List<GameObject>();

    public static RightSideButtonsManager instance = null;

    void Awake()
    {
        instance = this;
    }

    public Vector3 GetPositionOfIndex(GameObject go)
    {
        buttons.Add(go);
        int index = buttons.IndexOf(go);
        return rightButtonsList[index].rectTransform.position;
    }

    public void ReleasePositionOfIndex(GameObject go)
    {
        buttons.Remove(go);
    }
}
