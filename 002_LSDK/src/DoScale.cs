using System;
using UnityEngine;

/// <summary>
/// Tutorial hand pulse: scales between 1 and toScale and back every 2 * duration seconds, in real
/// time so it keeps going while the tutorial pauses the game.
/// </summary>
public class DoScale : MonoBehaviour
{
    public float toScale = 1.2f;
    public float duration = 0.5f;

    void Update()
    {
        float t = (float)(0.5 - 0.5 * Math.Cos(Math.PI * Time.unscaledTime / duration));
        transform.localScale = Vector3.one * (1 + (toScale - 1) * t);
    }
}
