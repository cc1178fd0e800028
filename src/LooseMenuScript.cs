/*
 * Counts each start of this menu and, on every interstitialFrequency-th count, shows an ad one
 * second later.
 */
using UnityEngine;

public class LooseMenuScript : MonoBehaviour {


	// Use this for initialization
	void Start () {

		GameManager.adCount++;
		print("-----------------> Loose Menu " + GameManager.adCount);
		if (GameManager.adCount % GameValues.Instance.interstitialFrequency == 0) {
			Invoke ("DisplayAd", 1);
		}

	}

	void DisplayAd()
	{
		AdMobManager.adm.ShowAd();
		Debug.Log("Show Ad");
	}
	



}
