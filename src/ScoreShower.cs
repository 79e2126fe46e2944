/*
 * Shows each new score in this Text, with a random color and a font size that grows with the
 * score.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ScoreShower : MonoBehaviour
{
    private Text text;

    private void Awake()
    {
        GlobalGameEvents.OnScoreChange += UpdateScore;
        text = GetComponent<Text>();
        Score.OnScoreChange += UpdateScore;
    }

    private void OnDestroy()
    {
        GlobalGameEvents.OnScoreChange -= UpdateScore;
    }

    private void UpdateScore(int newScore)
    {
        text.text = newScore.ToString();
        text.color = UnityEngine.Random.ColorHSV();
        // A score of 10 gives size 24, 49 or more caps at 63, and a reset to 0 gives 14.
        text.fontSize = Mathf.Clamp(14 + newScore, 14, 63);
    }
}
