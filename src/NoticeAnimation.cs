/*
 * Makes a UI element draw attention with a repeating random iTween effect. When enabled, it
 * restores the position captured in Awake and waits initialDelayInSeconds. Then, every 5 seconds
 * until disabled, it plays one of the enabled effects: a shake, a punch rotation in a random
 * direction, or a punch scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class NoticeAnimation : MonoBehaviour
{
    public float initialDelayInSeconds = 4f;

	public float rotationAmount = 90f;

    public bool enableShakePosition = true;
    public bool enablePunchRotation = true;
    public bool enablePunchScale = true;

    /// <summary>
    /// Effect codes are 0 for shake, 1 for rotation and 2 for scale. The list is built once in
    /// Awake from the flags, so changing the flags later has no effect. If all flags are false the
    /// list is empty, and indexing it in Animate throws.
    /// </summary>
    List<int> enabledEffects = new List<int>();

    Vector3 originalPos;
    private Image img;

    float rangeEnd;

    void Awake()
    {
        if (enableShakePosition)
        {
            enabledEffects.Add(0);
        }

        if (enablePunchRotation)
        {
            enabledEffects.Add(1);
        }

        if (enablePunchScale)
        {
            enabledEffects.Add(2);
        }

        originalPos = gameObject.transform.localPosition;
        img = GetComponent<Image>();
    }

    void OnEnable()
    {
        gameObject.transform.localPosition = originalPos;
        StartCoroutine(Animate());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Animate()
    {
        yield return new WaitForSeconds(initialDelayInSeconds);
        while (gameObject.activeSelf)
        {
            // Random.Range with ints excludes the upper bound, so each enabled effect is equally
            // likely.
            var rand = enabledEffects[Random.Range(0, enabledEffects.Count)];

            
                if (rand == 0)
                {
                    gameObject.transform.localPosition = originalPos;
                    iTween.ShakePosition(img.gameObject, new Vector3(10f, 10f, 0f), 1f);
                }
                if (rand == 1)
                {
                    // Roughly half the punches rotate by +rotationAmount and half by
                    // -rotationAmount.
                    if (Random.Range(0, 100) < 50)
                    {
                        iTween.PunchRotation(gameObject, new Vector3(0, 0, rotationAmount), 1f);
                    }
                    else
                    {
                        iTween.PunchRotation(gameObject, new Vector3(0, 0, -rotationAmount), 1f);
                    }

                }
                else if (rand == 2)
                {
                    iTween.PunchScale(gameObject, new Vector3(2f, 2f, 0f), 1f);
                }
            
            // Snaps back to the Awake position every cycle. The 5-second wait outlasts each
            // 1-second tween.
            gameObject.transform.localPosition = originalPos;
            yield return new WaitForSeconds(5f);
        }
    }
}
