/*
 * Builds a conductor at 120 bpm, an object holding the catcher, score and its text, and a player,
 * then hooks the player's Hit animation, a logged "Miss" and a per-frame event recorder onto
 * GlobalGameEvents. It then reads timed key presses from standard input and plays frames of 1/60 s
 * until one second after the last press. After each frame that raised any event it prints the
 * clock, the events, and the score text, font size, player x and animator state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Does what Unity and a scene would: builds the scene, then plays it in frames of 1/60 s with the key
// presses read from standard input, one a line in time order, such as "0.52 Space".
BitLoop bitLoop = new BitLoop();
bitLoop.Bit = new AudioClip();
PlayerLoop.SetField(bitLoop, "bpm", 120);
GameObject conductor = new GameObject();
conductor.AddComponent<AudioSource>();
PlayerLoop.SetField(conductor.AddComponent<Conductor>(), "bitLoop", bitLoop);

GameObject scoreText = new GameObject();
scoreText.AddComponent<BitCatcher>();
scoreText.AddComponent<Score>();
Text text = scoreText.AddComponent<Text>();
scoreText.AddComponent<ScoreShower>();

GameObject player = new GameObject();
player.AddComponent<ObjectMover>();
Animator animator = player.AddComponent<Animator>();
AnimatorStateSetter stateSetter = player.AddComponent<AnimatorStateSetter>();
PlayerLoop.SetField(stateSetter, "stateName", "Hit");
DebugLogger logger = player.AddComponent<DebugLogger>();
GlobalGameEvents.OnSuccesfulBit += stateSetter.SetState;
GlobalGameEvents.OnFailedBit += () => logger.Print("Miss");

List<string> happened = new List<string>();
GlobalGameEvents.OnBit += () => happened.Add("beat");
GlobalGameEvents.OnSuccesfulBit += () => happened.Add("hit");
GlobalGameEvents.OnFailedBit += () => happened.Add("miss");

string[][] presses = Console.In.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries)
    .Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
Func<int, double> timeOf = press => double.Parse(presses[press][0], CultureInfo.InvariantCulture);
// The last input line is taken as the latest press; with no input the scene still plays for one
// second.
double end = (presses.Length > 0 ? timeOf(presses.Length - 1) : 0) + 1;
int next = 0;

// A zero-length frame runs Awake and Start at time zero, before the clock moves.
PlayerLoop.Frame(0);
while (AudioSettings.dspTime < end)
{
    List<KeyCode> keys = new List<KeyCode>();
    // Frame adds 1/60 s before Update runs, so a press joins the first frame that ends at or after
    // its time: from 0.5 s, a press at 0.52 waits for the frame ending near 0.533.
    for (; next < presses.Length && timeOf(next) <= AudioSettings.dspTime + 1.0 / 60; next++)
    {
        keys.Add(Enum.Parse<KeyCode>(presses[next][1]));
    }
    // Cleared before each frame, so a printed line holds only that frame's events.
    happened.Clear();
    PlayerLoop.Frame(1.0 / 60, keys.ToArray());
    if (happened.Count > 0)
    {
        Console.WriteLine(FormattableString.Invariant(
            $"{AudioSettings.dspTime:0.000} {string.Join(" ", happened)}: score {text.text}, size {text.fontSize}, x {player.transform.position.x}, state {animator.state}"));
    }
}
