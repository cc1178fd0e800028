/*
 * These tests play level 1, and for two tests a larger level, by writing move and click scripts
 * for Run. They then check positions, texts, sprite names, PlayerPrefs keys and the output log.
 * Moves builds the script lines for a list of moves, and PlayLevel comes from GameTest like Find,
 * Get, Text and Run. The expected numbers are tied to level 1's layout: the player starts at
 * (0,0), a guard walks along row 4, the door button lies at (4,0) and the finish is reached by
 * Win.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 13 to 23: a level.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Four moves right and then four up take the player from (0,0) to the finish; these are the
    /// eight moves that gameMoves must show in Job21.
    /// </summary>
    static readonly string Win = Moves("Right", "Right", "Right", "Right", "Up", "Up", "Up", "Up");
    static Vector3 At(string name) => Find(name).transform.position;

    [Fact]
    public void Job13_a_level_starts_with_its_layout_texts_counters_and_tutorial()
    {
        PlayLevel(1);
        Assert.Equal("Moves: 0", Text("MovesText"));
        Assert.Equal("Level: 1", Text("LevelText"));
        // The invisibility power-up starts at 3. HideMe lowers it to 2, and the free pack in Job22
        // adds two, giving 5.
        Assert.Equal("3", Text("InvisibleCounter"));
        Assert.True(Find("Tutorial0").activeSelf);
        Assert.Equal(new Vector3(0, 0, 0), At("Player"));
        Assert.Equal(2, GameValues.Instance.AllWallPositions.Count);
        Assert.Equal(2, Get<GameManager>("GameManager").AllCams.Count);
        // The slow camera's label counts down once per move: 3 here, 2 after one move in Job14.
        Assert.Equal("3", Find("SlowCameraText(Clone)").GetComponent<TextMesh>().text);
    }

    [Theory]
    [InlineData(21, 6)]
    [InlineData(41, 8)]
    public void Job13_medium_and_expert_buttons_play_their_level_on_a_bigger_board(int level, int n)
    {
        // The completion and unlock keys are written before PlayLevel, so any progress check made
        // when the level loads already sees them.
        foreach (int i in new[] { 9, 19, 29, 39 }) PlayerPrefs.SetInt("levelCompleted" + i, 1);
        for (int i = 1; i <= 4; i++) PlayerPrefs.SetInt("continentsUnlocked" + i, 1);
        PlayLevel(level);
        // The board is n by n tiles: 36 boxes for level 21 and 64 for level 41.
        Assert.Equal(n * n, Engine.Objects().Count(g => g.name.StartsWith("GridBox")));
        Assert.True(Find("Border" + n).activeSelf);
        Assert.Equal(At("finish"), GameValues.Instance.GameFinishPosition);
        // Running n-1 tiles right and n-1 tiles up crosses the board from the player's corner to
        // the finish, for example 5 and 5 moves when n is 6.
        var steps = Enumerable.Repeat("Right", n - 1).Concat(Enumerable.Repeat("Up", n - 1)).ToArray();
        Assert.Contains("== Scene Infiltrate", Run(Moves(steps) + "\nwait 3"));
    }

    [Fact]
    public void Job14_a_move_steps_one_tile_counts_and_turns_cameras_and_guards()
    {
        PlayLevel(1);
        Run(Moves("Right") + "\nwait 0.5");
        Assert.Equal(new Vector3(1, 0, 0), At("Player"));
        Assert.Equal("Moves: 1", Text("MovesText"));
        // One move turns the camera by 45 degrees. The last argument compares the angles to one
        // decimal place.
        Assert.Equal(45, Find("Camera1").transform.eulerAngles.z, 1);
        Assert.Equal("2", Find("SlowCameraText(Clone)").GetComponent<TextMesh>().text);
        Assert.Equal(new Vector3(1, 4, 0), At("Guard"));
        // Waiting counts as a move but leaves the player where it stands.
        Run(Moves("Wait"));
        Assert.Equal("Moves: 2", Text("MovesText"));
        Assert.Equal(new Vector3(1, 0, 0), At("Player"));
    }

    [Fact]
    public void Job15_a_guard_sees_the_player_raises_the_alarm_locks_the_buttons_and_offers_a_revive()
    {
        PlayLevel(1);
        // Four moves up bring the player into the guard's row, and the alarm's sound shows up in
        // the returned log.
        Assert.Contains("Sound: Alarm", Run(Moves("Up", "Up", "Up", "Up")));
        Assert.True(Find("Alarm").activeSelf);
        Assert.All(Get<GameManager>("GameManager").buttons, b => Assert.False(b.interactable));
        // After three seconds the alarm is gone and the revive offer takes its place.
        Run("wait 3");
        Assert.False(Find("Alarm").activeSelf);
        Assert.True(Find("ReviveScreen").activeSelf);
    }

    [Fact]
    public void Job15_a_camera_sees_the_player_and_raises_the_alarm()
    {
        PlayLevel(1);
        Assert.Contains("Sound: Alarm", Run(Moves("Right", "Right", "Up", "Right", "Up")));
        Assert.True(Get<GameManager>("GameManager").isCaught);
        // Here a camera makes the catch, so no catching guard is spawned.
        Assert.Null(Find("CatchingGuard(Clone)"));
    }

    [Fact]
    public void Job16_revive_shows_an_ad_and_turns_player_cameras_and_guards_back_one_step()
    {
        PlayLevel(1);
        Run(Moves("Up", "Up", "Up", "Up") + "\nwait 3");
        float camera = Find("Camera1").transform.eulerAngles.z;
        Assert.Contains("Unity Ads: rewarded ad shows", Run("click Revive\nwait 1"));
        // Reviving steps the player back from (0,4) to (0,3) and the guard back to (2,4). The
        // camera turns back by its own targetangle.
        Assert.Equal(new Vector3(0, 3, 0), At("Player"));
        Assert.Equal(new Vector3(2, 4, 0), At("Guard"));
        Assert.Equal(camera - Get<CameraVisionController>("Camera1").targetangle, Find("Camera1").transform.eulerAngles.z, 1);
        Assert.False(Find("ReviveScreen").activeSelf);
        Assert.True(Get<Button>("Up").interactable);
        Assert.Equal(1, GameManager.lastUsedRevive);
    }

    [Fact]
    public void Job17_invisibility_hides_the_player_for_three_moves_and_opens_the_store_when_none_is_left()
    {
        PlayLevel(1);
        Run(Moves("Up", "Up") + "\nclick HideMe");
        Assert.Equal("2", Text("InvisibleCounter"));
        Assert.Equal("Invisible0", Get<SpriteRenderer>("Player").sprite.name);
        Run(Moves("Up", "Up"));
        // While the player is invisible it reaches the guard's row with no alarm, because its
        // collider is off.
        Assert.Equal(new Vector3(0, 4, 0), At("Player"));
        Assert.False(Find("Alarm").activeSelf);
        Assert.False(Get<BoxCollider2D>("Player").enabled);
        Run(Moves("Down"));
        // The collider comes back on with the third move after HideMe.
        Assert.True(Get<BoxCollider2D>("Player").enabled);
        // Emptying the power-up checks that HideMe then opens the store instead of hiding the
        // player.
        GameValues.Instance.PowerUp_Invisible = 0;
        Run("click HideMe");
        Assert.True(Find("LevelStore").activeSelf);
    }

    [Fact]
    public void Job18_the_tranquilizer_puts_a_guard_to_sleep_and_destroys_a_camera()
    {
        PlayLevel(1);
        // The two waits let the guard walk to (0,4), the tile just above the player at (0,3).
        Run(Moves("Up", "Up", "Up", "Wait", "Wait"));
        Assert.Equal(new Vector3(0, 4, 0), At("Guard"));
        Run("click Gun");
        Assert.Equal("2", Text("BulletCounter"));
        // The shot fired upward reaches the guard, and its collision shows up in the log.
        Assert.Contains("Collision Guard", Run("click Up\nwait 1"));
        Assert.True(Get<GuardVision>("Guard").isDead);
        Assert.Equal("GuardHitRight", Get<Animator>("Guard").state);
        Assert.Equal("Guard", Find("zzz(Clone)").transform.parent.name);
        // A second shot fired to the right destroys the slow camera outright.
        Assert.Contains("Collision SlowCamera", Run("click Gun\nclick Right\nwait 1"));
        Assert.Null(Find("SlowCamera"));
        GameValues.Instance.PowerUp_Gun = 0;
        Run("click Gun");
        Assert.True(Find("LevelStore").activeSelf);
    }

    [Fact]
    public void Job19_the_button_opens_its_door()
    {
        PlayLevel(1);
        // Four moves right end on the button at (4,0). The door's collider is turned off, and it
        // drops out of the wall list, leaving one of the two walls.
        Assert.Contains("Sound: DoorOpening", Run(Moves("Right", "Right", "Right", "Right")));
        Assert.Equal("DoorButton1", Get<SpriteRenderer>("DoorButton").sprite.name);
        Assert.False(Get<BoxCollider2D>("Door").enabled);
        Assert.Single(GameValues.Instance.AllWallPositions);
        Run("wait 1");
        // One second later the door's opening animation has reached its last frame shown here.
        Assert.Equal("DoorOpening3", Get<SpriteRenderer>("Door").sprite.name);
        Run(Moves("Up", "Up", "Up"));
        // Three moves up now pass through the open door to (4,3).
        Assert.Equal(new Vector3(4, 3, 0), At("Player"));
    }

    [Fact]
    public void Job20_a_credit_gives_50_once_per_level()
    {
        PlayLevel(1);
        Run(Moves("Right", "Right"));
        // Two moves right collect the credit: 50 credits, and the key 1Credit is set to 1.
        Assert.Equal(50, GameValues.Instance.currentCredits);
        Assert.False(Find("Credit").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("1Credit"));
        Run("click Restart\nwait 1");
        // After a restart the credit stays hidden, because the key marks it as taken.
        Assert.False(Find("Credit").activeSelf);
    }

    [Fact]
    public void Job21_the_safe_opens_records_the_unlock_and_minigames_alternate()
    {
        PlayLevel(1);
        // EasyLevel is set to 1 so that finishing the level can be seen to raise it to 2.
        PlayerPrefs.SetInt("EasyLevel", 1);
        Run(Win);
        Assert.True(Get<GameManager>("GameManager").isFinish);
        Assert.False(Find("Player").activeSelf);
        // The extra 0.05 seconds let the safe's animation reach Safe6 before the scene changes.
        Run("wait 1.05");
        Assert.Equal("Safe6", Get<SpriteRenderer>("finish").sprite.name);
        Assert.Contains("== Scene Infiltrate", Run("wait 1"));
        Assert.Equal(2, PlayerPrefs.GetInt("EasyLevel"));
        Assert.Equal(8, GameValues.gameMoves);
        // A second win on the same level leads to NumberSmash instead of Infiltrate, so the two
        // minigames take turns.
        Assert.Contains("== Scene NumberSmash", Run("load EasyLevel\nwait 0.1\n" + Win + "\nwait 3"));
    }

    [Fact]
    public void Job22_the_level_store_sells_unpaid_and_the_free_pack_grants_two_of_each()
    {
        PlayLevel(1);
        GameValues.Instance.PowerUp_Gun = 0;
        Run("click Gun");
        // All three purchases fail, because the billing stub declines payment unless a test sets
        // UnityPurchasing.paying.
        Assert.Contains("OnPurchaseFailed", Run("click Tranq1\nclick Invisibility3\nclick UltimateHeist"));
        Assert.Equal(0, GameValues.Instance.PowerUp_Gun);
        Assert.Contains("Unity Ads: rewarded ad shows", Run("click FreeHeistPack"));
        Assert.Equal(2, GameValues.Instance.PowerUp_Gun);
        // The free pack adds two of each power-up: the gun goes from 0 to 2 and invisibility from
        // 3 to 5.
        Assert.Equal(5, GameValues.Instance.PowerUp_Invisible);
        Assert.Equal("2", Text("BulletCounter"));
        Assert.False(Find("FreePack").activeSelf);
        Run("click StoreBack");
        Assert.False(Find("LevelStore").activeSelf);
    }

    [Fact]
    public void Job23_menu_and_restart_leave_the_level()
    {
        PlayLevel(1);
        Run(Moves("Right"));
        // A restart reloads the level scene with the move counter back at 0.
        Assert.Contains("== Scene EasyLevel", Run("click Restart\nwait 1"));
        Assert.Equal("Moves: 0", Text("MovesText"));
        Assert.Contains("== Scene Menu", Run("click Menu\nwait 1"));
    }
}
