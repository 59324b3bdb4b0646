using System;
using UnityEngine;

/// <summary>
/// Tutorial hand drag hint: moves from its start position by offset and back every 2 * duration
/// seconds, in real time so it keeps going while the tutorial pauses the game.
/// </summary>
public class DoMoveRect : MonoBehaviour
{
    public Vector3 offset = new Vector3(0, 50, 0);
    public float duration = 0.5f;
    private Vector3 startPos;

    void Awake()
    {
        startPos = transform.localPosition;
    }

    void Update()
    {
        float t = (float)(0.5 - 0.5 * Math.Cos(Math.PI * Time.unscaledTime / duration));
        transform.localPosition = startPos + offset * t;
    }
}
