using UnityEngine;
using DG.Tweening;

/// <summary>
/// Scrolls the mine view up and down the shaft stack. SwipeCount is the shaft in view: 0 is the
/// top (the launch pad with the first shaft), n is mine n. The view goes down to the last built
/// mine, or one further when the next mine can be bought (CheckLastShaftEnabled). After each
/// scroll the bottom bar is told whether the view is at the top, at the bottom or in between.
/// </summary>
public class ParallaxScrolling : MonoBehaviour
{
    [SerializeField] Transform content;
    [SerializeField] float shaftStep = 400f;
    [SerializeField] float scrollTime = 0.5f;

    int swipeCount;
    bool lastShaftEnabled;
    float topPositionY;

    public int SwipeCount
    {
        get { return swipeCount; }
    }

    /// <summary>
    /// The deepest shaft the view can reach: the last built mine, or the next one while it is
    /// affordable.
    /// </summary>
    int LastShaftIndex
    {
        get
        {
            int lastIndex = Singleton<GameController>.Instance.GetUnlockedShaftCount() - 1;
            if (lastShaftEnabled)
            {
                lastIndex++;
            }
            return Mathf.Max(lastIndex, 0);
        }
    }

    /// <summary>
    /// Called by the next mine to build on every refresh, with whether it is affordable.
    /// </summary>
    public void CheckLastShaftEnabled(bool affordable)
    {
        lastShaftEnabled = affordable;
    }

    public void ScrollToLaunchPad()
    {
        ScrollToShaft(0);
    }

    public void ScrollToShaft(int index)
    {
        swipeCount = Mathf.Clamp(index, 0, LastShaftIndex);

        content.DOKill();
        content.DOLocalMoveY(topPositionY + swipeCount * shaftStep, scrollTime);

        BottomUI bottomUi = Singleton<GameController>.Instance.BottomUi;
        if (swipeCount == 0)
        {
            bottomUi.FirstMine();
        }
        else if (swipeCount == LastShaftIndex)
        {
            bottomUi.LastMine();
        }
        else
        {
            bottomUi.MiddleMine(swipeCount, Singleton<GameController>.Instance.UnlockedMinesCount());
        }
    }

    void Awake()
    {
        topPositionY = content.localPosition.y;
    }
}
