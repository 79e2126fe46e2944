/*
 * Keeps a static score that grows by one per successful bit and drops to zero on a failed one.
 * Every assignment to ScoreCount raises GlobalGameEvents.OnScoreChange with the new value.
 */
using System;
using UnityEngine;

public class Score : MonoBehaviour
{
    /// <summary>
    /// Static, so the count is shared by all Score instances and outlives any one of them.
    /// </summary>
    private static int scoreCount = 0;
    public static int ScoreCount 
    { 
        get 
        { 
            return scoreCount; 
        } 
        private set 
        { 
            scoreCount = value;
            GlobalGameEvents.OnScoreChange?.Invoke(value);
        }
    }

    private static Action<int> onScoreChange;

    public static Action<int> OnScoreChange
    {
        get
        {
            return onScoreChange;
        }
        set
        {
            onScoreChange = value;
        }
    }

    private void Start()
    {
        GlobalGameEvents.OnSuccesfulBit += AddScore;
        GlobalGameEvents.OnFailedBit += ResetScore;
    }

    private void OnDestroy()
    {
        GlobalGameEvents.OnSuccesfulBit -= AddScore;
        GlobalGameEvents.OnFailedBit -= ResetScore;
    }

    private void AddScore()
    {
        ScoreCount++;
    }

    private void ResetScore()
    {
        ScoreCount = 0;
    }
}
