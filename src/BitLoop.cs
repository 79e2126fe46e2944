/*
 * Holds serialized settings for one looping track: its clip, tempo in beats per minute, beat count
 * and a hit beat number.
 */
using UnityEngine;

[System.Serializable]
public class BitLoop
{
    [SerializeField] private int hitBitNumber;
    public int HitBitNumber
    {
        get
        {
            return hitBitNumber;
        }
    }

    [SerializeField] private int beatsCount;
    [SerializeField] private int bpm;
    /// <summary>
    /// Read-only here; Conductor divides 60 by it to get seconds per beat.
    /// </summary>
    public int BPM
    {
        get {
            return bpm;
        }
    }

    [SerializeField] private AudioClip bit;
    public AudioClip Bit
    {
        get {
            return bit;
        }
        set {
            bit = value;
        } 
    }

    public int BeatsCount
    {
        get
        {
            return beatsCount;
        }
        set
        {
            beatsCount = value;
        }
    }
}
