/*
 * Tracks five planets shown as UI buttons. Each button's Planet component is paired with the
 * PlanetInfo at the same index in Planets and the PlanetConfigurator at the same index in
 * m_PlanetConfigs, and per-planet arrays of states, costs, earnings and multipliers are built from
 * these for other code to show. Awake leaves Planets empty, and it must hold at least five entries
 * before ConfiguratePlanetButtons or the getters run. Some getters fill fields that later calls
 * read instead of recomputing, so their call order matters. Two static events report planets that
 * can be bought or blown up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlanetController : MonoBehaviour
{
    public delegate void PlanetControllerDelegate(bool[] planetsAffordToBlowUp);
    public delegate void PlanetHandler(int result);

    /// <summary>
    /// Raised once for each buyable planet index found by GetPlanetsAffordToBuy.
    /// </summary>
    public static event PlanetHandler AffordToBuyPlanetEvent;
    /// <summary>
    /// Raised by GetPlanetAffordToBlowUp only when at least one planet can be blown up.
    /// </summary>
    public static event PlanetControllerDelegate AffordToBlowUpPlanetEvent;

    [SerializeField] Button[] planetButtons;
    [SerializeField] List<PlanetConfigurator> m_PlanetConfigs; 
    [SerializeField] PlanetConfigurator m_DefaultPlanet;
    PlanetConfigurator _currentPlanetConfigs;

    /// <summary>
    /// Number of planets found affordable by the last GetPlanetAffordToBlowUp call; that call
    /// resets it to zero first.
    /// </summary>
    int affordToBlowUps;

    PlanetHandler handler;

    List<Planet> _planetsList;

    PlanetInfo _currentPlanet;
    List<PlanetInfo> _planets;

    #region Public accessors

    public PlanetConfigurator CurrentPlanetConfigs
    {
        get { return _currentPlanetConfigs; }
        set { _currentPlanetConfigs = value; }
    }
    public PlanetConfigurator DefaultPlanet
    {
        get { return m_DefaultPlanet; }
    }
    public PlanetInfo CurrentPlanet
    {
        get { return _currentPlanet; }
        set { _currentPlanet = value; }
    }
    public List<PlanetInfo> Planets
    {
        get { return _planets; }
        set { _planets = value; }
    }
    public List<PlanetConfigurator> PlanetConfigs
    {
        get { return m_PlanetConfigs; }
    }
    public List<Planet> PlanetsList
    {
        get { return _planetsList; }
    }

    public int AffordToBlowUps
    {
        get { return affordToBlowUps; }
        set { affordToBlowUps = value; }
    }

    #endregion Public accessors

    #region Public methods

    /// <summary>
    /// Rebuilds PlanetsList from the buttons in order, adding null where a button has no Planet, so
    /// list indexes stay aligned with button indexes. Planets and m_PlanetConfigs must be at least
    /// as long as planetButtons.
    /// </summary>
    public void ConfiguratePlanetButtons()
    {
        _planetsList = new List<Planet>();

        for (int i = 0; i < planetButtons.Length; i++)
        {
            Planet planet = planetButtons[i].gameObject.GetComponent<Planet>();
            _planetsList.Add(planet);

            if (planet != null && _planets[i] != null)
            {
                planet.InitializePlanet(_planets[i], m_PlanetConfigs[i]);
            }
        }
    }
    /// <summary>
    /// Reads the name from the configurator, not from the PlanetInfo in Planets.
    /// </summary>
    public string GetCurrentPlanetName(int planetId)
    {
        return m_PlanetConfigs[planetId].PlanetInfo.name;
    }
    /// <summary>
    /// Reads the blow-up level from the configurator, which may differ from the runtime PlanetInfo
    /// in Planets.
    /// </summary>
    public int GetCurrentPlanetBlowUpLevel(int planetId)
    {
        return m_PlanetConfigs[planetId].PlanetInfo.multipliedCount;
    }
    public void SetPlanetUnlocked(int planetId)
    {
        _planets[planetId].planetLocked = false;
    }

    public void LaunchPlanetFromGalaxyPopup(int planetId)
    {
        planetButtons[planetId].gameObject.GetComponent<Planet>().LaunchPlanet();
    }
    /// <summary>
    /// The reset runs before the launch, so the planet relaunches from its reset configuration.
    /// </summary>
    public void BlowUpPlanet(int planetId)
    {
        planetButtons[planetId].gameObject.GetComponent<Planet>().ResetPlanetConfig();
        planetButtons[planetId].gameObject.GetComponent<Planet>().LaunchPlanet();
    }

    /// <summary>
    /// Cached states, read by GetTotalCashToCollectFromAllPlanets and ResetPlanetStopTimes; until
    /// GetPlanetStates runs, entries hold the enum's default value.
    /// </summary>
    private PlanetInfo.PlanetState[] planetStates = new PlanetInfo.PlanetState[5];
    public PlanetInfo.PlanetState[] GetPlanetStates()
    {
        for (int i = 0; i < planetStates.Length; i++)
        {
            if (!_planets[i].planetLocked)
            {
                planetStates[i] = PlanetInfo.PlanetState.Unlocked;
            }
            if (_planets[i].planetLocked)
            {
                planetStates[i] = PlanetInfo.PlanetState.Locked;
            }
        }

        return planetStates;
    }
    /// <summary>
    /// Cached extraction rates, filled only by GetPlanetsTotalExtractions.
    /// </summary>
    private double[] planetTotalExtractions = new double[5];
    public double[] GetPlanetsTotalExtractions()
    {
        for (int i = 0; i < planetTotalExtractions.Length; i++)
        {
            PlanetInfo currPlanet = _planets[i];
            planetTotalExtractions[i] = currPlanet.totalExtractionPerSec;
        }

        return planetTotalExtractions;
    }

    private double[] planetStopTimes = new double[5];
    /// <summary>
    /// Sums idle cash for unlocked planets other than currentPlanetId from the cached states, rates
    /// and stop times, so GetPlanetStates, GetPlanetsTotalExtractions and GetPlanetStopTimes should
    /// run first. Example: planet 2 unlocked at rate 3 with 200 elapsed adds 600.
    /// </summary>
    public double GetTotalCashToCollectFromAllPlanets(int currentPlanetId)
    {
        double totalCash = 0;

        for (int i = 0; i < planetStates.Length; i++)
        {
            if (i != currentPlanetId && planetStates[i] == PlanetInfo.PlanetState.Unlocked)
            {
                totalCash += WaitedEnoughToCollectCash(planetTotalExtractions[i], planetStopTimes[i]);
            }
        }

        return totalCash;
    }

    public double[] GetPlanetsReadyToCollectCash()
    {
        double[] readyToCollect = new double[5];

        // Loops over Planets.Count rather than the fixed length of 5 used by the other getters.
        for (int i = 0; i < _planets.Count; i++)
        {
            readyToCollect[i] = _planets[i].readyToCollect;
        }

        return readyToCollect;
    }
    public double[] GetPlanetUnlockCosts()
    {
        double[] planetCosts = new double[5];

        for (int i = 0; i < planetCosts.Length; i++)
        {
            PlanetInfo currPlanet = _planets[i];
            planetCosts[i] = currPlanet.planetUnlockCost;
        }

        return planetCosts;
    }
    public double[] GetPlanetEarnedSoFar()
    {
        double[] planetEarnedSoFar = new double[5];

        for (int i = 0; i < planetEarnedSoFar.Length; i++)
        {
            PlanetInfo currPlanet = _planets[i];
            planetEarnedSoFar[i] = currPlanet.planetEarnedSoFar;
        }

        return planetEarnedSoFar;
    }
    public double[] GetPlanetNeedToEarn()
    {
        double[] planetNeedToEarn = new double[5];

        for(int i = 0; i < planetNeedToEarn.Length; i++)
        {
            PlanetInfo currPlanet = _planets[i];
            planetNeedToEarn[i] = currPlanet.planetNeedToEarn;
        }

        return planetNeedToEarn;
    }

    private double[] planetBlowUpCosts = new double[5];
    public double[] GetPlanetBlowUpCosts()
    {
        for (int i = 0; i < planetBlowUpCosts.Length; i++)
        {
            PlanetInfo currPlanet = _planets[i];
            // A level at or past the end of the prestige cost array stores -1. Example: three
            // costs and multipliedCount 3 gives -1.
            if (currPlanet.multipliedCount >= currPlanet.planetPrestigeCost.Length)
            {
                planetBlowUpCosts[i] = -1;
            }
            else
            {
                planetBlowUpCosts[i] = currPlanet.planetPrestigeCost[currPlanet.multipliedCount];
            }
        }

        return planetBlowUpCosts;
    }

    /// <summary>
    /// Written only by GetPlanetIndexMultiplierAfter; the getter below returns this same array
    /// instance.
    /// </summary>
    private bool[] blowedUpMaxLevel = new bool[5];
    public bool[] GetIfPlanetBlowedUpMax()
    {
        return blowedUpMaxLevel;
    }

    public int[] GetPlanetIndexMultiplierBefore()
    {
        int[] multipliersBeforeBlowUp = new int[5];

        for (int i = 0; i < multipliersBeforeBlowUp.Length; i++)
        {
            PlanetInfo currPlanet = _planets[i];
            // Multiplier at the planet's current blow-up level.
            multipliersBeforeBlowUp[i] = currPlanet.incomeMultipliers[currPlanet.multipliedCount];
        }

        return multipliersBeforeBlowUp;
    }
    public int[] GetPlanetIndexMultiplierAfter()
    {
        int[] multipliersAfterBlowUp = new int[5];

        for (int i = 0; i < multipliersAfterBlowUp.Length; i++)
        {
            PlanetInfo currPlanet = _planets[i];
            // At the last multiplier the value after equals the value before and the max flag is
            // set. Example: multipliers {1, 2, 4} with count 2 gives 4 and true; with count 0 it
            // gives 2 and false.
            if(currPlanet.multipliedCount == (currPlanet.incomeMultipliers.Length - 1))
            {
                multipliersAfterBlowUp[i] = currPlanet.incomeMultipliers[currPlanet.multipliedCount];
                blowedUpMaxLevel[i] = true;
            }
            else
            {
                multipliersAfterBlowUp[i] = currPlanet.incomeMultipliers[currPlanet.multipliedCount + 1];
                blowedUpMaxLevel[i] = false;
            }
        }

        return multipliersAfterBlowUp;
    }
    public Sprite[] GetPlanetSprites()
    {
        Sprite[] sprites = new Sprite[5];

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i] = planetButtons[i].image.sprite;
        }

        return sprites;
    }
    public string[] GetPlanetNames()
    {
        string[] names = new string[5];

        for (int i = 0; i < names.Length; i++)
        {
            names[i] = m_PlanetConfigs[i].PlanetInfo.name;
        }

        return names;
    }

    public bool[] GetPlanetAffordToBlowUp(double totalCash)
    {
        // Refreshes the cost cache; the max-level flags still come from the last
        // GetPlanetIndexMultiplierAfter call.
        GetPlanetBlowUpCosts();
        GetIfPlanetBlowedUpMax();
        affordToBlowUps = 0;

        bool[] affordToBlowUp = new bool[5];

        for (int i = 0; i < affordToBlowUp.Length; i++)
        {
            // Requiring a positive cost excludes the -1 marker, and cash must strictly exceed the
            // cost. Example: cost 500 with cash 500 is not affordable.
            if (planetBlowUpCosts[i] > 0 && totalCash > planetBlowUpCosts[i] && !blowedUpMaxLevel[i])
            {
                affordToBlowUp[i] = true;
                affordToBlowUps++;
            }
            else
            {
                affordToBlowUp[i] = false;
            }
        }

        if(affordToBlowUps > 0 && AffordToBlowUpPlanetEvent != null)
        {
            AffordToBlowUpPlanetEvent.Invoke(affordToBlowUp);
        }

        return affordToBlowUp;
    }

    public bool[] GetPlanetsAffordToBuy(double totalCash)
    {
        bool[] affordToBuyArray = new bool[5];

        // Slot 0 does not describe planet 0. It becomes true when any later planet is buyable.
        affordToBuyArray[0] = false;

        for (int i = 1; i < _planets.Count; i++)
        {
            // Buyable when cash exceeds the unlock cost, the previous planet has earned more than
            // this one needs, and this planet is still locked.
            if (totalCash > _planets[i].planetUnlockCost && _planets[i - 1].planetEarnedSoFar > _planets[i].planetNeedToEarn && _planets[i].planetLocked)
            {
                affordToBuyArray[i] = true;
                affordToBuyArray[0] = true;

                if (AffordToBuyPlanetEvent != null)
                {
                    AffordToBuyPlanetEvent.Invoke(i);
                }
            }
            else
            {
                affordToBuyArray[i] = false;
            }
        }

        return affordToBuyArray;
    }

    /// <summary>
    /// Fills the cached stop times read by GetTotalCashToCollectFromAllPlanets.
    /// </summary>
    public double[] GetPlanetStopTimes()
    {
        for (int i = 0; i < planetStopTimes.Length; i++)
        {
            planetStopTimes[i] = _planets[i].stopTime;
        }

        return planetStopTimes;
    }

    /// <summary>
    /// Stamps the current time on planets marked unlocked in the cached states, restarting their
    /// idle timers.
    /// </summary>
    public void ResetPlanetStopTimes()
    {
        for (int i = 0; i < 5; i++)
        {
            if (planetStates[i] == PlanetInfo.PlanetState.Unlocked)
            {
                _planets[i].stopTime = GameController.UnixTimeNow();
            }
        }
    }

    /// <summary>
    /// Shows every button, then hides the first.
    /// </summary>
    public void ResetPlanets()
    {
        SetAllButtonsActive();
        planetButtons[0].gameObject.SetActive(false);
    }

    #endregion Public methods

    #region Private methods

    /// <summary>
    /// Returns nothing until more than 120 has elapsed since stopTime; after that the whole elapsed
    /// span is paid, not just the part past 120. Example: 121 elapsed at rate 2 returns 242.
    /// </summary>
    private double WaitedEnoughToCollectCash(double idleCash, double stopTime)
    {
        double secondsPassed = GameController.UnixTimeNow() - stopTime;

        if (secondsPassed > 120)
        {
            return secondsPassed * idleCash;
        }

        return 0;
    }

    void SetAllButtonsActive()
    {
        foreach(Button b in planetButtons)
        {
            b.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the clicked button and shows all the others.
    /// </summary>
    void OnPlanetButtonClicked(Button button)
    {
        SetAllButtonsActive();
        button.gameObject.SetActive(false);
    }

    #endregion Private methods

    #region MonoBehaviour methods

    private void Awake()
    {
        // Starts Planets empty; it must be filled externally before the getters index into it.
        _planets = new List<PlanetInfo>();

        foreach (Button button in planetButtons)
        {
            // Each listener captures its own button, so a click hides the button that was pressed.
            button.onClick.AddListener(() => OnPlanetButtonClicked(button));
        }
    }

    #endregion MonoBehaviour methods
}
