/*
 * Judges Space presses against the beat: each OnBit opens a short input window, and a Space press
 * inside it raises OnSuccesfulBit. Any key pressed outside a window, or a window that closes
 * without Space, raises OnFailedBit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BitCatcher : MonoBehaviour
{
    [SerializeField] private float inputWaitTime = .1f;
    private Coroutine timer;

    [SerializeField] private bool waitForInput = false;
    [SerializeField] private bool inputFailed = false;

    private void Start()
    {
        GlobalGameEvents.OnBit += Bit;
    }

    private void OnDestroy()
    {
        GlobalGameEvents.OnBit -= Bit;
    }

    /// <summary>
    /// A new beat stops any unfinished window, so that window's end check and reset are skipped.
    /// </summary>
    public void Bit()
    {
        if (timer != null)
        {
            StopCoroutine(timer);
        }

        timer = StartCoroutine(Timer(inputWaitTime));
    }

    private void Update()
    {
        if (!waitForInput)
        {
            if (Input.anyKeyDown)
            {
                FailInput();
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                GlobalGameEvents.OnSuccesfulBit?.Invoke();
                inputFailed = false;
            }
        }
    }

    private IEnumerator Timer(float waitTime)
    {
        waitForInput = true;
        yield return new WaitForSeconds(waitTime);

        // This is true here unless Space was pressed in this window; it starts false, so the first
        // window cannot fail.
        if (inputFailed)
        {
            FailInput();
        }

        inputFailed = true;
        waitForInput = false;
    }

    private void FailInput()
    {
        GlobalGameEvents.OnFailedBit?.Invoke();
    }
}
