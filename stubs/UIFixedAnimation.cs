// Stand-in for the UI animation asset UIFixedAnimation: Play restarts a one-second fade of the
// Graphic on its object to opaque white.
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIFixedAnimation : MonoBehaviour
{
    Graphic graphic;
    Color from;

    /// <summary>Seconds since the last Play, while the fade runs; -1 otherwise.</summary>
    public float elapsed { get; private set; } = -1;

    public void Play()
    {
        graphic = GetComponent<Graphic>();
        if (graphic != null) from = graphic.color;
        elapsed = 0;
    }

    void Update()
    {
        if (elapsed < 0) return;
        elapsed = Math.Min(elapsed + Time.deltaTime, 1);
        if (graphic != null) graphic.color = Color.Lerp(from, Color.white, elapsed);
        if (elapsed >= 1) elapsed = -1;
    }
}
