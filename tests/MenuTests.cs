using System;
using System.Diagnostics;
using System.IO;
using FlappyColors.Runtime.Components.MenuComponents;
using FlappyColors.Runtime.Enums;
using FlappyColors.Runtime.Utilities.DataUtilities;
using HyperCasual.Core.Enums;
using HyperCasual.Core.Extensions.ComponentExtensions;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    // A first launch of the start itself, as a user runs it.
    [Fact]
    public void First_launch_hides_the_loading_view_opens_the_menus_and_quits_on_back()
    {
        // A fresh prefs file per run makes the child process start with nothing stored, as on a
        // first launch.
        var prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["PLAYERPREFS_FILE"] = prefs;
        using var process = Process.Start(start);
        // All commands are written and input closed, then stdout is read to the end before
        // WaitForExit so a full pipe cannot block the child.
        process.StandardInput.Write("frames 5\nlook\ntap LevelsButton\nframes 2\nlook\nkey escape\nframes 2\nkey escape\nlook\n");
        process.StandardInput.Close();
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        File.Delete(prefs);

        // Each step must appear after the one before it.
        var steps = new[] { "Loading Screen::True", "PSDK::Core initialized", "Loading Screen::False", "PSDK::Show location sessionStart", "PSDK::Banner shown", "PSDK::App is ready reported", "> look" };
        var at = 0;
        foreach (var step in steps)
        {
            // Searching from the last match enforces the order.
            at = output.IndexOf(step, at, StringComparison.Ordinal);
            Assert.True(at >= 0, step + " missing in order:\n" + output);
        }
        // The menu text runs from the first look after startup up to the tap.
        var menu = output.Substring(at, output.IndexOf("> tap", at, StringComparison.Ordinal) - at);
        Assert.DoesNotContain("LoadingView", menu);
        Assert.Contains("text EndlessButton: Endless", menu);
        Assert.Contains("scenes: LevelSelection", output);
        // The second escape on the main menu quits, so the final look never runs and output ends
        // at the escape.
        Assert.EndsWith("> key escape", output.TrimEnd());
        Assert.Equal(0, process.ExitCode);
    }
}

public class MenuTests : GameTest
{
    [Fact]
    public void Settings_debug_toggles_show_their_state_and_take_effect()
    {
        // Each tap flips its toggle, and typing 3 picks the Shower segment.
        Play("load Settings", "frames 2", "tap InvulnerableButton", "tap UnlockLevelsButton", "type SegmentField 3");
        var look = Play("look");
        Assert.Contains("text Invulnerable: On", look);
        Assert.Contains("text UnlockLevels: On", look);
        Assert.Contains("text TestSegment: Shower", look);

        Play("key escape", "frames 2", "tap LevelsButton", "frames 2");
        // Level 2 opens only because UnlockLevels is on.
        Assert.Contains("text Level2Open: Level 2", Play("look"));

        Play("key escape", "frames 2");
        StartEndless();
        Play("frames 250");
        // The invulnerable toggle keeps the bird immortal through 250 frames of the run.
        Assert.True(Bird.Instance.Alive && Bird.Instance.Immortal);
        Assert.Equal("Shower", SegmentHolder.Instance.SegmentList[1].ToString());
        Assert.Contains("text SegmentName: Shower [", Play("look"));
    }

    [Fact]
    public void Sound_toggle_mutes_is_stored_and_shows_in_every_scene()
    {
        Play("tap SoundButton");
        Assert.Contains("text SoundOff: Sound: off", Play("look"));
        // Sound off sets the listener volume to 0, and 1 restores it.
        Assert.Equal(0f, AudioListener.volume);

        Play("load Settings", "frames 2");
        // The sound state carries over into other scenes.
        Assert.Contains("text SoundOff: Sound: off", Play("look"));
        Play("tap SoundButton");
        Assert.Contains("text SoundOn: Sound: on", Play("look"));
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(SwitchState.On, FlappyColors.Runtime.Utilities.SoundUtilities.SoundControl.State);
    }

    [Fact]
    public void Level_selection_shows_states_refuses_locked_notes_coming_soon_and_goes_back()
    {
        LevelManager.SetLevelState(1, LevelState.Completed);
        Play("tap LevelsButton", "frames 2");
        var look = Play("look");
        Assert.Contains("text Level1Done: Level 1 completed", look);
        Assert.Contains("text Level2Locked: Level 2 locked", look);
        // The touch blocker stays hidden while nothing is pending.
        Assert.DoesNotContain("SelectionTouchBlock", look);

        Play("tap Level2", "frames 2");
        // A locked level stays on the selection screen and shows no coming-soon note.
        Assert.Contains("scenes: LevelSelection", Play("look"));
        Assert.DoesNotContain("Coming soon", Play("look"));

        Play("tap Level3");
        // Level 3 has no scene in the build, so it shows coming soon instead.
        Assert.Contains("text ComingSoonText: Coming soon", Play("look"));
        Play("tap ComingSoonBlock");
        Assert.DoesNotContain("Coming soon", Play("look"));

        Play("key escape", "frames 2");
        Assert.Contains("scenes: MainMenu", Play("look"));
        Play("tap LevelsButton", "frames 2", "tap Level1", "frames 2");
        Assert.Contains("scenes: Level1, LevelUI", Play("look"));
    }

    [Fact]
    public void Touch_blocker_shows_and_hides_with_its_events_and_needs_one_in_the_scene()
    {
        // Without a TouchBlocker in the scene, Activate throws.
        Assert.Throws<NullReferenceException>(() => TouchBlocker.Activate());

        Play("tap LevelsButton", "frames 2");
        var blocker = TouchBlocker.Instance;
        var sent = "";
        blocker.Activated.Call((sender, args) => sent += "on ");
        blocker.Deactivated.Call((sender, args) => sent += "off");

        TouchBlocker.Activate();
        Assert.True(blocker.gameObject.activeSelf);
        TouchBlocker.Deactivate();
        Assert.False(blocker.gameObject.activeSelf);
        // Each event fires once, in order.
        Assert.Equal("on off", sent);
    }

    [Fact]
    public void Rate_us_prompt_rates_declines_later_and_takes_back_before_the_screen()
    {
        LevelManager.SetLastLevelPlayed(1);
        Play("load LevelCompleted", "frames 2", "tap RateButton");
        Assert.Equal(1, Count("PSDK::Rate us requested"));
        Assert.DoesNotContain("RateUs", Play("look"));
        // Rating stores when the offer was made.
        Assert.True(PlayerPrefs.HasKey("RateUsOfferedTime"));

        Play("load LevelCompleted", "frames 2", "tap NoThanksButton");
        Assert.Equal(1, Count("PSDK::Rate us never show requested"));

        Play("load LevelCompleted", "frames 2", "tap LaterButton");
        Assert.DoesNotContain("RateUs", Play("look"));

        // The first escape closes the prompt and keeps the screen, and the second leaves to level
        // selection.
        Play("load LevelCompleted", "frames 2", "key escape", "frames 1");
        var look = Play("look");
        Assert.Contains("scenes: LevelCompleted", look);
        Assert.DoesNotContain("RateUs", look);
        Play("key escape", "frames 1");
        Assert.Contains("scenes: LevelSelection", Play("look"));
        // Later and declining send no further rate request.
        Assert.Equal(1, Count("PSDK::Rate us requested"));
    }
}
