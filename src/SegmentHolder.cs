/*
 * Keeps a window of pooled segments laid end to end ahead of the bird. Reset despawns every
 * segment, builds the first difficulty level's queue of prefab indexes and adds the start segment.
 * Each PerformUpdate adds at most one segment while below MaxSegments, despawns the oldest once
 * the camera target is DestroyDist past its end, and counts segment changes. Prefabs come from a
 * queue drawn without repeats from those whose difficulty lies in the level's range. Emptying the
 * queue moves to the next level, up to the last one.
 */
using FlappyColors.Runtime.Components.DebugComponents;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SegmentHolder : MonoBehaviour
{
    public int MaxSegments = 10;

    public GameObject StartSegmentPrefab;
    /// <summary>
    /// World point where the next segment's Start must land: StartPoint for the first segment,
    /// otherwise the previous segment's End.
    /// </summary>
    private Vector2 nextPoint;
    public Transform StartPoint;
    public List<Segment> SegmentList = new List<Segment>();
    public float DestroyDist = 10;
    public Text SegmentNameText;
    public EndlessLevelData EndlessData;
    public EndlessLevelData EndlessSegmentData;

    #region Segment Difficulty

    public int CurrentDifLevelIndex;
    public DifficultyLevel CurrentDifLevel;
    /// <summary>
    /// Prefab index returned by the last GetNextSegment; AddNewSegment stores it on the new
    /// segment.
    /// </summary>
    public int lastIndexUsed;

    #endregion Segment Difficulty

    /// <summary>
    /// When non-empty, every segment after the start one is picked from here at random.
    /// </summary>
    public List<GameObject> TestSegmentList = new List<GameObject>();
    public List<int> CurrentDifficultySegmentIndexes = new List<int>();
    public int SegmentsPassed;
    private Segment lastSegment;

    public static SegmentHolder Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void Reset()
    {
        this.CurrentDifLevelIndex = 0;
        this.FindTestSegmentFromDebug();
        this.StartDifficultyLevel();
        this.SegmentsPassed = 0;
        foreach (var seg in SegmentList)
        {
            SimplePool.Despawn(seg.gameObject);
        }

        this.SegmentList.Clear();
        this.UpdateSegments();
    }

    public void AddNewSegment()
    {
        Segment segment;
        if (SegmentList.Count == 0)
        {
            nextPoint = StartPoint.position;
            segment = Utils.SpawnObject(StartSegmentPrefab, this.transform).GetComponent<Segment>();
        }
        else
        {
            nextPoint = SegmentList[this.SegmentList.Count - 1].End.position;
            // GetNextSegment still runs when the test list overrides the choice, so the difficulty
            // queue keeps advancing.
            var spawnedObject = GetNextSegment();
            if (this.TestSegmentList.Count > 0)
            {
                spawnedObject = this.TestSegmentList[Random.Range(0, TestSegmentList.Count)];
            }
            segment = Utils.SpawnObject(spawnedObject, this.transform).GetComponent<Segment>();
            segment.SegmentIndex = lastIndexUsed;
        }

        segment.Reset();

        // offset segment so it starts at last endposition
        // could be more elegant, but this works
        segment.transform.localPosition = (Vector3)this.nextPoint - segment.Start.position;

        this.SegmentList.Add(segment);
    }

    /// <summary>
    /// Calls are dropped unless DEBUG is defined. A selection of 0 means none; selection 3 picks
    /// prefab index 2 from EndlessData.
    /// </summary>
    [Conditional("DEBUG")]
    private void FindTestSegmentFromDebug()
    {
        var selectedIndex = EndlessSegmentSelection.SelectedIndex - 1;

        if (selectedIndex < 0)
        {
            return;
        }

        var seg = this.EndlessData.SegmentPrefabList[selectedIndex];

        this.TestSegmentList = new List<GameObject>() { seg };
    }

    public void PerformUpdate()
    {
        this.UpdateSegments();

        var currentSegment = GetSegmentBirdIsIn();

        // Bounds are strict, so a bird exactly on a boundary matches no segment; that null also
        // counts as a change here.
        if (this.lastSegment != currentSegment)
        {
            this.SegmentsPassed++;
            this.lastSegment = currentSegment;
            SegmentNameDisplay.Set(currentSegment);
        }
    }

    public Segment GetSegmentBirdIsIn()
    {
        // Returns the first segment, in list order, whose open x range contains the bird.
        foreach (Segment seg in this.SegmentList)
        {
            if (Bird.Instance.transform.position.x > seg.Start.position.x)
            {
                if (Bird.Instance.transform.position.x < seg.End.position.x)
                {
                    return seg;
                }
            }
        }

        return null;
    }

    public int GetCurrentSegmentIndex()
    {
        // Returns -1 when the bird is in no segment.
        return this.SegmentList.IndexOf(GetSegmentBirdIsIn());
    }

    private void UpdateSegments()
    {
        // Adds only one segment per call, so the window fills over successive updates.
        if (this.SegmentList.Count < this.MaxSegments)
        {
            this.AddNewSegment();
        }

        var firstSegment = this.SegmentList[0];
        // Only the oldest segment is checked, so at most one is removed per call.
        if (CameraHolder.Instance.Target.position.x - firstSegment.End.position.x > DestroyDist)
        {
            this.SegmentList.Remove(firstSegment);
            SimplePool.Despawn(firstSegment.gameObject);
        }
    }

    public void StartDifficultyLevel()
    {
        // Past the last level the index is clamped, so the final level repeats from then on.
        if (this.CurrentDifLevelIndex > this.EndlessSegmentData.DifLevelList.Count - 1)
        {
            this.CurrentDifLevelIndex = this.EndlessSegmentData.DifLevelList.Count - 1;
        }

        this.CurrentDifLevel = this.EndlessSegmentData.DifLevelList[this.CurrentDifLevelIndex];
        var segmentIndexListInRange = this.GenerateSegmentIndexList(this.CurrentDifLevel.DifRange);

        var possibleIndexes = segmentIndexListInRange.ToList();

        var segmentCount = this.CurrentDifLevel.SegmentCount.Random;

        if (this.CurrentDifLevelIndex == this.EndlessSegmentData.DifLevelList.Count - 1)
        {
            // The final level queues as many segments as there are in its range.
            segmentCount = segmentIndexListInRange.Count;
        }

        var currentIndexes = new List<int>(segmentCount);
        // Draws without repeats and refills the pool once it is empty. For example, a range giving
        // {4,7} with a count of 3 yields both indexes, then one of them again.
        for (var i = 0; i < segmentCount; i++)
        {
            if (possibleIndexes.Count == 0)
            {
                possibleIndexes = segmentIndexListInRange.ToList();
            }

            var index = possibleIndexes.PopRandom();
            currentIndexes.Add(index);
        }

        this.CurrentDifficultySegmentIndexes.Clear();
        this.CurrentDifficultySegmentIndexes.AddRange(currentIndexes);
    }

    private void IncrementCurrentDifLevel()
    {
        this.CurrentDifLevelIndex++;
        this.StartDifficultyLevel();
    }

    /// <summary>
    /// Returns indexes into SegmentPrefabList; null prefabs and prefabs without a Segment are
    /// skipped with a warning.
    /// </summary>
    private List<int> GenerateSegmentIndexList(IntRange range)
    {
        var result = new List<int>();

        var list = this.EndlessSegmentData.SegmentPrefabList;
        for (var index = 0; index < list.Count; index++)
        {
            var prefab = list[index];

            if (prefab == null)
            {
                UnityEngine.Debug.LogWarningFormat("Segment prefab at index [{0}] is null", index);

                continue;
            }

            var segment = prefab.GetComponent<Segment>();

            if (segment == null)
            {
                UnityEngine.Debug.LogWarningFormat("Segment prefab [{0}] at index [{1}] is null", prefab.name, index);

                continue;
            }

            if (range.Contains(segment.difficulty))
            {
                result.Add(index);
            }
        }

        return result;
    }

    public GameObject GetNextSegment()
    {
        // get next pseudo random index
        var prefabIndex = this.CurrentDifficultySegmentIndexes[0];

        lastIndexUsed = prefabIndex;

        // Remove takes out the first matching value, which is the front entry just read, even when
        // that index appears more than once.
        this.CurrentDifficultySegmentIndexes.Remove(prefabIndex);

        // An empty queue builds the next level at once, so the next call always finds entries.
        if (this.CurrentDifficultySegmentIndexes.Count == 0)
        {
            IncrementCurrentDifLevel();
        }

        return EndlessSegmentData.SegmentPrefabList[prefabIndex];
    }
}
