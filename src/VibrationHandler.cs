/*
 * Runs one rumble at a time on the first gamepad through a static entry point backed by the last
 * instance to wake. Vibrate stops any running routine and starts one that reapplies the motor
 * speeds each frame for the given seconds, then zeroes them; disabling the component also zeroes
 * them.
 */
using System.Collections;
using XInputDotNetPure;
using UnityEngine;

public class VibrationHandler : MonoBehaviour
{
    public static bool IsRoutineVibrating { get; private set; }
    private static VibrationHandler instance;
    private Coroutine currentRoutine;

    private void Awake()
    {
        instance = this;
    }

    public static Coroutine Vibrate(float duration, float left, float right)
    {
        if(instance == null)
        {
            Debug.LogWarning("Vibration Handler from Camera missing. Add VibrationHandler component to Camera to fix.");
            return null;
        }

        // Stopping the old routine skips its closing reset, so the new one simply overwrites the
        // motor speeds.
        if(instance.currentRoutine != null)
        {
            instance.StopCoroutine(instance.currentRoutine);
        }

        instance.currentRoutine = instance.StartCoroutine(VibrateRoutine(duration, left, right));
        return instance.currentRoutine;
    }

    static IEnumerator VibrateRoutine(float duration, float left, float right)
    {
        float time = 0f;

        while (time < duration)
        {
            time += Time.deltaTime;
            GamePad.SetVibration(PlayerIndex.One, left, right);
            // Speeds of 0.1 or less count as not vibrating.
            IsRoutineVibrating = left > 0.1f || right > 0.1f;
            yield return null;
        }

        IsRoutineVibrating = false;
        GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
    }

    /// <summary>
    /// Turns the motors off and clears the flag, so neither stays on after a routine is cut short.
    /// </summary>
    private void OnDisable()
    {
        IsRoutineVibrating = false;
        GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
    }
}
