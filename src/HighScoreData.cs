/*
 * Holds a name and score pair that sorts by score, lowest first.
 */
using UnityEngine;
using System;

public class HighScoreData : IComparable<HighScoreData>
{
    public string name;
    public float score;

    public HighScoreData (string name, float score)
    {
        this.name = name;
        this.score = score;
    }

    public int CompareTo (HighScoreData data)
    {
        // Any entry compares greater than null, so nulls sort first.
        if (data == null) return 1;

        return score.CompareTo(data.score);
    }
}
