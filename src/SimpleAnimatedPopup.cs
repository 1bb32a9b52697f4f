/*
 * Scale-based show and hide animations with ease and duration set in the inspector. They are
 * returned as yield instructions so a coroutine can wait for them to finish.
 */
using UnityEngine;
using DG.Tweening;

public class SimpleAnimatedPopup : AbstractPopup
{
    [SerializeField]
    private Ease inEase = Ease.Linear;
    [SerializeField]
    private Ease outEase = Ease.Linear;
    [SerializeField]
    private float inDuration = 0.2f;
    [SerializeField]
    private float outDuration = 0.1f;

    public override YieldInstruction AnimateIn()
    {
        // Resets the scale to zero first, so every show grows from nothing even if the popup was
        // left at another scale.
        this.transform.localScale = Vector3.zero;
        return this.transform.DOScale(Vector3.one, inDuration).SetEase(inEase).WaitForCompletion();
    }

    public override YieldInstruction AnimateOut()
    {
        return this.transform.DOScale(Vector3.zero, outDuration).SetEase(outEase).WaitForCompletion();
    }
}
