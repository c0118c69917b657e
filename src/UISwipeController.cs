using UnityEngine;
using DG.Tweening;

/// <summary>
/// Turns pages laid side by side in content, pageWidth apart: a swipe left shows the next page, a
/// swipe right the previous one.
/// </summary>
public class UISwipeController : MonoBehaviour
{
    public SwipeListener swipeListener;
    public Transform content;
    public int pageCount = 3;
    public float pageWidth = 960;

    int page = 0;
    Tweener move;

    void Awake()
    {
        swipeListener.OnSwipeLeft = () => MoveTo(page + 1);
        swipeListener.OnSwipeRight = () => MoveTo(page - 1);
    }

    void MoveTo(int newPage)
    {
        page = Mathf.Clamp(newPage, 0, pageCount - 1);
        if (move != null)
            move.Kill();
        move = content.DOLocalMoveX(-page * pageWidth, 0.3f).SetEase(Ease.OutSine);
    }

    public int CurrentPage
    {
        get { return page; }
    }

    public void SetCurrentPage(int newPage)
    {
        page = newPage;
        if (move != null)
            move.Kill();
        Vector3 position = content.localPosition;
        position.x = -page * pageWidth;
        content.localPosition = position;
    }

    /// <summary>
    /// Swipes are heard only while the shop is open.
    /// </summary>
    public bool Active
    {
        set { swipeListener.enabled = value; }
    }
}
