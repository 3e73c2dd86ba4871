/*
 * Runs one endless session: Awake registers the static instance, creates the GameOver event,
 * additively loads the EndlessUI scene and pauses. Start hands HandleGameOver to that event and
 * starts the level-setup coroutine. While State is Running, FixedUpdate raises the score from the
 * bird's furthest x and lets SegmentHolder add and recycle segments. On game over the game pauses,
 * the bird is killed and ReviveService decides between respawning in the next segment and saving
 * the score. Pause and Resume always change State and Time.timeScale together.
 */
using FlappyColors.Logging;
using FlappyColors.Runtime.Components;
using FlappyColors.Runtime.Components.DebugComponents;
using FlappyColors.Runtime.Components.UIComponents;
using FlappyColors.Runtime.Data;
using FlappyColors.Runtime.Utilities;
using HyperCasual.Core;
using HyperCasual.Core.Data;
using HyperCasual.Core.Enums;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Event = HyperCasual.Core.Data.Event;
using GameUtilities = FlappyColors.Runtime.Utilities.GameUtilities;

public class GM : MonoBehaviour
{
    /// <summary>
    /// Created in Awake with this object as sender, so Start, which runs after Awake, can rely on
    /// it being non-null.
    /// </summary>
    public Event GameOver = null;

    [Header("Transforms")]
    public Transform BirdStartNode;

    public bool isGameOver = false;

    /// <summary>
    /// Furthest whole-unit x the bird has reached; InitializeLevel sets it back to 0 so each new
    /// run's score starts over.
    /// </summary>
    [SerializeField]
    private int MaxX;

    #region Static

    public static GM Instance { get; private set; }

    public static bool Exists => Instance != null;

    #endregion Static

    public ServiceState State { get; private set; }

    #region GM Specific

    /// <summary>
    /// Returns this so calls can be chained; a timeScale of 1 restores normal time.
    /// </summary>
    public GM Resume()
    {
        State = ServiceState.Running;
        Time.timeScale = 1;
        return this;
    }

    /// <summary>
    /// A timeScale of 0 stops scaled time, and the Paused state also makes FixedUpdate return
    /// early.
    /// </summary>
    public GM Pause()
    {
        State = ServiceState.Paused;
        Time.timeScale = 0;
        return this;
    }

    #endregion GM Specific

    private void Awake()
    {
        Instance = this;

        GameOver = new Event(this);

        SceneManager.LoadScene("EndlessUI", LoadSceneMode.Additive);

        GameUtilities.InitializeCommonData.Perform();
        // The game starts paused, so nothing scores or scrolls until Resume is called.
        Pause();
    }

    public void Start()
    {
        GameOver.Call(HandleGameOver);
        StartCoroutine(InitializeLevel());
    }

    private void HandleGameOver(object sender, EventArgs args)
    {
        Pause();
        StartCoroutine(InitializeEndGame());
    }

    private IEnumerator InitializeEndGame()
    {
        CameraHolder.Instance.ToggleFollow(false);
        // The failure report and the revive offer wait until the bird's death coroutine has
        // finished.
        yield return Bird.Instance.Kill();

        SendDeltaEvent.MissionFailed();

        ReviveService.Perform()
            .Done(
                (bool revive) =>
                {
                    // A revive continues the same run; only a declined revive saves the score.
                    if (revive)
                    {
                        Revive();
                    }
                    else
                    {
                        ScoreHolder.Instance.SaveScore();
                    }
                });
    }

    private IEnumerator InitializeLevel()
    {
        MaxX = 0;

        yield return null;

        #region Setup Bird

        // The player must exist first, because the camera target and the segment colour below both
        // read Bird.Instance.
        LoadPlayer();

        #endregion Setup Bird

        ScoreHolder.Instance.Initialize();
        CameraHolder.Instance.Reset();
        CameraHolder.Instance.Target = Bird.Instance.transform;

        #region Setup Segments

        // Reset clears the list and adds the start segment, so SegmentList[0] exists when
        // MaxSegments is above zero.
        SegmentHolder.Instance.Reset();

        Bird.Instance.SetSegmentColor(SegmentHolder.Instance.SegmentList[0], Bird.Instance.StartColor);

        #endregion Setup Segments

        yield return null;

        FindObjectOfType<StartEndless>().Initialize();

        ReviveService.StartRun();

        // A fresh level raises both counters; Revive raises only RunCount.
        EndlessRunCounter.RunCount++;
        EndlessRunCounter.NewRunCount++;
        SendDeltaEvent.MissionStarted(string.Empty);
    }

    private void FixedUpdate()
    {
        if (State != ServiceState.Running)
        {
            return;
        }

        UpdateBirdPosition();

        SegmentHolder.Instance.PerformUpdate();
    }

    private void UpdateBirdPosition()
    {
        // Flooring keeps the score whole, and because it only ever rises, moving back never lowers
        // it. For example, at x 12.7 the floor is 12; with MaxX at 12 nothing changes, and at x
        // 13.1 both MaxX and Score become 13.
        if (Mathf.FloorToInt(Bird.Instance.transform.position.x) > MaxX)
        {
            MaxX = Mathf.FloorToInt(Bird.Instance.transform.position.x);
            ScoreHolder.Instance.Score = MaxX;
        }
    }

    private void LoadPlayer()
    {
        var resourcesPrefab = Resources.Load<GameObject>("Players/Bird");
        var player = Instantiate(resourcesPrefab);
        player.SetActive(true);
        player.transform.position = BirdStartNode.position;

        var bird = player.GetComponent<Bird>();
        bird.Reset();

        bird.Immortal = InvulnerableToggle.IsOn;
    }

    public void Revive()
    {
        // Returns null if the bird is outside every segment's Start–End x range, and the index + 1
        // lookup needs a segment after it. A death in segment 2 respawns the bird at the Start of
        // segment 3.
        var currentSegment = SegmentHolder.Instance.GetSegmentBirdIsIn();

        currentSegment.Reset();

        var currentSegmentIndex = SegmentHolder.Instance.SegmentList.IndexOf(currentSegment);
        var nextSegment = SegmentHolder.Instance.SegmentList[currentSegmentIndex + 1];

        // LoadPlayer spawns a new bird at BirdStartNode; it is then moved to the next segment's
        // start.
        LoadPlayer();
        Bird.Instance.SetSegmentColor(nextSegment, Bird.Instance.StartColor);

        nextSegment.Reset();

        var playerSpawnPos = nextSegment.Start.position;

        Bird.Instance.transform.position = playerSpawnPos;

        CameraHolder.Instance.Reset(playerSpawnPos);
        CameraHolder.Instance.Target = Bird.Instance.transform;
        CameraHolder.Instance.ToggleFollow(true);
        // The revive ends paused, with the start view shown, so play resumes only after a tap.
        SetTapForContinue();

        EndlessRunCounter.RunCount++;
        SendDeltaEvent.MissionStarted(nextSegment.ToString());
    }

    /// <summary>
    /// When the app is sent to the background while a live bird exists, the game pauses and waits
    /// for a tap on return.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused &&
            Bird.Exists)
        {
            if (Bird.Instance.Alive)
            {
                SetTapForContinue();
            }
        }
    }

    private void SetTapForContinue()
    {
        this.Pause();
        FindObjectOfType<StartEndless>().ResetView();
    }
}
