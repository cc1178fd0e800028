/*
 * Runs a timed tapping mini-level on a UI canvas. Each tap pushes the player image 190 units up,
 * and the first tap starts a 10-second countdown. Passing a height of 650 wins: the finish spins,
 * a banner shows, and later a fade leads to the level-complete canvas, an optional rate-us panel,
 * a possible interstitial ad and an achievement report. Hitting an obstacle or running out of time
 * either offers a revive, depending on when one was last used, or fades to the "Loose" scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using TMPro;

public class Infalater : MonoBehaviour {
    public GameObject rateUsPanel;
    public GameObject moreLevels;
    public GameObject greatJobBanner;
    public AudioClip deathSound, jumpSound, levelCompleteSound;
    public GameObject manager;
    public GameObject ReviveScreen, levelCompleteCavas, gameCanvas, playerParticleSystem, obstacleParticleSystem, tutorial1, tutorial2;
    public TextMeshProUGUI levelMovesText;
    public RectTransform Player;
    private Vector2 targetpos;
    public TextMeshProUGUI TimeText;
    public Text TimeText2;
    public bool firsttouch;
    private int timeLeft;
    private bool isGameOver;
    public RectTransform finish;
    bool obstacleFirstTimeFlag = true;
    bool isReviveScreenOn;
    bool secondTouch;
    Vector3 cameraPos;

    // Use this for initialization
    void Start () {
        Time.timeScale = 1f;
        // The countdown shows 10 and reaches 0 after ten one-second calls, counted from the first
        // tap.
        timeLeft = 10;
        TimeText2.text = timeLeft.ToString();
        firsttouch = false;
        isGameOver = false;
        targetpos = Player.anchoredPosition;
        secondTouch = false;
        if(GameValues.Instance.CurrentLevelNum == 1)
        {
            tutorial1.SetActive(true);
        }

        cameraPos = Camera.main.gameObject.transform.position;
        levelMovesText.text = GameValues.gameMoves.ToString();
    }

    private void countdown()
    {
        // Re-invokes itself once a second. After a win (isGameOver) or under the revive screen the
        // chain stops quietly with no revive or loss.
        timeLeft--;
        TimeText2.text = timeLeft.ToString();
        if (timeLeft > 0 && !isGameOver && !isReviveScreenOn)
            Invoke("countdown", 1.0f);
        else if (timeLeft <= 0)
        {
            // A revive is offered if none has been used yet, or if enough levels have passed: with
            // frequency 1 and the last revive on level 4, level 5 offers one (5 minus 4 is 1) and
            // level 4 does not. Unlike the collision path, this branch does not record
            // lastUsedRevive.
            if (GameManager.lastUsedRevive == -1 || GameValues.Instance.CurrentLevelNum - GameManager.lastUsedRevive >= GameValues.Instance.reviveOptionFrequency)
            {
                print("Last: " + GameManager.lastUsedRevive + " CurrentLevel " + GameValues.Instance.CurrentLevelNum + " Frequency " + GameValues.Instance.reviveOptionFrequency);
                ReviveScreen.SetActive(true);
                isReviveScreenOn = true;
            }
            else
            {
                // BeginFade returns the fade duration, so the scene loads just as the screen goes
                // dark.
                float fadeTime = GetComponent<Fading>().BeginFade(1);
                Invoke("LoadLooseSceneAfterFading", fadeTime);
            }
        }
    }

    private void LoadLooseSceneAfterFading()
    {
        SceneManager.LoadScene("Loose");
    }

    // Update is called once per frame
    void Update () {
        // Once the level is won, this return skips all input, so the win sound and the delayed
        // calls below start only once.
        if (isGameOver)
        {
            finish.Rotate(Vector3.forward * Time.deltaTime * 270f);
            return;
        }

        // A touch plays the jump sound and moves the player once, in its TouchPhase.Began frame.
        if (!isReviveScreenOn && Input.touchCount > 0)
        {
            if (GameValues.Instance.soundOn && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                AudioSource.PlayClipAtPoint(jumpSound, cameraPos, 0.1f);
            }
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (firsttouch && !secondTouch)
                {
                    secondTouch = true;
                    if (GameValues.Instance.CurrentLevelNum == 1)
                    {
                        tutorial2.SetActive(false);
                    }
                }
                if (!firsttouch)
                {
                    firsttouch = true;
                    Invoke("countdown", 1.0f);
                    if (GameValues.Instance.CurrentLevelNum == 1)
                    {
                        tutorial1.SetActive(false);
                        tutorial2.SetActive(true);
                    }
                }
                // Taps change only the target; the visible movement comes from the Lerp below.
                // Starting from y 0, four taps set a target of 760.
                targetpos += new Vector2(0f, 190f);  
            }
        }

        // Each frame moves a fraction of the remaining distance, about one sixth at 60 fps, so the
        // player eases toward the target instead of jumping.
        Player.anchoredPosition = Vector2.Lerp(Player.anchoredPosition, targetpos, Time.deltaTime * 10.0f);
        if (Player.anchoredPosition.y > 650f)
        {
            isGameOver = true;
            
            if (GameValues.Instance.soundOn)
            {
                AudioSource.PlayClipAtPoint(levelCompleteSound, cameraPos, 0.5f);
            }
            // The banner shows at 1.5 s and the level-complete sequence starts at 3.5 s after the
            // win.
            Invoke("ActivateGreatJob", 1.5f);
            Invoke("LevelCompleted", 3.5f);
        }

    }

    private void ActivateGreatJob()
    {
        greatJobBanner.SetActive(true);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Only the first obstacle collision counts, so one hit cannot trigger the death sequence
        // twice.
        if (!obstacleFirstTimeFlag)
        {
            return;
        }
        if (col.gameObject.name.Contains("obstacle"))
        {
            obstacleFirstTimeFlag = false;
            if (GameValues.Instance.soundOn)
            {
                AudioSource.PlayClipAtPoint(deathSound, cameraPos, 0.75f);
            }
            GetComponent<Animator>().Play("InfiltrateDestroy");
            // The same revive rule as in countdown, but here the level of this revive is recorded,
            // so with frequency 1 the next revive is possible one level later.
            if (GameManager.lastUsedRevive == -1 || GameValues.Instance.CurrentLevelNum - GameManager.lastUsedRevive >= GameValues.Instance.reviveOptionFrequency)
            {
                print("Last: " + GameManager.lastUsedRevive + " CurrentLevel " + GameValues.Instance.CurrentLevelNum + " Frequency " + GameValues.Instance.reviveOptionFrequency);
                GameManager.lastUsedRevive = GameValues.Instance.CurrentLevelNum;
                // Set before the panel appears, so taps and the countdown stop during the 0.75 s
                // wait.
                isReviveScreenOn = true;
                Invoke("ActivateReviveScreen", 0.75f);
            }
            else
            {
                Invoke("LoadLooseScene", 0.75f);
            }
        }
    }

    private void ActivateReviveScreen()
    {
        ReviveScreen.SetActive(true);
    }

    private void LevelCompleted()
    {
        string analyticsEvent = "MainGameplay_InfiltrateWin";
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // The level is reported one higher than CurrentLevelNum.
        dict.Add("Level Number: ", GameValues.Instance.CurrentLevelNum + 1);
        Analytics.CustomEvent(analyticsEvent, dict);
        // Level 50 records the win and shows moreLevels; it skips the complete screen, the ad and
        // the achievement.
        if (GameValues.Instance.CurrentLevelNum == 50)
        {
            manager.GetComponent<LevelComplete>().enabled = true;
            moreLevels.SetActive(true);
            return;
        }
        float fadeTime = GetComponent<Fading>().BeginFade(1);
        Invoke("ActivateLevelCompleteCanvasAfterFading", fadeTime);
    }

    private void ActivateLevelCompleteCanvasAfterFading()
    {
        float fadeTime = GetComponent<Fading>().BeginFade(-1);

        gameCanvas.SetActive(false);
        levelCompleteCavas.SetActive(true);
        print(">>>>>> " + GameManager.adCount);
        // The rate-us panel appears when adCount is a nonzero multiple of 5 and the player has not
        // agreed to rate yet. DisplayAd increases adCount 2 s later, so this check uses the count
        // before this level's increase.
        if (GameManager.adCount % 5 == 0 && GameManager.adCount != 0 && !PlayerPrefs.HasKey("RateUsYes"))
        {
            Invoke("ShowRateUsPanel", 2.5f);
        }
        manager.GetComponent<LevelComplete>().enabled = true;

        // The delay lets the faded-in canvas show before a possible ad.
        Invoke("DisplayAd", 2f);

        // The saved key is set only in the success callback, so a failed report is tried again on
        // the next win.
        if (!PlayerPrefs.HasKey("achievement_hacked"))
        {
            Social.ReportProgress(GameValues.achievement_hacked, 100.0, (bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt("achievement_hacked", 1);
                    Debug.Log("Achievement Shown. " + GameValues.achievement_hacked);
                    Social.ShowAchievementsUI();
                }
            });
        }
    }

    void ShowRateUsPanel()
    {
        rateUsPanel.SetActive(true);
    }

    void LoadMainMenuAfterLevels()
    {
        float fadeTime = GetComponent<Fading>().BeginFade(1);
        Invoke("LoadMenuAfterFading", fadeTime);
    }

    void LoadMenuAfterFading()
    {
        SceneManager.LoadScene("Menu");
    }

    void DisplayAd()
    {
        GameManager.adCount++;
        // With interstitialFrequency 2, ads show when the count reaches 2, 4, 6 and so on, unless
        // ads have been removed.
        if (!GameValues.Instance.adsRemoved && GameManager.adCount % GameValues.Instance.interstitialFrequency == 0)
        {
            AdMobManager.adm.ShowAd();
            Debug.Log("Show Ad");
        }
    }

    void LoadLooseScene()
    {
        float fadeTime = GetComponent<Fading>().BeginFade(1);
        Invoke("LoadLooseSceneAfterFading", fadeTime);
    }
}
