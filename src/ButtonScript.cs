/*
 * A floor button: it shows sprites[0] until an object named Player enters its trigger, then plays
 * the door sound if sound is on, shows sprites[1] and opens the linked door.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<SpriteRenderer>().sprite = sprites[0];
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.name == "Player") {

			if (GameValues.Instance.soundOn)
				GameManager.gm.PlayClipAt (GameManager.gm.doorOpeningSound, Camera.main.gameObject.transform.position);
			gameObject.GetComponent<SpriteRenderer>().sprite = sprites[1];
			door.OpenDoor ();
		}
	}

	public Sprite[] sprites;
	public DoorScript door;
}
