using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTests : GameTest
{
    [Fact]
    public void Endless_run_scores_distance_revives_once_then_ends_at_the_menu_with_the_saved_score()
    {
        StartEndless();
        Play("frames 10");
        // Ten frames into a run the holder already keeps ten segments.
        Assert.Equal(10, SegmentHolder.Instance.SegmentList.Count);
        // Skip(1) passes over the start segment, so the next two segments must come from the first
        // difficulty level.
        Assert.All(SegmentHolder.Instance.SegmentList.Skip(1).Take(2), segment => Assert.Equal(1, segment.difficulty));

        Flap(8);
        var score = ScoreHolder.Instance.Score;
        Assert.True(score >= 20, "score " + score);
        // The score is the bird's x position rounded down, so x = 23.7 scores 23.
        Assert.Equal(Mathf.FloorToInt(Bird.Instance.transform.position.x), score);
        Assert.Contains("text Score: " + score, Play("look"));

        Play("frames 150");
        // The first death offers a revive, which is watched, and the bird lives on.
        Assert.Equal(1, Count("rvWatched"));
        Assert.True(Bird.Instance.Alive);
        // The tap resumes the revived run, and the score read after it is the one the menu must
        // show.
        Play("tap StartTap", "frames 200");
        var final = ScoreHolder.Instance.Score;

        Play("frames 100");
        // Both deaths log missionFailed, but rvWatched stays at 1 because the second death gets no
        // revive.
        Assert.Equal(2, Count("missionFailed"));
        Assert.Equal(1, Count("rvWatched"));
        var look = Play("look");
        Assert.Contains("scenes: MainMenu", look);
        Assert.Contains("text LastScore: " + final, look);
        // On a first run the last score is also the highscore.
        Assert.Contains("text Highscore: " + final, look);
    }

    [Fact]
    public void Analytics_events_follow_a_run_with_their_fields()
    {
        StartEndless();
        Play("frames 150");
        Assert.Single(Logs, line => line.StartsWith("LogDNA::missionStarted") && line.Contains("missionType=endless") && line.Contains("missionStartedType=new"));
        Assert.Single(Logs, line => line.StartsWith("LogDNA::missionFailed") && line.Contains("failType=no revive") && line.Contains("segmentName=Start"));
        // levelUpName carries the highscore as stored in PlayerPrefs.
        Assert.Single(Logs, line => line.StartsWith("LogDNA::levelUp") && line.Contains("levelUpName=" + PlayerPrefs.GetInt("highscore")));
        Assert.Equal(0, Count("rvImpression"));

        // A score that is not a new highscore sends no levelUp.
        StartEndless();
        Play("frames 150");
        // Log counts add up over both runs, so there are two missionStarted lines but still only
        // one levelUp.
        Assert.Equal(2, Count("LogDNA::missionStarted"));
        Assert.Equal(1, Count("levelUp"));
    }

    [Fact]
    public void Difficulty_queue_draws_each_level_without_repeats_and_the_last_level_cycles_all()
    {
        Play("tap EndlessButton", "frames 4");
        var holder = SegmentHolder.Instance;
        var first = holder.CurrentDifficultySegmentIndexes.ToList();
        // The first queue holds two or three indexes, and its first two are 0 and 1 in either
        // order.
        Assert.InRange(first.Count, 2, 3);
        Assert.Equal(new[] { 0, 1 }, first.Take(2).OrderBy(i => i));

        foreach (var index in first)
        {
            // GetNextSegment hands out the queued prefabs in queue order, and emptying the queue
            // moves on to level 1.
            Assert.Same(holder.EndlessSegmentData.SegmentPrefabList[index], holder.GetNextSegment());
        }
        Assert.Equal(1, holder.CurrentDifLevelIndex);
        // Level 1 queues indexes 0 to 3, each exactly once.
        Assert.Equal(new[] { 0, 1, 2, 3 }, holder.CurrentDifficultySegmentIndexes.OrderBy(i => i));

        for (var i = 0; i < 4; i++)
        {
            holder.GetNextSegment();
        }
        // Drawing all four stays on level 1 and refills the queue with four, so the last level
        // cycles.
        Assert.Equal(1, holder.CurrentDifLevelIndex);
        Assert.Equal(4, holder.CurrentDifficultySegmentIndexes.Count);
    }

    [Fact]
    public void Segment_elements_move_spawn_chase_and_push_when_the_bird_comes_near()
    {
        var mover = TestSegment(2, 150).GetComponentInChildren<Mover>().transform;
        var y = mover.localPosition.y;
        Play("frames 10");
        Assert.NotEqual(y, mover.localPosition.y);

        var shower = TestSegment(3, 150);
        var spawner = shower.GetComponentInChildren<Spawner>();
        Assert.InRange(spawner.GetComponentsInChildren<Rigidbody2D>(true).Length, 1, spawner.maxObjects);
        // Left behind while spawning and reused far ahead, it spawns nothing until the bird comes near.
        SimplePool.Despawn(shower.gameObject);
        var holder = SegmentHolder.Instance;
        // The pool gives back the object just despawned, so the same segment and spawner are
        // reused.
        Assert.Same(shower.gameObject, Utils.SpawnObject(holder.EndlessData.SegmentPrefabList[2], holder.transform));
        shower.Reset();
        // Forty units ahead keeps the bird out of range for the next 60 frames.
        shower.transform.position += new Vector3(40f, 0f);
        Play("frames 60");
        Assert.Empty(spawner.GetComponentsInChildren<Rigidbody2D>());

        var hunter = TestSegment(4, 120);
        Assert.NotEqual(0f, hunter.GetComponentInChildren<Persue>().GetComponent<Rigidbody2D>().rotation);
        Assert.True(hunter.GetComponentInChildren<TriggeredImpulse>().GetComponent<Rigidbody2D>().velocity.y > 0f);
    }

    [Fact]
    public void Switcher_blasts_destroy_bodies_and_shockwaves_push_them_away()
    {
        var shower = TestSegment(3, 180);
        var switcher = shower.GetComponentInChildren<ColorSwitcher>().transform.position;
        // A blast leaves an ObjectDestroyed particle effect within one unit of the switcher.
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), particles => particles.name == "ObjectDestroyed(Clone)" && (particles.transform.position - switcher).magnitude < 1f);

        var rock = TestSegment(4, 180).GetComponentInChildren<TriggeredImpulse>().GetComponent<Rigidbody2D>();
        // By frame 180 the shockwave has turned the upward push of frame 120 into a fall.
        Assert.True(rock.velocity.y < 0f);
    }

    // Endless with only the chosen debug segment after the start, and an invulnerable bird.
    static Segment TestSegment(int index, int frames)
    {
        // Tapping the toggle flips it, so it is tapped only while off.
        Play("load Settings", "frames 2", "type SegmentField " + index);
        if (!FlappyColors.Runtime.Components.DebugComponents.InvulnerableToggle.IsOn)
        {
            Play("tap InvulnerableButton");
        }
        Play("load MainMenu", "frames 3");
        StartEndless();
        Play("frames " + frames);
        // Index 1 is the first segment after the start.
        return SegmentHolder.Instance.SegmentList[1];
    }
}
