/*
 * Xunit tests that build small scenes on the stub player loop, drive them with PlayTo or by
 * raising events by hand, and check the events raised, the score and component state. The
 * constructor resets the loop, replaces every handler on GlobalGameEvents with one that records
 * into raised, and zeroes the score, so each test starts from the same state. Most tests end by
 * unloading with PlayerLoop.Reset and raising events again, expecting the unloaded components to
 * no longer react.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The events and the score are static: these tests run one at a time, each from a reset.
public class SceneTests
{
    /// <summary>
    /// 1/64 is exact in binary, so the clock sums without rounding and the expected beats print as
    /// 0.5, 1 and 1.5; beats 0.5 s apart fall every 32 frames.
    /// </summary>
    private const double FrameLength = 1.0 / 64;

    private readonly List<string> raised = new List<string>();

    public SceneTests()
    {
        PlayerLoop.Reset();
        // Assigning rather than adding drops handlers left by earlier tests and their components.
        GlobalGameEvents.OnBit = () => raised.Add(FormattableString.Invariant($"beat {AudioSettings.dspTime}"));
        GlobalGameEvents.OnSuccesfulBit = () => raised.Add("hit");
        GlobalGameEvents.OnFailedBit = () => raised.Add("miss");
        GlobalGameEvents.OnScoreChange = score => raised.Add("score " + score);
        // The count is a private static field, so only reflection can zero it between tests.
        typeof(Score).GetField("scoreCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
    }

    private static AudioSource AddConductor(AudioClip clip)
    {
        BitLoop bitLoop = new BitLoop();
        bitLoop.Bit = clip;
        PlayerLoop.SetField(bitLoop, "bpm", 120);
        GameObject conductor = new GameObject();
        PlayerLoop.SetField(conductor.AddComponent<Conductor>(), "bitLoop", bitLoop);
        return conductor.AddComponent<AudioSource>();
    }

    // Plays frames of 1/64 s until the clock reaches the time, with the keys down in the last one.
    private static void PlayTo(double time, params KeyCode[] keys)
    {
        // The last frame ends at the first multiple of 1/64 at or past the time: PlayTo(0.53) ends
        // at 34/64 = 0.53125, and the keys are down only in that frame.
        while (AudioSettings.dspTime + FrameLength < time)
        {
            PlayerLoop.Frame(FrameLength);
        }
        PlayerLoop.Frame(FrameLength, keys);
    }

    [Fact]
    public void ConductorBeatsAtItsTempoAndPlaysTheClipOfItsBitLoop()
    {
        AudioClip clip = new AudioClip();
        AudioSource source = AddConductor(clip);
        // Frame(0) wakes the conductor at time zero; no beat is expected at 0, and PlayTo(1.6)
        // ends at 1.609375, past the third beat.
        PlayerLoop.Frame(0);
        PlayTo(1.6);

        Assert.Equal(new[] { "beat 0.5", "beat 1", "beat 1.5" }, raised);
        Assert.Same(clip, source.clip);
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void BitCatcherHitsOnSpaceInAWindowAndMissesOtherwise()
    {
        AddConductor(new AudioClip());
        new GameObject().AddComponent<BitCatcher>();
        PlayerLoop.Frame(0);
        // Space at 0.53125, just after beat 0.5, must give a hit.
        PlayTo(0.53, KeyCode.Space);
        // Space at 0.8125, well away from any beat, must give a miss.
        PlayTo(0.8, KeyCode.Space);
        PlayTo(1.2);
        // RightArrow lands at 1.53125, after beat 1.5, yet only the Space at 1.5625 may add
        // anything after that beat; the miss between beat 1 and beat 1.5 is expected with no key
        // pressed in that span.
        PlayTo(1.52, KeyCode.RightArrow);
        PlayTo(1.55, KeyCode.Space);
        PlayTo(1.7);

        Assert.Equal(new[] { "beat 0.5", "hit", "miss", "beat 1", "miss", "beat 1.5", "hit" }, raised);
        PlayerLoop.Reset();
        // After the unload the clock is back at zero, so the hand-raised beat logs "beat 0", and a
        // 0.2 s frame must add nothing after it.
        GlobalGameEvents.OnBit();
        PlayerLoop.Frame(0.2);
        Assert.Equal("beat 0", raised[^1]);
    }

    [Fact]
    public void ScoreCountsHitsInARowAndDropsToZeroOnAMiss()
    {
        new GameObject().AddComponent<Score>();
        PlayerLoop.Frame(0);
        GlobalGameEvents.OnSuccesfulBit();
        GlobalGameEvents.OnSuccesfulBit();
        Assert.Equal(2, Score.ScoreCount);
        GlobalGameEvents.OnFailedBit();

        Assert.Equal(0, Score.ScoreCount);
        Assert.Equal(new[] { "hit", "score 1", "hit", "score 2", "miss", "score 0" }, raised);
        // With no score listener a hit must still count, raising the score from 0 to 1 without
        // throwing; after the unload neither event may change it.
        GlobalGameEvents.OnScoreChange = null;
        GlobalGameEvents.OnSuccesfulBit();
        PlayerLoop.Reset();
        GlobalGameEvents.OnFailedBit();
        GlobalGameEvents.OnSuccesfulBit();
        Assert.Equal(1, Score.ScoreCount);
    }

    [Fact]
    public void ScoreShowerShowsTheScoreInAFontThatGrowsWithItUpTo63()
    {
        GameObject scoreText = new GameObject();
        scoreText.AddComponent<Score>();
        Text text = scoreText.AddComponent<Text>();
        scoreText.AddComponent<ScoreShower>();
        PlayerLoop.Frame(0);
        GlobalGameEvents.OnSuccesfulBit();
        Assert.Equal(("1", 15), (text.text, text.fontSize));
        // Fifty hits would give 14 + 50 = 64, so the expected 63 means the size is capped; one hit
        // gives 15.
        for (int hit = 1; hit < 50; hit++)
        {
            GlobalGameEvents.OnSuccesfulBit();
        }
        Assert.Equal(("50", 63), (text.text, text.fontSize));
        GlobalGameEvents.OnFailedBit();

        Assert.Equal(("0", 14), (text.text, text.fontSize));
        PlayerLoop.Reset();
        // The constructor's handler is still assigned, so this call goes through, yet the text
        // must stay "0".
        GlobalGameEvents.OnScoreChange(5);
        Assert.Equal("0", text.text);
    }

    [Fact]
    public void ObjectMoverStepsForwardOnAHitAndBackOnAMiss()
    {
        ObjectMover mover = new GameObject().AddComponent<ObjectMover>();
        // A step of 2 along x gives +2 after the hit, then -2 after two misses.
        PlayerLoop.SetField(mover, "moveCount", 2f);
        PlayerLoop.Frame(0);
        GlobalGameEvents.OnSuccesfulBit();
        Assert.Equal(2, mover.transform.position.x);
        GlobalGameEvents.OnFailedBit();
        GlobalGameEvents.OnFailedBit();

        Assert.Equal(-2, mover.transform.position.x);
        PlayerLoop.Reset();
        GlobalGameEvents.OnSuccesfulBit();
        GlobalGameEvents.OnFailedBit();
        Assert.Equal(-2, mover.transform.position.x);
    }

    [Fact]
    public void AnimatorStateSetterPlaysItsStateOnItsAnimator()
    {
        GameObject player = new GameObject();
        Animator animator = player.AddComponent<Animator>();
        AnimatorStateSetter setter = player.AddComponent<AnimatorStateSetter>();
        PlayerLoop.SetField(setter, "stateName", "Hit");
        PlayerLoop.Frame(0);
        setter.SetState();

        Assert.Equal("Hit", animator.state);
    }

    [Fact]
    public void DebugLoggerPrintsItsMessageToTheLog()
    {
        TextWriter output = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // No frame runs here, so Print must work without Awake or Start.
        new GameObject().AddComponent<DebugLogger>().Print("Miss");
        // Output is restored before asserting, so a failing assert still leaves the console as it
        // was.
        Console.SetOut(output);

        Assert.Equal("Miss" + Environment.NewLine, log.ToString());
    }
}
