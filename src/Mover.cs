/*
 * Animates a segment element's local position, rotation and scale once the bird comes close enough
 * along x. Reset picks a random start offset and activation distance, then snaps to ratio 0.
 * Update starts the move when the x gap drops below that distance, and from then on feeds the
 * Timer's ratio through an optional curve into SetPosition. A non-repeating move snaps to ratio 1
 * on completion and stays put until the next Reset.
 */
using FlappyColors.Runtime.Components;
using UnityEngine;

public class Mover : SegmentElement
{
    /// <summary>
    /// Captured in Awake; each Reset offsets from this fixed value, so random offsets never build
    /// up across resets.
    /// </summary>
    [Header("Mover Variables")]
    private Vector3 StartPos;

    private Vector3 CurrentStartPos;
    public Vector3 StartPosMod = Vector3.zero;
    public Vector3 MoveStartPos;
    public Vector3 MoveEndPos;

    public Vector3 StartSize = Vector3.one;
    public Vector3 EndSize = Vector3.one;
    public Vector3 StartRotation;
    public Vector3 EndRotation;
    public float ActivationDistance = 6;
    public float ActivationDistMod = 0;
    public float MoveDuration;
    public float MoveDurationMod;
    public bool Repeat;
    public bool Rotate = true;
    public AnimationCurve Curve;
    public bool ReverseCurveX;
    public bool ReverseCurveY;

    private bool active;
    private bool complete;
    private Vector3 baseSize;
    /// <summary>
    /// Added in Awake, one per Mover; Activate restarts it and its ratio drives the motion.
    /// </summary>
    private Timer timer;

    private float CurrentActivationDistance;

    private void Awake()
    {
        this.timer = this.gameObject.AddComponent<Timer>();
        this.timer.TimerComplete += this.Timer_TimerComplete;
        StartPos = this.transform.localPosition;

        baseSize = this.transform.localScale;

        // Equal start and end rotations switch rotation off, so SetPosition leaves localRotation
        // untouched.
        if (StartRotation == EndRotation)
        {
            Rotate = false;
        }
    }

    public override void Reset()
    {
        this.CurrentStartPos = this.StartPos + new Vector3(Utils.RandomMod(StartPosMod.x), Utils.RandomMod(StartPosMod.y), Utils.RandomMod(StartPosMod.z));
        this.SetPosition(0);
        this.CurrentActivationDistance = this.ActivationDistance + Utils.RandomMod(this.ActivationDistMod);
        active = false;
        complete = false;
    }

    private void Timer_TimerComplete()
    {
        // A completion that arrives while inactive, such as after a Reset, is ignored. With Repeat
        // the Timer was set to repeat, so the Mover stays active and keeps cycling.
        if (active)
        {
            if (!Repeat)
            {
                complete = true;
                active = false;

                this.SetPosition(1);
            }
        }
    }

    public void Activate()
    {
        active = true;
        // The duration varies around MoveDuration; for example, 2 with a mod of 0.5 gives 1.5 to
        // 2.5.
        this.timer.Reset(this.MoveDuration + Random.Range(-MoveDurationMod, MoveDurationMod), 0, this.Repeat);
    }

    // Update is called once per frame
    private void Update()
    {
        if (!Bird.Exists)
        {
            return;
        }

        if (this.active)
        {
            this.SetPosition(this.timer.Ratio());
        }
        else if (!complete)
        {
            // The gap is negative once the bird is past, so a Mover the bird has already passed
            // also activates at once.
            if ((this.transform.position.x - Bird.Instance.transform.position.x) < CurrentActivationDistance)
            {
                this.Activate();
            }
        }
    }

    /// <summary>
    /// ReverseCurveX flips the input before the curve and ReverseCurveY flips the curve's output.
    /// For example, 0.25 becomes 0.75, then Curve(0.75), then 1 minus that. Without a curve,
    /// ReverseCurveY has no effect.
    /// </summary>
    private void SetPosition(float ratio)
    {
        if (this.ReverseCurveX)
        {
            ratio = 1 - ratio;
        }

        // using curves
        if (Curve != null)
        {
            ratio = Curve.Evaluate(ratio);

            if (ReverseCurveY)
            {
                ratio = 1 - ratio;
            }
        }

        // Vector3.Lerp and Quaternion.Lerp clamp the ratio to 0–1, so curve values outside that
        // range hold at the end poses.
        this.transform.localPosition = this.CurrentStartPos + Vector3.Lerp(this.MoveStartPos, this.MoveEndPos, ratio);
        if (Rotate)
        {
            this.transform.localRotation = Quaternion.Lerp(Quaternion.Euler(this.StartRotation), Quaternion.Euler(this.EndRotation), ratio);
        }

        Vector3 sizeFactor = Vector3.Lerp(this.StartSize, this.EndSize, ratio);
        // Scale multiplies the Awake size per axis; for example, a base of (2,2,1) with a factor
        // of (1.5,1,1) gives (3,2,1).
        this.transform.localScale = new Vector3(this.baseSize.x * sizeFactor.x, this.baseSize.y * sizeFactor.y, this.baseSize.z * sizeFactor.z);
    }
}
