/*
 * Plays the loop's clip and counts whole beats from the audio DSP clock, raising OnBit once each
 * time that count grows.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Conductor : MonoBehaviour
{
    [SerializeField] private BitLoop bitLoop;

    public float secPerBeat;
    public float songPosition;
    public int songPositionInBeats;
    public float dspSongTime;

    private AudioSource musicSource;

    private int prevBitsCount;

    private void Awake()
    {
        musicSource = GetComponent<AudioSource>();

        // For example, 120 BPM gives 0.5 seconds per beat.
        secPerBeat = 60f / bitLoop.BPM;
        dspSongTime = (float)AudioSettings.dspTime;

        musicSource.clip = bitLoop.Bit;
        musicSource.Play();
    }

    private void Update()
    {
        songPosition = (float)(AudioSettings.dspTime - dspSongTime);
        songPositionInBeats = (int)(songPosition / secPerBeat);

        // The count starts at 0, so the first OnBit comes after one full beat, and a frame that
        // skips several beats raises only one.
        if(songPositionInBeats > prevBitsCount)
        {
            GlobalGameEvents.OnBit?.Invoke();
            prevBitsCount = songPositionInBeats;
        }
    }
}
