/*
 * Holds the game's shared events as static Action properties, each backed by a private static
 * field, so every script reaches the same delegates without a reference to any instance.
 * Subscribers combine handlers with += through the property, and raisers use ?.Invoke because a
 * field is null until something subscribes.
 */
using System;
using UnityEngine;

public class GlobalGameEvents : MonoBehaviour
{
    private static Action onPlayerAttack;
    public static Action OnPlayerAttack { 
        get { 
            return onPlayerAttack; 
        } 
        set { 
            onPlayerAttack = value; 
        }
    }

    private static Action onPlayerDefend;
    public static Action OnPlayerDefend
    {
        get
        {
            return onPlayerDefend;
        }
        set
        {
            onPlayerDefend = value;
        }
    }

    private static Action onPlayerTap;
    public static Action OnPlayerTap 
    { 
        get
        {
            return onPlayerTap;
        }
        set
        {
            onPlayerTap = value;
        }
    }

    private static Action onBit;
    public static Action OnBit
    {
        get
        {
            return onBit;
        }
        set
        {
            onBit = value;
        }
    }

    /// <summary>
    /// This field backs OnSuccesfulBit, which BitCatcher raises when Space lands inside a beat
    /// window.
    /// </summary>
    private static Action onHitBit;
    public static Action OnSuccesfulBit
    {
        get
        {
            return onHitBit;
        }
        set
        {
            onHitBit = value;
        }
    }

    private static Action onMissBit;
    public static Action OnFailedBit
    {
        get
        {
            return onMissBit;
        }
        set
        {
            onMissBit = value;
        }
    }

    /// <summary>
    /// Carries the new score value; Score raises it on every assignment of ScoreCount.
    /// </summary>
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
}
