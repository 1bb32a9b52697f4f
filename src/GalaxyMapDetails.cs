/*
 * Fills a planet detail panel with localized names and formatted money amounts and reports Back or
 * Conquer to one handler. Initialize must run before the unlock button is pressed, because the
 * click reads the stored netWorthMet, needToConquer and planetNameBefore. affordToBuy only
 * controls button interactability, which cash bag shows and the cost color. On click, netWorthMet
 * decides whether Conquer is sent or an error message appears instead. The font field is shared
 * scratch: each GetWord call writes it and the just-built text takes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalaxyMapDetails : MonoBehaviour
{
    public delegate void GalaxyMapDetailsHandler(Result result);

    public enum Result
    {
        Back,
        Conquer
    }

    [SerializeField] private Button backButton;

    [SerializeField] private Text planetNameText;

    [SerializeField] private Image bigPlanetImage;

    [SerializeField] private Text unlockCostText;

    [SerializeField] private Image cashBag;

    [SerializeField] private Image cashBagGray;

    [SerializeField] private Text netWorthNeededText;

    [SerializeField] private Text netWorthHaveText;

    [SerializeField] private Text buyOutText;

    [SerializeField] private Text errorText;

    [SerializeField] private Button unlockButton;

    private GalaxyMapDetailsHandler handler;

    private bool netWorthMet;

    private double needToConquer;

    private string planetNameBefore;

    private Font font;

    public void Initialize(string planetNameBefore, string planetName, Sprite bigPlanetSprite, double planetCost, double netWorthHave,
        double netWorthNeeded, bool netWorthMet, bool affordToBuy, GalaxyMapDetailsHandler handler)
    {
        // Each GetWord overwrites font through ref, so this text gets the font from the last
        // lookup, the planet name.
        this.planetNameText.text = Facade.I.Localization.GetWord("conquer-detail", ref font) + " " + Facade.I.Localization.GetWord(planetName, ref font);
        this.planetNameText.font = font;
        this.planetNameBefore = planetNameBefore;
        bigPlanetImage.sprite = bigPlanetSprite;
        buyOutText.text = Facade.I.Localization.GetWord("first-earn-enogh-cash", ref font) + Facade.I.Localization.GetWord(planetNameBefore, ref font);
        buyOutText.font = font;
        // Each amount is formatted twice with the two flags swapped and the same 1e6 threshold;
        // the first result has zero decimals stripped, the second gets a trailing space.
        DiggerJConstants.Utilities.SetLocalizedTextWithString(unlockCostText, NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(planetCost, true, false, 1e6)), NumberUtils.GetNumberString(planetCost, false, true, 1e6) + " ", true);
        DiggerJConstants.Utilities.SetLocalizedTextWithString(netWorthHaveText, NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(netWorthHave, true, false, 1e6)), NumberUtils.GetNumberString(netWorthHave, false, true, 1e6) + " ", true);
        DiggerJConstants.Utilities.SetLocalizedTextWithString(netWorthNeededText, NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(netWorthNeeded, true, false, 1e6)), NumberUtils.GetNumberString(netWorthNeeded, false, true, 1e6) + " ", true);
        // This value can be zero or negative when netWorthHave already exceeds netWorthNeeded. It
        // is only shown when netWorthMet is false, and the two come from separate arguments.
        this.needToConquer = netWorthNeeded - netWorthHave;
        this.netWorthMet = netWorthMet;
        this.unlockButton.interactable = affordToBuy;
        this.cashBagGray.gameObject.SetActive(!affordToBuy);
        cashBag.gameObject.SetActive(affordToBuy);
        // An affordable cost is drawn near white (254, 255, 255), otherwise mid gray (128, 128,
        // 128).
        unlockCostText.color = affordToBuy ? new Color(254f / 255f, 1f, 1f) : new Color(128f / 255f, 128f / 255f, 128f / 255f);
        // Clears an error shown by an earlier unlock click.
        errorText.gameObject.SetActive(false);
        this.handler = handler;
    }

    private void SetResult(Result result)
    {
        if (handler != null)
        {
            handler(result);
        }
    }

    private void OnUnlockButtonClicked()
    {
        if (!netWorthMet)
        {
            // Unlike the detail texts, the amount here comes before the suffix.
            errorText.text = Facade.I.Localization.GetWord("keep-mining", ref font) + Facade.I.Localization.GetWord(planetNameBefore, ref font) + Facade.I.Localization.GetWord("you-need-to-earn", ref font) + NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(needToConquer, false, true, 1e6)) + " " + NumberUtils.GetNumberString(needToConquer, true, false, 1e6) + Facade.I.Localization.GetWord("more", ref font);
            errorText.font = font;
            errorText.gameObject.SetActive(true);
        }
        else
        {
            // The panel does not hide itself here; closing is left to the handler.
            SetResult(Result.Conquer);
        }
    }

    private void OnBackButtonClicked()
    {
        SetResult(Result.Back);
    }

    private void Awake()
    {
        unlockButton.onClick.AddListener(OnUnlockButtonClicked);
        backButton.onClick.AddListener(OnBackButtonClicked);
    }
}
