/*
 * Blends two engine loops by speed and plays an acceleration or deceleration clip when speed
 * crosses the halfway point. UpdateAudioLoops takes a 0–1 speed value and sets the state. One
 * coroutine per state, started by name through NextState, waits for the state to change, plays the
 * matching clip, and then starts the coroutine for the new state.
 */
using UnityEngine;
using System.Collections;

public class TruckAudioController : MonoBehaviour
{
    public AudioSource miscSFX;
    public AudioSource slowLoop;
    public AudioSource fastLoop;

    public AudioClip Accel;
    public AudioClip Decel;

    public enum State { Slow, Fast };
    public State state;

    float lastSFXtime;
    public void UpdateAudioLoops(float speedLerp)
    {
        if (!slowLoop.isPlaying)
            slowLoop.Play();
        if (!fastLoop.isPlaying)
            fastLoop.Play();
        // Pitch runs from 0.85 to 1.45 and the fast loop's volume follows speed; 0.5 gives pitch
        // 1.15, volume 0.5 and the Fast state.
        slowLoop.pitch = .85f + Mathf.Lerp(0, .6f, speedLerp);
        fastLoop.volume = speedLerp;
        if (speedLerp < .5f)
            state = State.Slow;
        else
            state = State.Fast;
    }

    IEnumerator SlowState()
    {
        while (state == State.Slow) { yield return 0; }
        // Clips play at least 1.5 s apart; a quicker switch skips the clip but still changes
        // coroutine.
        if (Time.timeSinceLevelLoad - lastSFXtime > 1.5f)
        {
            lastSFXtime = Time.timeSinceLevelLoad;
            miscSFX.clip = Accel;
            miscSFX.Play();
            yield return new WaitForSeconds(Accel.length);
        }
        NextState();
    }

    IEnumerator FastState()
    {
        while (state == State.Fast) { yield return 0; }
        if (Time.timeSinceLevelLoad - lastSFXtime > 1.5f)
        {
            lastSFXtime = Time.timeSinceLevelLoad;
            miscSFX.clip = Decel;
            miscSFX.Play();
            yield return new WaitForSeconds(Decel.length);
        }
        NextState();
    }

    void Start()
    {
        NextState();
    }

    public void NextState()
    {
        // The coroutine is found by name, so the method names must stay "SlowState" and
        // "FastState".
        string stateName = state.ToString() + "State";

        StartCoroutine(stateName);
    }
}
