using UnityEngine;
using DG.Tweening;

/// <summary>
/// A full-screen cover over the UI; only visual, its CanvasGroup never blocks taps.
/// </summary>
public class Fader : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    Tweener fade;

    public float Alpha
    {
        get { return canvasGroup.alpha; }
        set { canvasGroup.alpha = value; }
    }

    public void FadeIn(float duration)
    {
        if (fade != null)
            fade.Kill();
        fade = DOTween.To(() => Alpha, x => Alpha = x, 0f, duration);
    }
}
