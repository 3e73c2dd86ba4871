using System.Linq;
using FlappyColors.Runtime.Components.DriverComponents;
using FlappyColors.Runtime.Enums;
using FlappyColors.Runtime.Utilities.DataUtilities;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void Level_starts_on_tap_flaps_switches_colour_turns_segments_on_and_off_and_finishes()
    {
        StartLevel(1);
        var driver = LevelDriver.Instance;
        var gates = driver.Middle[0];
        // Middle segments start inactive and switch on as the bird nears them.
        Assert.False(gates.gameObject.activeSelf);

        Play("frames 40");
        Assert.True(gates.gameObject.activeSelf);
        Assert.True(Bird.Instance.transform.position.x > 1f);
        Play("tap FlapTap");
        Assert.True(Bird.Instance.Body.velocity.y > 9f);
        // A tap too soon after the flap is ignored and does not put off the next flap.
        Play("frames 24", "tap FlapTap", "frames 24", "tap FlapTap");
        // The last tap comes 48 frames after the flap and flaps again.
        Assert.True(Bird.Instance.Body.velocity.y > 9f);

        Play("frames 260");
        var birdColour = Bird.Instance.GetComponent<ColorElement>();
        // After the switcher, the bird's colour element points at the gates segment and takes its
        // second colour.
        Assert.Same(gates, birdColour.segment);
        Assert.Equal(gates.colorList[1], birdColour.color);
        Assert.Contains("text SegmentName: Gates [0] / Difficulty 1", Play("look"));
        Assert.True(driver.Start.gameObject.activeSelf);
        Play("frames 120");
        // The start segment switches off once it is left behind.
        Assert.False(driver.Start.gameObject.activeSelf);

        Play("frames 140");
        Assert.Contains("scenes: LevelCompleted", Play("look"));
        Assert.Equal(1, Count("missionCompleted"));
        Assert.Equal(LevelState.Completed, LevelManager.GetLevelState(1));
        // Completing level 1 unlocks level 2.
        Assert.Equal(LevelState.Unlocked, LevelManager.GetLevelState(2));
    }

    [Fact]
    public void Death_on_a_wrong_colour_offers_a_revive_that_continues_on_tap_to_the_finish()
    {
        StartLevel(2);
        Play("frames 650");
        Assert.Equal(1, Count("missionFailed"));
        Assert.Equal(1, Count("rvWatched"));
        Assert.Contains("text StartText: TAP TO CONTINUE", Play("look"));
        // A time scale of 0 holds the game still while the revive waits for a tap.
        Assert.Equal(0f, Time.timeScale);

        Play("tap StartTap", "frames 10");
        Assert.True(Bird.Instance.Alive && Bird.Instance.Immortal);
        Play("frames 30");
        // Immortality after a revive ends between 10 and 40 frames after the tap.
        Assert.False(Bird.Instance.Immortal);
        Play("frames 500");
        Assert.Contains("text CompletedText: Level 2 completed", Play("look"));
    }

    [Fact]
    public void Background_pauses_a_live_level_until_tapped()
    {
        StartLevel(1);
        Play("frames 20", "background on", "background off");
        var x = Bird.Instance.transform.position.x;
        Play("frames 20");
        // An unchanged x over 20 frames shows the game paused when it came back from the
        // background.
        Assert.Equal(x, Bird.Instance.transform.position.x);
        Assert.Contains("text StartText: TAP TO CONTINUE", Play("look"));

        Play("tap StartTap", "frames 20");
        Assert.True(Bird.Instance.transform.position.x > x + 1f);
    }

    [Fact]
    public void Next_level_goes_to_the_next_level_in_the_build_else_to_level_selection_keeping_the_last()
    {
        LevelManager.SetLastLevelPlayed(1);
        Play("load LevelCompleted", "frames 2");
        Assert.Contains("text CompletedText: Level 1 completed", Play("look"));
        Play("tap NextButton", "frames 1");
        Assert.Contains("scenes: Level2, LevelUI", Play("look"));
        // From level 1, NextButton records level 2 as the last level played.
        Assert.Equal(2, LevelManager.GetLastLevelPlayed());

        Play("load LevelCompleted", "frames 2", "tap NextButton", "frames 1");
        Assert.Contains("scenes: LevelSelection", Play("look"));
        // Level 3 has no scene in the build, so the button leads to level selection and the last
        // level played stays 2.
        Assert.Equal(2, LevelManager.GetLastLevelPlayed());
    }

    [Fact]
    public void Level_states_unlock_in_turn_never_downgrade_and_need_a_scene_in_the_build()
    {
        Assert.Equal(LevelState.Unlocked, LevelManager.GetLevelState(1));
        Assert.Equal(LevelState.Locked, LevelManager.GetLevelState(2));
        Assert.Equal(1, LevelManager.GetHighestLevelReached());

        LevelManager.SetLevelState(1, LevelState.Completed);
        // Locked after Completed is ignored, because states never go down.
        LevelManager.SetLevelState(1, LevelState.Locked);
        LevelManager.SetLevelState(2, LevelState.Unlocked);
        Assert.Equal(LevelState.Completed, LevelManager.GetLevelState(1));
        Assert.Equal(2, LevelManager.GetHighestLevelReached());

        // Level3 has no scene in the build: stored unlocked, it reads locked.
        LevelManager.SetLevelState(3, LevelState.Unlocked);
        Assert.Equal(LevelState.Locked, LevelManager.GetLevelState(3));

        Play("load Settings", "frames 2", "tap UnlockLevelsButton");
        Assert.Equal(LevelState.Unlocked, LevelManager.GetLevelState(4));
        // The unlock toggle changes what is read, not what is stored.
        Assert.Equal(LevelState.Locked, (LevelState)PlayerPrefs.GetInt("Level4"));
    }
}
