/*
 * Drives the two minigames, the level-complete and lose screens and a few animated screen parts
 * through scripted input, then checks scenes, texts, stored values and logged platform calls. Each
 * test starts from level 1 through PlayLevel and walks the board with Win to reach a minigame,
 * which it then plays with taps or answer clicks. Infiltrate and NumberSmash differ only in the
 * static MiniGameTurn flag, which is set before the walk. Static GameManager fields such as
 * lastUsedRevive and adCount are set between steps to steer what the next failure or win does, so
 * they must stay ahead of the Run calls they affect.
 */
using GooglePlayGames;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Jobs 24 to 29: the minigames, the results and the small screen parts.</summary>
public class MinigameTests : GameTest
{
    /// <summary>
    /// Four Rights then four Ups take the player from (0,0) to the far corner of the 5 by 5 board,
    /// eight moves in all, which the complete screen later reports as TotalMoves; the trailing wait
    /// gives the next scene time to load.
    /// </summary>
    static readonly string Win = Moves("Right", "Right", "Right", "Right", "Up", "Up", "Up", "Up") + "\nwait 3";

    /// <summary>
    /// MiniGameTurn is left as it is, so the walk ends in Infiltrate; both logs are joined so
    /// callers can look for the scene header.
    /// </summary>
    string Infiltrate() => PlayLevel(1) + Run(Win);

    string NumberSmash()
    {
        PlayLevel(1);
        // Set after PlayLevel and before the walk, so the finished level leads into NumberSmash
        // instead of Infiltrate.
        GameManager.MiniGameTurn = true;
        return Run(Win);
    }

    string Answer(bool right)
    {
        // An answer counts as right when its text equals the question text. With right true the
        // first of the nine matching buttons is clicked, and with right false the first differing
        // one; if none fits, nothing is clicked and the log is empty.
        string question = Text("Question");
        for (int i = 0; i < 9; i++)
            if ((Text("Answer" + i) == question) == right) return Run("click Answer" + i);
        return "";
    }

    void HitObstacle()
    {
        var obstacle = Find("obstacle1");
        // Places obstacle1 at x 0 and height 250, and the two taps lift the player into it during
        // the one-second wait.
        obstacle.transform.position = new Vector3(0, 250, 0);
        obstacle.GetComponent<InflaterObstacle>().f = 0;
        Run("tap\ntap\nwait 1");
    }

    [Fact]
    public void Job24_infiltrate_taps_lift_the_player_past_the_drifting_obstacles_and_win()
    {
        Assert.Contains("== Scene Infiltrate", Infiltrate());
        // The timer starts at 10, and the obstacles drift on their own, so obstacle1's x must
        // change within half a second.
        Assert.Equal("10", Text("TimeText2"));
        float x = Find("obstacle1").transform.position.x;
        Run("wait 0.5");
        Assert.NotEqual(x, Find("obstacle1").transform.position.x);
        // Four taps and just over a second bring the timer down to 9. GreatJob shows a second
        // later and the complete canvas 2.5 seconds after that.
        string log = Run("tap\ntap\ntap\ntap\nwait 1.05");
        Assert.Equal("9", Text("TimeText2"));
        log += Run("wait 1");
        Assert.True(Find("GreatJob").activeSelf);
        log += Run("wait 2.5");
        Assert.True(Find("LevelCompleteCanvas").activeSelf);
        Assert.True(Get<LevelComplete>("LevelManager").enabled);
        Assert.Contains("Analytics: MainGameplay_InfiltrateWin", log);
        Assert.Equal(100.0, PlayGamesPlatform.Instance.achievements["YOUR_ACHIEVEMENT_ID_HACKED"]);
        // The extra wait lets the complete screen count its ad, leaving adCount at 1.
        Run("wait 2");
        Assert.Equal(1, GameManager.adCount);
    }

