using System;

/// <summary>
/// Whole numbers from Min to Max, both ends included.
/// </summary>
[Serializable]
public class IntRange
{
    public int Min;
    public int Max;

    public int Random => UnityEngine.Random.Range(this.Min, this.Max + 1);

    public bool Contains(int value)
    {
        return value >= this.Min && value <= this.Max;
    }
}
