using UnityEngine;

public class GridBlobkScript : MonoBehaviour {

    /// <summary>
    /// Forces the block to 0.57 on X and Y and 1 on Z, whatever scale the prefab had.
    /// </summary>
    void Start()
    {
        transform.localScale = new Vector3(0.57f, 0.57f, 1);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
