/*
 * Stores the score and sends ScoreUpdated with the new value on every set, even an unchanged one;
 * Initialize zeroes it that way and SaveScore passes it to ScoreManager.
 */
using FlappyColors.Runtime.Utilities.DataUtilities;
using HyperCasual.Core.Data;
using UnityEngine;

/// <summary>
/// Holds the endless run's score: GM's MaxX, the furthest whole unit reached.
/// </summary>
public class ScoreHolder : MonoBehaviour
{
    public Event<int> ScoreUpdated;

    private int score;

    public static ScoreHolder Instance { get; private set; }

    public int Score
    {
        get => score;
        set
        {
            score = value;
            ScoreUpdated.Send(score);
        }
    }

    private void Awake()
    {
        // Made before any Score set, since the setter sends through this event and would hit null
        // without it.
        ScoreUpdated = new Event<int>(this);
        Instance = this;
    }

    public void Initialize()
    {
        Score = 0;
    }

    public void SaveScore()
    {
        ScoreManager.SaveScore(Score);
    }
}
