using System;
using UnityEngine;

/// <summary>
/// Counts scaled time. TimerComplete fires once the delay and the duration have passed, and again
/// after each further duration while repeating.
/// </summary>
public class Timer : MonoBehaviour
{
    public event Action TimerComplete;

    private float duration;
    private float delay;
    private bool repeat;
    private float time;
    private bool running;

    public void Reset(float duration, float delay = 0, bool repeat = false)
    {
        this.duration = duration;
        this.delay = delay;
        this.repeat = repeat;
        this.time = 0;
        this.running = true;
    }

    public void Stop()
    {
        this.running = false;
    }

    /// <summary>
    /// Progress through the current duration, 0 to 1.
    /// </summary>
    public float Ratio()
    {
        return this.duration <= 0 ? 1 : Mathf.Clamp01((this.time - this.delay) / this.duration);
    }

    private void Update()
    {
        if (!this.running)
        {
            return;
        }

        this.time += Time.deltaTime;
        if (this.time < this.delay + this.duration)
        {
            return;
        }

        if (this.repeat)
        {
            this.time -= this.duration;
        }
        else
        {
            this.running = false;
        }

        this.TimerComplete?.Invoke();
    }
}
