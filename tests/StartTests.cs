/*
 * Covers the splash, the main menu and its panels: map paging, level buttons, continent unlocking,
 * the daily reward, the shop, options and outside links. Each test seeds PlayerPrefs or static
 * flags and starts through Host.Start or StartGame. It then feeds clicks, swipes, touches, keys
 * and waits through Run and checks the objects, texts, stored values and log lines that result.
 * StartGame reads values stored before it, so seeding must come first.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 12: the splash and the menu.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void Job01_splash_counts_down_fades_and_loads_the_menu()
    {
        Host.Start();
        // The splash has not left by 2.9 seconds, and the menu is loaded by 3.9.
        Assert.DoesNotContain("Scene Menu", Run("wait 2.9"));
        Assert.Contains("== Scene Menu", Run("wait 1"));
    }

    [Fact]
    public void Job02_menu_start_loads_values_signs_in_once_marks_the_reward_and_animates()
    {
        PlayerPrefs.SetInt("currentCredits", 700);
        // Credits stored beforehand appear in the menu, and the reward marker shows on a fresh
        // start.
        string log = StartGame();
        Assert.Equal("CR: 700", Text("CreditsText"));
        Assert.True(Find("RewardMarker").activeSelf);
        // Summing the two tiles' positions detects movement of either one.
        Vector3 tile = Find("BgTile0").transform.position + Find("BgTile1").transform.position;
        Run("wait 1");
        Assert.NotEqual(tile, Find("BgTile0").transform.position + Find("BgTile1").transform.position);
        // Visiting a level and returning reloads the menu, yet the combined log holds exactly one
        // sign-in line.
        log += Run("click Play\nwait 1\nclick 1\nwait 1\nclick Menu\nwait 1");
        Assert.Single(Regex.Matches(log, "Social Login: True"));
    }

    [Fact]
    public void Job03_remote_tuning_values_are_stored_and_reloaded()
    {
        StartGame();
        // The remote values arrive at version 2, with an interstitial frequency of 3 and level 1's
        // average of 10 moves.
        Assert.Equal(2, PlayerPrefs.GetInt("version"));
        Assert.Equal(3, GameValues.Instance.interstitialFrequency);
        Assert.Equal(10, GameValues.Instance.levelAverageMoves[0]);
    }

    [Fact]
    public void Job04_cross_promotion_shows_from_the_second_session_and_opens_its_store_page()
    {
        StartGame();
        // The first session counts 1 and shows no promotion.
        Assert.False(Find("CrossPromotion").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("gameplaySessions"));

        // checkSession makes the next start count the session again, bringing it to 2. From then
        // on the promotion shows one of the listed games, and opening it hides the panel.
        MyCrossPromotion.checkSession = true;
        StartGame();
        Assert.Equal(2, PlayerPrefs.GetInt("gameplaySessions"));
        Assert.True(Get<Canvas>("CrossPromotion").enabled);
        Assert.StartsWith("puzzle-", Get<RawImage>("PromoImage").texture.name);
        Assert.Matches("OpenURL: https://store.example/apps/puzzle-(one|two)", Run("click PromoOpen"));
        Assert.False(Find("CrossPromotion").activeSelf);
    }

    [Fact]
    public void Job05_localisation_follows_the_system_language()
    {
        // With French as the system language, the menu, the reward panel and the board all show
        // French text.
        Application.systemLanguage = SystemLanguage.French;
        StartGame();
        Assert.Equal("JOUER", Text("PlayLabel"));
        Run("click Reward");
        Assert.Equal("200 Crédit", Text("RewardText"));
        Run("click RewardClose\nclick Play\nwait 1\nclick 1\nwait 1");
        Assert.Equal("Déplace: 0", Text("MovesText"));
    }

    [Fact]
    public void Job06_the_map_pages_by_buttons_and_swipes_and_escape_goes_back_then_quits()
    {
        // Continent 1 is unlocked so the map can page to index 0. Previous moves from -1 to 0 and
        // then hides; swipe left returns to -1 and swipe right goes back to 0.
        PlayerPrefs.SetInt("continentsUnlocked1", 1);
        StartGame();
        Run("click Play\nwait 1");
        var menu = Get<MenuManagerScript>("MenuManager");
        Assert.True(Find("Maps").activeSelf);
        Assert.Equal(-1, menu.currentmap);
        Run("click Previous");
        Assert.Equal(0, menu.currentmap);
        Assert.False(Find("Previous").activeSelf);
        Run("swipe left\nwait 1");
        Assert.Equal(-1, menu.currentmap);
        Run("swipe right\nwait 1");
        Assert.Equal(0, menu.currentmap);
        // A raw drag, one phase per frame: the touch starts at x 540, stays at 240 for fifty moved
        // frames and ends. This 300-pixel leftward drag pages back to -1, just like swipe left.
        foreach (var phase in new[] { TouchPhase.Began }.Concat(Enumerable.Repeat(TouchPhase.Moved, 50)).Append(TouchPhase.Ended))
        {
            Input.SetTouch(new Touch { phase = phase, position = new Vector2(phase == TouchPhase.Began ? 540 : 240, 960) });
            Host.Frames(1);
        }
        Assert.Equal(-1, menu.currentmap);
        Run("key escape");
        Assert.False(Find("Maps").activeSelf);
        Assert.True(Find("Menu").activeSelf);
        Run("click Play\nwait 1");
        // Counts the frames the map background advances over 25 waits of 0.02 seconds, half a
        // second in all. The sixth character of the sprite name is taken as the frame of a
        // four-frame cycle, and adding 4 before the mod counts a wrap as one step, e.g. 3 to 0
        // gives (0 - 3 + 4) % 4 = 1.
        int frames = 0;
        for (int i = 0; i < 25; i++)
        {
            string before = Get<Image>("MapBG").sprite.name;
            Run("wait 0.02");
            frames += (Get<Image>("MapBG").sprite.name[5] - before[5] + 4) % 4;
        }
        Assert.InRange(frames, 4, 6);
        // The first escape closes the map and the second quits from the menu.
        Run("key escape");
        Assert.Contains("Application quits", Run("key escape"));
    }

    [Fact]
    public void Job07_level_buttons_lock_unlock_star_and_start_their_level_on_its_board()
    {
        // Finishing level 1 (index 0) unlocks only level 2, stars level 1 and marks dot 2 cleared.
        // Level 11 stays hidden while its continent is locked.
        PlayerPrefs.SetInt("levelCompleted0", 1);
        StartGame();
        Run("click Play\nwait 1");
        Assert.True(Get<Button>("2").interactable);
        Assert.False(Get<Button>("3").interactable);
        Assert.True(Find("Star1").activeSelf);
        Assert.False(Find("Star2").activeSelf);
        Assert.Equal("DotCleared", Get<Image>("Dot2").sprite.name);
        Assert.Equal("Dot", Get<Image>("Dot3").sprite.name);
        Assert.False(Find("11").activeSelf);
        Assert.Contains("Scene EasyLevel", Run("click 2\nwait 1"));
        Assert.Equal(2, GameValues.Instance.CurrentLevelNum);
        // 25 grid boxes make the 5 by 5 board.
        Assert.Equal(25, System.Linq.Enumerable.Count(Engine.Objects(), g => g.name.StartsWith("GridBox")));
    }

    [Fact]
    public void Job08_a_continent_unlocks_for_its_price_and_reveals_its_levels()
    {
        for (int i = 0; i < 10; i++) PlayerPrefs.SetInt("levelCompleted" + i, 1);
        // With the first continent done and 2000 credits, unlocking continent 1 costs 1500 and
        // leaves 500. The three-second wait covers the unlock, after which the lock is gone and
        // level 11 shows.
        PlayerPrefs.SetInt("currentCredits", 2000);
        StartGame();
        Run("click Play\nwait 1\nclick Lock1");
        Assert.Equal("1500", Text("UnlockPrice1"));
        Run("click UnlockYes1\nwait 3");
        Assert.Equal(500, PlayerPrefs.GetInt("currentCredits"));
        Assert.Equal(1, PlayerPrefs.GetInt("continentsUnlocked1"));
        Assert.False(Find("Lock1").activeSelf);
        Assert.True(Find("11").activeSelf);
        Assert.Equal("SouthAmerica", Get<Image>("SouthAmerica").sprite.name);
    }

    [Fact]
    public void Job09_the_daily_reward_is_collected_stored_and_counted_up()
    {
        StartGame();
        Run("click Reward");
        Assert.Equal("200 Credits", Text("RewardText"));
        Assert.True(Find("Day1Current").activeSelf);
        Run("click Day1Current");
        // The second click finds no active button, so the reward is paid only once. The shown
        // credits count up to 200 over two seconds.
        Assert.Contains("no active button", Run("click Day1Current"));
        Assert.Equal(200, PlayerPrefs.GetInt("currentCredits"));
        Assert.True(Find("Day1Collected").activeSelf);
        Assert.NotEqual("CR: 200", Text("RewardCredits"));
        Run("wait 2");
        Assert.Equal("CR: 200", Text("RewardCredits"));
        // Closing the panel after collecting hides the marker.
        Run("click RewardClose");
        Assert.False(Find("RewardMarker").activeSelf);
    }

    [Fact]
    public void Job10_the_shop_opens_and_its_purchases_end_unpaid()
    {
        StartGame();
        Run("click Shop");
        Assert.True(Find("Store").activeSelf);
        // Without paying set, every purchase fails and grants nothing.
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '500credits'", Run("click SmallCredit"));
        Assert.Contains("'noads'", Run("click NoAds"));
        Assert.Equal(0, GameValues.Instance.currentCredits);
        Assert.False(GameValues.Instance.adsRemoved);
        // The level map's credit button opens the same store.
        Run("click StoreClose\nclick Play\nwait 1\nclick CreditButton");
        Assert.True(Find("Store").activeSelf);
    }

    [Fact]
    public void Job11_options_switch_and_keep_music_and_sound()
    {
        StartGame();
        Run("click Options\nwait 0.5");
        Assert.True(Find("MusicOn").activeSelf);
        // Both toggles are stored as 0, which turns off the camera's audio source and silences
        // button clicks, including in a loaded level. Switching them back restores both.
        Run("click MusicOn\nclick SoundOn");
        Assert.Equal(0, PlayerPrefs.GetInt("musicOn"));
        Assert.Equal(0, PlayerPrefs.GetInt("soundOn"));
        Assert.False(Get<AudioSource>("Main Camera").enabled);
        Assert.DoesNotContain("Sound:", Run("click OptionsClose\nclick Shop"));
        Run("click StoreClose\nclick Play\nwait 1\nclick 1\nwait 1");
        Assert.False(Get<AudioSource>("Main Camera").enabled);
        Run("click Menu\nwait 1\nclick Options\nwait 0.5");
        Assert.True(Find("MusicOff").activeSelf);
        Assert.Contains("Sound: ButtonClick", Run("click MusicOff\nclick SoundOff\nclick Shop"));
        Assert.True(Get<AudioSource>("Main Camera").enabled);
    }

    [Fact]
    public void Job12_links_open_their_pages_and_the_leaderboard_shows()
    {
        StartGame();
        Assert.Contains("OpenURL: http://social.example/game_facebook", Run("click Facebook"));
        Assert.Contains("OpenURL: http://social.example/game_twitter", Run("click Twitter"));
        Assert.Contains("OpenURL: https://links.games.example/rate-us", Run("click RateUs"));
        Assert.Contains("OpenURL: https://links.games.example/more-games", Run("click MoreGames"));
        // The seeded score lets the leaderboard log show its value.
        PlayGamesPlatform.Instance.scores["board"] = 5;
        Assert.Contains("Play Games: leaderboard board 5", Run("click Leaderboard"));
    }
}
