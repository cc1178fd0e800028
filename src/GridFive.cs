using UnityEngine;

public class GridFive : MonoBehaviour {
    public GameObject[] Coliders;

    // Use this for initialization
    void Start() {
        Camera.main.transform.position = new Vector3(2, 0.5f, -10f);
        Camera.main.fieldOfView = 55;

        Coliders[0].SetActive(true);
        Coliders[1].SetActive(false);
        Coliders[2].SetActive(false);

        GameValues.Instance.maxX = 5;
        GameValues.Instance.maxY = 5;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
