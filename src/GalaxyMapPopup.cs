using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Galaxy map: one GalaxyMapDetails per planet to conquer or travel to, plus the idle cash waiting
/// on the other planets, which can be collected at double value.
/// </summary>
public class GalaxyMapPopup : SimpleAnimatedPopup
{
    /// <summary>
    /// result is the planet to unlock or travel to, or -1 to collect the other planets' cash x2.
    /// </summary>
    public delegate void GalaxyMapHandler(int result);

    /// <summary>
    /// A planet pays its idle cash only after it has been left for longer than this, as in
    /// PlanetController.
    /// </summary>
    private const double minSecondsToCollect = 120;

    [SerializeField]
    private GalaxyMapDetails detailsTemplate;
    [SerializeField]
    private Transform container;
    /// <summary>
    /// Big planet pictures by planet index; the callers do not pass them.
    /// </summary>
    [SerializeField]
    private Sprite[] bigPlanetSprites;
    [SerializeField]
    private Text cashToCollectText;
    [SerializeField]
    private Button collectButton;
    [SerializeField]
    private Button closeButton;

    private GalaxyMapHandler handler;

    /// <summary>
    /// planetIncomesPerSecond holds each planet's income per second; the cash waiting on a planet is
    /// that rate times the seconds since its stop time.
    /// </summary>
    public void Initialize(int currentPlanetId, PlanetInfo.PlanetState[] planetStates, double[] planetIncomesPerSecond, double[] planetStopTimes,
        double[] planetCosts, double[] earnedSoFar, double[] needToEarn, double[] readyToCollect, string[] planetNames,
        int planetAffordToUnlockId, GalaxyMapHandler handler)
    {
        this.handler = handler;

        double totalCash = Singleton<GameController>.Instance.gameState.totalCash;
        double cashToCollect = 0;

        for (int i = 0; i < planetStates.Length; i++)
        {
            bool unlocked = planetStates[i] == PlanetInfo.PlanetState.Unlocked;
            // A planet opens once the planet before it has earned more than this one asks for. The
            // first planet has none before it and names itself, as an empty key would show "[]".
            string nameBefore = i > 0 ? planetNames[i - 1] : planetNames[i];
            double netWorthHave = i > 0 ? earnedSoFar[i - 1] : 0;
            bool netWorthMet = unlocked || (i > 0 && earnedSoFar[i - 1] > needToEarn[i]);
            // Unlocked planets are free to travel to, except the one the player is on.
            bool affordToBuy = i != currentPlanetId && (unlocked || totalCash > planetCosts[i]);
            Sprite bigSprite = i < bigPlanetSprites.Length ? bigPlanetSprites[i] : null;

            GalaxyMapDetails details = Instantiate(detailsTemplate, container);
            details.gameObject.name = "GalaxyMapDetails" + i;
            details.gameObject.SetActive(true);
            int planetIndex = i;
            details.Initialize(nameBefore, planetNames[i], bigSprite, planetCosts[i], netWorthHave, needToEarn[i], netWorthMet, affordToBuy,
                result => OnDetailsResult(planetIndex, result));

            if (unlocked && i != currentPlanetId)
            {
                cashToCollect += CashWaiting(planetIncomesPerSecond[i], planetStopTimes[i]);
            }
        }

        DiggerJConstants.Utilities.SetLocalizedTextWithString(cashToCollectText, NumberUtils.GetNumberString(cashToCollect, true, false, 1e6), NumberUtils.StripZeroDecimal(NumberUtils.GetNumberString(cashToCollect, false, true, 1e6)) + " ", true);
        // Collecting resets every stop time, so it is offered only when there is cash to take.
        collectButton.interactable = cashToCollect > 0;
    }

    private double CashWaiting(double cashPerSecond, double stopTime)
    {
        double secondsPassed = GameController.UnixTimeNow() - stopTime;

        if (secondsPassed > minSecondsToCollect)
        {
            return secondsPassed * cashPerSecond;
        }

        return 0;
    }

    private void SetResult(int result)
    {
        // Hides before reporting, so a popup opened by the handler is queued behind this one.
        Hide();

        if (handler != null)
        {
            handler(result);
        }
    }

    private void OnDetailsResult(int planetIndex, GalaxyMapDetails.Result result)
    {
        if (result == GalaxyMapDetails.Result.Conquer)
        {
            SetResult(planetIndex);
        }
        else
        {
            Hide();
        }
    }

    private void OnCollectButtonClicked()
    {
        SetResult(-1);
    }

    private void OnCloseButtonClicked()
    {
        Hide();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            OnCloseButtonClicked();
    }

    private void Awake()
    {
        detailsTemplate.gameObject.SetActive(false);
        collectButton.onClick.AddListener(OnCollectButtonClicked);
        closeButton.onClick.AddListener(OnCloseButtonClicked);
    }
}
