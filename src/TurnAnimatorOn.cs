/*
 * Enables this object's Animator after a delay in seconds set in the Inspector.
 */
using UnityEngine;

public class TurnAnimatorOn : MonoBehaviour
{
    public float delay;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("TurnItOn", delay);
    }

    void TurnItOn()
    {
        GetComponent<Animator>().enabled = true;
    }
}
