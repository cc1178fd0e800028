/*
 * Hides a credit pickup for good once the Player touches it, recording the pickup in PlayerPrefs
 * under the parent's name plus the credit's own name; Start reads that key so taken credits stay
 * hidden after a reload.
 */
using UnityEngine;

public class CreditScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        // The key joins both names, so credits with the same name under different parents are
        // counted separately.
        if (PlayerPrefs.HasKey(this.gameObject.transform.parent.gameObject.name + this.gameObject.name))
        {
            this.gameObject.SetActive(false);
        }        
	}
	
	// Update is called once per frame
	void Update () {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        print(col.name);
        if (col.name == "Player")
        {
            GameManager.gm.PlayClipAt(GameManager.gm.creditCollectSound, Camera.main.gameObject.transform.position);
            PlayerPrefs.SetInt(this.gameObject.transform.parent.gameObject.name + this.gameObject.name, 1);
            int TotalCredit = PlayerPrefs.GetInt("TotalCredit", 0);
            TotalCredit += 5;
            PlayerPrefs.SetInt("TotalCredit", TotalCredit);
            GameValues.Instance.currentCredits += 50;
            this.gameObject.SetActive(false);
        }
    }

}
