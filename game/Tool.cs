/*
 * Static helpers for running an action after a delay and for setting one axis of a local position.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Small static helpers.
/// </summary>
public static class Tool
{
    /// <summary>
    /// Runs action on host after delay seconds; ignoreTimeScale waits in real time (works while paused).
    /// </summary>
    public static Coroutine SetCoroutine(MonoBehaviour host, Action action, float delay = 1.5f, bool ignoreTimeScale = false)
    {
        // The coroutine runs on host, so deactivating or destroying host's GameObject stops it and
        // action then never runs.
        return host.StartCoroutine(DelayRun(action, delay, ignoreTimeScale));
    }

    private static IEnumerator DelayRun(Action action, float delay, bool ignoreTimeScale)
    {
        if (ignoreTimeScale)
        {
            // Unscaled time keeps counting while TimeScale.SetPause(true) holds Time.timeScale at
            // 0, where WaitForSeconds would not end until time resumes.
            float end = Time.unscaledTime + delay;
            while (Time.unscaledTime < end)
            {
                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(delay);
        }
        if (action != null)
        {
            action();
        }
    }

    public static void SetLocalPositionX(Transform tf, float x)
    {
        // localPosition is a struct copy, so it is changed and assigned back; (1,2,3) with x 5
        // becomes (5,2,3).
        Vector3 p = tf.localPosition;
        p.x = x;
        tf.localPosition = p;
    }

    public static void SetLocalPositionY(Transform tf, float y)
    {
        Vector3 p = tf.localPosition;
        p.y = y;
        tf.localPosition = p;
    }

    public static void SetLocalPositionZ(Transform tf, float z)
    {
        Vector3 p = tf.localPosition;
        p.z = z;
        tf.localPosition = p;
    }
}
