using UnityEngine;

/// <summary>
/// The UI root: blocks input through its CanvasGroup and resets or hides every panel below it.
/// </summary>
public class UIBase : MonoBehaviour
{
    public Fader fader;
    public CanvasGroup canvasGroup;

    public void Block()
    {
        canvasGroup.blocksRaycasts = false;
    }

    public void DisBlock()
    {
        canvasGroup.blocksRaycasts = true;
    }

    public bool IsBlocked
    {
        get { return !canvasGroup.blocksRaycasts; }
    }

    public void Reset()
    {
        foreach (UIComponent component in GetComponentsInChildren<UIComponent>(true))
            component.Reset();
    }

    /// <summary>
    /// Every panel goes to alpha 0 at once; running fades are stopped so none brings a panel back.
    /// </summary>
    public void HideAll()
    {
        foreach (UIComponent component in GetComponentsInChildren<UIComponent>(true))
            component.Fade(0, 0);
    }
}