    [Fact]
    public void Job24_an_obstacle_hit_or_the_time_running_out_offers_a_revive_or_loses()
    {
        Infiltrate();
        HitObstacle();
        // A hit plays the destroy animation and offers a revive, and the offer stays up through 11
        // seconds without falling through to the lose scene.
        Assert.Equal("InfiltrateDestroy", Get<Animator>("Player").state);
        Assert.True(Find("ReviveScreen").activeSelf);
        Assert.DoesNotContain("Scene Loose", Run("wait 11"));
        Assert.True(Find("ReviveScreen").activeSelf);

        // With lastUsedRevive at 1 the reloaded game makes no revive offer, so running out of time
        // goes straight to the lose scene.
        GameManager.lastUsedRevive = 1;
        Assert.Contains("== Scene Infiltrate", Run("load Infiltrate"));
        Assert.Contains("== Scene Loose", Run("tap\nwait 11"));
    }

    [Fact]
    public void Job25_number_smash_wins_after_ten_right_answers()
    {
        Assert.Contains("== Scene NumberSmash", NumberSmash());
        // Questions are single digits from 1 to 9.
        Assert.Matches("^[1-9]$", Text("Question"));
        // Nine right answers are not enough; only the tenth logs the win and shows GreatJob.
        for (int i = 0; i < 9; i++) Answer(true);
        Assert.False(Find("GreatJob").activeSelf);
        string log = Answer(true);
        Assert.Contains("Analytics: MainGameplay_NumberSmashWin", log);
        Assert.True(Find("GreatJob").activeSelf);
        Run("wait 3");
        Assert.True(Find("LevelCompleteCanvas").activeSelf);
        Assert.Equal(100.0, PlayGamesPlatform.Instance.achievements["YOUR_ACHIEVEMENT_ID_SMASHED"]);
    }

    [Fact]
    public void Job25_a_wrong_answer_or_the_time_bar_running_out_offers_a_revive()
    {
        NumberSmash();
        // A single wrong answer offers a revive at once.
        Answer(false);
        Assert.True(Find("ReviveScreen").activeSelf);
        Run("click MiniRevive\nwait 0.1");
        // Setting -1 lets the revive screen appear again. The right answer restarts the time bar,
        // which outlasts 5 seconds but runs out within 10.
        GameManager.lastUsedRevive = -1;
        Answer(true);
        Run("wait 5");
        Assert.False(Find("ReviveScreen").activeSelf);
        Run("wait 5");
        Assert.True(Find("ReviveScreen").activeSelf);
    }

    [Fact]
    public void Job26_minigame_revive_shows_an_ad_and_reloads_a_running_game_and_giving_up_loses()
    {
        Infiltrate();
        HitObstacle();
        // Reviving first shows a rewarded ad and then reloads Infiltrate with the revive screen
        // hidden.
        string log = Run("click MiniRevive\nwait 0.1");
        Assert.Contains("Unity Ads: rewarded ad shows", log);
        Assert.Contains("== Scene Infiltrate", log);
        Assert.False(Find("ReviveScreen").activeSelf);
        // The reloaded game responds normally: one tap lifts the player above 100 and the timer
        // ticks from 10 to 9.
        Run("tap\nwait 1.05");
        Assert.True(Get<RectTransform>("Player").anchoredPosition.y > 100);
        Assert.Equal("9", Text("TimeText2"));
        GameManager.lastUsedRevive = -1;
        Run("wait 9");
        Assert.True(Find("ReviveScreen").activeSelf);
        // Giving up logs the loss and loads the lose scene.
        log = Run("click MiniLoose\nwait 1");
        Assert.Contains("Analytics: MainGameplay_InfiltrateLose", log);
        Assert.Contains("== Scene Loose", log);
    }

    [Fact]
    public void Job27_level_complete_counts_up_stores_reports_and_moves_on()
    {
        Infiltrate();
        // At 4.3 seconds the credits are still counting up. Three more seconds settle them at 350,
        // with a score of 10000 for the eight-move walk.
        Run("tap\ntap\ntap\ntap\nwait 4.3");
        Assert.NotEqual("350", Text("CreditsEarned"));
        Run("wait 3");
        Assert.Equal("10000", Text("Score"));
        Assert.Equal("350", Text("CreditsEarned"));
        Assert.Equal("8", Text("TotalMoves"));
        // Level 1 is stored under index 0, and the credits total reads 400 after this win.
        Assert.Equal(1, PlayerPrefs.GetInt("levelCompleted0"));
        Assert.Equal(400, PlayerPrefs.GetInt("currentCredits"));
        Assert.Equal(10000, PlayGamesPlatform.Instance.scores["YOUR_LEADERBOARD_ID_LEVELS_COMPLETED"]);
        Assert.Contains("== Scene EasyLevel", Run("click Next\nwait 1"));
        Assert.Equal("Level: 2", Text("LevelText"));
    }

