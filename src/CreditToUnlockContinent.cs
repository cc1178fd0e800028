/*
 * Shows on its TextMeshPro label the credits needed to unlock the continent at index
 * continentNumber.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CreditToUnlockContinent : MonoBehaviour {
    public int continentNumber;

	// Use this for initialization
	void Start () {

        GetComponent<TextMeshProUGUI>().text = GameValues.Instance.creditsToUnlockContinent[continentNumber].ToString();

	}

}
