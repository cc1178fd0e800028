using UnityEngine;

public class GridEeight : MonoBehaviour {
    public GameObject[] Coliders;

    // Use this for initialization
    void Start() {
        Camera.main.transform.position = new Vector3(3.5f, 0.9f, -10f);
        Camera.main.fieldOfView = 75;

        Coliders[0].SetActive(false);
        Coliders[1].SetActive(false);
        Coliders[2].SetActive(true);

        GameValues.Instance.maxX = 8;
        GameValues.Instance.maxY = 8;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
