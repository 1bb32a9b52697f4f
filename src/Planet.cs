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

        ResetMines(planetInfo.businessConfig);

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

    /// <summary>
    /// The same per-mine reset as MenuItemController.ResetPlanetMines (private there, and it works
    /// on the config asset rather than on this planet's live mines): the first shaft at level 1,
    /// the others at 0, base stats from the constants tables, no manager, no profit.
    /// </summary>
    void ResetMines(Business[] business)
    {
        int specialIndex = 0;

        for (int i = 0; i < business.Length; i++)
        {
            business[i].baseAmount = i == 0 ? 1 : 0;
            business[i].costPerCycle = DiggerJConstants.Constants.mineUnlockCosts[i];
            business[i].capacity = DiggerJConstants.Constants.mineCapacity[i];
            business[i].mineSpeedPerSec = DiggerJConstants.Constants.mineMiningSpeed[i];
            business[i].miners = 1;
            business[i].automatic = false;
            business[i].costForNext = 0;
            business[i].shaftProfit = 0;
            business[i].numCanAfford = 0;
            business[i].shaftManagerOn = false;
            business[i].booster = Business.ManagerType.None;
            business[i].boosterTime = 0;
            business[i].bonusLevel = Business.BonusLevel.Ten;

            if (specialIndex < DiggerJConstants.Constants.specialMineIndexes.Length && i == DiggerJConstants.Constants.specialMineIndexes[specialIndex])
            {
                business[i].specialMine = true;
                business[i].specialMineUnlocked = false;
                business[i].unlockStartTime = 0;
                business[i].specialMineUnlockCost = DiggerJConstants.Constants.specialMineCosts[specialIndex];
                business[i].specialMineUnlockTimeLeft = DiggerJConstants.Constants.specialMinesUnlockTime[i];
                specialIndex += 1;
            }
        }
    }
}
