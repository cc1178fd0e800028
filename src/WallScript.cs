/*
 * Adds this wall's local position to GameValues.AllWallPositions at Start, where PlayerController
 * checks it to block moves.
 */
using UnityEngine;

public class WallScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GameValues.Instance.AllWallPositions.Add(transform.localPosition);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
