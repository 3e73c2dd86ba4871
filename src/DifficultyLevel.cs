using System;

/// <summary>
/// Segments whose difficulty is in DifRange, SegmentCount of them.
/// </summary>
[Serializable]
public class DifficultyLevel
{
    public IntRange DifRange;
    public IntRange SegmentCount;
}
