using UnityEngine;

/// <summary>
/// Sits on each planet button of PlanetController. It knows its planet's live PlanetInfo and
/// config asset, switches the game to that planet, and performs the planet's blow-up (prestige)
/// reset.
/// </summary>
public class Planet : MonoBehaviour
{
    PlanetInfo planetInfo;
    PlanetConfigurator planetConfig;

    public void InitializePlanet(PlanetInfo info, PlanetConfigurator config)
    {
        planetInfo = info;
        planetConfig = config;
    }

    public void LaunchPlanet()
    {
        Singleton<GameController>.Instance.LaunchPlanet(planetInfo, planetConfig);
    }

    /// <summary>
    /// Blow-up: the prestige cost for the current blow-up level is paid, the level goes up (so the
    /// next entry of incomeMultipliers applies), and the planet's mines and launch pad start over.
    /// The income multipliers, the unlock state and the earnings towards the next planet are kept.
    /// PlanetController only offers this when the cost is affordable and the level is not maxed.
    /// </summary>
    public void ResetPlanetConfig()
    {
        GameController gameController = Singleton<GameController>.Instance;

        gameController.UpdateCash(-planetInfo.planetPrestigeCost[planetInfo.multipliedCount]);
        planetInfo.multipliedCount++;
        // The stats popup reads the blow-up level from the config asset, which is a different
        // object once the planets were loaded from a save.
        planetConfig.PlanetInfo.multipliedCount = planetInfo.multipliedCount;

        gameController.menuItemController.ResetPlanetMines(planetInfo.businessConfig);

        planetInfo.launchPadLevel = 1;
        planetInfo.launchPadProfit = 0;
        planetInfo.totalExtractionPerSec = 0;
        planetInfo.timePassed = 0;
        planetInfo.readyToCollect = 0;

        if (gameController.gameState.currentPlanetId == planetInfo.planetId)
        {
            gameController.gameState.launchPadData.baseAmount = 1;
            gameController.gameState.launchPadData.launchPadProfit = 0;
        }
    }
}
