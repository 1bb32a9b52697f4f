/*
 * Shows and hides the launchpad and shaft buttons with DOTween scale tweens, reports their clicks
 * to one handler as a Result, and runs glint sweeps across them. Callers choose the layout with
 * FirstMine, MiddleMine or LastMine, while a coroutine started in Start repeats a similar shaft
 * check. GlintShaftButton is subscribed to BusinessUI.AffordToBuyBusinessEvent only while this
 * component is enabled, and clicking the shaft button hides that glint again.
 * ChangeShaftButtonLayer moves the shaft button's canvas between sorting layers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BottomUI : MonoBehaviour
{
    public delegate void BottomUiHandler(Result result);
    public enum Result
    {
        LaunchpadButton, ShaftButton
    }

    [SerializeField] private Button launchpadButton;

    [SerializeField] private Button shaftButton;

    [SerializeField] private Image shaftGlintImage;

    [SerializeField] private Image launchPadGlintImage;

    [SerializeField] private DOTweenAnimation shaftButtonScaleAnim;

    /// <summary>
    /// Holds only one handler, and SetHandler replaces it; while it is null, SetResult drops clicks
    /// silently.
    /// </summary>
    private BottomUiHandler handler;

    private bool shaftButtonScaledUp;

    /// <summary>
    /// Length in seconds of every show and hide scale tween in this class.
    /// </summary>
    private float scaleAnimDuration = .3f;

    public void SetHandler(BottomUiHandler handler)
    {
        this.handler = handler;
    }

    private void GlintShaftButton()
    {
        // The enabled state of the glint's Image acts as the "sweep running" flag, so a second
        // call while the glint is visible returns without restarting the tween.
        if (shaftGlintImage.gameObject.GetComponent<Image>().enabled)
            return;

        // Killing earlier tweens before the position reset keeps two sweeps from moving the same
        // transform at once.
        shaftGlintImage.transform.DOKill();
        ResetGlintPosition(shaftGlintImage);
        // A loop count of -1 repeats forever, and Restart snaps back to the start x each time, so
        // the glint slides from -230 to 250 once per second.
        shaftGlintImage.transform.DOLocalMoveX(250f, 1f).SetLoops(-1, LoopType.Restart);
        ShowGlint(true);
    }

    public void GlintLaunchPadButton()
    {
        if (launchPadGlintImage.gameObject.GetComponent<Image>().enabled)
            return;

        launchPadGlintImage.transform.DOKill();
        ResetGlintPosition(launchPadGlintImage);
        launchPadGlintImage.transform.DOLocalMoveX(250f, 1f).SetLoops(-1, LoopType.Restart);
        EnableLaunchPadGlint(true);
    }

    /// <summary>
    /// Runs one one-second pass, then Wait resets x to -250 and pauses 2 seconds before the next
    /// pass, so each cycle takes 3 seconds.
    /// </summary>
    private void AnimateButtonGlint()
    {
        shaftGlintImage.transform.DOLocalMoveX(250f, 1f).SetLoops(1, LoopType.Restart).OnComplete(() => Wait());
    }

    private void Wait()
    {
        StartCoroutine(WaitAnimDelay());
    }

    private System.Collections.IEnumerator WaitAnimDelay()
    {
        shaftGlintImage.transform.localPosition = new Vector3(-250f, 0f, 0f);
        yield return new WaitForSeconds(2f);

        AnimateButtonGlint();
    }

    private void ResetGlintPosition(Image glintImage)
    {
        // Only x is reset; y and z keep their current values.
        glintImage.transform.localPosition = new Vector3(-230f, glintImage.transform.localPosition.y, glintImage.transform.localPosition.z);
    }

    private void SetResult(Result result)
    {
        if (handler != null)
        {
            handler.Invoke(result);
        }
    }

    private void OnLaunchPadButtonClicked()
    {
        SetResult(Result.LaunchpadButton);
    }

    private void OnShaftButtonClicked()
    {
        ShowGlint(false);
        SetResult(Result.ShaftButton);
    }

    private void OnEnable()
    {
        BusinessUI.AffordToBuyBusinessEvent += GlintShaftButton;
    }

    private void OnDisable()
    {
        BusinessUI.AffordToBuyBusinessEvent -= GlintShaftButton;
    }

    private void Start()
    {
        launchpadButton.onClick.AddListener(OnLaunchPadButtonClicked);
        shaftButton.onClick.AddListener(OnShaftButtonClicked);

        FirstMine();
        StartCoroutine(CheckShaftButtonEnabled());
    }
    public void ShowGlint(bool enable) => shaftGlintImage.gameObject.GetComponent<Image>().enabled = enable;

    public void EnableLaunchPadGlint(bool enable) => launchPadGlintImage.gameObject.GetComponent<Image>().enabled = enable;

    public void FirstMine()
    {
        // The launchpad shrinks over 0.3 s. Only when that tween completes is the shaft button
        // shown, and only if at least two shafts are unlocked, before the launchpad is
        // deactivated.
        launchpadButton.transform.DOScale(Vector3.zero, scaleAnimDuration).OnComplete(() =>
        {
            if (Singleton<GameController>.Instance.GetUnlockedShaftCount() >= 2)
            {
                shaftButton.gameObject.SetActive(true);
                shaftButton.transform.DOScale(Vector3.one, scaleAnimDuration);
            }

            launchpadButton.gameObject.SetActive(false);
        });
    }

    public void LastMine()
    {
        shaftButton.transform.DOScale(Vector3.zero, scaleAnimDuration).OnComplete(() =>
        {
            launchpadButton.gameObject.SetActive(true);
            launchpadButton.transform.DOScale(Vector3.one, scaleAnimDuration);

            shaftButton.gameObject.SetActive(false);
        });

        // The glint hides at once, before the scale tween has finished.
        ShowGlint(false);
    }

    public void MiddleMine(int swipeCount, int unlockedMineCount)
    {
        launchpadButton.gameObject.SetActive(true);
        launchpadButton.transform.DOScale(Vector3.one, scaleAnimDuration);

        // pseudoUnlockedMine starts at 1. It drops to 0 when fewer than 30 mines are unlocked and
        // the next business's buyBtn2 is interactable. Example: with 3 mines unlocked and pseudo
        // 1, the button appears for swipeCount 0 to 2; with pseudo 0, it also appears at 3.
        int pseudoUnlockedMine = 1;

        // The && short-circuits, so Businesses is indexed only when the count is under 30.
        if (Singleton<GameController>.Instance.UnlockedMinesCount() < 30 &&
           Singleton<GameController>.Instance.Businesses[Singleton<GameController>.Instance.UnlockedMinesCount()].buyBtn2.interactable)
            pseudoUnlockedMine = 0;

        // The activeInHierarchy test stops an already shown button from having its scale tween
        // restarted.
        if (swipeCount <= (unlockedMineCount - pseudoUnlockedMine) && unlockedMineCount >= 2 && !shaftButton.gameObject.activeInHierarchy)
        {
            shaftButton.gameObject.SetActive(true);
            shaftButton.transform.DOScale(Vector3.one, scaleAnimDuration);
        }
    }

    System.Collections.IEnumerator CheckShaftButtonEnabled()
    {
        int unlockedMineCount = Singleton<GameController>.Instance.UnlockedMinesCount();
        if (unlockedMineCount > 0)
        {
            int pseudoUnlockedMine = 1;

            if (Singleton<GameController>.Instance.UnlockedMinesCount() < 30 &&
               Singleton<GameController>.Instance.Businesses[unlockedMineCount].buyBtn2.interactable)
                pseudoUnlockedMine = 0;

            // This uses a strict < where MiddleMine uses <=. With 3 mines unlocked and pseudo 1,
            // only SwipeCount 0 or 1 shows the button.
            if (Singleton<GameController>.Instance.SwipeCount < (unlockedMineCount - pseudoUnlockedMine) && unlockedMineCount >= 2 && !shaftButton.gameObject.activeInHierarchy)
            {
                shaftButton.gameObject.SetActive(true);
                shaftButton.transform.DOScale(Vector3.one, scaleAnimDuration);
            }
        }

        // Runs its check once a second, from Start on.
        yield return new WaitForSeconds(1);
        // Each pass starts a new coroutine and the current one ends here, so the checks form a
        // chain rather than a loop.
        StartCoroutine(CheckShaftButtonEnabled());
    }

    public void ChangeShaftButtonLayer(string layerName)
    {
        Canvas shaftCanvas = shaftButton.gameObject.GetComponent<Canvas>();
        shaftCanvas.sortingLayerName = layerName;
        // The button is activated whichever layer is chosen.
        shaftButton.gameObject.SetActive(true);

        if (layerName == "Tutorial")
        {
            shaftButtonScaleAnim.DOPlayById("shaftButtonScaleAnim");
            shaftCanvas.sortingOrder = 1;
        }
        else
        {
            // Any layer other than "Tutorial" puts the canvas at order -2, pauses the pulse and
            // resets the scale to 1, so the button is not left frozen at a mid-pulse size.
            shaftCanvas.sortingOrder = -2;
            shaftButtonScaleAnim.DOPause();
            shaftButton.transform.localScale = Vector3.one;
        }
    }
}
