/*
 * Checks the rules behind the jobs: scoring and replay credits, continent locks, the daily reward
 * streak, remote tuning values, the cross-promotion list, board movement, guard and camera turns,
 * and purchases and ads. Values are read from storage at start, so most tests seed PlayerPrefs or
 * static fields first and then call StartGame or PlayLevel. Tests that change GameValues.Instance
 * directly do so after the start that loads it. Complete, Reward and PromotionList wrap this
 * seed-then-start sequence, and the first two return the text that the assertions compare.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Board pieces sit on whole grid cells, so for example Right then Up from the start gives
    /// (1,1,0).
    /// </summary>
    static Vector3 At(string name) => Find(name).transform.position;

    // ---- results

    string Complete(int moves)
    {
        // Sets the move count and enables LevelComplete directly, skipping play. Three seconds let
        // the count-up finish, and the result is the score and the credits joined by a space.
        GameValues.gameMoves = moves;
        Run("load Infiltrate");
        Get<LevelComplete>("LevelManager").enabled = true;
        Run("wait 3");
        return Text("Score") + " " + Text("CreditsEarned");
    }

    [Fact]
    public void Level_complete_scores_against_par_and_halves_a_replay()
    {
        StartGame();
        GameValues.Instance.CurrentLevelNum = 1;
        // Against level 1's average of 10 moves, 15 moves score 2000 and 9 moves score the full
        // 10000. The second completion is a replay, so its credits halve from 350 to 175, and 350
        // + 175 = 525 is stored.
        Assert.Equal("2000 350", Complete(15));
        Assert.Equal("10000 175", Complete(9));
        Assert.Equal(525, PlayerPrefs.GetInt("currentCredits"));
    }

    [Fact]
    public void The_last_level_shows_more_levels_instead_of_the_complete_screen()
    {
        StartGame();
        // Level 50 is the last: its win shows MoreLevels instead of the complete canvas and is
        // stored under index 49.
        GameValues.Instance.CurrentLevelNum = 50;
        Run("load Infiltrate\ntap\ntap\ntap\ntap\nwait 5");
        Assert.True(Find("MoreLevels").activeSelf);
        Assert.False(Find("LevelCompleteCanvas").activeSelf);
        Assert.Contains("== Scene Menu", Run("click MoreLevelsMenu\nwait 1"));
        Assert.Equal(1, PlayerPrefs.GetInt("levelCompleted49"));
    }

    [Fact]
    public void Next_level_stops_at_a_locked_continent_and_goes_on_past_an_unlocked_one()
    {
        StartGame();
        // Level 10 closes the first continent. With continent 1 locked, Next returns to the menu
        // map at -1 and keeps the level number; once continent 1 is unlocked, Next starts level
        // 11.
        GameValues.Instance.CurrentLevelNum = 10;
        GameValues.gameMoves = 5;
        Run("load Infiltrate");
        // Showing the canvas directly reaches the Next button without playing.
        Find("LevelCompleteCanvas").SetActive(true);
        Assert.Contains("== Scene Menu", Run("click Next\nwait 1"));
        Assert.Equal(10, GameValues.Instance.CurrentLevelNum);
        Assert.True(Find("Maps").activeSelf);
        Assert.Equal(-1, Get<MenuManagerScript>("MenuManager").currentmap);

        GameValues.Instance.continentsUnlocked[1] = 1;
        Run("load Infiltrate");
        Find("LevelCompleteCanvas").SetActive(true);
        Assert.Contains("== Scene EasyLevel", Run("click Next\nwait 1"));
        Assert.Equal("Level: 11", Text("LevelText"));
    }

    // ---- level select and continents

    [Fact]
    public void A_level_of_the_next_continent_needs_both_the_last_level_and_the_unlock()
    {
        // All ten levels of the first continent are done but continent 1 is not unlocked, so
        // button 11 stays hidden. StartGame runs again after each PlayerPrefs change so the new
        // values are read.
        for (int i = 0; i < 10; i++) PlayerPrefs.SetInt("levelCompleted" + i, 1);
        StartGame();
        Run("click Play\nwait 1");
        Assert.False(Find("11").activeSelf);

        // The reverse case: continent 1 is unlocked but level index 9 is undone, and button 11 is
        // still hidden.
        PlayerPrefs.SetInt("levelCompleted9", 0);
        PlayerPrefs.SetInt("continentsUnlocked1", 1);
        StartGame();
        Run("click Play\nwait 1");
        Assert.False(Find("11").activeSelf);
    }

    [Fact]
    public void Unlocking_a_continent_is_refused_out_of_order_before_its_checkpoint_and_without_credits()
    {
        // With nine of ten levels done and 1000 credits, Lock2 is refused because continent 1 is
        // still locked, and Lock1 is refused because the last level is undone, so no unlock panel
        // opens.
        for (int i = 0; i < 9; i++) PlayerPrefs.SetInt("levelCompleted" + i, 1);
        PlayerPrefs.SetInt("currentCredits", 1000);
        StartGame();
        Run("click Play\nwait 1\nclick Lock2");
        Assert.Equal("Unlock Previous Continent", Text("LockingErrorText"));
        Run("click LockingErrorOkay\nclick Lock1");
        Assert.Equal("Complete all the previous levels", Text("LockingErrorText"));
        Assert.False(Find("UnlockPanel1").activeSelf);

        // Marking level index 9 done in memory lets the panel open, but 1000 credits fall short of
        // the 1500 price, so nothing is spent or unlocked.
        GameValues.Instance.levelCompleted[9] = 1;
        Run("click LockingErrorOkay\nclick Lock1\nclick UnlockYes1");
        Assert.True(Find("InsufficientCredits").activeSelf);
        Assert.Equal(1000, GameValues.Instance.currentCredits);
        Assert.Equal(0, GameValues.Instance.continentsUnlocked[1]);
    }

    // ---- daily reward

    string Reward(DateTime last, int days)
    {
        // Stores the last collection date in DateTime.ToBinary form along with the streak length.
        // It then clears both static reward flags so the new start compares the dates again
        // instead of reusing an earlier result.
        PlayerPrefs.SetString("lastDate", last.ToBinary().ToString());
        PlayerPrefs.SetInt("daysRewarded", days);
        MenuManagerScript.rewardChecked = false;
        MenuManagerScript.rewardCollected = false;
        StartGame();
        Run("click Reward");
        return Text("RewardText");
    }

    [Fact]
    public void The_reward_streak_grows_on_the_next_day_restarts_after_a_gap_and_wraps_after_five()
    {
        // Collected yesterday after two days, the streak grows to day 3, worth 500. A three-day
        // gap restarts it at 200, and yesterday after five days wraps it back to 200.
        Assert.Equal("500 Credits", Reward(DateTime.Now.AddDays(-1), 2));
        Assert.True(Find("Day3Current").activeSelf);
        Assert.Equal("200 Credits", Reward(DateTime.Now.AddDays(-3), 2));
        Assert.Equal("200 Credits", Reward(DateTime.Now.AddDays(-1), 5));

        PlayerPrefs.SetInt("daysRewarded", 2);
        // With rewardChecked set, the start keeps the static dates written by reflection. These
        // fall one day apart across a month boundary, which still counts as the next day, so day 3
        // pays 500.
        MenuManagerScript.rewardChecked = true;
        typeof(MenuManagerScript).GetField("oldDate", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new DateTime(2026, 1, 31));
        typeof(MenuManagerScript).GetField("currentDate", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new DateTime(2026, 2, 1));
        StartGame();
        Run("click Reward");
        Assert.Equal("500 Credits", Text("RewardText"));
    }

    [Fact]
    public void The_same_day_shows_the_reward_collected_and_the_same_day_of_another_month_is_a_new_day()
    {
        // Collected today: no marker shows, and day 1 appears as collected rather than current.
        Reward(DateTime.Now, 3);
        Assert.False(Find("RewardMarker").activeSelf);
        Assert.True(Find("Day1Collected").activeSelf);
        Assert.False(Find("Day1Current").activeSelf);

        // The same day number a month ago is not today, so the marker returns and day 1 is offered
        // again.
        Reward(DateTime.Now.AddMonths(-1), 3);
        Assert.True(Find("RewardMarker").activeSelf);
        Assert.True(Find("Day1Current").activeSelf);
    }

    [Fact]
    public void Reopening_the_panel_keeps_the_stored_streak_and_a_later_menu_visit_still_offers_the_reward()
    {
        // Only lastDate is seeded, and going through a level and back to the menu still offers day
        // 1.
        PlayerPrefs.SetString("lastDate", DateTime.Now.AddDays(-1).ToBinary().ToString());
        PlayLevel(1);
        Run("click Menu\nwait 1\nclick Reward");
        Assert.True(Find("Day1Current").activeSelf);

        Reward(DateTime.Now.AddDays(-1), 2);
        // Closing and reopening the panel must not run the streak again: the stored count reads 3
        // and day 1 shows as collected.
        Run("click RewardClose\nclick Reward");
        Assert.Equal(3, PlayerPrefs.GetInt("daysRewarded"));
        Assert.True(Find("Day1Collected").activeSelf);
    }

    // ---- remote tuning values

    [Fact]
    public void Tuning_values_are_not_applied_again_for_a_version_that_is_not_newer()
    {
        // A stored version of 2 is not older than the remote one, so nothing is written and
        // interstitialFrequency keeps 2 rather than the 3 an applied update gives.
        PlayerPrefs.SetInt("version", 2);
        StartGame();
        Assert.False(PlayerPrefs.HasKey("interstitialFrequency"));
        Assert.Equal(2, GameValues.Instance.interstitialFrequency);
    }

    [Fact]
    public void A_stored_power_up_count_is_kept_while_the_keys_after_it_are_written()
    {
        // The count already stored for PowerUp_Invisible survives, while later values are still
        // written: the gun count, level 1's average moves and continent 1's price.
        PlayerPrefs.SetInt("PowerUp_Invisible", 9);
        StartGame();
        Assert.Equal(9, GameValues.Instance.PowerUp_Invisible);
        Assert.Equal(3, GameValues.Instance.PowerUp_Gun);
        Assert.Equal(10, PlayerPrefs.GetInt("levelAverageMoves0"));
        Assert.Equal(1500, GameValues.Instance.creditsToUnlockContinent[1]);
    }

    [Fact]
    public void Offline_the_default_file_from_resources_is_applied()
    {
        // With no folder set, the bundled defaults apply: version 1, an average of 8, a gun count
        // of 5, and the one-time check marked done.
        WWW.folder = null;
        StartGame();
        Assert.Equal(1, PlayerPrefs.GetInt("version"));
        Assert.Equal(8, PlayerPrefs.GetInt("levelAverageMoves0"));
        Assert.Equal(5, GameValues.Instance.PowerUp_Gun);
        Assert.True(ConfigPlayerPrefs.oneTimeCheck);
    }

    // ---- cross promotion list

    void PromotionList(string text)
    {
        // A new folder per call keeps tests apart. Its layout mirrors the host and path of the
        // list and image addresses, and the image is an empty file named a.png.
        string folder = Path.Combine(Path.GetTempPath(), "promo-" + Guid.NewGuid());
        string file = Path.Combine(folder, "promo.example", "CrossPromotion", "Android", "CrossPromotion_Android.txt");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
        Directory.CreateDirectory(Path.Combine(folder, "promo.example", "images"));
        File.WriteAllText(Path.Combine(folder, "promo.example", "images", "a.png"), "");
        WWW.folder = folder;
        // One stored session makes this start the second, which is when the promotion shows.
        PlayerPrefs.SetInt("gameplaySessions", 1);
        StartGame();
    }

    [Fact]
    public void A_disabled_line_stops_the_promotion()
    {
        // A disabled line turns the promotion off even when a valid store and image pair is
        // present.
        PromotionList("storeUrl=https://store.example/a\nimageUrl=https://promo.example/images/a.png\ndisabled\n");
        Assert.False(Get<Canvas>("CrossPromotion").enabled);
    }

    [Fact]
    public void Store_and_image_lines_pair_up_within_the_shorter_list()
    {
        // Three store lines and one image line make a single pair from the first of each. Spaces
        // around = are accepted and a line without a key is skipped.
        PromotionList("storeUrl = https://store.example/a\nstoreUrl=https://store.example/b\nno pair here\nimageUrl=https://promo.example/images/a.png\nstoreUrl=https://store.example/c\n");
        Assert.True(Get<Canvas>("CrossPromotion").enabled);
        Assert.Equal("a.png", Get<RawImage>("PromoImage").texture.name);
        Assert.Contains("OpenURL: https://store.example/a", Run("click PromoOpen"));
    }

    [Fact]
    public void Closing_the_promotion_hides_it_without_opening_the_store()
    {
        // Uses the default list; closing hides the promotion and logs no URL.
        PlayerPrefs.SetInt("gameplaySessions", 1);
        StartGame();
        Assert.True(Get<Canvas>("CrossPromotion").enabled);
        Assert.DoesNotContain("OpenURL", Run("click PromoClose"));
        Assert.False(Find("CrossPromotion").activeSelf);
    }

    // ---- the board

    [Fact]
    public void The_player_stays_inside_the_board_and_out_of_walls_and_the_buttons_come_back()
    {
        PlayLevel(1);
        // Moving off the board from (0,0) changes nothing, counts no move and leaves the buttons
        // usable.
        Run(Moves("Left", "Down"));
        Assert.Equal(new Vector3(0, 0, 0), At("Player"));
        Assert.Equal("Moves: 0", Text("MovesText"));
        Assert.True(Get<Button>("Up").interactable);
        // A wall added at (0,1) blocks Up the same way, and Right then Up goes around it to (1,1).
        GameValues.Instance.AllWallPositions.Add(new Vector3(0, 1, 0));
        Run(Moves("Up"));
        Assert.Equal(new Vector3(0, 0, 0), At("Player"));
        Run(Moves("Right", "Up"));
        Assert.Equal(new Vector3(1, 1, 0), At("Player"));
    }

    [Fact]
    public void The_player_stops_at_the_top_and_right_edges()
    {
        PlayLevel(1);
        // Five Ups stop at row 4 with four moves counted, so neither the blocked Up nor the HideMe
        // click adds a move.
        Run(Moves("Up", "Up") + "\nclick HideMe\n" + Moves("Up", "Up", "Up"));
        Assert.Equal(new Vector3(0, 4, 0), At("Player"));
        Assert.Equal("Moves: 4", Text("MovesText"));
        // Restart returns the player to (0,0), and five Rights stop at column 4, again with four
        // moves.
        Run("click Restart\nwait 1\n" + Moves("Right", "Right", "Right", "Right", "Right"));
        Assert.Equal(new Vector3(4, 0, 0), At("Player"));
        Assert.Equal("Moves: 4", Text("MovesText"));
    }

    [Fact]
    public void A_guard_spends_a_move_turning_at_its_bound_and_a_revive_undoes_the_turn()
    {
        PlayLevel(1);
        // After three waits the guard stands at (2,4) facing 0 degrees with guardDirection false.
        // Reviving sets it back to true and 180 degrees. The next wait is spent turning, so the
        // guard stays at (2,4), and the one after moves it to (1,4).
        Run(Moves("Wait", "Wait", "Wait") + "\nwait 0.5");
        var guard = Get<GuardVision>("Guard");
        Assert.Equal(new Vector3(2, 4, 0), At("Guard"));
        Assert.False(guard.guardDirection);
        Assert.Equal(0, Find("Guard").transform.eulerAngles.y, 1);
        // Showing the revive screen directly reaches the Revive button without a loss.
        Find("ReviveScreen").SetActive(true);
        Run("click Revive\nwait 1");
        Assert.True(guard.guardDirection);
        Assert.Equal(180, Find("Guard").transform.eulerAngles.y, 1);
        Run(Moves("Wait") + "\nwait 0.5");
        Assert.Equal(new Vector3(2, 4, 0), At("Guard"));
        Run(Moves("Wait") + "\nwait 0.5");
        Assert.Equal(new Vector3(1, 4, 0), At("Guard"));
    }

    [Fact]
    public void A_camera_turns_back_at_an_obstacle_and_the_slow_camera_turns_every_third_move()
    {
        PlayLevel(1);
        var text = Find("SlowCameraText(Clone)").GetComponent<TextMesh>();
        // After two waits Camera1 is at 90 degrees, the slow camera text reads 1 and the slow
        // camera has not turned. The third wait turns Camera1 back to 45 on its way to -45, sets
        // the text to 3 and turns the slow camera to 315, which is -45.
        Run(Moves("Wait", "Wait"));
        Assert.Equal(90, Find("Camera1").transform.eulerAngles.z, 1);
        Assert.Equal("1", text.text);
        Assert.Equal(0, Find("SlowCamera").transform.eulerAngles.z, 1);
        Run(Moves("Wait"));
        Assert.Equal(45, Find("Camera1").transform.eulerAngles.z, 1);
        Assert.Equal(-45, Get<CameraVisionController>("Camera1").targetangle);
        Assert.Equal("3", text.text);
        Assert.Equal(315, Find("SlowCamera").transform.eulerAngles.z, 1);
    }

    // ---- stored values, purchases and ads

    [Fact]
    public void A_paid_purchase_grants_its_pack_and_stores_it()
    {
        // Purchases succeed while paying is set. The gun count starts from 0 so the pack's 10 is
        // seen alone, and the invisibility total is also written to PlayerPrefs.
        UnityPurchasing.paying = true;
        PlayLevel(1);
        GameValues.Instance.PowerUp_Gun = 0;
        Run("click Gun\nclick Tranq1\nclick Invisibility3\nclick UltimateHeist");
        Assert.Equal(10, GameValues.Instance.PowerUp_Gun);
        Assert.Equal(53, GameValues.Instance.PowerUp_Invisible);
        Assert.Equal(53, PlayerPrefs.GetInt("PowerUp_Invisible"));
        // The credit and no-ads packs are bought from the menu shop, which is reached through the
        // Menu scene.
        Run("click Menu\nwait 1\nclick Shop\nclick BigCredit\nclick NoAds");
        Assert.Equal(2000, PlayerPrefs.GetInt("currentCredits"));
        Assert.True(GameValues.Instance.adsRemoved);
    }

    [Fact]
    public void An_interstitial_is_requested_again_after_one_closes()
    {
        StartGame();
        Assert.Contains("AdMob: interstitial shows", Printed(() => AdMobManager.adm.ShowAd()));
        // The wait lets the shown interstitial close, after which another one is loaded and can be
        // shown.
        Run("wait 0.1");
        Assert.Contains("AdMob: interstitial shows", Printed(() => AdMobManager.adm.ShowAd()));
    }

    [Fact]
    public void The_game_is_held_while_a_rewarded_ad_shows()
    {
        PlayLevel(1);
        // Time stands still while the rewarded ad shows and resumes once it ends.
        AdsManager.instance.ShowAd(string.Empty);
        Assert.Equal(0f, Time.timeScale);
        Run("wait 0.1");
        Assert.Equal(1f, Time.timeScale);
    }
}
