/*
 * Exercises game rules through play: colour-based collisions that kill the bird, revive
 * eligibility in levels and endless mode, palette shuffling and random colour picks, colour
 * element clamping, and a promise timer. The game tests use GameTest helpers to start levels, step
 * frames, tap and inspect scenes. The timer tests build their own PromiseTimer and advance it by
 * hand with Update, so each wait's elapsed time is counted from when that wait was added.
 */
using System;
using System.Linq;
using FlappyColors.Runtime.Data;
using RSG;
using UnityEngine;
using Xunit;

public class CollisionTests : GameTest
{
    [Fact]
    public void Bird_dies_only_on_another_colour_that_is_not_neutral_and_not_while_invulnerable()
    {
        StartLevel(2);
        Play("frames 5");
        var bird = Bird.Instance;
        var gates = LevelDriver().Middle.First(s => s.name == "Gates");
        var trap = LevelDriver().Middle.First(s => s.name == "Trap");

        // After the switcher the bird holds the gate's second colour, and by the test's rule
        // neither following wall may kill it.
        FlyInto(Named("Switcher", gates));
        Assert.Equal(gates.colorList[1], bird.GetComponent<ColorElement>().color);
        FlyInto(Named("Wall", gates));
        FlyInto(Named("NeutralWall", gates));
        Assert.True(bird.Alive);

        FlyInto(Named("Switcher", trap));
        Assert.Equal(trap.colorList[1], bird.GetComponent<ColorElement>().color);
        // Immortal keeps the bird alive against a wall it does not match.
        bird.Immortal = true;
        FlyInto(Named("WrongWall", trap));
        Assert.True(bird.Alive);

        // The contact starts again when the collider comes back, as after a colour switch.
        bird.Immortal = false;
        // The bird is still inside the wrong wall, so re-enabling the collider one frame later
        // raises a fresh contact, and with Immortal off it kills.
        var body = bird.GetComponent<Collider2D>();
        body.enabled = false;
        Play("frames 1");
        body.enabled = true;
        Play("frames 1");
        Assert.False(bird.Alive);
    }

    [Fact]
    public void Revive_needs_a_revive_left_and_enough_progress_in_a_level_or_score_in_endless()
    {
        StartLevel(1);
        // Nullable, so a promise that never resolves fails both the True and the False checks.
        bool? offered = null;
        // An x position of 5 is too little progress, so the revive is refused and the next frame
        // reloads Level1.
        Bird.Instance.transform.position = new Vector3(5f, 0f);
        ReviveService.Perform().Done(revive => offered = revive);
        Assert.False(offered);
        Play("frames 1");
        Assert.Contains("scenes: Level1", Play("look"));

        // At x 20 the first revive is offered and the immediate second one is refused.
        Play("frames 3", "tap StartTap");
        Bird.Instance.transform.position = new Vector3(20f, 0f);
        ReviveService.Perform().Done(revive => offered = revive);
        Assert.True(offered);
        ReviveService.Perform().Done(revive => offered = revive);
        Assert.False(offered);

        Play("load MainMenu", "frames 3");
        StartEndless();
        // In endless mode score decides: 20 is offered, and 19 after StartRun is refused, which
        // returns to MainMenu.
        ScoreHolder.Instance.Score = 20;
        ReviveService.Perform().Done(revive => offered = revive);
        Assert.True(offered);
        ReviveService.StartRun();
        ScoreHolder.Instance.Score = 19;
        ReviveService.Perform().Done(revive => offered = revive);
        Assert.False(offered);
        Play("frames 1");
        Assert.Contains("scenes: MainMenu", Play("look"));
        // Only the two accepted revives are counted as watched.
        Assert.Equal(2, Count("rvWatched"));
    }

    static FlappyColors.Runtime.Components.DriverComponents.LevelDriver LevelDriver() =>
        FlappyColors.Runtime.Components.DriverComponents.LevelDriver.Instance;
}

public class ColorMapTests : GameTest
{
    [Fact]
    public void Palette_shuffle_keeps_the_neutral_colour_first_and_random_picks_never_take_it()
    {
        var map = ColorMap.Instance;
        var original = map.Colors.ToList();
        var shuffled = map.GetShuffledColors();
        Assert.Equal(map.Colors[0], shuffled[0]);
        // Ordering both sides by hash compares them as multisets, so the shuffle keeps every
        // colour without keeping their order.
        Assert.Equal(original.OrderBy(c => c.GetHashCode()), shuffled.OrderBy(c => c.GetHashCode()));
        Assert.Equal(original, map.Colors);

        var picks = Enumerable.Range(0, 200).Select(_ => map.GetRandomIndex()).ToList();
        // Across 200 picks every index from 1 to the last appears and index 0 never does.
        Assert.Equal(Enumerable.Range(1, map.Colors.Count - 1), picks.Distinct().OrderBy(i => i));
    }

    [Fact]
    public void Colour_elements_clamp_their_index_and_a_random_list_overrides_it()
    {
        var element = new GameObject("Element").AddComponent<ColorElement>();
        element.ColorIndex = 7;
        // Reset clamps index 7 to the last palette index.
        element.Reset();
        Assert.Equal(ColorMap.Instance.Colors.Count - 1, element.ColorIndex);
        Assert.Equal("ColorElement", element.tag);

        // A random list entry overrides ColorIndex, and -2 clamps to 0, the neutral colour.
        element.RandomIndexList.Add(-2);
        element.Reset();
        Assert.Equal(0, element.ColorIndex);
        Assert.Equal(ColorMap.Instance.Colors[0], element.color);
    }
}

public class PromiseTimerTests
{
    [Fact]
    public void Waits_resolve_when_their_condition_holds_from_their_own_start()
    {
        var timer = new PromiseTimer();
        var done = "";
        timer.WaitFor(1f).Done(() => done += "for ");
        // WaitFor has used 0.5 of its 1 second here, and the two later waits start counting from
        // this point.
        timer.Update(0.5f);
        var deltas = "";
        timer.WaitUntil(t => { deltas += t.deltaTime + " "; return t.elapsedTime >= 0.5f; }).Done(() => done += "until ");
        timer.WaitWhile(t => t.elapsedTime < 0.25f).Done(() => done += "while ");

        // The while-wait resolves at 0.25 elapsed. The second update brings WaitFor to 1.0 and the
        // until-wait to 0.5, and they resolve in the order they were added.
        timer.Update(0.25f);
        Assert.Equal("while ", done);
        timer.Update(0.25f);
        Assert.Equal("while for until ", done);
        Assert.Equal("0.25 0.25 ", deltas);
    }

    [Fact]
    public void A_throwing_predicate_rejects_its_own_promise_and_the_others_go_on()
    {
        var timer = new PromiseTimer();
        var failure = new InvalidOperationException("broken");
        Exception rejected = null;
        var resolved = false;
        // The throw rejects only this wait, and the WaitFor is still resolved in the same Update.
        timer.WaitUntil(t => throw failure).Done(() => { }, e => rejected = e);
        timer.WaitFor(0.1f).Done(() => resolved = true);

        timer.Update(0.2f);
        Assert.Same(failure, rejected);
        Assert.True(resolved);
    }
}
