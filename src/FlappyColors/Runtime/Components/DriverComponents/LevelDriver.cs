/*
 * Runs one scene in level mode. It lays out Start, the shuffled Middle segments and End end to
 * end, spawns the bird, and wires up the camera, collisions and the level-end trigger; it then
 * handles game over, revive and completion. The static Instance tells other code, such as
 * SendDeltaEvent, that level mode is active. Pause and Resume switch State and Time.timeScale
 * together. Awake leaves the level paused. A game over runs InitializeEndGame, which can lead to
 * Revive; Revive sets isRevive, and the next Resume uses it for a short immortal grace period.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using FlappyColors.Runtime.Components.CameraComponents;
using FlappyColors.Runtime.Components.ElementComponents;
using FlappyColors.Runtime.Components.UIComponents;
using FlappyColors.Runtime.Utilities.DataUtilities;
using FlappyColors.Runtime.Utilities.GameUtilities;
using HyperCasual.Core;
using HyperCasual.Core.Extensions.ComponentExtensions;
using HyperCasual.Core.Extensions.ListExtensions;
using HyperCasual.Core.Extensions.TransformExtensions;
using HyperCasual.PsdkSupport;
using UnityEngine;
using UnityEngine.SceneManagement;
using Logging = FlappyColors.Logging;

namespace FlappyColors.Runtime.Components.DriverComponents
{
    public class LevelDriver : MonoBehaviour
    {
        [SerializeField]
        public Transform BirdStartNode;
        
        public Segment Start;
        public Segment End;
        public List<Segment> Middle;

        /// <summary>
        /// Set by Revive and cleared by the next Resume, which then starts the revive grace period.
        /// </summary>
        private bool isRevive;

        #region Properties

        public static LevelDriver Instance { get; private set; }
        public static bool Exists => Instance != null;
        
        public HyperCasual.Core.Enums.ServiceState State { get; private set; }

        public HyperCasual.Core.Data.Event GameOver { get; private set; }

        #endregion
        
        public List<Segment> Segments { get; private set; }

        /// <summary>
        /// Adds up each segment's Start-to-End x span. Spans of 10, 15 and 8 give a length of 33.
        /// </summary>
        public float LevelLength
        {
            get
            {
                var length = 0f;

                for (var index = 0; index < Segments.Count; index++)
                {
                    var segment = Segments[index];
                    length += segment.End.position.x - segment.Start.position.x;
                }

                return length;
            }
        }

        /// <summary>
        /// Returns -1 when there is no bird. Otherwise it is the bird's world x divided by
        /// LevelLength; for example, x 16.5 over a length of 33 gives 0.5.
        /// </summary>
        public float CurrentProgress
        {
            get
            {
                if (Bird.Instance == null)
                {
                    return -1;
                }

                var length = LevelLength;
                var position = Bird.Instance.transform.position.x;
                
                return position / length;
            }
        }

        public Segment CurrentSegment => FindCurrentSegment();
        /// <summary>
        /// Returns -1 when the bird is outside every segment, because FindCurrentSegment then
        /// returns null.
        /// </summary>
        public int CurrentSegmentIndex => Segments.IndexOf(FindCurrentSegment());

        #region Lifecycle Methods

        public LevelDriver Resume()
        {
            State = HyperCasual.Core.Enums.ServiceState.Running;

            Time.timeScale = 1f;

            // The bird is immortal for a moment right after a revive. ResumeRevive ends this after
            // 0.5 s.
            if (isRevive)
            {
                Bird.Instance.Immortal = true;
                StartCoroutine(ResumeRevive());
                isRevive = false;
            }
            
            return this;
        }

        private IEnumerator ResumeRevive()
        {
            yield return new WaitForSeconds(.5f);
            // Immortality goes back to the debug toggle's value, and the camera bounds collider
            // that Revive switched off is switched back on.
            Bird.Instance.Immortal = DebugComponents.InvulnerableToggle.IsOn;
            CameraHolder.Instance.GetComponentInChildren<CameraBoundsCollider>(true).Active = true;
        }
        
        public LevelDriver Pause()
        {
            State = HyperCasual.Core.Enums.ServiceState.Paused;

            Time.timeScale = 0f;

            return this;
        }
        #endregion

        /// <summary>
        /// Shuffles Middle, then chains the segments. Each segment's x is set to the previous
        /// segment's End x, and its y is shifted so that its Start lines up with the previous End.
        /// For example, with a previous End at y 2, a transform at y 0 and a Start at y -1, the
        /// difference is 1, so the new y is 3 and Start ends up at y 2.
        /// </summary>
        public void ShuffleSegments()
        {
            Middle = Middle.GetShuffled();
            var segments = GenerateSegmentList().ResetLocalPosition();

            var positionX = 0f;
            for (var index = 0; index < segments.Count; index++)
            {
                var segment = segments[index];
                var segmentTransform = segment.transform;

                segmentTransform.SetPositionX(positionX);
                // Read after the move, so this is the world End x of the segment just placed.
                positionX = segment.End.position.x;

                if (index == 0)
                {
                    // Skip the first segment's y position since it should be the reference
                    continue;
                }
                
                var previous = segments[index - 1];

                var y = previous.End.position.y;
                var diff = segmentTransform.position.y - segment.Start.position.y;
                segmentTransform.SetPositionY(y + diff);
            }
        }

        #region Lifecyclemethods

        /// <summary>
        /// Instance is set first so that lookups made during setup already see level mode. The
        /// level starts paused with Time.timeScale 0; InitializeLevel still runs because its waits
        /// are frame-based.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            
            GameOver = new HyperCasual.Core.Data.Event(this);
            GameOver.Call(HandleGameOver);

            InitializeCommonData.Perform();

            // Additive loads finish in a later frame, so objects from LevelUI cannot be found
            // during Awake.
            SceneManager.LoadScene("LevelUI",LoadSceneMode.Additive);
            
            ShuffleSegments();

            Pause();
            StartCoroutine(InitializeLevel());
        }

        private IEnumerator InitializeLevel()
        {
            yield return null;    // Wait for Unity to initialize Bird's Awake();

            // Rebuilds Segments in the same order as the layout, so list indices match positions
            // along x.
            InitializeSegments();

            LoadPlayer();
            CameraHolder.Instance.Reset();
            CameraHolder.Instance.InitializeSegmentDisable();
            CameraHolder.Instance.Target = Bird.Instance.transform;

            gameObject.AddComponent<CollisionManager>();

            GetComponentInChildren<LevelEnd>(true).Reached.Call(HandleLevelEndReached);

            // A second frame passes before StartLevel is looked up. The call assumes one exists by
            // then.
            yield return null;
            
            FindObjectOfType<StartLevel>().Initialize();
            
            // MissionStarted reads ReviveService.revivesPerRun to choose the start type and to
            // decide whether to start the timer, so it is sent after StartRun.
            ReviveService.StartRun();
            
            Logging.SendDeltaEvent.MissionStarted();
        }

        /// <summary>
        /// Every segment is reset and switched off except the first; CameraBoundsCollider switches
        /// the others on as their Start markers come into view. Each Start marker is detached from
        /// its segment, so switching the segment off leaves the marker the camera watches for in
        /// place.
        /// </summary>
        private void InitializeSegments()
        {
            Segments = new List<Segment> { Start };
            Segments.AddRange(Middle);
            Segments.Add(End);
            
            foreach (var segment in Segments)
            {
                segment.Reset();
                segment.SetActive(false);
                segment.Start.transform.parent = null;
            }
            
            Segments[0].SetActive(true);
        }

        private void LoadPlayer()
        {
            // Loads the "Players/Bird" prefab from Resources and places the new bird under this
            // driver at BirdStartNode. Revive calls this again to spawn a fresh bird.
            var prefab = Resources.Load<GameObject>("Players/Bird");
            var player = Instantiate(prefab);
            player.SetActive(true);
            player.transform.parent = transform;
            player.transform.position = BirdStartNode.position;
            var bird = player.GetComponent<Bird>();
            bird.Reset();
            bird.SetSegmentColor( Start, Bird.Instance.StartColor);

            bird.Immortal = DebugComponents.InvulnerableToggle.IsOn;
        }

        private void HandleGameOver(object sender, System.EventArgs args)
        {
            StartCoroutine(InitializeEndGame());
        }

        private void HandleLevelEndReached(object sender, System.EventArgs args)
        {
            Pause();
            // Waits one frame, shows the post-level interstitial, and loads LevelCompleted
            // whatever the ad result is. Time stays paused until then.
            StartCoroutine(InitializeLevelCompleted());
        }

        private IEnumerator InitializeLevelCompleted()
        {
            yield return null;

            PSDKWrapper.Instance.ShowInterstitialPostLevel().Done(result =>
            {
                SceneManager.LoadScene("LevelCompleted");
            });
        }
        
        private IEnumerator InitializeEndGame()
        {
            // The camera stops following, and the death sequence finishes before MissionFailed is
            // logged. The log therefore still sees the revive count from before this decision, and
            // a new bird is spawned only if ReviveService reports a revive.
            CameraHolder.Instance.ToggleFollow(false);
            yield return Bird.Instance.Kill();
            
            Logging.SendDeltaEvent.MissionFailed();
            

            var service = ReviveService.Perform();
            service.Done(revive =>
            {
                if (revive)
                {
                    StartCoroutine(Revive());
                }
            });
            
        }

        private List<Segment> GenerateSegmentList()
        {
            var segments = new List<Segment> { Start };
            segments.AddRange(Middle);
            segments.Add(End);

            return segments;
        }

        void Update()
        {
            if (!Bird.Exists)
            {
                return;
            }
            
            DebugComponents.SegmentNameDisplay.Set(CurrentSegment);
        }

        /// <summary>
        /// Returns the first segment whose Start and End x strictly enclose the bird. A bird
        /// before, after, or exactly on a boundary gets null, or the last segment when
        /// allowNullSegment is false. Bird.Instance must exist.
        /// </summary>
        public Segment FindCurrentSegment(bool allowNullSegment = true)
        {
            var bird = Bird.Instance.transform;

            for (var index = 0; index < Segments.Count; index++)
            {
                var segment = Segments[index];

                if (bird.position.x > segment.Start.position.x)
                {
                    if (bird.position.x < segment.End.position.x)
                    {
                        return segment;
                    }
                }
            }

            if (allowNullSegment)
            {
                return null;
            }

            return Segments.Last();
        }

        #endregion

        /// <summary>
        /// Resets the segment where the bird failed and picks a restart segment. It spawns a new
        /// bird, moves the bird and the camera to that segment's Start, and switches off the camera
        /// bounds collider so the camera jump does not switch segments. It then pauses with a
        /// tap-to-continue prompt and logs a new mission start for that segment.
        /// </summary>
        public IEnumerator Revive()
        {
            isRevive = true;
            
            var failSegment = FindCurrentSegment(false);
            failSegment.Reset();
            
            var failSegmentIndex = Segments.IndexOf(failSegment);

            Segment reviveSegment;

            // With 5 segments, a fail in index 2 restarts in index 3. A fail in index 4, the End
            // segment, restarts in that same segment.
            if ((failSegmentIndex + 1) < Segments.Count)
            {
                reviveSegment = Segments[failSegmentIndex + 1];
            }
            else
            {
                reviveSegment = failSegment;
            }

            LoadPlayer();

            yield return new WaitForSeconds(0.01f);
            reviveSegment.SetActive(true);
            reviveSegment.Reset();

            yield return new WaitForSeconds(0.01f);
            var revivePos =  reviveSegment.Start.position;

            Bird.Instance.transform.position = revivePos;
            CameraHolder.Instance.Reset(revivePos);
            CameraHolder.Instance.Target = Bird.Instance.transform;
            CameraHolder.Instance.ToggleFollow(true);
            CameraHolder.Instance.GetComponentInChildren<CameraBoundsCollider>(true).Active = false;
            SetTapForContinue();
           
            Logging.SendDeltaEvent.MissionStarted(reviveSegment.ToString());
        }

        private void OnApplicationPause(bool paused)
        {
            // Only pauses when a live bird exists, so leaving the app during death or setup does
            // not show the continue prompt.
            if (paused && Bird.Exists && Bird.Instance.Alive)
            {
                SetTapForContinue();
            }
        }
        
        /// <summary>
        /// Pauses the level and changes the StartLevel prompt to continue wording. The first entry
        /// of DisableTargets is expected to carry a Text component.
        /// </summary>
        private void SetTapForContinue()
        {
            Pause();
            var startLevel = GameObject.FindObjectOfType<StartLevel>();
            startLevel.DisableTargets[0].GetComponent<UnityEngine.UI.Text>().text = "TAP TO CONTINUE";
            startLevel.ResetView();
        }
    }
}
