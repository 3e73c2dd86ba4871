using UnityEngine;

/// <summary>
/// A part of a segment that Segment.Reset puts back to its start.
/// </summary>
public abstract class SegmentElement : MonoBehaviour
{
    public abstract void Reset();
}
