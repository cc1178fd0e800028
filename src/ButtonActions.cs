/*
 * UI button handlers for scene navigation, purchases, store and rating links, and sound and music
 * settings. Navigation handlers play a click when sound is on, log an analytics event where
 * relevant, start a screen fade, and use Invoke to load the target scene once the fade time
 * returned by BeginFade has passed. Sound and music choices are written both to GameValues and to
 * PlayerPrefs so they persist.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class ButtonActions : MonoBehaviour {
 
   

    public void MainMenu()
    {
        // MainMenu, Restart and Nextlevel share this latch: the first tap clears it and later taps
        // return early, so only one fade and one scene load are queued.
        if (canPressButton)
        {
            canPressButton = false;
        }
        else
        {
            return;
        }

        if (GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(uiButtonSounds, cameraObj.transform.position, uiButtonVolume);


        float fadeTime=  Fading.instance.BeginFade(1);
       
        // Invoke delays the load by fadeTime seconds so the fade-out finishes first.
        Invoke("LoadMenuAfterFading",fadeTime);


    }

    void LoadMenuAfterFading()
    {
        
        SceneManager.LoadSceneAsync(1);
        
    }

    void LoadLevelAfterFading()
    {
       
        SceneManager.LoadSceneAsync(2);
               
    }

    
    public void Restart()
    {
        if (canPressButton)
        {
            canPressButton = false;
        }
        else
        {
            return;
        }

        if (GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(uiButtonSounds, cameraObj.transform.position, uiButtonVolume);

        // Analytics
        string eventName = "LevelWinLose_Tap_Retry";
        var parameters = new Dictionary<string, object>();
        // The reported number is CurrentLevelNum + 1; e.g. CurrentLevelNum 4 logs 5.
        parameters.Add("Level Number: ", GameValues.Instance.CurrentLevelNum+1);
        Analytics.CustomEvent(eventName, parameters);

        float fadeTime = Fading.instance.BeginFade(1);
        
        Invoke("LoadLevelAfterFading", fadeTime);

        
    }

    public void Nextlevel()
    {
        if (canPressButton)
        {
            canPressButton = false;
        }
        else
        {
            return;
        }

        float fadeTime = Fading.instance.BeginFade(1);

        //analytics
        string eventName = "LevelWin_Tap_Next";
        var parameters = new Dictionary<string, object>();
        parameters.Add("Level Number: ", GameValues.Instance.CurrentLevelNum+1);
        Analytics.CustomEvent(eventName, parameters);

        if (GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(uiButtonSounds, cameraObj.transform.position, uiButtonVolume);

        // Resets the shared level state (walls cleared, 5 by 5 bounds, EasyLevel scene name)
        // before the next level loads.
        GameValues.Instance.AllWallPositions.Clear();
        GameValues.Instance.maxX = 5;
        GameValues.Instance.maxY = 5;
        GameValues.Instance.Currentlevel = "EasyLevel";

        // Levels 10, 20, 30 and 40 each end a continent; if the matching continentsUnlocked entry
        // is still 0, the Menu scene loads with unlockContinent set instead of the next level.
        // E.g. CurrentLevelNum 20 with continentsUnlocked[2] at 0 goes to Menu and leaves the
        // level number unchanged.
        if ((GameValues.Instance.CurrentLevelNum==10 &&GameValues.Instance.continentsUnlocked[1]==0) ||
            (GameValues.Instance.CurrentLevelNum==20 && GameValues.Instance.continentsUnlocked[2]==0) ||
            (GameValues.Instance.CurrentLevelNum==30 && GameValues.Instance.continentsUnlocked[3]==0) ||
            (GameValues.Instance.CurrentLevelNum==40 && GameValues.Instance.continentsUnlocked[4]==0))
        {
            MenuManagerScript.unlockContinent = true;
            Invoke("LoadMainMenuForNewContinent",fadeTime);
        }
        else
        {
            // Only here does the level number advance; e.g. 7 becomes 8 and EasyLevel loads with
            // it.
            GameValues.Instance.CurrentLevelNum += 1;
            Invoke("LoadGamePlayAfterFading", fadeTime);
        }
        
       
    }

    void LoadGamePlayAfterFading()
    {
       
        SceneManager.LoadSceneAsync("EasyLevel");

        
        
    }
    void LoadMainMenuForNewContinent()
    {

        
        SceneManager.LoadScene("Menu");
        
    }

    public void MiniGameRevive()
    {
        // Records the level where the revive was used, then shows an ad from the AdsManager on
        // this GameObject and reloads the current scene at once, without a fade.
        GameManager.lastUsedRevive = GameValues.Instance.CurrentLevelNum;
        if (GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(uiButtonSounds, cameraObj.transform.position, uiButtonVolume);

        this.GetComponent<AdsManager>().ShowAd();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void MiniGameLoose()
    {
        if (GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(uiButtonSounds, cameraObj.transform.position, uiButtonVolume);

        // Analytics
        if (GameManager.MiniGameTurn)
        {
            // Chosen when GameManager.MiniGameTurn is true; the else branch logs the number-smash
            // loss.
            string eventName = "MainGameplay_InfiltrateLose";
            var parameters = new Dictionary<string, object>();
            parameters.Add("Level Number: ", GameValues.Instance.CurrentLevelNum + 1);
            Analytics.CustomEvent(eventName, parameters);
        }
        else
        {
            string eventName = "MainGameplay_NumberSmashLose";
            var parameters = new Dictionary<string, object>();
            parameters.Add("Level Number: ", GameValues.Instance.CurrentLevelNum + 1);
            Analytics.CustomEvent(eventName, parameters);
        }

        float fadeTime = Fading.instance.BeginFade(1);

        Invoke("LoadLooseSceneAfterFading",fadeTime);
    }

    void LoadLooseSceneAfterFading()
    {
        SceneManager.LoadScene("Loose");
       
    }


    public void ShowLeaderboard()
    {
        print("^^^^ Leaderboard "+GameValues.leaderboard_levels_completed);
        // Opens the platform leaderboard UI through Unity's Social API; the print only logs the
        // completed-levels value.
        Social.ShowLeaderboardUI();
    }

    public void NoAds()
    {
        if (GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(uiButtonSounds, cameraObj.transform.position, uiButtonVolume);

        Purchaser.instance.BuyRemoveAds();
    }

    
    public void _GotoLevelSelect()
    {
        if (GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(uiButtonSounds, cameraObj.transform.position, uiButtonVolume);

        // Loads Menu through the same method Nextlevel uses for a new continent; the two paths
        // differ only in which MenuManagerScript flag is set.
        MenuManagerScript.gotoLevelSelectScreen = true;

        float fadeTime = Fading.instance.BeginFade(1);
        Invoke("LoadMainMenuForNewContinent", fadeTime);
    }

    public void _RateUs()
    {
        if (GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(uiButtonSounds, cameraObj.transform.position, uiButtonVolume);

        Application.OpenURL(GameValues.Instance.rateUs);
    }

    public void _RateUsFromPopUp()
    {
        if (GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(uiButtonSounds, cameraObj.transform.position, uiButtonVolume);

            Application.OpenURL(GameValues.Instance.rateUs);
		// Records in PlayerPrefs that the player chose to rate, after the store page is opened.
		PlayerPrefs.SetInt ("RateUsYes",1);


    }
    public void _MoreGame()
    {
        if (GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(uiButtonSounds, cameraObj.transform.position, uiButtonVolume);

        Application.OpenURL(GameValues.Instance.moreGames);
    }

    public void _MusicOff()
    {
        GameValues.Instance.musicOn = false;
        PlayerPrefs.SetInt("musicOn", 0);

        // Music is the camera's AudioSource, so disabling the component stops it; _MusicOn enables
        // it again.
        cameraObj.GetComponent<AudioSource>().enabled = false;
        
    }
    public void _SoundOff()
    {
        GameValues.Instance.soundOn = false;
        PlayerPrefs.SetInt("soundOn", 0);

    }
    public void _MusicOn()
    {
        if (GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(uiButtonSounds, cameraObj.transform.position, uiButtonVolume);

        GameValues.Instance.musicOn = true;
        PlayerPrefs.SetInt("musicOn", 1);

        cameraObj.GetComponent<AudioSource>().enabled = true;

    }

    public void _SoundOn()
    {
        // The click plays only if sound was already on, so turning sound on is silent.
        if (GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(uiButtonSounds, cameraObj.transform.position, uiButtonVolume);

        GameValues.Instance.soundOn = true;
        PlayerPrefs.SetInt("soundOn", 1);

    }

    public AudioClip uiButtonSounds;
    public GameObject cameraObj;

    /// <summary>
    /// Nothing here sets canPressButton back to true, so each instance accepts only one of those
    /// navigation taps.
    /// </summary>
    private float uiButtonVolume = 0.6f;
    bool  canPressButton = true;
}
