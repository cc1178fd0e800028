/*
 * Turns this object's AudioSource on or off from the music setting 0.2 seconds after start.
 */
using UnityEngine;

public class MusicBehavior : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Invoke ("MusicCheck",0.2f);
	}

	private void MusicCheck()
	{
		if (!GameValues.Instance.musicOn) {
			GetComponent<AudioSource> ().enabled = false;
		} else {
			GetComponent<AudioSource> ().enabled = true;
		}
	}


}
