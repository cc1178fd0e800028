using UnityEngine;

public class TurnAnimatorOn : MonoBehaviour
{
    public float delay;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("TurItOn", delay);
    }

    void TurItOn()
    {
        GetComponent<Animator>().enabled = true;
    }
}
