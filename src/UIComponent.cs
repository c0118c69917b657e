using UnityEngine;
using DG.Tweening;

/// <summary>
/// A screen panel, shown and hidden through the alpha of its CanvasGroup.
/// </summary>
public abstract class UIComponent : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    Tweener fade;

    public float Alpha
    {
        get { return canvasGroup.alpha; }
        set
        {
            canvasGroup.alpha = value;
            // An invisible panel takes no taps.
            canvasGroup.blocksRaycasts = value > 0;
        }
    }

    public bool Visible
    {
        get { return Alpha > 0; }
    }

    public float X
    {
        get { return transform.localPosition.x; }
        set
        {
            Vector3 position = transform.localPosition;
            position.x = value;
            transform.localPosition = position;
        }
    }

    /// <summary>
    /// A new fade replaces the running one; zero duration and delay apply at once.
    /// </summary>
    public void Fade(float alpha, float duration, float delay = 0)
    {
        if (fade != null)
            fade.Kill();
        fade = null;

        if (duration <= 0 && delay <= 0)
        {
            Alpha = alpha;
            return;
        }

        fade = DOTween.To(() => Alpha, x => Alpha = x, alpha, duration);
        fade.SetDelay(delay);
    }

    public virtual void Show()
    {
        Fade(1, 0.25f);
    }

    public virtual void Hide()
    {
        Fade(0, 0.25f);
    }

    public abstract void Reset();
}
