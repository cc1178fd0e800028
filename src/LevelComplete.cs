/*
 * Settles a level's result when the win or "Loose" scene loads. It reads the level's expected move
 * count and credit reward, marks the level complete on a first win, halves credits on a replay and
 * pays nothing on a loss. It then derives a score from moves over the average, adds credits and
 * score to GameValues.Instance, stores them, reports the total to the leaderboard, may schedule a
 * rate-us panel, and checks achievements. Three coroutines count the shown moves, score and
 * credits up frame by frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
public class LevelComplete : MonoBehaviour {

    /// <summary>
    /// The default 20 is replaced in Start by the level's value before any use.
    /// </summary>
    int averageMoves = 20;
    int score ;
    int finalScore;
    int moves;
    int finalMoves;
    int credits;
    int finalCredits;
    /// <summary>
    /// This is the ceiling on the score, and the score given at or under the average move count.
    /// </summary>
    int maxScore = 10000;

    public GameObject rateUsPanel;

    /// <summary>
    /// This is the minimum number of seconds between shown move steps in showMoves; at frame rates
    /// slower than this, moves rise by one per frame.
    /// </summary>
    float waitTimeForMoves = 0.01f;

    float lastMoveTime;

    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI creditText;
    public TextMeshProUGUI movesText;

	void Start () {
        Scene CurrentScene = SceneManager.GetActiveScene();

        // CurrentLevelNum is 1-based, so level 5 reads index 4 of the per-level tables.
        averageMoves = GameValues.Instance.levelAverageMoves[GameValues.Instance.CurrentLevelNum-1];
        finalCredits = GameValues.Instance.levelCreditsReward[GameValues.Instance.CurrentLevelNum-1];
        // The scene name picks the branch: "Loose" pays nothing and leaves completion untouched.
        if (CurrentScene.name == "Loose")
        {
            finalCredits = 0;
        }
        else
        {
            // A first completion sets the flag that unlocks the next level's button. A repeat win
            // halves the reward by integer division, so 75 becomes 37.
            if (GameValues.Instance.levelCompleted[GameValues.Instance.CurrentLevelNum - 1] == 0)
            {
                print("--------- Game value is now 1 of level "+ GameValues.Instance.CurrentLevelNum);

                GameValues.Instance.levelCompleted[GameValues.Instance.CurrentLevelNum - 1] = 1;
                

            }
            else
            {
                finalCredits /= 2;
                print("++++++++++Credits: " + finalCredits);
            }

        }

        print("**** Current Level Num: "+(GameValues.Instance.CurrentLevelNum-1)+ " Moves: "+averageMoves+ " Credits: "+finalCredits);
        finalMoves = GameValues.gameMoves;
        // The score falls as moves pass the average: with average 20 and 25 moves, 10000 / 5 =
        // 2000, and 21 moves gives 10000. At or under the average the full 10000 is given, so the
        // divisor is never zero.
        if (finalMoves-averageMoves>0)
        {
            finalScore = maxScore / (finalMoves - averageMoves);
        }
        else
        {
            finalScore = maxScore;
        }
        if (finalScore>maxScore)
        {
            finalScore = maxScore;
        }

        
        // The coroutines are started by name, so these strings must match the method names. The
        // totals below are saved at once, not after the count-up ends.
        StartCoroutine("showMoves");
        

        StartCoroutine("showScore");

        StartCoroutine("showCredits");
        // Credits and score build up across levels and are persisted before reporting. The
        // leaderboard gets the running total, not this level's score, and its callback only logs.
        GameValues.Instance.currentCredits += finalCredits;
        GameValues.Instance.allTimeScore += finalScore;
        GameValues.Instance.StoreValues();
        Social.ReportScore(GameValues.Instance.allTimeScore, GameValues.leaderboard_levels_completed, (bool success) =>
        {
            if (success)
            {
                Debug.Log("Score Submitted Successfully");
            }
            else
            {
                Debug.Log("Score Submission Failed. Leaderboard ID was: " + GameValues.leaderboard_levels_completed);
            }
        });


        // The panel opens one second later when adCount is a non-zero multiple of 5 (5, 10, 15…)
        // and RateUsYes is not stored.
        if (GameManager.adCount %5 ==0 && GameManager.adCount != 0 && !PlayerPrefs.HasKey("RateUsYes"))
        {
            Invoke("ShowRateUsPanel",1);
        }

        CheckAchievements();
    }
    void ShowRateUsPanel()
    {
        rateUsPanel.SetActive(true);
    }
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator showScore()
    {
        // This adds 100 per frame while the score is at most the target, so it always overshoots:
        // a target of 2050 stops at 2100, and the check below snaps the text to the exact value.
        while (score <= finalScore)
        {
            score += 100;
            scoreText.text = score.ToString();
            yield return null;
        }

        if (score>finalScore)
        {
            score = finalScore;
            scoreText.text = score.ToString();
        }
    }

    IEnumerator showMoves()
    {
        // Counts up by one per wait interval until it equals finalMoves. Since counting starts at
        // zero, it needs finalMoves to be zero or more.
        while (moves != finalMoves)
        {
            if (Time.time >= lastMoveTime + waitTimeForMoves)
            {
                lastMoveTime = Time.time;
                moves++;
                movesText.text = moves.ToString();
            }
            
            yield return null;
        }

    }
    IEnumerator showCredits()
    {
        // Uses the same overshoot-and-snap scheme as showScore, in steps of 10. With zero credits
        // it shows 10 for one frame, then 0.
        while (credits <= finalCredits)
        {
            credits += 10;
            creditText.text = credits.ToString();
            yield return null;
        }

        if (credits>finalCredits)
        {
            credits = finalCredits;
            creditText.text = credits.ToString();
        }
      
    }

    /// <summary>
    /// The level achievements form one else-if chain keyed on levels 9, 19, 29, 39 and 49. Each
    /// PlayerPrefs key is set only inside a successful callback, so a failed report is tried again
    /// on a later completion of that level.
    /// </summary>
    private void CheckAchievements()
    {
        if (GameValues.Instance.CurrentLevelNum == 9 && !PlayerPrefs.HasKey("achievement_the_tourist"))
        {
            Social.ReportProgress(GameValues.achievement_the_tourist, 100.0f, (bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt("achievement_the_tourist", 1);
                    Debug.Log("Showing Achievement " + GameValues.achievement_the_tourist);
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Debug.Log("Achievement Failed. " + GameValues.achievement_the_tourist);
                }
            });
        }
        else if (GameValues.Instance.CurrentLevelNum == 19 && !PlayerPrefs.HasKey("achievement_the_traveller"))
        {
            Social.ReportProgress(GameValues.achievement_the_traveller, 100.0f, (bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt("achievement_the_traveller", 1);
                    Debug.Log("Showing Achievement " + GameValues.achievement_the_traveller);
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Debug.Log("Achievement Failed. " + GameValues.achievement_the_traveller);
                }
            });
        }
        else if (GameValues.Instance.CurrentLevelNum == 29 && !PlayerPrefs.HasKey("achievement_the_frequent_flyer"))
        {
            Social.ReportProgress(GameValues.achievement_the_frequent_flyer, 100.0f, (bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt("achievement_the_frequent_flyer", 1);
                    Debug.Log("Showing Achievement " + GameValues.achievement_the_frequent_flyer);
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Debug.Log("Achievement Failed. " + GameValues.achievement_the_frequent_flyer);
                }
            });
        }
        else if (GameValues.Instance.CurrentLevelNum == 39 && !PlayerPrefs.HasKey("achievement_globetrotter"))
        {
            Social.ReportProgress(GameValues.achievement_globetrotter, 100.0f, (bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt("achievement_globetrotter", 1);
                    Debug.Log("Showing Achievement " + GameValues.achievement_globetrotter);
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Debug.Log("Achievement Failed. " + GameValues.achievement_globetrotter);
                }
            });
        }
        else if (GameValues.Instance.CurrentLevelNum == 49 && !PlayerPrefs.HasKey("achievement_the_serial_flyer"))
        {
            Social.ReportProgress(GameValues.achievement_the_serial_flyer, 100.0f, (bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt("achievement_the_serial_flyer", 1);
                    Debug.Log("Showing Achievement " + GameValues.achievement_the_serial_flyer);
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Debug.Log("Achievement Failed. " + GameValues.achievement_the_serial_flyer);
                }
            });
        }

        // The credit achievements are an else-if pair. While the 1500 one is unearned and credits
        // reach 1500, the 10000 check is skipped in that call, so the higher one waits for a later
        // call.
        if (GameValues.Instance.currentCredits >=1500 && !PlayerPrefs.HasKey("achievement_penny_pincher"))
        {
            Social.ReportProgress(GameValues.achievement_penny_pincher, 100.0f, (bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt("achievement_penny_pincher", 1);
                    Debug.Log("Showing Achievement " + GameValues.achievement_penny_pincher);
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Debug.Log("Achievement Failed. " + GameValues.achievement_penny_pincher);
                }
            });
        }
        else if (GameValues.Instance.currentCredits >= 10000 && !PlayerPrefs.HasKey("achievement_the_greatest_thief"))
        {
            Social.ReportProgress(GameValues.achievement_the_greatest_thief, 100.0f, (bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt("achievement_the_greatest_thief", 1);
                    Debug.Log("Showing Achievement " + GameValues.achievement_the_greatest_thief);
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Debug.Log("Achievement Failed. " + GameValues.achievement_the_greatest_thief);
                }
            });
        }

        // A success stores the key, which blocks repeat reports, and opens the achievements UI.
        if (GameManager.clearedWithoutGettingSpotted && !PlayerPrefs.HasKey("achievement_the_silent_killer"))
        {
            Social.ReportProgress(GameValues.achievement_the_silent_killer, 100.0f, (bool success) =>
            {
                if (success)
                {
                    PlayerPrefs.SetInt("achievement_the_silent_killer", 1);
                    Debug.Log("Showing Achievement " + GameValues.achievement_the_silent_killer);
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Debug.Log("Achievement Failed. " + GameValues.achievement_the_silent_killer);
                }
            });
        }

    }
}
