/*
 * Runs a timed number-matching round. Each question shuffles the digits 1 to 9 across nine answer
 * labels and shows a target digit, and the player must tap the label that matches before the time
 * bar drains. The bar only starts draining after the first tap. Ten correct taps win the level,
 * which sends analytics, reports an achievement, schedules an ad check and then shows the
 * level-complete canvas. A wrong tap or an empty bar ends the round: it offers the revive screen
 * when GameManager's revive cooldown allows, and otherwise fades out to the Loose scene. Level 2
 * also walks the player through a two-step tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;



/// <summary>
/// All the round's state lives in this component. Update, the answer buttons and Invoke-scheduled
/// methods read and change it, including the shared isGameOver flag that stops the timer.
/// </summary>
public class NumberSmash : MonoBehaviour
{
    public GameObject rateUsPanel, moreLevels;
    public GameObject greatJobBanner, manager;
    public AudioClip buttonPressSound;
    public GameObject tutorial1, tutorial2, ReviveScreen;
    public GameObject gameCanvas, levelCompleteCavas;
    public TextMeshProUGUI levelMovesText;
    public TextMeshProUGUI TM_Question;
    public Image TimeBar;
    public TextMeshProUGUI[] AllAnswers;
    public int QuestionNumber;
    public List<int> answers;
    public bool firsttouch;
    bool secondTouch, showTutorial;
    Vector3 cameraPos;
    bool isGameOver;

    // Start is called before the first frame update
    void Start()
    {
        isGameOver = false;
        Time.timeScale = 1f;
        firsttouch = false;
        // MakeQuestion decrements this for each question it builds, so Start's call leaves 9. The
        // tenth correct tap reaches MakeQuestion with 0, and that call wins the round.
        QuestionNumber = 10;
        MakeQuestion();
        if(GameValues.Instance.CurrentLevelNum == 2)
        {
            showTutorial = true;
            tutorial1.SetActive(true);
        }
        cameraPos = Camera.main.gameObject.transform.position;
        levelMovesText.text = GameValues.gameMoves.ToString();
    }


    // Update is called once per frame
    void Update()
    {
        if (firsttouch && !isGameOver)
        {
            // Lerp toward 0 with t = deltaTime * 0.5 shrinks the fill by a fixed fraction each
            // frame, roughly fill = e^(-0.5t). Going from 1 down to the 0.01 threshold therefore
            // takes about ln(100) / 0.5 ≈ 9.2 seconds, whatever the frame rate.
            TimeBar.fillAmount = Mathf.Lerp(TimeBar.fillAmount, 0, Time.deltaTime * 0.5f);
            if (TimeBar.fillAmount <= 0.01f)
            {
                // Setting isGameOver first stops Update from entering this branch again on later
                // frames while the revive screen or the fade is running.
                isGameOver = true;
                // A revive is allowed if none has been recorded (-1) or if at least
                // reviveOptionFrequency levels have passed since the last one. For example, last
                // 4, current 7 and frequency 3 gives 3 >= 3, so the screen is shown. Unlike the
                // wrong-answer path, this branch does not write lastUsedRevive.
                if(GameManager.lastUsedRevive == -1 || GameValues.Instance.CurrentLevelNum - GameManager.lastUsedRevive >= GameValues.Instance.reviveOptionFrequency)
                {
                    print("Last: " +GameManager.lastUsedRevive + " CurrentLevel " + GameValues.Instance.CurrentLevelNum+ " Frequency " +GameValues.Instance.reviveOptionFrequency);
                    ReviveScreen.SetActive(true);
                }
                else
                {
                    // BeginFade returns how long the fade lasts, and the scene load is delayed by
                    // exactly that much.
                    float fadeTime = GetComponent<Fading>().BeginFade(1);
                    Invoke("LoadLooseSceneAfterFading", fadeTime);
                }
                Debug.Log("fill");
            }
        }
    }

    /// <summary>
    /// Called only through Invoke by its string name, so renaming the method without changing those
    /// strings stops the scene from loading.
    /// </summary>
    public void LoadLooseSceneAfterFading()
    {
        SceneManager.LoadScene("Loose");
    }

    /// <summary>
    /// answer is an index into AllAnswers and must be below its length. Each answer button passes
    /// its own index.
    /// </summary>
    public void OnAnswerButtonClick(int answer)
    {
        if(GameValues.Instance.soundOn)
            AudioSource.PlayClipAtPoint(buttonPressSound, cameraPos, 1f);
        // This check runs before firsttouch is set below. The first tap therefore shows tutorial2,
        // and only a later tap hides it.
        if(showTutorial && firsttouch && !secondTouch)
        {
            tutorial2.SetActive(false);
        }
        // The first tap starts the timer in Update and moves the tutorial from its first panel to
        // its second.
        if(!firsttouch)
        {
            firsttouch = true;
            if(showTutorial)
            {
                tutorial1.SetActive(false);
                tutorial2.SetActive(true);
            }
        }
            
        // Compares the label's displayed text with the target's text. MakeQuestion writes both
        // with int.ToString, so matching digits give identical strings.
        if (AllAnswers[answer].GetComponentInChildren<TextMeshProUGUI>().text == TM_Question.text)
        {
            MakeQuestion();
        }
        else
        {
            isGameOver = true;
            Debug.Log("wrong A:" + AllAnswers[answer].GetComponentInChildren<TextMeshProUGUI>().text + " Q: " + TM_Question.text);
            if(GameManager.lastUsedRevive == -1 || GameValues.Instance.CurrentLevelNum - GameManager.lastUsedRevive >= GameValues.Instance.reviveOptionFrequency)
            {
                
                // Stores the current level as the last revive at the moment the screen is offered.
                // This restarts the cooldown that the check above reads.
                GameManager.lastUsedRevive = GameValues.Instance.CurrentLevelNum;
                print("Last: " +GameManager.lastUsedRevive + " CurrentLevel " + GameValues.Instance.CurrentLevelNum+ " Frequency " +GameValues.Instance.reviveOptionFrequency);
                
                ReviveScreen.SetActive(true);
            }
            else
            {
                float fadeTime = GetComponent<Fading>().BeginFade(1);
                Invoke("LoadLooseSceneAfterFading", fadeTime);
            }
        }
    }
    void MakeQuestion()
    {
        // Runs when ten questions have already been answered correctly. isGameOver stops the
        // timer, and the LevelComplete component on manager is switched on.
        if (QuestionNumber <= 0)
        {
            isGameOver = true;
            greatJobBanner.SetActive(true);
            manager.GetComponent<LevelComplete>().enabled = true;

            string eventName = "MainGameplay_NumberSmashWin";
            Dictionary<string, object> eventParameters = new Dictionary<string, object>();
            eventParameters.Add("Level Number: ", GameValues.Instance.CurrentLevelNum + 1);

            Analytics.CustomEvent(eventName, eventParameters);

            // The PlayerPrefs flag is set only inside the success callback. A failed report is
            // therefore tried again on the next win.
            if(!PlayerPrefs.HasKey("achievement_smashed"))
            {
                Social.ReportProgress(GameValues.achievement_smashed, 100.0f, (bool success) => {
                    if(success)
                    {
                        PlayerPrefs.SetInt("achievement_smashed",1);
                        Debug.Log("Achievement Shown. " + GameValues.achievement_smashed);
                        Social.ShowAchievementsUI();
                    }
                    
                });
            }
            
            // The ad check at 2.5 s runs before the canvas at 2.7 s. So the adCount that
            // ShowLevelCompleteCanvas tests already includes this win.
            Invoke("ShowLevelCompleteCanvas", 2.7f);
            Invoke("DisplayAd", 2.5f);
        }
        else
        {
            answers = new List<int>();
            // Builds the pool 1 to 9. Each draw below removes its pick, giving a random order
            // without repeats across the nine labels, so AllAnswers needs at least nine entries.
            for (int index = 1; index < 10; index++)
            {
                answers.Add(index);
            }
            for (int i = 0; i < 9; i++)
            {
                int random = answers[UnityEngine.Random.Range(0, answers.Count)];
                AllAnswers[i].text = random.ToString();
                answers.Remove(random);
            }
            // Random.Range with int bounds excludes the maximum, so the target is 1 to 9 and
            // exactly one label always matches it.
            TM_Question.text = UnityEngine.Random.Range(1, 10).ToString();
            // Refills the timer for every new question, so the time limit applies to each
            // question, not to the whole round.
            TimeBar.fillAmount = 1;
            QuestionNumber--;
        }
    }

    void ShowLevelCompleteCanvas()
    {
        // Level 50 shows the moreLevels object instead of the normal level-complete canvas.
        if(GameValues.Instance.CurrentLevelNum == 50)
        {
            moreLevels.SetActive(true);
        }
        else
        {
            gameCanvas.SetActive(false);
            levelCompleteCavas.SetActive(true);

            // Offers the rate-us panel on every fifth ad count, skipping zero, unless the
            // RateUsYes key exists. For example, adCount 10 shows it and adCount 7 does not.
            if(GameManager.adCount %5 == 0 && GameManager.adCount != 0 && !PlayerPrefs.HasKey("RateUsYes"))
                Invoke("ShowRateUsPanel", 0.5f);
        }
        
    }

    void ShowRateUsPanel()
    {
        rateUsPanel.SetActive(true);
    }

     /// <summary>
     /// Fades out, then loads the Menu scene once the returned fade time has passed.
     /// </summary>
     void LoadMainMenuAfterLevels()
    {
        float fadeTime = GetComponent<Fading>().BeginFade(1);
        Invoke("LoadMainMenuAfterFading", fadeTime);
    }

    void LoadMainMenuAfterFading()
    {
        SceneManager.LoadScene("Menu");
    }

    void DisplayAd()
    {
        // The count goes up on every win, even with ads removed, so the rate-us cadence above
        // keeps advancing.
        GameManager.adCount++;
       
        // With interstitialFrequency 3, an ad is shown on the 3rd, 6th, 9th and later counts, as
        // long as adsRemoved is false.
        if(!GameValues.Instance.adsRemoved && GameManager.adCount % GameValues.Instance.interstitialFrequency == 0)
        {
            AdMobManager.adm.ShowAd();
            Debug.Log("Show Ad");
        }        
    }
}
