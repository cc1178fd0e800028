/*
 * Shows the player's credits as "CR: n" on this label and normally copies GameValues every frame.
 * When another script sets playCollectRewardAnimation, it counts the shown value up toward the new
 * total instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class SetCredits : MonoBehaviour
{
    /// <summary>
    /// Static trigger that other scripts set. SetPlayAnimationFalse and countCredits both clear it.
    /// </summary>
    public static bool playCollectRewardAnimation = false;

    TextMeshProUGUI creditsText;
    int currentCredits;
    float lastCountTime;
    float waitTimeForCredits = 0.01f;
    
    private bool oneTimeCoroutine = true;
    // Start is called before the first frame update
    void Start()
    {
        creditsText = GetComponent<TextMeshProUGUI>();
        creditsText.text = "CR: " + GameValues.Instance.currentCredits;
        currentCredits = GameValues.Instance.currentCredits;
    }

    // Update is called once per frame
    void Update()
    {
        if(playCollectRewardAnimation)
        {
            // Lets each trigger start only one count. SetPlayAnimationFalse clears the flag after
            // 1 s, and from then on Update writes the real total every frame.
            if(oneTimeCoroutine)
            {
                oneTimeCoroutine = false;
                StartCoroutine(countCredits());
                Invoke("SetPlayAnimationFalse", 1f);
            }
        }
        else
        {
            creditsText.text = "CR: " + GameValues.Instance.currentCredits;    
        }
    }

    void SetPlayAnimationFalse()
    {
        oneTimeCoroutine = true;
        playCollectRewardAnimation = false;
    }
    IEnumerator countCredits()
    {
        // Adds 2 at most once per 0.01 s and once per frame. At 60 fps, a gain of 500 takes 250
        // frames, about 4.2 s.
        while(currentCredits < GameValues.Instance.currentCredits)
        {
            if(Time.time >= lastCountTime + waitTimeForCredits)
            {
                lastCountTime = Time.time;
                currentCredits += 2;
            }    
            creditsText.text = "CR: " + currentCredits.ToString();
            yield return null;
        }
        // An odd gain overshoots by 1. For example, a gain of 3 goes +2 then +2, and the value is
        // then clamped back to the total.
        if(currentCredits > GameValues.Instance.currentCredits)
        {
            currentCredits = GameValues.Instance.currentCredits;
             creditsText.text = "CR: " + currentCredits.ToString();
        }
        playCollectRewardAnimation = false;
    }
}
