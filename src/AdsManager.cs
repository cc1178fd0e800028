/*
 * Initializes Unity Ads on Awake, keeps the first instance in a static field, and shows ads with a
 * result callback while game time is paused. The static rewardPowerUps flag decides whether a
 * finished or skipped ad adds power-ups; callers set it before ShowAd, and Awake, an unready ad
 * and every result clear it.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.Collections;


public class AdsManager : MonoBehaviour {

	// Use this for initialization
	void Awake () {

		if (instance == null) {

			instance = this;
		}

		Advertisement.Initialize (gameID,true);
		rewardPowerUps = false;

	}

	public void ShowAd(string zone = "")
	{
		// An empty zone becomes null so IsReady and Show use the default placement.
		if(string.Equals(zone, string.Empty))
		{
			zone = null;
		}

		ShowOptions option = new ShowOptions();
		option.resultCallback = AdCallbackHandler;

		// If no ad is ready, nothing is shown and the callback never runs, so rewardPowerUps is
		// cleared here and no later ad result grants the reward.
		if (Advertisement.IsReady(zone))
		{
			Advertisement.Show(zone,option);
			StartCoroutine(WaitForAd());
		}
		else
		{
			rewardPowerUps = false;
		}
	}

	void AdCallbackHandler(ShowResult result)
	{

		switch (result)
		{
		case ShowResult.Finished:
				Debug.Log("Ad Finished. Rewarding player..."+rewardPowerUps);
				if(rewardPowerUps)
				{

					GameValues.Instance.PowerUp_Gun = GameValues.Instance.PowerUp_Gun + 2;
					GameValues.Instance.PowerUp_Invisible = GameValues.Instance.PowerUp_Invisible + 2;
					GameManager.gm.StoreInactivateFreePack();
				}
				break;
		case ShowResult.Skipped:
				Debug.Log("Ad skipped. Rewarding player...");
				if(rewardPowerUps)
				{

					GameValues.Instance.PowerUp_Gun = GameValues.Instance.PowerUp_Gun + 2;
					GameValues.Instance.PowerUp_Invisible = GameValues.Instance.PowerUp_Invisible + 2;
					GameManager.gm.StoreInactivateFreePack();
				}
				break;
		case ShowResult.Failed:
				Debug.Log("I swear this has never happened to me before");
				break;
		}

		// Cleared after every result, so one set of the flag grants at most one reward.
		rewardPowerUps = false;
	}

	IEnumerator WaitForAd()
	{
		// The scale is saved before freezing and restored once isShowing is false, so an earlier
		// value such as 1 comes back.
		float currentTimeScale = Time.timeScale;
		Time.timeScale = 0f;

		yield return null;

		while(Advertisement.isShowing)
			yield return null;

		Time.timeScale = currentTimeScale;

	}

	[SerializeField]
	string gameID = "YOUR_UNITY_ADS_GAME_ID";

	public static AdsManager instance = null;

	public static bool rewardPowerUps;
}
