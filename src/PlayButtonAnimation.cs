/*
 * Turns the play button's attention animation back on after three idle seconds. While within three
 * seconds of lastPressedTime, it keeps the Animator off and resets the button image to white.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayButtonAnimation : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts can update it to restart the idle window. A value of 0 keeps the
    /// animation from turning back on.
    /// </summary>
    public static float lastPressedTime;
    Animator anim;
    float delay = 3;
    public static bool animate = true;

    // Start is called before the first frame update
    void Start()
    {
        lastPressedTime = Time.time;
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The two branches only flip the Animator when it is in the opposite state. Clearing the
        // static animate flag freezes whatever state the Animator is in.
        if(animate && !anim.enabled && lastPressedTime != 0 && Time.time > lastPressedTime + delay)
        {
            anim.enabled = true;
        }
        else if(animate && anim.enabled && Time.time <= lastPressedTime + delay)
        {
            anim.enabled = false;
            GetComponent<Button>().image.color = Color.white;
        }
    }
}
