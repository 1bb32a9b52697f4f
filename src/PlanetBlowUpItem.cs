/*
 * Represents one planet entry in a blow-up list. Initialize stores the planet's figures, fills its
 * texts and image, sets the buttons from the planet state, and starts a glint when the blow-up is
 * affordable and not yet at max. A blow-up click passes planetId to the handler set with
 * SetHandler. A planet click raises the static OnPlanetClickedEvent with the id, or with -1 for a
 * planet that is not unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlanetBlowUpItem : MonoBehaviour
{
    public delegate void BlowUpItemHandler(int result);

    [SerializeField] private GameObject itemContent;
    [SerializeField] private Image lockedImage;

    [SerializeField] private Image buttonStateImage;

    [SerializeField] private Image planetImage;

    [SerializeField] private Image blowUpGlintImage;

    [SerializeField] private Text planetNameText;

    [SerializeField] private Text idleCashText;

    [SerializeField] private Text incomeMultiplierText;

    [SerializeField] private Text blowUpbuttonText;

    [SerializeField] private Button blowUpButton;

    [SerializeField] private Button planetButton;

    /// <summary>
    /// The event is static, so subscribers receive clicks from every item and can tell them apart
    /// only by the int.
    /// </summary>
    public static event BlowUpItemHandler OnPlanetClickedEvent;

    private int planetId;

    private double blowUpCost;

    private int incomeMultiplierBefore;

    private int incomeMultiplierAfter;

    private bool affordToBlowUp;

    private bool blowedUpMax;

    private PlanetInfo.PlanetState planetState;

    private BlowUpItemHandler blowUpItemHandler;

    /// <summary>
    /// Sent in place of a planet id when a planet whose state is not Unlocked is clicked.
    /// </summary>
    private int lockedPlanetClickedResult = -1;

    public int PlanetId { get => planetId; }

    public string PlanetNameText
    { get => planetNameText.text; }

    public Image PlanetImage
    { get => planetImage; }

    public double BlowUpCost
    { get => blowUpCost; }
    public int IncomeMultiplierBefore
    { get => incomeMultiplierBefore; }

    public int IncomeMultiplierAfter
    { get => incomeMultiplierAfter; }

    public bool AffordToBlowUp
    { get => affordToBlowUp; }

    public bool BlowedUpMax
    { get => blowedUpMax; }

    public void Initialize(int planetId, PlanetInfo.PlanetState planetState, Sprite planetImage, string planetName, double idleCash, double blowUpCost, int incomeMultiplierBefore, int incomeMultiplierAfter, bool affordToBlowUp, bool blowedUpMax)
    {
        this.planetId = planetId;
        this.planetImage.sprite = planetImage;
        DiggerJConstants.Utilities.SetLocalizedText(planetNameText, planetName);
        DiggerJConstants.Utilities.SetLocalizedTextWithString(idleCashText, "s-char", NumberUtils.GetNumberString(idleCash, false, false, 1e6) + "/", true);
        DiggerJConstants.Utilities.SetLocalizedTextWithString(incomeMultiplierText, "multiplier", ": " + incomeMultiplierBefore + "x", false);
        this.blowUpCost = blowUpCost;
        this.incomeMultiplierBefore = incomeMultiplierBefore;
        this.incomeMultiplierAfter = incomeMultiplierAfter;
        this.affordToBlowUp = affordToBlowUp;
        this.blowedUpMax = blowedUpMax;
        this.planetState = planetState;

        // CheckPlanetState runs before the multiplier comparison. Equal multipliers therefore hide
        // the blow-up button even for an Unlocked planet that CheckPlanetState has just shown; for
        // example, 3x before and 3x after hides it.
        CheckPlanetState(planetState);

        if (incomeMultiplierBefore == incomeMultiplierAfter)
        {
            blowUpButton.gameObject.SetActive(false);
        }


        if (affordToBlowUp && !blowedUpMax)
        {
            GlintBlowUpButton();
        }

        DiggerJConstants.Utilities.SetLocalizedTextWithString(blowUpbuttonText, "blow-up", "!", false);
    }

    private void Start()
    {
        blowUpButton.onClick.AddListener(OnBlowUpButtonClicked);
        planetButton.onClick.AddListener(OnPlanetButtonClicked);
    }

    public void SetHandler(BlowUpItemHandler blowUpItemHandler)
    {
        this.blowUpItemHandler = blowUpItemHandler;
    }

    public void DisableItemContent()
    {
        itemContent.SetActive(false);
    }

    private void SetResult(int result)
    {
        if (blowUpItemHandler != null)
        {
            blowUpItemHandler.Invoke(result);
        }
    }

    private void CheckPlanetState(PlanetInfo.PlanetState planetState)
    {
        switch (planetState)
        {
            case PlanetInfo.PlanetState.Unlocked:
                // Unlocked hides the state image and shows the blow-up button.
                buttonStateImage.gameObject.SetActive(false);
                blowUpButton.gameObject.SetActive(true);
                break;
            case PlanetInfo.PlanetState.Locked:
                // Locked swaps in the locked sprite and hides the blow-up button. Any other state
                // leaves both as they were.
                buttonStateImage.transform.GetComponent<Image>().sprite = lockedImage.sprite;
                blowUpButton.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    private void GlintBlowUpButton()
    {
        // The glint Image's enabled flag guards against starting a second sweep.
        if (blowUpGlintImage.gameObject.GetComponent<Image>().enabled)
            return;

        blowUpGlintImage.transform.DOKill();
        // No position reset comes first, so the sweep loops from wherever the glint sits when the
        // tween starts to x 210.
        blowUpGlintImage.transform.DOLocalMoveX(210f, 1f).SetLoops(-1, LoopType.Restart);
        EnableGlint(true);
    }

    private void EnableGlint(bool enable) => blowUpGlintImage.gameObject.GetComponent<Image>().enabled = enable;

    private void OnPlanetButtonClicked()
    {
        // Clicks do nothing while the content is open. Content opens only for unlocked planets,
        // and DisableItemContent closes it.
        if (itemContent.activeInHierarchy)
            return;

        if (planetState != PlanetInfo.PlanetState.Unlocked)
        {
            OnPlanetClickedEvent?.Invoke(lockedPlanetClickedResult);
            return;
        }

        OnPlanetClickedEvent?.Invoke(PlanetId);
        itemContent.SetActive(true);
    }

    private void OnBlowUpButtonClicked()
    {
        // The handler receives this item's planetId; nothing happens if no handler is set.
        SetResult(planetId);
    }
}
