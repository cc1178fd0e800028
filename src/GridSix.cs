using UnityEngine;

public class GridSix : MonoBehaviour {

    public GameObject[] Coliders;
	// Use this for initialization
	void Start () {
        Camera.main.transform.position = new Vector3(2.5f, 0.5f, -10f);
        Camera.main.fieldOfView = 60;

        Coliders[0].SetActive(false);
        Coliders[1].SetActive(true);
        Coliders[2].SetActive(false);

        GameValues.Instance.maxX = 6;
        GameValues.Instance.maxY = 6;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
