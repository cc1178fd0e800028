/*
 * At start, swaps this object's label text for the uppercased localised string looked up by key,
 * except on devices set to English.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LocalisedText : MonoBehaviour 
{
	public string key;

	// Use this for initialization
	void Start () 
	{

		if(Application.systemLanguage == SystemLanguage.English)
			return;

		if (GetComponent<Text> () != null) {
			GetComponent<Text> ().text = LocalisationTexts.instance.GetLocalisedText (key).ToUpper ();
		}
		else
			GetComponent<TextMeshProUGUI> ().text = LocalisationTexts.instance.GetLocalisedText (key).ToUpper ();

	}
	

}
