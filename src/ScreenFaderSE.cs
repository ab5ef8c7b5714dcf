using System.Collections;
using UnityEngine;

/// <summary>
/// Full-screen colour overlay (on the menu's main camera and on "Screen Fader" in missions). Each
/// Fader call toggles it: from clear to a colour, or from the colour back to clear. Fades run in
/// real time, since pause and death set timeScale to 0 around them.
/// </summary>
public class ScreenFaderSE : MonoBehaviour
{
    /// <summary>
    /// True while no colour covers the screen.
    /// </summary>
    public bool screenClear = true;

    /// <summary>
    /// True while a colour fully covers the screen. Both flags are false during a fade.
    /// </summary>
    public bool screenColor;

    /// <summary>
    /// The overlay colour drawn now; its alpha is 0 when the screen is clear.
    /// </summary>
    public Color currentColor = new Color(0f, 0f, 0f, 0f);

    /// <summary>
    /// True when the overlay is drawn over the UI too (the credits are read on the dark screen);
    /// otherwise the UI stays on top of it.
    /// </summary>
    public bool overUI;

    // Direction of the last fade asked for: toward a colour, or toward clear.
    private bool towardColor;
    private Coroutine fading;

    public void Fader(float time, Color color, bool overUI)
    {
        // A screen that is clear, or fading to clear, fades to the colour; otherwise it clears.
        towardColor = !towardColor;
        this.overUI = overUI;

        Color from = currentColor;
        Color to;
        if (towardColor)
        {
            if (screenClear)
                from = new Color(color.r, color.g, color.b, 0f);
            to = color;
        }
        else
        {
            to = new Color(currentColor.r, currentColor.g, currentColor.b, 0f);
        }

        if (fading != null)
            StopCoroutine(fading);

        screenClear = false;
        screenColor = false;
        fading = StartCoroutine(Fade(time, from, to));
    }

    IEnumerator Fade(float time, Color from, Color to)
    {
        float t = 0f;
        while (t < 1f)
        {
            currentColor = Color.Lerp(from, to, t);
            yield return null;
            t = time > 0f ? t + Time.unscaledDeltaTime / time : 1f;
        }

        currentColor = to;
        screenClear = !towardColor;
        screenColor = towardColor;
        fading = null;
    }
}
