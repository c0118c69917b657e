/*
 * Animates a quick-item prompt. StartAnimation stores three looping tweens: the text color
 * flickers toward white, the hand slides, and the image pulses. StopAnimation kills those tweens,
 * hides the hand, and resets the text color and the image scale to fixed values. Start calls
 * StopAnimation so the prompt begins in the idle state.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuickHand : MonoBehaviour
{
    public Image image;
    public Image hand;
    public TextMeshProUGUI text;
    public Button button;

    Tweener textTween;
    Tweener handTween;
    Tweener imageTween;

    private void Start()
    {
        StopAnimation();
    }

    public void StartAnimation()
    {
        textTween = text.DOColor(Color.white, 0.1f).SetLoops(-1, LoopType.Yoyo);
        hand.gameObject.SetActive(true);
        // The hand jumps to x -110 at once, then slides to -90 every 0.3s and restarts from -110.
        hand.GetComponent<RectTransform>().DOAnchorPosX(-110f, 0f);
        handTween = hand.GetComponent<RectTransform>().DOAnchorPosX(-90f, 0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);

        image.transform.DOScale(1.1f, 0);
        imageTween = image.transform.DOScale(1.3f, 0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    public void StopAnimation()
    {
        if (textTween != null)
        {
            textTween.Kill();
        }

        if (handTween != null)
        {
            handTween.Kill();
        }

        if (imageTween != null)
        {
            imageTween.Kill();
        }

        hand.gameObject.SetActive(false);
        text.color = Utilities.ToColor("#80B7F7FF");
        image.transform.DOScale(1.2f, 0);
    }
}
