/*
 * Shows the matching on or off toggle objects for music and sound from the GameValues settings. It
 * waits 0.2 seconds after Start before reading them.
 */
using UnityEngine;

public class OptionsBehavior : MonoBehaviour {

	public GameObject musicOff, musicOn, soundOff, soundOn;
	// Use this for initialization
	void Start () 
	{
		// SetButtons runs via Invoke by name, once, so later changes to the settings are not
		// mirrored here.
		Invoke("SetButtons", 0.2f);
	}

	void SetButtons()
	{
		
		if(GameValues.Instance.musicOn)
		{
	
			musicOn.SetActive(true);
			musicOff.SetActive(false);
		}
			
		else
		{
			
			musicOn.SetActive(false);
			musicOff.SetActive(true);
		}
			
		if(GameValues.Instance.soundOn)
		{
			
			soundOn.SetActive(true);
			soundOff.SetActive(false);
		}
		else
		{
			
			soundOn.SetActive(false);
			soundOff.SetActive(true);
		}
			
	}
}
