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

    // A released button leaves its place empty (null), so the others keep theirs and the next button takes it
    public Vector3 GetPositionOfIndex(GameObject go)
    {
        if (!buttons.Contains(go))
        {
            int free = buttons.IndexOf(null);
            if (free < 0)
                buttons.Add(go);
            else
                buttons[free] = go;
        }
        int index = buttons.IndexOf(go);
        return rightButtonsList[index].rectTransform.position;
    }

    public void ReleasePositionOfIndex(GameObject go)
    {
        int index = buttons.IndexOf(go);
        if (index >= 0)
            buttons[index] = null;
    }
}
