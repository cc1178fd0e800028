/*
 * Builds the board at scene start: for each column and row below the size held in GameValues it
 * places one tile prefab at integer coordinates as a child of this object. It then uses the
 * current level name to place the camera, set its orthographic size and spawn the matching
 * collider prefab.
 */
using UnityEngine;

public class GridMaker : MonoBehaviour {
    public GameObject GridPrefab;
    private int maxX, maxY;
    public GameObject[] LevelColliders;

	// Use this for initialization
	void Start ()
    {
        // The size is copied once at Start, so later changes to GameValues leave the built board
        // as it is.
        maxX = GameValues.Instance.maxX;
        maxY = GameValues.Instance.maxY;

        // A 6 by 6 board gives 36 tiles, from (0,0,0) to (5,5,0), one unit apart.
        for (int i = 0; i < maxX; i++)
        {
            for (int j = 0; j < maxY; j++)
            {
                GameObject tile = Instantiate(GridPrefab, new Vector3(i, j, 0), Quaternion.identity);
                // The indices are joined with no separator, so column 3, row 4 becomes
                // "GridBox34".
                tile.name = "GridBox" + i.ToString() + j.ToString();
                tile.transform.parent = gameObject.transform;
            }
        }

        // A name that matches no case leaves the camera unchanged and spawns no collider prefab.
        switch(GameValues.Instance.Currentlevel)
        {
            case "EasyLevel":
                Camera.main.transform.position = new Vector3(2, 0, -10f);
                Camera.main.orthographicSize = 6;

                GameObject easyColliders = Instantiate(LevelColliders[0], gameObject.transform.position, Quaternion.identity);
                easyColliders.transform.parent = gameObject.transform;
                break;
            case "MediumLevel":
                Camera.main.transform.position = new Vector3(3, 0, -10f);
                Camera.main.orthographicSize = 7;

                GameObject mediumColliders = Instantiate(LevelColliders[1], gameObject.transform.position, Quaternion.identity);
                mediumColliders.transform.parent = gameObject.transform;

                break;
            case "HardLevel":
                Camera.main.transform.position = new Vector3(4, 0, -10f);
                Camera.main.orthographicSize = 8;

                GameObject hardColliders = Instantiate(LevelColliders[2], gameObject.transform.position, Quaternion.identity);
                hardColliders.transform.parent = gameObject.transform;
                break;
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