    [Fact]
    public void Job27_rate_us_shows_on_every_fifth_ad_and_the_other_buttons_leave()
    {
        Infiltrate();
        // With adCount at 5 the complete screen shows the rate-us panel, and accepting it opens
        // the rating page and stores RateUsYes as 1.
        GameManager.adCount = 5;
        Run("tap\ntap\ntap\ntap\nwait 7");
        Assert.True(Find("RateUsPanel").activeSelf);
        Assert.Contains("OpenURL: https://links.games.example/rate-us", Run("click RateUsYes"));
        Assert.Equal(1, PlayerPrefs.GetInt("RateUsYes"));
        Assert.Contains("== Scene EasyLevel", Run("click Retry\nwait 1"));
        // Clearing MiniGameTurn makes the next walk end in Infiltrate again. After that second win
        // the rate-us panel stays hidden.
        GameManager.MiniGameTurn = false;
        Run(Win + "\ntap\ntap\ntap\ntap\nwait 7");
        Assert.False(Find("RateUsPanel").activeSelf);
        Assert.Contains("== Scene Menu", Run("click LevelSelect\nwait 1"));
        Assert.True(Find("Maps").activeSelf);
    }

    [Fact]
    public void Job28_the_lose_screen_gives_no_credits_and_shows_an_interstitial_every_nth_time()
    {
        PlayLevel(1);
        // lastUsedRevive at 1 skips the revive offer, so four Ups end in a loss. Starting from
        // adCount 1, the first loss shows no interstitial and the second one, after Retry, does.
        GameManager.lastUsedRevive = 1;
        GameManager.adCount = 1;
        string log = Run(Moves("Up", "Up", "Up", "Up") + "\nwait 4");
        Assert.Contains("== Scene Loose", log);
        // A loss earns nothing and leaves the held credits at 0.
        Assert.Equal("0", Text("CreditsEarned"));
        Assert.Equal(0, GameValues.Instance.currentCredits);
        Assert.DoesNotContain("AdMob: interstitial shows", log);
        Assert.Contains("== Scene EasyLevel", Run("click Retry\nwait 1"));
        log = Run(Moves("Up", "Up", "Up", "Up") + "\nwait 5");
        Assert.Contains("AdMob: interstitial shows", log);
        Assert.Contains("== Scene Menu", Run("click MainMenu\nwait 1"));
    }

    [Fact]
    public void Job29_small_screen_parts_show_credits_text_and_hints()
    {
        Infiltrate();
        Run("tap\ntap\ntap\ntap\nwait 1.75");
        Assert.True(Find("GreatJob").activeSelf);
        // The text is typed out: fewer than three characters after 1.75 seconds, and the full
        // phrase two seconds later.
        Assert.True(Text("GreatJobText").Length < 3);
        Run("wait 2");
        Assert.Equal("GREAT JOB", Text("GreatJobText"));
        Run("wait 0.6");
        Assert.True(Find("Next").activeInHierarchy);
        // Next is visible before its animator starts; the animator starts within another second.
        Assert.False(Get<Animator>("Next").enabled);
        Run("wait 1");
        Assert.True(Get<Animator>("Next").enabled);

        // In the new level the Up button animates as a hint until a move is made, here Wait.
        Run("click Next\nwait 1\nwait 3");
        Assert.True(Get<Animator>("Up").enabled);
        Run("click Wait");
        Assert.False(Get<Animator>("Up").enabled);

        Run("click Menu\nwait 1\nclick Play\nwait 1");
        // The map background is animated, so its sprite changes within 0.1 seconds.
        string frame = Get<UnityEngine.UI.Image>("MapBG").sprite.name;
        Run("wait 0.1");
        Assert.NotEqual(frame, Get<UnityEngine.UI.Image>("MapBG").sprite.name);
        // The credit button opens the store showing the 400 credits held after the win.
        Run("click CreditButton");
        Assert.Equal("400", Text("StoreCredits"));
    }
}
