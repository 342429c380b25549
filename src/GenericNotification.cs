/*
 * Keeps a pool of NotificationAnim components, gathered from its children in Awake, and plays each
 * message on the first one not currently active; the static instance field holds the latest object
 * to run Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GenericNotification : MonoBehaviour
{

    public static GenericNotification instance = null;

    private List<NotificationAnim> notificationAnims = new List<NotificationAnim>();
	// Use this for initialization
	void Awake () {
        instance = this; 

        for (int i = 0; i < transform.childCount; i++)
        {
            notificationAnims.Add(transform.GetChild(i).GetComponent<NotificationAnim>());
        }
	}

    void Start()
    {
    }

    public void ShowNotification(string message)
    {
        // Scans in child order, so earlier children are reused first; if every pooled animation is
        // active, the message is dropped.
        for (int i = 0; i < notificationAnims.Count; i++)
        {
            if(!notificationAnims[i].IsActive())
            {
                notificationAnims[i].ShowAnim(message);
                return;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
