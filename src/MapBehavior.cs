/*
 * Shows a continent map as locked or unlocked from the saved flag for its continent. Unlocking
 * hides the first child, starts the animator, and one second later swaps in the unlocked sprite
 * and reveals the numbered child level buttons one after another.
 */
using UnityEngine;
using System.Collections;

public class MapBehavior : MonoBehaviour {


	public Sprite lockedSprite;
	public Sprite unLockedSprite;
	public int levelToCheck;

	public int continentNumber;


	// Use this for initialization
	void Start () {

		if(GameValues.Instance.continentsUnlocked[continentNumber] == 0)
		{
			gameObject.GetComponent <UnityEngine.UI.Image>().sprite = lockedSprite;
			transform.GetChild(0).gameObject.SetActive(true);
		}
	
	}

	public void UnlockMap(){

		transform.GetChild (0).gameObject.SetActive (false);
		GetComponent <Animator> ().enabled = true;
		Invoke ("ChangeToUnlocked", 1.0f);

	}

	void ChangeToUnlocked()
	{
		gameObject.GetComponent <UnityEngine.UI.Image> ().sprite = unLockedSprite;

		int num = 0;
		float timeDelay = 0.2f;
		for (int i = 0; i < transform.childCount; i++) {

			// A name that fails to parse leaves num at 0, so only children named by nonzero
			// numbers count; for example, two such buttons appear after 0.2 s and 0.4 s.
			int.TryParse (transform.GetChild (i).gameObject.name, out num);
			if (num != 0) {
				StartCoroutine (UnlockLevels (transform.GetChild (i).gameObject, timeDelay));
				timeDelay += 0.2f;
			}
		}

	}


	IEnumerator UnlockLevels(GameObject levelButton, float timeDelay){

		yield return new WaitForSeconds (timeDelay);
		levelButton.SetActive (true);
	
	}



}
